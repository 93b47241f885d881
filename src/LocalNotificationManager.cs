/*
 * Schedules Android local notifications that fire while the game is not in the foreground. A
 * single persistent instance recreates its channel on Start and clears pending notifications.
 * Whenever the app pauses or quits, it clears them again and schedules a configured set of
 * localized reminders at hour offsets from a base time, plus optional ones whose tag and date come
 * from registered callbacks. Texts are picked at random among matching localization terms,
 * reversed by grapheme for right-to-left languages not flagged as Arabic, and sent on the channel
 * registered at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;
using GraphemeSplitter;
using System.Text;
using Unity.Notifications.Android;
using I2.Loc;
using Firebase.Analytics;

[Serializable]
public class LocalNotificationData {
    public string title;
    public string content;
    public int delayInHour;
}

[Serializable]
public class LocalNotifClass {
    public string title;
    public string content;
    public int delay;
}

/// <summary>
/// Describes one optional notification: tag selects its texts in optionalNotifs, date is its fire
/// time, and title and content are overwritten once texts are chosen.
/// </summary>
[Serializable] 
public class NotifInfoClass {
    public string tag = null;
    public string title;
    public string content;
    public DateTime date;

    public NotifInfoClass() {}

    /// <summary>
    /// Tag-and-date form, for callbacks whose texts come from the optional notification list.
    /// </summary>
    public NotifInfoClass(string tag, DateTime date) {
        this.tag = tag;
        this.date = date;
    }
    public NotifInfoClass(string title, string content, DateTime date) {
        this.title = title;
        this.content = content;
        this.date = date;
    }
}


public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager Instance { get; private set; } 

    [SerializeField] bool testMode;
    [SerializeField] string channelName;
    [SerializeField] LocalNotification_RemoteConfigData localNotif_data;
    
    private bool granted = false;

    /// <summary>
    /// The first instance survives scene loads; any later copy is destroyed at once, so only one
    /// scheduler reacts to pause and quit.
    /// </summary>
    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        granted = true;
        
        // Deleting first, with any exception ignored, lets the channel be re-created with the
        // settings below on each launch.
        try {
            AndroidNotificationCenter.DeleteNotificationChannel(channelName + "_channel");
        } catch (Exception) {}

        var channel = new AndroidNotificationChannel()
        {
            Id = channelName + "_channel",
            Name = channelName + " Channel",
            Importance = Importance.Default,
            Description = "Local notifications",
        };
        
        AndroidNotificationCenter.RegisterNotificationChannel(channel);
        
        // Reminders left from an earlier session are dropped as soon as the game runs.
        AndroidNotificationCenter.CancelAllNotifications();
    }

    private void OnApplicationPause(bool pause) {
        // Runs on both pause and resume, so returning to the game removes all scheduled
        // notifications; new ones are scheduled only when pausing.
        AndroidNotificationCenter.CancelAllNotifications();

        if (pause)
            SetNotification_ScheduleRetuntion();
    }

    /// <summary>
    /// Clearing before scheduling keeps reminders set at an earlier pause from being doubled.
    /// </summary>
    private void OnApplicationQuit() {
        AndroidNotificationCenter.CancelAllNotifications();
        SetNotification_ScheduleRetuntion();
    }

    private void SetNotification_ScheduleRetuntion() {
        var startNotif_hour = localNotif_data.startClock;
        // Gives a random minute from 0 to minuteRange inclusive, because Random.Range with ints
        // excludes its maximum.
        int startNotif_min = UnityEngine.Random.Range(0, localNotif_data.minuteRange + 1);

        // If the start hour is more than startDiff_tillClock hours ahead it is used today,
        // otherwise tomorrow; e.g. startClock 19, now 10:40, diff 2: hoursUntilStart 9 gives today
        // 19:00 plus the random minute.
        int hoursUntilStart = startNotif_hour - DateTime.Now.Hour;
        // The minutes subtract the current minute and add the random one, while the seconds stay
        // as they are. At 18:10 with startClock 19 and diff 2, hoursUntilStart is 1, which is not
        // above 2, so 25 hours are added and the base is 19:xx tomorrow. At 21:00, -2 + 24 also
        // lands on 19:xx tomorrow.
        var baseTime = DateTime.Now + new TimeSpan(hoursUntilStart + ((hoursUntilStart > localNotif_data.startDiff_tillClock) ? 0 : 24), ((0 - DateTime.Now.Minute) + startNotif_min), 0 ); 

        for (int i = 0; i < localNotif_data.notifs.Count; i++) {
            // Terms are looked up by category prefix plus the configured name; several matching
            // terms allow a random variant.
            var title_li = LocalizationManager.GetTermsList(localNotif_data.categoryName + localNotif_data.notifs[i].title);
            var cont_li = LocalizationManager.GetTermsList(localNotif_data.categoryName + localNotif_data.notifs[i].content);

            int maxCount = Mathf.Max(title_li.Count, cont_li.Count);

            string titleString, bodyString;
            // One random index picks both title and body so they come from the same variant; with
            // no matching terms, the configured term names are used directly.
            if (maxCount > 0) {
                int randomIndex = UnityEngine.Random.Range(0, maxCount);
                // LocalizedString converts implicitly to string here.
                titleString = new LocalizedString(title_li[randomIndex]);
                bodyString = new LocalizedString(cont_li[randomIndex]);
            }
            else {
                titleString = new LocalizedString(localNotif_data.categoryName + localNotif_data.notifs[i].title);
                bodyString = new LocalizedString(localNotif_data.categoryName + localNotif_data.notifs[i].content);
            }
            
            // Each entry fires its delay, in hours, after the shared base time.
            var fireTime = baseTime + new TimeSpan(localNotif_data.notifs[i].delay, 0, 0);
            
            if (testMode) {
                // In test mode the delay counts as seconds, plus 30, from now.
                fireTime = DateTime.Now + new TimeSpan(0, 0, localNotif_data.notifs[i].delay + 30);
            }
            
            ScheduleLocalNotification_Date (titleString, bodyString, fireTime);
        }


        for (int i = 0; i < localNotif_data.notifActions.Count; i++) {
            // Each callback fills a NotifInfoClass through its out parameter; its tag selects the
            // texts and its date sets the fire time.
            localNotif_data.notifActions[i].Invoke(out NotifInfoClass info);

            // Matches by tag; a tag with no entry is only logged, and that notification is
            // skipped.
            var localized_data = localNotif_data.optionalNotifs.Find(x => x.tag == info.tag);

            if (localized_data != null) {
                var title_li = LocalizationManager.GetTermsList(localNotif_data.categoryName + localized_data.title);
                var cont_li = LocalizationManager.GetTermsList(localNotif_data.categoryName + localized_data.content);

                int maxCount = Mathf.Max(title_li.Count, cont_li.Count);

                if (maxCount > 0) {
                    int randomIndex = UnityEngine.Random.Range(0, maxCount);
                    info.title = new LocalizedString(title_li[randomIndex]);
                    info.content = new LocalizedString(cont_li[randomIndex]);
                }
                else {
                    info.title = new LocalizedString(localNotif_data.categoryName + localized_data.title);
                    info.content = new LocalizedString(localNotif_data.categoryName + localized_data.content);
                }
                
                ScheduleLocalNotification_Date(info.title, info.content, info.date);
            }
            else {
                Debug.LogError(">>> ERROR : optional notif tag .:" + info.tag + ":. NOT found");
            }
        }
    }

    /// <summary>
    /// Builds the notification and sends it on the channel registered in Start, so the channel id
    /// must stay identical to the one created there.
    /// </summary>
    private void ScheduleLocalNotification_Date(string titleString, string bodyString, DateTime targetDate) {
        NotificationContent _notification_helper;
        _notification_helper = new NotificationContent();
  
        // Right-to-left text is reversed by grapheme only for languages not flagged as Arabic;
        // Arabic text passes unchanged.
        if (LocalizationManager.IsRight2Left && !LanguageInfo.isArabicLanguage) {
            titleString = ReverseString(titleString);
            bodyString = ReverseString(bodyString);
        }

        _notification_helper.title = titleString;
        _notification_helper.body = bodyString;
        _notification_helper.userInfo = new Dictionary<string, object>();
        _notification_helper.smallIcon = "icon_0";
        _notification_helper.largeIcon = "icon_1";
        
        AndroidNotificationCenter.SendNotification(new AndroidNotification() 
    {
        Title = _notification_helper.title,
        Text = _notification_helper.body,
        FireTime = targetDate,
        SmallIcon	= _notification_helper.smallIcon,
        LargeIcon = _notification_helper.largeIcon
    }, channelName + "_channel");
    }

    /// <summary>
    /// Reverses the visible characters of a string. It splits the input into grapheme clusters, so
    /// combining marks and surrogate pairs stay whole: an accented final letter keeps its accent
    /// after reversal.
    /// </summary>
    private string ReverseString(string input) {
        var enumerable = StringSplitter.GetGraphemes(input);
        var  enumerator = enumerable.GetEnumerator();

        // input.Length is an upper bound on the capacity needed, since each grapheme holds at
        // least one char.
        var words = new List<StringSegment>(input.Length);

        while (enumerator.MoveNext())
        {
            words.Add(enumerator.Current);
        }

        words.Reverse();

        var finalStringBuilder = new StringBuilder(input.Length);
        for (int i = 0; i < words.Count; i++)
        {
            var item = words[i];
            finalStringBuilder.Append(item.ToString());
        }

        return finalStringBuilder.ToString();
    }

    /// <summary>
    /// Temporary holder for the notification fields before they are copied into an
    /// AndroidNotification.
    /// </summary>
    struct NotificationContent {
        public string title;
        public string body;
        public Dictionary<string, object> userInfo;
        public string smallIcon;
        public string largeIcon;
    }
}
