using System.Linq;

namespace LorraLin.Fix
{
    /// <summary>
    /// ExecutionReport (35=8), with the legs of a multi-leg order in NoLegs.
    /// </summary>
    public class ExecutionReportMapper : OrderSingleMapper2, IExecutionReport
    {
        private IGroup<IReportLeg> _legs;

        public ExecutionReportMapper(IFieldSet fields)
            : base(fields, MsgType.ExecutionReport)
        {
        }

        public IGroup<IReportLeg> Legs
        {
            get { return _legs; }
        }

        /// <summary>
        /// The first leg with legRefID, or null.
        /// </summary>
        public IReportLeg GetLegByRefID(string legRefID)
        {
            return _legs.FirstOrDefault(leg => leg.LegRefID == legRefID);
        }

        protected override void InitGroups(IFieldSet fields)
        {
            base.InitGroups(fields);
            _legs = InitGroup<IReportLeg>(FieldTag.NoLegs, fields,
                new GroupMapper<ReportLegMapper, IReportLeg>(FieldTag.NoLegs, FieldTag.LegSymbol), CreateHardcodedLegFieldset);
        }

        /// <summary>
        /// Default leg layout: instrument leg fields, LegQty, LegRefID, LegPrice and LegLastPx.
        /// </summary>
        private static IFieldSet CreateHardcodedLegFieldset()
        {
            return new DefaultMappedFieldSet(new FieldIndexMapper(false, null, FieldIndexMapper.InstrumentLeg, new[] { 687, 654, 566, 637 }));
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new ExecutionReportMapper(fieldSet);
        }
    }
}
