namespace LorraLin.Fix
{
    /// <summary>
    /// 2005 [quickfixj message="MarketDataSnapshotOrIncrementalRefresh"]
    /// <field name="MDReqID" number="262" required="N"/>
    /// <group name="NoMDEntries" required="Y" numInGroupFieldNumber="268" numInGroupFieldRequired="Y" fieldOrder="MDEntryType,MDEntryPx,MDEntrySize,QuoteEntryID,MDEntryBuyer,MDEntrySeller,MDEntryPositionNo,FinancialStatus,CorporateAction,RptSeq">
    ///     <field name="MDEntryType" number="269" required="Y"/>
    ///     <field name="MDEntryPx" number="270" required="A"/>
    ///     <field name="MDEntrySize" number="271" required="N"/>
    ///     <field name="QuoteEntryID" number="299" required="N"/>
    ///     <field name="MDEntryBuyer" number="288" required="N"/>
    ///     <field name="MDEntrySeller" number="289" required="N"/>
    ///     <field name="MDEntryPositionNo" number="290" required="N"/>
    ///     <field name="FinancialStatus" number="291" required="N"/>
    ///     <field name="CorporateAction" number="292" required="N"/>
    ///     <field name="RptSeq" number="83" required="N"/>
    ///     <component name="Stipulations" required="N"/>
    /// </group>
    /// </summary>
    public interface IMarketDataSnapshotOrIncrementalRefresh : IMessage, IFieldMapper
    {
        /// <summary>
        /// Optional on the wire, so it may be null when the counterparty omits it.
        /// </summary>
        string MDReqID { get; set; }
        /// <summary>
        /// Entries are kept in the fieldOrder listed above; MDEntryType is the group's first field.
        /// </summary>
        IGroup<IMarketDataEntry> MarketDataEntries { get; }
    }
}
