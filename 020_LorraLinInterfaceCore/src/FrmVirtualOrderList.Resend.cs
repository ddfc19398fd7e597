/*
 * Handles the order list's resend actions: a plain copy, a reversed copy, a copy that carries only
 * the unfilled remainder, and completing one leg of a multileg order in a single-leg strategy.
 * ShowResendVo reads the selected items and sends one item to a single order ticket and several to
 * a multi-edit window; both routes build new VirtualOrder objects with CreateCopyAndRevertVo or
 * CreateCopyAndCompleteVo, which return null when ConfigureCopiedVo rejects the copy. Single
 * tickets open through OpenTicketForNewOrder, which imports the copy, assigns a new ClOrdId and
 * then runs ConfigureCopiedVoFrmOrder. CompleteLegInStrategy_Clicked stores the chosen order id
 * and leg index in _lastSelectedVoItemIds and _selectedVoLegIndex, and ReplaceAndCompleteLeg reads
 * them when the new order is confirmed.
 */
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;
using Structures = IxnoZa.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Builds one copy per selected item in the given mode and opens them all together in a
        /// single multi-edit window. If any item is not a VirtualOrderItem, or a Revert or Complete
        /// copy comes back null, the method returns before the window opens and drops the copies
        /// gathered so far, so the batch opens whole or not at all.
        /// </summary>
        private void ShowResendMultiEdit(IList<IVirtualOrderItem> voItems, ResendMode mode)
        {
            var voList = new List<IxnoZa.Structures.VirtualOrder>();
            foreach (var voItem in voItems)
            {
                // Only the concrete VirtualOrderItem type is accepted here; any other
                // implementation is logged and ends the whole batch.
                var voItemImpl = voItem as VirtualOrderItem;
                if (voItemImpl == null)
                {
                    Log.Error("Copy and resend - Invalid VirtualOrderItem type: {0}.", voItem.GetType().Name);
                    return;
                }

                IxnoZa.Structures.VirtualOrder vo;
                switch (mode)
                {
                    case ResendMode.Copy:
                        // A plain copy clones the stored order and adjusts it with
                        // ConfigureCopiedVo; this branch never produces null.
                        vo = new IxnoZa.Structures.VirtualOrder(voItemImpl.VirtualOrder);
                        ConfigureCopiedVo(vo);
                        break;
                    case ResendMode.Revert:
                        vo = CreateCopyAndRevertVo(voItemImpl);
                        break;
                    case ResendMode.Complete:
                        vo = CreateCopyAndCompleteVo(voItemImpl);
                        break;
                    default:
                        // An unknown mode throws here; ShowResendVo catches it and shows it in a
                        // message box.
                        throw new NotImplementedException("Invalid ResendMode: " + mode);
                }

                // Null comes only from the Revert and Complete builders, when ConfigureCopiedVo
                // refuses the copy.
                if (vo == null)
                    return;
                voList.Add(vo);
            }

            VoMultiEdit voManMultiEdit = new VoMultiEdit(this._context);
            // The flag is set before EditVos so that it is already in place when the editor is
            // built from voList.
            voManMultiEdit.ForceEarlyInitMultiEdit = true;
            FrmOrder frmOrder = voManMultiEdit.EditVos(voList, false, true);
            FrmMultiEdit frmMultiEdit = voManMultiEdit.FrmMultiEdit;
        }

        /// <summary>
        /// Routes a single item to the builder for its mode. A mode outside the three cases does
        /// nothing here, while the multi-edit path throws for it.
        /// </summary>
        private void ShowResendSingleVo(IVirtualOrderItem voItem, ResendMode mode)
        {
            switch (mode)
            {
                case ResendMode.Copy:
                    ShowCopyAndResendSingle(voItem);
                    break;
                case ResendMode.Revert:
                    ShowCopyAndRevertAndOpenSingle(voItem);
                    break;
                case ResendMode.Complete:
                    ShowAndCompleteAndOpenSingle(voItem);
                    break;
            }
        }

        /// <summary>
        /// Entry point for the three resend actions. Exactly one selected item opens a single
        /// ticket. Any other count takes the multi-edit path, and an empty selection reaches it
        /// with an empty list. Every exception, including one thrown while building the copies, is
        /// caught and shown as an error message instead of escaping the menu handler.
        /// </summary>
        private void ShowResendVo(ResendMode mode)
        {
            try
            {
                IList<IVirtualOrderItem> voItems = GetSelectedUniqueVoItems();

                if (voItems.Count == 1)
                {
                    ShowResendSingleVo(voItems.Single(), mode);
                }
                else
                {
                    // Multiple VOs are selected
                    if (Config.User.LimitNumberOfOrdersInMultiEdit)
                    {
                        // When the user setting limits multi-edit, 100 selected orders are still
                        // accepted. With 101 the error message is shown with the count 101, and no
                        // window opens.
                        if (voItems.Count <= 100)
                        {
                            ShowResendMultiEdit(voItems, mode);
                        }
                        else
                        {
                            FrmMain.Instance.ShowMsgBox_UI(
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                Properties.Resources.YouMustSelectAtMostXOrdersToResendOrder, voItems.Count);
                        }
                    }
                    else
                    {
                        ShowResendMultiEdit(voItems, mode);
                    }
                }
            }
            catch (Exception ex)
            {
                FrmMain.Instance.ShowMsgBox(Properties.Resources.Error + ": " + LorraLin.Common.Print.PrintException(ex),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shortcut for the plain Copy mode of ShowResendVo.
        /// </summary>
        private void ShowCopyAndResend()
        {
            ShowResendVo(ResendMode.Copy);
        }


        /// <summary>
        /// Computes a new work-day count for each leg. With isWorkDay, the value comes from
        /// _utils.CalcAutoWorkDays for the leg symbol and today's date. Otherwise it is the stored
        /// count minus the calendar days since the order was created. Example: WorkDays[i] = 5 on
        /// an order created 3 days ago gives 2; created 7 days ago gives -2, which is clamped to 0.
        /// A stored 0 stays 0. ajustText collects one indented "symbol: old -&gt; new" line for
        /// each leg whose stored count is not zero.
        /// </summary>
        private void AdjustWorkDays(IxnoZa.Structures.VirtualOrder vo, bool isWorkDay, out string ajustText, out List<int> newWorkDays)
        {
            newWorkDays = new List<int>();
            var ajustTextSb = new System.Text.StringBuilder();
            for (int i = 0; i < vo.WorkDays.Count; i++)
            {
                // The time is read again for each leg, but only the date parts are used for
                // elapsedDays, so the time of day plays no part.
                var dateTime = _context.Get<ITimeSource>().GetCurrentDateTime();
                int newDay = 0;
                int dayCount = 0;
                DateTime createDate = vo.CreateDateTime;
                int elapsedDays = IxnoZa.Util.WorkDays.computeAllDaysBetweenDates(createDate.Date, dateTime.Date);
                var legSymbol = string.Empty;
                var symbolDescr = string.Empty;
                // Legs beyond the Symbols list get an empty symbol. That empty symbol is passed to
                // CalcAutoWorkDays and leaves no prefix in the text.
                if (vo.Symbols.Count > i)
                {
                    legSymbol = vo.Symbols[i];
                }
                // This is computed for every leg but is kept only when isWorkDay is true;
                // otherwise the next branch overwrites it.
                newDay = _utils.CalcAutoWorkDays(legSymbol, dateTime.Date);

                if (vo.WorkDays[i] == 0)
                {
                    // Permite GTC windows.
                    newWorkDays.Add(0);
                }
                else
                {
                    if (!isWorkDay)
                    {
                        newDay = vo.WorkDays[i] - elapsedDays;
                    }

                    // A zero or negative result becomes 0, so a window that has already run out is
                    // written as 0.
                    if (newDay <= 0)
                    {
                        newWorkDays.Add(0);
                    }
                    else
                    {
                        newWorkDays.Add(newDay);
                    }
                    if (!string.IsNullOrEmpty(legSymbol))
                    {
                        legSymbol += ": ";
                    }
                    // newWorkDays[i] lines up with leg i because every pass of the loop adds
                    // exactly one entry.
                    ajustTextSb.AppendFormat("    {0}{1} -> {2}" + Environment.NewLine,
                                             legSymbol, vo.WorkDays[i], newWorkDays[i]);
                }
            }
            ajustText = ajustTextSb.ToString();
        }

        /// <summary>
        /// Applies the original order's settings to a ticket that already holds the imported copy.
        /// It keeps a differing on-behalf-of trader. It asks whether to keep the original start and
        /// end times when they differ from the effective trading-day times. It copies the robot id
        /// and entering firm when the user setting asks for it. It then sets the copy's StartTime
        /// and Endtime to DateTime.MinValue and may attach the order-created callback.
        /// OpenTicketForNewOrder calls it after ImportVirtualOrder and NewVirtualOrder, so the
        /// times are cleared on the object only after the form has read it.
        /// </summary>
        private void ConfigureCopiedVoFrmOrder(FrmOrder frm, IxnoZa.Structures.VirtualOrder vo, IxnoZa.Structures.VirtualOrder origVo)
        {
            var trd = Config.User.TraderId;
            if (!string.IsNullOrEmpty(vo.OnBehalfOfTraderID)
                && vo.OnBehalfOfTraderID != vo.TraderID)
            {
                frm.OnBehalfOfTraderId = vo.OnBehalfOfTraderID;
            }

            var orderForm = frm.ActiveOrderForm;

            ITimeSource timeSource = this._context.Get<ITimeSource>();
            DateTime now = timeSource.GetCurrentDateTime();
            TimeSpan nowTs = now.TimeOfDay;
            var repassReturnOriginalStartEndTime = true;

            TimeUpdate origTimeUpdate = new TimeUpdate(this._context);
            TimeSpan effectiveStartTimeSpan = origTimeUpdate.EffectiveStartOfTradingDayTime;
            TimeSpan effectiveEndTimeSpan = origTimeUpdate.EffectiveEndOfTradingDayTime;
            TimeSpan startOfTradingDayTimeSpan = LorraLin.Interface.Core.Config.Application.StartOfTradingDay;

            // True when both the effective start and the original start are at or before now, or
            // both are at or before the configured start of the trading day. Example: effective
            // 10:00, original 09:30, now 11:00 gives true, so only a differing end time can raise
            // the question. At 08:00 with the trading day starting at 09:00, an effective start of
            // 10:00 gives false.
            bool startTimePassed = (effectiveStartTimeSpan <= nowTs && origVo.StartTime.TimeOfDay <= nowTs)
                || (effectiveStartTimeSpan <= startOfTradingDayTimeSpan && origVo.StartTime.TimeOfDay <= startOfTradingDayTimeSpan);

            // The question appears when the start time has not passed and differs, or when the end
            // time differs at all.
            if ((!startTimePassed && effectiveStartTimeSpan != origVo.StartTime.TimeOfDay)
                || effectiveEndTimeSpan != origVo.Endtime.TimeOfDay)
            {
                Utils.CheckThreadUiLanguage();
                // Each time is labelled by whether it differs from the effective value. The start
                // can therefore read as one to be copied even when only the end triggered the
                // question.
                var startTextAddition = effectiveStartTimeSpan != origVo.StartTime.TimeOfDay
                                            ? Properties.Resources.WillBeCopied
                                            : Properties.Resources.Equal;
                var endTextAddition = effectiveEndTimeSpan != origVo.Endtime.TimeOfDay
                                            ? Properties.Resources.WillBeCopied
                                            : Properties.Resources.Equal;
                var timeQuestion = string.Format(Properties.Resources.CopyAndResendStartAndEndTimes,
                                                 Utils.GetStrategyName(vo.TargetStrategy),
                                                 effectiveStartTimeSpan, origVo.StartTime.TimeOfDay, startTextAddition,
                                                 effectiveEndTimeSpan, origVo.Endtime.TimeOfDay, endTextAddition);

                var res = MessageBox.Show(this, timeQuestion, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Yes puts the original times into the form's Resend fields and turns off
                // until-end-of-day. No leaves the form's own times in place.
                if (res == DialogResult.Yes)
                {
                    frm.ActiveOrderForm.OrderUtils.TimeUpdate.IsUntilEndOfDay = false;
                    frm.ResendStartOfTradingDayTime = origVo.StartTime.TimeOfDay;
                    frm.ResendEndOfTradingDayTime = origVo.Endtime.TimeOfDay;
                    frm.ResendStartTimeSet = true;
                }
            }

            if (Config.User.CopyRobotIdOnResend)
            {
                if (!string.IsNullOrEmpty(vo.EnteringFirmName))
                {
                    frm.EnteringFirmName = vo.EnteringFirmName;
                }
                frm.RobotId = vo.RobotID;
            }

            // The chained assignment sets both StartTime and Endtime to DateTime.MinValue.
            if (repassReturnOriginalStartEndTime)
            {
                vo.StartTime = 
                vo.Endtime = DateTime.MinValue;
            }

            CheckAssignOrderCreatedCallback(frm);
        }

        /// <summary>
        /// Attaches SetSelectedRobotOrder_NonUI as the form's confirmation callback only when the
        /// user setting is on, replacing any callback the form already had.
        /// </summary>
        private void CheckAssignOrderCreatedCallback(FrmOrder frm)
        {
            if (Config.User.SelectRobotOrderAfterCreate)
            {
                frm.OrderNewConfirmed = SetSelectedRobotOrder_NonUI;
            }
        }

        /// <summary>
        /// Builds a reversed copy. It clones the order, runs ConfigureCopiedVo (null on refusal),
        /// and then either swaps legs 0/1 and 2/3 for the spread strategies or inverts the order
        /// sides for all others. It then clears tolerances and financial limits and rebuilds
        /// OrderQtys from each leg's confirmed accumulated quantity, so the reversal matches what
        /// actually traded. For MDItb Offset it may ask how to treat the legs from index 2 on.
        /// Finally it may flip InvertOnInterface and removes the order id.
        /// </summary>
        private IxnoZa.Structures.VirtualOrder CreateCopyAndRevertVo(IVirtualOrderItem voItem)
        {
            IxnoZa.Structures.VirtualOrder vo = new IxnoZa.Structures.VirtualOrder(voItem.VirtualOrder);
            if (!ConfigureCopiedVo(vo))
            {
                return null;
            }

            var newVoItems = new List<VirtualOrderItem>(vo.Symbols.Count);
            for (int i = 0; i < vo.Symbols.Count; ++i)
            {
                // Per-leg items are fetched in the original leg order. An order with no id asks
                // for long.MinValue. The list is swapped below together with the symbols, so
                // newVoItems[i] keeps matching vo.Symbols[i].
                newVoItems.Add(DataManager.GetBaseVirtualOrderItemFor(voItem.VirtualOrderIdValue.GetValueOrDefault(long.MinValue), i));
            }

            switch (vo.TargetStrategy)
            {
                case Structures.StrategyAlgorithm.MDItb:
                case Structures.StrategyAlgorithm.SpreadBMF:
                case Structures.StrategyAlgorithm.SpreadIndice:
                    {
                        // These strategies read Symbols[1] without a count check; a copy with
                        // fewer than two symbols throws here, and ShowResendVo reports it.
                        var tempStr = vo.Symbols[0];
                        vo.Symbols[0] = vo.Symbols[1];
                        vo.Symbols[1] = tempStr;
                        if (vo.Symbols.Count >= 4)
                        {
                            tempStr = vo.Symbols[2];
                            vo.Symbols[2] = vo.Symbols[3];
                            vo.Symbols[3] = tempStr;
                        }

                        int tempInt;
                        // Depths are swapped in the BookDepths list when it has at least two
                        // entries; otherwise the two scalar depth fields are used.
                        if (vo.BookDepths.Count >= 2)
                        {
                            tempInt = vo.BookDepths[0];
                            vo.BookDepths[0] = vo.BookDepths[1];
                            vo.BookDepths[1] = tempInt;
                        }
                        else
                        {
                            tempInt = vo.BookDepth1;
                            vo.BookDepth1 = vo.BookDepth2;
                            vo.BookDepth2 = tempInt;
                        }

                        // The scalar work-day and rate fields are swapped in pairs 1/2 and 3/4
                        // without any count check, even for two-leg orders.
                        tempInt = vo.WorkDay1;
                        vo.WorkDay1 = vo.WorkDay2;
                        vo.WorkDay2 = tempInt;
                        tempInt = vo.WorkDay3;
                        vo.WorkDay3 = vo.WorkDay4;
                        vo.WorkDay4 = tempInt;

                        float tempFloat = vo.Rate;
                        vo.Rate = vo.Rate2;
                        vo.Rate2 = tempFloat;
                        tempFloat = vo.Rate3;
                        vo.Rate3 = vo.Rate4;
                        vo.Rate4 = tempFloat;

                        // Buy and sell price tolerances trade places, and so do the ask and bid
                        // quantities, in line with the swapped legs.
                        tempFloat = vo.BuyPriceTol;
                        vo.BuyPriceTol = vo.SellPriceTol;
                        vo.SellPriceTol = tempFloat;

                        tempFloat = vo.AskPQty;
                        vo.AskPQty = vo.BidPQty;
                        vo.BidPQty = tempFloat;

                        if (vo.JumpQtys.Count >= 2)
                        {
                            tempInt = vo.JumpQtys[0];
                            vo.JumpQtys[0] = vo.JumpQtys[1];
                            vo.JumpQtys[1] = tempInt;
                        }

                        if (vo.MaxVolumeParticipations.Count >= 2)
                        {
                            tempFloat = vo.MaxVolumeParticipations[0];
                            vo.MaxVolumeParticipations[0] = vo.MaxVolumeParticipations[1];
                            vo.MaxVolumeParticipations[1] = tempFloat;
                        }

                        if (vo.Adders.Count >= 2)
                        {
                            double tempDouble = vo.Adders[0];
                            vo.Adders[0] = vo.Adders[1];
                            vo.Adders[1] = tempDouble;

                            if (vo.Adders.Count >= 4)
                            {
                                tempDouble = vo.Adders[2];
                                vo.Adders[2] = vo.Adders[3];
                                vo.Adders[3] = tempDouble;
                            }
                        }

                        // Swapping the leg items the same way keeps the quantity rebuild below
                        // reading the fills of the leg that now sits at each index.
                        if (newVoItems.Count >= 2)
                        {
                            var tempVoItem = newVoItems[0];
                            newVoItems[0] = newVoItems[1];
                            newVoItems[1] = tempVoItem;

                            if (newVoItems.Count >= 4)
                            {
                                tempVoItem = newVoItems[2];
                                newVoItems[2] = newVoItems[3];
                                newVoItems[3] = tempVoItem;
                            }
                        }
                        break;
                    }
                default:
                    // For every other strategy the legs keep their order and only the sides flip.
                    // An Unspecified top-level side is left alone, and each per-leg side goes
                    // through Utils.Inv.
                    if (vo.OrderSide != Structures.OrderSide.Unspecified)
                    {
                        vo.OrderSide = LorraLin.Interface.Core.Utils.Inv(vo.OrderSide);
                    }
                    for (int i = 0; i < vo.OrderSides.Count; i++)
                    {
                        vo.OrderSides[i] = LorraLin.Interface.Core.Utils.Inv(vo.OrderSides[i]);
                    }
                    break;
            }

            // Tolerances are reset to the minimum values of their types and financial limits are
            // removed, so none of the original order's values for them are carried into the
            // reversed copy.
            vo.DifferenceTol = double.MinValue;
            vo.DivisionTol = double.MinValue;
            vo.SigmaTol = float.MinValue;
            vo.FinancialLims.Clear();
            if (vo.SpreadMethod == Structures.SpreadMethod.Followup)
            {
                // Manually update InterfaceMultiplier to force client order to resend same VO.
                if (vo.OrderQtys.Count >= 2)
                {
                    // This runs before OrderQtys is cleared, because it needs the original leg
                    // quantities. Example: 200 and 100 multiply InterfaceMultiplier by 0.5. If
                    // either quantity is 0 the multiplier is left unchanged, which also avoids
                    // dividing by zero.
                    long qty0 = vo.OrderQtys[0];
                    long qty1 = vo.OrderQtys[1];
                    if (qty0 != 0 && qty1 != 0)
                    {
                        var value = (double)qty1 / qty0;
                        vo.InterfaceMultiplier *= value;
                    }
                }
            }
            // Quantities are rebuilt in leg order from each leg's confirmed accumulated quantity,
            // with 0 when it is unknown. The loop stops at the first "_RESULT" symbol or at a
            // missing leg item. Example: fills of 300 and 150 give OrderQtys [300, 150].
            vo.OrderQtys.Clear();
            for (int i = 0; i < vo.Symbols.Count; i++)
            {
                var symbol = vo.Symbols[i];
                if (symbol == "_RESULT")
                {
                    break;
                }
                var baseVoItem = newVoItems[i]; // throws if there is a bug in this code.
                if (baseVoItem == null)
                {
                    break;
                }
                vo.OrderQtys.Add(baseVoItem.ConfAccumQtyValue ?? 0L);
            }

            if (vo.TargetStrategy == Structures.StrategyAlgorithm.MDItb
                && vo.SpreadMethod == Structures.SpreadMethod.Offset
                && vo.OrderQtys.Count > 2)
            {
                // long.MinValue marks that no leg from index 2 on has a non-zero filled quantity,
                // and in that case no question is asked.
                long exactDeltaQty = long.MinValue;
                for (int i = 2; i < vo.OrderQtys.Count; i++)
                {
                    if (vo.OrderQtys[i] != 0)
                    {
                        exactDeltaQty = vo.OrderQtys[i];
                        break;
                    }
                }

                if (exactDeltaQty != long.MinValue)
                {
                    // A Yes/No question that shows the first non-zero filled quantity found from
                    // index 2 on.
                    var qtyPrompt = MessageBox.Show(this, string.Format("Deseja fixar o delta para reverter a quantidade exata " +
                                    Environment.NewLine + "executada ({0:N0}) no ativo objeto?", exactDeltaQty),
                                    "Reverter ativo objeto", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (qtyPrompt == DialogResult.Yes)
                    {
                        if (newVoItems.Count > 2)
                        {
                            VirtualOrderItem objVo = newVoItems[2];
                            // A Buy on leg 2 moves its filled quantity to index 3 and leaves index
                            // 2 at 0. Sell, Unspecified and any other side put it at index 2.
                            switch (objVo.OrderSideValue)
                            {
                                case Structures.OrderSide.Buy:
                                    // 0 so the single leg can be sent. The multileg must have 0.
                                    vo.OrderQtys.SetElem(2, 0);
                                    vo.OrderQtys.SetElem(3, objVo.ConfAccumQtyValue ?? 0);
                                    break;
                                case Structures.OrderSide.Unspecified:
                                case Structures.OrderSide.Sell:
                                default:
                                    vo.OrderQtys.SetElem(2, objVo.ConfAccumQtyValue ?? 0);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // With No, every quantity from index 2 on is set to 0, so only the first
                        // two legs carry a quantity.
                        for (int i = 2; i < vo.OrderQtys.Count; i++)
                        {
                            vo.OrderQtys[i] = 0;
                        }
                    }
                }

            }

            // In C#, && binds tighter than ||, so the MDItb check applies only to Followup. Index,
            // Parity, SpreadLimit and SpreadSlide qualify under any strategy.
            if (vo.TargetStrategy == Structures.StrategyAlgorithm.MDItb
                && vo.SpreadMethod == Structures.SpreadMethod.Followup
                || vo.SpreadMethod == Structures.SpreadMethod.Index
                || vo.SpreadMethod == Structures.SpreadMethod.Parity
                || vo.SpreadMethod == Structures.SpreadMethod.SpreadLimit
                || vo.SpreadMethod == Structures.SpreadMethod.SpreadSlide)
            {
                if (vo.Symbols.Count >= 2)
                {
                    Structures.StockInfo symbol0Info = DataManager.GetInfoOrDefault(vo.Symbols[0]);
                    Structures.StockInfo symbol1info = DataManager.GetInfoOrDefault(vo.Symbols[1]);

                    // InvertOnInterface is toggled only when both of the first two symbols are
                    // Index, DRX or Future commodities.
                    if (symbol0Info.Commodity == Structures.Commodity.Index
                        || symbol0Info.Commodity == Structures.Commodity.DRX
                        || symbol0Info.Commodity == Structures.Commodity.Future)
                    {
                        if (symbol1info.Commodity == Structures.Commodity.Index
                            || symbol1info.Commodity == Structures.Commodity.DRX
                            || symbol1info.Commodity == Structures.Commodity.Future)
                        {
                            vo.InvertOnInterface = !vo.InvertOnInterface;
                        }
                    }
                }
            }

            // The order id is removed last, after all other fields of the copy have been adjusted.
            RemoveOrderId(vo);

            return vo;
        }

        /// <summary>Builds and opens a copy of the VO selected with the opposite side.</summary>
        private Form ShowCopyAndRevertAndOpenSingle(IVirtualOrderItem voItem)
        {
            // A null copy means ConfigureCopiedVo refused it; in that case no ticket opens and
            // null is returned.
            var newVo = CreateCopyAndRevertVo(voItem);
            if (newVo == null)
            {
                return null;
            }
            return OpenTicketForNewOrder(newVo, voItem, DataManager.ClOrdIdActions.Revert);
        }

        /// <summary>
        /// Builds a copy in which each leg keeps only what is still unfilled. Quantities and
        /// financial limits are read from the original and written to the copy. Example: an ordered
        /// 1000 with 600 confirmed becomes 400, and a limit of 50000 with 30000 accumulated becomes
        /// 20000. Zero quantities and zero limits stay zero. VirtualOrderIdValue.Value throws when
        /// the item has no id.
        /// </summary>
        private IxnoZa.Structures.VirtualOrder CreateCopyAndCompleteVo(IVirtualOrderItem voItem)
        {
            IxnoZa.Structures.VirtualOrder origVo = voItem.VirtualOrder;

            var newVo = new IxnoZa.Structures.VirtualOrder(origVo);
            if (!ConfigureCopiedVo(newVo))
            {
                return null;
            }

            // The loop covers the longer of the two lists, and each list is checked against
            // legIndex on its own.
            int legCount = Math.Max(origVo.OrderQtys.Count, origVo.FinancialLims.Count);
            for (int legIndex = 0; legIndex < legCount; ++legIndex)
            {
                var voItemLeg = DataManager.GetBaseVirtualOrderItemFor(voItem.VirtualOrderIdValue.Value, legIndex);

                if (origVo.OrderQtys.Count > legIndex)
                {
                    long qty = origVo.OrderQtys[legIndex];
                    if (qty != 0)
                    {
                        newVo.OrderQtys[legIndex] = qty - (voItemLeg.ConfAccumQtyValue ?? 0);
                    }
                }

                if (origVo.FinancialLims.Count > legIndex)
                {
                    float financialLim = origVo.FinancialLims[legIndex];
                    if (financialLim != 0.0)
                    {
                        newVo.FinancialLims[legIndex] = (float)(financialLim - (voItemLeg.AccValueValue ?? 0.0));
                    }
                }
            }

            return newVo;
        }

        private Form ShowAndCompleteAndOpenSingle(IVirtualOrderItem voItem)
        {
            var newVo = CreateCopyAndCompleteVo(voItem);
            if (newVo == null)
            {
                return null;
            }

            // This form only goes to CheckRemoveOrderId; the ticket that is shown is a separate
            // one built in OpenTicketForNewOrder.
            var frm = OrderFormBuilder.BuildFrmOrder((IxnoZa.Structures.VirtualOrder)null, _context, OrderFormBuilder.Options.None);
            CheckRemoveOrderId(frm, newVo);
            return OpenTicketForNewOrder(newVo, voItem, DataManager.ClOrdIdActions.Complete);
        }

        /// <summary>
        /// Opens a ticket for a new order. The steps run in this order: build an empty form, import
        /// the copy, start a new order, assign a ClOrdId generated for the action, then apply the
        /// original order's settings, which may show the time question before the form appears. The
        /// form is then sized, shown and registered with WindowManager. A null origVoItem skips the
        /// settings step.
        /// </summary>
        private Form OpenTicketForNewOrder(IxnoZa.Structures.VirtualOrder newVo, IVirtualOrderItem origVoItem, DataManager.ClOrdIdActions action)
        {
            var frm = OrderFormBuilder.BuildFrmOrder((IxnoZa.Structures.VirtualOrder)null, _context, OrderFormBuilder.Options.None);
            frm.ImportVirtualOrder(newVo, false);
            frm.NewVirtualOrder();
            frm.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(action);


            if (origVoItem != null)
            {
                ConfigureCopiedVoFrmOrder(frm, newVo, origVoItem.VirtualOrder);
            }

            frm.StartPosition = FormStartPosition.CenterScreen;

            // Quick fix for specific problem
            if (frm.ActiveOrderForm != null)
            {
                frm.ActiveOrderForm.LoadInterfaceInvisibleControls();
                frm.ForceUpdateSize();
                frm.ActiveOrderForm.Visible = true;
            }

            frm.Show();

            WindowManager.Show(ControlUtils.GetTopLevelForm(frm));

            return frm;
        }

        /// <summary>
        /// Shows a warning only for statuses outside the listed ones. The dialog has just an OK
        /// button and its result is not used, so the caller goes on either way.
        /// </summary>
        private void WarnIfActive(Form frm, IVirtualOrderItem vo)
        {
            switch (vo.StatusValue)
            {
                case Structures.VirtualOrderStatus.Scheduled:
                case Structures.VirtualOrderStatus.ToSchedule:
                case Structures.VirtualOrderStatus.Inactive:
                case Structures.VirtualOrderStatus.Error:
                case Structures.VirtualOrderStatus.Done:
                case Structures.VirtualOrderStatus.Unknown:
                    break;
                default:
                    var result = MessageBox.Show(frm, Properties.Resources.WarnToSuspendBeforeRevertOrComplete, FrmMain.Instance.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
        }

        /// <summary>
        /// Hides the placeholder item and fills tsiCompleteLegIn with the enabled entries of an
        /// algorithm menu built from the single-leg strategies, each wired to
        /// CompleteLegInStrategy_Clicked. The items are copied to a list first because adding a
        /// ToolStripItem to another collection removes it from its current owner, which would
        /// change algorithmsMenu.Items during enumeration.
        /// </summary>
        private void InitCompleteInStrategy()
        {
            tsiDummyItem.Enabled = false;
            tsiDummyItem.Visible = false;
            var strategys = new DictionarySet<UiStrategy>(Utils.GetSingleLegStrategies());
            ContextMenuStrip algorithmsMenu = AlgorithmOrderMenu.BuildAlgorithmMenu(CompleteLegInStrategy_Clicked, strategys);

            var menuItens = new List<ToolStripMenuItem>(algorithmsMenu.Items.Count);

            foreach (ToolStripMenuItem item in algorithmsMenu.Items)
            {
                menuItens.Add(item);
            }

            foreach (var item in menuItens)
            {
                if (!item.Enabled) continue;
                tsiCompleteLegIn.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Opens a new order for the unfilled remainder of the selected leg, in the strategy whose
        /// menu item was clicked. It requires one selected multileg or spread row with a non-zero
        /// leaves quantity, and it inactivates the order first if needed. The ticket uses the side
        /// parsed from the row, the leg symbol and the leaves quantity. The order id and leg index
        /// are stored for ReplaceAndCompleteLeg, which runs when the ticket's order is confirmed.
        /// </summary>
        private void CompleteLegInStrategy_Clicked(object sender, EventArgs e)
        {
            var sItem = (ToolStripMenuItem)sender;
            var selectedNode = (VoQuickOrderNode)sItem.Tag;
            // The menu node's order is cloned, so the edits below change only the copy and not the
            // node's order.
            Structures.VirtualOrder originalVo = new Structures.VirtualOrder(selectedNode.VirtualOrder);
            VoQuickOrderNode quickOrderNode = new VoQuickOrderNode(selectedNode.Name, originalVo, selectedNode.UiStrategy);
            PermissionSet permissionSetBack = _context.Get<PermissionSet>();
            bool hasDeskProtection = false;
            var selectedRow = dtgVo.SelectedRows[0];
            VirtualOrderItem voItem = (VirtualOrderItem)selectedRow.DataBoundItem;
            if (voItem == null)
            {
                return;
            }
            if (dtgVo.SelectedRows.Count > 1 || !LorraLin.Interface.Core.Utils.IsSpreadOrMultilegWithMethods(voItem.UiStrategy))
            {
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this, Properties.Resources.AvailableOnlyForMultilegs,
                    Properties.Resources.CreatingFrmError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var leavesQty = 0;
            if (voItem.LeavesQtyValue != null)
            {
                leavesQty = (int)voItem.LeavesQtyValue.Value;
            }
            var symbol = voItem.Symbol;
            var orderSide = voItem.OrderSide;
            var toOrderSide = GetOrderSide(orderSide);

            if (leavesQty == 0)
            {
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this, Properties.Resources.BalanceAlreadyCompleted,
                    Properties.Resources.CreatingFrmError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (voItem.StatusValue != Structures.VirtualOrderStatus.Inactive)
            {
                InactivateSelectedVos(true);
            }

            var frmOrder = OrderFormBuilder.BuildFrmOrder(quickOrderNode, toOrderSide, _context, OrderFormBuilder.Options.None);
            originalVo.OrderQty = leavesQty;
            if (originalVo.Symbols.Count > 0)
            {
                originalVo.Symbols[0] = symbol;
            }
            else
            {
                originalVo.Symbols.Add(symbol);
            }

            // Desk protection is on for protocol versions 76 through 80, needs the emitter
            // permission from 81 on, and is off below 76. Example: 80 gives true; 81 without the
            // permission gives false.
            if (ClientManager.RobotClient.ProtocolVersion >= 76)
            {
                if (ClientManager.RobotClient.ProtocolVersion < 81)
                {
                    hasDeskProtection = true;
                }
                else
                {
                    if (permissionSetBack.Has("Interface.Accounts.Emitter.Enabled"))
                        hasDeskProtection = true;
                }
            }

            // A cross strategy opened on the Buy side swaps the first and second accounts, and the
            // desks when protected. Every other case copies them unchanged. The values are read
            // from the row's order, not from the clone.
            if (frmOrder.IsCrossStrategy && toOrderSide == Structures.OrderSide.Buy)
            {
                // Troca operadora master e compensação
                if (hasDeskProtection)
                {
                    originalVo.DeskIDBVSP = voItem.VirtualOrder.DeskIDBVSP2;
                    originalVo.DeskIDBMF = voItem.VirtualOrder.DeskIDBMF2;
                    originalVo.DeskIDBVSP2 = voItem.VirtualOrder.DeskIDBVSP;
                    originalVo.DeskIDBMF2 = voItem.VirtualOrder.DeskIDBMF;
                }
                originalVo.BMFAccount = voItem.VirtualOrder.BMFAccount2;
                originalVo.BVSPAccount = voItem.VirtualOrder.BVSPAccount2;
                originalVo.BMFAccount2 = voItem.VirtualOrder.BMFAccount;
                originalVo.BVSPAccount2 = voItem.VirtualOrder.BVSPAccount;
            }
            else
            {

                if (hasDeskProtection)
                {
                    originalVo.DeskIDBVSP = voItem.VirtualOrder.DeskIDBVSP;
                    originalVo.DeskIDBMF = voItem.VirtualOrder.DeskIDBMF;
                    originalVo.DeskIDBVSP2 = voItem.VirtualOrder.DeskIDBVSP2;
                    originalVo.DeskIDBMF2 = voItem.VirtualOrder.DeskIDBMF2;
                }
                originalVo.BMFAccount = voItem.VirtualOrder.BMFAccount;
                originalVo.BVSPAccount = voItem.VirtualOrder.BVSPAccount;
                originalVo.BMFAccount2 = voItem.VirtualOrder.BMFAccount2;
                originalVo.BVSPAccount2 = voItem.VirtualOrder.BVSPAccount2;
            }

            frmOrder.ImportVirtualOrder(originalVo, quickOrderNode.UiStrategy, false);

            // The side is overridden only when the row's side text was recognised.
            if (toOrderSide != Structures.OrderSide.Unspecified)
            {
                frmOrder.Side = toOrderSide;
            }
            // Layout is suspended while NewVirtualOrder rebuilds the form and resumed with a
            // layout pass afterwards.
            frmOrder.SuspendLayout();
            frmOrder.NewVirtualOrder();
            frmOrder.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.New);

            frmOrder.StartPosition = FormStartPosition.CenterScreen;

            frmOrder.ResumeLayout(true);

            // Quick fix for specific problem
            if (frmOrder.ActiveOrderForm != null)
            {
                frmOrder.ActiveOrderForm.LoadInterfaceInvisibleControls();
                frmOrder.ActiveOrderForm.Visible = true;
                frmOrder.ForceUpdateSize();
            }

            // The callback reads _lastSelectedVoItemIds and _selectedVoLegIndex, which are set
            // below right after the form is shown.
            frmOrder.OrderNewConfirmed = ReplaceAndCompleteLeg;

            ExecQtyAlert execQtyAlert = new ExecQtyAlert(voItem, frmOrder);

            frmOrder.Show();

            _lastSelectedVoItemIds = new List<long> { voItem.VirtualOrderIdValue.Value };
            WindowManager.Show(ControlUtils.GetTopLevelForm(frmOrder));
            // The leg index is the first leg whose symbol matches the row's symbol. If none
            // matches, _selectedVoLegIndex keeps its previous value.
            for (int i = 0; i < voItem.VirtualOrder.Symbols.Count; i++)
            {
                if (string.Equals(voItem.VirtualOrder.Symbols[i], voItem.Symbol))
                {
                    _selectedVoLegIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// Sends ReplaceAndComplete for the remembered order with the quantity the new order leaves
        /// on the original leg. Example: a leg of 1000 and a new order of 400 pass 600. Only the
        /// first stored id is used.
        /// </summary>
        internal void ReplaceAndCompleteLeg(IRobotOrder value)
        {
            long voId = _lastSelectedVoItemIds[0];

            var robotAlgoControl = _context.Get<RobotAlgoControl>();
            IVirtualOrderItem voItemSelected = DataManager.GetBaseVirtualOrderItemFor(voId, _selectedVoLegIndex);
            var remainingQty = voItemSelected.VirtualOrder.OrderQtys[_selectedVoLegIndex] - value.OrderQty;
            robotAlgoControl.ReplaceAndComplete(voId, remainingQty, _selectedVoLegIndex);
        }

        /// <summary>
        /// Maps side text to OrderSide. "Buy", "C" and "B" give Buy, and "Sell", "V" and "S" give
        /// Sell. Any other text, including null, gives Unspecified.
        /// </summary>
        private Structures.OrderSide GetOrderSide(string orderSide)
        {
            Structures.OrderSide orderSideValue;
            switch (orderSide)
            {
                case "Buy":
                case "C":
                case "B":
                    orderSideValue = Structures.OrderSide.Buy;
                    break;

                case "Sell":
                case "V":
                case "S":
                    orderSideValue = Structures.OrderSide.Sell;
                    break;
                default:
                    orderSideValue = Structures.OrderSide.Unspecified;
                    break;
            }

            return orderSideValue;
        }

        /// <summary>
        /// Both group menu items group with a leg count of 1.
        /// </summary>
        private void tsiGroup_Click(object sender, EventArgs e)
        {
            GroupSelectedVirtualOrders(1);
        }

        private void tsiUngroup_Click(object sender, EventArgs e)
        {
            UngroupSelectedVirtualOrders();
        }

        private void tsiGroup2_Click(object sender, EventArgs e)
        {
            GroupSelectedVirtualOrders(1);
        }

        private void tsiUngroup2_Click(object sender, EventArgs e)
        {
            UngroupSelectedVirtualOrders();
        }
        /// <summary>
        /// Applies the checkbox state to every row of each selected order, then ungroups the order
        /// and groups it again with the leg count reported by its last row. An order with no rows
        /// keeps numLegs at int.MaxValue and stays ungrouped.
        /// </summary>
        private void tsiShowShortLegs_Click(object sender, EventArgs e)
        {
            bool showShortLegs = tsiShowShortLegs.Checked;

            var voIdsToSelect = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            foreach (var voId in voIdsToSelect)
            {
                int numLegs = int.MaxValue;
                var voItems = DataManager.GetBaseVirtualOrderItemsFor(voId);
                foreach (VirtualOrderItem voItem in voItems)
                {
                    voItem.ShowShortLegs = showShortLegs;
                    numLegs = voItem.ShowNumLegs;
                }
                DataManager.VirtualOrderMapper.UngroupOrder(voId);
                if (numLegs != int.MaxValue)
                {
                    DataManager.VirtualOrderMapper.GroupOrder(voId, numLegs);
                }
            }
        }

        /// <summary>
        /// Groups the selected orders so that only two legs are shown.
        /// </summary>
        private void tsiShowOnlyMainLegs_Click(object sender, EventArgs e)
        {
            GroupSelectedVirtualOrders(showNumLegs: 2);
        }

        private void tsiShowResultLine_Click(object sender, EventArgs e)
        {
            // The value written is the opposite of the item's current Checked state.
            bool showResultLine = !tsiShowResultLine.Checked;

            var voIdsToSelect = _voListMissLegOptions.GetSelectedVirtualOrderIds();
            foreach (var voId in voIdsToSelect)
            {
                DataManager.VirtualOrderMapper.SetShowResultLine(voId, showResultLine);
            }
        }


        /// <summary>
        /// Groups the selected orders through _voListMissLegOptions with the given number of
        /// visible legs.
        /// </summary>
        private void GroupSelectedVirtualOrders(int showNumLegs)
        {
            _voListMissLegOptions.GetSelectedVirtualOrderIdsAndGroup(showNumLegs);
        }
    }
}
