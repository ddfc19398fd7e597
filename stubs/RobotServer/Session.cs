// Stand-in for the robot (strategy) server: one client connection. EF messages (8=FIX.EF1, one a line)
// through the 002 EFMsgs classes: logon (with its challenge), two-factor authentication, heartbeats,
// password change, symbol info; FIX market data beside them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	public partial class Session
	{
		private const string BinarySwitchTag = "SWITCH TO BINARY";
		private const int MaxTwoFactorTries = 3;

		private readonly Server _server;
		private readonly TcpClient _tcp;
		private readonly Stream _stream;
		private readonly object _sendLock = new object();
		private readonly string _peer;
		private string _login;
		private bool _awaitingTwoFactor;
		private int _wrongCodes;
		private List<string> _subscribedMsgs = new List<string>();
		private SystemModule _module = SystemModule.TraderRobotBVSP;
		private string _lastClientTick;
		private DateTime _lastSent = DateTime.UtcNow;
		private int _fixSeqNum;
		private string _challenge;

		public bool LoggedOn { get; private set; }

		public Session(Server server, TcpClient tcp)
		{
			_server = server;
			_tcp = tcp;
			_stream = tcp.GetStream();
			_peer = tcp.Client.RemoteEndPoint.ToString();
		}

		#region Connection

		/// <summary>
		/// Reads the connection: EF messages end at a line break; a FIX message (other begin string)
		/// ends after its CheckSum field, with or without a line break.
		/// </summary>
		public void Run()
		{
			Console.WriteLine("{0} connected", _peer);
			_challenge = _server.Data.ServerName + "|" + Guid.NewGuid().ToString("N");
			Send(new EFNotifyMsg(NotifyCodes.LogonChallenge, _challenge));
			var pending = new List<byte>();
			var buffer = new byte[65536];
			try
			{
				int n;
				while ((n = _stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					for (int i = 0; i < n; i++) pending.Add(buffer[i]);
					while (true)
					{
						// The logon response may switch to binary frames, so the form is checked per message.
						string line = null;
						uint type = 0;
						byte[] payload = null;
						if (_binary ? !NextFrame(pending, out type, out payload) : (line = NextMessage(pending)) == null) break;
						if (line != null && line.Trim().Length == 0) continue;
						try
						{
							lock (_server.Sync)
							{
								if (line != null) Handle(line);
								else HandleFrame(type, payload);
							}
						}
						catch (Exception ex)
						{
							Console.Error.WriteLine("{0} error on '{1}': {2}", _peer, (line ?? "binary " + type).Replace(FixLine.Soh, '|'), ex);
							Send(new EFErrorMsg(ErrorCodes.InvalidMsgType, "Mensagem invalida: " + ex.Message));
						}
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				LoggedOn = false;
				_server.Remove(this);
				_tcp.Close();
				Console.WriteLine("{0} disconnected", _peer);
			}
		}

		private static string NextMessage(List<byte> pending)
		{
			int end = -1;
			bool fix = pending.Count >= 8 && Encoding.ASCII.GetString(pending.ToArray(), 0, Math.Min(12, pending.Count)).StartsWith("8=FIX")
				&& !Encoding.ASCII.GetString(pending.ToArray(), 0, Math.Min(12, pending.Count)).StartsWith("8=FIX.EF1");
			if (fix)
			{
				string text = Encoding.UTF8.GetString(pending.ToArray());
				int cs = text.IndexOf(FixLine.Soh + "10=", StringComparison.Ordinal);
				int close = cs < 0 ? -1 : text.IndexOf(FixLine.Soh, cs + 1);
				if (close >= 0)
				{
					end = Encoding.UTF8.GetByteCount(text.Substring(0, close + 1));
					string msg = text.Substring(0, close + 1);
					pending.RemoveRange(0, end);
					if (pending.Count > 0 && pending[0] == (byte)'\r') pending.RemoveAt(0);
					if (pending.Count > 0 && pending[0] == (byte)'\n') pending.RemoveAt(0);
					return msg;
				}
			}
			end = pending.IndexOf((byte)'\n');
			if (end < 0) return null;
			string line = Encoding.UTF8.GetString(pending.ToArray(), 0, end).TrimEnd('\r');
			pending.RemoveRange(0, end + 1);
			return line;
		}

		public void Send(EFMsg msg)
		{
			if (_binary) SendContainer(msg);
			else SendLine(msg.ToString());
		}

		private void SendLine(string line)
		{
			Write(EFMsg.MessageEncoding.GetBytes(ReadableUnset(line) + EFMsg.MessageNewline));
		}

		private void Write(byte[] bytes)
		{
			lock (_sendLock)
			{
				try
				{
					_stream.Write(bytes, 0, bytes.Length);
					_lastSent = DateTime.UtcNow;
				}
				catch (Exception)
				{
					_tcp.Close();
				}
			}
		}

		#endregion

		private void Handle(string line)
		{
			if (!line.StartsWith("8=FIX.EF1", StringComparison.Ordinal))
			{
				HandleFix(FixLine.Parse(line));
				return;
			}
			line = ReadableUnset(line);
			EFMsg msg = EFMsg.Parse(ref line);
			if (msg.MsgType == FixLine.WrapperType)
			{
				HandleFix(FixLine.Unwrap(msg));
				return;
			}
			switch (msg.MsgType)
			{
				case EFSystemLogonRequestMsg.msgTypeCode:
				case EFSingleSignOnMsg.SSOmsgTypeCode:
					OnLogon(new EFSystemLogonRequestMsg(msg), msg.MsgType == EFSingleSignOnMsg.SSOmsgTypeCode);
					return;
				case EFSystemStatusMsg.msgTypeCode:
					OnHeartbeat(new EFSystemStatusMsg(msg));
					return;
				case EFTwoFactorAuthRequestMsg.msgTypeCode:
					OnTwoFactor(new EFTwoFactorAuthRequestMsg(msg));
					return;
				case EFNotifyMsg.msgTypeCode:
					// A password reset comes from a user who can't log on.
					var notice = new EFNotifyMsg(msg);
					if (notice.NotifyCode == NotifyCodes.EMailPasswordReset)
					{
						OnPasswordReset(notice.Text);
						return;
					}
					break;
			}
			if (!LoggedOn)
			{
				Send(new EFErrorMsg(ErrorCodes.InvalidServerState, "Sessao sem login: " + msg.MsgType + " recusada"));
				return;
			}
			switch (msg.MsgType)
			{
				case EFPasswordChangeRequestMsg.msgTypeCode: OnPasswordChange(new EFPasswordChangeRequestMsg(msg)); break;
				case EFSymbolSubscriptionRequestMsg.msgTypeCode: OnSymbolRequest(new EFSymbolSubscriptionRequestMsg(msg)); break;
				case EFStrategyValuesRequestMsg.msgTypeCode: OnValuesRequest(new EFStrategyValuesRequestMsg(msg)); break;
				case EFVirtualOrderMsg.msgTypeCode: OnRobotOrder(new EFVirtualOrderMsg(msg).VirtualOrder); break;
				case EFVirtualExecReportMsg.msgTypeCode: OnRobotOrderStatus(new EFVirtualExecReportMsg(msg).VirtualExecReport); break;
				case EFRealOrderMsg.msgTypeCode: OnExchangeOrder(new EFRealOrderMsg(msg).RealOrder); break;
				case EFNotifyMsg.msgTypeCode: // notices from the client need no answer; a structured text request (risk, ...) does
					var request = new EFNotifyMsg(msg);
					if (request.NotifyCode == NotifyCodes.StructuredTextMessage) OnStructured(StructuredNode.Parse(request.Text));
					break;
				default:
					Send(new EFErrorMsg(ErrorCodes.InvalidMsgType, "Tipo de mensagem nao atendido: " + msg.MsgType));
					break;
			}
		}

		#region Logon and two-factor authentication

		private static byte[] Sha1(string text)
		{
			using (var sha1 = SHA1.Create())
				return sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
		}

		private static string Sha1Hex(string text) { return IxnoZa.Util.Conversion.ToString(Sha1(text)); }

		/// <summary>
		/// True when the text is the account password as the client may send it: SHA-1 in hex (what the
		/// logon carries), SHA-1 in Base64, or plain.
		/// </summary>
		private bool IsPassword(string sent)
		{
			if (sent == null) return false;
			string pw = _server.Account.Password;
			return sent == pw || string.Equals(sent, Sha1Hex(pw), StringComparison.OrdinalIgnoreCase)
				|| sent == Convert.ToBase64String(Sha1(pw));
		}

		private void OnLogon(EFSystemLogonRequestMsg req, bool sso)
		{
			Account acc = _server.Account;
			RobotData data = _server.Data;
			var resp = new EFSystemLogonResponseMsg();
			resp.RequestID = req.RequestID;
			resp.Login = req.TraderLogin;
			resp.ServerName = data.ServerName;
			resp.ServerDateTime = DateTime.Now;
			resp.ModuleConnectedTo = req.Module;
			resp.VersionNumber = req.ProtocolVersion > 0 ? Math.Min(req.ProtocolVersion, data.Version) : data.Version;
			resp.SimulateLoginAs = req.SimulateLoginAs;
			resp.SubscribedMsgs = new List<string>(req.SubscribedMsgs);

			// The password comes as SHA-1 (hex), as SHA-1 of SHA-1 and the challenge sent on connect, or as MD5.
			bool passwordOk;
			if (req.TraderPasswordSha1 != null) passwordOk = IsPassword(req.TraderPasswordSha1);
			else if (req.ChalengePasswordSha1 != null)
				passwordOk = string.Equals(req.ChalengePasswordSha1, IxnoZa.Util.Conversion.ToString(
					EFSystemLogonRequestMsg.CalcChallengePassword(Sha1(acc.Password), _challenge)), StringComparison.OrdinalIgnoreCase);
			else passwordOk = req.TraderPasswordMd5 != null && req.TraderPasswordMd5 == IxnoZa.Util.MD5.Convert(acc.Password, acc.Login);

			if (sso) Reject(resp, SessionRejectReason.SSONotEnabled, "Login unico (SSO) nao habilitado neste servidor");
			else if (req.TraderLogin == null || !string.Equals(req.TraderLogin, acc.Login, StringComparison.OrdinalIgnoreCase))
				Reject(resp, SessionRejectReason.WrongLogin, "Usuario desconhecido: " + req.TraderLogin);
			else if (req.TraderLogin != acc.Login)
				Reject(resp, SessionRejectReason.WrongLoginCase, "Use o login com maiusculas e minusculas corretas: " + acc.Login);
			else if (!passwordOk)
			{
				Reject(resp, SessionRejectReason.WrongPassword, "Senha incorreta");
				resp.PasswordResetAvailable = true;
				resp.EMailRequiredOnPasswordReset = true;
			}
			else
			{
				_login = req.TraderLogin;
				_module = req.Module;
				_subscribedMsgs = new List<string>(req.SubscribedMsgs);
				FillProfile(resp);
				if (req.SenderPassword == BinarySwitchTag) resp.SenderPassword = BinarySwitchTag;
				if (acc.TwoFactorCode != null)
				{
					resp.TwoFactorMandatory = true;
					resp.HasTwoFactorAuthentication = acc.TwoFactorRegistered;
					resp.TwoFAVerification = true;
					resp.TwoFactorTerminated = false;
					resp.Response = EFSystemLogonResponseMsg.Response2FAuth.TwoFAVerificationSent;
					_awaitingTwoFactor = true;
					_wrongCodes = 0;
				}
			}

			Console.WriteLine("{0} logon '{1}': {2}", _peer, req.TraderLogin,
				resp.Accepted ? (_awaitingTwoFactor ? "awaiting 2FA" : "accepted") : resp.SessionRejectReason.ToString());
			Send(resp);
			_binary = resp.Accepted && resp.SenderPassword == BinarySwitchTag;
			if (resp.Accepted && !_awaitingTwoFactor) StartSession();
		}

		private static void Reject(EFSystemLogonResponseMsg resp, SessionRejectReason reason, string text)
		{
			resp.Accepted = false;
			resp.SessionRejectReason = reason;
			resp.DetailsText = text;
		}

		/// <summary>Permissions, accounts, BI desk users, trading hours and user data of the data file.</summary>
		private void FillProfile(EFSystemLogonResponseMsg resp)
		{
			RobotData data = _server.Data;
			DateTime today = DateTime.Today;
			resp.Permissions = new List<string>(data.Permissions);
			resp.BvspAccounts = new List<KeyValuePair<string, string>>(data.BvspAccounts);
			resp.BmfAccounts = new List<KeyValuePair<string, string>>(data.BmfAccounts);
			resp.BvspAccountIds = new List<int>(data.BvspAccountIds);
			resp.BmfAccountIds = new List<int>(data.BmfAccountIds);
			resp.BiUsersAndGroups = new List<string>(data.DeskUsers);
			resp.StartOfTradingDay = resp.StartOfTradingDayBMF = today + data.Start;
			resp.EndOfTradingDay = today + data.End;
			resp.EffectiveEndOfTradingDay = resp.EffectiveEndOfTradingDayBMF = today + data.EffectiveEnd;
			resp.FullName = data.FullName;
			resp.Email = data.Email;
			resp.PasswordCreationRules = "Minimo de " + data.PasswordMinLength + " caracteres";
			resp.SessionHash = Sha1Hex(data.ServerName + "|" + _login + "|" + DateTime.Today.ToString("yyyyMMdd"));
		}

		/// <summary>
		/// EF21: the code the user typed (verification form), or the activation done in the activation
		/// form. Three wrong codes end the logon.
		/// </summary>
		private void OnTwoFactor(EFTwoFactorAuthRequestMsg req)
		{
			Account acc = _server.Account;
			var resp = new EFTwoFactorAuthResponseMsg();
			resp.Login = req.Login;
			resp.Accepted = true;
			resp.TwoFactorMandatory = true;
			resp.ServerName = _server.Data.ServerName;
			if (_binary) resp.SenderPassword = BinarySwitchTag;
			if (!_awaitingTwoFactor)
			{
				resp.Response2FA = EFTwoFactorAuthResponseMsg.Response2FACode.ErrorOnTwoFactorAuthentication;
				resp.DetailsText2FA = "Nenhuma autenticacao de dois fatores pendente";
				resp.HasTwoFactorAuthentication = acc.TwoFactorRegistered;
			}
			else if (req.TwoFactorActivatedInInt)
			{
				acc.TwoFactorRegistered = true;
				resp.HasTwoFactorAuthentication = true;
				resp.Response2FA = EFTwoFactorAuthResponseMsg.Response2FACode.SucessfullyRegistered;
				resp.DetailsText2FA = "Autenticacao de dois fatores ativada; entre de novo com o codigo";
			}
			else if (!acc.TwoFactorRegistered)
			{
				resp.Response2FA = EFTwoFactorAuthResponseMsg.Response2FACode.NotRegistered;
				resp.DetailsText2FA = "Autenticacao de dois fatores ainda nao ativada";
			}
			else if (req.ConfirmationCode == acc.TwoFactorCode)
			{
				resp.HasTwoFactorAuthentication = true;
				resp.TwoFactorTerminated = true;
				resp.TokenAccepted = true;
				resp.Response2FA = EFTwoFactorAuthResponseMsg.Response2FACode.Accepted;
				resp.DetailsText2FA = "Codigo aceito";
				_awaitingTwoFactor = false;
			}
			else
			{
				resp.HasTwoFactorAuthentication = true;
				bool over = ++_wrongCodes >= MaxTwoFactorTries;
				resp.TwoFactorTerminated = over;
				resp.Response2FA = over ? EFTwoFactorAuthResponseMsg.Response2FACode.AccessDeniedTooManyTries
					: EFTwoFactorAuthResponseMsg.Response2FACode.InvalidCode;
				resp.SessionRejectReason = SessionRejectReason.WrongToken;
				resp.DetailsText2FA = over ? "Acesso negado: codigo errado " + _wrongCodes + " vezes"
					: "Codigo invalido (" + _wrongCodes + " de " + MaxTwoFactorTries + ")";
			}
			Console.WriteLine("{0} 2FA '{1}': {2}", _peer, req.Login, resp.Response2FA);
			Send(resp);
			if (resp.TwoFactorTerminated && resp.TokenAccepted) StartSession();
			else if (resp.TwoFactorTerminated) _tcp.Close();
		}

		/// <summary>
		/// After the logon: the robots, symbol info (when the client takes EF14), index compositions and close prices, rate curves and news, then the user's orders, each
		/// group closed by its up-to-date notice.
		/// </summary>
		private void StartSession()
		{
			LoggedOn = true;
			foreach (EFNotifyMsg robot in _server.Data.Robots) Send(robot);
			if (_subscribedMsgs.Count == 0 || _subscribedMsgs.Contains(EFSymbolInfoMsg.msgTypeCode))
				foreach (Symbol s in _server.Data.Symbols.Values) Send(new EFSymbolInfoMsg(s.Info));
			foreach (IndexComposition c in _server.Data.Indexes.Values) { c.UpdateDate = DateTime.Today; Send(new EFIndexCompositionMsg(c)); }
			Send(new EFNotifyMsg(NotifyCodes.Symbols_UpToDate));
			int position = 0;
			foreach (Symbol s in _server.Data.Symbols.Values)
				Send(new EFClosePriceUpdateMsg { StockSymbol = s.Name, Price = (float)s.Close, Position = ++position, UpdateDateTime = DateTime.Today });
			Send(new EFNotifyMsg(NotifyCodes.ClosePrices_UpToDate));
			SendRatesAndNews();
			foreach (RobotOrder ro in _server.RobotOrders.Values)
			{
				Send(new EFVirtualOrderMsg(ro.Order));
				foreach (VirtualExecReport ve in LegReports(ro.Order, ro.Order.Status)) Send(new EFVirtualExecReportMsg(ve));
			}
			Send(new EFNotifyMsg(NotifyCodes.VirtualOrders_UpToDate));
			foreach (ExchangeOrder eo in _server.ExchangeOrders.Values)
			{
				Send(new EFRealOrderMsg(eo.Order));
				Send(new EFRealExecReportMsg(_server.Report(eo)));
			}
			foreach (FixOrder fo in s_fixOrders.Values.Distinct()) SendFix(FixReport(fo, "I"), fo.Begin); // the direct orders (6001=1) as they stand
			SendBiOrders();
			SendDropCopyState();
			Send(new EFNotifyMsg(NotifyCodes.Orders_UpToDate));
			SendUserLicense();
			SendHeartbeat(false);
			Send(new EFNotifyMsg(NotifyCodes.SystemStatus_UpToDate));
		}

		#endregion

		#region Heartbeats and system status

		/// <summary>
		/// EF18 from the client: its tick is echoed in the next heartbeat ("etick:"), at once when it
		/// asks for an echo.
		/// </summary>
		private void OnHeartbeat(EFSystemStatusMsg msg)
		{
			string description = msg.Description ?? "";
			foreach (string item in description.Split('|'))
				if (item.StartsWith("tick:", StringComparison.Ordinal)) _lastClientTick = item.Substring(5);
			if (description.Split('|').Contains("echo")) SendHeartbeat(true);
		}

		private void SendHeartbeat(bool echo)
		{
			var parts = new List<string> { "tick:" + Stopwatch.GetTimestamp() };
			if (_lastClientTick != null)
			{
				parts.Add("etick:" + _lastClientTick);
				_lastClientTick = null;
			}
			var status = new EFSystemStatusMsg(ModuleState.Ok, _module, _server.Data.ServerName, string.Join("|", parts));
			status.StatusTime = DateTime.UtcNow;
			Send(status);
		}

		/// <summary>A heartbeat when nothing else went out for five seconds.</summary>
		public void HeartbeatIfIdle()
		{
			if (LoggedOn && (DateTime.UtcNow - _lastSent).TotalSeconds >= 5) SendHeartbeat(false);
		}

		#endregion

		/// <summary>EF19 -> EF20: checks the current password, then the new one against the data file rule.</summary>
		private void OnPasswordChange(EFPasswordChangeRequestMsg req)
		{
			Account acc = _server.Account;
			int min = _server.Data.PasswordMinLength;
			EFPasswordChangeResponseMsg resp;
			if (!IsPassword(req.CurrentPassword))
				resp = new EFPasswordChangeResponseMsg(EFPasswordChangeResponseMsg.ResponseCode.RejectedWrongCurrentPassword) { Text = "Senha atual incorreta" };
			else if (req.NewPassword == null || req.NewPassword.Length < min || IsPassword(req.NewPassword))
				resp = new EFPasswordChangeResponseMsg(EFPasswordChangeResponseMsg.ResponseCode.RejectedWeakPassword)
				{ Text = "A nova senha precisa ter ao menos " + min + " caracteres e ser diferente da atual" };
			else
			{
				acc.Password = req.NewPassword;
				resp = new EFPasswordChangeResponseMsg(EFPasswordChangeResponseMsg.ResponseCode.Accepted) { Text = "Senha alterada" };
			}
			Console.WriteLine("{0} password change: {1}", _peer, resp.Response);
			Send(resp);
		}

		/// <summary>
		/// The EMailPasswordReset notice ("login;e-mail;taxpayer id"): when the login and the e-mail of the
		/// data file match, a new password is made and "e-mailed" (printed on the console).
		/// </summary>
		private void OnPasswordReset(string text)
		{
			Account acc = _server.Account;
			string[] parts = (text ?? "").Split(';');
			string email = parts.Length > 1 ? parts[1] : "";
			if (parts[0] != acc.Login || !string.Equals(email, _server.Data.Email, StringComparison.OrdinalIgnoreCase))
			{
				Console.WriteLine("{0} password reset for '{1}' refused: login or e-mail differ", _peer, parts[0]);
				Send(new EFErrorMsg(ErrorCodes.InvalidServerState, "Usuario ou e-mail nao conferem"));
				return;
			}
			acc.Password = Guid.NewGuid().ToString("N").Substring(0, 10);
			Console.WriteLine("{0} password reset for '{1}': new password '{2}' e-mailed to {3}", _peer, acc.Login, acc.Password, email);
			Send(new EFNotifyMsg(NotifyCodes.EMailPasswordReset, "Nova senha enviada para " + email));
		}

		/// <summary>EF16: symbol info (EF14) of each symbol asked for; an error for those not in the data file.</summary>
		private void OnSymbolRequest(EFSymbolSubscriptionRequestMsg req)
		{
			foreach (string name in req.Requests.Keys)
			{
				Symbol s = _server.Find(name);
				if (s != null) Send(new EFSymbolInfoMsg(s.Info));
				else Send(new EFErrorMsg(ErrorCodes.InvalidSymbolInfo, "Ativo desconhecido: " + name));
			}
		}
	}
}
