/*
 * Handles FIX session-level and business-level rejects by logging the sender and target IDs, the
 * rejected message type, the reason, the referenced field and the text. Security list messages are
 * received and ignored.
 */
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.ClientServer;

namespace LorraLin.Interface.Core.Orders
{
    class SessionMessageProcessor
    {
        #region Message event handlers.

        public void OnReject(object sender, MessageEventArgs<IReject> e)
        {
            IReject ms = e.Message;
            // The sender must be the IFixClient whose session raised the event. The cast throws
            // InvalidCastException for any other sender.
            IFixClient fix = (IFixClient)sender;
            Log.Error("{0} to {1} message ({2}) rejected: {3} in/relative to {4} field. {5}", fix.Session.SenderCompId, fix.Session.TargetCompId, ms.RefMsgType.ToString(), ms.SessionRejectReason.ToString(), ms.RefTagID.ToString(), ms.Text);
        }

        public void OnSecurityList(object sender, MessageEventArgs<ISecurityList> msg)
        {

        }

        public void OnBusinessMessageReject(object sender, MessageEventArgs<IBusinessMessageReject> e)
        {
            IBusinessMessageReject ms = e.Message;
            IFixClient fix = (IFixClient)sender;
            Log.Error("{0} to {1} message ({2}) rejected: {3} in/relative to {4} field. {5}", fix.Session.SenderCompId, fix.Session.TargetCompId, ms.RefMsgType.ToString(), ms.BusinessRejectReason.ToString(), ms.BusinessRejectRefID.ToString(), ms.Text);
        }

        #endregion
    }
}
