/*
 * Lets an animation event, which calls a method by name, fire a UnityEvent configured in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventListener : MonoBehaviour
{
    [SerializeField] UnityEvent Listener;

    void OnAnimationEventInvoked()
    {
        Listener.Invoke();
    }
}
