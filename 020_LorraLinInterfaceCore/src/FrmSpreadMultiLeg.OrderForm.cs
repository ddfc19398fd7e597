/*
 * Implements the IOrderForm side of the multi-leg spread order form by translating strategy
 * choices, imported values and loaded orders into control states on the form and its leg grid,
 * ucSymbolList. The Strategy setter drives most of the layout: it derives flags from the chosen
 * UiStrategy and the server's ProtocolVersion and ProtocolFeatures, then shows, hides or enables
 * panels inside one SuspendLayout/ResumeLayout pair. EnableControl marks fields as multiple-valued
 * or disabled during imports. The symbol, symbol type, side, quantity and ticket round-lot members
 * move data between callers and the grid legs or _utils.Symbols. The Strategy setter reads
 * ParentFrmOrder.OnlineHelp, so it relies on ParentFrmOrder having been assigned first.
 * SetVirtualOrderLoaded locks the identity fields of a loaded order and detects work days that
 * were edited by hand.
 */
using ProtocolFeaturesNumbers = EFMsgs.Version.Features;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Logging;
using System.Globalization;
using Keys = System.Windows.Forms.Keys;

namespace LorraLin.Interface.Core
{
   internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
   {
      /// <summary>
      /// Maps a control name to its widgets and returns true when the name was handled, or false
      /// for an unknown name or an unsupported protocol feature. Leg-level names force four legs,
      /// disable the whole grid and blank the matching field of legs 0 to 2; other names set the
      /// enabled state from enabled.
      /// </summary>
      bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
      {
         switch (controlName)
         {
            // Shows the MULTIPLE marker as the symbol of each of the three legs, blanks their
            // quantity text and sets book depth SelectedIndex to -1, which leaves the combo with
            // no selection.
            case "Symbol":
               ucSymbolList.NumLegs = 4;
               ucSymbolList.Enabled = false;
               for (int i = 0; i < 3; ++i)
               {
                  ucSymbolList.Legs[i].cmbSymbol.Text = VirtualOrderImporter.MULTIPLE;
                  // The text box inside the NumericUpDown is blanked so the field looks empty; the
                  // control's Value itself is not changed.
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudQty).Text = "";
                  ucSymbolList.Legs[i].cmbBookDepth.SelectedIndex = -1;
               }

               return true;
            // Uses the same grid pattern as Symbol, but only the financial limit fields of legs 0
            // to 2 are blanked.
            case "FinancialLim0":
               ucSymbolList.NumLegs = 4;
               ucSymbolList.Enabled = false;
               for (int i = 0; i < 3; ++i)
               {
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudFinancialLim).Text = "";
               }

               return true;
            // The max and min participation cases each blank only their own column of legs 0 to 2,
            // with the grid disabled as for Symbol.
            case "MaxVolumeParticipation0":
               ucSymbolList.NumLegs = 4;
               ucSymbolList.Enabled = false;
               for (int i = 0; i < 3; ++i)
               {
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudMaxParticipation).Text = "";
               }

