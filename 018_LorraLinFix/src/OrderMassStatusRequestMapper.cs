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
            // The alt ID group is put in the field set, with the default layout that MessageMapper
            // shares with other messages when the field set has none.
            _securityAltIDs = (GroupMapper<SecurityAltID, ISecurityAltID>)InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields,
                new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID), CreateHardcodedInstrumentSecurityAltIDs);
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
