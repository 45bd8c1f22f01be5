/*
 * Enables this object's sprite renderer when an object tagged 人物 enters its trigger.
 */
using UnityEngine;

public class SpeedTrap : MonoBehaviour
{
    private bool _isPlayer;
    public bool flip;
    private SpriteRenderer _sprite;
    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("人物"))
        {
            _sprite.enabled = true;
        }
    }
}
