/*
 * Helpers for the trading UI. They translate a UI strategy choice into the engine's
 * StrategyAlgorithm and classify SymbolType values, either given directly or read from a combo
 * box. They also convert control-relative points to form or screen coordinates, pin times to
 * today's date, move a form back onto a screen, and turn several enums into display text. Every
 * ComboBox overload goes through GetType, so an empty selection is treated as SymbolType.Unknown.
 * Most name lookups fall back to the enum member's name for values they do not list, and
 * GetVoStatusFromName reverses GetVoStatusName by scanning every status.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

using StockInfo = IxnoZa.Structures.StockInfo;
using Exchange = IxnoZa.Structures.Exchange;
using static LorraLin.Interface.Core.UiStrategy;

namespace LorraLin.Interface.Core
{
	internal static partial class Utils
	{
		/// <summary>
		/// Several UI strategies collapse onto one algorithm, so the mapping cannot be reversed.
		/// Both MarketOnReserved and MarketOnClose yield MarketOnClose, and thirteen spread
		/// variants all yield SpreadMaker. Values without a case go through the default branch.
		/// </summary>
		internal static StrategyAlgorithm FromUiStrategy(UiStrategy strategy)
		{
			switch (strategy)
			{
			case None:
				return StrategyAlgorithm.None;

			case Vwap:
				return StrategyAlgorithm.VWAP;

			case Twap:
				return StrategyAlgorithm.TWAP;

			case Vwap2:
				return StrategyAlgorithm.TradeVwapFixed;

			case Twap2:
				return StrategyAlgorithm.TradeTwapFixed;

			case VwapDynamic:
				return StrategyAlgorithm.VwapDynamic;

			case VolumePartic:
				return StrategyAlgorithm.VolumePartic;

			case ParticipateOption:
				return StrategyAlgorithm.ParticipateOption;

			case BestPrice:
				return StrategyAlgorithm.BestPrice;

			case BestOffer:
				return StrategyAlgorithm.BestOffer;

			case TwapBestOffer:
				return StrategyAlgorithm.IniciarNegociacaoPontaOposta;

			case Sniper:
				return StrategyAlgorithm.Sniper;

			case BestOfferSniper:
				return StrategyAlgorithm.SniperBestOffer;

			case OnSchedule:
				return StrategyAlgorithm.OnSchedule;

			case StopLossStartGain:
				return StrategyAlgorithm.StopLoss;

			case IntradayAvg:
				return StrategyAlgorithm.PrecoMedioIntraday;

			case CashCarryIndex:
				return StrategyAlgorithm.CashCarry;

			case CashCarryTwap:
				return StrategyAlgorithm.TrackTwapTob;

			case PortfolioUpdateCashCarry:
				return StrategyAlgorithm.TrackTwapPortfolio;

			case CashCarryOnClose:
				return StrategyAlgorithm.CashCarryOnClose;
                
            // MarketOnReserved shares its algorithm with MarketOnClose, so the result alone cannot
            // tell the two apart.
            case MarketOnReserved:
                return StrategyAlgorithm.MarketOnClose;
            case MarketOnClose:
				return StrategyAlgorithm.MarketOnClose;

			case MarketOnOpen:
				return StrategyAlgorithm.MarketOnOpen;

			case MarketMakerFuture:
				return StrategyAlgorithm.MktMkrFutureDI;

			case DirectOrder:
				return StrategyAlgorithm.DirectOrder;

			case InvisibleOrder:
				return StrategyAlgorithm.InvisibleOrder;

			case SymbolIndexer:
				return StrategyAlgorithm.NewSymbolIndexer;

			case SniperSymbolIndexer:
				return StrategyAlgorithm.NewSniperSymbolIndexer;

			case Iceberg:
				return StrategyAlgorithm.Iceberg;

			case Oco:
				return StrategyAlgorithm.OCO;

			case MarketMakerTrade:
				return StrategyAlgorithm.MarketMaker;

			case LinearGradient:
				return StrategyAlgorithm.LinearGradientMM;

			case MarketMakerBidAsk:
				return StrategyAlgorithm.BidAskMockMmAltaFrequencia;

			case MultiSniper:
				return StrategyAlgorithm.MultipleSniper;

			case DirectOtd:
				return StrategyAlgorithm.DirectOtd;

			case DirectOtd2:
				return StrategyAlgorithm.DirectOtd2;

			case Shortfall:
				return StrategyAlgorithm.ShortfallStrategy;

			case DirectOrderCross:
				return StrategyAlgorithm.DirectOrder2;

			case SniperCrossOTD:
				return StrategyAlgorithm.SniperCrossOTD;

			case RejectStrategy:
				return StrategyAlgorithm.RejectStrategy;

			case PortfolioUpdate:
				return StrategyAlgorithm.PortfolioUpdate;

			case SwingTrade:
				return StrategyAlgorithm.SwingTrade;
                
            case MarketOnReservedParticipate:
                return StrategyAlgorithm.VolumeParticipationMarketOnClosePrevolCalc;

            // These thirteen spread and rollover variants share SpreadMaker. Any difference
            // between them has to be carried somewhere other than the algorithm value.
            case SpreadWeightedDifference:
            case SpreadBuyVol:
            case SpreadSellVol:
            case SpreadBuyFutureVol:
            case SpreadSellFutureVol:
            case SpreadSkew:
            case SpreadStiffBuyVol:
            case SpreadStiffSellVol:
            case ArbitrageRollover:
			case SpreadRateDifference:
			case SpreadTaxRatio:
			case SpreadTaxDifference:
			case SpreadWeightedDifferenceFuture:
				return StrategyAlgorithm.SpreadMaker;

			case SpreadMakerCross:
				return StrategyAlgorithm.SpreadCross;

			case SpreadStiff:
				return StrategyAlgorithm.FixedSpread;

			case TwapMultileg:
				return StrategyAlgorithm.TWAPMultileg;

			case MultiLegCross:
				return StrategyAlgorithm.MultiLegCross;

			case CashCarryBasket:
				return StrategyAlgorithm.CashCarryBasket;

			case TwapMultilegCross:
				return StrategyAlgorithm.TWAPMultilegCross;

			case SpreadMultiLegStiff:
				return StrategyAlgorithm.MultilegFixedSpread;

			case SwaptionsDI:
				return StrategyAlgorithm.SwaptionsDI;
                
            case ExpDI1MultiLeg:
                return StrategyAlgorithm.ExpDI1MultiLeg;

			// The pure-multileg test runs before the spread-or-multileg test, so a value that
			// passes both gets CashCarryBasket. A value that passes neither becomes None instead
			// of throwing, which means a new UiStrategy without a case maps to None silently.
			default:
				if (IsPureMultileg(strategy))
				{
					return StrategyAlgorithm.CashCarryBasket;
				}

				if (IsSpreadOrMultileg(strategy))
				{
					return StrategyAlgorithm.SpreadMaker;
				}

				return StrategyAlgorithm.None;
			}
		}

		/// <summary>
		/// No selection gives Unknown. Otherwise the selected item is cast to
		/// DataItem&lt;SymbolType&gt;, so the combo box must be filled with such items or the cast
		/// throws InvalidCastException.
		/// </summary>
		public static SymbolType GetType(ComboBox cmbSymbolType)
		{
			if (cmbSymbolType.SelectedItem == null)
			{
				return SymbolType.Unknown;
			}

			return ((DataItem<SymbolType>)cmbSymbolType.SelectedItem).Value;
		}

		/// <summary>
		/// Returns Exchange.Unknown when DataManager has no StockInfo for the symbol.
		/// </summary>
		public static Exchange GetExchange(string symbol)
		{
			StockInfo info = DataManager.GetInfo(symbol);

			if (info != null)
			{
				return info.Exchange;
			}

			return Exchange.Unknown;
		}

		/// <summary>
		/// BmfOther counts as a stock here as well as BvspStock, so it is true for both IsStock and
		/// IsBmf.
		/// </summary>
		public static bool IsStock(SymbolType type)
		{
			return type == SymbolType.BvspStock || type == SymbolType.BmfOther;
		}

		public static bool IsOption(SymbolType type)
		{
			return type == SymbolType.BvspOption || type == SymbolType.BmfOption;
		}

		/// <summary>
		/// True for every type except BvspOption and BmfOption. BmfFOption therefore counts as not
		/// an option here and has its own test, IsFOption.
		/// </summary>
		public static bool IsNotOption(SymbolType type)
		{
			return !IsOption(type) || type == SymbolType.Unknown;
		}

		public static bool IsFOption(SymbolType type)
		{
			return type == SymbolType.BmfFOption;
		}

		public static bool IsFuture(SymbolType type)
		{
			// Index futures count as futures along with plain BmfFut.
			return type == SymbolType.BmfFut || type == SymbolType.BmfIndexFut;
		}

		/// <summary>
		/// Unknown belongs to neither exchange: it is false both here and in IsBmf.
		/// </summary>
		public static bool IsBvsp(SymbolType type)
		{
			if (type == SymbolType.BvspStock || type == SymbolType.BvspOption || type == SymbolType.BvspIndex)
			{
				return true;
			}

			return false;
		}

        public static bool IsBmf(SymbolType type)
        {
            if (type == SymbolType.BmfFut 
                || type == SymbolType.BmfOption 
                || type == SymbolType.BmfFOption 
                || type == SymbolType.BmfOther
                || type == SymbolType.BmfIndexFut)
            {
                return true;
            }

            return false;
        }

		public static bool IsStock(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsStock(type);
		}

		public static bool IsOption(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsOption(type);
		}

		public static bool IsFOption(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsFOption(type);
		}

		/// <summary>
		/// Only BmfIndexFut counts. BvspIndex does not, even though IsBvsp accepts it.
		/// </summary>
		public static bool IsIndex(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return type == SymbolType.BmfIndexFut;
		}

		public static bool IsFuture(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsFuture(type);
		}

		public static SymbolType? GetSymbolType(string symbol)
		{
			return DataManager.GetSymbolType(symbol);
		}

		/// <summary>
		/// A null type gives false. Futures, index futures and all three option kinds give true.
		/// Stocks, indexes, BmfOther and Unknown give false.
		/// </summary>
		public static bool IsWorkDaysDependant(SymbolType? type)
		{
			if (!type.HasValue)
			{
				return false;
			}

			switch (type.Value)
			{
			case SymbolType.BmfIndexFut:
			case SymbolType.BmfFut:
			case SymbolType.BvspOption:
			case SymbolType.BmfOption:
			case SymbolType.BmfFOption:
				return true;

			default:
				return false;
			}
		}

		public static bool IsBvsp(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsBvsp(type);
		}

		public static bool IsBmf(ComboBox cmbSymbolType)
		{
			SymbolType type = GetType(cmbSymbolType);

			return IsBmf(type);
		}

		/// <summary>
		/// Walks up the parent chain, adding each control's Left and Top, until it reaches the
		/// control that has no parent. The point is then in that top-level control's client
		/// coordinates and PointToScreen converts it. Example: a point (0,0) in a button at (10,20)
		/// inside a panel at (5,5) on a form becomes form point (15,25) before the screen
		/// conversion.
		/// </summary>
		internal static Point GetScreenCoordinates(Control refControl, int x, int y)
		{
			while (refControl != null && refControl.Parent != null)
			{
				x += refControl.Left;
				y += refControl.Top;
				refControl = refControl.Parent;
			}

			return refControl.PointToScreen(new Point(x, y));
		}

		internal static Point GetScreenCoordinates(Control refControl, Point coords)
		{
			return GetScreenCoordinates(refControl, coords.X, coords.Y);
		}

		/// <summary>
		/// Same parent walk as GetScreenCoordinates, but it stops at the top-level control's client
		/// coordinates and does no screen conversion.
		/// </summary>
		internal static Point GetFormCoordinates(Control refControl, int x, int y)
		{
			while (refControl != null && refControl.Parent != null)
			{
				x += refControl.Left;
				y += refControl.Top;
				refControl = refControl.Parent;
			}

			return new Point(x, y);
		}

		internal static Point GetFormCoordinates(Control refControl, Point coords)
		{
			return GetFormCoordinates(refControl, coords.X, coords.Y);
		}

		/// <summary>
		/// Opens the menu just below the control's bottom-left corner, because (0, Height) is given
		/// in the control's own client coordinates.
		/// </summary>
		internal static void ShowContextMenu(Control referenceControl, ContextMenuStrip menuStrip)
		{
			ShowContextMenu(referenceControl, 0, referenceControl.Height, menuStrip);
		}

		/// <summary>
		/// ContextMenuStrip.Show(Point) expects screen coordinates, so the control-relative point
		/// is converted first.
		/// </summary>
		internal static void ShowContextMenu(Control referenceControl, int x, int y, ContextMenuStrip menuStrip)
		{
			Point coords = new Point(x, y);

			coords = referenceControl.PointToScreen(coords);

			ShowContextMenu(coords, menuStrip);
		}

		internal static void ShowContextMenu(Point position, ContextMenuStrip menuStrip)
		{
			menuStrip.Show(position);
		}

		/// <summary>
		/// Enum.Parse is case-sensitive here. It throws ArgumentException for a name that is not in
		/// T, and it also accepts numeric strings.
		/// </summary>
		internal static T FindEnumValue<T>(String value)
		{
			return (T)Enum.Parse(typeof(T), value);
		}

		/// <summary>
		/// "Participate" is accepted as an alias for VolumePartic. Any other text must match a
		/// UiStrategy member name exactly or FindEnumValue throws.
		/// </summary>
		internal static UiStrategy ParseUiStrategy(string value)
		{
			if (value == "Participate")
			{
				return VolumePartic;
			}

			return FindEnumValue<UiStrategy>(value);
		}

		/// <summary>
		/// A value outside the picker's allowed range keeps its time of day but takes today's date.
		/// Example: DateTime.MinValue plus 09:30 is below the picker minimum of 1753, so it becomes
		/// today at 09:30. Values inside the range are returned unchanged.
		/// </summary>
		internal static DateTime FixDateRangeForDateTimePicker(DateTime value)
		{
			if (value < DateTimePicker.MinimumDateTime || value > DateTimePicker.MaximumDateTime)
			{
				DateTime now = DateTime.Now;

				value = new DateTime(now.Year, now.Month, now.Day, value.Hour, value.Minute, value.Second, value.Millisecond);
			}

			return value;
		}

		/// <summary>
		/// Reads the control's inner edit box through reflection, trying "upDownEdit" first and
		/// then "txtView". The result is null if neither field is found or if the value is not a
		/// TextBox.
		/// </summary>
		internal static TextBox GetNumericUpDownTextBox(NumericUpDown nud)
		{
			// Mono's up-down control names its text box txtView.
			TextBox textbox = (GetPrivateFieldValue(nud, "upDownEdit") ?? GetPrivateFieldValue(nud, "txtView")) as TextBox;

			return textbox;
		}

		/// <summary>
		/// Searches only the non-public instance fields that Type.GetFields returns for the runtime
		/// type. Private fields declared on base classes are not part of that result. Null is
		/// returned both when the field is absent and when its value is null.
		/// </summary>
		internal static object GetPrivateFieldValue(object obj, string fieldName)
		{
			Type t = obj.GetType();

			FieldInfo[] fields = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

			if (fields != null)
			{
				foreach (var field in fields)
				{
					if (field.Name == fieldName)
					{
						return field.GetValue(obj);
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// The date comes from DateTime.Now, so the result has local Kind. Out-of-range components,
		/// such as hours = 24, make the DateTime constructor throw ArgumentOutOfRangeException.
		/// </summary>
		internal static DateTime CreateTodayDateTime(int hours, int minutes, int seconds, int milliseconds)
		{
			DateTime now = DateTime.Now;

			return new DateTime(now.Year, now.Month, now.Day, hours, minutes, seconds, milliseconds);
		}

		internal static DateTime CreateTodayDateTime(int hours, int minutes, int seconds)
		{
			return CreateTodayDateTime(hours, minutes, seconds, 0);
		}

		internal static DateTime CreateTodayDateTime(DateTime dateTime)
		{
			return CreateTodayDateTime(dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
		}

		/// <summary>
		/// The Days part of the TimeSpan is dropped. Example: 1.02:00:00 becomes today at 02:00.
		/// </summary>
		internal static DateTime CreateTodayDateTime(TimeSpan time)
		{
			return CreateTodayDateTime(time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
		}

		/// <summary>
		/// Returns false without moving the form as soon as any screen's working area fully
		/// contains it. Otherwise it clamps the form into each screen's working area in turn and
		/// keeps the clamped position that needs the smallest move. When the form is taller or
		/// wider than a working area, the top or left edge wins the clamp. Returns true only when
		/// it actually moves the form.
		/// </summary>
		public static bool CorrectWindowPosition(Form frm)
		{
			int newLeft = frm.Left;
			int newTop = frm.Top;

			double minimumDistance = Double.MaxValue;

			var allScreens = Screen.AllScreens;
			foreach (Screen screen in allScreens)
			{
				var frmRect = new Rectangle(frm.Left, frm.Top, frm.Width, frm.Height);
				
				if (screen.WorkingArea.Contains(frmRect))
				{
					return false;
				}
				
				int tryTop;
				int tryLeft;

				// Example: with a working area spanning 0 to 1040 vertically, a 300-high form at
				// Top 900 has Bottom 1200 > 1040, so tryTop becomes 740.
				if (frm.Top < screen.WorkingArea.Top)
				{
					tryTop = screen.WorkingArea.Top;
				}
				else if (frm.Bottom > screen.WorkingArea.Bottom)
				{
					tryTop = screen.WorkingArea.Bottom - frm.Height;
				}
				else
				{
					tryTop = frm.Top;
				}

				if (frm.Left < screen.WorkingArea.Left)
				{
					tryLeft = screen.WorkingArea.Left;
				}
				else if (frm.Right > screen.WorkingArea.Right)
				{
					tryLeft = screen.WorkingArea.Right - frm.Width;
				}
				else
				{
					tryLeft = frm.Left;
				}

				// Squared distance is enough for comparing screens, so no square root is taken.
				// Because the comparison is strict, a tie keeps the screen found earlier.
				double distance = Square(frm.Left - tryLeft) + Square(frm.Top - tryTop);

				if (distance < minimumDistance)
				{
					newLeft = tryLeft;
					newTop = tryTop;

					minimumDistance = distance;
				}
			}

			// When the best clamped position equals the current one, nothing is logged or changed
			// and the method returns false.
			if (frm.Top != newTop || frm.Left != newLeft)
			{
				Log.Info("Window '{0}' / {1} position corrected (Top, Left): {2},{3} > {4},{5}", frm.Text, frm.Name, frm.Top, frm.Left, newTop, newLeft);

				frm.Top = newTop;
				frm.Left = newLeft;

				return true;
			}

			return false;
		}

		private static double Square(double a)
		{
			return a * a;
		}

		/// <summary>
		/// Mixes localized resource strings with fixed labels. Modules without a case show their
		/// enum member name.
		/// </summary>
		public static string GetModuleName(SystemModule systemModule)
		{
			switch (systemModule)
			{
			case SystemModule.BolsaIs:
				return "IS";

			case SystemModule.Interface:
				return Resources.Interface;

			case SystemModule.RobotBvsp:
				return Resources.Robot + " BVSP";

			case SystemModule.BmfRobot:
				return Resources.Robot + " BM&F";

			case SystemModule.ModuleAuthorizer:
				return Resources.ModuleAuthorizer;

			case SystemModule.DsaClient:
				return Resources.DsaClient;

			case SystemModule.FeederBvsp:
				return "Feeder BVSP";

			case SystemModule.FeederBmf:
				return "Feeder BM&F";

			case SystemModule.FixBvsp:
				return "ProxyDiff (BVSP)";

			case SystemModule.FixBmf:
				return "BELL (BM&F)";

			case SystemModule.Oms:
				return "OMS";

			default:
				return systemModule.ToString();
			}
		}

		/// <summary>
		/// Drops the exchange suffix only for the robot and feeder modules. Every other module,
		/// including FixBvsp and FixBmf, keeps the text from GetModuleName.
		/// </summary>
		public static string GetModuleNameWithoutExchange(SystemModule systemModule)
		{
			switch (systemModule)
			{
			case SystemModule.RobotBvsp:
			case SystemModule.BmfRobot:
				return Resources.Robot;

			case SystemModule.FeederBvsp:
			case SystemModule.FeederBmf:
				return "Feeder";

			default:
				return GetModuleName(systemModule);
			}
		}

		/// <summary>
		/// Overload for the IxnoZa.Structures Exchange enum; the next overload handles
		/// LorraLin.Fix.Exchange. In both, the unassigned value shows as an empty string.
		/// </summary>
		public static string GetExchangeName(Exchange exchange)
		{
			switch (exchange)
			{
			case Exchange.Bmf:
				return "BM&F";

			case Exchange.Bovespa:
				return "Bovespa";

			case Exchange.Unknown:
				return "";
					
			default:
				return exchange.ToString();
			}
		}

		public static string GetExchangeName(LorraLin.Fix.Exchange exchange)
		{
			switch (exchange)
			{
			case LorraLin.Fix.Exchange.Bmf:
				return "BM&F";

			case LorraLin.Fix.Exchange.Bovespa:
				return "Bovespa";

			case LorraLin.Fix.Exchange.NotAssigned:
				return "";

			default:
				return exchange.ToString();
			}
		}

		/// <summary>
		/// Gives four-letter codes for the two known exchanges, an empty string for Unknown, and
		/// the enum name for anything else.
		/// </summary>
		public static string GetExchangeCode(Exchange exchange)
		{
			switch (exchange)
			{
			case Exchange.Bmf:
				return "XBMF";

			case Exchange.Bovespa:
				return "XBSP";

			case Exchange.Unknown:
				return "";

			default:
				return exchange.ToString();
			}
		}

		/// <summary>
		/// Only Dol gets a spelled-out name; every other commodity shows its enum member name.
		/// </summary>
		public static string GetCommodityName(Commodity commodity)
		{
			if (commodity == Commodity.Dol)
			{
				return "Dolar";
			}

			return commodity.ToString();
		}

		/// <summary>
		/// Doubles every '&amp;' so that WinForms controls show a literal ampersand instead of
		/// treating it as a mnemonic prefix. Example: "BM&amp;F" becomes "BM&amp;&amp;F". The
		/// Contains check only skips Replace when there is nothing to replace.
		/// </summary>
		internal static string ToControlText(this string a)
		{
			if (a.Contains("&"))
			{
				a = a.Replace("&", "&&");
			}

			return a;
		}

		/// <summary>
		/// Reverses ToControlText: each "&amp;&amp;" becomes "&amp;" and a lone '&amp;' is dropped.
		/// Trace for "a&amp;&amp;b&amp;c": "a" is copied, the doubled pair gives "&amp;", "b" is
		/// copied, the lone '&amp;' is skipped, and "c" is copied, giving "a&amp;bc". A string with
		/// no '&amp;' is returned as is, without building a new string.
		/// </summary>
		internal static string FromControlText(this string a)
		{
			int index = a.IndexOf('&');

			if (index == -1)
			{
				return a;
			}

			StringBuilder builder = new StringBuilder(a.Length);

			int start = 0;
			do
			{
				builder.Append(a, start, index - start);
				
				// The length check stops a trailing '&' from reading past the end of the string;
				// such a trailing '&' is simply dropped.
				if ((a.Length > index + 1) && (a[index + 1] == '&'))
				{
					builder.Append('&');

					start = index + 2;
				}
				else
				{
					start = index + 1;	
				}

				index = a.IndexOf('&', start);
			}
			while (index != -1);

			// Copies whatever follows the last '&', which may be nothing.
			builder.Append(a, start, a.Length - start);

			return builder.ToString();
		}

		/// <summary>
		/// Uses fixed Portuguese labels for the listed segments and the enum member name for any
		/// other.
		/// </summary>
		public static string GetMarketSegmentName(MarketSegmentEF segment)
		{
			switch (segment)
			{
			case MarketSegmentEF.Vista:
				return "Vista";

			case MarketSegmentEF.Opcoes:
				return "Opções";

			case MarketSegmentEF.OpcoesFut:
				return "Opção de Fut.";

			case MarketSegmentEF.Fracionario:
				return "Fracionário";

			case MarketSegmentEF.Futuro:
				return "Futuro";

			default:
				return segment.ToString();
			}
		}

		/// <summary>
		/// Reverse lookup that scans every VirtualOrderStatus, compares each display name to the
		/// given text with ordinal equality, and returns the first match. A status whose name
		/// equals the Unknown text is skipped, so Unknown cannot be parsed back. The match depends
		/// on the resource strings currently loaded. Throws ArgumentException when nothing matches.
		/// </summary>
		public static VirtualOrderStatus GetVoStatusFromName(string name)
		{
			var statuses = from s in Enum.GetValues(typeof(VirtualOrderStatus)).Cast<VirtualOrderStatus>() select s;

			foreach (var status in statuses)
			{
				string statusName = GetVoStatusName(status);

				if (statusName == null || statusName == Resources.VoStatusUnknown)
				{
					continue;
				}

				if (statusName.Equals(name))
				{
					return status;
				}
			}
			
			throw new ArgumentException("The name '" + name + "' does not match any status.");
		}

		/// <summary>
		/// Statuses without a case return their enum member name. GetVoStatusFromName can therefore
		/// still match them back from that text.
		/// </summary>
		public static string GetVoStatusName(VirtualOrderStatus status)
		{
			switch (status)
			{
			case VirtualOrderStatus.Ok:
				return Resources.VoStatusOk10;
			
			case VirtualOrderStatus.OKUnLock:
				return Resources.VoStatusOKUnLock;
			
			case VirtualOrderStatus.OnHold:
				return Resources.VoStatusOnHold10;
					
			case VirtualOrderStatus.OKLock:
				return Resources.VoStatusOnholLocked;
					
			case VirtualOrderStatus.OnUnlock:
				return Resources.VoStatusOnHoldUnLock;
					
			case VirtualOrderStatus.OnAuth:
				return Resources.VoStatusOnHoldAuth;
					
			case VirtualOrderStatus.Error:
				return Resources.VoStatusError10;
					
			case VirtualOrderStatus.Completed:
				return Resources.VoStatusCompleted10;
					
			case VirtualOrderStatus.Cancelled:
				return Resources.VoStatusCancelled10;
					
			case VirtualOrderStatus.Finished:
				return Resources.VoStatusFinished10;

			case VirtualOrderStatus.PendingCancel:
				return Resources.VoStatusPendingCancel10;

			case VirtualOrderStatus.PendingHold:
				return Resources.VoStatusPendingOnHold10;

			case VirtualOrderStatus.PendingNew:
				return Resources.VoStatusPendingNew10;

			case VirtualOrderStatus.PendingReplace:
				return Resources.VoStatusPendingReplace10;

			case VirtualOrderStatus.Rejected:
				return Resources.VoStatusRejected10;

			case VirtualOrderStatus.Replaced:
				return Resources.VoStatusReplaced10;
			
			case VirtualOrderStatus.Ahead:
				return Resources.VoStatusAhead10;

			case VirtualOrderStatus.DsaRejection:
				return Resources.VoStatusDsaRejection10;

			case VirtualOrderStatus.Unknown:
				return Resources.VoStatusUnknown;

			default:
				return status.ToString();
			}
		}

		/// <summary>
		/// Statuses without a case show their enum member name.
		/// </summary>
		public static string GetRoStatusName(RealOrderStatus status)
		{
			switch (status)
			{
			case RealOrderStatus.Suspended:
				return Resources.OrdStatusSuspended;
				
			case RealOrderStatus.Canceled:
				return Resources.OrdStatusCanceled;
				
			case RealOrderStatus.Filled:
				return Resources.OrdStatusFilled;
				
			case RealOrderStatus.Created:
				return Resources.OrdStatusCreated;
				
			case RealOrderStatus.New:
				return Resources.OrdStatusNew;
				
			case RealOrderStatus.PartFilled:
				return Resources.OrdStatusPartFilled;
				
			case RealOrderStatus.Rejected:
				return Resources.OrdStatusRejected;
				
			case RealOrderStatus.Replaced:
				return Resources.OrdStatusReplaced;
				
			case RealOrderStatus.PendingCancel:
				return Resources.OrdStatusPendingCancel;
				
			case RealOrderStatus.PendingNew:
				return Resources.OrdStatusPendingNew;
				
			case RealOrderStatus.PendingReplace:
				return Resources.OrdStatusPendingReplace;

			case RealOrderStatus.CancelRequestRejected:
				return Resources.OrdStatusCancelRequestReject;
				
			case RealOrderStatus.DoneForDay:
				return Resources.OrdStatusDoneForDay;
				
			case RealOrderStatus.Expired:
				return Resources.OrdStatusExpired;
				
			case RealOrderStatus.Stopped:
				return Resources.OrdStatusStopped;

			case RealOrderStatus.AcceptedForBidding:
				return Resources.OrdStatusAcceptedForBidding;

			case RealOrderStatus.CancelReplaceRequestReject:
				return Resources.OrdStatusCancelReplaceRequestReject;

			case RealOrderStatus.Unknown:
				return Resources.OrdStatusUnknown;
				
			default:
				return status.ToString();
			}
		}

		/// <summary>
		/// OrderAcceptance and Pre_Open both show the Auction text, so this mapping cannot be
		/// reversed.
		/// </summary>
		public static string GetSecurityStatusName(SecurityTradingStatus status)
		{
			switch (status)
			{
			case SecurityTradingStatus.TradingHalt:
				return Resources.TradingHaltSecurityStatus;
			
			case SecurityTradingStatus.OrderAcceptance:
				return Resources.Auction;
			
			case SecurityTradingStatus.OrderAcceptanceEnded:
				return Resources.AuctionProrrogated;
			
			case SecurityTradingStatus.TradingRefCehObrigatorio:
				return Resources.TradingRefSecurityStatus;
			
			case SecurityTradingStatus.NotAvailableForTrading:
				return Resources.NotAvailableForTradingSecurityStatus;
			
			case SecurityTradingStatus.ClosedRefGroup:
				return Resources.ClosedRefGroup;
			
			case SecurityTradingStatus.Open:
				return Resources.OpenedRefSecurity;
			
			case SecurityTradingStatus.Pre_Open:
				return Resources.Auction;
			
			case SecurityTradingStatus.FinalClosingCall:
				return Resources.FinalClosingCallSecurityStatus;

			case SecurityTradingStatus.Unknown:
				return Resources.Unknown;

			default:
				return status.ToString();
			}
		}

		/// <summary>
		/// This overload has no Unknown case; unlisted values, including any unknown member, show
		/// their enum member name.
		/// </summary>
		public static string GetSecurityStatusName(SISecurityStatus status)
		{
			switch (status)
			{
			case SISecurityStatus.OpenPriceAuction:
				return Resources.SuspendedRefSecurity;
			
			case SISecurityStatus.Open_FRANCO:
				return Resources.OpenedRefSecurity;
			
			case SISecurityStatus.OpenOrderAcceptance:
				return Resources.Auction;
			
			case SISecurityStatus.OpenOrderAcceptanceEnded:
				return Resources.AuctionProrrogated;
			
			case SISecurityStatus.OpenPriceScheduled:
				return Resources.Frozen;
			
			case SISecurityStatus.OpenHalted:
				return Resources.ForbiddenRefSecurity;
			
			case SISecurityStatus.PreOpen_Start:
				return Resources.Opening;

			case SISecurityStatus.PreOpen_Ongoing:
				return Resources.OpeningRevised;

			case SISecurityStatus.UmdfDisconnected:
				return Resources.UMDFDisconnected8;
				
			default:
				return status.ToString();
			}
		}

		/// <summary>
		/// Uses hard-coded Portuguese labels instead of resources. Undefined shows as an empty
		/// string.
		/// </summary>
		public static string GetSecurityStatusName(SecurityStatus status)
		{
			switch (status)
			{
			case SecurityStatus.Undefined:
				return "";

			case SecurityStatus.Preparatory:
				return "Preparando";

			case SecurityStatus.Opened:
				return "Aberto";

			case SecurityStatus.Opening:
				return "Abertura";

			case SecurityStatus.Trading:
				return "Negociando";

			case SecurityStatus.PreOpeningOrClosing:
				return "Pré-abert/fech";

			case SecurityStatus.ReservationProrrogated:
				return "Res. Prorrogada";

			default:
				return status.ToString();
			}
		}
	}
}
