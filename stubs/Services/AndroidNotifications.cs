// Stand-in for Area730's Android local notifications plug-in: keeps the scheduled notifications
// (by id) and prints what is scheduled, cancelled and cleared. Nothing is ever displayed.
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
    public class Notification
    {
        public readonly int id;
        public readonly string title;
        public readonly string body;
        public readonly long delay;

        public Notification(int id, string title, string body, long delay)
        {
            this.id = id;
            this.title = title;
            this.body = body;
            this.delay = delay;
        }
    }

    public class NotificationBuilder
    {
        private readonly int m_Id;
        private readonly string m_Title;
        private readonly string m_Body;
        private long m_Delay;

        public NotificationBuilder(int id, string title, string body)
        {
            m_Id = id;
            m_Title = title;
            m_Body = body;
        }

        public NotificationBuilder setDelay(long milliseconds)
        {
            m_Delay = milliseconds;
            return this;
        }

        // Display options: nothing is displayed here, so they are ignored.
        public NotificationBuilder setTicker(string ticker) { return this; }
        public NotificationBuilder setDefaults(int defaults) { return this; }
        public NotificationBuilder setAlertOnlyOnce(bool alertOnlyOnce) { return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
        public NotificationBuilder setSmallIcon(string iconName) { return this; }

        public Notification build()
        {
            return new Notification(m_Id, m_Title, m_Body, m_Delay);
        }
    }

    public static class AndroidNotifications
    {
        private static readonly Dictionary<int, Notification> s_Scheduled = new Dictionary<int, Notification>();

        public static IReadOnlyDictionary<int, Notification> Scheduled
        {
            get { return s_Scheduled; }
        }

        public static void scheduleNotification(Notification notification)
        {
            s_Scheduled[notification.id] = notification;
            Debug.Log("Notifications: scheduled #" + notification.id + " \"" + notification.title + "\" in " + notification.delay + " ms");
        }

        public static void cancelNotification(int id)
        {
            s_Scheduled.Remove(id);
            Debug.Log("Notifications: cancelled #" + id);
        }

        // Removes a shown notification from the tray; none is ever shown here, so it only prints.
        public static void clear(int id)
        {
            Debug.Log("Notifications: cleared #" + id);
        }
    }
}
