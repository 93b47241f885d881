/*
 * A serializable countdown timer saved through FileBasedPrefs under keys prefixed with its name,
 * with the end time and length loaded lazily on first access. Start begins a run or, if one is
 * already running, extends it by the stored length. Decrease and Finish shorten or end it, and the
 * three events report these changes.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class CoolDown
{
    public event Action OnStarted;
    public event Action OnEnded;
    public event Action OnTimeChanged;
    
    [SerializeField] private string name;
    /// <summary>
    /// These flags are not serialized, so each loaded instance reads its saved values from
    /// FileBasedPrefs on first access.
    /// </summary>
    [NonSerialized] private bool isEndTimeLoaded;
    [NonSerialized] private bool isMinutesLoaded;

    private int minutes;
    private DateTime endTime;

    private int Minutes
    {
        get
        {
            if (!isMinutesLoaded)
            {
                minutes = FileBasedPrefs.GetInt(name + "Minutes", 30);
                isMinutesLoaded = true;
            }
            
            return minutes;
        }
        set
        {
            minutes = value;
            FileBasedPrefs.SetInt(name + "Minutes", value);
        }
    }
    
    private DateTime EndTime
    {
        get
        {
            if (!isEndTimeLoaded)
            {
                // With no saved value it falls back to now, which reads as not cooling down.
                endTime = DateTime.Parse(FileBasedPrefs.GetString(name + "EndTime", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                isEndTimeLoaded = true;
            }
            
            return endTime;
        }
        set
        {
            endTime = value;
            FileBasedPrefs.SetString(name + "EndTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }
    
    public TimeSpan RemainingTime
    {
        get
        {
            var remainingTime = EndTime - DateTime.Now;
            // Anything under one second becomes zero, so RemainingTime is zero exactly when
            // IsCoolingDown is false.
            if (remainingTime < TimeSpan.FromSeconds(1))
                remainingTime = TimeSpan.Zero;
            return remainingTime;
        }
    }
    
    public bool IsCoolingDown => RemainingTime >= TimeSpan.FromSeconds(1);
    
    public string GetText
    {
        get
        {
            var remainingTime = RemainingTime;
            // For example, 90 minutes left shows "01:30:00", and 5 minutes 3 seconds shows
            // "05:03".
            return remainingTime.ToString(RemainingTime.TotalMinutes > 60 ? @"hh\:mm\:ss" : @"mm\:ss");
        }
    }

    public void Start(int minutes)
    {
        if (!IsCoolingDown)
        {
            Minutes = minutes;
            EndTime = DateTime.Now + TimeSpan.FromMinutes(minutes) - TimeSpan.FromSeconds(0.1f);
            OnStarted?.Invoke();
        }
        else
        {
            // Extends by the saved length, not by the minutes argument, so repeated starts stack:
            // a 20-minute run started twice ends about 40 minutes out.
            EndTime += TimeSpan.FromMinutes(Minutes);
            OnTimeChanged?.Invoke();
        }
    }

    public void Decrease()
    {
        EndTime -= TimeSpan.FromMinutes(Minutes);
        OnTimeChanged?.Invoke();
    }

    public void Finish()
    {
        EndTime = DateTime.Now;
        OnEnded?.Invoke();
    }
}
