using UnityEngine;

/// <summary>
/// Kills any object tagged as the player that enters the trigger.
/// </summary>
public class Trap : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ("人物".Equals(other.tag))
        {
            // The tagged collider must carry a Player component, or this call fails.
            other.GetComponent<Player>().Die();
        }
    }
}
