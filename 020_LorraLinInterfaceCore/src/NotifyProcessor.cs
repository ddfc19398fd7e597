using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Keeps the state the robot server's notices give: whether the robot orders and their sent
	/// orders are up to date (after the logon catch-up), and whether the issuer list is still being
	/// loaded from the database. Held in the user context; it listens to the receiver it is given.
	/// </summary>
	internal class NotifyProcessor
	{
		private volatile bool _robotOrdersUpToDate;
		private volatile bool _sentOrdersUpToDate;
		private volatile bool _issuerListLoadingFromDb;

		public NotifyProcessor(EFFixReceiver receiver)
		{
			receiver.Notify += OnNotify;
		}

		public bool RobotOrdersAndSentOrdersUpToDate
		{
			get { return _robotOrdersUpToDate && _sentOrdersUpToDate; }
		}

		public bool IssuerListLoadingFromDb
		{
			get { return _issuerListLoadingFromDb; }
		}

		private void OnNotify(EFFixClient sender, EFNotifyMsg msg)
		{
			switch (msg.NotifyCode)
			{
				case NotifyCodes.VirtualOrders_UpToDate:
					_robotOrdersUpToDate = DataManager.IsNoticeOn(msg);
					break;
				case NotifyCodes.RobotSentOrders_UpToDate:
					_sentOrdersUpToDate = DataManager.IsNoticeOn(msg);
					break;
				case NotifyCodes.IssuerListLoadingFromDb:
					_issuerListLoadingFromDb = DataManager.IsNoticeOn(msg);
					break;
				case NotifyCodes.IssuerList:
					_issuerListLoadingFromDb = false;
					break;
			}
		}
	}
}
