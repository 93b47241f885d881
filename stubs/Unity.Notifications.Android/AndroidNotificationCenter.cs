// Stands in for Unity's Mobile Notifications package (Unity.Notifications.Android): the device's notification centre, keeping channels and scheduled notifications in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None = 0,
        Low = 2,
        Default = 3,
        High = 4
    }

    public struct AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Importance Importance { get; set; }
        public string Description { get; set; }
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
    }

    public class AndroidNotificationIntentData
    {
        public AndroidNotificationIntentData(int id, string channelId, AndroidNotification notification)
        {
            Id = id;
            Channel = channelId;
            Notification = notification;
        }

        public int Id { get; }
        public string Channel { get; }
        public AndroidNotification Notification { get; }
    }

    public static class AndroidNotificationCenter
    {
        private static readonly List<AndroidNotificationChannel> channels = new List<AndroidNotificationChannel>();
        private static readonly List<AndroidNotificationIntentData> scheduled = new List<AndroidNotificationIntentData>();
        private static int lastId;

        // What the device holds now, in the order it was scheduled (read back by the host and tests).
        public static IReadOnlyList<AndroidNotificationIntentData> ScheduledNotifications => scheduled.ToList();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            if (string.IsNullOrEmpty(channel.Id))
            {
                throw new ArgumentException("Cannot register notification channel, the channel ID is not specified.");
            }
            // Registering a second time under an Id replaces the whole channel here, Importance
            // included; Android keeps a channel's first importance and updates only its name and
            // description.
            channels.RemoveAll(x => x.Id == channel.Id);
            channels.Add(channel);
        }

        public static void DeleteNotificationChannel(string channelId)
        {
            channels.RemoveAll(x => x.Id == channelId);
        }

        public static AndroidNotificationChannel[] GetNotificationChannels()
        {
            return channels.ToArray();
        }

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            // Nothing fires at FireTime here: an entry stays in the list until
            // CancelAllNotifications, whereas the device shows it at that time.
            lastId++;
            scheduled.Add(new AndroidNotificationIntentData(lastId, channelId, notification));
            return lastId;
        }

        public static void CancelAllNotifications()
        {
            scheduled.Clear();
        }
    }
}
