using System;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Bytes handed to IByteReceiver.DataReceived: the first BytesRead bytes of Data. Handlers
    /// report back how many messages they processed and the sending time of the last one
    /// (SenderTime stays DateTime.MinValue when unknown), from which the transport measures delay.
    /// </summary>
    public class DataReceivedArgs : EventArgs
    {
        public DataReceivedArgs(byte[] data, int bytesRead)
        {
            Data = data;
            BytesRead = bytesRead;
        }

        public byte[] Data { get; set; }
        public int BytesRead { get; set; }
        public int MessagesProcessed { get; set; }
        public DateTime SenderTime { get; set; } = DateTime.MinValue;
    }
}
