using UnityEngine;

/// <summary>
/// This is made specifically for controlling the character in CharacterPlace.
/// This is triggered when a dish arrives and the character should move to pose and return afterwards.
/// Because the general MecanimToSpine is designed so that transitioning from pose would return to newborn.
/// </summary>
public class MecanimToSpine_CharacterPlace : StateMachineBehaviour
{
    /// <summary>
    /// Same as MecanimToSpine, except it looks for the SpineController directly on the Animator's
    /// first child.
    /// </summary>
    [System.NonSerialized] bool initialized = false;
    [System.NonSerialized] SpineController spineController;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!initialized)
        {
            spineController = animator.transform.GetChild(0).GetComponent<SpineController>();
            initialized = true;
        }
        spineController.PlayAnimationForState(stateInfo.shortNameHash);
        // Logs the state hash on every state entry.
        Debug.Log($"applying {stateInfo.shortNameHash}");
    }
}
