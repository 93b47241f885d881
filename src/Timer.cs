/*
 * Counts down a duration against Time.time by storing a virtual start time and computing remaining
 * time on demand. Pause freezes the remaining amount and Unpause rebuilds the start time from it.
 * The static PauseTimers and UnpauseTimers broadcast to every live timer through weakly referenced
 * handlers: a null tag reaches every timer, and a named tag reaches only timers with that tag. The
 * null-tag flag and the per-tag flags persist, so timers created during a pause start paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    /// <summary>
    /// Per-tag pause flags; a tag's flag lets timers created later start paused, and keeps a
    /// null-tag unpause from lifting that tag's timers.
    /// </summary>
    private static Dictionary<string, bool> universalPauseStates;

    /// <summary>
    /// Null-tag pause flag, read only when an untagged timer is created.
    /// </summary>
    private static bool universalPause;

    /// <summary>
    /// Virtual start time: moved back for a partial fill, forward by AddTime, and rebuilt on
    /// unpause.
    /// </summary>
    private float initialTime;

    private string tag;

    private float remainingTimeAtPause;

    private bool paused;

    private static Dictionary<string, bool> UniversalPauseStates
    {
        get
        {
            if (universalPauseStates == null)
            {
                universalPauseStates = new Dictionary<string, bool>();
            }
            return universalPauseStates;
        }
    }

    public float timerDuration { get; private set; }

    private static event Action<string> UniversalPauseEvent;

    private static event Action<string> UniversalUnpauseEvent;

    private Action<string> pauseHandler, unpauseHandler;

    public Timer(float time, float fillAmount, string tag = null)
    {
        fillAmount = Mathf.Clamp01(fillAmount);
        // For example time 10 and fill 0.3 at Time.time 100 give initialTime 93, so 3 seconds
        // remain.
        initialTime = Time.time - (1f - fillAmount) * time;
        timerDuration = time;
        this.tag = tag;
        if (this.tag != null)
        {
            if (!UniversalPauseStates.ContainsKey(this.tag))
            {
                UniversalPauseStates.Add(this.tag, value: false);
            }
            // The tag was just added if missing, so the lookup succeeds and only its flag decides.
            if (UniversalPauseStates.TryGetValue(this.tag, out var value) && value)
            {
                paused = true;
                remainingTimeAtPause = timerDuration * fillAmount;
            }
        }
        else if (universalPause)
        {
            // Only untagged timers look at the null-tag flag when created; a tagged timer follows
            // only its own tag's flag.
            paused = true;
            remainingTimeAtPause = timerDuration * fillAmount;
        }
        // Every timer subscribes to the static events through a weak reference, so a timer no
        // longer used is collected and its finalizer takes its handlers off.
        var self = new WeakReference<Timer>(this);
        pauseHandler = t => { if (self.TryGetTarget(out var timer)) timer.Pause(t); };
        unpauseHandler = t => { if (self.TryGetTarget(out var timer)) timer.Unpause(t); };
        UniversalPauseEvent += pauseHandler;
        UniversalUnpauseEvent += unpauseHandler;
    }

    ~Timer()
    {
        UniversalPauseEvent -= pauseHandler;
        UniversalUnpauseEvent -= unpauseHandler;
    }

    public void Reset(float time)
    {
        timerDuration = time;
        Reset();
    }

    public void Reset()
    {
        // Restarts from full; a paused timer stays paused but will resume from the full duration.
        initialTime = Time.time;
        if (paused)
        {
            remainingTimeAtPause = timerDuration;
        }
    }

    public float GetRemainingTime()
    {
        if (paused)
        {
            return remainingTimeAtPause;
        }
        // Goes negative once the duration has passed; GetRemainingRatio clamps, this does not.
        return timerDuration - (Time.time - initialTime);
    }

    public float GetElapsedTime()
    {
        return timerDuration - GetRemainingTime();
    }

    public void AddTime(float time, bool clampToDuration)
    {
        if (IsFinished())
        {
            // Remaining is negative here, so the overdue amount is added first: remaining -2 and
            // time 5 shift the start by 7, leaving 5 remaining.
            time -= GetRemainingTime();
        }
        // Negative amounts become 0; with clampToDuration the amount is capped at the elapsed
        // time, so duration 10, remaining 4 and time 8 add only 6.
        float addedTime = Mathf.Clamp(time, 0f, (!clampToDuration) ? float.MaxValue : (timerDuration - GetRemainingTime()));
        initialTime += addedTime;
        if (paused)
        {
            remainingTimeAtPause += addedTime;
        }
    }

    public bool IsFinished()
    {
        return GetRemainingTime() <= 0f;
    }

    public float GetRemainingRatio()
    {
        return Mathf.Clamp01(GetRemainingTime() / timerDuration);
    }

    public void Pause(string tag = null)
    {
        // A tagged call pauses only timers with that tag, while a null call pauses all of them,
        // tagged ones included.
        if (!paused && (tag == null || tag == this.tag))
        {
            remainingTimeAtPause = timerDuration - (Time.time - initialTime);
            paused = true;
        }
    }

    public void Unpause(string tag = null)
    {
        // A null tag lifts every pause but the one that the timer's own tag still holds, such as
        // the whole-level "customer" pause of infinite patience.
        if (paused && (tag == this.tag || (tag == null && (this.tag == null || !UniversalPauseStates[this.tag]))))
        {
            // Resumes from the frozen amount: duration 10 and 4 remaining at Time.time 50 give
            // initialTime 44.
            initialTime = Time.time - (timerDuration - remainingTimeAtPause);
            paused = false;
        }
    }

    public static void PauseTimers(string tag = null)
    {
        if (tag == null)
        {
            universalPause = true;
        }
        else
        {
            // Remove then Add overwrites the flag whether or not the tag was already present.
            UniversalPauseStates.Remove(tag);
            UniversalPauseStates.Add(tag, value: true);
        }
        // Every live timer receives the call and filters by tag inside Pause.
        Timer.UniversalPauseEvent?.Invoke(tag);
    }

    public static void UnpauseTimers(string tag = null)
    {
        if (tag == null)
        {
            universalPause = false;
        }
        else
        {
            UniversalPauseStates.Remove(tag);
            UniversalPauseStates.Add(tag, value: false);
        }
        // Every live timer receives the call; the Unpause check decides which ones resume.
        Timer.UniversalUnpauseEvent?.Invoke(tag);
    }
}
