/*
 * Static helpers for a trading UI. They format numbers with a chosen or adaptive count of decimal
 * places, turn time-in-force values into labels, and convert between quantity, price and financial
 * volume. Every conversion applies a contract multiplier and a quotation form, using 1 for both
 * when no StockInfo is available. Symbol-based overloads look up a StockInfo through DataManager
 * and hand it to the StockInfo overload. The rest cover shutdown steps, cursor and window
 * placement, adjustments to WinForms controls and fonts, DataRow lookups, and the mapping from a
 * strategy algorithm, or a VirtualOrder's strategy and spread method, to a UiStrategy value.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Fix;
using LorraLin.Logging;
using IxnoZa.Structures;
using System.Linq;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using System.Reflection;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core {

	static partial class Utils {

		/// <summary>
		/// The "N4" format always shows four decimal places plus the provider's group separators,
		/// so under en-US 1234.5 becomes "1,234.5000".
		/// </summary>
		public static string PrintVol(float price, IFormatProvider formatProvider) {
			return price.ToString("N4", formatProvider);
		}
		public static string PrintVol(double price, IFormatProvider formatProvider) {
			return price.ToString("N4", formatProvider);
		}

		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		public static string PrintNonZero(double value, int precision) {
			// Scales the value so that precision digits sit left of the point, then adds digits
			// until the scaled magnitude reaches 0.5. With 0.0003 and precision 2, 0.03 becomes
			// 0.3 and then 3, so the format is "N4" and the text is "0.0003".
			double fullvalue = value * Math.Pow(10, precision);
			double absFullValue = Math.Abs(fullvalue);
			while (absFullValue < 0.5) {
				precision++;
				fullvalue *= 10;
				absFullValue = Math.Abs(fullvalue);
			}
			// The precision number is turned into text with the invariant culture so the format
			// string is well formed, but the value is formatted with the current culture.
			return value.ToString("N" + precision.ToString(CultureInfo.InvariantCulture));
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		public static string PrintFullPrecision(decimal value, int minPrecision, int maxPrecision, IFormatProvider formatProvider) {
			// Binary search over [minPrecision, maxPrecision] that ends once the range collapses,
			// and then formats with minPrecision. Each level checks the midpoint and keeps the
			// lower half or the upper half.
			if (maxPrecision <= minPrecision) {
				return value.ToString("N" + minPrecision, formatProvider);
			}

			decimal absValue = Math.Abs(value);
			// Magnitudes below 1e-15 end the search and print zero with minPrecision decimals,
			// formatted with the current culture and not with formatProvider.
			if (absValue < .000000000000001M) {
				return 0.ToString("N" + minPrecision);
			}
			// With min 0 and max 10 the first midpoint is 5. The range then shrinks to [0,5] or
			// [6,10], and so on until max <= min.
			int testPrecision = (maxPrecision + minPrecision) / 2;
			// Only the local absValue is overwritten with the remainder. The recursive calls below
			// pass the original value, so each level starts from the full number again.
			absValue = absValue % GetDecimalNegPowersOfTen(testPrecision);
			if (absValue < .00001M) {
				// A remainder below 1e-5 keeps the lower half, including the midpoint. Otherwise
				// the search goes on above the midpoint.
				return PrintFullPrecision(value, minPrecision, testPrecision, formatProvider);
			} else {
				return PrintFullPrecision(value, testPrecision + 1, maxPrecision, formatProvider);
			}
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		public static string PrintFullPrecision(double value, int minPrecision, int maxPrecision, IFormatProvider formatProvider) {
			// The explicit double-to-decimal conversion throws OverflowException for NaN,
			// infinities and values outside the decimal range.
			return PrintFullPrecision((decimal)value, minPrecision, maxPrecision, formatProvider);
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		internal static string PrintFullPrecision(double value, int extraPrecision, IFormatProvider formatProvider) {
			// extraPrecision serves as the minimum number of decimals, and the search is capped at
			// 10.
			return PrintFullPrecision(value, extraPrecision, 10, formatProvider);
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		internal static string PrintFullPrecision(double value, int extraPrecision) {
			return PrintFullPrecision(value, extraPrecision, 10, CultureInfo.CurrentCulture);
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		internal static string PrintFullPrecision(double value, IFormatProvider formatProvider) {
			// These overloads search from 0 to 10 decimals. The ones without a provider use the
			// current culture.
			return PrintFullPrecision(value, 0, 10, formatProvider);
		}
		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		internal static string PrintFullPrecision(double value) {
			return PrintFullPrecision(value, 0, 10, CultureInfo.CurrentCulture);
		}

		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		public static string PrintRealPrecision(double value, int extraPrecision) {
			// Adds one decimal for each power of ten the magnitude sits below about 1. With 0.0025
			// and extraPrecision 2 the scaled values are 0.025, 0.25 and 2.5, giving "N5" and
			// "0.00250". Zero skips the loop.
			double absValue = Math.Abs(value);
			while (absValue < .9999999999 && absValue != 0) {
				absValue *= 10;
				extraPrecision++;
			}
			return value.ToString("N" + extraPrecision);
		}

		/// <summary>
		/// Math.Round defaults to banker's rounding, and it throws if maxPrecision is outside
		/// 0..15. The default double ToString adds no group separators and drops trailing zeros, so
		/// 1234.56789 with 2 gives "1234.57".
		/// </summary>
		internal static string PrintMaxPrecision(double value, int maxPrecision, IFormatProvider formatProvider) {
			return Math.Round(value, maxPrecision).ToString(formatProvider);
		}

		///<summary>Prints with US$ 10,005 warranting at least 'precision' of non zero decimal places</summary>
		internal static string PrintRealPrecision(decimal value, int extraPrecision) {
			// The decimal loop stops near 0.1, not near 1, so it adds one digit fewer than the
			// double overload. 0.0025M with extraPrecision 2 gives 0.025 and then 0.25, so "N4"
			// and "0.0025".
			decimal absValue = Math.Abs(value);
			while (absValue < .0999999999M && absValue != 0) {
				absValue *= 10;
				extraPrecision++;
			}
			return value.ToString("N" + extraPrecision);
		}

		internal static string PrintTimeInForce(TimeInForce timeinForce) {
			// Known values map to localized resource strings, for example FillOrKill to
			// AllOrNothing. Any other value falls back to its enum name.
			switch (timeinForce) {
				case TimeInForce.EndOfDay:
				return Resources.EndOfDay;
				case TimeInForce.ExecuteOrCancel:
				return Resources.ExecuteOrCancel;
				case TimeInForce.FillOrKill:
				return Resources.AllOrNothing;
				case TimeInForce.GoodTillCancel:
				return Resources.UntilCancel;
				case TimeInForce.GoodTillDate:
				return Resources.UntilDate;
				case TimeInForce.AtAuction:
				return Resources.AtAuction;

				default:
				return timeinForce.ToString();
			}
		}
		internal static string PrintTimeInForce(TimeinForce timeinForce) {
			// The two enums are matched by numeric value. The byte cast keeps only the low 8 bits
			// of the value.
			return PrintTimeInForce((TimeInForce)(byte)timeinForce);
		}


		public static int CompareCreateDateTime(VirtualOrderItem a, VirtualOrderItem b) {
			// Has the signature of a Comparison delegate, so it can be passed to List.Sort to
			// order items by CreateTime, oldest first.
			return DateTime.Compare(a.CreateTime, b.CreateTime);
		}

		public static TimeSpan Min(TimeSpan a, TimeSpan b) {
			// On ties the Min and Max helpers return b. The three-argument forms nest the
			// two-argument ones.
			if (a < b) return a;
			else return b;
		}
		public static TimeSpan Min(TimeSpan a, TimeSpan b, TimeSpan c) {
			return Min(a, Min(b, c));
		}
		public static int Min(int a, int b) {
			if (a < b) return a;
			else return b;
		}
		public static int Min(int a, int b, int c) {
			return Min(a, Min(b, c));
		}
		public static int Max(int a, int b) {
			if (a > b) return a;
			else return b;
		}
		public static TimeSpan Max(TimeSpan a, TimeSpan b) {
			if (a > b) return a;
			else return b;
		}
		public static TimeSpan Max(TimeSpan a, TimeSpan b, TimeSpan c) {
			return Max(a, Max(b, c));
		}


		internal static decimal CalcVolume(StockInfo info, decimal price, decimal qty) {
			// Without a StockInfo, multiplier and quotation form stay 1 and the result is qty *
			// price. With qty 100, price 25.5, multiplier 10 and quotation form 100 the volume is
			// 255. A zero quotation form throws DivideByZeroException in this decimal version.
			decimal contrMult = 1;
			decimal quotForm = 1;

			if (info != null) {
				contrMult = (decimal)info.ContractMultiplier;
				quotForm = (decimal)info.QuotationForm;
			}

			return (qty * price * contrMult / quotForm);
		}

		internal static double CalcVolume(StockInfo info, double price, double qty) {
			double contrMult = 1;
			double quotForm = 1;

			if (info != null) {
				contrMult = info.ContractMultiplier;
				quotForm = info.QuotationForm;
			}

			return (qty * price * contrMult / quotForm);
		}
		/// <summary>
		/// Same formula as the other CalcVolume overloads. The tooltip lists price (through
		/// PrintPrice), quantity, multiplier and quotation form in that order; without info it
		/// lists only price and quantity and appends the SecurityNotFound resource text.
		/// </summary>
		internal static double CalcVolume(StockInfo info, double price, double qty, out string toolTipStr) {
			double contrMult = 1;
			double quotForm = 1;

			if (info != null) {
				contrMult = info.ContractMultiplier;
				quotForm = info.QuotationForm;
				toolTipStr = string.Format("{0} * {1} * {2} / {3}", PrintPrice(info, price), qty, contrMult, quotForm);
			} else {
				toolTipStr = string.Format("{0} * {1} - ", price, qty) + Resources.SecurityNotFound;
			}
			return (qty * price * contrMult / quotForm);
		}

		/// <summary>
		/// Only the contract multiplier comes from ISecurity. The quotation form always stays 1, so
		/// price 10, qty 5 and multiplier 50 give 2500.
		/// </summary>
		internal static double CalcVolume(ISecurity sec, double price, double qty) {
			double contrMult = 1;
			double quotForm = 1;

			if (sec != null) contrMult = sec.ContractMultiplier;

			return (qty * price * contrMult / quotForm);
		}
		/// <summary>
		/// The lookup result goes straight to the StockInfo overload, which treats null as
		/// multiplier and quotation form of 1.
		/// </summary>
		internal static double CalcVolume(string symbol, double price, double qty) {
			StockInfo info = DataManager.GetInfo(symbol);
			return CalcVolume(info, price, qty);
		}
		internal static double CalcVolume(string symbol, double price, double qty, out string toolTipStr) {
			StockInfo info = DataManager.GetInfo(symbol);
			return CalcVolume(info, price, qty, out toolTipStr);
		}

		/// <summary>
		/// Inverse of CalcVolume. Volume 255, price 25.5, multiplier 10 and quotation form 100 give
		/// 255 / 2.55 = 100. A zero price gives infinity, or NaN when the volume is also zero,
		/// because the arithmetic is in double.
		/// </summary>
		internal static double CalcQuantityFromVolume(string symbol, double price, double volume, out string toolTip) {
			StockInfo info = DataManager.GetInfo(symbol);
			double contrMult = 1;
			double quotForm = 1;

			if (info != null) {
				contrMult = info.ContractMultiplier;
				quotForm = info.QuotationForm;
				toolTip = string.Format("{0} / ( {1} * contrMult:{2} / quotForm:{3} )", volume, price, contrMult, quotForm);
			} else {
				toolTip = string.Format("{0} / {1} - ", volume, price) + Resources.SecurityNotFound;
			}

			return volume / (price * contrMult / quotForm);
		}
		internal static double CalcQuantityFromVolume(string symbol, double price, double volume) {
			return CalcQuantityFromVolume(symbol, price, volume, out _);
		}
		/// <summary>
		/// Solves the same formula for price. Volume 255, quantity 100, multiplier 10 and quotation
		/// form 100 give 255 / 10 = 25.5.
		/// </summary>
		internal static double CalcPriceFromVolume(StockInfo info, double quantity, double volume) {
			double contrMult = 1;
			double quotForm = 1;

			if (info != null) {
				contrMult = info.ContractMultiplier;
				quotForm = info.QuotationForm;
			}

			return volume / (quantity * contrMult / quotForm);
		}
		internal static double CalcPriceFromVolume(string symbol, double quantity, double volume) {
			StockInfo info = DataManager.GetInfo(symbol);
			return CalcPriceFromVolume(info, quantity, volume);
		}
		/// <summary>
		/// Converts a quantity of security A into a quantity of B, scaled by ratio, and builds a
		/// tooltip showing the formula.
		/// </summary>
		internal static decimal CalcQuantityFromRatio(StockInfo infoA, StockInfo infoB, decimal ratio, decimal qty, out string toolTipStr) {
			decimal contMultA = 1;
			decimal quotFormA = 1;
			decimal contMultB = 1;
			decimal quotFormB = 1;
			string contrMultA = null;
			string contrMultB = null;

			StringBuilder ttbuilder = new StringBuilder(16);
			ttbuilder.Append(qty);

			if (infoA != null) {
				contMultA = (decimal)infoA.ContractMultiplier;
				quotFormA = (decimal)infoA.QuotationForm;
				contrMultA = GetContractMultiplierDividedQuotationFormIfNotOne(infoA, null);
			}
			if (infoB != null) {
				contMultB = (decimal)infoB.ContractMultiplier;
				quotFormB = (decimal)infoB.QuotationForm;
				contrMultB = GetContractMultiplierDividedQuotationFormIfNotOne(infoB, null);
			}
			// A's factor appears only when the helper returned a string for it. When only B has
			// one, " * 1 " is added first so that the division still has a left operand.
			if (contrMultA != null) {
				ttbuilder.Append(" * ");
				ttbuilder.Append(contrMultA);
			}
			if (contrMultB != null) {
				if (contrMultA == null) ttbuilder.Append(" * 1 ");
				ttbuilder.Append(" / ( ");
				ttbuilder.Append(contrMultB);
				ttbuilder.Append(" ) ");
			}
			ttbuilder.Append(" * ");
			ttbuilder.Append(ratio);

			// qty 10, A factor 100, B factor 10 and ratio 0.5 give 10 * 100 / 10 * 0.5 = 50.
			// Decimal arithmetic throws DivideByZeroException if either quotation form or B's
			// multiplier is zero.
			qty = qty * (contMultA / quotFormA) / (contMultB / quotFormB) * ratio;

			// The result is prefixed last, so the tooltip reads "result = qty * ...".
			ttbuilder.Insert(0, qty.ToString() + " = ");
			toolTipStr = ttbuilder.ToString();

			return qty;

		}
		internal static decimal CalcQuantityFromRatio(string symbolA, string symbolB, decimal ratio, decimal qty, out string toolTipStr) {
			// Looks symbols up with GetInfoOrDefault, whereas the other symbol overloads here use
			// GetInfo.
			StockInfo infoA = DataManager.GetInfoOrDefault(symbolA);
			StockInfo infoB = DataManager.GetInfoOrDefault(symbolB);
			return CalcQuantityFromRatio(infoA, infoB, ratio, qty, out toolTipStr);
		}
		internal static string GetCalcVolumeFormula(StockInfo info, double price, double qty) {
			if (info != null) {
				// The multiplier and quotation form are shown only when either one differs from 1
				// by more than 0.00001, which tolerates floating-point noise. Otherwise the text
				// is just "quantity x price".
				if ((Math.Abs(info.ContractMultiplier - 1) > 0.00001) || (Math.Abs(info.QuotationForm - 1) > 0.00001)) {
					return string.Format("{0} x {1} x {2} / {3}", Utils.PrintQuantity(info, qty), PrintPrice(info, price), info.ContractMultiplier, info.QuotationForm);
				}
			}
			return string.Format("{0} x {1}", Utils.PrintQuantity(info, qty), PrintPrice(info, price));
		}
		internal static string GetCalcVolumeFormula(string symbol, double price, double qty) {
			StockInfo info = DataManager.GetInfo(symbol);
			return GetCalcVolumeFormula(info, price, qty);
		}

		internal static void ApplicationPreShutdown() {
			// Runs in this order: disconnect, save the application and user configs, then close
			// the file log. Closing the log last keeps it open while the earlier steps run.
			ClientManager.RobotClient.Disconnect();
			Config.SaveApplicationConfig(true);
			Config.SaveUserConfig();
			Log.FileLog.Close();
		}
		internal static void ApplicationShutdown() {
			FrmMain frmMain = FrmMain.Instance;
			// The flag is set before the windows are closed and the application exits, so the main
			// form already sees it when it closes. This method does not run
			// ApplicationPreShutdown.
			frmMain.CloseWithoutAsking = true;
			WindowManager.CloseWindows(false);
			Application.Exit();
		}

		/// <summary>Sets the mouse position to be centered under the control</summary>
		public static void CenterCursorUnderControl(System.Windows.Forms.Form frm, System.Windows.Forms.Control refControl) {
			// Forces handle creation so that the size and coordinate values read below come from a
			// created control.
			frm.CreateControl();
			if (refControl != null) {
				Point screenCoords = GetScreenCoordinates(refControl, refControl.Width / 2, refControl.Height / 2);
				int borders = frm.Width - frm.ClientSize.Width;
				int titleAndBorderHeight = frm.Height - frm.ClientSize.Height;
				// Moves the target up by the difference between the form's outer height and its
				// client height. A form 300 high with a 270 client area shifts the cursor up by 30
				// pixels.
				screenCoords.Y -= titleAndBorderHeight;
				Cursor.Position = screenCoords;
			}
		}

		public static void CenterControlUnderCursor(System.Windows.Forms.Form frm, System.Windows.Forms.Control refControl) {

			// refControl must not be null here, unlike in CenterCursorUnderControl, because its
			// Width is read at once.
			Point cursorCoords = Cursor.Position;
			Point controlFormCoord = GetFormCoordinates(refControl, refControl.Width / 2, refControl.Height / 2);
			Point controlScreenCoord = GetScreenCoordinates(refControl, refControl.Width / 2, refControl.Height / 2);

			Point frmFormCorner = frm.PointToScreen(new Point(0, 0));
			// The cursor position minus the control centre's screen position, plus the form's
			// client origin, gives the new location. Cursor (500,400), centre (320,250) and origin
			// (300,200) give (480,350), and Y then drops by 4 to 346.
			int desiredX = cursorCoords.X - controlScreenCoord.X + frmFormCorner.X;
			int desiredY = cursorCoords.Y - controlScreenCoord.Y + frmFormCorner.Y;
			desiredY -= 4;
			frm.Location = new Point(desiredX, desiredY);
			// When CorrectWindowPosition reports that it moved the form, the control is no longer
			// under the cursor, so the cursor is moved to the control instead.
			bool wasNecessary = CorrectWindowPosition(frm);
			if (wasNecessary) {
				CenterCursorUnderControl(frm, refControl);
			}
		}

		public static double? GetValueIfNonMin(double a) {
			// double.MinValue is treated as a "no value" marker and becomes null.
			if (a != double.MinValue) return a;
			return null;
		}
		public static double? GetValueIfNotNan(double a) {
			// IsNaN is needed here because NaN never compares equal to itself, so a != test could
			// not detect it.
			if (!double.IsNaN(a)) return a;
			return null;
		}

		public static bool ReqApproval(VirtualOrder vo) {
			// A null order counts as not needing approval. Either of the two flags is enough.
			if (vo == null) return false;
			return (vo.RequiresApproval || vo.RequiresAuthorizedUserApproval);
		}

		internal static T GetFirst<T>(IEnumerable<T> collection) {
			// An empty sequence returns default(T), which cannot be told apart from a first
			// element equal to default. A null collection throws.
			IEnumerator<T> enumerator = collection.GetEnumerator();
			return enumerator.MoveNext() ? enumerator.Current : default;
		}

		internal static void SetDoubleBuffered(DataGridView dtg, bool value) {
			Type dgvtype = dtg.GetType();
			// DoubleBuffered is a protected Control property, so it is reached by reflection with
			// NonPublic instance binding.
			PropertyInfo pi = dgvtype.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
			pi.SetValue(dtg, value, null);
		}


		internal static void AssignTooltipToDisabledItems(this ContextMenuStrip ctx, string toolTipText) {
			AssignTooltipToDisabledItems(ctx.Items, toolTipText);
		}
		internal static void AssignTooltipToDisabledItems(ToolStripItemCollection items, string toolTipText) {
			// Goes through the given collection only, not nested drop-down items, and touches
			// every item whatever its Enabled state. Existing text is kept after the new one:
			// "Copy" with "Read only" becomes "Read only; Copy".
			foreach (ToolStripItem child in items) {
				if (string.IsNullOrEmpty(child.ToolTipText)) {
					child.ToolTipText = toolTipText;
				} else {
					child.ToolTipText = toolTipText + "; " + child.ToolTipText;
				}
			}
		}

		internal static void SetNudValueForceMinMax(NumericUpDown nud, decimal value) {
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
			// the bounds are widened to the value before it is assigned.
			if (nud.Maximum < value) {
				Log.Error("Error: NumericUpDown '{0}' Maximum property insufie '{1}' to allow assignment of value '{2}'", nud.Name, nud.Maximum, nud.Value);
				nud.Maximum = value;
			}
			if (nud.Minimum > value) {
				Log.Error("Error: NumericUpDown '{0}' Minimum property decreased from '{1}' to allow assignment of value '{2}'", nud.Name, nud.Minimum, nud.Value);
				nud.Minimum = value;
			}
			nud.Value = value;
		}
		internal static void SetNudValueOrBlank(NumericUpDown nud, decimal value) {
			// An out-of-range value is clamped to the nearer bound and the displayed text is
			// cleared. Value then still reads as that bound, not as the value requested.
			if (nud.Maximum < value) {
				Log.Error("Error: NumericUpDown '{0}' Minimum property Error: NumericUpDown '{0}' Maximum property '{1}' insuficiend for value '{2}'. Text will be set to blan.'", nud.Name, nud.Minimum, nud.Value);
				nud.Value = nud.Maximum;
				nud.Text = "";
			} else if (nud.Minimum > value) {
				Log.Error("Error: NumericUpDown '{0}' Minimum property Error: NumericUpDown '{0}' Minimum property '{1}' insuficiend for value '{2}'. Text will be set to blan.'", nud.Name, nud.Minimum, nud.Value);
				nud.Value = nud.Minimum;
				nud.Text = "";
			} else {
				nud.Value = value;
			}
		}
		internal static void CheckThreadUiLanguage() {
			// Only the calling thread's UI culture is fixed, matched by culture name. Resource
			// lookups such as those in PrintTimeInForce resolve through CurrentUICulture.
			CultureInfo shouldBe = Config.Application.UiLanguageCulture;
			CultureInfo current = Thread.CurrentThread.CurrentUICulture;
			if (current.Name != shouldBe.Name) {
				Thread.CurrentThread.CurrentUICulture = shouldBe;
				Log.Warning("CurrentThread.CurrentUICulture had to be changed from '{0}' to '{1}'", current, shouldBe);
			}
		}

		internal static bool HasCulumnAndValue(DataRow dr, string columnName) {
			// Returns false both when the column is missing and when the cell holds DBNull.
			int index = dr.Table.Columns.IndexOf(columnName);
			if (index == -1) return false;
			return (dr[index] != DBNull.Value);
		}

		internal static object GetValue(DataRow dr, string columnName) {
			// A missing column gives null, while a present but empty cell gives DBNull.Value, so
			// callers can tell the two apart.
			int index = dr.Table.Columns.IndexOf(columnName);
			if (index == -1) return null;
			return dr[index];
		}



		internal static Font SetFontBold(Font font, bool bold) {
			// Always returns a new Font built from the original's family and size. The caller owns
			// it, and the original is neither changed nor disposed.
			FontStyle fontStyle = font.Style;
			if (bold) {
				fontStyle |= FontStyle.Bold;
			} else {
				fontStyle &= ~FontStyle.Bold;
			}
			return new Font(font.FontFamily, font.Size, fontStyle);
		}

		internal static void SetFontBold(Control control, bool bold) {
			// The font is replaced only when the bold state differs, so no new Font is created
			// when nothing changes.
			if (control.Font.Bold != bold) {
				control.Font = SetFontBold(control.Font, bold);
			}
		}

		internal static void SetFontBold(DataGridViewCellStyle style, bool bold) {
			// style.Font must already be set, because its Style is read to build the replacement.
			style.Font = SetFontBold(style.Font, bold);
		}
		internal static Font SetFontSize(Font font, float size) {
			return new Font(font.FontFamily, size, font.Style);
		}

		internal static Font SetFontUnderline(Font font, bool underline) {
			FontStyle fontStyle = font.Style;
			if (underline) {
				fontStyle |= FontStyle.Underline;
			} else {
				fontStyle &= ~FontStyle.Underline;
			}
			return new Font(font.FontFamily, font.Size, fontStyle);
		}

		internal static void SetFontUnderline(Label label, bool underline) {
			if (label.Font.Underline != underline) {
				label.Font = SetFontUnderline(label.Font, underline);
			}
		}

		internal static Font SetFontStrikeout(this Font font, bool strikeout) {
			FontStyle fontStyle = font.Style;
			if (strikeout) {
				fontStyle |= FontStyle.Strikeout;
			} else {
				fontStyle &= ~FontStyle.Strikeout;
			}
			return new Font(font.FontFamily, font.Size, fontStyle);
		}

		internal static void SetFontStrikeout(this DataGridViewCellStyle style, bool strikeout) {
			style.Font = SetFontStrikeout(style.Font, strikeout);
		}

		internal static ListSortDirection ToListSortDirection(SortOrder sortOrder, ListSortDirection defaultOrder) {
			// SortOrder.None, or any other value, falls back to defaultOrder.
			switch (sortOrder) {
				case SortOrder.Ascending: return ListSortDirection.Ascending;
				case SortOrder.Descending: return ListSortDirection.Descending;
				default: return defaultOrder;
			}
		}

		/// <summary>Isto nao eh eficiente, mas eh altamente reutilizavel</summary>
		public static IQuickOrderNode FindById(this int id, IQuickOrderNode node) {
			// Depth-first search that checks a node before its children and returns the first
			// match in child order, or null. It may visit every node, and it recurses once per
			// level of depth.
			if (node.Id == id) return node;
			foreach (IQuickOrderNode child in node.Children) {
				IQuickOrderNode nodeFound = FindById(id, child);
				if (nodeFound != null) return nodeFound;
			}
			return null;
		}


		public static bool IsNullOrEmpty(string str, ref string assignToStr) {
			// Keeps the first non-empty string over a series of calls. With a null target, ""
			// returns true and leaves it null; "X" returns false and sets it to "X"; a later "Y"
			// returns false and leaves "X".
			if (string.IsNullOrEmpty(str)) {
				return true;
			}
			if (string.IsNullOrEmpty(assignToStr)) {
				assignToStr = str;
			}
			return false;
		}

		internal static UiStrategy GetUiStrategy(StrategyAlgorithm strategy) {
			// Direct one-to-one mapping. Values not listed, such as SpreadMaker, reach the default
			// branch and throw ArgumentException; SpreadMaker is resolved by the VirtualOrder
			// overload.
			switch (strategy) {

				case IxnoZa.Structures.StrategyAlgorithm.None: return UiStrategy.None;


				case IxnoZa.Structures.StrategyAlgorithm.VWAP: return UiStrategy.Vwap;
				case IxnoZa.Structures.StrategyAlgorithm.TWAP: return UiStrategy.Twap;
				case IxnoZa.Structures.StrategyAlgorithm.VWAP2: return UiStrategy.Vwap2;
				case IxnoZa.Structures.StrategyAlgorithm.TWAP2: return UiStrategy.Twap2;
				case IxnoZa.Structures.StrategyAlgorithm.VwapDynamic: return UiStrategy.VwapDynamic;
				case IxnoZa.Structures.StrategyAlgorithm.VolumePartic: return UiStrategy.VolumePartic;
				case IxnoZa.Structures.StrategyAlgorithm.ParticipateOption: return UiStrategy.ParticipateOption;
				case IxnoZa.Structures.StrategyAlgorithm.BestPrice: return UiStrategy.BestPrice;
				case IxnoZa.Structures.StrategyAlgorithm.BestOffer: return UiStrategy.BestOffer;
				case IxnoZa.Structures.StrategyAlgorithm.Sniper: return UiStrategy.Sniper;
				case IxnoZa.Structures.StrategyAlgorithm.BestOfferSniper: return UiStrategy.BestOfferSniper;
				case IxnoZa.Structures.StrategyAlgorithm.TWAPXBEstOffer: return UiStrategy.TwapBestOffer;
				case IxnoZa.Structures.StrategyAlgorithm.OnSchedule: return UiStrategy.OnSchedule;
				case IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLeg: return UiStrategy.SpreadMultiLeg;
				case IxnoZa.Structures.StrategyAlgorithm.ExpDI1MultiLeg: return UiStrategy.ExpDI1MultiLeg;
				case IxnoZa.Structures.StrategyAlgorithm.SwaptionsDI: return UiStrategy.SwaptionsDI;
				case IxnoZa.Structures.StrategyAlgorithm.SpreadMultiLegStiff: return UiStrategy.SpreadMultiLegStiff;
				case IxnoZa.Structures.StrategyAlgorithm.TWAPMultileg: return UiStrategy.TwapMultileg;
				case IxnoZa.Structures.StrategyAlgorithm.MultiLegCross: return UiStrategy.MultiLegCross;
				case IxnoZa.Structures.StrategyAlgorithm.TWAPMultilegCross: return UiStrategy.TwapMultilegCross;
				case IxnoZa.Structures.StrategyAlgorithm.IntradayAvg: return UiStrategy.IntradayAvg;
				case IxnoZa.Structures.StrategyAlgorithm.StopLossStartGain: return UiStrategy.StopLossStartGain;
				case IxnoZa.Structures.StrategyAlgorithm.CashCarryIndex: return UiStrategy.CashCarryIndex;
				case IxnoZa.Structures.StrategyAlgorithm.MarketOnReserved: return UiStrategy.MarketOnReserved;
				case IxnoZa.Structures.StrategyAlgorithm.MarketOnOpen: return UiStrategy.MarketOnOpen;
				case IxnoZa.Structures.StrategyAlgorithm.DirectOrder: return UiStrategy.DirectOrder;
				case IxnoZa.Structures.StrategyAlgorithm.InvisibleOrder: return UiStrategy.InvisibleOrder;
				case IxnoZa.Structures.StrategyAlgorithm.SymbolIndexer: return UiStrategy.SymbolIndexer;
				case IxnoZa.Structures.StrategyAlgorithm.SniperSymbolIndexer: return UiStrategy.SniperSymbolIndexer;
				case IxnoZa.Structures.StrategyAlgorithm.Iceberg: return UiStrategy.Iceberg;
				case IxnoZa.Structures.StrategyAlgorithm.OCO: return UiStrategy.Oco;
				case IxnoZa.Structures.StrategyAlgorithm.MarketMakerTrade: return UiStrategy.MarketMakerTrade;
				case IxnoZa.Structures.StrategyAlgorithm.LinearGradient: return UiStrategy.LinearGradient;
				case IxnoZa.Structures.StrategyAlgorithm.MarketMaker_BidAsk: return UiStrategy.MarketMakerBidAsk;
				case IxnoZa.Structures.StrategyAlgorithm.MultiSniper: return UiStrategy.MultiSniper;
				case IxnoZa.Structures.StrategyAlgorithm.DirectOtd: return UiStrategy.DirectOtd;
				case IxnoZa.Structures.StrategyAlgorithm.DirectOtd2: return UiStrategy.DirectOtd2;
				case IxnoZa.Structures.StrategyAlgorithm.Shorfall: return UiStrategy.Shortfall;
				case IxnoZa.Structures.StrategyAlgorithm.DirectOrderCross: return UiStrategy.DirectOrderCross;
				case IxnoZa.Structures.StrategyAlgorithm.SniperCrossOTD: return UiStrategy.SniperCrossOTD;
				case IxnoZa.Structures.StrategyAlgorithm.CashCarryTwap: return UiStrategy.CashCarryTwap;
				case IxnoZa.Structures.StrategyAlgorithm.RejectStrategy: return UiStrategy.RejectStrategy;
				case IxnoZa.Structures.StrategyAlgorithm.PortfolioUpdate: return UiStrategy.PortfolioUpdate;
				case IxnoZa.Structures.StrategyAlgorithm.SwingTrade: return UiStrategy.SwingTrade;
				case IxnoZa.Structures.StrategyAlgorithm.MarketOnReservedParticipate: return UiStrategy.MarketOnReservedParticipate;
				case IxnoZa.Structures.StrategyAlgorithm.SpreadMakerCross: return UiStrategy.SpreadMakerCross;
				case IxnoZa.Structures.StrategyAlgorithm.SpreadStiff: return UiStrategy.SpreadStiff;
				case IxnoZa.Structures.StrategyAlgorithm.PortfolioUpdateCashCarry: return UiStrategy.PortfolioUpdateCashCarry;
				case IxnoZa.Structures.StrategyAlgorithm.CashCarryOnClose: return UiStrategy.CashCarryOnClose;
				case IxnoZa.Structures.StrategyAlgorithm.MarketMakerFutures: return UiStrategy.MarketMakerFuture;

				default:
				throw new ArgumentException("Unknown StrategyAlgorithm '" + strategy.ToString() + "'");
			}
		}
		internal static UiStrategy GetUiStrategy(VirtualOrder vo) {
			// vo must not be null, because TargetStrategy is read before anything else.
			StrategyAlgorithm strategy = vo.TargetStrategy;
			if (strategy == StrategyAlgorithm.None) return UiStrategy.None; //Let it speed a little on default cases
			switch (strategy) {
				case StrategyAlgorithm.SpreadMaker:
				SymbolType? buyType = null;
				SymbolType? sellType = null;
				string symBuy = "";
				string symSell = "";
				// Symbol 0 is the buy leg and symbol 1 the sell leg. With fewer than two symbols
				// both types default to Unknown and both symbols stay empty.
				if (vo != null && vo.Symbols.Count >= 2) {
					symBuy = vo.Symbols[0];
					symSell = vo.Symbols[1];
					buyType = DataManager.GetSymbolType(symBuy);
					sellType = DataManager.GetSymbolType(symSell);
				}
				return GetSpreadUiStrategy(vo.SpreadMethod, sellType.GetValueOrDefault(SymbolType.Unknown), buyType.GetValueOrDefault(SymbolType.Unknown), symSell, symBuy);

				case StrategyAlgorithm.SpreadStiff:
				return UiStrategy.SpreadStiff;


				// Multi-leg spreads are resolved from the spread method. Every strategy not
				// handled here goes to the plain enum mapping.
				case StrategyAlgorithm.SpreadMultiLeg:
				return GetMultilegUiStrategy(vo.SpreadMethod);
				default:
				return GetUiStrategy(strategy);
			}
		}
		internal static UiStrategy GetSpreadUiStrategy(SpreadMethod method, SymbolType buyType, SymbolType sellType, string buySym, string sellSym) {
			bool buyIsStock = IsStock(buyType);
			bool sellIsStock = IsStock(sellType);
			bool buyIsOption = IsOption(buyType);
			bool sellIsOption = IsOption(sellType);


			// Most methods map to one fixed value, and any method not listed gives
			// SpreadLongshort. StiffVol depends on whether the buy leg is an option.
			switch (method) {
				case SpreadMethod.Difference:
				case SpreadMethod.FraDif:
				return UiStrategy.SpreadDifference;
				case SpreadMethod.Rollover:
				return UiStrategy.ArbitrageRollover;
				case SpreadMethod.WeightedDifference:
				return UiStrategy.SpreadWeightedDifference;
				case SpreadMethod.LongShort:
				return UiStrategy.SpreadLongshort;
				case SpreadMethod.CashDifference:
				return UiStrategy.SpreadCashDif;
				case SpreadMethod.DifferenceDelta:
				return UiStrategy.SpreadDifferenceDelta;
				case SpreadMethod.Future:
				return UiStrategy.SpreadDifferenceFuture;
				case SpreadMethod.FutureWeightedDifference:
				return UiStrategy.SpreadWeightedDifferenceFuture;
				case SpreadMethod.TaxRatio:
				return UiStrategy.SpreadTaxRatio;
				case SpreadMethod.TaxDif:
				return UiStrategy.SpreadTaxDifference;
				case SpreadMethod.StiffVol:
				return buyIsOption ? UiStrategy.SpreadStiffBuyVol : UiStrategy.SpreadStiffSellVol;
				case SpreadMethod.VolSpread:
				// Option-against-future pairs are checked first. A buy BvspOption with a sell
				// BmfIndexFut gives SpreadBuyFutureVol. Then two options give SpreadSkew, a single
				// option leg picks the buy or sell volatility value, and no options falls back to
				// SpreadSkew.
				if (buyType == SymbolType.BmfFOption || buyType == SymbolType.BvspOption) {
					if (sellType == SymbolType.BmfFut || sellType == SymbolType.BmfIndexFut) {
						return UiStrategy.SpreadBuyFutureVol;
					}
				}
				if (sellType == SymbolType.BmfFOption || sellType == SymbolType.BvspOption) {
					if (buyType == SymbolType.BmfFut || buyType == SymbolType.BmfIndexFut) {
						return UiStrategy.SpreadSellFutureVol;
					}
				}
				if (buyIsOption && sellIsOption) {
					return UiStrategy.SpreadSkew;
				}
				if (buyIsOption) {
					return UiStrategy.SpreadBuyVol;
				}
				if (sellIsOption) {
					return UiStrategy.SpreadSellVol;
				}
				return UiStrategy.SpreadSkew;
			}
			return UiStrategy.SpreadLongshort;
		}
		internal static UiStrategy GetMultilegUiStrategy(SpreadMethod method) {
			// WeightedDifference and DiffPL both map to SpreadMultiLegDif. Any method not listed
			// gives the generic SpreadMultiLeg.
			switch (method) {
				case SpreadMethod.WeightedDifference:
				return UiStrategy.SpreadMultiLegDif;
				case SpreadMethod.CashDifference: //Diferenca de cash pelo multiplicador de contrato
				return UiStrategy.SpreadMultiLegCashDif;
				case SpreadMethod.CashRatio:
				return UiStrategy.SpreadMultiLegCashRatio;
				case SpreadMethod.FraDif:
				return UiStrategy.SpreadMultiLegFraDif;
				case SpreadMethod.ManualDif:
				return UiStrategy.SpreadMultiLegManualDif;
				case SpreadMethod.VolSpread:
				return UiStrategy.SpreadMultiLegVol;
				case SpreadMethod.DiffPL:
				return UiStrategy.SpreadMultiLegDif;
				case SpreadMethod.SpreadRate:
				return UiStrategy.SpreadMultilegRatePriceDif;
				default:
				return UiStrategy.SpreadMultiLeg;
			}
		}
	}
}
