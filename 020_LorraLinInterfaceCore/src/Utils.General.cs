/*
 * Small shared helpers for the Windows Forms client, with no state of their own. They build
 * display text for instruments, securities, virtual orders and module states. They check number
 * and date formats, compute a futures conversion factor, and drive colour and sound-file dialogs
 * and sound combo boxes. They also adjust control padding, open book and trade-list windows on the
 * UI thread, find focused or visible controls, and fill a lazily built table of negative powers of
 * ten. The sound helpers share the "../sounds" folder, which is resolved against the process's
 * current directory.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using IxnoZa.Structures;
using Telerik.WinControls.UI;
using LorraLin.Fix;
using LorraLin.Logging;
using IxnoZa.Util;
using LorraLin.ClientServer;
using System.Drawing;
using Telerik.WinControls;
using LorraLin.Fix.Text;
using System.Globalization;
using System.Threading;
using LorraLin.Interface.Core.Feeding;
using uint32_t = System.UInt32;
using System.Diagnostics;
using LorraLin.Common;
using LorraLin.Common.Utils;
using Telerik.WinControls.Primitives;

#endregion

namespace LorraLin.Interface.Core
{
    internal static partial class Utils
    {
        #region General

        #region Basics

        /// <summary>
        /// Reduces the eight values pairwise in a tree of Math.Max calls, so each value is compared
        /// once and the order of arguments does not matter.
        /// </summary>
        internal static int Max(int v0, int v1, int v2, int v3, int v4, int v5, int v6, int v7)
        {
            return Math.Max(Math.Max(Math.Max(v0, v1), Math.Max(v2, v3)), Math.Max(Math.Max(v4, v5), Math.Max(v6, v7)));
        }

        /// <summary>
        /// Only an Unspecified kind is relabelled as Utc, keeping the same clock reading, so 10:30
        /// stays 10:30 and is not converted. Ticks below one millisecond are dropped because the
        /// value is rebuilt from its parts. Local and Utc values come back as they are.
        /// </summary>
        internal static DateTime GetProbablyUtcTime(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, DateTimeKind.Utc);
            }
            else
            {
                return dateTime;
            }
        }

        /// <summary>
        /// Mirror of GetProbablyUtcTime: an Unspecified value is relabelled as Local with the same
        /// clock reading and loses its sub-millisecond ticks; other kinds are returned unchanged.
        /// </summary>
        internal static DateTime GetProbablyLocalTime(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, DateTimeKind.Local);
            }
            else
            {
                return dateTime;
            }
        }

        /// <summary>
        /// With abbreviation "Qty" and full name "Quantity" this gives "Qty - Quantity"; equal
        /// names give the full name alone. The comparison is ordinal and case-sensitive.
        /// </summary>
        internal static string WriteColumnNamesIfDifferent(string abrevName, string fullName)
        {
            if (abrevName != fullName)
            {
                return string.Format("{0} - {1}", abrevName, fullName);
            }
            else
            {
                return fullName;
            }
        }

        /// <summary>
        /// Non-generic overload for doubles; the generic Swap below does the same for any type.
        /// </summary>
        internal static void Swap(ref double a, ref double b)
        {
            var tmp = a;
            a = b;
            b = tmp;
        }

        internal static void Swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        /// <summary>
        /// Picks the most specific qualifier present: the exchange first, then the security ID with
        /// its source, else the bare symbol. For example "ABC/XYZ" or "ABC/123-4".
        /// </summary>
        internal static string GetDesc(IInstrument instr)
        {
            if (instr.SecurityExchangeString != null)
                return instr.Symbol + "/" + instr.SecurityExchangeString;
            if (instr.SecurityID != null)
                return instr.Symbol + "/" + instr.SecurityID + "-" + instr.SecurityIDSourceString;
            return instr.Symbol;
        }

        /// <summary>
        /// Same priority as the IInstrument overload, read from the UI security's fields.
        /// </summary>
        internal static string GetDesc(UiSecurity sec)
        {
            if (sec.ExchangeString != null)
                return sec.Symbol + "/" + sec.ExchangeString;
            if (sec.SecurityID != null)
                return sec.Symbol + "/" + sec.SecurityID + "-" + sec.SecurityIDSource;
            return sec.Symbol;
        }

        /// <summary>
        /// useOrigVoId selects the original virtual order id instead of the current one. Robot "R1"
        /// and id 42 give "#R1-42"; with no robot id the result is "#42". The number is formatted
        /// with the invariant culture.
        /// </summary>
        internal static string GetDesc(VirtualOrder vo, bool useOrigVoId)
        {
            long voId = useOrigVoId ? vo.OrigVirtualOrderID : vo.VirtualOrderID;
            return "#" + (!String.IsNullOrEmpty(vo.RobotID) ? vo.RobotID + "-" + voId.ToStringInvariant() : voId.ToStringInvariant());
        }

        /// <summary>
        /// Maps each known state to its localized resource text; any other value falls back to the
        /// enum name.
        /// </summary>
        internal static string GetModuleStateName(ModuleState state)
        {
            switch (state)
            {
                case ModuleState.Ok: return Properties.Resources.OkAction;
                case ModuleState.Error: return Properties.Resources.ErrorRefStatus;
                case ModuleState.Warning: return Properties.Resources.WarningRefStatus;
                case ModuleState.NotUsed: return Properties.Resources.NotUsed;
                case ModuleState.Unknown: return Properties.Resources.Unknown;
                case ModuleState.Recovering: return Properties.Resources.RecoveryRefStatus;
                default: return state.ToString();
            }
        }

        /// <summary>
        /// Walks from the control up through every parent and overwrites control2 at each level
        /// that has a Text or Name, so the outermost such ancestor wins. Its Text is preferred over
        /// its Name, and null is returned when no level has either. The do-loop reads the control
        /// at once, so a null argument is not accepted.
        /// </summary>
        internal static string GetTopLevelControlTextOrName(Control control)
        {
            Control control2 = null;
            do
            {
                if (!string.IsNullOrEmpty(control.Text))
                {
                    control2 = control;
                }
                else if (!string.IsNullOrEmpty(control.Name))
                {
                    control2 = control;
                }
                control = control.Parent;
            }
            while (control != null);
            if (control2 != null)
            {
                if (!string.IsNullOrEmpty(control2.Text))
                {
                    return control2.Text;
                }
                if (!string.IsNullOrEmpty(control2.Name))
                {
                    return control2.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// The year and day are fixed only to build a valid date. "MMM" gives the current culture's
        /// abbreviated month name. A month outside 1 to 12 makes the DateTime constructor throw.
        /// </summary>
        internal static string GetMonthName3(int month)
        {
            return (new DateTime(2000, month, 1)).ToString("MMM");
        }

        /// <summary>
        /// Returns the last two digits only when the year lies in the same hundred-year block as
        /// today. While the current year is between 2000 and 2099, 2031 gives 31, but 1999 is
        /// returned unchanged as 1999.
        /// </summary>
        internal static int GetTwoDigitYear(int year)
        {
            DateTime today = DateTime.Today;
            int year2 = today.Year;

            int base100year2 = year2 % 100;
            int base100year = year % 100;

            if (year2 - base100year2 == year - base100year)
                return base100year;
            else
                return year;
        }

        /// <summary>
        /// Reads the elapsed time without stopping or resetting the stopwatch. The caller decides
        /// whether to restart it. Returns true and logs an error only when the time exceeds the
        /// user-configured warning threshold.
        /// </summary>
        internal static bool CheckDtgCellFormattingTimeWarning(Stopwatch sw, DataGridView dtg, DataGridViewColumn col)
        {
            var t = sw.Elapsed;
            if (t > Config.User.DtgCellFormattingWarningTime)
            {
                Log.Error("DataGrid - Cell formatting took a long time to process on column '{0}' of '{1}': {2}", dtg.Name, col.DataPropertyName, Print.PrintTime(t));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the separators and group sizes from the culture's NumberFormat and delegates to
        /// the overload below.
        /// </summary>
        internal static bool CheckDoubleBeforeParse(string str, CultureInfo ci)
        {
            return CheckDoubleBeforeParse(str, ci.NumberFormat.NumberDecimalSeparator, ci.NumberFormat.NumberGroupSeparator, ci.NumberFormat.NumberGroupSizes);
        }

        /// <summary>
        /// Checks only the digit grouping of the integer part, walking right to left from the last
        /// decimal separator, or from the end if there is none. Each group that closes at a group
        /// separator must be exactly numberGroupSizes[0] characters long. The leftmost group and
        /// any later group sizes are not checked. With "." and "," and size 3, "1,234.5" passes:
        /// the group "234" has size 4-1-1+1 = 3. "12,34.5" fails with size 2. A string with no
        /// group separator always passes.
        /// </summary>
        internal static bool CheckDoubleBeforeParse(string str, string decimalSeparator, string groupSeparator, int[] numberGroupSizes)
        {
            int decimalSeparatorLastIndex = str.LastIndexOf(decimalSeparator);
            if (decimalSeparatorLastIndex == -1)
                decimalSeparatorLastIndex = str.Length;

            int last = decimalSeparatorLastIndex - 1;
            while (last >= 0)
            {
                // Searches backwards over the last characters ending at index last, so only text
                // left of the group just measured is considered.
                int groupSeparatorLastIndex = str.LastIndexOf(groupSeparator, last, last);
                if (groupSeparatorLastIndex == -1)
                    break;

                // Number of characters between this separator and the previous boundary, with the
                // separator's own length excluded.
                int size = last - groupSeparatorLastIndex - groupSeparator.Length + 1;
                if (size != numberGroupSizes[0])
                    return false;

                last = groupSeparatorLastIndex - 1;
            }

            return true;
        }
        #endregion

        #region Conversions

        #region TimeSpan

        /// <summary>
        /// Parses the text as a DateTime with the exact format and keeps only its time of day, so
        /// durations of 24 hours or more cannot be expressed. On failure the result is
        /// TimeSpan.Zero.
        /// </summary>
        public static bool TryParseExact(string value, string format, IFormatProvider fp, out TimeSpan result)
        {
            DateTime dateTime;
            if (DateTime.TryParseExact(value, format, fp, DateTimeStyles.None, out dateTime))
            {
                result = dateTime.TimeOfDay;
                return true;
            }
            else
            {
                result = TimeSpan.Zero;
                return false;
            }
        }

        /// <summary>
        /// Formats the span as a time of day by adding it to today's midnight. A span of 26 hours
        /// formatted as "HH:mm" gives "02:00" because the extra day rolls into the date.
        /// </summary>
        public static string ToString(TimeSpan timeSpan, string format)
        {
            DateTime today = DateTime.Today;
            DateTime date = today.Add(timeSpan);
            return date.ToString(format);
        }

        #endregion

        #endregion

        #endregion

        #region UI

        #region RadGrid

        /// <summary>
        /// Case-insensitive text order, in the shape of a Comparison delegate for sorting menu
        /// items.
        /// </summary>
        internal static int CompareToolStripMenuItemByText(ToolStripMenuItem a, ToolStripMenuItem b)
        {
            return string.Compare(a.Text, b.Text, true);
        }

        #endregion

        #region DataGridView

        /// <summary>
        /// Returns the first column bound to the property name, or null; the match is exact and
        /// case-sensitive.
        /// </summary>
        internal static DataGridViewColumn GetColumnByPropertyName(DataGridView dtg, string propertyName)
        {
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (col.DataPropertyName == propertyName)
                    return col;
            }

            return null;
        }

        internal static int CompareColumnHeaderText(DataGridViewColumn a, DataGridViewColumn b)
        {
            return String.Compare(a.HeaderText, b.HeaderText, true);
        }

        internal static int CompareColumnDisplayIndex(DataGridViewColumn a, DataGridViewColumn b)
        {
            // Plain subtraction orders columns by on-screen position; display indexes are small
            // and non-negative, so it cannot overflow.
            return a.DisplayIndex - b.DisplayIndex;
        }
        #endregion

        #region Control

        /// <summary>
        /// Returns the price factor of one unit carried to futureDate, or double.MinValue after
        /// writing the reason to sbErrors. This happens when the date is in the past or the
        /// work-day count is negative, and callers must test for that value. The year fraction is
        /// work days over 252, so 126 work days become 0.5. A missing rate is passed on as -1 and
        /// converted to a continuous rate before pricing.
        /// </summary>
        internal static double GetFutureConversionMultiplier(string calculationTargetName, DateTime today, DateTime futureDate, SeparatorStringBuilder sbErrors)
        {
            if (futureDate < today)
            {
                sbErrors.Append(string.Format(Properties.Resources.CouldNotCalcWorkDaysForX0FromX1ToX2, calculationTargetName, today.ToShortDateString(), futureDate.ToShortDateString()) + " - " + Properties.Resources.ChosenDateInPast);
                return double.MinValue;
            }

            int workdays = OrderFormUtils.CalcAutoWorkDays(today, futureDate);
            if (workdays < 0)
            {
                sbErrors.AppendFormat(Properties.Resources.CouldNotCalcWorkDaysForX0FromX1ToX2, calculationTargetName, today.ToShortDateString(), futureDate.ToShortDateString());
                return double.MinValue;
            }

            var rate = DataManager.GetRate(workdays);
            double rateValue = rate ?? -1;
            const double unitPrice = 1;
            double result = WorkDays.ConvertToFuturePrice(unitPrice, workdays / 252d, WorkDays.ToContinuousRate(rateValue));

            return result;
        }

        /// <summary>
        /// Mostra uma caixa de seleção de cor, e se for escolhida uma durante a seleção a variável
        /// recebe essa cor, retornando true para indicar seleção. Caso contrário,
        /// o método retorna false, indicando que nenhuma alteração foi realizada na cor
        /// </summary>
        /// <param name="color">Cor atual</param>
        /// <returns>true caso tenha escolhido uma cor, false caso nenhuma cor foi selecionada</returns>
        internal static bool ShowColorDialog(ref Color color)
        {
            //Cria a caixa de diálogo para escolher a cor
            ColorDialog colorDialog = new ColorDialog();
            //Escolhe a cor
            colorDialog.CustomColors = new int[] { ColorToInt(color) };
            // The current colour is also placed as the only custom colour, so it stays available
            // in the custom palette of the dialog.
            colorDialog.Color = color;

            //Mostra a caixa e, caso a seleção foi confirmada, 
            //modifica a cor com essa nova cor
            DialogResult diagRslt = colorDialog.ShowDialog();
            // Only OK writes back to the ref parameter; any other result leaves color untouched
            // and returns false.
            if (diagRslt == DialogResult.OK)
            {
                color = colorDialog.Color;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mostra uma caixa de seleção de cor, e se for escolhida uma durante a seleção o controle 
        /// respectivo recebe essa cor, retornando true para indicar seleção. Caso contrário,
        /// o método retorna false, indicando que nenhuma alteração foi realizada na cor do controle
        /// </summary>
        /// <param name="control">Controle a ser setado com a nova cor</param>
        /// <param name="color">Cor atualmente selecionada (ou que será selecionada caso nada seja escolhido na caixa de cores)</param>
        /// <returns>true caso tenha escolhido uma cor, false caso nenhuma cor foi selecionada</returns>
        internal static bool ShowColorDialogAndAssignBackColor(Control control, out Color color)
        {
            //Cor atual
            color = control.BackColor;

            // If the dialog is cancelled, the out colour still holds the control's existing
            // BackColor, so callers always receive a usable value.
            if (ShowColorDialog(ref color))
            {
                control.BackColor = color;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Mostra uma caixa de seleção de cor, e se for escolhida uma durante a seleção o controle 
        /// respectivo recebe essa cor, retornando true para indicar seleção. Caso contrário,
        /// o método retorna false, indicando que nenhuma alteração foi realizada na cor do controle
        /// </summary>
        /// <param name="control">Controle a ser setado com a nova cor</param>
        /// <returns>true caso tenha escolhido uma cor, false caso nenhuma cor foi selecionada</returns>
        internal static bool ShowColorDialogAndAssignBackColor(Control control)
        {
            Color color;
            // Discards the chosen colour; only whether the control's BackColor changed is
            // reported.
            return ShowColorDialogAndAssignBackColor(control, out color);
        }
        #endregion

        #region List
        /// <summary>
        /// Only the capacity is matched to the source's count when it is an ICollection; the
        /// returned list is always empty. Other enumerables get a default list and are not
        /// enumerated here.
        /// </summary>
        internal static List<T> CreateListWithSameCount<T>(IEnumerable en)
        {
            ICollection col = en as ICollection;
            if (col != null)
                return new List<T>(col.Count);
            return new List<T>();
        }
        #endregion

        #region Sound
        /// <summary>
        /// Returns null on Cancel. Files inside the "../sounds" folder are stored relative to it,
        /// and files elsewhere keep their absolute path. The check appends a separator to the
        /// directory so that files directly in the folder match its trailing-slash form.
        /// </summary>
        internal static string ShowSoundConfigSelectDialog(IWin32Window owner)
        {
            OpenFileDialog dg = new OpenFileDialog();
            dg.AutoUpgradeEnabled = true;
            dg.CheckFileExists = true;
            dg.Filter = EventManager.Engine.Filter;
            DialogResult dgr = dg.ShowDialog(owner);
            if (dgr == DialogResult.Cancel)
                return null;
            Log.Trace("ShowSoundConfigSelectDialog - File ({0}) selected in Browse button", dg.FileName);
            string result = dg.FileName;
            string defaultPath = Path.GetFullPath("../sounds/");

            FileInfo selectedFile = new FileInfo(result);
            if ((selectedFile.DirectoryName + Path.DirectorySeparatorChar).StartsWith(defaultPath))
            {
                result = PathUtil.RelativePathTo(Path.GetFullPath("../sounds/"), result);
            }

            return result;
        }

        /// <summary>
        /// Adds one item per file in "../sounds", showing the file name with the full path as its
        /// value. Any exception, such as a missing folder, is swallowed, leaving the items added
        /// before it.
        /// </summary>
        public static void FillCmbWithDefaultSoundFiles(ComboBox cmb)
        {
            try
            {
                string[] originalSoundFiles = Directory.GetFiles("../sounds");
                foreach (string originalSoundPath in originalSoundFiles)
                {
                    FileInfo originalSoundFile = new FileInfo(originalSoundPath);
                    DataItem<string> item = new DataItem<string> { Description = originalSoundFile.Name, Value = originalSoundFile.FullName };
                    cmb.Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Tries three matches in order. First a DataItem whose name or full path equals soundPath.
        /// Then a plain string item already in the list, which is shown through Text. Then an
        /// existing file, which is appended and selected. If none match, the combo box is left as
        /// it was.
        /// </summary>
        public static void SelectSoundPath(ComboBox cmb, string soundPath)
        {
            for (int i = 0; i < cmb.Items.Count; ++i)
            {
                object item = cmb.Items[i];
                DataItem<string> strItem = item as DataItem<string>;
                if (strItem != null)
                {
                    if (strItem.Description == soundPath || strItem.Value == soundPath) // With "new" fileName or full path
                    {
                        cmb.SelectedIndex = i;
                        return;
                    }
                }
            }

            if (cmb.Items.Contains(soundPath))
            {
                cmb.Text = soundPath;
                return;
            }

            FileInfo fi = new FileInfo(soundPath);

            if (fi.Exists)
            {
                cmb.Items.Add(soundPath);
                cmb.SelectedIndex = cmb.Items.Count - 1;
            }
        }

        /// <summary>
        /// Inverse of SelectSoundPath: a selected DataItem yields its full path. Otherwise the
        /// typed text is used, and a bare file name with no slash or backslash is taken as relative
        /// to the "../sounds" folder.
        /// </summary>
        public static string RetrieveOriginalSoundPath(ComboBox cmb)
        {
            if (cmb.SelectedIndex != -1)
            {
                DataItem<string> di = cmb.SelectedItem as DataItem<string>;
                if (di != null)
                    return di.Value;
            }

            string origSoundPath = cmb.Text;
            if (origSoundPath.IndexOfAny(new char[] { '\\', '/' }) == -1)
                origSoundPath = "../sounds/" + origSoundPath; // Checked cmb.Text but can't find the reference
            return origSoundPath;
        }
        #endregion
        #endregion

        /// <summary>
        /// Robot "R1" and order "17" give "R1-17"; with no robot id only the order id is returned.
        /// </summary>
        internal static string GetFullVoId(IVirtualOrderItem voItem)
        {
            string robotId = voItem.RobotId;
            if (string.IsNullOrEmpty(robotId))
                return voItem.VirtualOrderId;
            return robotId + '-' + voItem.VirtualOrderId;
        }

        internal static string GetFullVoId(long voId)
        {
            // Looks the item up by id in DataManager before formatting it.
            return GetFullVoId(DataManager.GetBaseVirtualOrderItemFor(voId));
        }

        // Transforms in "Robo RobotID-VOId"
        internal static string GetFullVoIds(ICollection<long> voIds, string separator)
        {
            // The capacity hint allows about four characters per id.
            SeparatorStringBuilder sb = new SeparatorStringBuilder(separator, voIds.Count * (4)); // includes at least one ","
            foreach (long voId in voIds)
                sb.Append(GetFullVoId(voId));

            return sb.ToString();
        }

        /// <summary>
        /// Used for sequences without a count, so no capacity hint is given.
        /// </summary>
        internal static string GetFullVoIds(IEnumerable<long> voIds, string separator)
        {
            SeparatorStringBuilder sb = new SeparatorStringBuilder(separator); // includes at least one ","
            foreach (long voId in voIds)
                sb.Append(GetFullVoId(voId));

            return sb.ToString();
        }

        #region Lib
        /// <summary>
        /// Padding and Margin are structs returned by value, so the whole value is rebuilt with one
        /// side changed and assigned back. The same holds for the helpers below.
        /// </summary>
        internal static void SetPadingBottom(Control control, int bottom)
        {
            Padding padding = control.Padding;
            control.Padding = new Padding(padding.Left, padding.Top, padding.Right, bottom);
        }

        /// <summary>
        /// Works on a Padding value and returns the copy, leaving any control untouched.
        /// </summary>
        internal static Padding SetPadingBottom(Padding p, int bottom)
        {
            return new Padding(p.Left, p.Top, p.Right, bottom);
        }

        internal static void SetMarginLeft(Control control, int left)
        {
            Padding padding = control.Margin;
            control.Margin = new Padding(left, padding.Top, padding.Right, padding.Bottom);
        }

        internal static void SetMarginBottom(Control control, int bottom)
        {
            Padding padding = control.Margin;
            control.Margin = new Padding(padding.Left, padding.Top, padding.Right, bottom);
        }
        #endregion

        #region private methods

        /// <summary>
        /// The multiplier is treated as 1 within a tolerance of 0.00001, while the quotation form
        /// is compared exactly. Multiplier 1000 with form 100 gives "1000 / 100", and 1000 with
        /// form 1 gives "1000". Multiplier 1 with form 100 gives "100", and when both are 1
        /// valueIfone is returned. Numbers use the current culture's default formatting.
        /// </summary>
        private static string GetContractMultiplierDividedQuotationFormIfNotOne(StockInfo info, string valueIfone)
        {
            bool contractDiscrepPerUnit = (Math.Abs(info.ContractMultiplier - 1) > 0.00001);
            if (contractDiscrepPerUnit)
            {
                if (info.QuotationForm != 1)
                    return info.ContractMultiplier + " / " + info.QuotationForm;

                return info.ContractMultiplier.ToString();
            }
            else
            {
                if (info.QuotationForm != 1)
                    return info.QuotationForm.ToString();

                return valueIfone;
            }
        }
        #endregion

        #region FrmRobots.cs

        /// <summary>
        /// May be raised off the UI thread; BeginInvoke queues the window creation on the main
        /// form's thread without waiting for it.
        /// </summary>
        private static void OnNewBookRead(object sender, IUiSecurity uiSec)
        {
            FrmMain.Instance.BeginInvoke(new Action<object, IUiSecurity>(OnNewBookRead_UI), sender, uiSec);
        }

        private static void OnNewBookRead_UI(object sender, IUiSecurity uiSec)
        {
            // Opens a separate book window with the broker columns and symbol selector hidden,
            // locked to the given security.
            FrmBook frmBook = new FrmBook(FrmMain.Instance.UserContext, null);
            frmBook.Dtg.Columns["colBuyBroker"].Visible = false;
            frmBook.Dtg.Columns["colSellBroker"].Visible = false;
            frmBook.SymbolSelectorVisible = false;
            frmBook.ShowInTaskbar = true;
            frmBook.SetSecurity(uiSec);
            frmBook.Show();
        }
        #endregion

        #region FrmOrders.cs

        private static void OnNewTradeListRead(object sender, IUiSecurity uiSec)
        {
            // Same marshalling as OnNewBookRead: the trade-list window is created on the main
            // form's thread.
            FrmMain.Instance.BeginInvoke(new Action<object, IUiSecurity>(OnNewTradeListRead_UI), sender, uiSec);
        }

        private static void OnNewTradeListRead_UI(object sender, IUiSecurity uiSec)
        {
            FrmTradeList frmScreen = new FrmTradeList(FrmMain.Instance.UserContext);
            frmScreen.SymbolSelectorVisible = false;
            frmScreen.ShowInTaskbar = true;
            // The trade list takes the underlying Security object rather than the UI wrapper.
            frmScreen.SetSecurity(uiSec.Security);
            frmScreen.Show();
        }
        #endregion

        #region Win Forms stuff

        /// <summary>
        /// Verifies if the control is visible. It is the same as calling "control.Visible", but includes parent visibility
        /// </summary>
        public static bool IsVisible(this Control control)
        {
            // Looks up the non-public GetState method by reflection on the control's runtime type
            // and calls it with the fixed flag below. If the method cannot be found, it falls back
            // to the Visible property.
            MethodInfo getStateMtd = control.GetType().GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic);
            if (getStateMtd != null)
            {
                return (bool)getStateMtd.Invoke(control, new object[] { 2 });
            }
            else
            {
                return control.Visible;
            }
        }

        /// <summary>
        /// Verifies if the control is visible
        /// </summary>
        public static bool IsVisible(this DataGridViewElement elem)
        {
            // Tests the Visible bit of the element's state flags.
            return (elem.State & DataGridViewElementStates.Visible) != 0;
        }

        /// <summary>
        /// First follows ActiveControl through nested container controls as deep as it goes. Then
        /// it searches that control's children depth-first for one that has focus. Last it checks
        /// the control itself, and returns null for a null argument or when nothing is focused.
        /// </summary>
        internal static Control GetFocusedControl(this Control control)
        {
            if (control == null)
                return null;

            IContainerControl container;

            while ((container = control as IContainerControl) != null)
            {
                Control c = container.ActiveControl;
                if (c == null)
                    break;
                control = c;
            }

            foreach (Control i in control.Controls)
            {
                if (i.Focused)
                    return i;

                if (i.Controls.Count != 0)
                {
                    Control control2 = GetFocusedControl(i);
                    if (control2 != null)
                        return control2;
                }
            }

            if (control.Focused)
                return control;

            return null;
        }
        #endregion

        /// <summary>
        /// Returns 10 raised to minus power from a list where index i holds 10^-i: index 0 is 1 and
        /// index 3 is 0.001. On first use the list is built with at least indexes 0 to 10, or up to
        /// power if larger. Later, a too-short list is extended in place under Mutex until index
        /// power exists. Other requests for the same power re-check under the lock and, if it was
        /// already filled, call the method again to read it.
        /// </summary>
        private static decimal GetDecimalNegPowersOfTen(int power)
        {
            List<decimal> adec = _decimalNegPowersOfTen;
            if (adec == null)
            {
                lock (Mutex)
                {
                    if (_decimalNegPowersOfTen == null)
                    {
                        var len2 = Math.Max(10, power);
                        adec = new List<decimal>(len2 + 1);
                        adec.Add(decimal.One);
                        for (int i = 0; i < len2; i++)
                        {
                            adec.Add(adec[i] * (decimal)0.1);
                        }
                        return adec[power];
                    }
                }
                return GetDecimalNegPowersOfTen(power);
            }
            if (adec.Count < power)
            {
                lock (Mutex)
                {
                    if (adec.Count < power)
                    {
                        do
                        {
                            // Each new entry is the previous one times 0.1, computed in decimal,
                            // so values stay exact powers of ten.
                            adec.Add(adec[adec.Count - 1] * (decimal)0.1);
                        } while (adec.Count <= power);

                        return adec[power];
                    }
                }
                return GetDecimalNegPowersOfTen(power);
            }
            return adec[power];
        }
    }
}
