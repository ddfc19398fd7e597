/*
 * Extends LogEntry with feedback data: a details callback, caller user data, LogOptions, and a
 * callback that lists actions for the entry. The constructors set only the base entry plus, where
 * passed, UserData and Options. The two callbacks are public fields that callers assign after
 * construction.
 */
using System;
using System.Collections.Generic;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;

namespace LorraLin.Logging
{
    public class FeedbackLogEntry : LogEntry 
    {
        public Deleg<object> DetailsCallback = null;
        public object        UserData = null;
        public LogOptions    Options  = LogOptions.None;
        public RetDeleg<IList<IAction>, object> ListActionsCallback = null;

        public FeedbackLogEntry(Log.Level level, string message, params object[] args) : base(level, message, args)
        {
        }

        public FeedbackLogEntry(Log.Level level, DateTime time, string message) : base(level, time, message)
        {
        }

        public FeedbackLogEntry(Log.Level level, DateTime time, string message, object userData, LogOptions options) : base(level, time, message)
        {
            this.UserData = userData;
            Options = options;
        }

        public FeedbackLogEntry(Log.Level level, DateTime time, string message, object userData) : base(level, time, message)
        {
            this.UserData = userData;
        }
    }   

}
