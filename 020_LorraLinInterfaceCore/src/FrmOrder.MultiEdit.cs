/*
 * Handles several parts of the order form: the strategy picker menu, the replace-history
 * navigator, the execution-simulation link, basket multi-edit setup and the user-text panel.
 * History navigation shares _historyIndex, where Int32.MaxValue stands for the latest entry;
 * UpdateOrderHistory, MoveInHistoryOffset and MoveToHistoryIndex each turn that value into
 * history.Count - 1 when they read it. tsiMultiEdit_Click builds a second FrmOrder for the basket
 * group, sets up its grid columns from user settings, places its window where this one was and
 * closes this form's top-level window. The simulation link's ForeColor records whether it is
 * enabled, and the click handler reads it back to choose between a warning and opening
 * FrmSimulExec.
 */
using HandlInst = IxnoZa.Structures.HandlInst;
using System;
using System.Collections.Generic;
using System.Drawing;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.Fix;
using IxnoZa.Structures;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.ClientServer.Binary;
using System.Linq;
using LorraLin.Common;
using LorraLin.Interface.Core.UiForms.Strategies;
using LorraLin.Logging;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        /// <summary>
        /// Shows the strategy menu under the label. While the form is replacing an order or showing
        /// multi-edit, it shows one disabled item with the reason instead. Replacing is checked
        /// first, so its reason wins when both apply.
        /// </summary>
        private void lblStrategy_Click(object sender, EventArgs e)
        {
            string disableReason = null;
            if (IsReplacing)
            {
                disableReason =
                    Resources.Disabled + ": " +
                    Resources.Editing;
            }
            else if (MultiEditVisible)
            {
                disableReason =
                    Resources.Disabled + ": " +
                    Resources.MultiEdit;
            }

            // The early return keeps the strategy from being changed while an edit or a multi-edit
            // group is open.
            if (!string.IsNullOrEmpty(disableReason))
            {
                var tsiDisabled = new ToolStripMenuItem();
                tsiDisabled.Text = disableReason;
                tsiDisabled.Enabled = false;

                var ctxMenu = new ContextMenuStrip();
                ctxMenu.Items.Add(tsiDisabled);
                ctxMenu.Show(lblStrategy, 0, lblStrategy.Height);

                return;
            }

            // Cria menu de estratégia.
            var itemsMenu = new List<ToolStripMenuItem>(_enabledStrategies.Count);
            // Only the TraderRobot case fills the list. For any other _strategyType, itemsMenu
            // stays empty and the menu built below opens with no items.
            switch (_strategyType)
            {
                case StrategyType.TraderRobot:
                    // The Tag of each item holds its UiStrategy, which the filtering loop below
                    // casts back. Grayed strategies are skipped here so they do not appear twice.
                    foreach (var strategy in _enabledStrategies)
                    {
                        // Pula strategy se estiver na lista de grayed strategies da aplicação.
                        if (Config.Application.GrayedStrategies.Contains(strategy))
                        {
                            continue;
                        }

                        var tsiStrategy = new ToolStripMenuItem();

                        tsiStrategy.Text = Utils.GetStrategyName(strategy);
                        tsiStrategy.Tag = strategy;
                        tsiStrategy.Click += OnStrategyItemClicked;
                        itemsMenu.Add(tsiStrategy);
                    }

                    // Coloca, por último, as estratégias acinzentadas
                    foreach (var strategy in Config.Application.GrayedStrategies)
                    {
                        // Every grayed strategy is added disabled with a "** " prefix, whether or
                        // not it is in _enabledStrategies. These items still pass through the same
                        // filtering and permission checks below.
                        var tsiStrategy = new ToolStripMenuItem();

                        tsiStrategy.Text = "** " + Utils.GetStrategyName(strategy);
                        tsiStrategy.Tag = strategy;
                        tsiStrategy.Enabled = false;
                        itemsMenu.Add(tsiStrategy);
                    }
                    break;
            }

            //Ordena o menu de estratégias
            itemsMenu.Sort(Utils.CompareToolStripMenuItemByText);

            // Items are moved into this menu only when they match the family of strategies this
            // form supports and the user holds the needed permission.
            var contextMenu = new ContextMenuStrip();

            foreach (var tsiStrategy in itemsMenu)
            {
                // This cast works because both loops above set Tag to a UiStrategy on every item.
                var strategy = (UiStrategy)tsiStrategy.Tag;

                var directional = FrmVWap.Handles(strategy);
                var spread = FrmSpreadMaker.Handles(strategy);
                var spreadMulti = FrmSpreadMultiLeg.Handles(strategy);
                var conditionOrder = FrmConditionOrders.Handles(strategy);
                var marketMaker = FrmMarketMaker.Handles(strategy);
                var spreadMarket = LorraLin.Interface.Core.UiForms.Strategies.FrmSpreadMarket.Handles(strategy);
                // The permission name is looked up per strategy and then tested with permSet.Has
                // in each family block below.
                PermissionSet permSet = _context.Get<PermissionSet>();
                string strPermission = permSet.GetPermissionForStrategy(strategy, StrategyType.TraderRobot);
                // strategyItem stops one item from being added by more than one family block when
                // several Is* flags are true. After a block has handled the strategy, the later
                // blocks continue or skip.
                bool strategyItem = false;

                // Mostra estratégias direcionais
                if (IsDirectional)
                {
                    // A miss here continues the loop, so the later family blocks never see this
                    // strategy. When IsDirectional is true, only directional strategies can be
                    // offered.
                    if (!directional || !permSet.Has(strPermission))
                    {
                        continue; // Ignora se não for estratégia direcional
                    }

                    contextMenu.Items.Add(tsiStrategy);
                    strategyItem = true;
                }

                // Mostra estratégias de spread
                if (IsSpreadStrategy)
                {
                    if (!spread || strategyItem || !permSet.Has(strPermission))
                    {
                        continue; // Ignora se não for estratégia de spread
                    }

                    contextMenu.Items.Add(tsiStrategy);
                    strategyItem = true;
                }

                //Se a estratégia atual for multileg então exibe as estratégias permitidas no menu
                if (IsMultileg)
                {
                    // Strategies that FrmSpreadMultiLeg does not handle are dropped, as is any
                    // strategy an earlier block already handled.
                    if (!spreadMulti || strategyItem) //Ignora se não for estratégia multileg
                        continue;
                    // The five listed strategies need their own permission. Any other multileg
                    // strategy is shown if the user holds the general
                    // "Robot.Strategy.Spread.MultiLeg" permission, or else its own permission.
                    switch (strategy)
                    {
                        case UiStrategy.SpreadMultiLegStiff:
                        case UiStrategy.CashCarryBasket:
                        case UiStrategy.MultiLegCross:
                        case UiStrategy.TwapMultileg:
                        case UiStrategy.TwapMultilegCross:
                            if (permSet.Has(strPermission))
                                contextMenu.Items.Add(tsiStrategy);
                            break;
                        default:
                            if (permSet.Has("Robot.Strategy.Spread.MultiLeg"))
                                contextMenu.Items.Add(tsiStrategy);
                            else
                                if (permSet.Has(strPermission))
                                contextMenu.Items.Add(tsiStrategy);
                            break;
                    }
                    // This is set even when the permission check above added nothing, so the
                    // condition-order and market-maker blocks skip the strategy.
                    strategyItem = true;
                }

                // Mostra estratégias de Condition Orders
                if (IsConditionOrder)
                {
                    if (!conditionOrder || strategyItem
                        || !permSet.Has(strPermission))
                        // Ignora se não for estratégia de Condition Order
                        continue;

                    contextMenu.Items.Add(tsiStrategy);
                    strategyItem = true;
                }

                // Mostra estratégias Market Maker
                if ((IsMarketMaker) && (marketMaker) && (!strategyItem) && permSet.Has(strPermission))
                {
                    contextMenu.Items.Add(tsiStrategy);
                    strategyItem = true;
                }
            }

            // Anchors the menu at the label's bottom-left corner, the same place as the
            // disabled-reason menu.
            contextMenu.Show(lblStrategy, 0, lblStrategy.Height);
        }

        /// <summary>
        /// The clicked item's Tag must hold a boxed int history index; the cast throws otherwise.
        /// </summary>
        private void OnHistoryItemClick(object sender, EventArgs e)
        {
            var toolItem = (ToolStripItem)sender;
            var index = (int)toolItem.Tag;

            MoveToHistoryIndex(index);
        }

        /// <summary>
        /// Atualiza o contador e os botões de navegação do histórico de replaces.
        /// </summary>
        private void UpdateOrderHistory()
        {
            // The work runs inside a guardian scope that is named after the method.
            using (Utils.Stopwatch.StartGuardian("FrmOrder.UpdateOrderHistory()"))
            {
                //Qtde replaces feitos
                var replacesMade = 0;
                // A local copy lets the Int32.MaxValue sentinel be turned into a real index
                // without changing the field.
                var histIndex = _historyIndex;

                //Qtde replaces possiveis
                if (_virtualOrder != null)
                {
                    var history = DataManager.GetVirtualOrderHistory(_virtualOrder.VirtualOrderID);
                    if (history != null)
                    {
                        lock (history)
                        {
                            if (history != null)
                            {
                                // replacesMade is the number of stored history entries, read while
                                // holding the lock on the history list.
                                replacesMade = history.Count;
                            }
                        }
                    }
                }

                // The sentinel means "latest". With 3 entries, histIndex becomes 2 and the label
                // shows "3".
                if (histIndex == Int32.MaxValue)
                {
                    histIndex = replacesMade - 1;
                }

                //Atualiza o label de qtde de replaces feitos
                if (histIndex != -1)
                {
                    // The label is 1-based. With no virtual order or an empty history, the
                    // sentinel becomes -1, the label is blank and both buttons are disabled.
                    lblUpdateNum.Text = (histIndex + 1).ToString();
                }
                else
                {
                    lblUpdateNum.Text = "";
                }

                //Habilita ou não botões
                btnPrevUpdate.Enabled = histIndex > 0;
                // Example: at index 0 of 3 entries, Previous is disabled and Next is enabled. At
                // index 2, Next is disabled.
                btnNextUpdate.Enabled = histIndex < replacesMade - 1;

                //Atualiza tooltip do lblNumReplaces
                try
                {
                    // The tooltip is set only once the window handle exists. Any failure is logged
                    // and does not stop the update.
                    if (this.Created)
                    {
                        toolTip.SetToolTip(lblUpdateNum, string.Format("Algorithm order update " +
                            "{0} / {1}", lblUpdateNum.Text, replacesMade));
                    }
                }
                catch (Exception ex)
                {
                    LorraLin.Logging.Log.Exception("Error assigning Replace Number count tooltip", ex);
                }
            }
        }

        // Funções para ir pra frente ou trás no histórico do order form
        private void MoveInHistoryOffset(int indicesToMove)
        {
            // Stays -1 only on the early-return path, where MoveToHistoryIndex is not reached.
            var histIndex = -1;
            // _virtualOrder and its history must be non-null here, because locking on a null
            // reference throws.
            var history = DataManager.GetVirtualOrderHistory(_virtualOrder.VirtualOrderID);
            lock (history)
            {
                var current = _historyIndex;
                // The sentinel is resolved to the last index under the lock, so it matches the
                // Count used in the range check.
                if (current == Int32.MaxValue)
                {
                    current = history.Count - 1;
                }

                // Example: current 2 with an offset of -1 gives 1. The same current with an offset
                // of +1 gives 3, which is out of range when there are 3 entries.
                var newIndex = current + indicesToMove;
                // An out-of-range move logs the 1-based item number and leaves both the index and
                // the loaded order as they were.
                if (newIndex < 0 || newIndex >= history.Count)
                {
                    Log.CriticalError("Item histórico #{0} não existe", newIndex + 1);
                    return;
                }

                histIndex = newIndex;
            }

            // Called outside the lock; MoveToHistoryIndex fetches the history again and takes its
            // own lock to read the entry.
            MoveToHistoryIndex(histIndex);
        }

        private void MoveToHistoryIndex(int index)
        {
            var history = DataManager.GetVirtualOrderHistory(_virtualOrder.VirtualOrderID);
            // The last index is stored as the sentinel, so the form keeps following the newest
            // entry even after more replaces are appended.
            if (index < history.Count - 1)
            {
                _historyIndex = index;
            }
            else
            {
                _historyIndex = Int32.MaxValue;
            }

            VirtualOrder virtualOrder = null;
            lock (history)
            {
                // index must be within the list here; the entry is read under the lock shared with
                // the other history readers.
                virtualOrder = history[index];
            }

            // .Value throws if GetUiStrategy returns null for this order.
            UiStrategy? strategyToOpen = Utils.GetUiStrategy(virtualOrder); ;
            LoadVirtualOrder(virtualOrder, strategyToOpen.Value);
        }

        internal void CheckUpdateSimulExecButton()
        {
            // Nothing is evaluated without an active order form or while the self-update lock is
            // held.
            if ((_activeOrderForm == null) || _selfUpdate.Locked)
            {
                return;
            }

            using (Utils.Stopwatch.StartGuardian("FrmOrder.CheckUpdateSimulExecButton()"))
            {
                VirtualOrder orderToExec;
                try
                {
                    // A build failure disables the link with the exception text as the reason.
                    // Because that text is non-empty, the link stays visible with it as a tooltip.
                    orderToExec = _activeOrderForm.BuildVirtualOrder(ExportOptions.None);
                }
                catch (Exception e)
                {
                    SetSimulExecDisabled("Unexpected exception building VO: " + LorraLin.Common.Print.PrintException(e));
                    return;
                }

                var canSimulExec = false;
                IStrategy strat = null;
                string error = null;
                if (orderToExec != null)
                {
                    // The error text from GetStrategy is not used here.
                    strat = DataManager.GetStrategy(orderToExec, out error);
                    // Simulation is allowed only when a strategy was obtained and it reports
                    // CanGetExecCoef.
                    canSimulExec = (strat != null) && strat.CanGetExecCoef;
                }

                if (canSimulExec)
                {
                    SetSimulExecEnabled();
                }
                else if (strat == null)
                {
                    // A null reason makes SetSimulExecDisabled hide the link and clear its
                    // tooltip.
                    string disableReason = null;
                    SetSimulExecDisabled(disableReason);
                }
                else if (!strat.CanGetExecCoef)
                {
                    string disableReason = null;
                    SetSimulExecDisabled(disableReason);
                }

                // An open simulation form is given the latest strategy, even when that is null.
                if (_frmSimulExec != null)
                {
                    _frmSimulExec.Strategy = strat;
                }
            }
        }

        /// <summary>
        /// The blue ForeColor is what lnkSimulExec_LinkClicked compares against DisabledLinkColor
        /// to tell that the link is enabled.
        /// </summary>
        private void SetSimulExecEnabled()
        {
            lnkSimulExec.Enabled = true;
            lnkSimulExec.Visible = true;

            lnkSimulExec.ForeColor = Color.Blue;
            lnkSimulExec.LinkColor = Color.Blue;
            lnkSimulExec.Font = Utils.SetFontUnderline(lnkSimulExec.Font, true);
            try
            {
                // Clears any disabled reason that an earlier call left as the tooltip.
                toolTip.SetToolTip(lnkSimulExec, null);
            }
            catch (Exception e)
            {
                LorraLin.Logging.Log.Exception("Error assigning SimulExec ToolTip", e);
            }
        }

        /// <summary>
        /// Enabled is not changed here. The disabled state lives in the colors, so clicks still
        /// reach the handler, which shows the reason as a warning.
        /// </summary>
        private void SetSimulExecDisabled(string disableReason)
        {
            // The link is visible only when there is a reason to show.
            lnkSimulExec.Visible = !string.IsNullOrEmpty(disableReason);

            lnkSimulExec.ForeColor = lnkSimulExec.DisabledLinkColor;
            lnkSimulExec.LinkColor = lnkSimulExec.DisabledLinkColor;
            lnkSimulExec.Font = Utils.SetFontUnderline(lnkSimulExec.Font, false);
            try
            {
                toolTip.SetToolTip(lnkSimulExec, disableReason);
            }
            catch (Exception e)
            {
                LorraLin.Logging.Log.Exception("Error assigning SimulExec ToolTip", e);
            }
        }

        private void lnkSimulExec_LinkClicked(object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // An existing simulation form is reused only while it is created and visible;
                // otherwise a new one is made. This happens before the disabled check below.
                if ((_frmSimulExec == null) || !_frmSimulExec.Created
                    || !_frmSimulExec.Visible)
                {
                    _frmSimulExec = new FrmSimulExec();
                }

                // The link counts as disabled when its color matches DisabledLinkColor, as set by
                // SetSimulExecDisabled. The tooltip reason is then added to the warning.
                if (lnkSimulExec.ForeColor
                    == lnkSimulExec.DisabledLinkColor)
                {
                    var msg = Resources.ExecutionSimulationIsUnavalable;
                    var toolTip = this.toolTip.GetToolTip(lnkSimulExec);
                    if (!string.IsNullOrEmpty(toolTip))
                    {
                        msg += Environment.NewLine + Environment.NewLine
                            + toolTip;
                    }

                    MessageBox.Show(
                        this.GetTopLevelForm(),
                        msg,
                        FrmMain.Instance.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // The order and strategy are rebuilt at click time, so the simulation reflects the
                // form's current values rather than those from the last check.
                var orderToExec = _activeOrderForm.BuildVirtualOrder(
                    ExportOptions.None);
                string error;
                var strat = DataManager.GetStrategy(orderToExec, out error);
                _frmSimulExec.Strategy = strat;
                _frmSimulExec.OrderForm = _activeOrderForm;
                _frmSimulExec.Executions = GetExecutions(strat);
                _frmSimulExec.Show();
            }
            catch (Exception ex)
            {
                // Any exception while preparing or showing the form is reported to the user and
                // also logged.
                var paramMsg = Resources.ErrorShowingForm + Environment.NewLine
                    + Environment.NewLine + LorraLin.Common.Print.PrintException(ex);
                MessageBox.Show(
                    this,
                    paramMsg,
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Log.Exception(
                    "Error processing SimulExec lick click",
                    ex);
            }
        }

        /// <summary>
        /// Builds one SimpleExecution per leg, priced by the strategy value for the leg's symbol
        /// and side, with the leg's order quantity.
        /// </summary>
        private ExecutionList GetExecutions(IStrategy strat)
        {
            var legs = strat.NumLegs;
            var executions = new List<IExecution>();
            for (var i = 0; i < legs; i++)
            {
                var sec = strat.GetSecurity(i);
                var bookQty = strat.GetOrderQty(i);
                var side = strat.GetSide(i);

                // Legs without a security or without a strategy value are skipped. Example: with 2
                // legs where the second has no value, the list holds only 1 execution.
                if (sec != null)
                {
                    var sv = svr.GetStrategyValue(sec.Symbol);
                    if (sv != null)
                    {
                        var price = sv.GetPrice(side);
                        // The price returned by GetPrice is converted to decimal for the
                        // execution.
                        var exec = new SimpleExecution(sec.Symbol, side, (decimal)price);
                        exec.Quantity = bookQty;
                        executions.Add(exec);
                    }
                }
            }

            return new ExecutionList(executions);
        }

        private void tsiMultiEdit_Click(object sender, EventArgs e)
        {
            LorraLin.Logging.Log.Trace("FrmOrder[{0}].tsiMultiEdit_Click()", _debugName);
            // SuppressAutoFields is passed when exporting, so the group form is seeded from this
            // form's order.
            var virtuOrder = BuildVirtualOrder(ExportOptions.SuppressAutoFields);
            // Cria FrmOrder para o editar o grupo de MultiEdits
            var frmOrderEdit = Core.OrderFormBuilder.BuildFrmOrder(virtuOrder, _context, Core.OrderFormBuilder.Options.MultipleEdit);
            // The ".B" suffix tells the new form's debug name apart from this one.
            frmOrderEdit.DebugName += ".B";
            frmOrderEdit.MultiEditVisible = true;
            // The group form cannot execute directly and is shown without a border.
            frmOrderEdit.ExecuteEnabled = false;
            frmOrderEdit.FormBorderStyle = FormBorderStyle.None;
            frmOrderEdit.ImportVirtualOrder(virtuOrder, false);

            // Cria um grupo de MultiEdit ...
            frmOrderEdit.NewVirtualOrder();

            //Copia valor de autofill do sendTime para o novo frmOrder se estratégia não for moc
            var strat = Strategy;
            // Except for MarketOnClose, the group form turns off automatic start time and copies
            // this form's until-end-of-day setting.
            if ((frmOrderEdit.ActiveOrderForm != null) && (ActiveOrderForm != null)
                && (strat != UiStrategy.MarketOnClose))
            {
                var currentUpdate = frmOrderEdit.ActiveOrderForm.OrderUtils
                    .TimeUpdate;
                var ownUpdate = ActiveOrderForm.OrderUtils.TimeUpdate;
                currentUpdate.AutoStartTime = false;
                currentUpdate.IsUntilEndOfDay = ownUpdate.IsUntilEndOfDay;
            }

            // ... e pega o grupo no multiedit do FrmOrder
            var multiEdit = (FrmMultiEdit)frmOrderEdit.MultiEdit;
            // The group is given the import action and the exported order as its base.
            VoMultiEdit moGroup = (VoMultiEdit)multiEdit.MultiEditGroup;
            moGroup.ClOrdIdAction = DataManager.ClOrdIdActions.MultiEditImport;
            moGroup.BaseVirtualOrder = virtuOrder;

            // For MarketOnClose the group records MOC as its base strategy. The form's strategy is
            // set under its self-update lock.
            if (strat == UiStrategy.MarketOnClose)
            {
                moGroup.BaseStrat = UiStrategy.MarketOnClose;

                //Atribuo aqui se não os componentes se estranham
                using (frmOrderEdit.SelfUpdateLock.CreateLock())
                {
                    frmOrderEdit.Strategy = UiStrategy.MarketOnClose;
                }
            }


            // Columns keep the editable state set below, even where row values differ.
            multiEdit.EnableColumnsOnDivergingValues = false;

            // Configura as colunas do MultiEdit de cesta
            var groupName = moGroup.GroupName;
            // Both top-level forms are captured now, because the source is closed later and its
            // location is reused.
            var topLevelSource = this.GetTopLevelForm();
            var topLevelTarget = frmOrderEdit.GetTopLevelForm();
            // Columns listed by the active order form default to editable; all others default to
            // not editable.
            var colDefaultEnable = _activeOrderForm.GetMultiEditColumnDefault();
            foreach (var column in multiEdit.Columns)
            {
                //colunas desabilitadas são adicionadas por padrão conforme configuração dos orderforms
                //colunas configuraveis = false, sempre habilitadas
                bool editable = false;
                if (colDefaultEnable.Contains(column.Name))
                    editable = true;

                // The user's saved choice for this group and column wins over the default.
                var editableUser = Config.User.GetMultiEditImportColumnVisible(
                    groupName, column.Name, editable);
                // For columns marked DisableMultiEdit, the saved choice is overwritten with false
                // and SetColumnEditable is never called.
                if ((column.Options & MultiEditOptions.DisableMultiEdit)
                    != 0)
                {
                    // Nunca permite habilitar estas colunas, independente da configuração anterior do usuário
                    Config.User.SetMultiEditImportColumnVisible(groupName, column.Name, false);
                }
                else
                {
                    multiEdit.SetColumnEditable(column, editableUser);
                }
            }

            {
                var dtg = multiEdit.Dtg;

                // ... e por último configura a ordem das colunas
                var lastIndexes = Config.User.GetMultiEditColumnOrder(groupName);
                // Saved names are matched to grid columns by DataPropertyName, and display indices
                // are given out in saved order starting at 0. Example: saved [Price, Qty] puts
                // Price at 0 and Qty at 1. Names with no matching column are skipped without using
                // up an index.
                if ((lastIndexes != null) && (lastIndexes.Count > 0))
                {
                    // The reordering runs while the multi-edit's self-update lock is held.
                    using (multiEdit.SelfUpdateLock.CreateLock())
                    {
                        var displayIndex = 0;
                        foreach (var name in lastIndexes)
                        {
                            foreach (DataGridViewColumn dgvColumn in dtg.Columns)
                            {
                                if (
                                    dgvColumn.DataPropertyName
                                    == name)
                                {
                                    dgvColumn.DisplayIndex = displayIndex++;
                                    break;
                                }
                            }
                        }
                    }

                    multiEdit.UpdateDefaultSortMenuItem();
                }

                // Subscribed only after the saved order is applied, so restoring the order does
                // not run this handler.
                dtg.ColumnDisplayIndexChanged +=
                    this.dtgMultiEdit_ColumnDisplayIndexChanged;

                frmOrderEdit.ForceUpdateSize();
                if (frmOrderEdit.ActiveOrderForm != null)
                {
                    frmOrderEdit.ActiveOrderForm.Visible = true;
                }

                frmOrderEdit.Show();
                topLevelTarget.Show();
                // Set again after Show, once the form has been displayed.
                frmOrderEdit.MultiEditVisible = true;
                // Transfere configurações de multiedit do form atual para o novo FrmOrder
                frmOrderEdit.CopyMultiEditExtraParamsFrom(this);

                // Troca de posição entre os forms
                topLevelTarget.Location = topLevelSource.Location;
                // Closes this form's top-level window. This form keeps _multiEdit and the
                // ColumnUpdated handler, which saves the group's column preferences.
                topLevelSource.Close();

                _multiEdit = multiEdit;
                multiEdit.ColumnUpdated += OnBasketImportMultiEditColumnUpdated;

                Application.DoEvents(); // Deixa o layout ser reorganizado antes de adequar o tamanho do form à tela.

                // Ajusta o tamanho do form à tela
                if (topLevelTarget is FrmMultiPanel)
                {
                    // The panel's needed size is measured after DoEvents so the new layout is
                    // counted.
                    var fmr = (FrmMultiPanel)topLevelTarget;
                    fmr.Panel.UpdateSize();
                    var neededSize = fmr.Panel.NeededSize;
                    var bound = Screen.GetBounds(fmr);

                    // Adds 2 pixels of width and 24 of height to the needed size. Example: 800x600
                    // needed gives a client size of 802x624.
                    var newSize = new Size(neededSize.Width + 2, neededSize.Height + 24);
                    // If either dimension is larger than the screen, the panel turns on scrolling.
                    // The client size is still set to the full computed size.
                    if ((newSize.Width > bound.Width) || (newSize.Height > bound.Height))
                    {
                        fmr.Panel.AutoScrollAndNoMinimumSize = true;
                    }

                    fmr.ClientSize = newSize;
                }
            }
        }

        /// <summary>
        /// Inicializa as configurações de MultiEdit do FrmOrder.
        /// </summary>
        /// <returns>True, se conseguiu inicializar as configurações.</returns>
        private bool InitMultiEdit()
        {
            // Returns false until _multiEdit has been assigned, and then nothing is registered.
            if (_multiEdit == null)
            {
                return false;
            }

            // The flag is set before any columns are registered.
            _multiEditInitialized = true;

            // The robot-id and issuer columns are registered before the active order form adds its
            // own.
            InitMultiEditRobotId();
            InitMultiEditIssuer();

            // The result comes only from the active order form; the OrderUtils call below is not
            // part of it.
            var ret = _activeOrderForm.InitMultiEdit(_multiEdit);
            var orderUtils = _activeOrderForm.OrderUtils;
            orderUtils.InitMultiEdit(_multiEdit);

            var groupName = _multiEdit.MultiEditGroup.GroupName;
            return ret;
        }

        public bool InitMultiEditPub()
        {
            return InitMultiEdit();
        }

        /// <summary>
        /// Configura coluna de TraderId para MultiEdit
        /// </summary>
        internal void InitMultiEditTraderId()
        {
            // A hidden trader combo adds no column.
            if (!cmbTraderId.IsVisible())
            {
                return;
            }

            _multiEdit.AddColumnControl(cmbTraderId, "TraderId", Resources.OnBehalfOfTrader,
                MultiEditOptions.UseTextBox);
        }

        internal void InitMultiEditSide(RadioButton rbtBuy, RadioButton rbtSell, string nameSufix)
        {
            // One text box serves both radio buttons. It is stored under each button's key, so a
            // lookup by either one finds the same box.
            var sideTextBox = new TextBox();
            sideTextBox.TextChanged += OnMultiEditSideTextBox_TextChanged;
            // The Tag keeps the buy and sell pair so OnMultiEditSideTextBox_TextChanged can find
            // the buttons it drives.
            sideTextBox.Tag = new tuple<RadioButton, RadioButton>(rbtBuy, rbtSell);
            sideTextBox.Enabled = rbtBuy.Enabled || rbtSell.Enabled;

            _multiEditTextBox[rbtBuy] = sideTextBox;
            _multiEditTextBox[rbtSell] = sideTextBox;
            var itemName = Resources.Side;
            // Example: the suffix "2" makes the column name "Side2", and the caption is the Side
            // resource followed by " 2".
            if (!string.IsNullOrEmpty(nameSufix))
            {
                itemName = itemName + " " + nameSufix;
            }

            _multiEdit.AddColumnControl(sideTextBox, "Side" + nameSufix, itemName);

            // Calls the checked-changed handler of whichever button is checked, with null args, so
            // its current state is handled once now that the box exists.
            if (rbtBuy.Checked)
            {
                rbtBuy_CheckedChanged(rbtBuy, null);
            }
            else if (rbtSell.Checked)
            {
                rbtSell_CheckedChanged(rbtSell, null);
            }
        }

        internal void InitMultiEditSide()
        {
            // Uses the form's own buttons with no suffix, giving the column name "Side".
            InitMultiEditSide(rbtBuy, rbtSell, "");
        }

        internal void InitMultiEditIssuer()
        {
            if (!cmbIssuer.IsVisible())
            {
                return;
            }

            // Issuer is added only when its combo is visible. Cross strategies also get an Issuer2
            // column.
            _multiEdit.AddColumnControl(cmbIssuer, "Issuer", lblIssuer.Text, MultiEditOptions.UseTextBox);

            if (IsCrossStrategy)
            {
                _multiEdit.AddColumnControl(cmbIssuer2, "Issuer2", lblIssuer2.Text, MultiEditOptions.UseTextBox);
            }
        }

        /// <summary>
        /// Configura coluna de RobotId para MultiEdit
        /// </summary>
        internal void InitMultiEditRobotId()
        {
            // Skipped when the label is hidden or disabled, or when no multi-edit is attached.
            if (!lblRobotId.IsVisible() || !lblRobotId.Enabled || _multiEdit == null)
            {
                return;
            }

            // The LabelData option registers the label itself as the column's control.
            _multiEdit.AddColumnControl(lblRobotId, "RobotID", Resources.Robot, MultiEditOptions.LabelData);
        }

        internal void NotifyMultiEditRowInserted(IMultiEditGroup multiEdit)
        {
            // Pending edits in child controls are validated before the active form and its
            // OrderUtils are told about the new row.
            this.ValidateChildren();
            ActiveOrderForm.NotifyMultiEditRowInserted();
            ucWarning.ForceWasEverVisible();
            if (ActiveOrderForm != null)
            {
                ActiveOrderForm.OrderUtils.NotifyMultiEditRowInserted();
            }

            VoMultiEdit vo = (VoMultiEdit)multiEdit;

            // Formato Moc não estava replicando os dados do autofill
            if ((ActiveOrderForm != null)
                && (vo.FrmOrder.ActiveOrderForm != null))
            {
                // Until-end-of-day is taken from the group's form. Example: if the group has it
                // true but the EndTime column is editable, this form gets false.
                var untilEndOfDay = vo.FrmOrder.ActiveOrderForm.OrderUtils.TimeUpdate
                    .IsUntilEndOfDay;
                if (multiEdit.GetColumnEditable("EndTime", false))
                {
                    untilEndOfDay = false;
                }

                ActiveOrderForm.OrderUtils.TimeUpdate.IsUntilEndOfDay = untilEndOfDay;
            }
        }

        private void OnMultiEditSideTextBox_TextChanged(object sender, EventArgs e)
        {
            var sideTextBox = (TextBox)sender;
            var cbs = (tuple<RadioButton, RadioButton>)sideTextBox.Tag;
            // Matching ignores case. "C" or "B" checks the first (buy) button, and "V" or "S"
            // checks the second. Any other text changes nothing, and a disabled button is never
            // checked.
            var newValue = sideTextBox.Text.ToUpper();
            switch (newValue)
            {
                case "C":
                case "B":
                    if (cbs.First.Enabled)
                    {
                        cbs.First.Checked = true;
                    }

                    break;

                case "V":
                case "S":
                    if (cbs.Second.Enabled)
                    {
                        cbs.Second.Checked = true;
                    }

                    break;
            }
        }

        private void OnBasketImportMultiEditColumnUpdated(object sender, MultiEditEventArgs e)
        {
            // Preferências do usuário para o grupo de multiedit da cesta definido como o nome da margem.
            var group = _multiEdit.MultiEditGroup.GroupName;
            // Saves the column's editable state under the group name. tsiMultiEdit_Click reads it
            // back when it sets up columns for that group.
            Config.User.SetMultiEditImportColumnVisible(group, e.Column.Name, e.Column.Editable);
        }

        private void UpdateMultiEditButton()
        {
            var afrm = ActiveOrderForm;
            if (afrm == null)
            {
                return;
            }

            var supported = afrm.IsMultiEditSupported();
            // Enabled only when the active form supports multi-edit and _virtualOrderId is -1. If
            // it is not supported, the label adds a not-supported note.
            tsiMultiEdit.Enabled = supported && _virtualOrderId == -1;
            if (supported)
            {
                tsiMultiEdit.Text = Resources.BasketEdit + "...";
            }
            else
            {
                tsiMultiEdit.Text = Resources.BasketEdit + " (" + Resources.NotSupported + ")...";
            }
        }

        internal void CopyMultiEditExtraParamsFrom(FrmOrder frm)
        {
            var afrm = ActiveOrderForm;
            if (afrm == null)
            {
                return;
            }

            // The active form's extra parameters are copied first, then RoundLot for each symbol.
            afrm.CopyMultiEditExtraParamsFrom(frm.ActiveOrderForm);

            if ((afrm.OrderUtils != null) && (frm.ActiveOrderForm != null)
                && (frm.ActiveOrderForm.OrderUtils != null))
            {
                // RoundLot is copied by position, as far as the shorter list goes. Example: with 3
                // source symbols and 2 target symbols, indices 0 and 1 are copied.
                for (var i = 0; i < frm.ActiveOrderForm.OrderUtils.Symbols.Count; i++)
                {
                    if (afrm.OrderUtils.Symbols.Count <= i)
                    {
                        break;
                    }

                    var sData = frm.ActiveOrderForm.OrderUtils.Symbols[i];
                    afrm.OrderUtils.Symbols[i].RoundLot = sData.RoundLot;
                }
            }
        }

        private void DisableReplace(IRobotOrder order)
        {
            // InvokeRequired is read before the Created check. A form that is not created yet does
            // nothing.
            var cross = InvokeRequired;
            if (!this.Created)
            {
                return;
            }

            if (cross)
            {
                // On a non-UI thread the work is queued with BeginInvoke and this call returns
                // without waiting.
                BeginInvoke(
                    new Deleg<IRobotOrder>(
                        DisableReplace_UI),
                    order);
            }
            else
            {
                DisableReplace_UI(order);
            }
        }

        private void DisableReplace_UI(IRobotOrder order)
        {
            // Execution is disabled in every case; the warning below is optional.
            _executeEnabled = false;
            btnExecute.Enabled = false;
            var vo = order as VoRobotOrderAdapter;

            // No warning is shown when this form's order had autofill but the replacing order's
            // original HandlInst is NoAutofill.
            if ((_virtualOrder != null)
                && (_virtualOrder.OrigHandlInst != HandlInst.NoAutofill)
                && (vo != null) && (vo.VirtualOrder != null)
                && (vo.VirtualOrder.OrigHandlInst
                    == HandlInst.NoAutofill))
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            // The warning shows the order's short description, the current time and the time the
            // ticket was opened.
            MessageBox.Show(this.GetTopLevelForm(),
                string.Format(
                    Resources
                        .OrderReplacedReopenTicket,
                    order.ShortDesc,
                    DateTime.Now.ToLongTimeString(),
                    _ticketOpenTime.ToLongTimeString()),
                FrmMain.Instance.Text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        public void RemoveReplacedVoIdCallback()
        {
            if (_virtualOrder != null)
            {
                // Unregisters _disableReplace for this virtual order id. Without a loaded order
                // there is nothing to remove.
                DataManager.RemoveReplacedVoIdCallback(_virtualOrder.VirtualOrderID, _disableReplace);
            }
        }

        internal string UserText
        {
            get
            {
                return txtUserText.Text;
            }

            set
            {
                // A non-null value shows the panel with that text. Null hides the panel and clears
                // the text. Showing also resets SendUserTextToMemo to the user default.
                if (value != null)
                {
                    ShowUserText(value);
                }
                else
                {
                    HideUserText();
                    txtUserText.Text = null;
                }
            }
        }

        /// <summary>
        /// Flag se o texto do usuário vai aparecer no Memo do pedido (true) ou
        /// aparece somente para o usuário e não gera memo (false).
        /// </summary>
        internal bool SendUserTextToMemo
        {
            get
            {
                return _sendUserTextToMemo;
            }

            set
            {
                // The label under the text always follows the flag's value.
                _sendUserTextToMemo = value;
                if (value)
                {
                    lblUserTextTarget.Text = Resources.SendToMemoField;
                }
                else
                {
                    lblUserTextTarget.Text = Resources.UserOnly;
                }
            }
        }

        private void OnRecentUserTextClick(object sender, EventArgs e)
        {
            var tsi = (ToolStripMenuItem)sender;
            // The menu item's Tag holds the full recent text it represents.
            var cmt = (string)tsi.Tag;
            ShowUserText(cmt);
        }

        private void ShowUserText(string userText)
        {
            // A null argument keeps the current text, which is how the blank menu item reopens the
            // panel without clearing it.
            if (userText != null)
            {
                txtUserText.Text = userText;
            }

            pnlUserText.Visible = true;
            tsiShowUserTextBlank.Checked = true;
            // _updateSize is signalled after every visibility change of the panel; HideUserText
            // does the same.
            _updateSize.Signal();
            txtUserText.Focus();
            tsiShowUserText.HideDropDown();
            // Each time the panel is shown, the memo target goes back to the user's default.
            SendUserTextToMemo = Config.User.SendUserTextToMemoByDefault;
        }

        private void HideUserText()
        {
            pnlUserText.Visible = false;
            tsiShowUserTextBlank.Checked = false;
            _updateSize.Signal();
        }

        private void tsiShowUserTextBlank_Click(object sender, EventArgs e)
        {
            if (tsiShowUserTextBlank.Checked)
            {
                ShowUserText(null);
            }
            else
            {
                HideUserText();
            }
        }

        private void tsiShowUserText_DropDownOpening(object sender, EventArgs e)
        {
            // Items above the separator are recent texts left from the last opening. With the
            // separator at index 3, item 0 is removed 3 times.
            var i = tsiShowUserText.DropDownItems.IndexOf(
                tsiShowUserTextSeparator);
            while (i-- > 0)
            {
                tsiShowUserText.DropDownItems.RemoveAt(0);
            }

            tsiSendUserTextToMemoByDefault.Checked
                = Config.User.SendUserTextToMemoByDefault;
            // When the default is off, the option is enabled only if ProtocolVersion is at least
            // USERMEMO_AVAILABLE_ON_VERSION. When it is on, it stays enabled so the user can turn
            // it off.
            if (!tsiSendUserTextToMemoByDefault.Checked)
            {
                tsiSendUserTextToMemoByDefault.Enabled
                    = ProtocolVersion >= USERMEMO_AVAILABLE_ON_VERSION;
            }
            i = 0;

            // Recent texts are inserted above the separator in the order the configuration lists
            // them.
            foreach (var cmt in Config.User.RecentVirtualOrderUserTexts)
            {
                var tsi = new ToolStripMenuItem();
                tsi.Text = cmt;
                tsi.Click += OnRecentUserTextClick;
                tsi.Tag = cmt;
                tsiShowUserText.DropDownItems.Insert(i, tsi);
                i++;
            }
        }

        private void ShowUserTextCtxMenu(object sender, EventArgs e)
        {
            tsiSendUserTextOnly.Checked = !SendUserTextToMemo;
            tsiSendUserTextToMemo.Checked = SendUserTextToMemo;
            // Memo delivery cannot be chosen below USERMEMO_AVAILABLE_ON_VERSION, but it stays
            // enabled when it is already selected.
            if (!tsiSendUserTextToMemo.Checked && ProtocolVersion
                < USERMEMO_AVAILABLE_ON_VERSION)
            {
                tsiSendUserTextToMemo.Enabled = false;
            }

            Utils.ShowContextMenu(lblUserTextTarget, ctxUserText);
        }

        private void tsiSendUserTextOnly_Click(object sender, EventArgs e)
        {
            SendUserTextToMemo = false;
        }

        private void tsiSendUserTextToMemo_Click(object sender, EventArgs e)
        {
            SendUserTextToMemo = true;
        }

        private void tsiSendUserTextToMemoByDefault_Click(object sender,
            EventArgs e)
        {
            // Only the stored default is toggled; the current form's target changes only the next
            // time the panel is shown.
            Config.User.SendUserTextToMemoByDefault
                = !Config.User.SendUserTextToMemoByDefault;
        }

        private void cmbTraderId_Enter(object sender, EventArgs e)
        {
            // The trader list is filled once, on first focus. The flag is set before filling, so
            // entering the combo again does not refill it.
            if (!_traderIdListFilled)
            {
                _traderIdListFilled = true;
                FillTraderIdsList();
            }
        }
        
    }
}
