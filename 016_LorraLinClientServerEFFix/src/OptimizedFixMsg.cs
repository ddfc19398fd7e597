/*
 * Pairs a FIX message with encoded bytes supplied by the caller, stored as given and exposed
 * through MsgBytes.
 */
using LorraLin.Fix;

namespace LorraLin.ClientServer.EFFix
{
  public class OptimizedFixMsg : IOptimizedMsg
  {
    private byte[] _msgBytes;
    private IMessage _originalMsg;

    public byte[] MsgBytes
    {
      get { return _msgBytes; }
    }

    public OptimizedFixMsg(IMessage msg, byte[] msgBytes)
    {
      _msgBytes = msgBytes;
      _originalMsg = msg;
    }
  }
}
