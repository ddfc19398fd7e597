namespace LorraLin.Fix
{
    /// <summary>
    /// Single-order cancel/replace, and it exposes instrument alt IDs only through IInstrument.
    /// </summary>
    public class OrderCancelReplaceRequestMapper : OrderSingleMapper2, IOrderCancelReplaceRequest
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public OrderCancelReplaceRequestMapper(IFieldSet fields)
            : base(fields, MsgType.OrderCancelReplaceRequest)
        {
            // The group is never added to the field set here, so alt IDs are not mapped into the
            // message from this class.
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new OrderCancelReplaceRequestMapper(fieldSet);
        }
    }
}
