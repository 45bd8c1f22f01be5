/*
 * Slides the target object toward a point once an object tagged 人物 enters this trigger. Nothing
 * here clears the flag, so the movement continues every frame after that.
 */
using UnityEngine;

public class MoveTrap : MonoBehaviour
{
    public Transform point;

    public Transform obj;

    public float moveSpeed;

    private bool isTrigger;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isTrigger)
        {
            obj.position = Vector2.MoveTowards(obj.position, point.position, moveSpeed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("人物"))
        {
            Debug.Log("触发!");
            isTrigger = true;
        }
    }
}
