/*
 * While enabled, forwards each raise of the assigned GameEvent to the UnityEvent configured in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    [SerializeField] GameEvent Event = null;
    [SerializeField] UnityEvent Listener = null;
    
    void OnEnable()
    {
        Event.Register(OnEventInvoked);
    }

    void OnDisable()
    {
        Event.UnRegister(OnEventInvoked);
    }

    void OnEventInvoked()
    {
        Listener.Invoke();
    }
}
