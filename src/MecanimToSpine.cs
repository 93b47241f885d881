using UnityEngine;

/// <summary>
/// Meant to be attached to a state machine behaviour so that each state in an animator
/// will control the animation of spine with the same name.
/// </summary>
public class MecanimToSpine : StateMachineBehaviour
{
    [System.NonSerialized] bool initialized = false;
    [System.NonSerialized] SpineController spineController;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The lookup is cached once per behaviour. It expects the SpineController at child 1, then
        // child 0, under the Animator's object.
        if (!initialized)
        {
            spineController = animator.transform.GetChild(1).GetChild(0).GetComponent<SpineController>();
            initialized = true;
        }
        // The state's short name hash chooses the Spine animation.
        spineController.PlayAnimationForState(stateInfo.shortNameHash);
    }
}
