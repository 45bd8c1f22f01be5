using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives this object's Animator the controller of the chosen character.
/// </summary>
public class SwitchPlayer : MonoBehaviour
{
    [Header("人物相关")]
    public List<GameObject> players;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        var playerIndex = StartManager.GetPlayerIndex();
        // The saved index must be a valid entry in players, or this throws.
        var playerAnimator = players[playerIndex].GetComponent<Animator>();
        animator.runtimeAnimatorController = playerAnimator.runtimeAnimatorController;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