               return true;
            case "MinVolumeParticipation0":
               ucSymbolList.NumLegs = 4;
               ucSymbolList.Enabled = false;
               for (int i = 0; i < 3; ++i)
               {
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudMinParticipation).Text = "";
               }

               return true;
            case "Coefficient":
               // A null text keeps the current value; only non-null text replaces it. The cases
               // below follow the same rule.
               txtCoef.Enabled = enabled;
               if (text != null)
               {
                  txtCoef.Text = text;
               }

               return true;
            case "ClientAccount":
               cmbClient.Enabled = enabled;
               // The client account is passed to AssignClientAccount even when it is null, and the
               // combo text is then overwritten only by non-null text.
               _utils.AssignClientAccount(cmbClient, text);
               if (text != null)
               {
                  cmbClient.Text = text;
               }

               return true;
            case "ClientAccount2":
               cmbClient2.Enabled = enabled;
               if (text != null)
               {
                  cmbClient2.Text = text;
               }

               return true;
            case "InvertCoefficient":
               chkInvert.Enabled = enabled;
               return true;
            case "RevertTol":
               // Whatever the value of enabled, the revert info is hidden, the revert is flagged
               // as disabled and chkRevertTol is checked.
               _revertInfoVisible = false;
               _revertDisabled = true;
               chkRevertTol.Checked = true;
               chkRevertTol.Enabled = enabled;
               lblRevertTol.Enabled = enabled;
               lblRevertTolTitle.Enabled = enabled;
               txtRevertTol.Enabled = enabled;
               if (text != null)
               {
                  txtRevertTol.Text = text;
               }

               return true;
            case "SpreadStopSend":
               // Shows the stop-send panel and checks chkStopTol; the enabled flag applies to the
               // label, text box, panel, check box and its label.
               lblStopCoefSend.Enabled = enabled;
               txtStopCoefSend.Enabled = enabled;
               flpStopCoefSend.Enabled = enabled;
               flpStopCoefSend.Visible = true;
               chkStopTol.Checked = true;
               chkStopTol.Enabled = enabled;
               lblStopTol.Enabled = enabled;
               if (text != null)
               {
                  txtStopCoefSend.Text = text;
               }

               return true;
            case "SpreadStopTrigger":
               lblStopCoefTrigger.Enabled = enabled;
               txtStopCoefTrigger.Enabled = enabled;
               flpStopCoefTrigger.Enabled = enabled;
               flpStopCoefTrigger.Visible = true;
               chkStopTol.Checked = true;
               chkStopTol.Enabled = enabled;
               lblStopTol.Enabled = enabled;
               if (text != null)
               {
                  txtStopCoefTrigger.Text = text;
               }

               return true;
            case "SpreadStopInterval":
               // Returns false before touching any control when the server lacks the
               // SpreadStopInterval feature, so the caller sees the name as unhandled. Unlike the
               // other stop cases, this one does not change chkStopTol.Enabled.
               if (ProtocolFeatures < ProtocolFeaturesNumbers.SpreadStopInterval)
                  return false;
               lblSpreadStopInterval.Enabled = enabled;
               txtSpreadStopInterval.Enabled = enabled;
               flpSpreadStopInterval.Enabled = enabled;
               flpSpreadStopInterval.Visible = true;
               chkStopTol.Checked = true;
               if (text != null)
               {
                  txtSpreadStopInterval.Text = text;
               }

               return true;
            case "Coef2":
               lblCoef2.Enabled = enabled;
               txtCoef2.Enabled = enabled;
               if (text != null)
               {
                  txtCoef2.Text = text;
               }

               return true;
            case "PartialQty":
               lblPartialQty.Enabled = enabled;
               nudPartialQty.Enabled = enabled;
               // Any non-null text blanks the displayed quantity; the given text itself is not
               // written.
               if (text != null)
               {
                  nudPartialQty.Text = "";
               }

               return true;
            case "MinQty":
               lblMinQty.Enabled = enabled;
               nudMinQty.Enabled = enabled;
               if (text != null)
               {
                  nudMinQty.Text = "";
               }

               return true;
            case "PriceLimit":
               // Uses the same grid pattern as Symbol and blanks the price field of legs 0 to 2.
               ucSymbolList.NumLegs = 4;
               ucSymbolList.Enabled = false;
               for (int i = 0; i < 3; ++i)
               {
                  Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudPrice).Text = "";
               }

               return true;
            case "StartTime":
               // The label shows the title followed by text. Outside a basket import the picker is
               // reset to today at midnight. In a basket import, a custom format of a single space
               // makes the picker show blank.
               StartTimeEnabled = enabled;
               lblStartTime.Text = Resources.StartTimeTitle + " " + text;
               if (!ParentFrmOrder.IsBasketImport)
               {
                  dtpStartTime.Value = DateTime.Today;
               }
               else
               {
                  dtpStartTime.Format = DateTimePickerFormat.Custom;
                  dtpStartTime.CustomFormat = " ";
               }
               return true;
            case "EndTime":
               EndTimeEnabled = enabled;
               chkEndTime.Text = Resources.EndTimeTitle + " " + text;
               // The picker is adjusted only when the value is MULTIPLE; otherwise only the
               // enabled state and the caption change.
               if (text == VirtualOrderImporter.MULTIPLE)
               {
                  if (!ParentFrmOrder.IsBasketImport)
                  {
                     DateTime today = DateTime.Today;
                     // If the end time equals today at midnight, it is moved forward by 10,000,000
                     // ticks, which is one second, so 00:00:00 becomes 00:00:01.
                     if (dtpEndTime.Value == today)
                     {
                        dtpEndTime.Value = today.AddTicks(10000000);
                     }
                  }
                  else
                  {
                     dtpEndTime.Format = DateTimePickerFormat.Custom;
                     dtpEndTime.CustomFormat = " ";
                  }
               }
               return true;
            case "EndDate":
               EndDateEnabled = enabled;
               chkEndDate.Text = Resources.EndDateTitle + " " + text;
               // ForceCheckEndDate is set on every call, whatever text holds.
               _timeUpdate.ForceCheckEndDate = true;
               if (text == VirtualOrderImporter.MULTIPLE && ParentFrmOrder.IsBasketImport)
               {
                  dtpEndDate.Format = DateTimePickerFormat.Custom;
                  dtpEndDate.CustomFormat = " ";
               }
               return true;
            case "MaxTimeSpan":
               // The item list is cleared and the text reset before text is assigned, so the combo
               // shows only the passed text and offers no list choices.
               cmbMaxTimeSpan.Items.Clear();
               cmbMaxTimeSpan.ResetText();
               lblMaxTimeSpan.Enabled = enabled;
               cmbMaxTimeSpan.Enabled = enabled;
               cmbMaxTimeSpan.Text = text;
               return true;
            default:
               return false;
         }
      }

      #region IOrderForm
      /// <summary>
      /// Reconfigures the whole form for the chosen strategy: it computes strategy flags, toggles
      /// visibility and limits of panels and grid columns, and refreshes dependent controls. All
      /// layout changes run between SuspendLayout and ResumeLayout, and Method is set only after
      /// layout resumes.
      /// </summary>
      UiStrategy IOrderForm.Strategy
      {
         set
         {
            // Update symbol types according to strategy
            if (value == UiStrategy.CashCarryBasket && ucSymbolList.Legs.Count > 0)
            {
               ucSymbolList.Legs[0].cmbSymbol.SymbolType = SymbolType.BmfIndexFut;
            }

            bool multiLeg = Utils.IsMultilegOrCross(value);
            bool isCross = value == UiStrategy.MultiLegCross;
            bool isMultiLegNotCross = multiLeg && !isCross;
            bool isTwapMultileg = value == UiStrategy.TwapMultileg;
            bool isTwapMultilegCross = value == UiStrategy.TwapMultilegCross;
            bool isStiff = value == UiStrategy.SpreadMultiLegStiff;

            bool isTwapMultilegOrCross = isTwapMultileg || isTwapMultilegCross;
            int protocolVersion = ProtocolVersion;
            // isCross2 comes from IsCross, which reads the Strategy getter rather than value and
            // covers both MultiLegCross and TwapMultilegCross, while isCross covers MultiLegCross
            // only.
            bool isCross2 = IsCross;

            SuspendLayout();

            lblClient2.Visible = isCross2;
            cmbClient2.Visible = isCross2;
            cmbClient2.Enabled = isCross2;
            flpClient2.Visible = isCross2;
            UpdateClientLabel();

            // True for every strategy except MultiLegCross, TwapMultileg and TwapMultilegCross.
            bool notMultilegCrossOrTwapMultilegCross = !(isCross || isTwapMultilegOrCross);
            lblPartialQty.Visible = notMultilegCrossOrTwapMultilegCross;
            nudPartialQty.Visible = notMultilegCrossOrTwapMultilegCross;
            flpPartialQty.Visible = notMultilegCrossOrTwapMultilegCross;

            // The proclaim-related options are also hidden for the stiff spread, so they show only
            // for non-cross, non-TWAP, non-stiff strategies.
            flpProclaim.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            flpProclaimExtraOrder.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            flpUseLargerLotMargin.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            flpFollowProclaim.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            flpExecOnlyOnPrice.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            flpOnlyTopOffer.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;
            chkNotCancelProclaimOffer.Visible = notMultilegCrossOrTwapMultilegCross && !isStiff;

            flpAddDirects.Visible = isTwapMultilegOrCross;
            flpAddSameBuySellPs.Visible = isTwapMultilegOrCross;
            flpForceCompletion.Visible = isTwapMultilegOrCross;
            flpParticipateOwnVolume.Visible = isTwapMultileg;
            flpInvert.Visible = !isTwapMultilegOrCross;

            multilegFormula.Visible = !isTwapMultilegOrCross;
            // The aggressive proclaim panel needs both the stiff strategy and protocol version 102
            // or later.
            flpAggressiveProclaim.Visible = isStiff && !(protocolVersion < 102);
            flpJumpLimPrices.Visible = isTwapMultileg;
            // This panel shows only when the feature is supported and the suspend time is not
            // midnight, that is, when its TimeOfDay has a nonzero tick count.
            flpSuspendSpreadClose.Visible = (ProtocolFeatures >= ProtocolFeaturesNumbers.SuspendSpreadClose) && dtpSuspendTime.Value.TimeOfDay.Ticks != 0;
            // For plain TwapMultileg these options are visible but locked; for TwapMultilegCross
            // their enabled state is left unchanged.
            if (isTwapMultileg)
            {
               chkForceCompletion.Enabled = false;
               chkAddSameBuySellPs.Enabled = false;
               chkAddDirects.Enabled = false;
               chkParticipateOwnVolume.Enabled = false;
               flpJumpLimPrices.Enabled = false;
            }

            // Below the TWAPMultileg feature the participation columns keep whatever visibility
            // they already had.
            if (ProtocolFeatures >= ProtocolFeaturesNumbers.TWAPMultileg)
            {
               ucSymbolList.MinParticipationVisible = isTwapMultileg;
               ucSymbolList.MaxParticipationVisible = isTwapMultileg;
            }

            UpdateMissLegPartial();
            // A stiff spread offers no book depth of zero and caps depth at 1; other strategies
            // have no practical upper limit.
            ucSymbolList.HasBookDepth0 = !isStiff;
            ucSymbolList.MaxBookDepth = isStiff ? 1 : int.MaxValue;
            var onlineHelp = ParentFrmOrder.OnlineHelp;
            // The change-interval label and its online help text differ between the stiff spread
            // and the other strategies.
            if (!isStiff)
            {
               lblChangeInterval.Text = Resources.ChangeIntervalTitle;
               onlineHelp.SetHelpText(txtChangeInterval, lblChangeInterval.Text, Resources.StiffSpreadToleranceHelp, OnlineHelpTexts.ChangeInterval.EndTags);
            }
            else
            {
               lblChangeInterval.Text = Resources.ChangeIntervalStiffMultilegTitle;
               onlineHelp.SetHelpText(txtChangeInterval, lblChangeInterval.Text, Resources.ChangeIntervalStiffMultilegHelp, OnlineHelpTexts.ChangeInterval.EndTags);
            }

            flpMaxTimeSpan.Visible = isTwapMultilegOrCross && !(ProtocolFeatures < ProtocolFeaturesNumbers.TWAPMultilegMaxTimeSpanChanging);
            // The change interval shows for the TWAP variants and the stiff spread, and for
            // MultiLegCross only from protocol version 100 on.
            bool changeIntervalVisible = isTwapMultilegOrCross || isStiff;
            changeIntervalVisible |= isCross && !(protocolVersion < 100);
            lblChangeInterval.Visible = changeIntervalVisible;
            txtChangeInterval.Visible = changeIntervalVisible;
            flpChangeInterval.Visible = changeIntervalVisible;

            lblMaxExposure.Visible = isCross;
            txtMaxExposure.Visible = isCross;
            flpMaxExposure.Visible = isCross;
            // MultiLegCross accepts a single leg; every other strategy needs at least two.
            if (isCross)
            {
               ucSymbolList.MinNumLegs = 1;
            }
            else
            {
               ucSymbolList.MinNumLegs = 2;
            }

            UpdateMaxExposure();

            // Min quantity needs protocol version 98 or later and is hidden for both cross
            // strategies.
            bool minQtyVisible = (ProtocolVersion >= 98) && !isCross2;
            lblMinQty.Visible = minQtyVisible;
            lblMinQty.Enabled = minQtyVisible;
            nudMinQty.Visible = minQtyVisible;
            nudMinQty.Enabled = minQtyVisible;
            flpMinQty.Visible = minQtyVisible;

            ToleranceVisible = !isTwapMultilegOrCross;
            if (isTwapMultilegOrCross)
            {
               lblEstCoef.Visible = false;
               lblEstCoefByLast.Visible = false;
            }

            lblCoef2.Visible = isStiff;
            txtCoef2.Visible = isStiff;
            flpCoef2.Visible = isStiff;

            lblFirstTradeAsLimPrice.Visible = isTwapMultileg;
            txtFirstTradeAsLimPrice.Visible = isTwapMultileg;
            flpFirstTrade.Visible = isTwapMultileg;

            lblMaxReplacement.Visible = !isCross && !isStiff;
            txtMaxReplacement.Visible = !isCross && !isStiff;
            flpMaxReplacement.Visible = !isCross && !isStiff;

            flpCompensateCoef.Visible = !isCross && !isTwapMultilegOrCross && !isStiff;

            chkCalculateBvspBrokerage.Visible = !isCross && !isTwapMultilegOrCross;
            pnlBvspFee.Visible = !isCross && !isTwapMultilegOrCross;
            flpBroker.Visible = !isCross && !isTwapMultilegOrCross;

            ucSymbolList.FinancialLimVisible = isTwapMultilegOrCross;
            ucSymbolList.PriceVisible = isCross || isTwapMultileg;
            // Jump quantity shows for non-cross multileg strategies and TwapMultileg, but never
            // for the stiff spread.
            ucSymbolList.JumpQtyVisible = (isMultiLegNotCross || isTwapMultileg) && !isStiff; // not StiffSpread!
            // Missed-leg quantities need a non-cross multileg strategy and protocol version 66 or
            // later.
            ucSymbolList.MissLegQtysVisible = isMultiLegNotCross && !(ProtocolVersion < 66);
            // Book depth shows only when the strategy is neither MultiLegCross nor a TWAP variant.
            ucSymbolList.BookDepthVisible = notMultilegCrossOrTwapMultilegCross && !isTwapMultilegOrCross;
            ucSymbolList.PriceEmptyAllowed = isCross || isTwapMultilegOrCross;


            if (value != UiStrategy.MultiLegCross)
            {
               // For example, with abbreviations B and S the column title becomes "B/S";
               // MultiLegCross uses the pivot-side title instead.
               ucSymbolList.OrderSideTitle = string.Format("{0}/{1}", Utils.GetSideAbreviation(OrderSide.Buy), Utils.GetSideAbreviation(OrderSide.Sell));
            }
            else
            {
               ucSymbolList.OrderSideTitle = Resources.SideClient1Pivot;
            }

            // Before protocol version 70 a price equal to the validator's bound passes; from
            // version 70 on it must exceed it.
            if (ProtocolVersion < 70)
            {
               ucSymbolList.PriceValidatorCompare = Validator.Compare.IsGreaterOrEqual;
            }
            else
            {
               ucSymbolList.PriceValidatorCompare = Validator.Compare.IsGreater;
            }

            // The edit-legs button is hidden and disabled together with the book depth column;
            // nothing in this setter shows it again.
            if (!ucSymbolList.BookDepthVisible)
            {
               btnEditLegs.Visible = false;
               btnEditLegs.Enabled = false;
            }

            MethodVisible = !isTwapMultilegOrCross;
            SpreadCloseIntervalVisible = !isTwapMultilegOrCross;

            int version = ProtocolVersion;
            // The suspend time is hidden below protocol version 76 or for TWAP variants; nothing
            // in this setter shows it again.
            if (version < 76 || isTwapMultilegOrCross)
            {
               _suspendTimeVisible = false;
               lblSuspendTime.Visible = false;
               dtpSuspendTime.Visible = false;
               flpSuspendTime.Visible = false;
            }

            // The method list, help texts and spread close interval are refreshed after the
            // visibility flags above are set, because they are the inputs to these refreshes.
            UpdateCmbMethod();
            InitHelp();
            UpdateSpreadCloseInterval();

            ResumeLayout();

            // CashDif fixes the method once layout has resumed.
            if (value == UiStrategy.SpreadMultiLegCashDif)
            {
               Method = SpreadMethod.CashDif;
            }
         }
      }

      /// <summary>
      /// True for both MultiLegCross and TwapMultilegCross, judged from the current Strategy value.
      /// </summary>
      protected bool IsCross
      {
         get
         {
            UiStrategy strategy = Strategy;
            if (strategy == UiStrategy.MultiLegCross || strategy == UiStrategy.TwapMultilegCross)
               return true;
            return false;
         }
      }

      /// <summary>
      /// The assigned value is discarded.
      /// </summary>
      int IOrderForm.JumpQty
      {
         set
         {
         }
      }

      /// <summary>
      /// Left without any action for this form.
      /// </summary>
      void IOrderForm.UpdateForm()
      {
      }
      #endregion IOrderForm

      #region FrmStrategyBase overrides
      /// <summary>
      /// Left without any action for this form.
      /// </summary>
      public override void SetVirtualOrderLoadedBeforeImport(IxnoZa.Structures.VirtualOrder vo)
      {
      }

      /// <summary>
      /// The check-box panel's layout is suspended while the base class loads the hidden controls,
      /// then laid out and resized to fit its contents; grid layout is switched on only after that.
      /// </summary>
      public override void LoadInterfaceInvisibleControls()
      {
         flpChkBoxes.SuspendLayout();
         base.LoadInterfaceInvisibleControls();
         flpChkBoxes.ResumeLayout();
         flpChkBoxes.PerformLayout();

         PanelAutoSize panelAutoSize = new PanelAutoSize(flpChkBoxes);
         panelAutoSize.UpdateSize();

         _gridLayout.Enabled = true;
      }
      #endregion

      #region IOrderForm
      /// <summary>
      /// The getter returns trimmed symbols of the effective legs and skips blanks, so a result
      /// position need not match its leg index. The setter grows NumLegs as needed but never
      /// shrinks it, and legs past the given sequence keep their text.
      /// </summary>
      public IEnumerable<string> Symbols
      {
         get
         {
            List<string> symbols = new List<string>(ucSymbolList.NumEffectiveLegs);
            for (int index = 0; index < ucSymbolList.NumEffectiveLegs; ++index)
            {
               string symbolText = ucSymbolList.Legs[index].cmbSymbol.Text.Trim();
               if (!string.IsNullOrEmpty(symbolText))
               {
                  symbols.Add(symbolText);
               }
            }
            return symbols;
         }
         set
         {
            int i = 0;
            foreach (string symbol in value)
            {
               if (ucSymbolList.NumLegs <= i)
               {
                  ucSymbolList.NumLegs = i + 1;
               }

               ucSymbolList.Legs[i].cmbSymbol.Text = symbol;
               ++i;
            }
         }
      }

      /// <summary>
      /// The getter returns the type of every leg, not only the effective ones. The setter grows
      /// the grid to fit, writes each type only when it differs from the leg's current one, and
      /// stops at the end of value.
      /// </summary>
      List<SymbolType> IOrderForm.SymbolTypes
      {
         get
         {
            List<SymbolType> result = new List<SymbolType>(ucSymbolList.NumLegs);
            foreach (UcSymbolList.LegControls legControls in ucSymbolList.Legs)
            {
               result.Add(legControls.cmbSymbol.SymbolType);
            }

            return result;
         }
         set
         {
            if (ucSymbolList.NumLegs < value.Count)
            {
               ucSymbolList.NumLegs = value.Count;
            }

            int i = 0;
            foreach (UcSymbolList.LegControls legControls in ucSymbolList.Legs)
            {
               if (value.Count <= i) break;

               SymbolType currentSymbolType = legControls.cmbSymbol.SymbolType;
               if(currentSymbolType != value[i]) 
               {
                  legControls.cmbSymbol.SymbolType = value[i];
               }
                  
               ++i;
            }
            // With an automatic extra leg whose type is still Unknown, that trailing leg takes the
            // last given type. For example, types [A, B] with three legs give the third leg type
            // B.
            if (ucSymbolList.AutomaticExtraLeg && value.Count < ucSymbolList.NumLegs)
            {
               var lastLeg = ucSymbolList.Legs[ucSymbolList.Legs.Count - 1];
               if (lastLeg.cmbSymbol.SymbolType == SymbolType.Unknown && value.Count > 0)
               {
                  lastLeg.cmbSymbol.SymbolType = value[value.Count - 1];
               }
            }
         }
      }

      /// <summary>
      /// The assigned value is discarded.
      /// </summary>
      double IOrderForm.PriceLimit
      {
         set { }
      }

      string IOrderForm.ClientAccount
      {
         set
         {
            // The account is passed as both arguments, with a tag string naming the caller.
            cmbClient.SetClient(value, value, "IOrderForm.ClientAccount");
         }
      }

      bool IOrderForm.Visible
      {
         get
         {
            return this.Visible;
         }
         set
         {
            this.Visible = value;
         }
      }

      bool IOrderForm.AllowResizing
      {
         get
         {
            return true;
         }
      }


      bool IOrderForm.Proclaim
      {
         get { return chkProclaim.Checked; }
         set { chkProclaim.Checked = value; }
      }

      /// <summary>
      /// The general multi-leg permission grants every method; otherwise the permission for the
      /// currently selected SpreadMethod is checked.
      /// </summary>
      public override bool HasPermission
      {
         get
         {
            PermissionSet perm = im.Get<PermissionSet>();
            if (perm.Has("Robot.Strategy.Spread.MultiLeg"))
            {
               return true;
            }
            SpreadMethod m = Method;
            string method = RobotPermissions.GetPermissionFor(StrategyAlgorithm.SpreadMultiLeg, m);
            return perm.Has(method);
         }
      }

      /// <summary>
      /// Each get returns a new empty list, and the setter discards its value.
      /// </summary>
      List<SpreadMethod> IOrderForm.HiddenSpreadMethods
      {
         get { return new List<SpreadMethod>(); }
         set { }
      }

      /// <summary>
      /// A leg index at or beyond the number of effective legs is logged and ignored. The double is
      /// cast to decimal, and NumericUpDown rejects values outside its Minimum and Maximum.
      /// </summary>
      public void SetQuantity(int legIndex, double qty)
      {
         if(ucSymbolList.NumEffectiveLegs <= legIndex)
         {
            Log.Error("Invalid legIndex={0} in FrmSpreadMultileg", legIndex);
            return;
         }

         var leg = ucSymbolList.Legs[legIndex];
         leg.nudQty.Value = (decimal)qty;
      }

      bool IOrderForm.Handles(UiStrategy strategy)
      {
         return Handles(strategy);
      }

      /// <summary>
      /// The getter lists sides of the effective legs only. The setter writes min(value.Count,
      /// effective legs) entries, so with three sides and two legs only two are written and the
      /// extra value is ignored.
      /// </summary>
      public override IList<OrderSide> Sides
      {
         get
         {
            int numLegs = ucSymbolList.NumEffectiveLegs;
            List<OrderSide> result = new List<OrderSide>(numLegs);
            for (int i = 0; i < numLegs; i++)
            {
               result.Add(ucSymbolList.Legs[i].Side);
            }
            return result;
         }
         set
         {
            int maxCounter = Math.Min(value.Count, ucSymbolList.NumEffectiveLegs);
            for (int i = 0; i < maxCounter; i++)
            {
               ucSymbolList.Legs[i].Side = value[i];
            }
         }
      }
      #endregion IOrderForm

      #region FrmStrategyBase implementation

      /// <summary>
      /// The base form is assigned first so that ParentFrmOrder already returns value when the grid
      /// is initialised with _utils and the online help; the navigator is created last.
      /// </summary>
      public override FrmOrder ParentFrmOrder
      {
         set
         {
            base.ParentFrmOrder = value;
            _utils.ParentFrmOrder = value;
            ucSymbolList.Init(_utils, ParentFrmOrder.OnlineHelp);
            _timeUpdate.OnlineHelp = value.OnlineHelp;
            CreateNavigator();
         }
      }

      /// <summary>
      /// The getter emits only round lots that differ from the user's default, keyed by symbol
      /// index in invariant culture. For example, a default of 100 and 1000 on symbol 1 give
      /// RoundLot1 = "1000".
      /// </summary>
      public override Dictionary<string, string> TicketParams
      {
         get
         {
            Dictionary<String, String> result = new Dictionary<String, String>();
            int defaultRoundLot = Config.User.DefaultRoundLot;
            for (int i = 0; i < _utils.Symbols.Count; ++i)
            {
               var symbolData = _utils.Symbols[i];
               if (symbolData.RoundLot != defaultRoundLot)
               {
                  result["RoundLot" + i] = symbolData.RoundLot.ToString(CultureInfo.InvariantCulture);
               }
            }

            return result;
         }
         set
         {
            // Only keys RoundLot0 to RoundLot3 are read, and only for indexes that have symbol
            // data. A parse failure is logged and leaves that symbol's round lot unchanged, since
            // the assignment follows the parse; the other indexes still run.
            for (int i = 0; i < 4; ++i)
            {
               string roundLot = value.Get("RoundLot" + i);
               if (roundLot != null && _utils.Symbols.Count > i)
               {
                  try
                  {
                     var symbolData = _utils.Symbols[i];
                     symbolData.RoundLot = int.Parse(roundLot, CultureInfo.InvariantCulture);
                     // Proportional quantities are recalculated after each round lot change.
                     _utils.ResetProportionalQtys(symbolData);
                  }
                  catch (Exception exception)
                  {
                     Log.Exception("Could not parse TicketParams.RoundLot{0} with value '{1}'", exception, i, roundLot);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Default columns for multi-edit, returned as a new list on each call.
      /// </summary>
      public List<string> GetMultiEditColumnDefault()
      {
         return new List<string>() {"Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol"};
      }

      /// <summary>
      /// Returns a lock from _selfUpdate that lasts until the caller disposes it.
      /// </summary>
      public IDisposable CreateSelfUpdateLock()
      {
         return _selfUpdate.CreateLock();
      }

      /// <summary>
      /// Prepares a blank order: time fields are reset, the grid adds an automatic extra leg except
      /// for SwaptionsDI, _utils is reset, and then symbol updates, tolerance label and invert
      /// state are refreshed.
      /// </summary>
      void IOrderForm.NewVirtualOrder()
      {
         _timeUpdate.OnNew();

         ucSymbolList.ScrollDownOnNewLine = true;

         if (Strategy != UiStrategy.SwaptionsDI)
         {
            ucSymbolList.AutomaticExtraLeg = true;
         }

         _utils.NewVirtualOrder();

         ucSymbolList.ScheduleUpdateSymbols();
         UpdateLblTolerance();
         CheckInvert();

         ucSymbolList.UpdateAllWorkDaysControls();
      }

      /// <summary>
      /// After the base loads the order, the fields that define it (symbols, clients, method,
      /// proclaim, tolerance toggles, multipliers) are locked and vo is stored. Derived values and
      /// labels are then recomputed.
      /// </summary>
      public override void SetVirtualOrderLoaded(IxnoZa.Structures.VirtualOrder vo)
      {
         base.SetVirtualOrderLoaded(vo);

         ucSymbolList.AutomaticExtraLeg = false;
         ucSymbolList.SymbolsEnabled = false;
         ucSymbolList.RemoveLegVisible = false;

         bool __RealOrders = DataManager.GetRealOrdersExecuted(vo);

         cmbClient.Enabled = false;
         cmbClient2.Enabled = false;
         cmbMethod.Enabled = false;

         _loadedVirtualOrder = vo;

         chkUseExecutionStartTime.Checked = false;
         btnPaste.Enabled = false;
         chkProclaim.Enabled = false;
         multilegFormula.MultipliersEnabled = false;

         chkRevertTol.Enabled = false;
         chkStopTol.Enabled = false;

         // Strategy values are recomputed before the grid resize and before the labels that read
         // them.
         UpdateStrategyValues(true);

         // The resize handler is called directly with null arguments to lay the grid out again for
         // its locked state.
         ucSymbolList_Resize(null, null);
         CheckInvert();
         UpdateLblTolerance();
         CalcGainFromDiff();

         // The current time comes from the injected ITimeSource, which CalcAutoWorkDays uses for
         // each leg.
         DateTime now = im.Get<ITimeSource>().GetCurrentDateTime();
         if (ucSymbolList.WorkDaysVisible || ucSymbolList.WorkDays2Visible)
         {
            // A flag starts true when its column is hidden, so only visible columns are checked. A
            // leg whose automatic work days differ from the shown value marks that column as
            // manual. For example, with only WorkDays visible and a leg showing 7 against an
            // automatic 5, ManualWorkDays is set and the loop stops.
            bool needsWorkdaysUpdate = !ucSymbolList.WorkDaysVisible;
            bool needsWorkdays2Update = !ucSymbolList.WorkDays2Visible;

            for (int legIndex = 0; legIndex < ucSymbolList.NumEffectiveLegs; ++legIndex)
            {
               var leg = ucSymbolList.Legs[legIndex];
               int autoWorkDays = _utils.CalcAutoWorkDays(leg.cmbSymbol.Text, now);
               if (!needsWorkdaysUpdate && autoWorkDays != leg.nudWorkDays.Value)
               {
                  ucSymbolList.ManualWorkDays = true;
                  needsWorkdaysUpdate = true;
               }
               if (!needsWorkdays2Update && autoWorkDays != leg.nudWorkDays2.Value)
               {
                  ucSymbolList.ManualWorkDays2 = true;
                  needsWorkdays2Update = true;
               }

               if (needsWorkdaysUpdate && needsWorkdays2Update)
               {
                  // no need to do more things
                  break;
               }
            }
         }
      }
      #endregion FrmStrategyBase overrides
   }
}
