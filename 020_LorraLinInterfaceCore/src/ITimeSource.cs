/*
 * Supplies a current time, an oldest time, and the span between a given time and the current one.
 */
using System;

namespace LorraLin.Interface.Core
{
    internal interface ITimeSource
    {
        DateTime GetCurrentDateTime();
        DateTime GetOldestDateTime();
        TimeSpan GetDifferenceToCurrentTime(DateTime time);
    }

}
