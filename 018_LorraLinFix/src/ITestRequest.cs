using LorraLin.Common;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Test/Heartbeat Request/Reply
    /// Message Type = 1 (tag 35 or 35=1) is the Test Request message.
    /// Test Response = Heartbeat message, i.e. 35=0.
    /// Test Response Request = Heartbeat message containing no optional
    /// TestReqID, which is equal to an ordinary heartbeat protocol message.
    /// 
    /// <field name="TestReqID" number="112" required="Y"/>
    /// 
    /// Notes:
    /// Indicated by a 1 in the heartbeat tag (default). Used to force a
    /// Heartbeat from the opposite application. The other application is
    /// required to respond with a Heartbeat containing the TestReqID.
    /// 
    /// Benefits
    /// TestRequest and the corresponding Heartbeat with the associated TestReqID
    /// may be used to synchronize the message sequence number of FIX Engines.
    /// </summary>
    public interface ITestRequest : IMessage
    {
        /// <summary>
        /// Required; the Heartbeat that answers this request must echo it.
        /// </summary>
        [XmlElement]
        string TestReqID { get; set; }
    }
}
