/*
 * Heartbeat message over a field set. TestReqID reads and writes that field directly in the shared
 * field set, and Clone wraps the given field set in a new mapper.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// Heartbeat (35=0); TestReqID is set when it answers a TestRequest.
    /// </summary>
    public class HeartbeatMapper : MessageMapper, IHeartbeat
    {
        public HeartbeatMapper(IFieldSet fields)
            : base(fields, MsgType.Heartbeat)
        {
        }

        public string TestReqID
        {
            get { return _fields.GetString(FieldTag.TestReqID); }
            set { _fields.SetString(FieldTag.TestReqID, value); }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new HeartbeatMapper(fieldSet);
        }
    }
}
