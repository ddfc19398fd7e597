/*
 * Maps an incremental market data refresh, whose entries form one repeating group. The constructor
 * builds that group with its layout taken from the field set, or else from the listed tags plus
 * the instrument tags. It then sets the entry count to zero and adds the group to the field set.
 * The same group object is exposed under two interfaces.
 */
namespace LorraLin.Fix
{
    class MarketDataIncrementalRefreshMapper : MessageMapper, IMarketDataIncrementalRefresh, IMarketDataSnapshotOrIncrementalRefresh
    {
        private static readonly FieldIndexMapper s_marketDataEntries = new FieldIndexMapper(false, null,
                new[] { 279, 285, 269, 278, 280 },
                FieldIndexMapper.Instrument);

        private GroupMapper<MarketDataIncrementalEntryMapper, IMarketDataIncrementalEntry, IMarketDataEntry> _marketDataEntries;

        public MarketDataIncrementalRefreshMapper(IFieldSet fields)
            : base(fields, MsgType.MarketDataIncrementalRefresh)
        {
            _marketDataEntries = InitMarketDataEntries(fields);
            // Setting the count to zero before the group is added means a new message starts with
            // no entries, whatever count the field set held before.
            fields.SetInt(FieldTag.NoMDEntries, 0);
            fields.AddGroup(_marketDataEntries);
        }

        IGroup<IMarketDataEntry> IMarketDataSnapshotOrIncrementalRefresh.MarketDataEntries
        {
            get { return _marketDataEntries; }
        }

        public IGroup<IMarketDataIncrementalEntry> MarketDataEntries { 
			get { return _marketDataEntries; } 
		}

        public override object Clone(IFieldSet fieldSet)
        {
            return new MarketDataIncrementalRefreshMapper(fieldSet);
        }

        /// <summary>
        /// Virtual so a subclass can build the group differently. The fallback layout is passed to
        /// InitGroup as a factory and is used only when the field set has none.
        /// </summary>
        protected virtual GroupMapper<MarketDataIncrementalEntryMapper, IMarketDataIncrementalEntry, IMarketDataEntry> InitMarketDataEntries(IFieldSet fields)
        {
            var dataEntries = new GroupMapper<MarketDataIncrementalEntryMapper, IMarketDataIncrementalEntry, IMarketDataEntry>(FieldTag.NoMDEntries, FieldTag.MDUpdateAction);

            InitGroup(FieldTag.NoMDEntries, fields, dataEntries, CreateMarketDataEntriesHardcodedFields);

            return dataEntries;
        }

        protected IFieldSet CreateMarketDataEntriesHardcodedFields()
        {
            return new DefaultMappedFieldSet(s_marketDataEntries);
        }
    }
}
