/*
 * Maps a network counterparty status response with one repeating group of comp ID entries. The
 * group is set up in the InitGroups override rather than in the constructor, so CompIDs stays null
 * until InitGroups runs.
 */
namespace LorraLin.Fix
{
    public class NetworkStatusResponseMapper : MessageMapper, INetworkStatusResponse
    {
        private IGroup<INetworkStatusResponseCompID> _compIDs;

        public NetworkStatusResponseMapper(IFieldSet fields)
            : base(fields, MsgType.NetworkCounterpartySystemStatusResponse)
        {
        }

        public IGroup<INetworkStatusResponseCompID> CompIDs
        {
            get { return _compIDs; }
        }

        protected override void InitGroups(IFieldSet fields)
        {
            base.InitGroups(fields);
            _compIDs = InitGroup<INetworkStatusResponseCompID>(FieldTag.NoCompIDs, fields, InitCompIDsGroup(fields), CreateNoCompIdsFieldset);
        }

        /// <summary>
        /// Virtual so a subclass can supply its own group. The fallback layout comes from
        /// CreateNoCompIdsFieldset.
        /// </summary>
        protected virtual IGroup<INetworkStatusResponseCompID> InitCompIDsGroup(IFieldSet fields)
        {
            return new GroupMapper<NetworkStatusResponseCompIDMapper, INetworkStatusResponseCompID>(FieldTag.NoCompIDs, fields);
        }

        protected virtual IFieldSet CreateNoCompIdsFieldset()
        {
            return new DefaultMappedFieldSet(new FieldIndexMapper(false, new int[]{}, 
                new[] { 930, 931, 283, 284, 928, 929 }));
        }
    }
}
