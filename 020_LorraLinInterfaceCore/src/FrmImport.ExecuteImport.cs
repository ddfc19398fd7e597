/*
 * Validates a grid of imported order rows and then hands them to an order importer, as part of the
 * import form. ExecuteImport gathers blocking problems and non-blocking warnings into two separate
 * lists, checking client accounts, quantity columns, quote availability, fat-finger limits and
 * exchange permissions. Any error stops the import with a message box, and warnings need a Yes
 * from the user before anything runs. After that it picks and runs an importer for the current
 * order type, then either closes the form with OK or re-enables its buttons. SetColumnText sets a
 * custom title on the check box of an import column and keeps that title in the box's tag.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using IxnoZa.Structures;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.ClientServer;
using System.Diagnostics;
using LorraLin.Broker;
using EFMsgs;
using Telerik.WinControls.UI;
using LorraLin.Interface.Core.Orders;
using static LorraLin.Interface.Core.FrmImport;
using LorraLin.AutoUpdate;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : Form
    {
        /// <summary>
        /// Runs the whole check-then-import sequence for the rows in _table/ImportedValues. If
        /// showContextMenu is true, the directional, stop-loss and multileg types open a menu of
        /// strategies on the quick-orders button instead of importing at once. Every exception is
        /// caught at the end and shown to the user, so a failure never escapes to the caller.
        /// </summary>
        protected virtual void ExecuteImport(bool showContextMenu)
        {
            try
            {
                if (Log.HasTrace) 
                {
                    // Builds a "; "-separated list of the visible grid columns for the trace line,
                    // so the log shows which columns the user chose to import.
                    SeparatorStringBuilder cols = new SeparatorStringBuilder("; ");
                    foreach (DataGridViewColumn c in dtg.Columns)
                    {
                        if (!c.Visible) continue;
                        string n;
                        // A ColumnAndIndex tag marks a per-leg column, which is logged as its
                        // Column text followed by its leg Index. Any other column is logged by its
                        // DataPropertyName.
                        if (c.Tag is ColumnAndIndex)
                        {
                            ColumnAndIndex c2 = (ColumnAndIndex)c.Tag;
                            n = c2.Column.ToString() + c2.Index;
                        }
                        else
                        {
                            n = c.DataPropertyName;
                        }
                        cols.Append(n);
                    }

                    LorraLin.Logging.Log.Trace("FrmImport.ExecuteImport( showContextMenu={0} ) - OrderType: {1} Row.Count: {2} Imported columns: {3}", showContextMenu, this.CurrentOrderType, _table.Rows.Count, cols);
                }

                bool importedSuccessfully = false;
                // Errors are kept apart by a blank line. Whatever ends up here aborts the import
                // before any importer is built.
                SeparatorStringBuilder errors = new SeparatorStringBuilder(Environment.NewLine + Environment.NewLine);

                // valida clientes
                if (chkClientAccount.Visible)
                {
                    // A restricted user may only use accounts that belong to one of the clients
                    // sent by the server. Account lookup depends on the exchange, so the first-leg
                    // symbol decides which account of each client is compared.
                    if (Config.User.IsRestricted)
                    {
                        HashSet<string> invalidClients = new HashSet<string>();

                        for (int i = 0; i < ImportedValues.Rows.Count; i++)
                        {
                            DataRow dr = ImportedValues.Rows[i];
                            // Stays Undefined when the first-leg symbol column is hidden, and then
                            // GetAccount is asked for the Undefined exchange.
                            Exchange account = Exchange.Undefined;

                            if (colSymbol0.Visible)
                            {
                                string symbol = dr["Symbol0"] as string;
                                // Any symbol problem records one error and breaks out of the row
                                // loop, so later rows are not checked for accounts.
                                if(symbol == null) { errors.AppendFormat(Properties.Resources.UnknownSymbolsImportedCantImport, symbol); break; }

                                StockInfo si = DataManager.GetInfo(symbol);
                                if (si == null) { errors.Append(string.Format(Properties.Resources.UnknownSymbolsImportedCantImport, symbol) + " (" + Properties.Resources.SymbolRequiredToFiGureAccount + ")"); break; }
                                if (si.Exchange == Exchange.Undefined) { errors.AppendFormat("Invalid exchange for symbol '{0}'", symbol); break; }
                                account = si.Exchange;
                            }
                            if (colClientAccount.Visible)
                            {
                                bool allowed = false;
                                string cliAccount = dr["ClientAccount"] as string;
                                if (cliAccount != null) 
                                {
                                    // Loops over every client and marks the row allowed if any
                                    // client's account for this exchange equals the imported text
                                    // exactly.
                                    foreach (TradingClient tc in DataManager.ClientsFromServer)
                                    {
                                        string tcAccount = tc.GetAccount(account);
                                        if (tcAccount == cliAccount)
                                        {
                                            allowed = true;
                                        }
                                    }
                                    // A HashSet lists each rejected account once, even when it
                                    // appears on many rows. Rows with no account are skipped.
                                    if (!allowed) invalidClients.Add(cliAccount);
                                }
                            }
                        }
                        if (invalidClients.Count != 0)
                        {
                            errors.AppendFormat(Properties.Resources.AccountsXNotConfiguredForRestrictedUser, Print.PrintEnumerable(invalidClients, ", "));
                        }
                    }
                    else
                    {
                        // An unrestricted user may use any account, so only the characters are
                        // checked. CheckAccountChars returns the first character it rejects, or 0
                        // when all are accepted, and each bad row adds its own error.
                        for (int i = 0; i < ImportedValues.Rows.Count; i++)
                        {
                            DataRow dr = ImportedValues.Rows[i];
                            string cliAccount = dr["ClientAccount"] as string;

                            if(cliAccount != null)
                            {
                                char res = OrderFormUtils.CheckAccountChars(cliAccount);
                                if (res != 0)
                                {
                                    errors.AppendFormat(Properties.Resources.InvalidCharacterX0InX, res, Properties.Resources.ClientAccount.ToLower() + ": '" + cliAccount + "'");
                                }
                            }
                        }
                    }
                }
            
                

                // valida qtd oder/fin
                if (CurrentOrderType == OrderType.Directional)
                {
                    // A directional import must carry exactly one of the two amount columns,
                    // first-leg quantity or financial limit. Having neither or both is an error.
                    if (!colOrderQty0.Visible && !colFinancialLim0.Visible)
                    {
                        errors.AppendFormat(Properties.Resources.FieldXOrYNeeded, colOrderQty0.HeaderText, colFinancialLim0.HeaderText);
                    }
                    else if (colOrderQty0.Visible && colFinancialLim0.Visible)
                    {
                        errors.AppendFormat(Properties.Resources.JustSubmitXOrY, colOrderQty0.HeaderText, colFinancialLim0.HeaderText);
                    }
                    else if (colOrderQty0.Visible || colFinancialLim0.Visible)
                    {
                        // When exactly one amount column is shown, rows are scanned until the
                        // first one whose cell is empty. DBNull prints as an empty string, so
                        // missing cells are caught too. Only that first row is reported.
                        for (int i = 0; i < ImportedValues.Rows.Count; i++)
                        {
                            DataRow dr = ImportedValues.Rows[i];
                            if (colOrderQty0.Visible)
                            {
                                string qtd = dr["OrderQty0"].ToString();
                                if (string.IsNullOrEmpty(qtd))
                                {
                                    errors.AppendFormat(Properties.Resources.FillColumXAndTryAgain, colOrderQty0.HeaderText);
                                    break;
                                }
                            }
                            else if (colFinancialLim0.Visible)
                            {
                                string qtd = dr["FinancialLim0"].ToString();
                                if (string.IsNullOrEmpty(qtd))
                                {
                                    errors.AppendFormat(Properties.Resources.FillColumXAndTryAgain, colFinancialLim0.HeaderText);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Warnings are shown together in one Yes/No question further down. Fat-finger
                // findings can also be added here when blocking is off.
                var warnings = new SeparatorStringBuilder(Environment.NewLine + Environment.NewLine);

                // estimated prices are enabled, but they are not available yet
                if (svr.Visible) // check only when it is meaningful
                {
                    // If quotes for some symbols have not arrived yet, the warning lists the
                    // pending symbols. It also says that price-based fat-finger checks cannot be
                    // estimated for them.
                    if (svr.State != RequestState.RequestedAndReceived)
                    {
                        string symbolsOutWatchList = Print.PrintEnumerable(svr.PendingSymbols, ", ");
                        warnings.Append(Properties.Resources.XWaitingQuotes12.Format0(symbolsOutWatchList) + ".  " + Properties.Resources.CrossFatFingerCantBeEstimatedPriceOfXIsNotAvailable.Format0(symbolsOutWatchList));
                        var cs = FrmConnecting.Data;
                        // While the connection is still being made, the warning also shows the
                        // source currently being loaded. The progress value is read but not used.
                        if (!cs.IsDone)
                        {
                            string source;
                            double progress;
                            cs.GetStatus(out source, out progress);
                            warnings.Append(Properties.Resources.Connecting + ":    " + source);
                        }
                    }
                }

                // fatfinger parâmetros

                if (Config.User.TicketFatFingerEnabled)
                {

                    // Collects fat-finger breaches on their own. After all rows are checked they
                    // go either to the errors or to the front of the warnings.
                    SeparatorStringBuilder e = new SeparatorStringBuilder(Environment.NewLine + Environment.NewLine);

                    var doValidateCashQtyFromQty = Config.User.TicketCrossValidateFatFingerCashQtyFromQty;

                    for (int i = 0; i < _table.Rows.Count; i++)
                    {
                        DataRow dr = _table.Rows[i];

                        // Walks the legs of a row through the columns Symbol0, OrderQty0,
                        // FinancialLim0, then index 1, and so on. It stops at the first index
                        // where none of the three has a value, so a row's legs must be numbered
                        // without gaps.
                        for (int j = 0; ; j++)
                        {
                            bool valid = false;

                            try
                            {
                                string symbol = null;
                                // double.MinValue marks a quantity or cash amount that was not
                                // given for this leg.
                                double qty = double.MinValue, cashQty = double.MinValue;
                                StockInfo stockInfo = null;

                                string symColName = "Symbol" + j;
                                if (_table.Columns.Contains(symColName) && dr[symColName] != DBNull.Value)
                                {
                                    valid = true;
                                    symbol = dr[symColName].ToString();
                                    stockInfo = DataManager.GetInfo(symbol);
                                }

                                {
                                    string qtyColName = "OrderQty" + j;
                                    if (_table.Columns.Contains(qtyColName) && dr[qtyColName] != DBNull.Value)
                                    {
                                        valid = true;
                                        qty = (double)dr[qtyColName];
                                    }
                                }

                                {
                                    string cashColName = "FinancialLim" + j;
                                    if (_table.Columns.Contains(cashColName) && dr[cashColName] != DBNull.Value)
                                    {
                                        valid = true;
                                        cashQty = (double)dr[cashColName];
                                    }
                                }

                                bool validateCashQty = true;
                                decimal cashQtyWarn = -1, cashQtyErr = -1;
                                // Limits start at -1 and are replaced only for BOVESPA, BMF or
                                // unknown symbols. For an unknown symbol both exchanges apply and
                                // the smaller limit wins. Example: a BOVESPA cash warning of
                                // 1,000,000 and a BMF one of 500,000 give 500,000.
                                if (stockInfo == null || stockInfo.Exchange == Exchange.BOVESPA)
                                {
                                    cashQtyWarn = Config.User.TicketBvspCashQtyFatFingerWarn;
                                    cashQtyErr = Config.User.TicketBvspCashQtyFatFingerError;
                                }
                                if (stockInfo == null || stockInfo.Exchange == Exchange.BMF)
                                {
                                    cashQtyWarn = stockInfo == null ? Math.Min(cashQtyWarn, Config.User.TicketBmfCashQtyFatFingerWarn) : Config.User.TicketBmfCashQtyFatFingerWarn;
                                    cashQtyErr = stockInfo == null ? Math.Min(cashQtyErr, Config.User.TicketBmfCashQtyFatFingerError) : Config.User.TicketBmfCashQtyFatFingerError;

                                    // A known BMF symbol skips every cash check, direct or
                                    // estimated, when BMF cash fat-finger is turned off.
                                    if (stockInfo != null && !Config.User.TicketBmfCashQtyFatFingerEnabled)
                                    {
                                        validateCashQty = false;
                                    }
                                }

                                if (qty != double.MinValue)
                                {
                                    decimal qtyWarn = -1, qtyErr = -1;

                                    // Uses the same exchange rules as the cash limits, so an
                                    // unknown symbol gets the stricter of the two quantity limits.
                                    if (stockInfo == null || stockInfo.Exchange == Exchange.BOVESPA)
                                    {
                                        qtyWarn = Config.User.TicketBvspQtyFatFingerWarn;
                                        qtyErr = Config.User.TicketBvspQtyFatFingerError;
                                    }
                                    if (stockInfo == null || stockInfo.Exchange == Exchange.BMF)
                                    {
                                        qtyWarn = stockInfo == null ? Math.Min(qtyWarn, Config.User.TicketBmfQtyFatFingerWarn) : Config.User.TicketBmfQtyFatFingerWarn;
                                        qtyErr = stockInfo == null ? Math.Min(qtyErr, Config.User.TicketBmfQtyFatFingerError) : Config.User.TicketBmfQtyFatFingerError;
                                    }

                                    // The 0.00001 tolerance makes a value equal to the limit count
                                    // as over it. Example: with an error limit of 10,000, both
                                    // 10,000 and 9,999.999995 are rejected. The continue skips
                                    // this leg's other checks and moves to the next leg.
                                    if (qty >= (double)qtyErr - 0.00001)
                                    {
                                        e.Append((Properties.Resources.QuantityX0IsMoreThanConfiguredFatfingerX1.Format(Utils.PrintQuantity(stockInfo, qty), Utils.PrintQuantity(stockInfo, qtyErr))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol));
                                        continue;
                                    }
                                    else if (qty >= (double)qtyWarn - 0.00001)
                                    {
                                        warnings.Append((Properties.Resources.QuantityX0IsMoreThanConfiguredFatfingerX1.Format(Utils.PrintQuantity(stockInfo, qty), Utils.PrintQuantity(stockInfo, qtyWarn))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol) + " (" + Properties.Resources.Warning_ + ")");
                                    }


                                    // validáção por qty com base no último preço
                                    if (validateCashQty && doValidateCashQtyFromQty)
                                    {
                                        StrategyValue sv = svr.GetStrategyValue(symbol);
                                        if (sv != null)
                                        {
                                            float lastPrice = Utils.GetLastPrice(sv);
                                            double cashQtyCalc = Utils.CalcVolume(stockInfo, lastPrice, qty);
                                            string calc = Utils.GetCalcVolumeFormula(stockInfo, lastPrice, qty);
                                            if (cashQtyCalc >= (double)cashQtyErr - 0.00001)
                                            {
                                                e.Append((Properties.Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2.Format(Utils.PrintQuantity(stockInfo, cashQtyCalc), calc, Utils.PrintQuantity(stockInfo, cashQtyErr))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol));
                                                // An estimated breach skips the direct cash check
                                                // for this leg as well.
                                                continue;
                                            }
                                            if (cashQtyCalc >= (double)cashQtyWarn - 0.00001)
                                            {
                                                warnings.Append((Properties.Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2.Format(Utils.PrintQuantity(stockInfo, cashQtyCalc), calc, Utils.PrintQuantity(stockInfo, cashQtyWarn))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol) + " (" + Properties.Resources.Warning_ + ")");
                                            }
                                        }
                                    }
                                }

                                // Checks the imported financial limit itself against the same cash
                                // limits, again with the error tested before the warning.
                                if (validateCashQty && cashQty != double.MinValue)
                                {
                                    if (cashQty >= (double)cashQtyErr - 0.00001)
                                    {
                                        e.Append((Properties.Resources.CashQtyX0IsMoreThanConfiguredFatfingerX1.Format(Utils.PrintQuantity(stockInfo, cashQty), Utils.PrintQuantity(stockInfo, cashQtyErr))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol));
                                        continue;
                                    }
                                    if (cashQty >= (double)cashQtyWarn - 0.00001)
                                    {
                                        warnings.Append((Properties.Resources.CashQtyX0IsMoreThanConfiguredFatfingerX1.Format(Utils.PrintQuantity(stockInfo, cashQty), Utils.PrintQuantity(stockInfo, cashQtyWarn))) + " - " + Properties.Resources.LineX0OfX1.Format(i + 1, symbol) + " (" + Properties.Resources.Warning_ + ")");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one leg is logged and treated as no finding. The
                                // loop still moves on to the next leg if this one had data.
                                Log.Exception("Could not validate FatFinger for imported line #{0}", ex, i + 1);
                            }

                            if (!valid)
                                break;
                        }
                    }

                    if (e.Length != 0)
                    {
                        // The user setting decides whether fat-finger breaches block the import or
                        // only ask for confirmation. If they only ask, they go ahead of the other
                        // warnings as one block.
                        if (Config.User.TicketFatFingerBlockOnError)
                        {
                            errors.Append(e);
                        }
                        else
                        {
                            warnings.Insert(0, e.ToString());
                        }
                    }
                }


                // valida permissões

                PermissionSet ps = _context.Get<PermissionSet>();

                // Every leg symbol of every row is checked against the exchange permissions from
                // the form context. Each failure gets the row number counted from 1.
                for (int i = 0; i < _table.Rows.Count; i++)
                {
                    DataRow dr = _table.Rows[i];
                    
                    for (int j = 0; ;j++)
                    {
                        bool valid = false;
                        string symbol = null;

                        string symColName = "Symbol" + j;
                        if (_table.Columns.Contains(symColName) && dr[symColName] != DBNull.Value)
                        {
                            valid = true;

                            symbol = dr[symColName].ToString();

                            string permissionError = OrderFormUtils.GetSymbolExchangePermissionsValidatingError(ps, symbol);
                            if (!string.IsNullOrEmpty(permissionError))
                            {
                                errors.Append(permissionError + " " + Properties.Resources.LineX0.Format(i + 1));
                            }
                        }

                        if (!valid)
                            break;
                    }
                }

               

                // The full error text is logged, but the message box shows at most the first 4096
                // characters followed by "...".
                if (errors.Length != 0)
                {
                    string error = errors.ToString();
                    Log.CriticalError(Properties.Resources.CantImportBasketBecauseofX + ": " + error);
                    if (error.Length > 4096)
                    {
                        error = error.Substring(0, 4096) + "...";
                    }
                    MessageBox.Show(this, Properties.Resources.CantImportBasketBecauseofX + Environment.NewLine + Environment.NewLine + error, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (warnings.Length != 0)
                {
                    // The dialog is cut to MsgBoxMaxChars with a note saying so. The logged copy
                    // keeps the full text and has the same note inserted at the cut point, so the
                    // log shows what the user actually saw.
                    string question = Properties.Resources.Warnings + ":" + Environment.NewLine + warnings + Environment.NewLine + Environment.NewLine + Properties.Resources.ContinueAnyway;

                    string TooLongTextMsgBoxMaxChars = "(" + Properties.Resources.TextTrimmedAtX0Chars + ")";

                    string origQuestion = question;
                    if (question.Length > MsgBoxMaxChars)
                    {
                        string cs = TooLongTextMsgBoxMaxChars.Format(MsgBoxMaxChars);
                        question = question.Substring(0, MsgBoxMaxChars) + ". " + cs;
                        origQuestion = origQuestion.Insert(MsgBoxMaxChars, cs);
                    }

                    DialogResult r = MessageBox.Show(this, question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    Log.Info("User answered '{0}' to question: {1}", r, origQuestion);
                    // Any answer other than Yes, including closing the dialog, cancels without
                    // importing.
                    if (r != DialogResult.Yes)
                        return;
                }

                switch (CurrentOrderType)
                {
                    case OrderType.StopLoss:
                        // For stop-loss, a gain send or trigger price column cannot be combined
                        // with either loss-increment column. The message names the first checked
                        // column of each pair.
                        if (chkGainSendPx.Checked || chkGainTriggerPx.Checked)
                        {
                            if (chkOrderLossInc.Checked || chkPriceInitOrderLossInc.Checked)
                            {
                                string col1 = chkGainSendPx.Checked ? chkGainSendPx.Text : chkGainTriggerPx.Text, col2 = chkOrderLossInc.Checked ? chkOrderLossInc.Text : chkPriceInitOrderLossInc.Text;
                                ShowWarning(Properties.Resources.CantImportBasketBecauseofX + " " + Properties.Resources.ColumnX0IsNotValidWithX1.Format(col1, col2));
                                return;
                            }
                        }
                        break;
                }

                // define operação

                if (_execute)
                {
                    switch (CurrentOrderType)
                    {
                        case OrderType.ChildOrder:
                            // Child orders have no strategy menu, so a context-menu request only
                            // logs and returns.
                            if (showContextMenu)
                            {
                                Log.CriticalError("Cannot show context menu for this order type ({0})", CurrentOrderType);
                                return;
                            }
                            // ConfigureOrderImporter has to leave a SimpleOrderImporter in
                            // _activeImporter, because it is cast here before
                            // AllocateOrderImporter and Import run.
                            ConfigureOrderImporter();
                            SimpleOrderImporter soi = (SimpleOrderImporter)_activeImporter;
                            AllocateOrderImporter();
                            importedSuccessfully = soi.Import(this);
                            break;
                        case OrderType.Directional:
                        case OrderType.StopLoss:
                        case OrderType.Multileg:
                            if (CurrentOrderType == OrderType.Multileg)
                            {
                                // salva
                                if (nudNumLegs.Value != Config.User.ImportNumLegs)
                                {
                                    Config.User.ImportNumLegs = (int)nudNumLegs.Value;
                                }
                            }

                           

                            // Closes any importer left from an earlier attempt before a new one is
                            // built, so only one is active at a time.
                            if (_activeImporter != null)
                            {
                                _activeImporter.Close();
                                _activeImporter = null;
                            }

                            VirtualOrderImporter voi = BuildImporter();

                            // Fractional quantities are used only when the rounding box is enabled
                            // and set to UseFraction.
                            if (cmbQtyRoundingType.Enabled)
                            {
                                RoundingOptions option = DataItem<RoundingOptions>.GetSelectedItem(cmbQtyRoundingType);
                                if (option == RoundingOptions.UseFraction)
                                {
                                    voi.UseFraction = true;
                                }
                            }

                            if (!showContextMenu)
                            {
                                // The import runs only if CheckError allows it. The importer is
                                // kept either way so that the closing logic below can ask it
                                // whether to keep the dialog open.
                                if (CheckError)
                                {
                                    importedSuccessfully = voi.Import(this);
                                }
                                _activeImporter = voi;
                            }
                            else
                            {
                                _activeImporter = voi;
                                // The menu path imports nothing here, so importedSuccessfully
                                // stays false and the dialog stays open with its buttons enabled
                                // again.
                                ContextMenuStrip menu = voi.BuildContextMenu();

                                // With fractional quantities on, a disabled item at the top of the
                                // menu tells the user that only the listed strategies accept them.
                                if (voi.UseFraction)
                                {
                                    ToolStripMenuItem mi = new ToolStripMenuItem(Properties.Resources.FractionaryQtysAreLimitedToTheseStrategies);
                                    mi.Enabled = false;
                                    if (menu.Items.Count != 0)
                                    {
                                        menu.Items.Insert(0, mi);
                                    }
                                    else
                                    {
                                        menu.Items.Add(mi);
                                    }
                                }
                                Utils.ShowContextMenu(btnExecuteQuickOrders, menu);
                            }
                            break;
                    }
                }
                else
                {
                    importedSuccessfully = true;
                }

                // The form closes only after a successful import, and only when there is no active
                // importer or the importer does not need the dialog kept open until the import is
                // confirmed.
                if (importedSuccessfully && (_activeImporter == null || !_activeImporter.KeepImportDialogUntilImportIsConfirmed))
                { 
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // In every other case the execute buttons are refreshed and enabled again so
                    // the user can change the selection and retry.
                    UpdateBtnExecute();
                    btnExecute.Enabled = true;
                    btnExecuteQuickOrders.Enabled = true;
                }
                

            }
            catch (Exception ex)
            {
                // Any unexpected failure during the checks or the import is logged and shown
                // together with the exception details, and the form stays open.
                string err = Properties.Resources.UnexpectedError + "  " + LorraLin.Common.Print.PrintException(ex);
                Log.Error(err);
                MessageBox.Show(this, err, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gives an import column a custom caption by changing its check box text. The caption is
        /// also stored as CustomTitle in a CheckBoxTag, which is created when the box has none. If
        /// the column has no check box, it logs an error and changes nothing.
        /// </summary>
        internal void SetColumnText(ColumnAndIndex c, string text)
        {
            CheckBox chk = GetColumnCheckBox(c);
            if (chk == null)
            {
                Log.Error("Could not find CheckBox for {0}/{1} on FrmImport", c.Column, c.Index);
                return;
            }
            CheckBoxTag t = chk.Tag as CheckBoxTag;
            if (t == null)
            {
                t = new CheckBoxTag();
                chk.Tag = t;
            }
            t.CustomTitle = text;
            chk.Text = text;
        }
    }
}
