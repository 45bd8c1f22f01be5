/*
 * Moves a platform back and forth between two points and carries a grounded player. Flip must run
 * in Start before Update reads _point. Flip aims at whichever point is farther in x, so after
 * reaching one end the board heads to the other. When an object tagged 人物 touches the board while
 * the player reports being grounded, the player is parented to the board. Its former parent is
 * restored on exit.
 */
using UnityEngine;

public class MoveBoard : MonoBehaviour
{
    [Header("移动的坐标位置")]
    public Transform pointA;
    public Transform pointB;
    public float speed;
    Transform _point;
    private Rigidbody2D _r2d;
    void Start()
    {
        Flip();
        _r2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, _point.position, speed * Time.deltaTime);
        // Turns once the board's x is within 0.01 of its target's x.
        if (Mathf.Abs(_point.position.x - transform.position.x) < 0.01)
        {
            Flip();
        }
    }

    void Flip()
    {
        var aX = pointA.position.x;
        var bX = pointB.position.x;
        var tX = transform.position.x;
        aX = Mathf.Abs(tX - aX);
        bX = Mathf.Abs(tX - bX);

        // Example: with the board at x 2, A at 0 and B at 5, the distances are 2 and 3, so it
        // heads to B.
        _point = aX > bX ? pointA : pointB;
    }

    private Transform _playerTransform;
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag.Equals("人物"))
        {
            var player = FindObjectOfType<Player>();
            if (player.IsGround())
            {
                _playerTransform = player.transform.parent;
                player.transform.parent = transform;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.collider.tag.Equals("人物"))
        {
            FindObjectOfType<Player>().transform.parent = _playerTransform;
        }
    }
}
