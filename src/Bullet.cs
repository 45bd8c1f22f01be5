using UnityEngine;

/// <summary>
/// Fired by TriggerTrap: moves along x while isMove and kills the player it touches.
/// </summary>
public class Bullet : MonoBehaviour
{
    public bool isMove;
    public float speed;

    void Update()
    {
        if (isMove)
        {
            transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ("人物".Equals(other.tag))
        {
            other.GetComponent<Player>().Die();
        }
    }
}
