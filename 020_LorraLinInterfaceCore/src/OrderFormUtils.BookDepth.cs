/*
 * Holds helper and event code that an order form uses for its price, quantity, account, symbol
 * type, book depth, time and multi-edit controls. ConfigureBookDepthCtrl links a book depth combo
 * to its symbol combo through their Tag objects and stores the symbol's depth limits.
 * CheckFillBookDepth later reads those limits, together with the user's general and per-exchange
 * permissions and the configured maximum, to rebuild the combo's items and restore or choose a
 * selection. The validation handlers report through _errorValidator and, where one exists,
 * _warningValidator. Strategy value notifications that may arrive off the UI thread are passed to
 * the main form's thread before fat-finger quantity checks run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LorraLin.Common;
using LorraLin.Logging;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using System.Runtime.Remoting.Messaging;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace LorraLin.Interface.Core
{
    public partial class OrderFormUtils
    {

        /// <summary>
        /// 'k' or '*' multiplies by 1000 and 'm' by 1,000,000, so 25 then 'k' gives 25000. A
        /// product outside Minimum..Maximum is held to the nearer bound, as NumericUpDown's setter
        /// would throw for it. Handled keeps the letter out of the text.
        /// </summary>
        public static void nudAdd000_KeyPress(object sender, KeyPressEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            switch (e.KeyChar)
            {
                case 'k':
                case '*':
                    nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, nud.Value * 1000));
                    e.Handled = true;
                    break;
                case 'm':
                    nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, nud.Value * 1000000));
                    e.Handled = true;
                    break;
            }
        }

        public static void nudPrice_KeyPress(object sender, KeyPressEventArgs e)
        {            
            // Typing the culture's group separator inserts the decimal separator instead, so
            // pressing '.' in a culture whose decimal mark is ',' produces ','. Only the first
            // character of each separator string is compared.
            NumericUpDown nud = (NumericUpDown)sender;
            CultureInfo culture = CultureInfo.CurrentCulture;

            if (e.KeyChar == culture.NumberFormat.NumberGroupSeparator[0])
                e.KeyChar = culture.NumberFormat.NumberDecimalSeparator[0];
        }

        #region ====================  Public Methods  ====================

        public void InitAfterShown()
        {
            if (_timeUpdate != null)
            {
                // Self updates are switched off while the times are pushed in and the control
                // initialises, so it does not react to its own intermediate values, and are
                // switched back on at the end.
                _timeUpdate.UiSelfUpdates = false;
                UpdateTimeUpdate();
                _timeUpdate.InitAfterShown();
                _timeUpdate.UiSelfUpdates = true;
            }
        }

        internal void PrepareVirtualOrderLoad(VirtualOrder vo)
        {
            if (_timeUpdate != null)
            {
                // Asks the time control to allow a start time before the market opens when a
                // virtual order is about to be loaded.
                _timeUpdate.StartTimeBeforeMarketOpen = true;
            }
        }

        public void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            bool realOrdersExecuted = DataManager.GetRealOrdersExecuted(vo);
            // Once real orders have executed for this virtual order, every account combo and its
            // label are locked so the client cannot be changed. Symbol subscriptions are checked
            // whether or not that happens.
            if (realOrdersExecuted)
            {
                foreach (ClientAccountData acc in _cmbAccounts)
                {
                    acc.Cmb.Enabled = false;
                    acc.Lbl.Enabled = false;
                    Log.Trace("Accounts - OrderFormUtils.SetVirtualOrderLoaded CmbClient.Enabled = '{0}', Default client registered = '{1}'", acc.Cmb.Enabled, Config.User.DefaultClient);
                }
            }
            CheckSubscribeSymbols();
        }

        internal bool IsValidPx(Feeding.ISecurity sec, double px)
        {
            // Rejects NaN and very large negative values: anything below half of double.MinValue,
            // or whose tenfold value falls below float.MinValue. A value within 1e-10 of zero
            // passes only when the security allows negative prices, so 0.0 is invalid for a
            // security where AllowNegativePx is false.
            return
                !double.IsNaN(px) &&
                px >= double.MinValue / 2 &&
                px * 10 >= float.MinValue &&
                (!(Math.Abs(px) < 1e-10) || sec.AllowNegativePx);
        }
        internal void AddPriceToList(List<double> pxs, NumericUpDown nud)
        {
            // The inner text box is checked instead of Value because a blank control still has a
            // numeric Value. Blank becomes NaN so callers can tell an empty field from a real
            // zero.
            if (Utils.GetNumericUpDownTextBox(nud).Text.Trim().Length > 0)
                pxs.Add(((double)nud.Value));
            else
                pxs.Add(double.NaN);
        }
        internal void SetPrice(Feeding.ISecurity sec, NumericUpDown nud, double px)
        {
            // Valid prices are assigned without clamping, so px must fit the control's
            // Minimum..Maximum range. Otherwise the NumericUpDown setter throws.
            if (IsValidPx(sec, px))
            {
                // The NumericUpDown setter only refreshes its text when the value changes.
                // Stepping through Maximum forces a real change, so a zero is shown again even
                // when a blanked control still holds Value 0 from the invalid branch below.
                if (px == 0.0)
                    nud.Value = nud.Maximum;
                nud.Value = (decimal)px;
            }
            else
            {
                // Zeroes the value and then blanks the text, so AddPriceToList reads this control
                // back as NaN.
                nud.Value = decimal.Zero;
                Utils.GetNumericUpDownTextBox(nud).Text = "";
            }
        }

        internal void NotifyMultiEditRowInserted()
        {
            UpdateClientAccounts();
            
            // readOnlyAccount starts as true and is passed by reference. Its value after
            // validation is not used here.
            bool readOnlyAccount = true;
            ValidateAllControls(_parentFrmOrder, ref readOnlyAccount);
        }
        public string GetControlText(Control control)
        {
            TextBox txtControl = control as TextBox;
            if (txtControl != null)
                return txtControl.Text;

            // For a NumericUpDown the inner text box is read, so a blank entry returns "" rather
            // than the formatted Value.
            NumericUpDown nud = control as NumericUpDown;
            if (nud != null)
            {
                txtControl = Utils.GetNumericUpDownTextBox(nud);
                return txtControl.Text;
            }
            // Controls that are neither a TextBox nor a NumericUpDown only log a warning and yield
            // null, so callers must handle null.
            Log.Warning("Error in GetControlText(). Sender ({0}) can't be cast to TextBox or NumericUpDown", control.GetType());
            return null;
        }

        public SymbolType? CheckSymbolType(ComboBox cmbSymbol, ComboBox cmbSymbolType)
        {
            // The type combo is only changed when the symbol's type is known. Otherwise it keeps
            // its selection and null is returned.
            SymbolType? symbolType = DataManager.GetSymbolType(cmbSymbol.Text);

            if (symbolType.HasValue)
                DataItem<SymbolType>.SetSelectedItem<SymbolType>(cmbSymbolType, symbolType.Value);

            return symbolType;
        }

        public static char CheckAccountChars(string text)
        {
            // Returns the first character of text that the configured account character set does
            // not accept, or '\0' when all are accepted.
            return CheckChars(text, Config.Application.ClientAccountAcceptedChars);
        }

        public static int GetBookDepth(ComboBox comboBox)
        {
            // Every item is expected to be a DataItem<int>. When nothing is selected, an exception
            // is thrown that reports the item count, since an empty combo usually means no depth
            // was permitted.
            object selection = comboBox.SelectedItem;
            if (selection == null)
                throw new ApplicationException(string.Format("Book depth ComboBox has no selected item. Please, check user's permissions and configured profile. Number of items: {0}", comboBox.Items.Count));
            DataItem<int> item = (DataItem<int>)selection;
            return item.Value;
        }


        public static bool SetBookDepth(ComboBox comboBox, int value, bool createIfNotFound)
        {
            int index;
            DataItem<int> item;
            // Linear search by value. True is returned only when an existing item matches and gets
            // selected.
            for (index = 0; index < comboBox.Items.Count; index++)
            {
                item = (DataItem<int>)(comboBox.Items[index]);
                if (item.Value == value)
                {
                    comboBox.SelectedIndex = index;
                    return true;
                }
            }

            // Builds a label for the log message from the linked symbol row, such as "Row 2 / "
            // followed by the symbol text, or "BookDepth" when no symbol is linked. The null in
            // the conditional adds nothing to the string.
            BookDepthData data = comboBox.Tag as BookDepthData;
            string symbolDesc;
            if (data != null && data.SymbolData != null)
                symbolDesc = "Row " + data.SymbolData.Row + (data.SymbolData.CmbSymbol != null ? " / " + data.SymbolData.CmbSymbol.Text : null);
            else
                symbolDesc = "BookDepth";

            // When the value is missing and creation is not allowed, the combo is left as it was
            // and an error is logged.
            if(!createIfNotFound)
            {
                Log.Error("Book depth {0} won't be created for {1}'.", value, symbolDesc);
                return false;
            }

            // The missing depth is appended with its usual title and selected. The method still
            // returns false, so callers can tell that the value was not among the permitted items.
            comboBox.Items.Add(new DataItem<int>(value, GetBookDepthTitle(value)));
            comboBox.SelectedIndex = comboBox.Items.Count - 1;
            Log.Error("Book depth {0} had to be created for {1}'.", value, symbolDesc);
            return false;
        }

        protected static string GetBookDepthTitle(int depth)
        {
            // Depths -1, 0 and 4 get a resource description after the number, such as "0: " plus
            // the text. Any other depth is shown as its plain number, so 2 becomes "2".
            switch (depth)
            {
                case -1: return "-1: " + Properties.Resources.BookPlaceTakeWait;
                case  0: return  "0: " + Properties.Resources.BookPlaceTake;
                case  4: return  "4: " + Properties.Resources.NoAuctionProtectionAbrev12;
            }
            return depth.ToString();
        }

        public void CheckFillBookDepth(ComboBox cmbSymbol, ComboBox cmbBookDepth)
        {
            // int.MinValue means no lower limit. It stays that way unless the combo is linked to a
            // symbol.
            int minBookDepth = int.MinValue;
            BookDepthData data = (BookDepthData)cmbBookDepth.Tag;
            SymbolData symbolData = (data != null) ? data.SymbolData : null;
            
            PermissionSet perms = _context.Get<PermissionSet>();
            StockInfo info = (cmbSymbol != null) ? DataManager.GetInfo(cmbSymbol.Text.Trim()) : null;

            bool hasMinusOne = GetHasMinusOneBookDepth(perms, info);
            int maxBookDepth = GetMaxPlusBookDepth(perms, info);

            string exchangeStr = "?";
            // The early exits below only apply when the combo is linked to a symbol. Unlinked
            // combos are rebuilt on every call.
            if (cmbSymbol != null && symbolData != null && data != null)
            {             
                minBookDepth = symbolData.MinBookDepth;

                //Check if exchange was identified before
                if (info != null)
                {
                    // The Fix exchange stored in data is compared with the feed exchange. An
                    // unchanged exchange means the current items are still right, so nothing is
                    // rebuilt and the user's choice is kept.
                    if (Utils.AreEqual(info.Exchange, data.Exchange))
                        return; //Exchange wasn't changed, do nothing...

                    Log.Trace("OrderFormUtils.CheckFillBookDepth( cmbBookDepth.Name='{0}' )", cmbBookDepth.Name, data.Exchange, info.Exchange);
                    // Stores the new exchange before rebuilding, so the next call with the same
                    // symbol exchange returns early.
                    data.Exchange = info.Exchange.ToLorralinFix();

                    // exchangeStr is only used in the critical error below when no depth is
                    // selectable. It stays "?" for any other exchange.
                    switch (info.Exchange)
                    {
                        case Exchange.Bovespa: exchangeStr = "Bovespa"; break;
                        case Exchange.BMF: exchangeStr     = "BM&F"; break;
                    }
                }
                else
                {
                    // With an unknown exchange the list is not rebuilt once it holds more than one
                    // item, which avoids wiping a filled list while symbol info is still missing.
                    if (data.Exchange == LorraLin.Fix.Exchange.NOTSET && cmbBookDepth.Items.Count > 1)
                        return; //Exchange is unknown, but the BookDepth combobox was already filled
                }
            }

            //Limit to the maximum book depth configured for the symbol
            if (symbolData != null)
            {
                // The permission maximum is lowered to the symbol's own maximum.
                // ConfigureBookDepthCtrl's short overloads store int.MaxValue there, so they
                // impose no cap.
                if (maxBookDepth > symbolData.MaxBookDepth)
                    maxBookDepth = symbolData.MaxBookDepth;
            }

            // The previous selection is remembered before Clear, because clearing the items resets
            // SelectedIndex to -1.
            int previousValue = int.MinValue;
            if (cmbBookDepth.SelectedIndex != -1)
                previousValue = ((DataItem<int>)cmbBookDepth.SelectedItem).Value;

            cmbBookDepth.Items.Clear();
            // Depth -1 depends on its own permission, the configured maximum and the symbol
            // minimum. The permission-based maximum is not checked for it.
            if ((Config.Application.MaxBookDepth >= -1 && -1 >= minBookDepth) && hasMinusOne)
                cmbBookDepth.Items.Add(new DataItem<int>(-1, GetBookDepthTitle(-1)));

            // Each depth from 0 to 4 must pass the configured maximum, the symbol minimum and the
            // permission maximum. For example, with only the Pos2 permission, a configured maximum
            // of 3, a minimum of -1, no -1 permission and depth 0 allowed, the items are 0, 1 and
            // 2.
            if ((symbolData == null || symbolData.HasBookDepth0) && Config.Application.MaxBookDepth >= 0 && 0 >= minBookDepth && maxBookDepth >= 0)
                cmbBookDepth.Items.Add(new DataItem<int>(0, GetBookDepthTitle(0)));

            int i;
            for (i = 1; i <= 3; i++)
            {
                if (Config.Application.MaxBookDepth >= i && i >= minBookDepth && maxBookDepth >= i)
                    cmbBookDepth.Items.Add(new DataItem<int>(i, GetBookDepthTitle(i)));
            }
            if (Config.Application.MaxBookDepth >= 4 && 4 >= minBookDepth && maxBookDepth >= 4)
                cmbBookDepth.Items.Add(new DataItem<int>(4, "4: " + Properties.Resources.NoAuctionProtectionAbrev12));

            // The earlier choice is restored without creating it. If the new item set no longer
            // offers it, an error is logged and the combo is left with no selection.
            if (previousValue != int.MinValue)
            {
                SetBookDepth(cmbBookDepth, previousValue, false);
            }
            else if (ParentFrmOrder != null && ParentFrmOrder.IsMultiEditMaster)
            {
                return; //Nothing to do here
            }
            else if (!DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 1) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 0) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 2) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 3) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 4) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, 5) &&
                    !DataItem<int>.SetSelectedItem<int>(cmbBookDepth, -1) &&
                    cmbBookDepth.SelectedIndex == -1)
            {
                // With no items at all, a critical error is logged that names the exchange found
                // above. Otherwise the first item is selected.
                if (cmbBookDepth.Items.Count == 0)
                    Log.CriticalError("A seleção de profundidade de book não tem nenhum item selecionável. Por favor, peça à TI que verifique as suas permissões de apregoação para a bolsa '{0}'.", exchangeStr);
                else
                    cmbBookDepth.SelectedIndex = 0; //Use the first valid value if available, otherwise nothing
            }
        }

        internal static int GetMaxPlusBookDepth(PermissionSet perms, StockInfo info)
        {
            // Stays int.MinValue when no Pos permission applies. CheckFillBookDepth then offers
            // none of the depths 0 to 4.
            int maxBookDepth = int.MinValue;

            //1. Check general maximum allowed for any exchange
            if (perms.Has("Robot.Order.Proclaim.Pos5"))
                maxBookDepth = 5;
            else if (perms.Has("Robot.Order.Proclaim.Pos4"))
                maxBookDepth = 4;
            else if (perms.Has("Robot.Order.Proclaim.Pos3"))
                maxBookDepth = 3;
            else if (perms.Has("Robot.Order.Proclaim.Pos2"))
                maxBookDepth = 2;
            else if (perms.Has("Robot.Order.Proclaim.Pos1"))
                maxBookDepth = 1;
            else if (perms.Has("Robot.Order.Proclaim.Pos0"))
                maxBookDepth = 0;

            //2. Check maximum book depth allowed for Bovespa
            if (info == null || info.Exchange == Exchange.Bovespa || info.Exchange == Exchange.Unknown)
            {
                if (perms.Has("Robot.Order.Proclaim.Pos5.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 5);
                else if (perms.Has("Robot.Order.Proclaim.Pos4.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 4);
                else if (perms.Has("Robot.Order.Proclaim.Pos3.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 3);
                else if (perms.Has("Robot.Order.Proclaim.Pos2.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 2);
                else if (perms.Has("Robot.Order.Proclaim.Pos1.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 1);
                else if (perms.Has("Robot.Order.Proclaim.Pos0.BVSP"))
                    maxBookDepth = Math.Max(maxBookDepth, 0);
            }

            //3. Check maximum book depth allowed for BM&F
            if (info == null || info.Exchange == Exchange.BMF || info.Exchange == Exchange.Unknown)
            {
                if (perms.Has("Robot.Order.Proclaim.Pos5.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 5);
                else if (perms.Has("Robot.Order.Proclaim.Pos4.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 4);
                else if (perms.Has("Robot.Order.Proclaim.Pos3.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 3);
                else if (perms.Has("Robot.Order.Proclaim.Pos2.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 2);
                else if (perms.Has("Robot.Order.Proclaim.Pos1.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 1);
                else if (perms.Has("Robot.Order.Proclaim.Pos0.BMF"))
                    maxBookDepth = Math.Max(maxBookDepth, 0);
            }
            return maxBookDepth;
        }

        internal static bool GetHasMinusOneBookDepth(PermissionSet perms, StockInfo info)
        {
            //Check general maximum allowed for any exchange
            bool hasMinusOne = perms.Has("Robot.Order.Proclaim.Pos-1");

            //Check if has -1 for Bovespa
            if (info == null || info.Exchange == Exchange.Bovespa || info.Exchange == Exchange.Unknown)
                hasMinusOne |= perms.Has("Robot.Order.Proclaim.Pos-1.BVSP");

            //Check if has -1 for BM&F
            if (info == null || info.Exchange == Exchange.BMF || info.Exchange == Exchange.Unknown)
                hasMinusOne |= perms.Has("Robot.Order.Proclaim.Pos-1.BMF");
            return hasMinusOne;
        }

		internal void ConfigureBookDepthCtrl(ComboBox cmbBookDepth, ComboBox cmbSymbol, bool hasBookDepth0, int minBookDepth, int maxBookDepth, bool fill)
		{
			if (cmbSymbol != null)
			{
				// cmbSymbol.Tag must already hold a SymbolData. The depth limits are stored on it,
				// and the depth combo gets a BookDepthData pointing back to it, which is what
				// CheckFillBookDepth reads from the combo's Tag.
				SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
				symbolData.CmbBookDepth = cmbBookDepth;
				symbolData.HasBookDepth0 = hasBookDepth0;
				symbolData.MinBookDepth = minBookDepth;
				symbolData.MaxBookDepth = maxBookDepth;

				BookDepthData data = new BookDepthData();
				data.SymbolData = symbolData;
				cmbBookDepth.Tag = data;
			}

			// fill = false only wires the Tags. The items are then built by a later
			// CheckFillBookDepth call.
			if (fill)
				CheckFillBookDepth(cmbSymbol, cmbBookDepth);
		}

		internal void ConfigureBookDepthCtrl(ComboBox cmbBookDepth, ComboBox cmbSymbol, int minBookDepth = -1, bool fill = true)
		{
			// Allows depth 0 and uses int.MaxValue as the maximum, so only permissions and
			// configuration limit the upper end.
			ConfigureBookDepthCtrl(cmbBookDepth, cmbSymbol, true, minBookDepth, int.MaxValue, fill);
		}

		internal void ConfigureBookDepthCtrl(ComboBox cmbBookDepth, int minBookDepth, bool fill)
		{
			// With no symbol combo nothing is written to either Tag, so unless the combo's Tag was
			// set earlier, CheckFillBookDepth applies no symbol limits and counts permissions for
			// both exchanges.
			ConfigureBookDepthCtrl(cmbBookDepth, null, minBookDepth, fill);
		}

		internal void PrepareCmbBookDepth(ComboBox cmb)
        {
            // An existing selection is kept. Only an empty combo gets a default.
            if (cmb.SelectedIndex != -1)
                return;

            // The preference order here is 0, then -1, then 1 to 5, unlike CheckFillBookDepth,
            // which prefers 1 first.
            if (!DataItem<int>.SetSelectedItem<int>(cmb, 0) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, -1) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, 1) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, 2) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, 3) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, 4) &&
                !DataItem<int>.SetSelectedItem<int>(cmb, 5))
            {
                Log.Error("Não foi possível atribuir profundidade inicial válida para o controle de Profundidade de Book '{0}'", cmb.Name);
            }
        }

        internal void UpdateTimeUpdate()
        {
            if (_timeUpdate == null)
                return;

            TimeSpan internalDefaultStartTime, endOfTradingDayTime, endOfTradingDayTarget;
            string endSrc;
            TimeSpan resendTime;
            string startSrc;

            // The true argument and the out values come from GetStartEndTimes. MinValue or
            // MaxValue in any of them means the times are not available.
            GetStartEndTimes(true, out internalDefaultStartTime, out endOfTradingDayTime, out endOfTradingDayTarget, out endSrc, out resendTime, out startSrc);

            // The time control is left untouched until every time is known.
            if (internalDefaultStartTime == TimeSpan.MinValue || endOfTradingDayTime == TimeSpan.MaxValue ||
                endOfTradingDayTarget == TimeSpan.MaxValue || resendTime == TimeSpan.MaxValue)
            {
                return;
            }

            _timeUpdate.Exchange = GetSingleExchangeOrUnknown();

            _timeUpdate.SafeEndTimeSrc = endSrc;
            _timeUpdate.SafeStartTimeSrc = startSrc;

            // Start and end count as automatic only when enabled and the current effective time is
            // non-zero.
            bool isAutoStartTime = (_timeUpdate.AutoStartTimeEnabled && !(_timeUpdate.EffectiveStartOfTradingDayTime == TimeSpan.Zero));
            bool isAutoEndTime = (_timeUpdate.IsUntilEndOfDay && !(_timeUpdate.EffectiveEndOfTradingDayTime == TimeSpan.Zero));

            TimeSpan resendStartTime = ParentFrmOrder.ResendStartOfTradingDayTime;
            TimeSpan resendEndTime = ParentFrmOrder.ResendEndOfTradingDayTime;

            // Only the CashCarryOnClose strategy forces the end time to the end of the day.
            UiStrategy uiStrategy = (_parentFrmOrder != null ? _parentFrmOrder.Strategy : UiStrategy.None);
            bool isCapCloseEnabled = (uiStrategy == UiStrategy.CashCarryOnClose);

            //Update times. 
            if (isAutoStartTime || ParentFrmOrder.IsMultiEdit)
            {
                // A non-zero resend start time wins over the computed one when the form has resend
                // times set. Multi-edit forms always get their times replaced.
                if (ParentFrmOrder.ResendStartTimeSet && resendStartTime != TimeSpan.Zero)
                    _timeUpdate.EffectiveStartOfTradingDayTime = resendStartTime;
                else
                    _timeUpdate.EffectiveStartOfTradingDayTime = resendTime;

            }

            if (isAutoEndTime || isCapCloseEnabled || ParentFrmOrder.IsMultiEdit)
            {
                // The end time uses the resend end time under the same ResendStartTimeSet flag,
                // falling back to the target end of day.
                if (ParentFrmOrder.ResendStartTimeSet && resendEndTime != TimeSpan.Zero)
                    _timeUpdate.EffectiveEndOfTradingDayTime = resendEndTime;
                else
                    _timeUpdate.EffectiveEndOfTradingDayTime = endOfTradingDayTarget;
            }

            // Runs after the effective end time has been set, so CashCarryOnClose overrides it.
            if (isCapCloseEnabled)
                _timeUpdate.UpdateEndTimeToEndOfDay();

            // The end-of-day time is set last, followed by the title and label refreshes, so the
            // labels show the final values.
            _timeUpdate.EndOfTradingDayTime = endOfTradingDayTime;
            _timeUpdate.UpdateStartTimeTitleOnNew();
            _timeUpdate.UpdateLblEndTime();
        }

        #endregion

        #region ====================  Private Methods  ====================

        private void CheckAddIssuers(ref int destIssuersCount, string tittleMessage, List<Issuer> destIssuers, List<Issuer> candIssuers)
        {
            // Returns without adding when there are no candidates or when the running count
            // already reaches the candidate count. For example, a count of 5 with 3 candidates
            // adds nothing.
            if (candIssuers == null || destIssuersCount >= candIssuers.Count)
                return;

            // The candidates are copied so the caller's list is not changed by the removals and
            // the sort.
            candIssuers = new List<Issuer>(candIssuers);
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            // Issuers already in the destination are dropped to avoid duplicates.
            for (int i = candIssuers.Count - 1; i >= 0; i--)
            {
                if (destIssuers.Contains(candIssuers[i]))
                {
                    candIssuers.RemoveAt(i);
                }
            }
            if (candIssuers.Count == 0)
                return;

            candIssuers.Sort();

            // An issuer with an empty code and the title text acts as a group header. The counter
            // grows by the real issuers only, not the header.
            destIssuers.Add(new Issuer("", tittleMessage));
            destIssuersCount += candIssuers.Count;
            foreach (Issuer issuer in candIssuers)
                destIssuers.Add(issuer);
        }
        #endregion

        #region ====================  Private Methods : Events  ====================

        void ClearErrorsAndWarnings(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            // Clears the sender's error mark, and its warning mark when a warning validator
            // exists.
            _errorValidator.ValidateSuccess(control);
            if (_warningValidator != null)
                _warningValidator.ValidateSuccess(control);
        }

        private bool ValidateJumpQty(NumericUpDown nud)
        {
            // Hidden controls, and forms where the too-small check is turned off, pass at once.
            if (!nud.Visible)
                return true; // Nothing to do here

            if (!_validateJumpQtyTooSmall)
                return true;

            int minQty = Config.User.DefaultRoundLot;
            SymbolData data = (SymbolData)nud.Tag;
            StockInfo info = DataManager.GetInfo(data.CmbSymbol.Text.Trim());
            if (info != null)
                minQty = info.RoundLot;

            return true;
        }


        private void txtMaxShow_Validating(object sender, CancelEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            MaxShowData data = (MaxShowData)txt.Tag;
            double maxShow = ParseDouble(txt.Text, 0);

            // A disabled field is always valid, and any earlier error on it is cleared.
            if (!txt.Enabled)
            {
                _errorValidator.ValidateSuccess(txt);
                return;
            }

            // This handler reports through both validators, so a form that uses it must supply a
            // warning validator.
            if (_warningValidator == null)
                throw new InvalidOperationException("A _warningValidator is required when using nudMaxShow's default validation.");

            // Old results are cleared first, so each call reports only the current text.
            _errorValidator.ValidateSuccess(txt);
            _warningValidator.ValidateSuccess(txt);

            StockInfo info = DataManager.GetInfo(data.SymbolData.CmbSymbol.Text);
            Validator validator = _warningValidator;
            // A too-small max show is a hard error for Bovespa symbols and only a warning
            // elsewhere.
            if (info != null && info.Exchange == Exchange.Bovespa)
                validator = _errorValidator;
            
            if (validator != null && maxShow != 0 && validator != null && 
                data.SymbolData != null && data.SymbolData.CmbSymbol != null)
            {
                // The minimum is MaxShowMinMultiplier times the symbol's round lot, or the user's
                // default lot when the symbol is unknown. With a multiplier of 1 and a lot of 100,
                // a max show of 50 is flagged. The (int) cast drops any fraction.
                int roundLot = Config.User.DefaultRoundLot;
                if (info != null)
                    roundLot = info.RoundLot;
                validator.ValidateInt(txt, txt.Text, Validator.Compare.IsGreaterOrEqual, (int)(Config.User.MaxShowMinMultiplier * roundLot));
            }

            // The positive-value check only runs when no error is set yet, so a lot error is not
            // overwritten. When the box is unchecked the field is valid.
            if (_errorValidator.IsSuccess(txt))
            {
                if (data.ChkMaxShow.Checked)
                    _errorValidator.ValidateInt(txt, txt.Text, Validator.Compare.IsGreater, 0);
                else
                    _errorValidator.ValidateSuccess(txt);
            }
        }

        private void txtMaxShow_ValueChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            MaxShowData data = (MaxShowData)txt.Tag;
            double maxShow = ParseDouble(txt.Text, 0);
            // The checkbox follows the text: any non-zero max show checks it, and zero unchecks
            // it.
            data.ChkMaxShow.Checked = (maxShow != 0);

            // Re-validates at once. null is passed because the validating handler never reads its
            // event arguments.
            txtMaxShow_Validating(sender, null);
        }

        void nudJumpQty_ValueChanged(object sender, EventArgs e)
        {
            // Jump quantity checks are scheduled on value changes only when automatic validation
            // is on.
            if (_autoValidateJumpQtys)
                ScheduleValidateJumpQtys();
        }

        void nudJumpQty_Validating(object sender, CancelEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            // A disabled field passes, and its old error is cleared.
            if (!nud.Enabled)
            {
                _errorValidator.ValidateSuccess(nud);
                return;
            }

            TextBox txtJump = Utils.GetNumericUpDownTextBox(nud);
            // The inner text box is validated so the typed text, not the clamped Value, must be a
            // non-negative integer.
            _errorValidator.ValidateInt(nud, txtJump.Text, Validator.Compare.IsGreaterOrEqual, 0);

            //check the jump sizes only when this field changes, since it's the one introducing new constraints
            ScheduleValidateJumpQtys();
        }

        private void txtPercentage_Validating(object sender, CancelEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // A disabled field passes. An enabled one must be a non-negative number.
            if (!txt.Enabled)
            {
                _errorValidator.ValidateSuccess(txt);
                return;
            }

            _errorValidator.ValidateDouble(txt, txt.Text, Validator.Compare.IsGreaterOrEqual, 0);
        }

        private void nudPercentage_Validating(object sender, CancelEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            // Same rule as the text box version, applied to the control's decimal value.
            if (!nud.Enabled)
            {
                _errorValidator.ValidateSuccess(nud);
                return;
            }

            _errorValidator.ValidateDecimal(nud, Validator.Compare.IsGreaterOrEqual, 0);
        }



        private void txtRate_Validating(object sender, CancelEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Unlike the percentage checks, a hidden rate field also passes.
            if (!txt.Enabled || !txt.Visible)
            {
                _errorValidator.ValidateSuccess(txt);
                return;
            }
            _errorValidator.ValidateDouble(txt, txt.Text, Validator.Compare.IsGreaterOrEqual, 0);
        }

        private static char CheckChars(string text, string acceptedChars)
        {
            // Returns the first rejected character, or '\0' when every character is accepted or
            // text is empty. Whitespace is always accepted. For example, with "ABC" accepted, "A
            // B-C" returns '-'. With an empty accepted set the inner loop never runs, so the first
            // character, even a space, is returned.
            for (int i = 0; i < text.Length; i++)
            {
                int j = 0;
                for (; j < acceptedChars.Length; j++)
                {
                    if (Char.IsWhiteSpace(text[i]) || text[i] == acceptedChars[j]) //Ignores space
                    {
                        break; // Character is accepted by settings
                    }
                }
                if (j == acceptedChars.Length)
                    return text[i];
            }
            return '\0';
        } 
        #endregion

        #region ==================== Symbol Types ====================

        void OnSymbolTypeValidating(object sender, CancelEventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            // With no selection the type is treated as Unknown, which is still checked against the
            // strategy.
            SymbolType symbType = SymbolType.Unknown;

            DataItem<SymbolType> selected = (DataItem<SymbolType>)cmb.SelectedItem;
            if (selected != null)
                symbType = selected.Value; 

            // Without a parent form there is no strategy to check, so any type passes.
            bool formatted = (_parentFrmOrder == null || Config.Application.IsSymbolTypeEnabled(_parentFrmOrder.Strategy, symbType));
            if(formatted)
                _errorValidator.ValidateSuccess(cmb);
            else
                _errorValidator.ValidateError(cmb, "Tipo de papel desabilitado para esta estratégia.\nFavor contactar o chefe de mesa ou a TI.");
        }

        #region ====================  Fat Finger ====================

        private void OnAllStrategyValuesReceived_UI()
        {
            // Removes the warning that strategy values are missing, once they have all arrived.
            _parentFrmOrder.UcWarning.RemoveWarning(FATFINGER_SV_NOT_AVAILABLE_WARNING);
        }

        private void OnAllStrategyValuesReceived_NonUI()
        {
            Form frmMain = FrmMain.Instance;
            // Nothing is marshalled while the main form is not created, because BeginInvoke needs
            // a window handle.
            if (!frmMain.Created)
                return; // Application exiting, dying...

            // BeginInvoke queues the call on the main form's thread and returns without waiting
            // for the UI update.
            if (frmMain.InvokeRequired)
                frmMain.BeginInvoke(new Action(OnAllStrategyValuesReceived_UI));
            else
                OnAllStrategyValuesReceived_UI();
        }

        private void CheckValidateQtyFatFingers(string symbol)
        {
            // Does nothing unless fat-finger checks are enabled for the user.
            if (!Config.User.TicketFatFingerEnabled)
                return;

            foreach (var symbData in _symbols)
            {
                // A null symbol checks every row. Otherwise rows are matched on the exact symbol
                // text, without trimming.
                if (symbol == null || symbol == symbData.CmbSymbol.Text) // null => validate all controls
                {
                    // Collects the related and proportional quantity up-downs and text boxes of
                    // the row, and validates only those whose QtyData asks for the fat-finger
                    // check.
                    List<Control> allFatFingerControls = new List<Control>(symbData.RelatedQtyUpDowns.Count + symbData.ProportionalQtyUpDowns.Count);
                    allFatFingerControls.AddRange(symbData.RelatedQtyUpDowns.Cast<Control>());
                    allFatFingerControls.AddRange(symbData.RelatedQtyTextBoxes.Cast<Control>());
                    allFatFingerControls.AddRange(symbData.ProportionalQtyUpDowns.Cast<Control>());
                    allFatFingerControls.AddRange(symbData.ProportionalQtyTextBoxes.Cast<Control>());
                    foreach (Control ctrol in allFatFingerControls)
                    {
                        QtyData data = ctrol.Tag as QtyData;
                        if (data != null && (data.Options & ValidationOptions.FatFinger) != ValidationOptions.None)
                        {
                            ValidateQtyFatFinger(ctrol, null);
                        }
                    }
                }
            }
        }

        private void OnStrategyValueUpdated_UI(object sender, StrategyValue sv)
        {
            // Re-checks only the rows whose symbol matches the updated strategy value.
            CheckValidateQtyFatFingers(sv.securitySymbol);
        }

        private void OnStrategyValueUpdated_NonUI(object sender, StrategyValue sv)
        {
            Form frmMain = FrmMain.Instance;
            // Same marshalling as above: skipped while the main form is not created, queued to its
            // thread when called from another thread.
            if (!frmMain.Created)
                return; // Application exiting, dying...

            if (frmMain.InvokeRequired)
                frmMain.BeginInvoke(new Action<object, StrategyValue>(OnStrategyValueUpdated_UI), sender, sv);
            else
                OnStrategyValueUpdated_UI(sender, sv);
        }

        #endregion

        #endregion ==================== Symbol Types ====================

        #region ==================== Time Constraint ====================

        private static TimeSpan Min(TimeSpan a, TimeSpan b)
        {
            // On a tie, b is returned. The same holds for the other Min and Max helpers.
            return (a < b) ? a : b;
        }

        private static TimeSpan Max(TimeSpan a, TimeSpan b)
        {
            return (a > b) ? a : b;
        }

        private static DateTime Min(DateTime a, DateTime b)
        {
            return (a < b) ? a : b;
        }

        private static DateTime Max(DateTime a, DateTime b)
        {
            return (a > b) ? a : b;
        }

        private static TimeSpan MaxIf(bool value, TimeSpan a, TimeSpan b)
        {
            // true takes the larger value and false the smaller. MinIf does the opposite.
            return value ? Max(a, b) : Min(a, b);
        }
        private static TimeSpan MinIf(bool value, TimeSpan a, TimeSpan b)
        {
            return value ? Min(a, b) : Max(a, b);
        } 

        #endregion

        #region ==================== BookDepth ==================== 

        private void OnMultiEditBookDepthValidation(Control control, MultiEditTextParsingArgs e)
        {
            ComboBox cmb = (ComboBox)control;
            int newValue;
            // Text that is not an integer is ignored and the selection stays as it was.
            if (!int.TryParse(e.Text, out newValue))
                return;

            // Selects the item with that depth. The result is ignored, so a depth missing from the
            // list changes nothing.
            DataItem<int>.SetSelectedItem<int>(cmb, newValue);
        }

        #endregion

        #region ==========  Multi edit event handlers  ==========

        //Signals all symbols again when the form becomes visible and they need an update.
        private void OnFrmOrderVisibleChanged(object sender, EventArgs e)
        {
            if (!_parentFrmOrder.Visible || !_symbolsNeedUpdate)
                return;

            // The flag is cleared before signalling, so each pending update is sent once per time
            // the form is shown.
            _symbolsNeedUpdate = false;
            foreach (SymbolData symbol in _symbols)
            {
                symbol.Signal();
            }
        }

        #endregion
    }
}
