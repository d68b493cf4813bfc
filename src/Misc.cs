using System;
using System.Globalization;

/// <summary>
/// Text formats shared by the menus and the race UI.
/// </summary>
public static class Misc
{
    /// <summary>
    /// Minutes, seconds and milliseconds, e.g. 65.25 s gives "1 : 05 : 250", the shape of the
    /// "- : -- : ---" placeholder. Rounded to the millisecond, as TimeSpan.FromSeconds is on
    /// Unity's runtime.
    /// </summary>
    public static string FormatTime(TimeSpan time)
    {
        long ms = (long)Math.Round(time.TotalMilliseconds);
        return string.Format("{0} : {1:00} : {2:000}", ms / 60000, ms / 1000 % 60, ms % 1000);
    }

    public static string FormatTime(float seconds)
    {
        return FormatTime(TimeSpan.FromSeconds(seconds));
    }

    /// <summary>
    /// Whole minutes and seconds for target times, e.g. 65 s gives "1:05".
    /// </summary>
    public static string FormatTimeShort(float seconds)
    {
        int s = (int)seconds;
        return string.Format("{0}:{1:00}", s / 60, s % 60);
    }

    /// <summary>
    /// Digits grouped in thousands, e.g. 12500 gives "12,500".
    /// </summary>
    public static string FormatPoints(int points)
    {
        return points.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string FormatCash(int cash)
    {
        return cash.ToString("N0", CultureInfo.InvariantCulture);
    }
}
