/*
 * Byte-backed channel states; Ok aliases Normal, both value 0.
 */
namespace IxnoZa.Structures
{
    public enum UMDFchannelState : byte
    {
        Normal = 0,
        Disconnected = 1,
        Recovering = 2,
        // Names 020 (LorraLin.Interface.Core) uses.
        Ok = Normal,
    }

}
