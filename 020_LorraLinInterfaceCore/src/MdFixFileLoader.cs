using LorraLin.App.Fix;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Loads a market data FIX log for analysis: security lists, snapshots and incremental
	/// refreshes are handed to the robot client's FIX receiver as if just received, and TimeSource
	/// follows the sending time of the messages read.
	/// </summary>
	internal class MdFixFileLoader : FixFileLoader
	{
		private readonly ManualTimeSource _timeSource = new ManualTimeSource();

		public MdFixFileLoader(IRegistry context, IFixFactory fixFactory)
			: base(fixFactory)
		{
		}

		/// <summary>
		/// The session's notice follower, given by the caller.
		/// </summary>
		public NotifyProcessor NotifyProcessor { get; set; }

		/// <summary>
		/// When set, the securities loaded keep their book history (Config.User.KeepHistoryBook is
		/// switched on before the file is read).
		/// </summary>
		public bool BookHistory { get; set; }

		/// <summary>
		/// The time of the file: the sending time of the last message read.
		/// </summary>
		public ITimeSource TimeSource
		{
			get { return _timeSource; }
		}

		public override void Load(string filename)
		{
			if (BookHistory)
				Config.User.KeepHistoryBook = true;
			base.Load(filename);
		}

		protected override void OnMessage(IMessage msg)
		{
			_timeSource.SetCurrentDateTime(msg.SendingTime);
		}

		protected override void OnSecurityList(MessageArgs<ISecurityList> msg)
		{
			ClientManager.RobotClient.FixReceiver.RelayMessage(null, msg.Message);
		}

		protected override void OnMarketDataSnapshot(MessageArgs<IMarketDataSnapshot> msg)
		{
			ClientManager.RobotClient.FixReceiver.RelayMessage(null, msg.Message);
		}

		protected override void OnMarketDataIncrementalRefresh(MessageArgs<IMarketDataIncrementalRefresh> msg)
		{
			ClientManager.RobotClient.FixReceiver.RelayMessage(null, msg.Message);
		}
	}
}
