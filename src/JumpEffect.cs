using UnityEngine;

public class JumpEffect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Public and parameterless, so a UI event can call it.
    /// </summary>
    public void Exit()
    {
        // Deactivating hides this object and its children and stops their updates.
        gameObject.SetActive(false);
    }
}
