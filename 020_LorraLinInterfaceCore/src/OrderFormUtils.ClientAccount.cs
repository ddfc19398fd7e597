/*
 * Builds and checks the client-account combos of an order form: which trading accounts are picked
 * for the two exchanges (XBSP/BVSP and XBMF/BM&F), which issuers those accounts allow, and the
 * trading-time window for the chosen securities. Changing the client selection may insert a
 * combined two-account item, then rebuilds the issuer list from the accounts and the exchanges
 * that GetSymbolTypesExchanges finds in the symbol combos. Account pairs come from a tuple item, a
 * trading-client item or typed text split on '/'. The GetStartEndTimes overloads fold
 * per-security, robot and config times into one window. The multi-edit and validation handlers
 * turn the selection back into text and report errors through _errorValidator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	public partial class OrderFormUtils
	{
		public void cmbClient_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cmb = (ComboBox)sender;
			Log.Trace("Accounts - cmbClient_SelectedIndexChanged() - SelectedItem='{0}' Text='{1}' SelectedIndex={2}", cmb.SelectedItem, cmb.Text, cmb.SelectedIndex);

			// Combined items added by an earlier call are removed first, so at most one such item
			// is in the list at any time.
			foreach (DataItem<tuple<string, string>> artificiallyAddedClient in _artificiallyAddedClients)
			{
				int index = cmb.Items.IndexOf(artificiallyAddedClient);
				if (index != -1)
					cmb.Items.RemoveAt(index);
			}
			_artificiallyAddedClients.Clear();

			DataItem<tuple<string, string>> last = cmb.SelectedItem as DataItem<tuple<string, string>>;
			// A combined item is built only when there is both a new and a previous selection.
			// Otherwise the new selection, which may be null, is simply remembered.
			if (last != null && _lastSelectedClient != null)
			{
				DataItem<tuple<string, string>> artificial = null;
				// Example: previous key ("A1", "") described "X", new key ("", "B2") described "Y"
				// gives key ("A1", "B2") described "X + Y". The else branch covers the mirror
				// case, where the previous key held only the second account.
				if (string.IsNullOrEmpty(last.ItemKey.First)
					&& !string.IsNullOrEmpty(_lastSelectedClient.ItemKey.First)
					&& string.IsNullOrEmpty(_lastSelectedClient.ItemKey.Second))
					artificial = new DataItem<tuple<string, string>>(
						tuple.Make(_lastSelectedClient.ItemKey.First, last.ItemKey.Second),
						_lastSelectedClient.Description + " + " + last.Description);
				else if (string.IsNullOrEmpty(last.ItemKey.Second)
					&& !string.IsNullOrEmpty(_lastSelectedClient.ItemKey.Second)
					&& string.IsNullOrEmpty(_lastSelectedClient.ItemKey.First))
					artificial = new DataItem<tuple<string, string>>(
						tuple.Make(last.ItemKey.First, _lastSelectedClient.ItemKey.Second),
						_lastSelectedClient.Description + " + " + last.Description);

				// The new item is recorded before the combined one is inserted. If this method
				// handles the combo's SelectedIndexChanged, setting SelectedIndex below re-enters
				// it, and the combined item is added to _artificiallyAddedClients only after that
				// call, so the re-entrant call does not remove it.
				this._lastSelectedClient = last;
				if (artificial != null)
				{
					string str = artificial.ToString();
					// The combined item is inserted before the first existing item whose text
					// sorts after it, ignoring case.
					// When no existing item sorts after it, it is added at the end.
					for (int i = 0; i <= cmb.Items.Count; i++)
					{
						// The pass with i == Count has no item, so comp is forced to 1 and the
						// insert goes at the end.
						string itemStr = i < cmb.Items.Count ? cmb.Items[i].ToString() : null;
						int comp = itemStr != null ? string.Compare(itemStr, str, true) : 1;
						if (comp > 0)
						{
							cmb.Items.Insert(i, artificial);
							cmb.SelectedIndex = i;
							_artificiallyAddedClients.Add(artificial);
							break;
						}
					}
				}
			}
			else
			{
				_lastSelectedClient = last;
			}

			// The issuer list is rebuilt on every selection change, including when no combined
			// item was made.
			CheckUpdateIssuerList(cmb);
		}

		/// <summary>
		/// Checks if <paramref name="cmb"/>'s settings should change and if yes then change them.
		/// </summary>
		private void CheckUpdateIssuerList(ComboBox cmb, ClientAccountData data)
		{
			if (_parentFrmOrder == null)
				return;

			// Protocol versions from 0x51 on need the emitter permission; without it the list is
			// cleared with a message naming the permission and the trader.
			if (_parentFrmOrder.ProtocolVersion >= 0x51)
			{
				PermissionSet permissionSet = _context.Get<PermissionSet>();
				if (!permissionSet.Has("Interface.Accounts.Emitter.Enabled"))
				{
					// No emitter permissions
					_parentFrmOrder.ClearIssuerList(string.Format(Properties.Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Interface.Accounts.Emitter.Enabled", Config.User.TraderId), data.ClientIndex);
					return;
				}
			}

			GetSymbolTypesExchanges(out bool tradeBvsp, out bool tradeBmf);

			// When no symbol shows an exchange, both exchanges are assumed, so both accounts are
			// looked up.
			if (!tradeBvsp && !tradeBmf)
				tradeBvsp = tradeBmf = true;

			var bvspAccount = (string)null;
			var bmfAccount = (string)null;
			var accountIssuers = (List<Issuer>)null;

			switch (cmb.SelectedItem)
			{
				case DataItem<tuple<string, string>> all:
					if (tradeBvsp)
						bvspAccount = all.Value.First;
					if (tradeBmf)
						bmfAccount = all.Value.Second;
					break;
				case DataItem<ITradingClient> client:
					if (tradeBvsp)
						bvspAccount = client.Value.BvspAccount;
					if (tradeBmf)
						bmfAccount = client.Value.BmfAccount;
					break;
				default:
					// Typed text is split at the first '/': "123 / 456" gives BVSP "123" and BMF
					// "456", while "123" with no slash is used for both exchanges.
					if (!string.IsNullOrEmpty(cmb.Text))
					{
						var indexOfSlash = cmb.Text.IndexOf('/');
						if (indexOfSlash == -1)
						{
							if (tradeBvsp)
								bvspAccount = cmb.Text;
							if (tradeBmf)
								bmfAccount = cmb.Text;
						}
						else
						{
							if (tradeBvsp)
								bvspAccount = cmb.Text.Substring(0, indexOfSlash).Trim();
							if (tradeBmf)
								bmfAccount = cmb.Text.Substring(indexOfSlash + 1).Trim();
						}
					}
					break;
			}

			List<Issuer> bvspIssuers = null;
			List<Issuer> bmfIssuers = null;

			if (bvspAccount != null)
				bvspIssuers = DataManager.GetIssuers(bvspAccount, "XBSP");
			if (bmfAccount != null)
				bmfIssuers = DataManager.GetIssuers(bmfAccount, "XBMF");

			// Trading both exchanges with both lists found gives the issuers common to them, using
			// the issuers' equality. BVSP-only takes the BVSP list, and BMF-only takes the BMF
			// list. If both exchanges are traded but one lookup gave null, accountIssuers stays
			// null and becomes empty below.
			if (bvspIssuers != null)
			{
				if (tradeBmf && bmfIssuers != null)
				{
					accountIssuers = new List<Issuer>(Math.Max(bvspIssuers.Count, bmfIssuers.Count));
					foreach (var i in bvspIssuers)
					{
						if (bmfIssuers.Contains(i))
							accountIssuers.Add(i);
					}
				}
				else if (!tradeBmf)
				{
					accountIssuers = bvspIssuers.ToListNullReturnsEmpty();
				}
			}
			else if (!tradeBvsp)
			{
				accountIssuers = bmfIssuers.ToListNullReturnsEmpty();
			}

			if (accountIssuers == null)
				accountIssuers = new List<Issuer>();

			// With no issuers, a loading message is shown while the registry is loading from the
			// database. If any issuers are loaded at all, it is replaced by a message naming both
			// accounts and the loaded total.
			if (accountIssuers.Count == 0)
			{
				var registry = _context.Get<NotifyProcessor>();
				if (registry.IssuerListLoadingFromDb)
					_parentFrmOrder.ClearIssuerList(Properties.Resources.LoadingIssuersFromDb, data.ClientIndex);

				var nIssuersLoaded = DataManager.TotalIssuersCount;
				if (nIssuersLoaded != 0)
				{
					string msgNoIssuers = string.Format(Properties.Resources.NoIssuersAssignedToAccountX, cmb.Text, nIssuersLoaded);
					msgNoIssuers += $" (XBSP='{bvspAccount}' XBMF='{bmfAccount}')";
					_parentFrmOrder.ClearIssuerList(msgNoIssuers, data.ClientIndex);
					Log.Info("Updated issuer list with '0' issuers. Selected accounts: bvsp='{1}' or bmf='{2}'. Displayed msg: {3}",
						accountIssuers != null ? accountIssuers.Count : 0,
						bvspAccount, bmfAccount,
						msgNoIssuers);
				}
			}
			else
				accountIssuers.Sort();

			// Only editable (DropDown) combos get the extra sections. The running count n is
			// passed by ref through each CheckAddIssuers call, so later sections see what earlier
			// ones added.
			if (cmb.DropDownStyle == ComboBoxStyle.DropDown)
			{
				var n = accountIssuers.Count;
				if (Config.User.ListIssuersOnPartialAccountMatch)
				{
					CheckAddIssuers(ref n, string.Format(Properties.Resources.IssuersForAccountXOnY, bvspAccount, "XBSP"), accountIssuers, bvspIssuers);
					CheckAddIssuers(ref n, string.Format(Properties.Resources.IssuersForAccountXOnY, bmfAccount, "XBMF"), accountIssuers, bmfIssuers);
				}
				if (Config.User.ListAllIssuers)
					CheckAddIssuers(ref n, Properties.Resources.RemainingIssuersNotAssociatedToTheseAccounts, accountIssuers, DataManager.AllIssuers);
			}

			_parentFrmOrder.UpdateIssuerList(accountIssuers, data.ClientIndex);
			Log.Info("Updated issuer list with '{0}' issuers. Selected accounts: bvsp={1} bmf={2}", accountIssuers.Count, bvspAccount, bmfAccount);
		}

		/// <summary>
		/// The combo's Tag must hold its ClientAccountData; a combo without it is logged and left
		/// unchanged.
		/// </summary>
		internal void CheckUpdateIssuerList(ComboBox cmb)
		{
			ClientAccountData data = (ClientAccountData)cmb.Tag;
			if (data == null)
			{
				Log.Error("Issuer list '{0}' has no ClientAccountData assigned.", cmb.Name);
				return;
			}

			CheckUpdateIssuerList(cmb, data);
		}

		/// <summary>
		/// Finds the first account control with the given client index and rebuilds its list; an
		/// unknown index is only logged.
		/// </summary>
		internal void CheckUpdateIssuerList(int clientIndex)
		{
			foreach (ClientAccountData data in _cmbAccounts)
				if (data.ClientIndex == clientIndex)
				{
					CheckUpdateIssuerList(data.Cmb, data);
					return;
				}

			Log.Error("Client account control with index #{0} not found when updating issuer list.", clientIndex);
		}

		/// <summary>
		/// For CmbClientAccount, a client whose single account string holds " / " is split into a
		/// pair. For example, BvspAccount "111 / 222" with a null BmfAccount gives ("111", "222").
		/// No selected client gives (null, null).
		/// </summary>
		public tuple<string, string> GetClientAccount(ComboBox cmb)
		{
			if (cmb is CmbClientAccount cmbClientAccount)
			{
				TradingClient client = cmbClientAccount.SelectedClient;
				if (client != null)
				{
					if (client.BvspAccount != null && client.BvspAccount.Contains(" / ") && client.BmfAccount == null)
					{
						var parts = client.BvspAccount.Split('/');
						return tuple.Make(parts[0].Trim(), parts[1].Trim());
					}
					if (client.BmfAccount != null && client.BmfAccount.Contains(" / ") && client.BvspAccount == null)
					{
						var parts = client.BmfAccount.Split('/');
						return tuple.Make(parts[0].Trim(), parts[1].Trim());
					}
					return tuple.Make(client.BvspAccount, client.BmfAccount);
				}
				return new tuple<string, string>(null, null);
			}

			if (cmb.SelectedItem is DataItem<tuple<string, string>> client2)
			{
				return client2.Value;
			}
			else
			{
				GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);
				return GetClientAccount(cmb, hasBvsp, hasBmf);
			}
		}

		/// <summary>
		/// Text with '/' or '\\' gives its first two trimmed parts, so "111\\222" gives ("111",
		/// "222"). A single value goes to BVSP when hasBvsp is set, even if hasBmf is also set,
		/// then to BMF, and otherwise to BVSP. Empty text splits into one empty part and gives ("",
		/// null).
		/// </summary>
		public static tuple<string, string> GetClientAccount(ComboBox cmb, bool hasBvsp, bool hasBmf)
		{
			if (cmb.SelectedItem is DataItem<tuple<string, string>> client)
			{
				return client.Value;
			}

			var parts = cmb.Text.Split('/', '\\');
			if (parts.Length >= 2)
				return new tuple<string, string>(parts[0].Trim(), parts[1].Trim());

			if (hasBvsp)
				return new tuple<string, string>(cmb.Text.Trim(), null);
			if (hasBmf)
				return new tuple<string, string>(null, cmb.Text.Trim());

			return new tuple<string, string>(cmb.Text.Trim(), null);
		}

		/// <summary>
		/// An unknown symbol maps to Exchange.Unknown, which the overload below treats like BVSP.
		/// </summary>
		public static string GetClientAccount(ComboBox cmb, string symbol)
		{
			StockInfo info = DataManager.GetInfo(symbol);
			Exchange exchange = info?.Exchange ?? Exchange.Unknown;
			return GetClientAccount(cmb, exchange);
		}

		/// <summary>
		/// Only Exchange.BMF selects the second account; every other value, Unknown included,
		/// selects the first. Typed text is split with empty parts dropped and is not trimmed.
		/// "111/" returns "111" for either exchange, and empty text returns null.
		/// </summary>
		public static string GetClientAccount(ComboBox cmb, Exchange exchange)
		{
			object client = cmb.SelectedItem;
			if (client is DataItem<tuple<string, string>> client2)
			{
				if (exchange == Exchange.BMF)
					return client2.Value.Second;
				else
					return client2.Value.First;
			}

			if (client is DataItem<ITradingClient> client3)
			{
				if (exchange == Exchange.BMF)
					return client3.Value.BmfAccount;
				else
					return client3.Value.BvspAccount;
			}

			var array = cmb.Text.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length == 1)
				return array[0];
			if (array.Length == 0)
				return null;
			if (exchange == Exchange.BMF)
				return array[1];
			return array[0];
		}

		/// <summary>
		/// Exchanges other than BMF and BVSP give null.
		/// </summary>
		public static string GetClientAccount(TradingClient client, string symbol)
		{
			ISecurity info = FeedDataMngr.GetSecurityBySymbol(symbol);
			LorraLin.Fix.Exchange exchange = info.Exchange;
			if (exchange == LorraLin.Fix.Exchange.BMF)
			{
				return client.BmfAccount;
			}
			else if (exchange == LorraLin.Fix.Exchange.BVSP)
			{
				return client.BvspAccount;
			}
			return null;
		}

		/// <summary>
		/// An index at or past the end of _cmbAccounts gives null.
		/// </summary>
		public string GetClientAccount(int accountIndex, Exchange exchange)
		{
			if (_cmbAccounts.Count > accountIndex)
				return GetClientAccount(_cmbAccounts[accountIndex].Cmb, exchange);
			else
				return null;
		}

		/// <summary>
		/// ValidSecurities is copied once. The default security is left out whenever any other
		/// security is present, so it shapes the window only when it is the only one. Without a
		/// parent form, no strategy and no robot override apply.
		/// </summary>
		public void GetStartEndTimes(bool intersection, out TimeSpan startTime, out TimeSpan endTime, out TimeSpan safeEndTime, out string safeEndTimeSrc, out TimeSpan safeStartTime, out string safeStartTimeSrc)
		{
			IEnumerable<ISecurity> secs = ValidSecurities.ToList();

			if (secs.Any(s => s != DataManager.DefaultSecurity))
				secs = secs.Where(s => s != DataManager.DefaultSecurity);

			UiStrategy strategy = _parentFrmOrder != null ? _parentFrmOrder.Strategy : UiStrategy.None;
			RobotProperties robot = GetRobotConfiguredTimes(_parentFrmOrder);
			GetStartEndTimes(secs, strategy, intersection, ForceHasBvsp, ForceHasBmf, robot, out startTime, out endTime, out safeEndTime, out safeEndTimeSrc, out safeStartTime, out safeStartTimeSrc);
		}

		internal static void GetStartEndTimes(IEnumerable<ISecurity> secs, UiStrategy strategy, bool intersection, bool forceHasBvsp, bool forceHasBmf, RobotProperties robot,
			out TimeSpan startTime, out TimeSpan endTime, out TimeSpan safeEndTime, out string safeEndTimeSrc, out TimeSpan safeStartTime, out string safeStartTimeSrc)
		{
			// Intersection mode starts with the widest bounds for start and end, and the other
			// mode starts with them reversed. The safe start begins at MaxValue in both modes.
			if (intersection)
			{
				startTime = TimeSpan.MinValue;
				endTime = TimeSpan.MaxValue;

				safeEndTime = TimeSpan.MaxValue;

				safeStartTime = TimeSpan.MaxValue;
			}
			else
			{
				startTime = TimeSpan.MaxValue;
				endTime = TimeSpan.MinValue;

				safeEndTime = TimeSpan.MinValue;

				safeStartTime = TimeSpan.MaxValue;
			}
			safeEndTimeSrc = "(empty)";
			safeStartTimeSrc = "(empty)";

			foreach (var sec in secs)
			{
				// A robot that overrides trading times replaces the per-security times. Its safe
				// times come from the start and end just computed, not from the earlier safe
				// values. A security that is both BVSP and BM&F takes both sets, and the BM&F
				// label is set last.
				if (robot != null)
				{
					if (sec.IsBvsp)
					{
						startTime = MaxIf(intersection, startTime, robot.StartOfTradingDayBvsp);
						endTime = MinIf(intersection, endTime, robot.EffectiveEndOfTradingDayBvsp);

						safeStartTime = MaxIf(intersection, startTime, robot.StartOfTradingDayBvsp);
						safeEndTime = MinIf(intersection, endTime, robot.EffectiveEndOfTradingDayBvsp);
						safeEndTimeSrc = TimeUpdate.RobotConfigText + " BVSP";
						safeStartTimeSrc = TimeUpdate.RobotConfigText + " BVSP";
					}
					if (sec.IsBmf)
					{
						startTime = MaxIf(intersection, startTime, robot.StartOfTradingDayBmf);
						endTime = MinIf(intersection, endTime, robot.EffectiveEndOfTradingDayBmf);

						safeStartTime = MaxIf(intersection, startTime, robot.StartOfTradingDayBmf);
						safeEndTime = MinIf(intersection, endTime, robot.EffectiveEndOfTradingDayBmf);
						safeEndTimeSrc = TimeUpdate.RobotConfigText + " BM&F";
						safeStartTimeSrc = TimeUpdate.RobotConfigText + " BM&F";
					}
				}
				else
				{
					startTime = MaxIf(intersection, startTime, sec.StartOfTradingDay);
					endTime = MinIf(intersection, endTime, sec.EndOfTradingDay);

					TimeSpan prev1SafeEndTime = safeEndTime;
					TimeSpan prev1SafeStartTime = safeStartTime;

					safeEndTime = MinIf(intersection, safeEndTime, sec.SafeEndOfTradingDay);
					safeStartTime = MinIf(intersection, safeStartTime, sec.SafeStartOfTradingDay);

					// The source label changes only when the value moved and the previous value
					// was not MinValue. In the non-intersection mode the safe end starts at
					// MinValue, so the first security never sets that label.
					if (prev1SafeEndTime != TimeSpan.MinValue && prev1SafeEndTime != safeEndTime)
						safeEndTimeSrc = sec.SafeEndOfTradingDaySource;
					if (prev1SafeStartTime != TimeSpan.MinValue && prev1SafeStartTime != safeStartTime)
						safeStartTimeSrc = sec.SafeStartOfTradingDaySource;
				}
			}

			// Forced exchanges cap the end with the application end time and apply each exchange's
			// configured start and user safe times. A label is set only when the value changed.
			if (forceHasBvsp || forceHasBmf)
				endTime = MinIf(intersection, endTime, Config.Application.EndOfTradingDay);
			if (forceHasBvsp)
			{
				startTime = MaxIf(intersection, startTime, Config.Application.StartOfTradingDay);

				TimeSpan prev2SafeEndTime = safeEndTime;
				TimeSpan prev2SafeStartTime = safeStartTime;

				safeEndTime = MinIf(intersection, safeEndTime, Config.User.EffectiveEndOfTradingDayBvsp);
				safeStartTime = MinIf(intersection, safeStartTime, Config.User.EffectiveStartOfTradingDayBvsp);
				if (prev2SafeEndTime != safeEndTime)
					safeEndTimeSrc = TimeUpdate.RobotConfigText + " BVSP";
				if (prev2SafeStartTime != safeStartTime)
					safeStartTimeSrc = TimeUpdate.RobotConfigText + " BVSP";
			}
			if (forceHasBmf)
			{
				startTime = MaxIf(intersection, startTime, Config.Application.StartOfTradingDayBMF);

				TimeSpan prev3SafeEndTime = safeEndTime;
				TimeSpan prev3SafeStartTime = safeStartTime;

				safeEndTime = MinIf(intersection, safeEndTime, Config.User.EffectiveEndOfTradingDayBmf);
				safeStartTime = MinIf(intersection, safeStartTime, Config.User.EffectiveStartOfTradingDayBmf);
				if (prev3SafeEndTime != safeEndTime)
					safeEndTimeSrc = TimeUpdate.RobotConfigText + " BM&F";
				if (prev3SafeStartTime != safeStartTime)
					safeStartTimeSrc = TimeUpdate.RobotConfigText + " BM&F";
			}

			// On-close strategies move the window to the safe end. For example, a safe end of
			// 16:55 and an added 00:10 give start and safe start 16:55, and end and safe end
			// 17:05. This is skipped when nothing set the safe end.
			if (safeEndTime != TimeSpan.MaxValue)
			{
				if (strategy == UiStrategy.MarketOnClose || strategy == UiStrategy.CashCarryOnClose)
				{
					startTime = safeEndTime;
					safeStartTime = startTime;
					safeEndTime = startTime.Add(Config.User.AddToMarketOnCloseOrderEndTime);
					endTime = safeEndTime;
					safeEndTimeSrc = Properties.Resources.OnClose8;
				}
			}
		}

		/// <summary>
		/// Uses one security, or the default when the symbol is not found, in intersection mode
		/// with no forced exchanges and no robot.
		/// </summary>
		public static void GetStartEndTimes(string symbol, UiStrategy strategy, out TimeSpan startTime, out TimeSpan endTime, out TimeSpan safeEndTime, out string safeEndTimeSrc, out TimeSpan safeStartTime, out string safeStartTimeSrc)
		{
			ISecurity xSec = FeedDataMngr.GetSecurityBySymbolOrDefault(symbol);
			SingleEnumerable<ISecurity> secs = SingleEnumerable.Create(xSec);

			GetStartEndTimes(secs, strategy, intersection: true, forceHasBvsp: false, forceHasBmf: false, null,
				out startTime, out endTime,
				out safeEndTime, out safeEndTimeSrc,
				out safeStartTime, out safeStartTimeSrc);
		}

		/// <summary>
		/// Returns null without a form, or when the form's robot text equals the generic Robot
		/// resource. Otherwise it returns the first robot matched by full or custom name that
		/// overrides trading times. A match without the override does not stop the search.
		/// </summary>
		internal RobotProperties GetRobotConfiguredTimes(FrmOrder frmOrder)
		{
			if (frmOrder == null)
				return null;

			string robotNameOrId = frmOrder.Robot;
			var robs = DataManager.Robots;
			if ((robotNameOrId != null) && (robotNameOrId == Properties.Resources.Robot))
				return null;

			for (int i = 0; i < robs.Count; i++)
			{
				if (robs[i].FullName == robotNameOrId || robs[i].CustomName == robotNameOrId)
				{
					RobotProperties robot = robs[i];
					if (robot.OverrideRobotStartAndEndOfTradingDay)
						return robot;
				}
			}

			return null;
		}

		/// <summary>
		/// Both exchanges or neither give Unknown.
		/// </summary>
		public Exchange GetSingleExchangeOrUnknown()
		{
			GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);

			if (hasBvsp && !hasBmf)
				return Exchange.BVSP;
			if (!hasBvsp && hasBmf)
				return Exchange.BMF;
			return Exchange.Unknown;
		}

		/// <summary>
		/// Starts from the forced flags. A symbol combo counts when the form is in multi-edit, when
		/// the combo is visible, or when the form itself is hidden.
		/// </summary>
		public void GetSymbolTypesExchanges(out bool bvsp, out bool bmf)
		{
			bvsp = _forceHasBvsp;
			bmf = _forceHasBmf;

			foreach (SymbolData symbolData in _symbols)
			{
				ComboBox cmbSymbol = symbolData.CmbSymbol;

				if ((_parentFrmOrder != null && _parentFrmOrder.IsMultiEdit) || cmbSymbol.Visible || (_parentFrmOrder != null && !_parentFrmOrder.Visible))
				{
					var symbol = cmbSymbol.Text.Trim();
					var multiple = Properties.Resources.Multiple;
					// During basket import, symbol text containing the "Multiple" resource text,
					// as written or upper-cased, sets both exchanges and ends the scan.
					if (_parentFrmOrder != null && _parentFrmOrder.IsBasketImport)
					{
						if (symbol.Contains(multiple) || symbol.Contains(multiple.ToUpper()))
						{
							bvsp = bmf = true;
							break;
						}
					}

					LorraLin.Fix.Exchange symbolExchange = FeedDataMngr.GetExchangeBySymbol(symbol);
					if (symbolExchange == LorraLin.Fix.Exchange.BMF)
						bmf = true;
					else if (symbolExchange == LorraLin.Fix.Exchange.BVSP)
						bvsp = true;
				}
			}

			// Symbol types are used only when no symbol text gave an exchange. The type comes from
			// a category combo when there is one, and otherwise from a CmbSymbolWithType. One type
			// may set both flags.
			if (!bvsp && !bmf)
			{
				foreach (SymbolData symbolData in _symbols)
				{
					var symbolType = SymbolType.Unknown;

					ComboBox cmbCategory = symbolData.CmbSymbolType;
					if (cmbCategory != null)
					{
						DataItem<SymbolType> cat = (DataItem<SymbolType>)cmbCategory.SelectedItem;
						if (cat != null)
							symbolType = cat.Value;
					}
					else if (symbolData.CmbSymbol is CmbSymbolWithType cmbSymbol)
						symbolType = cmbSymbol.SymbolType;

					if (symbolType != SymbolType.Unknown)
					{
						if (Utils.IsBvsp(symbolType))
							bvsp = true;
						if (Utils.IsBmf(symbolType))
							bmf = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes the selection as multi-edit text in the same form that
		/// OnMultiEditClientValidation expects: "bvsp / bmf" when both exchanges are used,
		/// otherwise the single account. With no exchange found, e.Text is left as it was.
		/// </summary>
		public void ParseClient(Control control, MultiEditTextParsingArgs e)
		{
			if (control is ComboBox cmb)
			{
				if (cmb.SelectedItem is DataItem<ITradingClient> client)
				{
					GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);
					if (hasBvsp && hasBmf)
					{
						e.Text = client.Value.BvspAccount + " / " + client.Value.BmfAccount;
						return;
					}
					else if (hasBvsp)
					{
						e.Text = client.Value.BvspAccount;
						return;
					}
					else if (hasBmf)
					{
						e.Text = client.Value.BmfAccount;
						return;
					}
				}
				if (cmb.SelectedItem is DataItem<tuple<string, string>> account)
				{
					GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);
					if (hasBvsp && hasBmf)
					{
						e.Text = account.Value.First + " / " + account.Value.Second;
						return;
					}
					else if (hasBvsp)
					{
						e.Text = account.Value.First;
						return;
					}
					else if (hasBmf)
					{
						e.Text = account.Value.Second;
						return;
					}
				}
			}
		}

		/// <summary>
		/// A null or empty name returns the account alone. For example, name "Fund" and account
		/// "123" give "Fund (123)" in the default and NameBeforeAccount modes, and "123 (Fund)" in
		/// AccountBeforeName mode.
		/// </summary>
		public static string FormatAccountDesc(UserConfigSet.AccountDisplayModes mode, string name, string account)
		{
			if (string.IsNullOrEmpty(name))
				return account;
			switch (mode)
			{
				case UserConfigSet.AccountDisplayModes.NameBeforeAccount:
				default:
					return name + " (" + account + ")";
				case UserConfigSet.AccountDisplayModes.AccountBeforeName:
					return account + " (" + name + ")";
				case UserConfigSet.AccountDisplayModes.AccountOnly:
					return account;
				case UserConfigSet.AccountDisplayModes.NameOnly:
					return name;
			}
		}

		/// <summary>
		/// Typed text equal to the selected item's description keeps the selection. Otherwise the
		/// text must equal the account form that ParseClient would write. On a mismatch the
		/// selection is dropped and the typed text is put back, because clearing SelectedIndex on
		/// an editable combo also clears its text. Any item that is not an ITradingClient item is
		/// cast as a tuple item.
		/// </summary>
		private void OnMultiEditClientValidation(object sender, MultiEditValidationArgs e)
		{
			var cmb = (ComboBox)sender;
			if (cmb.SelectedIndex != -1)
			{
				var text = cmb.Text;
				string bvsp;
				string bmf;
				if (cmb.SelectedItem is DataItem<ITradingClient> client)
				{
					if (client.Description == text)
						return;
					var c = client.Value;
					bvsp = c.BvspAccount;
					bmf = c.BmfAccount;
				}
				else
				{
					var account = (DataItem<tuple<string, string>>)cmb.SelectedItem;
					if (account.Description == text)
						return;
					bvsp = account.Value.First;
					bmf = account.Value.Second;
				}

				GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);
				bool matches;
				if (hasBvsp && hasBmf)
					matches = text == bvsp + " / " + bmf;
				else if (hasBvsp)
					matches = text == bvsp;
				else
					matches = text == bmf;

				if (!matches)
				{
					cmb.SelectedIndex = -1;
					cmb.Text = text;
				}
			}
			// Reached for unselected text and for a mismatch, but not when the text equals the
			// description.
			cmbClient_Validating(cmb, new System.ComponentModel.CancelEventArgs());
		}

		/// <summary>
		/// Exceptions from parsing or validation are shown on the control through _errorValidator
		/// instead of being thrown, and e.Cancel is never set.
		/// </summary>
		private void cmbClient_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				var cmb = (ComboBox)sender;

				tuple<string, string> value = GetClientAccount(cmb);
				ValidateCmbClient(cmb, value);
			}
			catch (Exception ex)
			{
				_errorValidator.ValidateError((Control)sender, ex.Message);
			}
		}

		private void cmbClientAccount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				var cmb = (CmbClientAccount)sender;

				GetSymbolTypesExchanges(out bool hasBvsp, out bool hasBmf);
				// The combo's exchange flags are set from the current symbols, assigning only
				// those that differ.
				if (cmb.HasBvsp != hasBvsp)
					cmb.HasBvsp = hasBvsp;
				if (cmb.HasBmf != hasBmf)
					cmb.HasBmf = hasBmf;

				// No selected client becomes a "?" client with null accounts, which validates as
				// (null, null). A single " / " account string is split the same way as in
				// GetClientAccount.
				var client = cmb.SelectedClient;
				if (client == null)
					client = new TradingClient("?", null, null, false);

				tuple<string, string> value;
				if (client.BvspAccount != null && client.BvspAccount.Contains(" / ") && client.BmfAccount == null)
				{
					var parts = client.BvspAccount.Split('/');
					value = tuple.Make(parts[0].Trim(), parts[1].Trim());
				}
				else if (client.BmfAccount != null && client.BmfAccount.Contains(" / ") && client.BvspAccount == null)
				{
					var parts = client.BmfAccount.Split('/');
					value = tuple.Make(parts[0].Trim(), parts[1].Trim());
				}
				else
				{
					value = tuple.Make(client.BvspAccount, client.BmfAccount);
				}
				ValidateCmbClient(cmb, value);
			}
			catch (Exception ex)
			{
				_errorValidator.ValidateError((Control)sender, ex.Message);
			}
		}
	}
}
