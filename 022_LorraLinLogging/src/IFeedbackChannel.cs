/*
 * Contract for a channel that shows log messages to the user above a display level, with overloads
 * for option flags and a details callback.
 */
using LorraLin.Common.Utils;

namespace LorraLin.Logging
{
    public interface IFeedbackChannel
    {
        Log.Level LevelToDisplay { get; set; }

        void ForceLogMessage(Log.Level logLevel, string message);

        void ForceLogMessage(Log.Level logLevel, string message, LogOptions options);

        void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData);

        void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData, LogOptions options);

        int MsgCount { get; }

        /// <summary>
        /// Takes the same kind of userData object that the callback overloads accept.
        /// </summary>
        void RemoveByUserData(object userData);

        void HideFeedback();
    }
}
