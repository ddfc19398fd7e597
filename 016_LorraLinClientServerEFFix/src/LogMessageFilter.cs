/*
 * Rewrites log entries that contain an EF FIX message into a readable form. Filter finds the start
 * pattern, hands the text from there to a private EFFixReceiver, and when a message is decoded
 * replaces everything from the match onward with its human-readable string. Entries without a
 * match, or whose parsing throws or yields no message, keep their text.
 */
namespace LorraLin.ClientServer.EFFix
{
    using System;
    using System.Linq;
    using LorraLin.Logging;
    using LorraLin.Common.Utils;

    using EFMsgs;
    using LorraLin.Common;


    public class LogMessageFilter : IMessageFilter
    {
        private System.Text.RegularExpressions.Regex _startRegex;
        private EFFixReceiver _receiver;
        private string _lastDecodedMsg;
        int _maxNumParsingFailPrints = 4;

        public LogMessageFilter()
        {
            _receiver = new EFFixReceiver();
            _receiver.PrintWarnings = false; // Just the outer garbage in the log, we don't care
            _startRegex = new System.Text.RegularExpressions.Regex(
                "8=FIX.EF",
                System.Text.RegularExpressions.RegexOptions.Compiled
                | System.Text.RegularExpressions.RegexOptions.Singleline
            );
            // Parse errors of the inner receiver go to Debug, so garbage in log lines does not
            // raise errors of its own.
            _receiver.ErrorsLogLevel = LorraLin.Logging.Log.Level.Debug;
            _receiver.MessageParsingFailed += new Deleg<object, string, int, Exception>(OnMessageParsingFailed);
            _receiver.Message += new EFMsgDelegate<EFMsg>(OnMessage);
        }

        void IMessageFilter.Filter(ILogEntry entry)
        {
            System.Text.RegularExpressions.Match m = _startRegex.Match(entry.Message);
            if(!m.Success)
                return;
            // One receiver instance is shared by all calls, so parsing is serialized.
            lock(this)
            {
                _lastDecodedMsg = null;
                try
                {
                    string str = entry.Message.Substring(m.Index);
                    // Lines logged with '|' as the delimiter are converted to SOH only when no SOH
                    // is present, so text that already has real delimiters keeps its pipes.
                    if(!str.Contains('\u0001') && str.Contains('|'))
                        str = str.Replace('|', '\u0001');
                    EFMsg msg = _receiver.ForceProcessMessage((EFFixClient)null, ref str);
                    if(msg != null)
                    {
                        // Replace Bin with Human readable
                        entry.Message = entry.Message.Substring(0, m.Index) + msg.BuildHumanReadableString();
                    }
                }
                catch(Exception)
                {
                    // Ignore
                }
            }
        }

        private void OnMessage(object sender, EFMsg msg)
        {
            _lastDecodedMsg = msg.BuildHumanReadableString();
        }

        private void OnMessageParsingFailed(object sender, string line, int lineNum, Exception ex)
        {
            // The counter starts at 4 and is decremented before the test, so only the first three
            // failures are logged.
            if(--_maxNumParsingFailPrints <= 0)
                return;
            Log.Error("Error parsing EFMsg: " + Print.PrintExceptionMessage(ex));
        }
    }
}
