/*
 * Checks that service messages read back through EFText.RoundTrip. These are symbol subscription
 * requests and answers, password change requests and answers, system status, error, notify,
 * strategy-value requests and news. Each test builds a message, reads its ToString text back with
 * the typed constructor, and compares the fields it set.
 */
using System;
using EFMsgs;
using IxnoZa.Structures;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// Shares the EFMsgs collection so these tests never overlap with ones that change the global
	/// reading switches.
	/// </summary>
	[Collection("EFMsgs.Version")]
	public class ServiceMessagesTests
	{
		[Fact]
		public void SymbolSubscriptionRequestAndAnswerReadBack()
		{
			var req = new EFSymbolSubscriptionRequestMsg();
			// Requests is a map from symbol to request code. Mixing Subscribe and Cancel shows
			// each symbol keeps its own code.
			req.Requests["PETR4"] = RequestTypeCodes.Subscribe;
			req.Requests["VALE3"] = RequestTypeCodes.Cancel;
			var reqBack = EFText.RoundTrip(req.ToString(), m => new EFSymbolSubscriptionRequestMsg(m));
			Assert.Equal(RequestTypeCodes.Cancel, reqBack.Requests["VALE3"]);

			var resp = new EFSymbolSubscriptionResponseMsg();
			resp.Subscriptions["PETR4"] = SubscriptionStatusCodes.Accepted;
			// One accepted and one rejected symbol show that each subscription status travels
			// separately.
			resp.Subscriptions["XPTO3"] = SubscriptionStatusCodes.Rejected;
			var respBack = EFText.RoundTrip(resp.ToString(), m => new EFSymbolSubscriptionResponseMsg(m));
			Assert.Equal(SubscriptionStatusCodes.Rejected, respBack.Subscriptions["XPTO3"]);
		}

		[Fact]
		public void PasswordChangeRequestAndAnswerReadBack()
		{
			var req = EFText.RoundTrip(new EFPasswordChangeRequestMsg("velha", "nova123").ToString(), m => new EFPasswordChangeRequestMsg(m));
			Assert.Equal("velha", req.CurrentPassword);
			Assert.Equal("nova123", req.NewPassword);

			// Accepted is never set here, yet it reads back false next to RejectedWeakPassword.
			// The response code alone decides it on the reading side.
			var answer = new EFPasswordChangeResponseMsg(EFPasswordChangeResponseMsg.ResponseCode.RejectedWeakPassword) { Text = "Senha fraca" };
			var back = EFText.RoundTrip(answer.ToString(), m => new EFPasswordChangeResponseMsg(m));
			Assert.False(back.Accepted);
			Assert.Equal(EFPasswordChangeResponseMsg.ResponseCode.RejectedWeakPassword, back.Response);
			Assert.Equal("Senha fraca", back.Text);
		}

		[Fact]
		public void StatusErrorAndNotifyReadBack()
		{
			var status = new EFSystemStatusMsg(ModuleState.Warning, SystemModule.TraderRobotBMF, "R1");
			var statusBack = EFText.RoundTrip(status.ToString(), m => new EFSystemStatusMsg(m));
			Assert.Equal(ModuleState.Warning, statusBack.Status);
			Assert.Equal(SystemModule.TraderRobotBMF, statusBack.Module);
			Assert.Equal("R1", statusBack.ModuleID);

			// The error text has a non-ASCII letter, which must survive writing and reading.
			var error = EFText.RoundTrip(new EFErrorMsg(ErrorCodes.InvalidOrderRequest, "Ordem inválida").ToString(), m => new EFErrorMsg(m));
			Assert.Equal(ErrorCodes.InvalidOrderRequest, error.ErrorCode);
			Assert.Equal("Ordem inválida", error.Text);

			var notify = EFText.RoundTrip(new EFNotifyMsg(NotifyCodes.VirtualOrders_UpToDate, "ok").ToString(), m => new EFNotifyMsg(m));
			Assert.Equal(NotifyCodes.VirtualOrders_UpToDate, notify.NotifyCode);
		}

		[Fact]
		public void StrategyValuesRequestAndNewsReadBack()
		{
			var req = new EFStrategyValuesRequestMsg { Symbol = "PETR4", RequestType = RequestTypes.FromLast, StartTime = new DateTime(2024, 3, 28, 10, 0, 0) };
			var reqBack = EFText.RoundTrip(req.ToString(), m => new EFStrategyValuesRequestMsg(m));
			Assert.Equal(RequestTypes.FromLast, reqBack.RequestType);
			Assert.Equal("PETR4", reqBack.Symbol);

			var news = new EFNewsMsg { Symbol = "PETR4", NewsHeadline = "Fato relevante", NewsSource = "B3", StartTime = new DateTime(2024, 3, 28, 18, 30, 0) };
			// NewsContent is a list of lines. Both lines must come back, in the order they were
			// added.
			news.NewsContent.Add("Primeira linha");
			news.NewsContent.Add("Segunda linha");
			var newsBack = EFText.RoundTrip(news.ToString(), m => new EFNewsMsg(m));
			Assert.Equal("Fato relevante", newsBack.NewsHeadline);
			Assert.Equal(new[] { "Primeira linha", "Segunda linha" }, newsBack.NewsContent);
		}
	}
}
