/*
 * Exposes Timer's static pause and unpause calls as instance methods on an asset, either for one
 * tag or for all timers.
 */
using UnityEngine;

public class TimerHelper : ScriptableObject
{
    public void PauseTimers(string tag)
    {
        Timer.PauseTimers(tag);
    }

    public void PauseAllTimers()
    {
        Timer.PauseTimers();
    }

    public void UnpauseTimers(string tag)
    {
        Timer.UnpauseTimers(tag);
    }

    public void UnpauseAllTimers()
    {
        Timer.UnpauseTimers();
    }
}
