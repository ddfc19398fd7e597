namespace LorraLin.Fix
{
    /// <summary>
    /// One comp ID entry of a network status response; fields are read through AllMapper with no
    /// message type.
    /// </summary>
    public class NetworkStatusResponseCompIDMapper : AllMapper, INetworkStatusResponseCompID
    {
        public NetworkStatusResponseCompIDMapper()
            : base(MsgType.Unknown)
        {
        }

        public NetworkStatusResponseCompIDMapper(IFieldSet fields)
            : base(fields, MsgType.Unknown)
        {
        }
    }
}
