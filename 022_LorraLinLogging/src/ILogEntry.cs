/*
 * Contract for one log record with a settable level, timestamp, category, message text and
 * separate prefix.
 */
using System;

namespace LorraLin.Logging
{
    public interface ILogEntry
    {
        Log.Level Level { get; set; }

        DateTime Time { get; set; }

        LogCategory LogCategory { get; set; }

        string Message { get; set; }

        string MessagePrefix { get; set; }
    }
}
