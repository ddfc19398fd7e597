using System.Collections.Generic;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Strategy values (EF09) of the symbols: the robot server sends them while some window holds a
	/// registration for the symbol (EF08 subscribe on the first one, cancel after the last one),
	/// or once on request. The last value of each symbol is kept. Values received are "real";
	/// values the program sets itself (from market data) are "artificial".
	/// </summary>
	internal class StrategyValueManager
	{
		/// <summary>One window's interest in a symbol's values; Unregister once.</summary>
		public class Registration
		{
			private readonly StrategyValueManager _owner;
			private readonly string _symbol;
			private bool _registered = true;

			internal Registration(StrategyValueManager owner, string symbol)
			{
				_owner = owner;
				_symbol = symbol;
			}

			public string Symbol
			{
				get { return _symbol; }
			}

			public void Unregister()
			{
				if (!_registered)
					return;
				_registered = false;
				_owner.Unregister(_symbol);
			}
		}

		private static readonly StrategyValueManager s_instance = new StrategyValueManager();

		private readonly object _syncRoot = new object();
		private readonly Dictionary<string, IxnoZa.Structures.StrategyValue> _lastValues = new Dictionary<string, IxnoZa.Structures.StrategyValue>();
		private readonly Dictionary<string, int> _registrations = new Dictionary<string, int>();

		/// <summary>Values received; their handlers store them back with SetLastStrategyValue, which raises none.</summary>
		public event EFMsgDelegate<EFStrategyValuesMsg> StrategyValue;
		/// <summary>Values received from the server.</summary>
		public event EFMsgDelegate<EFStrategyValuesMsg> RealStrategyValue;
		/// <summary>Values the program set itself (SetLastStrategyValue).</summary>
		public event EFMsgDelegate<EFStrategyValuesMsg> ArtificialStrategyValue;

		public static StrategyValueManager Instance
		{
			get { return s_instance; }
		}

		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		/// <summary>
		/// Values come from the first registration on; withHistory asks for the day's values
		/// so far too (charts).
		/// </summary>
		public Registration Register(string symbol, bool withHistory)
		{
			bool first;
			lock (_syncRoot)
			{
				int count;
				_registrations.TryGetValue(symbol, out count);
				_registrations[symbol] = count + 1;
				first = count == 0;
			}
			if (first || withHistory)
				SendRequest(symbol, withHistory ? RequestTypes.Request : RequestTypes.FromLast);
			return new Registration(this, symbol);
		}

		private void Unregister(string symbol)
		{
			bool last;
			lock (_syncRoot)
			{
				int count;
				if (!_registrations.TryGetValue(symbol, out count))
					return;
				last = count <= 1;
				if (last)
					_registrations.Remove(symbol);
				else
					_registrations[symbol] = count - 1;
			}
			if (last)
				SendRequest(symbol, RequestTypes.Cancel);
		}

		/// <summary>
		/// Asks once for the symbol's last value, unless the symbol is registered (its last value is
		/// current). True when a request was sent.
		/// </summary>
		public bool RequestSingleUpdate(string symbol)
		{
			lock (_syncRoot)
			{
				if (_registrations.ContainsKey(symbol) && _lastValues.ContainsKey(symbol))
					return false;
			}
			SendRequest(symbol, RequestTypes.JustLast);
			return true;
		}

		private static void SendRequest(string symbol, RequestTypes type)
		{
			IServer server = ClientManager.RobotClient.Context == null ? null : ClientManager.RobotClient.Context.Get<IServer>();
			if (server == null)
			{
				Log.Warning("No server to request strategy values of '{0}'.", symbol);
				return;
			}
			var request = new EFStrategyValuesRequestMsg();
			request.Symbol = symbol;
			request.RequestType = type;
			server.Send(request);
		}

		/// <summary>The last value of the symbol; null when none came.</summary>
		public IxnoZa.Structures.StrategyValue GetLastStrategyValue(string symbol)
		{
			if (symbol == null)
				return null;
			lock (_syncRoot)
			{
				IxnoZa.Structures.StrategyValue value;
				return _lastValues.TryGetValue(symbol, out value) ? value : null;
			}
		}

		/// <summary>A value the program computed (market data); raised as artificial.</summary>
		public void SetLastStrategyValue(string symbol, IxnoZa.Structures.StrategyValue value)
		{
			lock (_syncRoot)
				_lastValues[symbol] = value;
			Raise(ArtificialStrategyValue, null, new EFStrategyValuesMsg(value));
		}

		/// <summary>EF09 from the server (subscribe it to the receiver).</summary>
		public void OnStrategyValue(EFFixClient sender, EFStrategyValuesMsg msg)
		{
			IxnoZa.Structures.StrategyValue value = msg.strategyValue;
			if (value == null || value.securitySymbol == null)
				return;
			lock (_syncRoot)
				_lastValues[value.securitySymbol] = value;
			Raise(RealStrategyValue, sender, msg);
			Raise(StrategyValue, sender, msg);
		}

		private static void Raise(EFMsgDelegate<EFStrategyValuesMsg> handler, EFFixClient sender, EFStrategyValuesMsg msg)
		{
			if (handler != null)
				handler(sender, msg);
		}
	}
}
