/*
 * Exposes user settings as typed properties over the shared `_config` store; each reads a
 * slash-separated key with a fallback default and writes the same key back on set. Most members
 * are plain get/set pairs. A few return a cached field that only their setter updates before
 * persisting, and DoubleCheckBooksInterval notifies the feed manager after saving. The larger
 * members rebuild lists from repeated child entries (import column patterns, a recent-imports list
 * capped at 20, BI auto-execution filter/executor pairs) and serialize them back, casting
 * `_config` to XmlConfig where they edit XML nodes directly. A failure on one entry is logged and
 * only that entry is dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using static LorraLin.Interface.Core.FrmImport;
using static LorraLin.Interface.Core.Utils;

namespace LorraLin.Interface.Core
{
	public partial class UserConfigSet : IConfigSet
	{
		#region MarketData

		#region Ticket

		/// <summary>
		/// Kept under Ticket/Bmf/CashQty rather than under the FatFinger branch, so it is stored
		/// apart from the BMF cash thresholds further down.
		/// </summary>
		public bool TicketBmfCashQtyFatFingerEnabled
		{
			get =>
				_config.GetBool(@"//Configuration/Ticket/Bmf/CashQty/Enabled", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Ticket/Bmf/CashQty/Enabled", value);
		}

		public bool TicketSpreadAndMultilegKeepEqualQtyEnabled
		{
			get =>
				_config.GetBool(@"//Configuration/Ticket/KeepEqual/SpreadAndMultileg/Qty/Enabled", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/Ticket/KeepEqual/SpreadAndMultileg/Qty/Enabled", value);
		}
		#region FatFinger

		/// <summary>
		/// Fat-finger thresholds come in Warn/Error pairs. Each default warn level is one tenth of
		/// its error level, for example 10,000 against 100,000 here. No setter checks that a warn
		/// value stays below its error value.
		/// </summary>
		public decimal TicketBvspQtyFatFingerWarn
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/Qty/Warn", defaultVal: 10_000.0M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/Qty/Warn", value);
		}
		public decimal TicketBvspQtyFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/Qty/Error", defaultVal: 100_000.0M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/Qty/Error", value);
		}

		/// <summary>
		/// Only an error level exists for the fee, with a default of 10, and it is stored under a
		/// Qty sub-key like the quantity limits.
		/// </summary>
		public decimal TicketFeeFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Fee/Qty/Error", defaultVal: 10.0M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Fee/Qty/Error", value);
		}

		/// <summary>
		/// The default cash warn and error levels (1,500,000 and 15,000,000) are the same for Bvsp
		/// and Bmf, but each market has its own key, so they can be changed separately.
		/// </summary>
		public decimal TicketBvspCashQtyFatFingerWarn
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/CashQty/Warn", defaultVal: 1_500_000M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/CashQty/Warn", value);
		}

		public decimal TicketBvspCashQtyFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/CashQty/Error", defaultVal: 15_000_000M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bvsp/CashQty/Error", value);
		}

		public decimal TicketBmfQtyFatFingerWarn
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/Qty/Warn", defaultVal: 1_500M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/Qty/Warn", value);
		}

		public decimal TicketBmfQtyFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/Qty/Error", defaultVal: 15_000M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/Qty/Error", value);
		}

		/// <summary>
		/// The IndQty defaults (50 warn, 500 error) are far lower than the general Bmf quantity
		/// defaults (1,500 and 15,000), so contracts under this key hit the limits at much smaller
		/// sizes.
		/// </summary>
		public decimal TicketBmfIndQtyFatFingerWarn
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/IndQty/Warn", defaultVal: 50M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/IndQty/Warn", value);
		}
		public decimal TicketBmfIndQtyFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/IndQty/Error", defaultVal: 500M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/IndQty/Error", value);
		}

		public decimal TicketBmfCashQtyFatFingerWarn
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/CashQty/Warn", defaultVal: 1_500_000M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/CashQty/Warn", value);
		}

		public decimal TicketBmfCashQtyFatFingerError
		{
			get =>
				_config.GetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/CashQty/Error", defaultVal: 15_000_000M);
			set =>
				_config.SetDecimal(@"//Configuration/Ticket/FatFinger/Bmf/CashQty/Error", value);
		}

		/// <summary>
		/// Defaults to true when the key is absent.
		/// </summary>
		public bool TicketCrossValidateFatFingerCashQtyFromQty
		{
			get =>
				_config.GetBool(@"//Configuration/Ticket/FatFinger/CrossValidate/CashQtyFromQty", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Ticket/FatFinger/CrossValidate/CashQtyFromQty", value);
		}
		#endregion
		#endregion

		#region Quotes

		/// <summary>
		/// The getter returns only the cached field and never reads `_config`. The setter updates
		/// the field and then persists it, so the field has to be loaded from the config elsewhere
		/// for a stored colour to show up.
		/// </summary>
		public Color QuotesDtgRowBackColor
		{
			get
			{ return _quotesDtgRowBackColor; }
			set
			{
				_quotesDtgRowBackColor = value;
				_config.SetColor(@"//Configuration/MarketData/Quotes/Style/Row/BackColor", value);
			}
		}

		/// <summary>
		/// Same cache-then-persist pattern as QuotesDtgRowBackColor, under the AltRow key.
		/// </summary>
		public Color QuotesDtgAltRowBackColor
		{
			get
			{ return _quotesDtgAltRowBackColor; }
			set
			{
				_quotesDtgAltRowBackColor = value;
				_config.SetColor(@"//Configuration/MarketData/Quotes/Style/AltRow/BackColor", value);
			}
		}

		#endregion   //Quotes

		#region Books

		/// <summary>
		/// The default of double.MinValue is returned when the key is missing, so callers can tell
		/// "never set" apart from any real interval.
		/// </summary>
		public double DoubleCheckBooksInterval
		{
			get =>
				_config.GetDouble(@"//Configuration/MarketData/DoubleCheckBooks/Interval", defaultVal: double.MinValue);
			set
			{
				// The value is saved before the feed manager is told about it, so anything the
				// manager reads back during the update already sees the new interval.
				_config.SetDouble(@"//Configuration/MarketData/DoubleCheckBooks/Interval", value);
				Feeding.FeedDataMngr.UpdateDoubleCheckBooksInterval();
			}
		}

		#endregion Books

		#region Quotes

		public bool AutoUpdateNewFrmPositionPrices
		{
			get =>
				_config.GetBool(@"//Configuration/MarketData/AutoUpdateNewFrmPositionPrices", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/MarketData/AutoUpdateNewFrmPositionPrices", value);
		}

		public bool DdeAutoActivateWhenAppStarted
		{
			get =>
				_config.GetBool(@"//Configuration/MarketData/Dde/AutoActivate", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/MarketData/Dde/AutoActivate", value);
		}

		public bool RetrieveSvFromMdFeed
		{
			get =>
				_config.GetBool(@"//Configuration/MarketData/RetrieveSvFromMdFeed", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/MarketData/RetrieveSvFromMdFeed", value);
		}

		#endregion        //Quotes

		#endregion     //Market Data

		#region Orders
		public bool SendExcOrderToOms
		{
			get =>
				_config.GetBool(@"//Configuration/Orders/Sending/SendExcOrderToOms", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Orders/Sending/SendExcOrderToOms", value);
		}


		public bool SendExcOrderToRobot
		{
			get =>
				_config.GetBool(@"//Configuration/Orders/Sending/SendExcOrderToRobot", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/Orders/Sending/SendExcOrderToRobot", value);
		}

		/// <summary>
		/// This reads and writes the key Orders/Sending/Enabled, not a key named after the
		/// property, so anything else using that key shares this value.
		/// </summary>
		public bool PreferExcOrderToOms
		{
			get =>
				_config.GetBool(@"//Configuration/Orders/Sending/Enabled", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Orders/Sending/Enabled", value);
		}

		public bool PreferExcOrderToRobot
		{
			get =>
				_config.GetBool(@"//Configuration/Orders/Sending/PreferExcOrderToRobot", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/Orders/Sending/PreferExcOrderToRobot", value);
		}

		public bool FixOrderServerEnabled
		{
			get =>
				_config.GetBool(@"//Configuration/Orders/FixOrders/Enabled", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/Orders/FixOrders/Enabled", value);
		}

		/// <summary>
		/// Defaults to 17002. The setter stores any int without a range check.
		/// </summary>
		public int FixOrderServerPort
		{
			get =>
				_config.GetInt(@"//Configuration/Orders/FixOrders/Port", defaultVal: 17002);
			set =>
				_config.SetInt(@"//Configuration/Orders/FixOrders/Port", value);
		}

		#endregion  // Order

		#region Bi

		#region Tickets

		/// <summary>
		/// All three BI ticket backgrounds default to Color.White when their key is absent.
		/// </summary>
		public Color BiTicketNewBackground
		{
			get =>
				_config.GetColor(@"//Configuration/Bi/Ticket/New/Background", Color.White);
			set =>
				_config.SetColor(@"//Configuration/Bi/Ticket/New/Background", value);
		}
		public Color BiTicketReplaceBackground
		{
			get =>
				_config.GetColor(@"//Configuration/Bi/Ticket/Replace/Background", Color.White);
			set =>
				_config.SetColor(@"//Configuration/Bi/Ticket/Replace/Background", value);
		}

		public Color BiTicketCancelBackground
		{
			get =>
				_config.GetColor(@"//Configuration/Bi/Ticket/Cancel/Background", Color.White);
			set =>
				_config.SetColor(@"//Configuration/Bi/Ticket/Cancel/Background", value);
		}
		#endregion

		#region Orders

		#region Manual Fill

		public bool BiManualFillRequiresSymbolAndSideForQtyAndPx
		{
			get =>
				_config.GetBool(@"//Configuration/Bi/ManualFill/RequiresSymbolAndSide/QtyAndPx", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Bi/ManualFill/RequiresSymbolAndSide/QtyAndPx", value);
		}

		public bool BiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx
		{
			get =>
				_config.GetBool(@"//Configuration/Bi/ManualFill/RequiresSymbolAndSide/OrderIdQtyAndPx", defaultVal: true);
			set =>
				_config.SetBool(@"//Configuration/Bi/ManualFill/RequiresSymbolAndSide/OrderIdQtyAndPx", value);
		}
		#endregion

		public bool BiAllowRobotTicketCheckOverride
		{
			get =>
				_config.GetBool(@"//Configuration/Bi/Robot/AllowRobotTicketCheckOverride", defaultVal: false);
			set =>
				_config.SetBool(@"//Configuration/Bi/Robot/AllowRobotTicketCheckOverride", value);
		}

		/// <summary>
		/// Like the quote colours, the getter returns a cached field that only this setter updates.
		/// The value is written with the extra name AssignsToCurrentUser under the
		/// Bi/OrderList/Accept/New key.
		/// </summary>
		public bool BiAcceptNewAssignsToCurrentUser
		{
			get =>
				_biAcceptNewAssignsToCurrentUser;
			set
			{
				_biAcceptNewAssignsToCurrentUser = value;
				_config.SetBool(@"//Configuration/Bi/OrderList/Accept/New",
								@"AssignsToCurrentUser", value);
			}
		}

		/// <summary>
		/// Holds quick-order ids separated by semicolons, parsed by BiOrderShortcutNodes. The empty
		/// default leaves that list empty.
		/// </summary>
		public string BiRobotShortcuts
		{
			get =>
				_config.GetString(@"//Configuration/Bi/Robot/Shortcuts", defaultVal: "") ;
			set =>
				_config.SetString(@"//Configuration/Bi/Robot/Shortcuts", value);
		}

		/// <summary>
		/// Rebuilt from the stored string on every get, so changes to BiRobotShortcuts or to the
		/// quick orders show up on the next read. It goes through Config.User rather than this
		/// instance.
		/// </summary>
		public IList<VoQuickOrderNode> BiOrderShortcutNodes
		{
			get
			{
				// For example, "3;x;;7" splits into "3", "x", "" and "7". The blank part is
				// skipped, "x" is logged as unparsable, and 3 and 7 are looked up.
				var strcNums =
					Config.User.BiRobotShortcuts.Split(';');

				// The capacity is only a hint. Entries that fail to parse or resolve are skipped,
				// so the list can end up shorter than the number of parts.
				var nodes = new List<VoQuickOrderNode>(strcNums.Length);

				foreach (var strcNum in strcNums)
				{
					if (StringUtils.IsNullOrWhiteSpace(strcNum))
						continue;

					// Invariant culture with NumberStyles.Integer allows an optional sign and
					// surrounding whitespace but no group separators, so "1,000" fails to parse.
					var parsed =
						int.TryParse(strcNum, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture,
										out int shortcutId);

					if (!parsed)
					{
						Log.Error("Can't parse BI Robot Order shortcut id '{0}'", strcNum);
						continue;
					}

					// An id that parses but has no matching quick order is logged and left out.
					// The list holds only nodes that resolved.
					var node = Config.User.FindQuickOrder(shortcutId);

					if (node == null)
					{
						Log.Error("BI Robot Order shortcut id '{0}' does not exist", shortcutId);
						continue;
					}

					nodes.Add(node);
				}
				return nodes;
			}
		}
		#region Import

		/// <summary>
		/// Each stored ImportedPattern entry holds a Pattern child whose Name, RecentOrderType and
		/// semicolon-joined ImportedColumns come back as one ImportedColumns object.
		/// </summary>
		internal List<ImportedColumns> ImportedColumnPatternConfig
		{
			get
			{
				List<ImportedColumns> allImportedColumns = new List<ImportedColumns>();
				var configs = _config.BuildConfigsForKeysIn(@"//Configuration/Import/ImportedColumnPattern", true);


				// Returns null rather than an empty list when no configs are found, so callers
				// have to handle both cases.
				if (configs == null)
					return null;

				foreach (var config in configs)
				{
					try
					{
						// Children with any other key name are logged and skipped, without
						// aborting the rest.
						if (config.KeyName != "ImportedPattern")
						{
							Log.Error("Unexpected config key name '{0}', expected 'ImportedPattern'", config.KeyName);
							continue;
						}

						var recentColumnsConfig = config.BuildConfigForKey("Pattern", false);
						string importedColumns = recentColumnsConfig.GetString(null, "ImportedColumns", null);

						ImportedColumns recentCols = new ImportedColumns();
						// A missing or unreadable order type falls back to OrderType.None.
						recentCols.CurrentOrderType = recentColumnsConfig.GetEnum<OrderType>(null, "RecentOrderType", OrderType.None);
						recentCols.Name = recentColumnsConfig.GetString(null, "Name", null);
						if (importedColumns != null)
						{
							// The stored text is split on ';' the same way the setter joins it. A
							// stored "" therefore gives one empty column name, not none.
							recentCols.Columns.AddRange(importedColumns.Split(';'));
						}
						allImportedColumns.Add(recentCols);
					}
					catch (Exception ex)
					{
						Log.Exception("Could not read ImportedColumnPattern ", ex, config);
					}
				}
				return allImportedColumns;
			}

			// A null value removes the whole pattern key. Otherwise each pattern replaces a stored
			// one with the same Name and order type, or is appended; stored patterns not in the
			// value are kept.
			set
			{
				if (value == null)
				{
					_config.RemoveKey("//Configuration/Import/ImportedColumnPattern");
					return;
				}

				foreach (var pattern in value)
				{
					// Removing first means re-saving a pattern with the same Name and order type
					// replaces it instead of duplicating it.
					RemoveColumnPattern(pattern);
					var config = _config.BuildConfigForKey(
						"//Configuration/Import/ImportedColumnPattern/ImportedPattern", true, true, false);
					// If the entry cannot be built, the setter returns at once and the remaining
					// patterns in value are not written.
					if (config == null)
						return;

					//if pattern is none, we just will forget it.
					if (pattern.Columns != null)
					{
						var configPattern = config.BuildConfigForKey("Pattern", true, false);

						configPattern.SetString(null, "ImportedColumns",
							pattern.Columns.PrintEnumerable(";"));

						configPattern.SetEnum(null, "RecentOrderType", pattern.CurrentOrderType);
						configPattern.SetString(null, "Name", pattern.Name);
					}
				}
			}
		}

		/// <summary>
		/// Finds the first ImportedPattern child whose Pattern element has the same Name and
		/// RecentOrderType text as the given pattern, removes it and returns true. Otherwise it
		/// returns false. The cast throws if `_config` is not an XmlConfig.
		/// </summary>
		internal bool RemoveColumnPattern(ImportedColumns pattern)
		{
			var xmlConfig = (XmlConfig)_config;
			var baseNode = xmlConfig.GetXmlElement("//Configuration/Import/ImportedColumnPattern", false);

			if (baseNode != null)
			{
				// Children without a Pattern element are stepped over and the scan goes on.
				for (int i = 0; i < baseNode.ChildNodes.Count; i++)
				{
					XmlNode node = baseNode.ChildNodes[i];
					XmlNode child = node.SelectSingleNode("Pattern");
					if (child != null)
					{
						var name = child.GetAttributeText("Name");
						var recentOrderType = child.GetAttributeText("RecentOrderType");
						// A Pattern missing either attribute stops the whole scan, so matches
						// after it are not found and the method returns false.
						if (name == null || recentOrderType == null)
							break;

						if (name == pattern.Name)
						{
							// The stored attribute text is compared with the enum's ToString name,
							// so the attribute has to hold the enum name for a match.
							if (recentOrderType == pattern.CurrentOrderType.ToString())
							{
								// Returning straight after RemoveChild avoids iterating a
								// ChildNodes list that has just changed, and removes at most one
								// entry per call.
								baseNode.RemoveChild(node);
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the recent-import list the same way as ImportedColumnPatternConfig, but from
		/// ImportedColumns entries with a RecentColumns child, and enqueues them in stored order.
		/// </summary>
		internal UniqueQueue<ImportedColumns> RecentImportedColumnsConfig
		{
			get
			{
				UniqueQueue<ImportedColumns> newRecentedImport = new UniqueQueue<ImportedColumns>();
				var configs = _config.BuildConfigsForKeysIn(@"//Configuration/Import/RecentImportedColumns", true);


				// Null here means no configs were found, which is distinct from an empty queue.
				if (configs == null)
					return null;

				foreach (var config in configs)
				{
					try
					{
						if (config.KeyName != "ImportedColumns")
						{
							Log.Error("Unexpected config key name '{0}', expected 'ImportedColumns'", config.KeyName);
							continue;
						}

						var recentColumnsConfig = config.BuildConfigForKey("RecentColumns", false);
						string importedColumns = recentColumnsConfig.GetString(null, "ImportedColumns", null);

						ImportedColumns recentCols = new ImportedColumns();
						recentCols.CurrentOrderType = recentColumnsConfig.GetEnum<OrderType>(null, "RecentOrderType", OrderType.None);
						recentCols.Name = recentColumnsConfig.GetString(null, "Name", null);
						if (importedColumns != null)
						{
							recentCols.Columns.AddRange(importedColumns.Split(';'));
						}
						newRecentedImport.Enqueue(recentCols);
					}
					catch (Exception ex)
					{
						// A failing entry is logged and skipped; the queue holds only the entries
						// that read cleanly.
						Log.Exception("Could not read RecentImportedColumns ", ex, config);
					}
				}

				return newRecentedImport;
			}

			// A null value removes the list. Otherwise each pattern is appended unless an entry
			// with the same Name already exists, and the stored list is kept to about 20 entries
			// by evicting the first child.
			set
			{
				if (value == null)
				{
					_config.RemoveKey("//Configuration/Import/RecentImportedColumns");
					return;
				}
				bool isSame = false;
				foreach (var pattern in value)
				{
					// The flag is reset for each incoming pattern so that one pattern's match does
					// not suppress the next.
					isSame = false;

					var xmlConfig = (XmlConfig)_config;
					var baseNode = xmlConfig.GetXmlElement("//Configuration/Import/RecentImportedColumns", false);

					if (baseNode != null && !isSame)
					{
						// The base node is fetched again for each pattern, so the scan sees
						// entries appended or removed for earlier patterns in the same set.
						for (int i = 0; i < baseNode.ChildNodes.Count; i++)
						{
							XmlNode node = baseNode.ChildNodes[i];
							XmlNode child = node.SelectSingleNode("RecentColumns");
							if (child != null)
							{
								var name = child.GetAttributeText("Name");
								// A RecentColumns element without a Name stops the scan, and the
								// pattern is then appended.
								if (name == null)
									break;

								// An existing entry with the same Name only marks the pattern as
								// stored. Its columns and order type are not rewritten.
								if (name == pattern.Name)
								{
									isSame = true;
								}

								else if(baseNode.ChildNodes.Count >= 20)
								{
									// The first child is treated as the oldest. For example, with
									// 20 stored entries and a new Name "B", the first non-matching
									// child triggers this removal, leaving 19, and appending B
									// brings the count back to 20.
									baseNode.RemoveChild(baseNode.FirstChild);
									isSame = false;
									break;
								}


							}
						}
					}



					if (!isSame)
					{
						var config = _config.BuildConfigForKey(
							"//Configuration/Import/RecentImportedColumns/ImportedColumns", true, true, false);
						// As in the pattern setter, a failed build returns at once and skips the
						// remaining patterns.
						if (config == null)
							return;

						//if pattern is none, we just will forget it.
						if (pattern.Columns != null)
						{
							var configPattern = config.BuildConfigForKey("RecentColumns", true, false);


							configPattern.SetString(null, "ImportedColumns",
							pattern.Columns.PrintEnumerable(";"));

							configPattern.SetEnum(null, "RecentOrderType", pattern.CurrentOrderType);
							configPattern.SetString(null, "Name", pattern.Name);
						}
					}

				}
			}
		}

		#endregion
		#region Orders/Auto-Execution

		/// <summary>
		/// Each stored Item pairs a filter with an executor. Only the PriceAndCashQryOrderFilter
		/// and VoBiOrderExecutor types are recognised. Other types are logged, but the pair is
		/// still added with that part left null.
		/// </summary>
		internal List<Orders.BiFilterExecutor> BiFilterExecutors
		{
			get
			{
				var configs = _config.BuildConfigsForKeysIn(@"//Configuration/Bi/AutoExec/Items", true);

				// Null means no configs were found, which callers must tell apart from an empty
				// list.
				if (configs == null)
					return null;

				var pairs = new List<Orders.BiFilterExecutor>();

				foreach (var config in configs)
				{
					try
					{
						if (config.KeyName != "Item")
						{
							Log.Error("Unexpected config key name '{0}', expected 'Item'", config.KeyName);
							continue;
						}

						var pair =
							new BiFilterExecutor();

						pair.Name =
							config.GetString(null, "Name", null);

						var filterConfig = config.BuildConfigForKey("Filter", false);
						// A missing type reads as "", which falls into the unknown-type log below.
						var filterType = filterConfig.GetString(null, "type", "");
						if (filterType == "PriceAndCashQryOrderFilter")
						{
							var filter =
								new PriceAndCashQryOrderFilter();
							filter.MustHavePx =
								filterConfig.GetBool(null, "MustHavePx", false);
							filter.MustHaveNoPx =
								filterConfig.GetBool(null, "MustHaveNoPx", false);
							filter.PxAboveMarket =
								filterConfig.GetBool(null, "PxAboveMarket", false);
							filter.PxBelowMarket =
								filterConfig.GetBool(null, "PxBelowMarket", false);
							filter.BeforeOpenAuction =
								filterConfig.GetBool(null, "BeforeOpenAuction", false);
							filter.MustHaveStrategyMatch =
								filterConfig.GetBool(null, "MustHaveStrategyMatch", false);
							filter.MustHaveNoTag =
								filterConfig.GetBool(null, "MustHaveNoTag", false);
							// TimeSpan.MinValue and double.NaN act as "not set" markers. The
							// setter writes these fields only when they differ from the markers,
							// so unset values round-trip.
							filter.BeforeSafeEndTime =
								filterConfig.GetTime(null, "BeforeSafeEndTime", TimeSpan.MinValue);
							filter.AfterSafeEndTime =
								filterConfig.GetTime(null, "AfterSafeEndTime", TimeSpan.MinValue);
							filter.MinCashQty =
								filterConfig.GetDouble(null, "MinCashQty", double.NaN);
							filter.MaxCashQty =
								filterConfig.GetDouble(null, "MaxCashQty", double.NaN);

							pair.Filter =
								filter;
						}
						else
						{
							Log.Error("Unknown Bi/AutoExec/Item/Filter type: '{0}'", filterType);
						}

						var execConfig = config.BuildConfigForKey("Executor", false);
						var execType = execConfig.GetString(null, "type", "");

						if (execType == "VoBiOrderExecutor")
						{
							// The fresh filter is thrown away at once. The filter actually used is
							// the one built above from the Filter entry, cast from pair.Filter.
							var filter = new PriceAndCashQryOrderFilter();
							filter = (PriceAndCashQryOrderFilter)pair.Filter;

							var exec =
								new VoBiOrderExecutor();
							exec.StartDelay =
								execConfig.GetTime(null, "StartDelay", TimeSpan.Zero);

							// The quick order can only be rebuilt when the executor config is
							// XML-backed. Otherwise the executor keeps only its StartDelay.
							if (execConfig is XmlConfig xml)
							{
								var quickOrderConfig = execConfig.BuildConfigForKey("QuickOrderNode", true);
								if (quickOrderConfig is XmlConfig quickOrderConfigXml)
								{
									var serializer =
										new QuickOrderNodeSerialization(xml.XmlDocument);
									var node =
										serializer.Deserialize(quickOrderConfigXml.BaseNode);

									if (node == null)
									{
										Log.Error("BI Auto Executor - Error in QuickOrderNodeSerialization Deserialize, null result, for: {0}", quickOrderConfigXml.BaseNode);
									}
									else
									{
										// An item with no Name of its own takes the quick order's
										// Name, if the quick order has one.
										if (node.Name != null && string.IsNullOrEmpty(pair.Name))
											pair.Name = node.Name;
									}

									// The strategy name derived from the quick order is copied
									// onto the filter, so the filter and the executor refer to the
									// same strategy.
									filter.BiOrderStrategy = GetStrategyName(node.UiStrategy, true);
									pair.Filter = filter;

									exec.QuickOrder = node;
								}
							}

							pair.Executor =
								exec;
						}
						else
						{
							Log.Error("Unknown Bi/AutoExec/Item/Executor type: '{0}'", execType);
						}

						pairs.Add(pair);
					}
					catch (Exception ex)
					{
						// An exception anywhere in one item is logged and that item is left out of
						// the list.
						Log.Exception("Could not read Bi/AutoExec/Item: ", ex, config);
					}
				}

				return pairs;
			}

			// Unlike the import pattern setter, this one replaces the whole list: null removes the
			// key, and otherwise the items are cleared and every pair is written again.
			set
			{
				if (value == null)
				{
					_config.RemoveKey("//Configuration/Bi/AutoExec/Items");
					return;
				}

				_config.ClearKey("//Configuration/Bi/AutoExec/Items");

				foreach (var pair in value)
				{
					var config =
						_config.BuildConfigForKey("//Configuration/Bi/AutoExec/Items/Item",
									true, true, false);

					// An empty Name is not written and reads back as null.
					if (!string.IsNullOrEmpty(pair.Name))
						config.SetString(null, "Name", pair.Name);

					if (pair.Filter != null)
					{
						var filterConfig =
							config.BuildConfigForKey("Filter", true, false);

						if (pair.Filter is PriceAndCashQryOrderFilter filter)
						{
							filterConfig.SetString(null, "type", "PriceAndCashQryOrderFilter");

							// Boolean flags are written only when true, since the getter reads a
							// missing flag as false.
							if (filter.MustHavePx)
								filterConfig.SetBool(null, "MustHavePx", true);

							if (filter.MustHaveNoPx)
								filterConfig.SetBool(null, "MustHaveNoPx", true);

							if (filter.MustHaveNoTag)
								filterConfig.SetBool(null, "MustHaveNoTag", true);

							if (filter.MustHaveStrategyMatch)
								filterConfig.SetBool(null, "MustHaveStrategyMatch", true);

							if (filter.PxAboveMarket)
								filterConfig.SetBool(null, "PxAboveMarket", true);

							if (filter.PxBelowMarket)
								filterConfig.SetBool(null, "PxBelowMarket", true);

							if (filter.BeforeOpenAuction)
								filterConfig.SetBool(null, "BeforeOpenAuction", true);

							// NaN bounds are skipped so that they read back as NaN through the
							// getter's default.
							if (!double.IsNaN(filter.MinCashQty))
								filterConfig.SetDouble(null, "MinCashQty", filter.MinCashQty);

							if (!double.IsNaN(filter.MaxCashQty))
								filterConfig.SetDouble(null, "MaxCashQty", filter.MaxCashQty);

							if (filter.BeforeSafeEndTime != TimeSpan.MinValue)
								filterConfig.SetTime(null, "BeforeSafeEndTime", filter.BeforeSafeEndTime);

							if (filter.AfterSafeEndTime != TimeSpan.MinValue)
								filterConfig.SetTime(null, "AfterSafeEndTime", filter.AfterSafeEndTime);
						}
						else
						{
							// For a filter of another type, the Filter element is still created
							// but gets no type, so the getter logs it as unknown type ''.
							Log.Error("Can't wrute Bi/AutoExec/Item/Filter of type: " + pair.Filter.GetType().FullName);
						}
					}

					if (pair.Executor != null)
					{
						var execConfig =
							config.BuildConfigForKey("Executor", true, false);

						// An executor of another type also gets an Executor element with no type,
						// without a log here. The getter then reports it as unknown type ''.
						if (pair.Executor is VoBiOrderExecutor exec)
						{
							execConfig.SetString(null, "type", "VoBiOrderExecutor");
							execConfig.SetTime(null, "StartDelay", exec.StartDelay);

							if (execConfig is XmlConfig xml)
							{
								// The serializer is created with the executor config's own
								// XmlDocument, so the node it returns belongs to that document and
								// can be appended directly.
								var node =
									new QuickOrderNodeSerialization(xml.XmlDocument);
								var newNode =
									node.Serialize(exec.QuickOrder);
								// If serializing the quick order returns null, nothing is
								// appended, and the getter finds no quick order for this item.
								if (newNode != null)
								{
									xml.BaseNode.AppendChild(newNode);
								}
							}
						}
					}
				}
			}
		}




		#endregion        // Orders
		#endregion        // Orders/Quick Order

		#region Orders/Fields/Import/Fields

		public OrderType ImportOrderType
		{
			// Defaults to OrderType.Directional when no order type is stored.
			get => _config.GetEnum<OrderType>("//Configuration/Import/OrderType", OrderType.Directional);
			set => _config.SetEnum<OrderType>("//Configuration/Import/OrderType", value);
		}

		/// <summary>
		/// Default window size is 20.
		/// </summary>
		public int ImportSendSlidingWindowSize
		{
			get => _config.GetInt("//Configuration/Import/SendSlidingWindowSize", 20);
			set => _config.SetInt("//Configuration/Import/SendSlidingWindowSize", value);
		}
		/// <summary>
		/// The key name ImportSendInitialSendSize differs from the pattern used for the window size
		/// key. Defaults to 4.
		/// </summary>
		public int ImportSendInitialSendSize
		{
			get => _config.GetInt("//Configuration/Import/ImportSendInitialSendSize", 4);
			set => _config.SetInt("//Configuration/Import/ImportSendInitialSendSize", value);
		}

		/// <summary>
		/// Defaults to 1 when the key is absent.
		/// </summary>
		public int ImportSendSlidingVeCount
		{
			get
			{
				int defaultVal =
					1;
				return
					_config.GetInt("//Configuration/Import/ImportSendSlidingVeCount", defaultVal);
			}
			set => _config.SetInt("//Configuration/Import/ImportSendSlidingVeCount", value);
		}

		#region Direcitonal

		/// <summary>
		/// Symbol, BuySell and Qty default to true, and the remaining import column toggles default
		/// to false.
		/// </summary>
		public bool ImportSymbol
		{
			get => _config.GetBool("//Configuration/Import/Columns/Symbol", true);
			set => _config.SetBool("//Configuration/Import/Columns/Symbol", value);
		}

		public bool ImportHedgeSymbol
		{
			get => _config.GetBool("//Configuration/Import/Columns/HedgeSymbol", false);
			set => _config.SetBool("//Configuration/Import/Columns/HedgeSymbol", value);
		}

		#endregion        // Directional
		#region Spread And Multileg

		public bool ImportSymbol2
		{
			get => _config.GetBool("//Configuration/Import/Columns/Symbol2", false);
			set => _config.SetBool("//Configuration/Import/Columns/Symbol2", value);
		}

		public bool ImportCoefficient
		{
			get => _config.GetBool("//Configuration/Import/Columns/Coefficient", false);
			set => _config.SetBool("//Configuration/Import/Columns/Coefficient", value);
		}

		public bool ImportCoefficient2
		{
			get => _config.GetBool("//Configuration/Import/Columns/Coefficient2", false);
			set => _config.SetBool("//Configuration/Import/Columns/Coefficient2", value);
		}

		#endregion        // Spread And Multileg

		#region BuySell

		public bool ImportBuySell
		{
			get => _config.GetBool("//Configuration/Import/Columns/BuySell", true);
			set => _config.SetBool("//Configuration/Import/Columns/BuySell", value);
		}

		public bool ImportQty
		{
			get => _config.GetBool("//Configuration/Import/Columns/Qty", true);
			set => _config.SetBool("//Configuration/Import/Columns/Qty", value);
		}

		public bool ImportQty2
		{
			get => _config.GetBool("//Configuration/Import/Columns/Qty2", false);
			set => _config.SetBool("//Configuration/Import/Columns/Qty2", value);
		}

		#endregion        // BuySell

		#region IndividualPriceDepth

		public bool ImportBookDepth
		{
			get => _config.GetBool("//Configuration/Import/Columns/BookDepth", false);
			set => _config.SetBool("//Configuration/Import/Columns/BookDepth", value);
		}

		public bool ImportChangeInterval
		{
			get => _config.GetBool("//Configuration/Import/Columns/ChangeInterval", false);
			set => _config.SetBool("//Configuration/Import/Columns/ChangeInterval", value);
		}

		public bool ImportRevertTol
		{
			get => _config.GetBool("//Configuration/Import/Columns/RevertTol", false);
			set => _config.SetBool("//Configuration/Import/Columns/RevertTol", value);
		}

		public bool ImportFinancialLim
		{
			get => _config.GetBool("//Configuration/Import/Columns/FinancialLim", false);
			set => _config.SetBool("//Configuration/Import/Columns/FinancialLim", value);
		}

		public bool ImportPriceLimit
		{
			get => _config.GetBool("//Configuration/Import/Columns/PriceLimit", false);
			set => _config.SetBool("//Configuration/Import/Columns/PriceLimit", value);
		}

		public bool ImportInvPriceLimit
		{
			get => _config.GetBool("//Configuration/Import/Columns/InvPriceLimit", false);
			set => _config.SetBool("//Configuration/Import/Columns/InvPriceLimit", value);
		}

		#endregion        // IndividualPriceDepth

		#region TCAParams

		/// <summary>
		/// The TCA toggles keep an Import prefix inside their key names, unlike the other column
		/// keys.
		/// </summary>
		public bool ImportMinVolumeParticipation
		{
			get => _config.GetBool("//Configuration/Import/Columns/ImportMinVolumeParticipation", false);
			set => _config.SetBool("//Configuration/Import/Columns/ImportMinVolumeParticipation", value);
		}

		public bool ImportMaxVolumeParticipation
		{
			get => _config.GetBool("//Configuration/Import/Columns/ImportMaxVolumeParticipation", false);
			set => _config.SetBool("//Configuration/Import/Columns/ImportMaxVolumeParticipation", value);
		}

		public bool ImportReductionSendPx
		{
			get => _config.GetBool("//Configuration/Import/Columns/ImportReductionSendPx", false);
			set => _config.SetBool("//Configuration/Import/Columns/ImportReductionSendPx", value);
		}

		public bool ImportCrossMethod
		{
			get => _config.GetBool("//Configuration/Import/Columns/ImportCrossMethod", false);
			set => _config.SetBool("//Configuration/Import/Columns/ImportCrossMethod", value);
		}

		#endregion        // TCAParams

		#endregion        // Fields

		#endregion        // Orders

	}
}
