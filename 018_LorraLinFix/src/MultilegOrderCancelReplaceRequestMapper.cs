/*
 * Maps a multileg cancel/replace request: order fields come from OrderSingleMapper2, plus a legs
 * group. The group comes from the virtual InitLegGroup and is passed to InitGroup together with
 * the fixed layout factory. That layout combines the instrument leg tags, the leg stipulation tags
 * and further listed tags. A subclass can override either method.
 */
namespace LorraLin.Fix
{
    public class MultilegOrderCancelReplaceRequestMapper : OrderSingleMapper2, IMultilegOrderCancelReplaceRequest
    {
        private IGroup<ILeg> _legs;

        public MultilegOrderCancelReplaceRequestMapper(IFieldSet fields)
            : base(fields, MsgType.MultilegOrderCancelReplaceRequest)
        {
            _legs = InitGroup<ILeg>(FieldTag.NoLegs, fields, 
                InitLegGroup(fields), CreateHardcodedLegFieldset);
        }

        public IGroup<ILeg> Legs
        {
            get { return _legs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new MultilegOrderCancelReplaceRequestMapper(fieldSet);
        }

        protected virtual IGroup<ILeg> InitLegGroup(IFieldSet fields)
        {
            return new GroupMapper<LegMapper, ILeg, ILeg>(FieldTag.NoLegs, fields);
        }

        protected virtual IFieldSet CreateHardcodedLegFieldset()
        {
            return new DefaultMappedFieldSet(new FieldIndexMapper(false, null, 
                FieldIndexMapper.InstrumentLeg, FieldIndexMapper.LegStipulations, new[]{687, 690, 670, 564, 565,
                            654, 566, 587, 588, 78, 756, 539}));
        }
    }
}
