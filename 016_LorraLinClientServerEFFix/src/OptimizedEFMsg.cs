/*
 * Encodes an EF message once at construction as UTF-8 text plus newline, so repeated sends reuse
 * the same bytes; ToString returns the original's text.
 */
using System.Text;
using EFMsgs;

namespace LorraLin.ClientServer.EFFix
{
  public class OptimizedEFMsg : IOptimizedMsg
  {
    private byte[] _msgBytes;
    public EFMsg OriginalMsg;

    public OptimizedEFMsg(EFMsg msg)
    {
      OriginalMsg = msg;
      string strMessage = msg.ToString() + "\n";
      _msgBytes = EFFixSender.ENCODING.GetBytes(strMessage);
    }

    public byte[] MsgBytes
    {
      get { return _msgBytes; }
    }

    public override string ToString()
    {
      return OriginalMsg.ToString();
    }
  }
}
