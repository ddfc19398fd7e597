/*
 * Wraps a raw byte payload as a message of type 640 and converts it to and from an EFMsg.
 * Assigning Msg stores the message's string form as bytes encoded with EFFixSender.ENCODING.
 * Reading Msg decodes those bytes as ASCII and builds a new EFMsg from the text. Two containers
 * are equal when their byte contents match.
 */
using System;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer.EFFix.Binary.Messages
{
    public class EfFixBinaryContainer: IMessage
    {
        private byte[] _efFixBytes;

        #region IMessage Members

        public MsgType MsgType { get { return (MsgType)640; } }

        #endregion

        public byte[] EfFixBytes
        {
            get { return _efFixBytes; }
            set { _efFixBytes = value; }
        }

        /// <summary>
        /// Each get builds a fresh EFMsg from the current bytes, so edits to the returned object
        /// reach EfFixBytes only when it is assigned back.
        /// </summary>
        public EFMsg Msg
        {
            get
            {
                var s = System.Text.Encoding.ASCII.GetString(_efFixBytes);
                return new EFMsg(s);
            }
            set
            {
                var b = EFFixSender.ENCODING.GetBytes(value.ToString());
                EfFixBytes = b;
            }
        }

        public override string ToString()
        {
            return EFFixSender.ENCODING.GetString(_efFixBytes);
        }

        public bool Equals(EfFixBinaryContainer other)
        {
            return ArrayUtils.AreEqual(_efFixBytes, other._efFixBytes);
        }

        public override bool Equals(object other)
        {
            // Another EfFixBinaryContainer compares by byte content; anything else falls back to
            // reference equality.
            var rc = other as EfFixBinaryContainer;
            if (rc != null)
            {
                return Equals(rc);
            }
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
