/*
 * Wraps an EFMsg as IMsg; ToBytes returns its text in ASCII with no trailing newline, unlike the
 * senders.
 */
using System.Text;
using EFMsgs;

namespace LorraLin.ClientServer.EFFix
{
  public class EFMsgAdapter : IMsg
  {
    static public readonly ASCIIEncoding ENCODING = new ASCIIEncoding();
    private EFMsg _msg;

    public EFMsgAdapter(EFMsg msg)
    {
      _msg = msg;
    }

    public EFMsg Msg
    {
      get
      {
        return _msg;
      }
    }

    public byte[] ToBytes()
    {
      string s = _msg.ToString();
      return ENCODING.GetBytes(s);
    }
  }
}
