/*
 * Maps a new single order on top of OrderSingleMapper2. It creates its own empty alternate
 * security ID group, reachable only through IInstrument. Clone builds a fresh mapper over the
 * given field set.
 */
namespace LorraLin.Fix
{
    public class NewOrderSingleMapper : OrderSingleMapper2, INewOrderSingle
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public NewOrderSingleMapper(IFieldSet fields)
            :base(fields, MsgType.NewOrderSingle)
        {
            _securityAltIDs = new GroupMapper<SecurityAltID,ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new NewOrderSingleMapper(fieldSet);
        }
    }
}
