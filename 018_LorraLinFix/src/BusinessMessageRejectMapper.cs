/*
 * Reads and writes a business message reject over a field set: the base gets the message type, and
 * the reference id goes straight to and from that field set. Clone wraps whichever field set it is
 * given.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// BusinessMessageReject (35=j).
    /// </summary>
    public class BusinessMessageRejectMapper : MessageMapper, IBusinessMessageReject
    {
        public BusinessMessageRejectMapper(IFieldSet fields)
            : base(fields, MsgType.BusinessMessageReject)
        {
        }

        /// <summary>
        /// The rejected message's id field, as text.
        /// </summary>
        string IBusinessMessageReject.BusinessRejectRefID
        {
            get { return _fields.GetString(FieldTag.BusinessRejectRefID); }
            set { _fields.SetString(FieldTag.BusinessRejectRefID, value); }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new BusinessMessageRejectMapper(fieldSet);
        }
    }
}
