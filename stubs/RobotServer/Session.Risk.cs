// Stand-in for the robot (strategy) server: the risk allocation of the user's accounts (the program's risk
// allocation window). The requests come as structured text messages ("Risk.Get", "Risk.Set"), in an EF notice
// (NotifyCodes.StructuredTextMessage) or, after the binary switch, as a structured text frame; the answers
// ("Risk.Get.Result", "Risk.Set.Result") go back the same way. The daily limits set are kept while the
// stand-in runs; a limit valid to a past date no longer counts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		/// <summary>A daily limit of an account on an exchange, valid to a date (null: until changed).</summary>
		private class RiskLimit
		{
			public double DailyLimit;
			public DateTime? Expiry;
		}

		/// <summary>The limits set, by account and then by exchange code.</summary>
		private static readonly Dictionary<string, Dictionary<string, RiskLimit>> s_riskLimits = new Dictionary<string, Dictionary<string, RiskLimit>>();

		/// <summary>A structured text message of the client: the risk requests are answered; true when it was one.</summary>
		private bool OnRiskRequest(StructuredNode msg)
		{
			if (msg.Name == "Risk.Get") OnRiskGet(msg);
			else if (msg.Name == "Risk.Set") OnRiskSet(msg);
			else return false;
			return true;
		}

		private bool IsAccount(string account)
		{
			return account != null && _server.Data.BvspAccounts.Concat(_server.Data.BmfAccounts).Any(a => a.Value == account);
		}

		/// <summary>
		/// Risk.Get (ReqId, FindBy/AccountNumber): OK with a Result (Exchange/ExchangeCode, DailyLimit, RiskExpiryDate)
		/// for each limit in force, NoRiskAllocation when there is none, AccountNotFound for an account not the user's.
		/// </summary>
		private void OnRiskGet(StructuredNode msg)
		{
			StructuredNode findBy = msg.Children.FirstOrDefault(c => c.Name == "FindBy");
			string account = findBy != null ? findBy.Get("AccountNumber") : null;
			string status;
			var results = new List<string>();
			Dictionary<string, RiskLimit> limits;
			if (!IsAccount(account)) status = "AccountNotFound";
			else if (!s_riskLimits.TryGetValue(account, out limits) || !limits.Values.Any(InForce)) status = "NoRiskAllocation";
			else
			{
				status = "OK";
				foreach (KeyValuePair<string, RiskLimit> l in limits.Where(l => InForce(l.Value)))
					results.Add("Result={Exchange={ExchangeCode=" + l.Key + "},DailyLimit=" + l.Value.DailyLimit.ToString("R", CultureInfo.InvariantCulture)
						+ ",RiskExpiryDate=" + (l.Value.Expiry.HasValue ? l.Value.Expiry.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "<Unlimited>") + "}");
			}
			Console.WriteLine("{0} risk limit of '{1}': {2}", _peer, account, status);
			SendStructuredText("Risk.Get.Result={ReqId=" + msg.Get("ReqId") + ",Status=" + status
				+ (status == "OK" ? ",Results={" + string.Join(",", results) + "}" : "") + "}");
		}

		private static bool InForce(RiskLimit l) { return !l.Expiry.HasValue || l.Expiry.Value >= DateTime.Today; }

		/// <summary>
		/// Risk.Set (ReqId, Account/AccountNumber, Exchange/ExchangeCode, DailyLimit, RiskExpiryDate yyyy-MM-dd or
		/// "&lt;Unlimited&gt;"): keeps the limit and answers OK; an account not the user's is AccountNotFound, a limit that is
		/// not a positive number or a bad date BadRequest with its Message.
		/// </summary>
		private void OnRiskSet(StructuredNode msg)
		{
			StructuredNode accountNode = msg.Children.FirstOrDefault(c => c.Name == "Account");
			StructuredNode exchangeNode = msg.Children.FirstOrDefault(c => c.Name == "Exchange");
			string account = accountNode != null ? accountNode.Get("AccountNumber") : null;
			string exchange = exchangeNode != null ? exchangeNode.Get("ExchangeCode") : null;
			string expiryText = msg.Get("RiskExpiryDate");
			double limit;
			DateTime expiry = DateTime.MinValue;
			string status = "OK", message = null;
			if (!IsAccount(account)) status = "AccountNotFound";
			else if (!double.TryParse(msg.Get("DailyLimit"), NumberStyles.Float, CultureInfo.InvariantCulture, out limit) || limit <= 0)
			{
				status = "BadRequest";
				message = "Limite invalido: " + msg.Get("DailyLimit");
			}
			else if (string.IsNullOrEmpty(exchange))
			{
				status = "BadRequest";
				message = "Bolsa nao informada";
			}
			else if (expiryText != "<Unlimited>" && !DateTime.TryParseExact(expiryText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry))
			{
				status = "BadRequest";
				message = "Validade invalida: " + expiryText;
			}
			else
			{
				Dictionary<string, RiskLimit> limits;
				if (!s_riskLimits.TryGetValue(account, out limits)) s_riskLimits[account] = limits = new Dictionary<string, RiskLimit>();
				limits[exchange] = new RiskLimit { DailyLimit = limit, Expiry = expiryText == "<Unlimited>" ? (DateTime?)null : expiry };
			}
			Console.WriteLine("{0} risk limit of '{1}' on {2} set to {3} until {4}: {5}{6}", _peer, account, exchange, msg.Get("DailyLimit"), expiryText, status,
				message == null ? "" : " (" + message + ")");
			SendStructuredText("Risk.Set.Result={ReqId=" + msg.Get("ReqId") + ",Status=" + status + (message == null ? "" : ",Message=\"" + message.Replace("\"", "\"\"") + "\"") + "}");
		}

		/// <summary>A structured text message "{node}" to the client: a frame after the binary switch, else an EF notice.</summary>
		private void SendStructuredText(string node)
		{
			if (_binary) SendStructured("{" + node + "}");
			else Send(new EFNotifyMsg(NotifyCodes.StructuredTextMessage) { TextWithEquals = "{" + node + "}" });
		}
	}
}
