/*
 * Describes a cancellable loader that reports progress as a double with a DateTime and raises a
 * Finished event; Cancel can only be written.
 */
using LorraLin.Common.Utils;
using System;

namespace LorraLin.Interface.Core
{
    internal interface ILoader
    {
        event Deleg<object, double, DateTime> ProgressUpdated;
        event Deleg<object> Finished;

        bool Cancel { set; }
        TimeSpan SpeedLoadUntil { get; set; }
    }

}
