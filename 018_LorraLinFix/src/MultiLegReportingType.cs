namespace LorraLin.Fix
{
    /// <summary>
    /// Indicates how a multi-leg execution is reported
    /// </summary>
    public enum MultiLegReportingType : byte
    {
        /// <summary>
        /// 0 is not used; Undefined is 255.
        /// </summary>
        Undefined = 255,
        SingleSecurity = 1,
        IndividualLeg = 2,
        MultiLegSecurity = 3,
    }
}
