/*
 * One entry of an incremental market data refresh, read through AllMapper with no message type.
 * Each instance gets its own new, empty alternate security ID group, including one made by the
 * copy constructor or Clone, so the group is never shared with the source.
 */
namespace LorraLin.Fix
{
    class MarketDataIncrementalEntryMapper : AllMapper, IMarketDataIncrementalEntry
    {
        private GroupMapper<SecurityAltID, ISecurityAltID> _securityAltIDs;

        public MarketDataIncrementalEntryMapper()
            : base(null, MsgType.Unknown)
        {
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        public MarketDataIncrementalEntryMapper(MarketDataIncrementalEntryMapper other)
            : base(other)
        {
            _securityAltIDs = new GroupMapper<SecurityAltID, ISecurityAltID>(FieldTag.NoSecurityAltID, FieldTag.SecurityAltID);
        }

        IGroup<ISecurityAltID> IInstrument.SecurityAltIDs
        {
            get { return _securityAltIDs; }
        }

        public override object Clone()
        {
            return new MarketDataIncrementalEntryMapper(this);
        }
    }
}
