/*
 * Maps one instrument leg onto a field set. Each property reads or writes a leg tag through
 * _fields, converting between the stored value and a string, enum, date or double. Whenever a
 * field set is assigned, two repeating groups are rebuilt against it: the leg alternate security
 * IDs and the leg allocations. Each group reuses the template layout that the field set already
 * holds for that group, falls back to a fixed tag layout otherwise, and is then registered through
 * TryAddGroup.
 */
using System;
using System.Text;

namespace LorraLin.Fix
{
    public class LegMapper : FieldMapper, ILeg
    {
        /// <summary>
        /// Assigned only in InitGroups, so it always belongs to the most recently assigned field
        /// set.
        /// </summary>
        private IGroup<ISecurityAltID> _securityAltIDs;
        private IGroup<IAlloc> _allocs;

        public LegMapper()
        {
        }

        public LegMapper(IFieldSet fieldSet)
            : base(fieldSet)
        {
        }

        /// <summary>
        /// Assigning a field set also rebuilds both groups against it, so Allocs and the alt ID
        /// group never point at groups from a previous field set.
        /// </summary>
        public override IFieldSet FieldSet
        {
            set
            {
                base.FieldSet = value;
                InitGroups(value);
            }
        }

        public string LegRefID
        {
            get { return _fields.GetString(FieldTag.LegRefID); }
            set { _fields.SetString(FieldTag.LegRefID, value); }
        }

        /// <summary>
        /// Reads the same count tag that InitAllocsGroup uses as the allocation group's count tag.
        /// </summary>
        public int NoAllocs
        {
            get { return _fields.GetIntOrMinValue(FieldTag.NoLegAllocs); }
            set { _fields.SetInt(FieldTag.NoLegAllocs, value); }
        }

        public IGroup<IAlloc> Allocs
        {
            get { return  _allocs; }
        }

        /// <summary>
        /// Stored as a coded int. Side.Undefined is the fallback on read and is also passed to the
        /// setter as the undefined value.
        /// </summary>
        public Side Side
        {
            get { return _fields.GetCodedIntEnum<Side>(FieldTag.LegSide, Side.Undefined); }
            set { _fields.SetCodedIntEnum(FieldTag.LegSide, value, Side.Undefined); }
        }

        /// <summary>
        /// Price is nullable. Qty and the other double properties return a plain double, so for
        /// them an absent tag shows up as whatever GetDoubleOrMinValue returns.
        /// </summary>
        public double? Price
        {
            get { return _fields.GetDouble(FieldTag.LegPrice); }
            set { _fields.SetDouble(FieldTag.LegPrice, value); }
        }

        public double Qty
        {
            get { return _fields.GetDoubleOrMinValue(FieldTag.LegQty); }
            set { _fields.SetDouble(FieldTag.LegQty, value); }
        }

        /// <summary>
        /// Reachable only through the IInstrument interface, not as a public member of the class.
        /// </summary>
        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public string Symbol
        {
            get { return _fields.GetString(FieldTag.LegSymbol); }
            set { _fields.SetString(FieldTag.LegSymbol, value); }
        }

        public string SecurityID
        {
            get { return _fields.GetString(FieldTag.LegSecurityID); }
            set { _fields.SetString(FieldTag.LegSecurityID, value); }
        }

        public string SecurityType
        {
            get { return _fields.GetString(FieldTag.LegSecurityType); }
            set { _fields.SetString(FieldTag.LegSecurityType, value); }
        }

        /// <summary>
        /// Converts through the SecurityType string property, so the enum view and the string view
        /// share one leg tag.
        /// </summary>
        public virtual SecurityType SecurityTypeEnum
        {
            get { return Util.ToSecurityType(SecurityType); }
            set { SecurityType = Util.ToSecurityTypeString(value); }
        }

        public DateTime MaturityDate
        {
            get { return _fields.GetDate(FieldTag.LegMaturityDate); }
            set { _fields.SetDate(FieldTag.LegMaturityDate, value); }
        }


        /// <summary>
        /// SecurityExchange and SecurityExchangeString read and write the same tag. Only the string
        /// form stores or returns the raw text without conversion.
        /// </summary>
        public Exchange SecurityExchange
        {
            get { return Util.ToSecurirtyExchange(_fields.GetString(FieldTag.LegSecurityExchange)); }
            set { _fields.SetString(FieldTag.LegSecurityExchange, Util.ToSecurityExchangeString(value)); }
        }

