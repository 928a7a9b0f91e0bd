/*
 * Tracks up to MAX stamina points that refill one per FillTime minutes, and persists the count and
 * refill timestamp in PlayerControls' save game. Load has to run first, because Refresh, LoseOne
 * and GetOne do nothing until it has. ReportTime turns the time elapsed since m_LastLostTicks into
 * whole refills and keeps the leftover time. On Android a single notification, id 1, is scheduled
 * for the moment stamina is full again.
 */
using UnityEngine;
using Area730.Notifications;
using System;

public class StaminaManager
{
    public const int MAX = 5;
    private int m_Count = 0;
    /// <summary>
    /// DateTime.Now ticks marking the start of the refill period currently running.
    /// </summary>
    private long m_LastLostTicks = 0;
    private bool m_HasBeenLoaded;
    /// <summary>
    /// Minutes per point; it is static, so it is shared by every instance.
    /// </summary>
    private static float m_Time = 30;

    public static float FillTime
    {
        get
        {
            return m_Time;
        }
    }

    public bool IsFull
    {
        get
        {
            return m_Count == MAX;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return m_Count < 1;
        }
    }

    public int Count
    {
        get
        {
            return m_Count;
        }
    }

    public TimeSpan TimeToNext
    {
        get
        {
            if (!IsFull)
            {
                // The refill duration minus the time elapsed: a loss 10 minutes ago gives 20
                // minutes. The result goes negative if ReportTime has not caught up.
                return TimeSpan.FromMinutes(m_Time) - TimeSpan.FromTicks(DateTime.Now.Ticks - m_LastLostTicks);
            }

            return TimeSpan.Zero;
        }
    }

    public TimeSpan TimeUntilFull
    {
        get
        {
            TimeSpan span = TimeToNext;

            // Adds one full period per missing point after the next one; with Count 2 the loop
            // runs for i equal to 2 and 3, giving TimeToNext plus 60 minutes.
            for (int i = m_Count; i < MAX - 1; ++i)
            {
                span = span.Add(TimeSpan.FromMinutes(FillTime));
            }

            return span;
        }
    }

    /// <summary>
    /// Load Stamina from the savegame
    /// </summary>
    public void Load()
    {
        if (m_HasBeenLoaded == false)
        {
            m_HasBeenLoaded = true;
            m_Count = PlayerControls.control.GetSaveGame().m_StaminaCount;
            m_LastLostTicks = PlayerControls.control.GetSaveGame().m_LastLostStamina;

            // A stored -1 means no saved stamina yet, so the count starts full.
            if (m_Count == -1)
            {
                m_Count = MAX;
            }
            else
            {
                // Credits refills earned while the game was not running.
                ReportTime();
            }
        }
    }

    public void Refresh()
    {
        if (m_HasBeenLoaded == true)
        {
            ReportTime();
        }
    }

    /// <summary>
    /// Lose one by restarting the level.
    /// </summary>
    public void LoseOne()
    {
        if (m_HasBeenLoaded == true)
        {
            LostOne();
            Save();
        }
    }

    /// <summary>
    /// From shop for example, when added multiple we want to report the time then set it
    /// </summary>
    public void GetOne()
    {
        if (m_HasBeenLoaded == true)
        {
            AddOne();
            Save();
        }
    }

    /// <summary>
    /// Lose one
    /// </summary>
    private void LostOne()
    {
        if (m_Count > 0)
        {
            // The timer only restarts when losing from full; otherwise the running refill keeps
            // its progress.
            if (m_Count >= MAX)
            {
                m_LastLostTicks = DateTime.Now.Ticks;
            }

            --m_Count;
        }
    }

    private void AddOne()
    {
        if (m_Count < MAX)
        {
            ++m_Count;
        }
    }

    private void Save()
    {
        PlayerControls.control.GetSaveGame().m_StaminaCount = m_Count;
        PlayerControls.control.GetSaveGame().m_LastLostStamina = m_LastLostTicks;
        PlayerControls.control.WriteSaveGame();
    }

    private void ReportTime()
    {
        // With 70 minutes elapsed and Count 1, the loop adds two points and leaves 10 minutes, and
        // the timestamp becomes now minus 10 minutes, so the next point comes in 20 minutes.
        TimeSpan timeLeft = TimeSpan.FromTicks(DateTime.Now.Ticks - m_LastLostTicks);

        // While there is time left, refresh count
        bool save = false;
        while (timeLeft.TotalMinutes >= m_Time && m_Count < MAX)
        {
            // Spend only the time left
            timeLeft = timeLeft.Subtract(TimeSpan.FromMinutes(m_Time));
            AddOne();
            save = true;
        }

        // timeleft have now for values
        // Ny+1 - normal time increase to comply for it.
        // Ny - 0
        // Ny-1 - negative time remaining
        m_LastLostTicks = DateTime.Now.Ticks - timeLeft.Ticks;

        // The save is written only when points were added.
        if (save)
        {
            Save();
        }
    }

    internal void ManageNotification()
    {
        // Cancelling first keeps only one pending notification under id 1.
        CancelNotification();
        ManageAndroidStaminaNotification();
    }

    internal void CancelNotification()
    {
        CancelAndroidNotification();
    }

    private void CancelAndroidNotification()
    {
        AndroidNotifications.cancelNotification(1);
        AndroidNotifications.clear(1);
    }

    private void ManageAndroidStaminaNotification()
    {
        // At full stamina nothing is scheduled, so the cancel above is all that happens.
        if (m_Count < MAX)
        {
            int id = 1; //unique id for this notification
            string title = LangComponent.control.GetString("LOCAL_NOTIF_TITLE");
                string message = LangComponent.control.GetString("LOCAL_NOTIF_BODY");
                // The delay passed below is this span converted to milliseconds.
                TimeSpan timeLeft = TimeUntilFull;

                NotificationBuilder notificationBuilder = new NotificationBuilder(id, title, message);
                notificationBuilder.setTicker(LangComponent.control.GetString("LOCAL_NOTIF_BODY"))
                                   .setDefaults(-1)
                                   .setAlertOnlyOnce(true)
                                   .setDelay((long)timeLeft.TotalMilliseconds)
                                   .setAutoCancel (true)
                                   .setSmallIcon("ic_stat_notif_android");
                AndroidNotifications.scheduleNotification(notificationBuilder.build());
        }
    }
}
