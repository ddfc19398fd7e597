/*
 * Implements IFeedbackChannel by writing each forced message straight to the global Log as a
 * FeedbackLogEntry stamped with DateTime.Now. LevelToDisplay always reports Log.MaxLogLevel and
 * ignores assignments. MsgCount is the size of Log.MemoryLog, so it counts everything that log
 * holds, not only messages sent through this adapter. RemoveByUserData and HideFeedback have empty
 * bodies.
 */
using System;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;

namespace LorraLin.Logging
{
    internal class FeedbackChannelAdapter : IFeedbackChannel
    {
            public Log.Level LevelToDisplay { get { return Log.MaxLogLevel; } set { } }

            public void ForceLogMessage(Log.Level logLevel, string message)
            {
                var log = new FeedbackLogEntry(logLevel, DateTime.Now, message);
                Log.Write(log);
            }

            public void ForceLogMessage(Log.Level logLevel, string message, LogOptions options)
            {
                var log = new FeedbackLogEntry(logLevel, DateTime.Now, message, null, options);
                Log.Write(log);
            }

            public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData)
            {
                var log = new FeedbackLogEntry(logLevel, DateTime.Now, message, userData);
                Log.Write(log);
            }

            public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData, LogOptions options)
            {
                var log = new FeedbackLogEntry(logLevel, DateTime.Now, message, null, options);
                Log.Write(log);
            }

            public int MsgCount { get { return Log.MemoryLog.LogItems.Count; } }
            public void RemoveByUserData(object userData) {}
            public void HideFeedback() {}
            
    }
}
