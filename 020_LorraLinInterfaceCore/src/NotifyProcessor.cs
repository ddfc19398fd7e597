using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Follows the server's notices (EFNotif) that tell the windows how far the session's data has
	/// come: robot orders and their sent orders up to date, issuer list still loading from the
	/// database. One per session, kept in the user context; a log loader feeds it the notices of
	/// the file through OnNotify.
	/// </summary>
	public class NotifyProcessor
	{
		private volatile bool _robotOrdersUpToDate;
		private volatile bool _sentOrdersUpToDate;
		private volatile bool _issuerListLoadingFromDb;

		public NotifyProcessor()
		{
		}

		/// <summary>Follows the notices of the given receiver; a new logon starts over.</summary>
		public NotifyProcessor(EFFixReceiver receiver)
		{
			receiver.Notify += OnNotify;
			receiver.SystemLogonResponse += OnSystemLogonResponse;
		}

		/// <summary>Both the robot orders and the orders they sent are up to date.</summary>
		public bool RobotOrdersAndSentOrdersUpToDate
		{
			get { return _robotOrdersUpToDate && _sentOrdersUpToDate; }
		}

		/// <summary>The server said it is loading the issuers from its database and sent no list yet.</summary>
		public bool IssuerListLoadingFromDb
		{
			get { return _issuerListLoadingFromDb; }
		}

		public void OnNotify(EFFixClient sender, EFNotifyMsg msg)
		{
			switch (msg.NotifyCode)
			{
				case NotifyCodes.VirtualOrders_UpToDate:
					_robotOrdersUpToDate = true;
					break;
				case NotifyCodes.Orders_UpToDate:
					// The exchange orders' initial state is in: their updates are news again (FIX clients, sounds, BI pop-ups).
					Orders.DirOrdDataManager.ReceivingInitialState = false;
					_sentOrdersUpToDate = true;
					break;
				case NotifyCodes.RobotSentOrders_UpToDate:
					_sentOrdersUpToDate = true;
					break;
				case NotifyCodes.IssuerListLoadingFromDb:
					_issuerListLoadingFromDb = DataManager.IsNoticeOn(msg);
					break;
				case NotifyCodes.IssuerList:
					_issuerListLoadingFromDb = false;
					break;
			}
		}

		private void OnSystemLogonResponse(EFFixClient sender, EFSystemLogonResponseMsg msg)
		{
			if (!msg.Accepted)
				return;
			_robotOrdersUpToDate = false;
			_sentOrdersUpToDate = false;
		}
	}
}
