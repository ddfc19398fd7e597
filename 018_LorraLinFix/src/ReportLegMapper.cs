/*
 * A leg with one extra tag, LegLastPx, returned as a plain double rather than a nullable one.
 */
namespace LorraLin.Fix
{
    public class ReportLegMapper : LegMapper, IReportLeg
    {
        public double LastPx
        {
            get { return _fields.GetDoubleOrMinValue(FieldTag.LegLastPx); }
            set { _fields.SetDouble(FieldTag.LegLastPx, value); }
        }

        public ReportLegMapper()
        {
        }
    }
}
