using UnityEngine;

/// <summary>
/// When the player is inside the trigger, spawns one obj at pointTf and then removes itself.
/// </summary>
public class TriggerTrap : MonoBehaviour
{
    public Transform pointTf;
    public GameObject obj;
    public bool isMove;
    private bool _fired;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!_fired && other.tag.Equals("人物"))
        {
            _fired = true;
            var objClone = Instantiate(obj, pointTf.position, Quaternion.identity);
            // The prefab in obj must have a Bullet component.
            var bullet = objClone.GetComponent<Bullet>();
            bullet.isMove = isMove;
            // _fired makes this fire only once, even when OnTriggerStay2D runs again before the
            // deferred Destroy removes the trigger.
            Destroy(gameObject);
        }
    }
}
