/*
 * Keeps at most one gift reminder, under id 1. Each request cancels the old one first and
 * schedules a new one only while GiftSystem's timer is still positive. The new one is due that
 * many seconds from now, so a timer of 3600 gives a reminder in an hour.
 */
using System;
using LocalNotifications;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public static Notifications Instance;

    const int GIFT_NOTIFICATION_ID = 1;

    void Awake()
    {
        Instance = this;
    }

    // replaces the reminder for the moment the gift is ready
    public void RequestNotifications()
    {
        NotificationCenter.Cancel(GIFT_NOTIFICATION_ID);
        if (GiftSystem.Instance.timer > 0)
            NotificationCenter.Schedule(GIFT_NOTIFICATION_ID, "Reactor", "Your gift is ready!", DateTime.Now.AddSeconds(GiftSystem.Instance.timer));
    }
}
