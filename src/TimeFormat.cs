/*
 * Formats a duration as whole seconds plus one tenths digit; the integer overload takes
 * milliseconds.
 */
using UnityEngine;
using President.Models;
using President.App;

public static class TimeFormat
{
    public static string ToString(float timeSec)
    {
        var Sec = Mathf.FloorToInt(timeSec);
        // Tenths are floored, not rounded, so 3.47 gives "3.4" and 2560 ms gives "2.5".
        var mSec = Mathf.FloorToInt((timeSec - Sec) * 10);
        return string.Format("{0}.{1}", Sec, mSec);
    }

    public static string ToString(int timeMSec)
    {
        return ToString(timeMSec / 1000f);
    }
}
