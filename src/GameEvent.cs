/*
 * Holds a parameterless event as a ScriptableObject asset. Listeners subscribe and unsubscribe
 * callbacks, Raise calls every subscriber and does nothing when there are none, and IsNull reports
 * that no subscribers remain.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Game Event", menuName = "Game Event")]
public class GameEvent : ScriptableObject
{
    event System.Action Event;

    public void Register(System.Action listener)
    {
        Event += listener;
    }

    public void UnRegister(System.Action listener)
    {
        Event -= listener;
    }

    public void Raise()
    {
        Event?.Invoke();
    }

    public bool IsNull { get { return Event == null; } }
}
