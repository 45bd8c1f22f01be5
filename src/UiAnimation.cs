using UnityEngine;


/// <summary>
/// Starts offset by width and height and slides back to its original position.
/// </summary>
public class UiAnimation : MonoBehaviour
{
    public float height;
    public float width;

    public float animationTime;
    float timeSpeed;

    private Vector3 defaultVector3;

    void Start()
    {
        // animationTime must not be zero, or the speed becomes infinite.
        timeSpeed = 1f / animationTime;
        defaultVector3 = transform.position;
        transform.position = new Vector2(transform.position.x + width, transform.position.y + height);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves at the larger offset's size per animationTime, so the slide takes about
        // animationTime seconds, whichever way the offsets point.
        float distance = Mathf.Max(Mathf.Abs(width), Mathf.Abs(height));
        transform.position =
            Vector2.MoveTowards(transform.position, defaultVector3, distance * timeSpeed * Time.deltaTime);
    }
}
