/*
 * Measures how many seconds the game has been away, preferring Android's since-boot clock and
 * falling back to wall-clock time.
 */
using UnityEngine;
using System;

public class IdleTimer : MonoBehaviour
{
    private static double GetAndroidElapsedRealtime()
    {
        //Get the android system clock
        AndroidJavaClass sysClass = new AndroidJavaClass("android.os.SystemClock");

        //Return the time elapsed since the last boot in seconds
        long realtime = sysClass.CallStatic<long>("elapsedRealtime") / 1000;

        // Integer division by 1000 has already truncated to whole seconds.
        double currentTime = Convert.ToDouble(realtime);

        return currentTime;
    }

    private static double GetAppleElapsedRealtime()
    {
        return -1;
    }

    public static double GetIdleTime()
    {
        if (!PlayerPrefs.HasKey("LastSavedUptime"))
        {
            return 0;
        }

        double lastSavedUpTime = Convert.ToDouble(PlayerPrefs.GetString("LastSavedUptime"));
        double currentUpTime = GetAndroidElapsedRealtime();

        // A saved uptime at or above the current one means the since-boot counter restarted, as
        // after a reboot, so the saved date is used instead.
        if (lastSavedUpTime < currentUpTime)
        {
            return currentUpTime - lastSavedUpTime;
        }
        else
            return IdleSystemTime();
    }

    private static double IdleSystemTime()
    {
        if (PlayerPrefs.HasKey("DateString"))
        {
            long temp = Convert.ToInt64(PlayerPrefs.GetString("DateString"));
            // DateString holds a DateTime binary value stored as a string; without it the result
            // is 0.
            DateTime oldDate = DateTime.FromBinary(temp);
            TimeSpan difference = DateTime.Now.Subtract(oldDate);

            double difSeconds = difference.TotalSeconds;

            return difSeconds;
        }
        else
        {
            return 0;
        }

    }

    public static double GetElapsedTime()
    {
        return GetAndroidElapsedRealtime();
    }
}
