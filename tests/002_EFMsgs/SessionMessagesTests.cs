/*
 * Checks that session messages read back: logon requests and answers, single sign-on, two-factor
 * requests and answers, and a password that contains '='. Each test writes a message with ToString
 * and reads it with the typed constructor through EFText.RoundTrip. The single sign-on and
 * two-factor answer cases need EFText.Flexible, because their text carries fields that the reader
 * skips only when the format is flexible.
 */
using System;
using System.Collections.Generic;
using EFMsgs;
using IxnoZa.Structures;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// Shares the EFMsgs collection with the other message tests, so its changes to the global
	/// format switch never meet theirs.
	/// </summary>
	[Collection("EFMsgs.Version")]
	public class SessionMessagesTests
	{
		[Fact]
		public void LogonRequestReadsBackWithLoginSubscriptionsAndAccessCode()
		{
			var req = new EFSystemLogonRequestMsg();
			req.SenderPassword = "senha";
			req.TraderLogin = "joao";
			req.TraderPasswordSha1 = "5b3fba03de200213";
			req.ProtocolVersion = 109;
			req.Version = "4.2.1";
			req.Module = SystemModule.TraderInterface;
			req.RequestTime = new DateTime(2024, 3, 28, 9, 30, 0);
			req.SubscribedMsgs.Add("EF05");
			req.SubscribedStocks.Add("PETR4");
			req.SubscribedStocks.Add("VALE3");

			var back = EFText.RoundTrip(req.ToString(), m => new EFSystemLogonRequestMsg(m));

			Assert.Equal("senha", back.SenderPassword);
			Assert.Equal("joao", back.TraderLogin);
			Assert.Equal(109, back.ProtocolVersion);
			Assert.Equal(SystemModule.TraderInterface, back.Module);
			Assert.Equal(new[] { "PETR4", "VALE3" }, back.SubscribedStocks);
			Assert.Equal(req.RequestTime, back.RequestTime);
			// The test never sets AccessCode, yet it is non-empty after the round trip.
			Assert.False(string.IsNullOrEmpty(back.AccessCode));
		}

		[Fact]
		public void SingleSignOnLogonReadsBackWithTokenAndLogonFields()
		{
			// A using declaration keeps flexible reading on until the method ends. That covers
			// both the ToString and the read inside RoundTrip.
			using var flexible = EFText.Flexible();
			var sso = new EFSingleSignOnMsg();
			sso.SenderPassword = "senha";
			sso.TraderLogin = "joao";
			sso.SSOToken = "tok-123";
			sso.NetworkLogin = "CORP\\joao";

			var back = EFText.RoundTrip(sso.ToString(), m => new EFSingleSignOnMsg(m));

			Assert.Equal("tok-123", back.SSOToken);
			Assert.Equal("CORP\\joao", back.NetworkLogin);
			Assert.Equal("joao", back.TraderLogin);
		}

		[Fact]
		public void RejectedLogonResponseCarriesReasonAccountsAndSchedules()
		{
			var resp = new EFSystemLogonResponseMsg();
			resp.Accepted = false;
			resp.SessionRejectReason = SessionRejectReason.WrongPassword;
			resp.DetailsText = "Senha incorreta";
			resp.Permissions = new List<string> { InterfacePermissions.BiEnabled };
			resp.BvspAccounts.Add(new KeyValuePair<string, string>("1234", "Conta Bovespa"));
			resp.ModuleConnectedTo = SystemModule.TraderRobotBMF;
			// The schedule takes the symbol and three times. EffectiveEndOfTradingDay must come
			// back as the second of the three.
			resp.SymbolDailySchedules.Add("DOLJ24", new SymbolDailySchedule("DOLJ24",
				new DateTime(2024, 3, 28, 9, 0, 0), new DateTime(2024, 3, 28, 17, 55, 0), new DateTime(2024, 3, 28, 18, 0, 0)));

			var back = EFText.RoundTrip(resp.ToString(), m => new EFSystemLogonResponseMsg(m));

			Assert.False(back.Accepted);
			Assert.Equal(SessionRejectReason.WrongPassword, back.SessionRejectReason);
			Assert.Equal("Senha incorreta", back.DetailsText);
			Assert.Equal(new[] { InterfacePermissions.BiEnabled }, back.Permissions);
			Assert.Equal("1234", back.BvspAccounts[0].Key);
			Assert.Equal(SystemModule.TraderRobotBMF, back.ModuleConnectedTo);
			Assert.Equal(new DateTime(2024, 3, 28, 17, 55, 0), back.SymbolDailySchedules["DOLJ24"].EffectiveEndOfTradingDay);
		}

		[Fact]
		public void AcceptedLogonResponseLeavesItsDefaultsOffTheWire()
		{
			// A fresh response is accepted, has no reject reason, and names BMF as its module.
			// These are the values the reader falls back on when the fields are absent.
			string text = new EFSystemLogonResponseMsg().ToString();
			var back = EFText.RoundTrip(text, m => new EFSystemLogonResponseMsg(m));

			Assert.True(back.Accepted);
			Assert.Equal(SessionRejectReason.Undefined, back.SessionRejectReason);
			Assert.Equal(SystemModule.BMF, back.ModuleConnectedTo);
			// 5023 is the tag the malformed-message test fills with a non-numeric module. A
			// default response leaves it out entirely.
			Assert.DoesNotContain("\x01" + "5023=", text);
		}

		[Fact]
		public void TwoFactorCodeRequestAndServerAnswerReadBack()
		{
			var req = new EFTwoFactorAuthRequestMsg();
			req.Login = "joao";
			req.Broker = "308";
			req.ConfirmationCode = "123456";
			req.Response = EFTwoFactorAuthRequestMsg.Response2FAuthServer.BrokerVerification;
			var reqBack = EFText.RoundTrip(req.ToString(), m => new EFTwoFactorAuthRequestMsg(m));
			Assert.Equal("123456", reqBack.ConfirmationCode);
			// The Response set before writing does not survive. Reading always gives
			// Sent2FACodeToServer in this case, so a receiver cannot learn the sender's value from
			// it.
			Assert.Equal(EFTwoFactorAuthRequestMsg.Response2FAuthServer.Sent2FACodeToServer, reqBack.Response);

			// The logon fields and the 2FA fields share one text: each reader skips the other's
			// fields, as the program does with FlexibleFormat on.
			using var flexible = EFText.Flexible();
			var resp = new EFTwoFactorAuthResponseMsg();
			resp.Response2FA = EFTwoFactorAuthResponseMsg.Response2FACode.Accepted;
			resp.TwoFactorTerminated = true;
			resp.HasTwoFactorAuthentication = true;
			resp.DetailsText2FA = "Autenticado";
			var respBack = EFText.RoundTrip(resp.ToString(), m => new EFTwoFactorAuthResponseMsg(m));
			Assert.True(respBack.TwoFactorTerminated);
			Assert.True(respBack.HasTwoFactorAuthentication);
			Assert.Equal("Autenticado", respBack.DetailsText2FA);
			// The session reads an accepted code as Success and the code form as OK.
			Assert.Equal(EFTwoFactorAuthResponseMsg.Response2FACode.Success, respBack.Response2FA);
			// Both assertions pass on one value only if Success and OK are the same
			// Response2FACode value.
			Assert.Equal(EFTwoFactorAuthResponseMsg.Response2FACode.OK, respBack.Response2FA);
		}

		[Fact]
		public void PasswordWithAnEqualsSignReadsBack()
		{
			// An '=' inside a value must not cut the field short, and the login after it must
			// still read back.
			var req = new EFSystemLogonRequestMsg { SenderPassword = "se=nha", TraderLogin = "joao" };
			var back = EFText.RoundTrip(req.ToString(), m => new EFSystemLogonRequestMsg(m));
			Assert.Equal("se=nha", back.SenderPassword);
			Assert.Equal("joao", back.TraderLogin);
		}
	}
}
