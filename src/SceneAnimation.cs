/*
 * Hides or shows one text object through Stop and Enable.
 */
using UnityEngine;

public class SceneAnimation : MonoBehaviour
{
    public GameObject text;
    public void Stop()
    {
        text.SetActive(false);
    }

    public void Enable()
    {
        text.SetActive(true);
    }
}
