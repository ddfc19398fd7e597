/*
 * Pairs a RobotSentOrder with a bitmap of changed Field values; the constructor leaves
 * ChangedFields null.
 */
using LorraLin.ClientServer.Binary;

namespace LorraLin.ClientServer.EFFix.Binary.Messages
{
    public class RobotSentOrderArgs
    {
        public RobotSentOrder Order;
        public IBitmap<RobotSentOrder.Field> ChangedFields;

        public RobotSentOrderArgs(RobotSentOrder order)
        {
            Order = order;
        }
    }
}
