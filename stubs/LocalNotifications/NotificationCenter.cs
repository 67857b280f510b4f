// Stand-in for the phone's local notifications (the device's notification centre) that the game's
// Notifications class schedules its reminder with. Plain device stand-in: what is scheduled or
// cancelled is recorded and printed; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LocalNotifications
{
    public class ScheduledNotification
    {
        public int id;
        public string title;
        public string text;
        public DateTime fireTime;
    }

    public static class NotificationCenter
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Schedule(int id, string title, string text, DateTime fireTime)
        {
            Scheduled.Add(new ScheduledNotification { id = id, title = title, text = text, fireTime = fireTime });
            Debug.Log("Notification #" + id + " scheduled for " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + text);
        }

        public static void Cancel(int id)
        {
            if (Scheduled.RemoveAll(n => n.id == id) > 0)
                Debug.Log("Notification #" + id + " cancelled");
        }
    }
}
