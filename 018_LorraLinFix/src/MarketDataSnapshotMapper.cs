/*
 * Maps a full market data snapshot with two repeating groups: the entries and the instrument
 * alternate security IDs. Both groups are set up through InitGroup. Each falls back to a fixed
 * layout when the field set has none: the listed entry tags plus the instrument tags for entries,
 * and the alt ID layout shared from MessageMapper for the IDs.
 */
namespace LorraLin.Fix
{
    public class MarketDataSnapshotMapper : MessageMapper, IMarketDataSnapshot
    {
        private IGroup<ISecurityAltID> _securityAltIDs;
        private GroupMapper<MarketDataSnapshotEntryMapper,IMarketDataSnapshotEntry,IMarketDataEntry> _marketDataEntries;

        private static readonly FieldIndexMapper s_marketDataEntries = new FieldIndexMapper(false, null,
               new[] { 269, 270, 15, 271, 272, 273, 274, 275, 336, 625, 276, 277, 282, 283, 284, 286, 59, 432, 126, 110, 18, 287, 37, 299,
                           288, 289, 346, 290, 546, 811,
                           58, 354, 355 }
               , FieldIndexMapper.Instrument);

        public MarketDataSnapshotMapper(IFieldSet fields)
            : base(fields, MsgType.MarketDataSnapshot)
        {
            _marketDataEntries = (GroupMapper<MarketDataSnapshotEntryMapper, IMarketDataSnapshotEntry, IMarketDataEntry>) 
                InitGroup(FieldTag.NoMDEntries, fields, new GroupMapper<MarketDataSnapshotEntryMapper, IMarketDataSnapshotEntry, IMarketDataEntry>(
                FieldTag.NoMDEntries, FieldTag.MDEntryType), CreateHardcodedLegFieldset);
            // The entry count is set to zero after the entry group is set up, so the snapshot
            // starts empty.
            fields.SetInt(FieldTag.NoMDEntries, 0);

            _securityAltIDs = InitGroup<ISecurityAltID>(FieldTag.NoSecurityAltID, fields,
                new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID), CreateHardcodedInstrumentSecurityAltIDs);
        }

        /// <summary>
        /// Entries are exposed under two interfaces, and both return the same group object.
        /// </summary>
        IGroup<IMarketDataEntry> IMarketDataSnapshotOrIncrementalRefresh.MarketDataEntries
        {
            get { return _marketDataEntries; }
        }

        public IGroup<IMarketDataSnapshotEntry> MarketDataEntries{ get { return _marketDataEntries; }}

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new MarketDataSnapshotMapper(fieldSet);
        }

        /// <summary>
        /// Each call gives a new field set built over the one static index mapper.
        /// </summary>
        private static DefaultMappedFieldSet CreateHardcodedLegFieldset()
        {
            return new DefaultMappedFieldSet(s_marketDataEntries);
        }
    }
}
