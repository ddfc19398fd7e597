namespace LorraLin.Fix
{
    /// <summary>
    /// Order mass status request, with instrument alt IDs exposed through IInstrument.
    /// </summary>
    public class OrderMassStatusRequestMapper : MessageMapper, IOrderMassStatusRequest
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public OrderMassStatusRequestMapper(IFieldSet fields)
            : base(fields, MsgType.OrderMassStatusRequest)
        {
            // Created empty and not attached, so reading it does not show any alt IDs already in
            // the field set.
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }


        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new OrderMassStatusRequestMapper(fieldSet);
        }
    }
}
