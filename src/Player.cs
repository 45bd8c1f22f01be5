using UnityEngine;

/// <summary>
/// The player: moves and jumps by the UI buttons, dies on traps, wins at the goal.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance;
    public bool isStopGame;
    public int adsCount;
    public float speed = 5;
    public float jumpSpeed = 8;
    private bool _isGround;
    private Vector3 _startPosition;
    private Rigidbody2D _r2d;

    private void Awake()
    {
        Instance = this;
        _r2d = GetComponent<Rigidbody2D>();
        _startPosition = transform.position;
    }

    void Start()
    {
        GetComponent<TrailRenderer>().startColor = TrailingColor.GetColor();
    }

    void Update()
    {
        // A stopped player (paused, won or dead) does not move.
        _r2d.velocity = isStopGame ? Vector2.zero : new Vector2(UiManager.Instance.moveInput * speed, _r2d.velocity.y);
    }

    public void ButtonJumpInput(int i)
    {
        if (i == 1 && IsGround())
        {
            _r2d.velocity = new Vector2(_r2d.velocity.x, jumpSpeed);
        }
    }

    public bool IsGround()
    {
        return _isGround;
    }

    public void Die()
    {
        isStopGame = true;
        UiManager.Instance.GameOver();
    }

    /// <summary>
    /// Puts the player back at its start after a revive and counts the revive.
    /// </summary>
    public void ResetObj()
    {
        transform.position = _startPosition;
        _r2d.velocity = Vector2.zero;
        adsCount++;
        isStopGame = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        _isGround = true;
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        _isGround = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("终点"))
        {
            UiManager.Instance.GameVictory();
        }
    }
}
