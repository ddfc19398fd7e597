/*
 * An IFixEncoder that ignores the message it is given. Every encoding call yields the ASCII bytes
 * of the fixed text "<Null FIX Encoder>", and PreencodeFields does nothing. The four option flags
 * always read false and discard writes, and Clone returns null.
 */
using System.Text;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Fix
{
    public class NullFixEncoder : IFixEncoder
    {
        byte[] IFixEncoder.ToBytes(IMessage msg) { return Encoding.ASCII.GetBytes(ToString(msg)); }
        void IFixEncoder.ToBytes(IMessage msg, ArrayBuilder<byte> bytes) 
        {
            bytes.Append(Encoding.ASCII.GetBytes(ToString(msg)));
        }

        public void PreencodeFields(IMessage msg) { }
        public string ToString(IMessage msg) { return "<Null FIX Encoder>"; }
        bool IFixEncoder.UseMilisecondsInTime { get { return false; } set{} }
        bool IFixEncoder.ForceCheckSumTo3Digits { get { return false; } set { } }
        bool IFixEncoder.UseMilisecondsInDateTime { get { return false; } set { } }
        bool IFixEncoder.AppendCheckSumToMsgObject { get { return false; } set { } }
        object IFixEncoder.Clone() { return null; }
    }
}
