/*
 * Maps a new multileg order: order fields come from OrderSingleMapper2, plus a legs group that the
 * constructor builds through the virtual InitLegsGroup and registers with TryAddGroup.
 */
namespace LorraLin.Fix
{
    public class NewOrderMultilegMapper : OrderSingleMapper2, INewOrderMultileg
    {
        private IGroup<ILeg> _legs;

        public NewOrderMultilegMapper(IFieldSet fields)
            : base(fields, MsgType.NewOrderMultileg)
        {
            _legs = InitLegsGroup(fields);
            TryAddGroup(_legs);
        }

        public IGroup<ILeg> Legs
        {
            get { return _legs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new NewOrderMultilegMapper(fieldSet);
        }

        protected virtual IGroup<ILeg> InitLegsGroup(IFieldSet fields)
        {
            var legsTemplateGroup = fields.GetGroup(FieldTag.NoLegs);

            var legGroup = new GroupMapper<LegMapper,ILeg>(FieldTag.NoLegs, FieldTag.LegSymbol);
            // A template from an existing legs group is copied even when it is null. The null
            // check below then swaps in the fixed layout, so a missing group and a group without a
            // template end up the same way.
            if(legsTemplateGroup != null)
            {
                legGroup.TemplateFieldSet = legsTemplateGroup.TemplateFieldSet;
            }

            // The fixed layout combines the instrument leg tags, the leg stipulation tags and the
            // listed tags.
            if(legGroup.TemplateFieldSet == null)
                legGroup.TemplateFieldSet = new DefaultMappedFieldSet(new FieldIndexMapper(true, null,
                    FieldIndexMapper.InstrumentLeg, FieldIndexMapper.LegStipulations, new [] { 687, 690, 670, 564, 565,
                            654, 566, 587, 588, 78, 756, 539 }));

            return legGroup;
        }
    }
}
