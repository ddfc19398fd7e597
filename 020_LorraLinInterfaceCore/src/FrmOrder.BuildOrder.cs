/*
 * Switches the order ticket between its embedded strategy sub-forms, fits the ticket window to the
 * active sub-form and the screen, and turns the ticket into a robot order that is sent to the
 * server. The Load methods create a sub-form only on first use, hide the previous one and make the
 * new one active. ForceUpdateSize measures that active sub-form and clamps the window to the
 * screen's working area. BuildVirtualOrder asks the active sub-form for its order and then adds
 * parent order ids, desk codes, user text and trader fields. Execute validates, builds, stamps
 * protocol and date fields, registers confirmation callbacks and sends the message.
 * _activeOrderForm, _virtualOrder, _clOrdIdOnNextSend and _sendVirtualOrder are shared across
 * these steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Version = EFMsgs.Version;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
       
        private void LoadFrmCashCarry()
        {
            // The sub-form is created and embedded only on the first call and reused afterwards,
            // so its state survives switching to another strategy and back.
            if (_frmCashCarry == null)
            {
                _frmCashCarry = new FrmCashCarry(_context);
                _frmCashCarry.ParentFrmOrder = this;
                EmbedForm(_frmCashCarry);
                // A fresh virtual order is started only when the ticket is creating rather than
                // editing, and only once, when the sub-form is first built.
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmCashCarry).NewVirtualOrder();
                }
            }
            // The previously active sub-form is hidden before the new one is assigned, so only one
            // embedded form is shown at a time.
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            // Control states, layout and borders are refreshed only after ActiveOrderForm changes,
            // because each of these calls reads the newly active sub-form.
            ActiveOrderForm = _frmCashCarry;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Returns the lines of error2 that do not already appear inside error, cleaned and joined
        /// by blank lines. For example, with error2 "A\nB" and error "xx A yy", the pieces are "A"
        /// and "B"; "A" is found in error, so the result is "B".
        /// </summary>
        private string EraseDuplicateErrors(string error, string error2)
        {
            List<string> remove = new List<string>();
            int indexPos = 0;
            int initialPos = 0;
            StringBuilder sb;
            string sb2str = String.Empty;
            while (indexPos != -1)
            {
                sb = new StringBuilder();
                // Each pass finds the next newline. When none is left, the rest of the string
                // becomes the last piece and the loop ends, because indexPos is now -1.
                indexPos = error2.IndexOf('\n', indexPos);
                if (indexPos == -1)
                {
                    // This last piece is added even when it is empty. An empty string is found at
                    // position 0 of error, so it never reaches the output.
                    sb.Append(error2, initialPos, error2.Length - initialPos);
                    sb2str = sb.ToString();
                    sb2str = CleanErrorString(sb2str);
                    remove.Add(sb2str);
                    continue;
                }
                // A newline right after another newline, or one at position 0, yields an empty
                // piece and is skipped. Pieces that clean down to empty are dropped as well.
                if (indexPos > 0 && error2[indexPos - 1] != '\n')
                {
                    sb.Append(error2, initialPos, indexPos - initialPos);
                    sb2str = sb.ToString();
                    sb2str = CleanErrorString(sb2str);
                    if (! String.IsNullOrEmpty(sb2str))
                    {
                        remove.Add(sb2str);
                    }
                }
                // initialPos is set to the newline itself, not the character after it, so the next
                // piece begins with '\n'. CleanErrorString trims that leading newline off.
                initialPos = indexPos;
                indexPos += 1;
            }
            StringBuilder sbOut = new StringBuilder();
            foreach (string s in remove)
            {
                // Only the pieces that are missing from error are kept, so messages already shown
                // in the first error are not repeated.
                if (error.IndexOf(s) == -1)
                {
                    if (sbOut.Length > 0)
                    {
                        sbOut.Append("\n\n");
                    }
                    sbOut.Append(s);
                }
            }
            return sbOut.ToString();
        }

        /// <summary>
        /// Cuts the text at the first "(D:" and trims carriage returns and newlines from both ends.
        /// </summary>
        private string CleanErrorString(string errorString)
        {
            //limpa o file path do erro
            int idx = errorString.IndexOf("(D:");
            if (idx != -1)
            {
                errorString = errorString.Substring(0, idx);
            }
            // The two trims run one after the other, not as one set. A piece ending in "\r\n"
            // therefore keeps its '\r', because the '\r' trim runs while the '\n' is still the
            // last character.
            errorString = errorString.Trim(new[] { '\r' });
            errorString = errorString.Trim(new[] { '\n' });
            return errorString;
        }

        /// <summary>
        /// Same lazy create, embed and activate sequence as LoadFrmCashCarry, for the intraday
        /// average sub-form.
        /// </summary>
        private void LoadFrmIntradayAvg()
        {
            if (_frmIntradayAvg == null)
            {
                _frmIntradayAvg = new FrmIntradayAvg(_context);
                _frmIntradayAvg.ParentFrmOrder = this;
                EmbedForm(_frmIntradayAvg);
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmIntradayAvg).NewVirtualOrder();
                }
            }
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = _frmIntradayAvg;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Same sequence for the condition-orders sub-form.
        /// </summary>
        private void LoadFrmCondition()
        {
            if (_frmConditionOrders == null)
            {
                _frmConditionOrders = new FrmConditionOrders(_context);
                _frmConditionOrders.ParentFrmOrder = this;
                EmbedForm(_frmConditionOrders);
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmConditionOrders).NewVirtualOrder();
                }
            }
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = _frmConditionOrders;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Same sequence for the market-maker sub-form.
        /// </summary>
        private void LoadFrmMarketMaker()
        {
            if (_frmMarketMaker == null)
            {
                _frmMarketMaker = new FrmMarketMaker(_context);
                _frmMarketMaker.ParentFrmOrder = this;
                EmbedForm(_frmMarketMaker);
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmMarketMaker).NewVirtualOrder();
                }
            }
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = _frmMarketMaker;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Same sequence for the linear-gradient sub-form.
        /// </summary>
        private void LoadFrmLinearGradient()
        {
            if (_frmLinearGradient == null)
            {
                _frmLinearGradient = new FrmLinearGradient(_context);
                _frmLinearGradient.ParentFrmOrder = this;
                EmbedForm(_frmLinearGradient);
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmLinearGradient).NewVirtualOrder();
                }
            }
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = _frmLinearGradient;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Same sequence for the symbol-indexer sub-form.
        /// </summary>
        private void LoadFrmSymbolIndexer()
        {
            if (_frmSymbolIndexer == null)
            {
                _frmSymbolIndexer = new FrmSymbolIndexer(_context);
                _frmSymbolIndexer.ParentFrmOrder = this;
                EmbedForm(_frmSymbolIndexer);
                if (_editType == EditTypes.Creating)
                {
                    ((IOrderForm)_frmSymbolIndexer).NewVirtualOrder();
                }
            }
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = _frmSymbolIndexer;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// Public entry points like this one use the OrderFormCreated and OrderFormShown helpers
        /// for the steps the private Load methods spell out inline.
        /// </summary>
        public void LoadFrmDirectOtd()
        {
            if (_frmDirectOtd == null)
            {
                _frmDirectOtd = new FrmDirectOtd(_context);
                OrderFormCreated(_frmDirectOtd);
            }
            OrderFormShown(_frmDirectOtd);
        }

        public void LoadFrmPortfolioUpdate()
        {
            if (_frmPortfolioUpdate == null)
            {
                _frmPortfolioUpdate = new FrmPortfolioUpdate(_context);
                OrderFormCreated(_frmPortfolioUpdate);
            }
            OrderFormShown(_frmPortfolioUpdate);
        }

        public void LoadFrmSwingTrade()
        {
            if (_frmSwingTrade == null)
            {
                _frmSwingTrade = new FrmSwingTrade(_context);
                OrderFormCreated(_frmSwingTrade);
            }
            OrderFormShown(_frmSwingTrade);
        }

        public void LoadFrmExpDi1Multileg()
        {
            if (_frmExpDI1Multileg == null)
            {
                _frmExpDI1Multileg = new FrmExpDI1Multileg(_context);
                OrderFormCreated(_frmExpDI1Multileg);
            }
            OrderFormShown(_frmExpDI1Multileg);
        }

        public void LoadFrmSpreadMarket()
        {
            if (_frmSpreadMarket == null)
            {
                _frmSpreadMarket = new UiForms.Strategies.FrmSpreadMarket(_context);
                OrderFormCreated(_frmSpreadMarket);
            }
            OrderFormShown(_frmSpreadMarket);
        }

        /// <summary>
        /// One-time setup of a newly built sub-form. The cast to Form throws InvalidCastException
        /// if an IOrderForm that is not a Form is passed.
        /// </summary>
        private void OrderFormCreated(IOrderForm orderForm)
        {
            orderForm.ParentFrmOrder = this;
            EmbedForm((Form)orderForm);
            if (_editType == EditTypes.Creating)
            {
                orderForm.NewVirtualOrder();
            }
        }

        /// <summary>
        /// Makes orderForm the visible, active sub-form and refreshes everything that depends on
        /// it. It is run on every switch, not only the first.
        /// </summary>
        private void OrderFormShown(IOrderForm orderForm)
        {
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = false;
            }
            ActiveOrderForm = orderForm;
            UpdateBuySellStrategyControls();
            _updateSize.Signal();
            UpdateBorderAndBackground();
            UpdateDisabledControls();
        }

        /// <summary>
        /// A resize request that arrives while the ticket is hidden or already resizing is only
        /// logged. It is dropped, not queued.
        /// </summary>
        public void ScheduleUpdateSize()
        {
            if (!Visible || _resizing)
            {
                Log.Trace("Visible: {0}, Resizing: {1}", Visible, _resizing);
            }
            else
            {
                _updateSize.Signal();
            }
        }

        /// <summary>
        /// Resizes the ticket right away from the active sub-form's width and the layout table's
        /// height, limited to the working area of the screen the ticket is on.
        /// </summary>
        public void ForceUpdateSize()
        {
            // A call that arrives while _selfUpdate is held returns at once, so the size changes
            // made below cannot trigger a nested resize.
            if (_activeOrderForm == null || _selfUpdate.Locked)
            {
                return;
            }
            // _resizing stays true until the end, which makes ScheduleUpdateSize ignore requests
            // raised by this method's own size changes.
            _resizing = true;
            Log.Trace("Force Update Size");
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, string.Format("FrmOrder[{0}].UpdateSize()", _debugName)))
            {
                // The sub-form fixes its own size first, so the width read below is current.
                _activeOrderForm.UpdateFormSize();
                using (_selfUpdate.CreateLock())
                {
                    Control c = _activeOrderFormControl;
                   
                    if (_updateSizeFromActiveForm)
                    {
                        int width = c.Width;
                        int height = tlp.Height;
                        // A zero table height means there is nothing laid out to measure yet, and
                        // the window is left as it is.
                        if (height != 0)
                        {
                                // One extra pixel is added to the sub-form's width. In a top-level
                                // window the result is treated as client size and converted to the
                                // outer window size.
                                var size = new Size(c.Width + 1, tlp.Height);
                                // A ticket in its own window gives the table its client area.
                                if (TopLevel)
                                    size = SizeFromClientSize(size);
                                Form myform = ParentForm ?? this;
                                Screen my_screen;
                                // Until the ticket's form handle exists, the main window decides
                                // which screen to use. If the lookup throws, the primary screen is
                                // used.
                                try
                                {
                                    if (myform.Created)
                                        my_screen = Screen.FromControl(myform);
                                    else
                                        my_screen = Screen.FromControl(FrmMain.Instance);
                                }
                                catch (Exception e)
                                {
                                    Log.Exception("Error obtaining screen from current Form", e);
                                    my_screen = Screen.PrimaryScreen;
                                }
                                int screenWidth = my_screen.WorkingArea.Width;
                                int screenHeight = my_screen.WorkingArea.Height;
                                bool enableScroll = false;
                                // If the ticket is too tall, the height is capped at the
                                // working-area height minus the constant, the width grows by a
                                // scrollbar width for the vertical scrollbar, and the window moves
                                // 20 pixels below the screen's top.
                                if (size.Height > screenHeight - USERMEMO_AVAILABLE_ON_VERSION)
                                {
                                    // cabe tudo na horizontal, mas não na vertical
                                    size = new Size(size.Width + SystemInformation.VerticalScrollBarWidth,
                                                    screenHeight - USERMEMO_AVAILABLE_ON_VERSION);
                                    myform.Top = my_screen.Bounds.Top + 20;
                                    enableScroll = true;
                                }
                                // If the ticket is too wide, the width is capped at the working
                                // width minus 40 and this form's Left is set to 20.
                                if (size.Width > screenWidth - 40)
                                {
                                    // não cabe toda horizontalmente
                                    size = new Size(screenWidth - 40, size.Height);
                                    Left = 20;
                                    enableScroll = true;
                                }
                                // A ticket that grows once on screen (Mono sizes it after showing it) stays on the screen.
                                Rectangle area = my_screen.WorkingArea;
                                // The window is pulled back inside the working area without going
                                // above or left of it. For example, with the bottom at 1040, Top
                                // 900 and height 300, Top becomes max(area top, 740) = 740.
                                if (myform.Top + size.Height > area.Bottom)
                                    myform.Top = Math.Max(area.Top, area.Bottom - size.Height);
                                if (myform.Left + size.Width > area.Right)
                                    myform.Left = Math.Max(area.Left, area.Right - size.Width);
                            // Coloca novo tamanho na tela
                            if (Size == size) { _resizing = false; return; }
                            // Reached only when the size changed. Equal sizes return earlier,
                            // leave the using blocks and skip Invalidate.
                            AutoScroll = enableScroll;
                            tlp.AutoScroll = false;
                            // Without manual resize the computed size becomes the minimum, so the
                            // user cannot shrink the ticket below its content. With manual resize
                            // the size is applied directly.
                            if (!tsiTicketManualResize.Checked)
                            {
                                MinimumSize = size;
                            }
                            else
                            {
                                Size = size;
                            }
                            // MaximumSize is only rewritten when it differs, which prevents
                            // needless layout passes.
                            if (size.Width != MaximumSize.Width ||
                                size.Height != MaximumSize.Height)
                            {
                                MaximumSize = size;
                                // Mono doesn't shrink a window to a smaller MaximumSize.
                                Size = size;
                                Log.Trace("FrmOrder.UpdateSizeInternal() - Size adjusted to {0} - Screen.WorkingArea: {1}; {2} - Scroll: {3} - FrmOrder.Text: {4}",
                                          size, screenWidth, screenHeight, enableScroll, Text);

                            }
                            if (_panel != null)
                            {
                                _panel.UpdateSize();
                            }
                            // Called with null sender and args, so the handler must not depend on
                            // them.
                            OnStrategyFormResize(null, null);
                        }
                    }
                    // Also reached when the size from the active form is not in use or the table
                    // height is 0, so the window is still repainted and _resizing cleared.
                    this.Invalidate();
                    _resizing = false;
                }
            }
        }

        /// <summary>
        /// Returns null when no sub-form is active. Otherwise it returns the sub-form's order,
        /// filled with the ticket-level fields below. It can show a message and throw
        /// InvalidOperationException for an order whose OrigHandlInst is missing or for an
        /// incompatible strategy.
        /// </summary>
        public VirtualOrder BuildVirtualOrder(ExportOptions options)
        {
            bool checkCompatibility = (options & ExportOptions.CheckForCompatibility) != 0;
            VirtualOrder order = null;
            VirtualOrder tempVirtualOrder = null;
            // Snapshot of the order being edited, taken before the new one is built. It supplies
            // OrderID, OrigHandlInst and ownership for a replace.
            if (_virtualOrder != null) tempVirtualOrder = _virtualOrder;
            if (_activeOrderForm != null)
            {
                order = _activeOrderForm.BuildVirtualOrder(options);
                // xpto bug in old protocol - ordem virtual só guarda o ultimo order id, precisa passar a lista pra poder funcionar
                List<string> symbols = order.Symbols;
                bool found = false;
                // For an empty symbol list, All returns true without calling First, so an empty
                // list goes through the same-symbol branch below.
                bool allSameSymbol = symbols.All(s => s == symbols.First());

                // Parent order ids are merged into the order's OrderIDs by matching each id's
                // symbol through ParentOrderIDsSymbol. found records whether any id was used,
                // which later makes OrigHandlInst required.
                if (symbols.Count == 1)
                {
                    string symb = symbols[0];
                    string currSymb = "";
                    string orderIdSymb = "";
                    List<string> parentOrderIds = ParentOrderIDs;
                    for (int i = 0; i < parentOrderIds.Count; i++)
                    {
                        // With hedge symbols, a parent id counts when it maps to the order's
                        // symbol or to the first hedge symbol.
                        if (order.HedgeSymbols.Count != 0)
                        {
                            if (ParentOrderIDsSymbol.TryGetValue(parentOrderIds[i], out orderIdSymb) && (orderIdSymb == symb || order.HedgeSymbols[0] == orderIdSymb))
                            {
                                found = true;
                                // Slot i is overwritten only when the order already has several
                                // ids and slot i belongs to a different symbol. In every other
                                // case the parent id is appended, and this branch has no Contains
                                // check.
                                bool hasParentOrderID = order.OrderID != null && order.OrderIDs.Count > 1;
                                if (hasParentOrderID && i < order.OrderIDs.Count && ParentOrderIDsSymbol.TryGetValue(order.OrderIDs[i], out currSymb) && currSymb != orderIdSymb)
                                    order.OrderIDs[i] = parentOrderIds[i];
                                else
                                    order.OrderIDs.Add(parentOrderIds[i]);
                            }
                        }
                        else
                        {
                            //monta Ordem com apenas o 'master' caso não estamos cruzando a informação de symbols e orderIds
                            if (String.IsNullOrEmpty(parentOrderIds[i])) break;
                            // Without hedge symbols, OrderID is overwritten on every pass until
                            // the first empty id. With parent ids ["A","B",""] it ends as "B".
                            found = true;
                            order.OrderID = parentOrderIds[i];
                        }
                    }
                }
                else
                {
                    List<string> parentOrderIds = ParentOrderIDs;
                    string orderVoOrderId = order.OrderID;
                    string currSymb = "";
                    string currSymb2 = "";
                    // When every leg has the same symbol, every non-empty parent id with a known
                    // symbol is used, whatever that symbol is.
                    if (allSameSymbol)
                    {
                        for (int i = 0; i < parentOrderIds.Count; i++)
                        {
                            if (ParentOrderIDsSymbol.TryGetValue(parentOrderIds[i], out currSymb2) && !String.IsNullOrEmpty(parentOrderIds[i]))
                            {
                                found = true;
                                // If the built order has an OrderID, a matching parent id replaces
                                // slot i when that slot's id maps to another symbol and the parent
                                // id is not yet present, and is appended otherwise. Without an
                                // OrderID it is appended only if absent.
                                bool hasOrderId = orderVoOrderId != null;
                                if (hasOrderId)
                                {
                                    if (
                                      i < order.OrderIDs.Count && ParentOrderIDsSymbol.TryGetValue(order.OrderIDs[i], out currSymb) &&
                                      currSymb != currSymb2 && !order.OrderIDs.Contains(parentOrderIds[i]))
                                    {
                                        order.OrderIDs[i] = parentOrderIds[i];
                                    }
                                    else
                                    {
                                        order.OrderIDs.Add(parentOrderIds[i]);
                                    }
                                }
                                else if (!order.OrderIDs.Contains(parentOrderIds[i]))
                                {
                                    order.OrderIDs.Add(parentOrderIds[i]);
                                }
                            }
                        }
                    }
                    else
                    {

                        // For mixed symbols, each symbol takes only the parent ids mapped to that
                        // same symbol, with the same replace-or-append rule as above.
                        foreach (var symb in symbols)
                        {
                            for (int i = 0; i < parentOrderIds.Count; i++)
                            {
                                if (ParentOrderIDsSymbol.TryGetValue(parentOrderIds[i], out currSymb2) && currSymb2 == symb)
                                {
                                    found = true;
                                    bool hasOrderId = orderVoOrderId != null;
                                    if (hasOrderId)
                                    {
                                        if (
                                          i < order.OrderIDs.Count && ParentOrderIDsSymbol.TryGetValue(order.OrderIDs[i], out currSymb) &&
                                          currSymb != currSymb2 && !order.OrderIDs.Contains(parentOrderIds[i]))
                                        {
                                            order.OrderIDs[i] = parentOrderIds[i];
                                        }
                                        else
                                        {
                                            order.OrderIDs.Add(parentOrderIds[i]);
                                        }
                                    }
                                    else if (!order.OrderIDs.Contains(parentOrderIds[i]))
                                    {
                                        order.OrderIDs.Add(parentOrderIds[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                /////////////////// parent order ids /////////////////////


                if (_origHandlInst != 0)
                {
                    //correção do problema com o envio do OrigHandlInst na ordem do trader. Quando vem nulo, suposta correção, senão continua como estava.
                    order.OrigHandlInst = _origHandlInst;
                }
                else if (found && order.OrigHandlInst == 0 && ClientManager.RobotClient.ProtocolVersion >= USERMEMO_AVAILABLE_ON_VERSION)
                {
                    // The ticket's own _origHandlInst always wins. Otherwise, with a parent id
                    // merged, no OrigHandlInst on the order and a protocol version at or above the
                    // constant, the build is refused. This check runs before the value from the
                    // previous order is carried over below.
                    var message = Resources.CantCreateOrReplaceOrderWithOrderIdAssignedAsOrigHandlStructWasLost;
                    MessageBox.Show(this.GetTopLevelForm(), message, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    throw new InvalidOperationException(message + " - CantCreateOrReplaceOrderWithOrderIdAssignedAsOrigHandlStructWasLost");
                }

                // When editing, an order owned by another trader is marked with the current user
                // as ModifyingTraderID. A missing OrderID and OrigHandlInst are filled from the
                // previous order.
                if (tempVirtualOrder != null)
                {
                    // if the order belongs to someone else and we are replacing it, mark it so PBDIL gets to know it's someone else's order being replaced
                    if (tempVirtualOrder.TraderID != Config.User.TraderId)
                    {
                        order.ModifyingTraderID = Config.User.TraderId;
                    }
                    if (order.OrderID == null && tempVirtualOrder.OrderID != null)
                    {
                        order.OrderID = tempVirtualOrder.OrderID;
                    }
                    if (order.OrigHandlInst == 0 && tempVirtualOrder.OrigHandlInst != 0)
                    {
                        order.OrigHandlInst = tempVirtualOrder.OrigHandlInst;
                    }
                }

                // TraderID is always the current user, even when replacing another trader's order.
                // That order's owner was only used for the ModifyingTraderID check above.
                order.TraderID = Config.User.TraderId;
                SendVoRobotId(order);

               
                // The same desk code is written to both the BVSP and BMF desk fields, and only
                // when its combo is enabled and a code is selected.
                string issuer = IssuerCode;
                if (cmbIssuer.Enabled && !String.IsNullOrEmpty(issuer))
                {
                    order.DeskIDBVSP = issuer;
                    order.DeskIDBMF = issuer;
                }

                string issuer2 = IssuerCode2;
                if (cmbIssuer2.Enabled && !String.IsNullOrEmpty(issuer2))
                {
                    order.DeskIDBVSP2 = issuer2;
                    order.DeskIDBMF2 = issuer2;
                }
                // Both text fields are cleared first, so the text goes into exactly one of them,
                // UserText or UserMemo, depending on SendUserTextToMemo.
                if (pnlUserText.Visible)
                {
                    string text = UserText;
                    order.UserText = null;
                    order.UserMemo = null;

                    if (!SendUserTextToMemo)
                    {
                        order.UserText = text;
                    }
                    else
                    {
                        order.UserMemo = text;
                    }
                    // The text is saved to the recent-texts list on every build, including builds
                    // that later fail the compatibility check.
                    Config.User.RecentVirtualOrderUserTexts = Utils.InsertAtBeginningRemovingDuplicates(Config.User.RecentVirtualOrderUserTexts, text, 10);
                }
                if (_forceUseFraction)
                {
                    order.UseFraction = true;
                }

                // The push expiry is read only while its picker is enabled. Otherwise the
                // sub-form's value is kept.
                if (dtpPushExpireDateTime.Enabled)
                {
                    order.PushExpireDateTime = dtpPushExpireDateTime.Value.AssumeLocal();
                }
                // The strategy check comes last, so a failed build has already filled in every
                // field above before throwing.
                if (checkCompatibility && (!_activeOrderForm.Handles(Strategy)))
                {
                    string message = string.Format("O Form '{0}' não está preparado para lidar com a estratégia '{1}'", _activeOrderForm.GetType().Name, Strategy);
                    MessageBox.Show(this.GetTopLevelForm(), message, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    throw new InvalidOperationException(message);
                }
            }
            return order;
        }

        /// <summary>
        /// Builds the order with validation ignored and compatibility checked, then turns automatic
        /// times into DateTime.MinValue so they are stored as settings and not as fixed times.
        /// </summary>
        public VirtualOrder BuildVirtualOrderForQuickOrders()
        {
            ExportOptions e = (ExportOptions.IgnoreValidation | ExportOptions.CheckForCompatibility | ExportOptions.SkipWidthValidation);
            VirtualOrder o = BuildVirtualOrder(e);

            DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();


            // The active sub-form is used again here after the build.
            var f = _activeOrderForm.OrderUtils;
            TimeUpdate tu = f.TimeUpdate;
            // An automatic start and an end at the end of the day are cleared to MinValue instead
            // of keeping the times worked out now.
            if (tu.AutoStartTime)
            {
                o.StartTime = DateTime.MinValue;
            }
            if (tu.IsUntilEndOfDay)
            {
                o.Endtime = DateTime.MinValue;
            }
            // A push expiry equal to today's end of trading day counts as the default and is
            // cleared too.
            if (dtpPushExpireDateTime.Value == (now.Date.Add(tu.EffectiveEndOfTradingDayTime)))
            {
                o.PushExpireDateTime = DateTime.MinValue;
            }
            return o;
        }

        // Executes the current robot order. Returns the error message if it is rejected, null otherwise.
        public string Execute(VirtualOrderStatus status, bool validate)
        {
            // FIX tickets take a separate path and skip the steps below.
            if (_strategyType == StrategyType.Fix)
                return ExecuteFixOrder(status);

            try
            {
                var stopwatch = Stopwatch.StartNew();
                Log.Trace("FrmOrder[{0}].Execute( title={1} status={2} )", _debugName, Text, status);

                // The order held before this send decides below whether to check a new order or a
                // replace.
                VirtualOrder previousVirtualOrder = _virtualOrder; //salva boleta atual para validar operação.

                Log.Trace("Reinforcing FrmOrder.btnExecute's focus. ActiveControl=[{0}] LastActiveControl=[{1}]", ActiveControl, LastActiveControl);
                // Focus moves to the execute button. If a NumericUpDown in the sub-form still has
                // focus, focus moves to its first control so a value still being typed is
                // committed before the order is built.
                btnExecute.Focus();
                IOrderForm ior = ActiveOrderForm;
                OrderFormUtils @of = (ior != null ? ior.OrderUtils : null);
                if (tsiClientPush.Checked)
                {
                    // Para perfilProAssessor cria a ordem já com pending .Isso evita ter que sair e entrar na boleta outra vez
                    // para mudar o status da ordem
                    status = VirtualOrderStatus.Outstanding;
                }
                var activeFrom = ior as Form;

                // Only sub-forms that are real Forms are checked for a focused NumericUpDown.
                if (activeFrom != null)
                {
                    var focused = activeFrom.GetFocusedControl();
                    if (focused is NumericUpDown)
                    {
                        ior.FocusFirstControlOnActivate();
                        Log.Warning("Robot Ticket - Changing focus away from '{0}' NumericUpDown before Executing", focused.Name);
                    }
                }
                string errorString = null;
                bool canCancel = true;
                // UiSelfUpdates is raised while CanExecuteOrError runs and lowered on both the
                // reject and pass paths.
                if (validate)
                {
                    if (@of != null) { @of.UiSelfUpdates = true; }
                    errorString = CanExecuteOrError(ref canCancel);
                    if (!String.IsNullOrEmpty(errorString))
                    {
                        // The user is asked whether to ignore the errors only when alerts are
                        // suppressed or the error can be cancelled. Otherwise the error is
                        // returned without asking.
                        if (!(SusppressAlertsOnExecute || canCancel) || !AskUserToBypassErrors(errorString))
                        {
                            if (@of != null) { @of.UiSelfUpdates = false; }
                            return errorString;
                        }
                    }
                    if (@of != null) { @of.UiSelfUpdates = false; }
                }


                // Strategies disabled in the application config are refused even after validation
                // passed.
                if (Config.Application.GrayedStrategies.Contains(Strategy))
                {
                    string str = string.Format("Desculpe, a estratégia '{0}' está desabilitada nesta versão. Entre em contato com a TI ou seu chefe de mesa.", Utils.GetStrategyName(Strategy));
                    MessageBox.Show(this.GetTopLevelForm(), str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return str;
                }

                if (_virtualOrder != null)
                {
                    var item = DataManager.GetFirstBaseVirtualOrderItemFor(_virtualOrder.VirtualOrderID);
                    if (item != null)
                    {
                        // Replacing a filled order only shows a warning. The send goes on.
                        if (item.StatusValue == VirtualOrderStatus.Filled) MessageBox.Show(this.GetTopLevelForm(), Resources.CantReplaceFinishedRobotOrders, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }


                VirtualOrder virtualOrder;
                try
                {
                    // A build failure is shown to the user, the ticket is put back to Ready and
                    // the text is returned as the rejection.
                    virtualOrder = BuildVirtualOrder(ExportOptions);

                    // The protocol number is stamped only for robot servers at protocol 73 or
                    // above.
                    if (ClientManager.RobotClient.ProtocolVersion >= 73)
                    {
                        virtualOrder.ProtocolVersion = EFMsgs.Version.Number;
                    }
                }
                catch (Exception eBuild)
                {
                    string strError = string.Format("Erro imprevisto enviando/alterando ordem de algoritmos: {0}", eBuild.PrintException());
                    MessageBox.Show(this.GetTopLevelForm(), strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ChangeState(State.Ready);
                    return strError;
                }

                // A replace keeps the ticket's virtual order id. A new order instead carries the
                // UI language when ProtocolVersion is 97 or above.
                if (IsReplacing)
                {
                    virtualOrder.VirtualOrderID = _virtualOrderId;
                }
                else if (ProtocolVersion >= 97)
                {
                    virtualOrder.Language = Config.Application.UiLanguage;
                }
                // _lastVirtualOrder is set before validation, so it holds the order even when the
                // send is rejected.
                _lastVirtualOrder = virtualOrder;

                virtualOrder.Status = status;
                virtualOrder.Ostatus = status;
                // New and replacing orders are checked by different DataManager methods. A replace
                // is compared with the order that was on the ticket.
                if (previousVirtualOrder == null)
                {
                    errorString = DataManager.ValidateNewOrder(virtualOrder, this);
                }
                else
                {
                    errorString = DataManager.ValidateOrderReplace(virtualOrder, previousVirtualOrder);
                }

                // OnBehalfOfTraderID is set after the DataManager check above, so that check saw
                // the order without it.
                if (Utils.IsVisible(cmbTraderId) && cmbTraderId.Enabled && ClientManager.RobotClient.ProtocolVersion >= 41)
                {
                    virtualOrder.OnBehalfOfTraderID = OnBehalfOfTraderId;
                    Log.Debug("Assigning VirtualOrder.OnBehalfOfTraderID={0}. Current TraderId={1}", virtualOrder.OnBehalfOfTraderID, Config.User.TraderId);
                }
                // After a validation error the order is sent only if the error can be cancelled
                // and the user agrees to ignore it. Otherwise the status is highlighted and the
                // error returned.
                if (!String.IsNullOrEmpty(errorString))
                {
                    if (!(canCancel && AskUserToBypassErrors(errorString)))
                    {
                        UpdateOrderStatusWithHighlight();

                        Log.Trace("Robot order validation rejected: {0} - {1}", errorString, virtualOrder);

                        return errorString;
                    }
                }

                // With confirmation turned on for the user, answering No returns a rejection text
                // and nothing is sent.
                if (Config.User.ConfirmVirtualOrder)
                {
                    DialogResult decision = MessageBox.Show(this.GetTopLevelForm(), "Por favor, verifique os dados da Boleta e confirme. Deseja enviar?", FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (decision == DialogResult.No)
                    {
                        return "Usuário rejeitou no diálogo de confirmação da boleta.";
                    }
                }

                // Start and end keep their time of day but move to today's date from the time
                // source. A MinValue from the time source leaves them unchanged.
                var time = _context.Get<ITimeSource>();
                var now = time.GetCurrentDateTime();
                if (now != DateTime.MinValue)
                {
                    now = now.Date;
                    var start = virtualOrder.StartTime;
                    var end = virtualOrder.Endtime;

                    virtualOrder.StartTime = now.Add(start.TimeOfDay);
                    virtualOrder.Endtime = now.Add(end.TimeOfDay);
                }

                // ChangeDateTime is set in UTC and only for protocol 42 or above.
                if (ClientManager.RobotClient.ProtocolVersion >= 42)
                {
                    virtualOrder.ChangeDateTime = DateTime.UtcNow;
                }
                // Older servers below protocol 48 get no invisible-controls list.
                if (ClientManager.RobotClient.ProtocolVersion < 48 && virtualOrder.InterfaceInvisibleControls != null)
                {
                    virtualOrder.InterfaceInvisibleControls = null;
                }

                // A replace with no symbols is refused unless a ClOrdID is waiting to be sent.
                if (IsReplacing && virtualOrder.Symbols.Count == 0 && String.IsNullOrEmpty(_clOrdIdOnNextSend))
                {
                    errorString = string.Format(" A lista de ativos está vazia, por isso não será")
                       + " possível alterar a ordem. Por gentileza, feche a boleta e tente novamente. ";
                    Log.Error("FrmOrder.Execute - A lista de ativos está vazia. {0}", virtualOrder.Symbols.Count);
                    return errorString;
                }

                // The pending ClOrdID is used once and then cleared, so the next send needs a new
                // one.
                var clOrdId = _clOrdIdOnNextSend;
                if (clOrdId != null)
                {
                    virtualOrder.ClOrdID = clOrdId;
                    _clOrdIdOnNextSend = null;
                }

                // A new order's confirmation callback is keyed by ClOrdID. Without one it is not
                // registered, and only a warning is logged.
                if (virtualOrder.VirtualOrderID <= 0)
                {
                    if (_orderNewConfirmed != null)
                    {
                        if (clOrdId != null)
                        {
                            DataManager.AddClOrdIdCallback(clOrdId, _orderNewConfirmed);
                        }
                        else
                        {
                            Log.Warning("Error in FrmOrder.Execute() - OrderCreatedCallback is set but ClOrdIdOnNextSend is not. Callback will be ignored.");
                        }
                    }
                }
                else if (_orderReplaceConfirmed != null && IsReplacing)
                {
                    // A replace's confirmation callback is keyed by the ticket's virtual order id.
                    DataManager.AddReplacedVoIdCallback(_virtualOrderId, _orderReplaceConfirmed);
                }

                // Sub-form preferences are saved before the send, so they are kept even if the
                // send below is skipped.
                if (_activeOrderForm != null)
                {
                    _activeOrderForm.SavePreferences();
                }

                // The close handler is copied before the send and called at the end with both
                // arguments true.
                var callback = CloseExecuteRequested;
                // The message goes out only while _sendVirtualOrder is set. Clearing it afterwards
                // means a repeated Execute does not send the order twice.
                if (_sendVirtualOrder)
                {
                    // A ticket already disposed has been closed and executed before, so null (no
                    // error) is returned without sending.
                    if (this.IsDisposed)
                    {
                        Log.Trace("FrmOrder.Execute - Form was already closed and executed.");
                        return null;
                    }
                    if (string.IsNullOrEmpty(virtualOrder.ClOrdID))
                    {
                        Log.Info("ClOrdId is null or empty " + virtualOrder.ClOrdID);
                    }

                    // The state is SendingOrder only while the message is built and sent, and is
                    // back to Ready after.
                    ChangeState(State.SendingOrder);
                    EFVirtualOrderMsg virtualOrderMsg = new EFVirtualOrderMsg(virtualOrder);
                    var server = _context.Get<IServer>();
                    server.Send(virtualOrderMsg);

                    if (virtualOrder.VirtualOrderID == 0)
                    {
                        Log.Info("NEW RobotOrder sent to server: " + virtualOrder);
                    }
                    else
                    {
                        Log.Info("RobotOrder REPLACE sent to server: " + virtualOrder);
                    }
                    ChangeState(State.Ready);
                    _sendVirtualOrder = false;
                }
                // The dialog result is OK even when no message was sent because _sendVirtualOrder
                // was clear.
                SetDialogResult(DialogResult.OK);
                // If execute was marked as disabled, the request has still been sent. The user is
                // told it may have no effect, and the alert is logged as an error.
                if (!String.IsNullOrEmpty(_disableExecuteTxt))
                {
                    var str = Resources.RequestSentToServer + ". " + Resources.ButItProbablyWontHaveAnyEffect + ": " + _disableExecuteTxt;
                    MessageBox.Show(this, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Log.Error(Resources.AlertShownToUser + _disableExecuteTxt);
                }
                // _wasExecuted is set before the callback runs, so the handler sees the ticket as
                // executed.
                _wasExecuted = true;
                if (callback != null)
                {
                    //Não mexe na tela para não atrapalhar o trader.
                    callback(true, true);
                }
                Log.Trace("FrmOrder.Execute  - Total time: {0}", LorraLin.Common.Print.PrintTime(stopwatch));
            }
            catch (Exception e)
            {
                MessageBox.Show(this.GetTopLevelForm(), "Erro inesperado executando boleta de algoritmos" + Environment.NewLine + Environment.NewLine + e.PrintException(), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Log.Exception("Erro inesperado executando boleta de algoritmos", e);
                // Unexpected errors are returned as the rejection, with the ticket ready again.
                ChangeState(State.Ready);
                return "Erro inesperado executando boleta de algoritmos: " + e.Message;
            }
            // null means the order passed and went through the send path. Every rejection above
            // returns its message text instead.
            return null;
        }
    }
}
