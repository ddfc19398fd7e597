/*
 * Plain ILogEntry made only of settable properties, with no output logic, unlike LogEntry, which
 * writes itself to a TextWriter.
 */
using System;

namespace LorraLin.Logging
{
    public class LogCosoleEntry : ILogEntry
    {
        public Log.Level Level { get; set; }

        public string Message { get; set; }

        public string MessagePrefix { get; set; }

        public DateTime Time { get; set; }

        public LogCategory LogCategory { get; set; }
    }
}
