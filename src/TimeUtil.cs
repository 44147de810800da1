using System;
using System.Globalization;

/// <summary>
/// Time helpers. Timestamps are Unix seconds (UTC), shown in local time.
/// </summary>
public class TimeUtil
{
    /// <summary>
    /// Seconds from dtTime until now.
    /// </summary>
    public static float GetDiffToSecond(DateTime dtTime)
    {
        return (float)(DateTime.Now - dtTime).TotalSeconds;
    }

    /// <summary>
    /// Reads a time written with DateTime.ToString(); throws on other text.
    /// </summary>
    public static DateTime StringToDateTime(string sTime)
    {
        return DateTime.Parse(sTime);
    }

    public static bool IsTheSameDay(DateTime dtTime1, DateTime dtTime2)
    {
        return dtTime1.Date == dtTime2.Date;
    }

    /// <summary>
    /// "2017-6-14 12:00:00" (local time) to a Unix timestamp.
    /// </summary>
    public static double StringDataToTimeStamp(string sTime)
    {
        DateTime dtTime = DateTime.Parse(sTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
        return new DateTimeOffset(dtTime).ToUnixTimeSeconds();
    }

    public static DateTime TimeStampToDateTime(long lTimeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(lTimeStamp).LocalDateTime;
    }

    /// <summary>
    /// Seconds as "hh:mm:ss" (hours may pass 24).
    /// </summary>
    public static string SecondToStrTime(int nSecond)
    {
        return (nSecond / 3600).ToString("00") + ":" + (nSecond / 60 % 60).ToString("00") + ":" + (nSecond % 60).ToString("00");
    }
}
