namespace LorraLin.Fix
{
    /// <summary>
    /// Cancel request built on OrderSingleMapper, not on OrderSingleMapper2 as the other order
    /// types are.
    /// </summary>
    class OrderCancelRequestMapper : OrderSingleMapper, IOrderCancelRequest
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public OrderCancelRequestMapper(IFieldSet fields)
            : base(fields, MsgType.OrderCancelRequest)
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
            return new OrderCancelRequestMapper(fieldSet);
        }
    }
}