        public string SecurityExchangeString
        {
            get { return _fields.GetString(FieldTag.LegSecurityExchange); }
            set { _fields.SetString(FieldTag.LegSecurityExchange, value); }
        }

        /// <summary>
        /// SecurityIDSourceString reads and writes this same tag as raw text.
        /// </summary>
        public SecurityIDSource SecurityIDSource
        {
            get { return _fields.GetCodedIntEnum<SecurityIDSource>(FieldTag.LegSecurityIDSource, SecurityIDSource.Undefined); }
            set { _fields.SetCodedIntEnum(FieldTag.LegSecurityIDSource, value, SecurityIDSource.Undefined); }
        }

        public string SecurityIDSourceString
        {
            get { return _fields.GetString(FieldTag.LegSecurityIDSource); }
            set { _fields.SetString(FieldTag.LegSecurityIDSource, value); }
        }

        public string CFICode
        {
            get { return _fields.GetString(FieldTag.LegCFICode); }
            set { _fields.SetString(FieldTag.LegCFICode, value); }
        }

        public double RoundLot
        {
            get { return _fields.GetDoubleOrMinValue(FieldTag.RoundLot); }
            set { _fields.SetDouble(FieldTag.RoundLot, value); }
        }

        public double ContractMultiplier
        {
            get { return _fields.GetDoubleOrMinValue(FieldTag.LegContractMultiplier); }
            set { _fields.SetDouble(FieldTag.LegContractMultiplier, value); }
        }

        public double StrikePrice
        {
            get { return _fields.GetDoubleOrMinValue(FieldTag.LegStrikePrice); }
            set { _fields.SetDouble(FieldTag.LegStrikePrice, value); }
        }

        /// <summary>
        /// Runs the base setup first, then builds both leg groups from the given field set.
        /// </summary>
        protected override void InitGroups(IFieldSet fieldSet)
        {
            base.InitGroups(fieldSet);

            _securityAltIDs = InitSecurityAltIDsGroup(fieldSet);
            _allocs = InitAllocsGroup(fieldSet);
        }

        /// <summary>
        /// Takes only the template layout from any group the field set already holds under the
        /// count tag. A group with a null template is treated the same as no group.
        /// </summary>
        private IGroup<ISecurityAltID> InitSecurityAltIDsGroup(IFieldSet fields)
        {
            var securityAltIdsTemplateGroup = fields.GetGroup(FieldTag.NoLegSecurityAltID);

            var securityAltIDsGroup = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoLegSecurityAltID, FieldTag.LegSecurityAltID);

            if (securityAltIdsTemplateGroup != null && securityAltIdsTemplateGroup.TemplateFieldSet != null)
            {
                securityAltIDsGroup.TemplateFieldSet = securityAltIdsTemplateGroup.TemplateFieldSet;
            }
            else
            {
                // The fallback layout is built from the InstrumentLeg and LegSecurityAltId tag
                // lists.
                securityAltIDsGroup.TemplateFieldSet = new DefaultMappedFieldSet(new FieldIndexMapper(false, null,
                        FieldIndexMapper.InstrumentLeg, FieldIndexMapper.LegSecurityAltId));
            }

            TryAddGroup(securityAltIDsGroup);

            return securityAltIDsGroup;
        }

        private IGroup<IAlloc> InitAllocsGroup(IFieldSet fields)
        {
            var templateGroup = fields.GetGroup(FieldTag.NoLegAllocs);

            // Entries are created as LegAllocMapper and exposed as IAlloc.
            var allocsGroup = new GroupMapper<LegAllocMapper, IAlloc>(FieldTag.NoLegAllocs, FieldTag.LegAllocAccount);

            if (templateGroup != null && templateGroup.TemplateFieldSet != null)
            {
                allocsGroup.TemplateFieldSet = templateGroup.TemplateFieldSet;
            }
            else
            {
                // The default alloc layout lists the leg allocation tags.
                allocsGroup.TemplateFieldSet = new DefaultMappedFieldSet(new FieldIndexMapper(false, null, new[] { 671, 672, 673, 674, 675 }));
            }

            TryAddGroup(allocsGroup);

            return allocsGroup;
        }
    }
}
