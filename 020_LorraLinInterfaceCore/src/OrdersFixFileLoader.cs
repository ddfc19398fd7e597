using LorraLin.App.Fix;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Loads an orders FIX log for analysis: only the execution reports (orders, executions and
    /// rejections) are read, and handed to the robot client's FIX receiver as if just received.
    /// </summary>
    internal class OrdersFixFileLoader : FixFileLoader
    {
        private readonly IRegistry _context;

        public OrdersFixFileLoader(IRegistry context, IFixFactory fixFactory)
            : base(fixFactory)
        {
            _context = context;
        }

        protected override void OnExecutionReport(MessageArgs<IExecutionReport> msg)
        {
            ClientManager.RobotClient.FixReceiver.RelayMessage(null, msg.Message);
        }
    }
}
