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
            // The alt ID group is the one the base class put in the field set.
            _securityAltIDs = (GroupMapper<SecurityAltID, ISecurityAltID>)fields.GetGroup(FieldTag.NoSecurityAltID);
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
