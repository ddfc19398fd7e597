/*
 * Turns diff encoding of robot-sent orders by object id on or off in the serializer, then sends
 * the message that call returns.
 */
using LorraLin.Common.Utils;
using LorraLin.ClientServer.Binary;

namespace LorraLin.ClientServer.EFFix
{
    public class BinaryEfFixClient : BinaryClient
    {
        public BinaryEfFixClient(ITransportClient transpClient, ILogger logger) : base(transpClient, logger)
        {
        }

        public void SetRobotSentOrderDiffEncodingByObjId(bool value)
        {
            var fixSerializer = Sender.Serializer as EFFix.Binary.IntSerializer;
            // With any other serializer type the call does nothing.
            if (fixSerializer == null) return;
            // The message is built and sent under the same lock, so other code holding this sync
            // root cannot run in between.
            lock (fixSerializer.RobotSentOrdersSyncRoot)
            {
                var msg = fixSerializer.SetRobotSentOrderDiffEncodingByObjId(value);
                Sender.Send(msg);
            }
        }
    }
}
