// The game's helpers.
using System;

public static class Utils
{
    /// <summary>
    /// Today's date, by the device's clock.
    /// </summary>
    public static DateTime today
    {
        get { return DateTime.Today; }
    }
}
