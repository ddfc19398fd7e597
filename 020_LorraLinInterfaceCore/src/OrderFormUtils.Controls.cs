/*
 * Helper methods for order-ticket forms that configure, validate and fill input controls, reading
 * shared state that Init sets up: the context, the validator, the ErrorProvider and the format
 * provider. Controls registered in _validatedControls are the set that ValidateAllControls reads
 * errors from, that NewVirtualOrder clears and that ApplyDefaultValidatingSettings aligns icons
 * on. The per-symbol SymbolData stored in each symbol combo's Tag links that symbol to its
 * quantity and price controls. When a symbol's lot or tick data changes, the Update and Reset
 * methods rescale those controls. UpdateUseFraction decides the fractional-quantity checkbox from
 * the server logon reply, strategy, protocol version, symbol data, entered quantity and
 * permissions. The Parse helpers read numbers with the format provider and fall back to a default
 * or sentinel instead of throwing, except ParseInt and ParseFloat.
 */
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
namespace LorraLin.Interface.Core
{
	public partial class OrderFormUtils
	{
		/// <summary>
		/// Sets the visibility, checked state, text and tooltip of the fractional checkbox. The
		/// selfUpdate lock stops re-entry: changing Checked or Visible here can raise events that
		/// call back in, and those calls return at once. With fractionByUser true, the checkbox's
		/// Checked value is not set automatically, but its visibility and tooltip are still
		/// updated.
		/// </summary>
		public void UpdateUseFraction(LorraLin.Common.Utils.BoolLock selfUpdate, UiStrategy strat, System.Windows.Forms.CheckBox chkUseFraction, string symbol, System.Windows.Forms.Label lblOrderQty, System.Windows.Forms.Label lblEstimOrderQty, string orderQty, string financialLim, bool fractionByUser)
		{
			// The text is reset on every call, even a locked one, because later branches append a
			// protocol-version or permission suffix; without the reset those suffixes would pile
			// up.
			chkUseFraction.Text = Resources.UseFractionary;
			if (selfUpdate.Locked)
			{
				return;
			}
			// Disposing the lock at the end of the using block releases it on every early return
			// below as well.
			using (selfUpdate.CreateLock())
			{
				// Clears any previous error on the checkbox. An error is only set again further
				// down, when the permission is missing and the box is checked.
				this._errorValidator.ValidateSuccess(chkUseFraction);
				// When the server reports fractions disabled, only the tooltip changes and the
				// checkbox is left as it was. A null logon reply, before any logon, falls through
				// to the strategy checks.
				if (ClientManager.RobotClient.LastLogonResp != null && !ClientManager.RobotClient.LastLogonResp.UseFraction)
				{
					this.SetToolTip(lblOrderQty, Resources.FractionaryIsDisabledOnServer);
				}
				else
				{
					if (!Utils.SupportsFractionary(strat))
					{
						this.SetToolTip(lblOrderQty, Resources.FractionaryIsNotSupported + Resources.Strategy + ": " + Utils.GetStrategyName(strat));
					}
					else
					{
						IxnoZa.Structures.StockInfo info = DataManager.GetInfo(symbol);
						// Both the symbol and the symbol with "F" appended must resolve. Otherwise
						// the checkbox is hidden, unless the text contains the Multiple resource
						// string (compared without case), in which case processing continues. The
						// "not found" tooltip is shown only when the base symbol itself is
						// missing.
						if (info == null || DataManager.GetInfo(symbol + "F") == null)
						{
							if (!symbol.ToUpper().Contains(Resources.Multiple.ToUpper()))
							{
								chkUseFraction.Visible = false;
								if (info == null)
								{
									this.SetToolTip(lblOrderQty, Resources.FractionaryIsNotSupported + ": Symbol not found");
								}
								return;
							}
						}
						// A checkbox that is disabled, for example by the protocol-version branch
						// below, is left untouched from here on.
						if (!chkUseFraction.Enabled)
						{
							return;
						}
						chkUseFraction.Visible = true;
						if (!fractionByUser)
						{
							// With both fields empty the box is unchecked. Control then continues:
							// the next test fails, and with a known symbol the empty-quantity
							// branch hides the estimate label.
							if (string.IsNullOrEmpty(financialLim) && string.IsNullOrEmpty(orderQty))
							{
								chkUseFraction.Checked = false;
							}
							// With only a financial limit, the quantity is estimated. The strategy
							// alone then decides the checkbox, and every path through the switch
							// returns, so the lot checks below never run in this case.
							if (!string.IsNullOrEmpty(financialLim) && string.IsNullOrEmpty(orderQty))
							{
								if (lblEstimOrderQty != null)
								{
									lblEstimOrderQty.Visible = true;
								}
								// The first group needs protocol version 102: below that the box
								// is unchecked, disabled and labelled with the version.
								// MarketOnReserved types are hidden below 102. SniperCrossOTD,
								// Vwap2 and Twap2 are shown from version 104 and otherwise left as
								// they were. DirectOtd and SniperSymbolIndexer are untouched, and
								// any unlisted strategy hides the box.
								switch (strat)
								{
								case UiStrategy.Vwap:
								case UiStrategy.Twap:
								case UiStrategy.VolumePartic:
								case UiStrategy.BestOffer:
								case UiStrategy.Sniper:
								case UiStrategy.TwapBestOffer:
								case UiStrategy.Iceberg:
								case UiStrategy.BestOfferSniper:
									if (ClientManager.RobotClient.ProtocolVersion < 102)
									{
										chkUseFraction.Checked = false;
										chkUseFraction.Enabled = false;
										chkUseFraction.Text = Resources.UseFractionary + " (p" + ClientManager.RobotClient.ProtocolVersion + ")";
										return;
									}
									break;
								case UiStrategy.MarketOnReserved:
								case UiStrategy.MarketOnReservedParticipate:
									if (ClientManager.RobotClient.ProtocolVersion < 102)
									{
										chkUseFraction.Visible = false;
										return;
									}
									break;
								case UiStrategy.DirectOtd:
								case UiStrategy.DirectOtd2:
									break;
								case UiStrategy.SniperCrossOTD:
									if (ClientManager.RobotClient.ProtocolVersion >= 104)
									{
										chkUseFraction.Visible = true;
										return;
									}
									break;
								case UiStrategy.Vwap2:
								case UiStrategy.Twap2:
									if (ClientManager.RobotClient.ProtocolVersion >= 104)
									{
										chkUseFraction.Visible = true;
										return;
									}
									break;
								case UiStrategy.SniperSymbolIndexer:
									return;
								default:
									chkUseFraction.Visible = false;
									break;
								}
								return;
							}
							// long.MinValue marks unparsable text. ParseLongOrDefault does not
							// allow a decimal point, so "10.5" gives the "Not quantity" tooltip.
							long qty = this.ParseLongOrDefault(orderQty, long.MinValue);
							if (info != null)
							{
								if (!string.IsNullOrEmpty(orderQty))
								{
									if (qty == long.MinValue)
									{
										this.SetToolTip(lblOrderQty, Resources.FractionaryIsNotSupported + ": Not quantity");
									}
									else
									{
										// The part of the quantity beyond whole lots decides the
										// checkbox. Example: qty 150 with RoundLot 100 leaves 50,
										// so the box is checked. Qty 200 leaves 0, so it is
										// unchecked and the tooltip explains the exact lot.
										long remainder = qty % info.RoundLot;
										if (remainder == 0L)
										{
											this.SetToolTip(lblOrderQty, string.Format("Fractionary is supported, but qty ({0}) has an exact lot ({1})", qty, info.RoundLot));
											chkUseFraction.Checked = false;
										}
										else
										{
											this._errorValidator.ValidateSuccess(chkUseFraction);
											PermissionSet permissionSet = this._context.Get<PermissionSet>();
											// Without the permission, the label gets a suffix and
											// the checkbox gets an error only if it was already
											// checked. It is then checked on the lines that follow
											// either way.
											if (!permissionSet.Has("Robot.Order.Fractionary"))
											{
												string text = Resources.NoPermission8 + ": Robot.Order.Fractionary";
												chkUseFraction.Text = chkUseFraction.Text + " - " + text;
												if (chkUseFraction.Checked)
												{
													this._errorValidator.ValidateError(chkUseFraction, text);
												}
											}
											// A null text clears the lot or "not found" tooltip
											// set earlier.
											this.SetToolTip(lblOrderQty, null);
											chkUseFraction.Checked = true;
											if (lblEstimOrderQty != null)
											{
												lblEstimOrderQty.Visible = false;
											}
										}
									}
								}
								else
								{
									if (lblEstimOrderQty != null)
									{
										lblEstimOrderQty.Visible = false;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Logs only when the tooltip text actually changes, so repeated calls with the same text
		/// stay quiet.
		/// </summary>
		private void SetToolTip(System.Windows.Forms.Control control, string text)
		{
			string toolTip = this._toolTip.GetToolTip(control);
			this._toolTip.SetToolTip(control, text);
			if (text != toolTip)
			{
				LorraLin.Logging.Log.Trace("FrmDirectional - ToolTip set on '{0}': '{1}'", new object[]
				{
					control.Name,
					text
				});
			}
		}

		/// <summary>
		/// Nothing here prevents adding the same control twice; its error would then appear twice
		/// in ValidateAllControls' report.
		/// </summary>
		public void AddValidatedControl(System.Windows.Forms.Control control)
		{
			this._validatedControls.Add(control);
		}

		/// <summary>
		/// The wrapper blocks callers from adding to the list but still reflects controls added
		/// later.
		/// </summary>
		public ReadOnlyCollection<System.Windows.Forms.Control> GetValidatedControls()
		{
			return this._validatedControls.AsReadOnly();
		}

		public void AddValidatedControls(params System.Windows.Forms.Control[] controls)
		{
			this._validatedControls.AddRange(controls);
		}

		/// <summary>
		/// Must run before the other methods, because they use the provider, validator and format
		/// provider stored here. validator.Utils points the validator back at this instance.
		/// </summary>
		public void Init(IRegistry context, System.Windows.Forms.ErrorProvider errorProvider, Validator validator, TimeUpdate timeUpdate = null)
		{
			this._context = context;
			this._timeUpdate = timeUpdate;
			this._errorValidator = validator;
			this._errorProvider = errorProvider;
			this._formatProvider = context.Get<System.IFormatProvider>();
			validator.Utils = this;
			// If the handler cannot be built, the failure is only logged and the field keeps its
			// previous value. ConfigurePercentageCtrl later passes that value into each InputMask.
			try
			{
				this._thousandsSepInputMaskHandler = new ThousandsSepInputMaskHandler(this._formatProvider);
			}
			catch (System.Exception ex)
			{
				LorraLin.Logging.Log.Exception("Unexpected error intializing OrderFormUtils InputMask", ex);
			}



			if (context != null)
			{
				IStrategyValueRequest strategyValueRequest = context.Get<IStrategyValueRequest>();
				// An already assigned StrategyValueRequest is kept; the context's value is only
				// used when none is set.
				if (strategyValueRequest != null && this.StrategyValueRequest == null)
				{
					this.StrategyValueRequest = strategyValueRequest;
				}
			}
		}

		/// <summary>
		/// Runs every validating handler, then gathers the ErrorProvider text of the registered
		/// controls. Returns the errors joined by blank lines, or null when there are none. The
		/// caller passes errorsAllowBypass as true; it is set to false when any reported control
		/// does not allow bypassing its error.
		/// </summary>
		public string ValidateAllControls(Form ownerForm, ref bool errorsAllowBypass)
		{
			if (this._autoValidateJumpQtys)
			{
				this.ScheduleValidateJumpQtys();
			}
			// Blinking is turned off while every child is validated at once, then restored for
			// later errors.
			this._errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			ownerForm.ValidateChildren();
			this._errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
			// One shared args object serves all handlers. Its Cancel flag is never read here;
			// results come back through the ErrorProvider.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			foreach (OrderFormUtils.ClientAccountData current in this._cmbAccounts)
			{
				CmbClientAccount cmbClientAccount = current.Cmb as CmbClientAccount;
				if (cmbClientAccount != null)
				{
					this.cmbClientAccount_Validating(cmbClientAccount, e);
				}
				else
				{
					this.cmbClient_Validating(current.Cmb, e);
				}
			}
			// Work-day controls are validated only when their SymbolData asks for default
			// validation, and null entries are skipped.
			foreach (OrderFormUtils.SymbolData symbolData in this._symbols)
			{
				foreach (System.Windows.Forms.NumericUpDown nudWorkDays in symbolData.WorkDays)
				{
					if (symbolData.NudWorkDaysDefaultValidation)
					{
						if (nudWorkDays != null)
						{
							this.nudWorkDays_Validating(nudWorkDays, e);
						}
					}
				}
			}
			this.CheckRates();
			// The separator places a blank line between two messages.
			LorraLin.Common.Utils.SeparatorStringBuilder text = new LorraLin.Common.Utils.SeparatorStringBuilder(System.Environment.NewLine + System.Environment.NewLine);
			foreach (System.Windows.Forms.Control control in this._validatedControls)
			{
				string error = this._errorProvider.GetError(control);
				// On basket import, hidden or disabled controls are skipped, as are those without
				// an error.
				if (this.ParentFrmOrder.IsBasketImport)
				{
					if (!control.Enabled || !control.Visible)
					{
						continue;
					}
					if (string.IsNullOrEmpty(error))
					{
						continue;
					}
				}
				else
				{
					// A multi-edit row's ticket is never shown (its controls never Visible): its errors count. The multi
					// edit's own ticket, loaded before it is shown, counts only the controls it shows.
					if ((!control.Visible && (this.ParentFrmOrder.Visible || this.ParentFrmOrder.IsMultiEditMaster)) || string.IsNullOrEmpty(error))
					{
						continue;
					}
				}
				// Bypass is refused as soon as one erroring control disallows it; once false, the
				// flag stays false for the rest of the loop.
				if (errorsAllowBypass && !this._errorValidator.GetAllowErrorBypass(control))
				{
					errorsAllowBypass = false;
				}
				text.Append(error);
			}
			if (text.Length != 0)
			{
				LorraLin.Logging.Log.Error("{0}: {1}", new object[]
				{
					Resources.TicketHasErrorsOrWarningsOnControls,
					text
				});
				return text.ToString();
			}
			return null;
		}

		/// <summary>
		/// Resets the ticket for a new order. _timeUpdate is used without a null check, so Init
		/// must have been given a TimeUpdate.
		/// </summary>
		public void NewVirtualOrder()
		{
			this._timeUpdate.OnNew();
			foreach (System.Windows.Forms.Control current in this._validatedControls)
			{
				this._errorProvider.SetError(current, "");
			}
			foreach (OrderFormUtils.SymbolData symbolData in this._symbols)
			{
				foreach (System.Windows.Forms.NumericUpDown upDown in symbolData.ProportionalQtyUpDowns)
				{
					// Clearing ChangedByUser first lets the UpdateProportionalQtys call below
					// rescale these controls again.
					Nud nud = upDown as Nud;
					if (nud != null)
					{
						nud.ChangedByUser = false;
					}
				}
				// An empty symbol falls back to the user's default lot. Otherwise quantities are
				// rescaled to the symbol's lot and its rate is checked.
				if (string.IsNullOrEmpty(symbolData.CmbSymbol.Text))
				{
					symbolData.RoundLot = Config.User.DefaultRoundLot;
				}
				else
				{
					this.UpdateProportionalQtys(symbolData.CmbSymbol);
				}
				if (!string.IsNullOrEmpty(symbolData.CmbSymbol.Text))
				{
					this.CheckRate(symbolData);
				}
			}
			// The default client fills only empty account combos whose ClientIndex is 0, and never
			// on the multi-edit master.
			if (!this._parentFrmOrder.IsMultiEditMaster && this._cmbAccounts.Count != 0)
			{
				TradingClient defaultClient = Config.User.DefaultClient;
				if (defaultClient != null)
				{
					for (int i = 0; i < this._cmbAccounts.Count; i++)
					{
						if (this._cmbAccounts[i].ClientIndex == 0)
						{
							System.Windows.Forms.ComboBox cmb = this._cmbAccounts[i].Cmb;
							if (cmb.Text == "")
							{
								this.AssignClientAccount(cmb, defaultClient, Resources.Default);
							}
						}
					}
				}
			}
			this.CheckSubscribeSymbols();
		}

		/// <summary>
		/// Values are requested even when SetSymbols returns false. NewVirtualOrder ignores the
		/// returned flag.
		/// </summary>
		private bool CheckSubscribeSymbols()
		{
			bool result = this._strategyValueRequest.SetSymbols(this._parentFrmOrder.ActiveOrderForm.Symbols);
			this._strategyValueRequest.RequestStrategyValues();
			return result;
		}

		/// <summary>
		/// Does nothing unless a default icon alignment has been set. The warning provider is
		/// optional.
		/// </summary>
		public void ApplyDefaultValidatingSettings()
		{
			if (this._defaultIconAlignment.HasValue)
			{
				foreach (System.Windows.Forms.Control current in this._validatedControls)
				{
					this._errorProvider.SetIconAlignment(current, this._defaultIconAlignment.Value);
					if (this._warningProvider != null)
					{
						this._warningProvider.SetIconAlignment(current, this._defaultIconAlignment.Value);
					}
				}
			}
		}

		/// <summary>
		/// Throws on bad input. The decimal point is not allowed here, unlike in ParseIntOrDefault.
		/// </summary>
		public int ParseInt(string text)
		{
			return int.Parse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands, this._formatProvider);
		}

		/// <summary>
		/// With AllowDecimalPoint, an integer parse accepts only zero fraction digits: "10.00"
		/// gives 10, while "10.5" gives defaultValue.
		/// </summary>
		public int ParseIntOrDefault(string text, int defaultValue)
		{
			int result;
			if (!string.IsNullOrEmpty(text) && int.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out result))
			{
				return result;
			}
			return defaultValue;
		}

		/// <summary>
		/// Throws on bad input. Use ParseFloatOrDefault for a fallback.
		/// </summary>
		public float ParseFloat(string text)
		{
			return float.Parse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider);
		}

		public float ParseFloatOrDefault(string text, float defaultValue)
		{
			float result;
			if (!string.IsNullOrEmpty(text) && float.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out result))
			{
				return result;
			}
			return defaultValue;
		}

		/// <summary>
		/// double.MinValue serves as the sentinel for empty or unparsable text.
		/// </summary>
		public double ParseDoubleOrMinValue(string text)
		{
			return this.ParseDouble(text, System.Double.MinValue);
		}

		/// <summary>
		/// Returns NaN on failure. Callers must test with double.IsNaN, because NaN never compares
		/// equal to itself.
		/// </summary>
		public double ParseDouble(string text)
		{
			return this.ParseDouble(text, System.Double.NaN);
		}

		public double ParseDouble(string text, double defaultValue)
		{
			double result;
			if (!string.IsNullOrEmpty(text) && System.Double.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out result))
			{
				return result;
			}
			return defaultValue;
		}

		public decimal ParseDecimalOrDefault(string text, decimal defaultValue)
		{
			decimal result;
			if (!string.IsNullOrEmpty(text) && decimal.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out result))
			{
				return result;
			}
			return defaultValue;
		}

		/// <summary>
		/// Returns null instead of a sentinel when the text is empty or unparsable.
		/// </summary>
		public double? ParseDoubleOrNull(string text)
		{
			double value;
			if (!string.IsNullOrEmpty(text) && System.Double.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out value))
			{
				return new double?(value);
			}
			return default(double?);
		}

		/// <summary>
		/// Group separators are accepted: with a provider that uses ',' for grouping, "1,500" gives
		/// 1500. A decimal point is rejected.
		/// </summary>
		public long ParseLongOrDefault(string text, long defaultValue)
		{
			long result;
			if (!string.IsNullOrEmpty(text) && long.TryParse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands, this._formatProvider, out result))
			{
				return result;
			}
			return defaultValue;
		}

		/// <summary>
		/// The control joins _nudJumpQtys and is scaled like any proportional quantity. The default
		/// change and validation handlers are attached only when requested.
		/// </summary>
		public void ConfigureJumpQtyCtrl(System.Windows.Forms.NumericUpDown nudJumpQty, System.Windows.Forms.ComboBox cmbSymbol, bool defaultValidation = true)
		{
			this._nudJumpQtys.Add(nudJumpQty);
			this.ConfigureProportionalQtyCtrl(nudJumpQty, cmbSymbol, OrderFormUtils.ValidationOptions.None);
			if (defaultValidation)
			{
				nudJumpQty.ValueChanged += new System.EventHandler(this.nudJumpQty_ValueChanged);
				nudJumpQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudJumpQty_Validating);
			}
		}

		/// <summary>
		/// cmbSymbol.Tag must already hold a SymbolData, or the cast throws. TextChanged is always
		/// wired; the validating handler is optional.
		/// </summary>
		public void ConfigureMaxShowCtrl(System.Windows.Forms.TextBox txtMaxShow, System.Windows.Forms.CheckBox chkMaxShow, System.Windows.Forms.ComboBox cmbSymbol, bool defaultValidation = true)
		{
			this.ConfigureQtyCtrl(txtMaxShow, OrderFormUtils.ValidationOptions.None);
			txtMaxShow.Tag = new OrderFormUtils.MaxShowData(chkMaxShow, (OrderFormUtils.SymbolData)cmbSymbol.Tag);
			txtMaxShow.TextChanged += new System.EventHandler(this.txtMaxShow_ValueChanged);
			if (defaultValidation)
			{
				txtMaxShow.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxShow_Validating);
			}
		}

		public void ConfigurePercentageCtrl(System.Windows.Forms.TextBox txt, bool defaultValidation)
		{
			new InputMask(new TextBoxTextControl(txt), this._thousandsSepInputMaskHandler);
			if (defaultValidation)
			{
				txt.Validating += new System.ComponentModel.CancelEventHandler(this.txtPercentage_Validating);
			}
		}

		/// <summary>
		/// The range is fixed at 0 to 10^12 before the input mask is attached.
		/// </summary>
		public void ConfigurePercentageCtrl(System.Windows.Forms.NumericUpDown nud, bool defaultValidation)
		{
			nud.Minimum = 0m;
			nud.Maximum = new decimal(1000000000000L);
			if (defaultValidation)
			{
				nud.Validating += new System.ComponentModel.CancelEventHandler(this.nudPercentage_Validating);
			}
			new InputMask(new NumericUpDownControl(nud), this._thousandsSepInputMaskHandler);
		}

		/// <summary>
		/// Only VoMultiEditItem instances get hooks. Account combos with no multi-edit column are
		/// skipped.
		/// </summary>
		internal void InitMultiEdit(IMultiEdit multiEdit)
		{
			VoMultiEditItem voMultiEditItem = multiEdit as VoMultiEditItem;
			if (voMultiEditItem == null)
			{
				return;
			}
			foreach (OrderFormUtils.ClientAccountData current in this._cmbAccounts)
			{
				MultiEditColumn column = voMultiEditItem.GetColumn(current.Cmb);
				if (column != null)
				{
					column.Validation += new System.Action<object, MultiEditValidationArgs>(this.OnMultiEditClientValidation);
					voMultiEditItem.AddCustomTextParser(current.Cmb, new System.Action<System.Windows.Forms.Control, MultiEditTextParsingArgs>(this.ParseClient));
					voMultiEditItem.AddCustomTextAssigner(current.Cmb, new System.Action<System.Windows.Forms.Control, MultiEditTextAssignArgs>(this.AssignClient));
				}
			}
			foreach (OrderFormUtils.SymbolData symbolData in this._symbols)
			{
				if (symbolData.CmbBookDepth != null)
				{
					voMultiEditItem.AddCustomTextParser(symbolData.CmbBookDepth, new System.Action<System.Windows.Forms.Control, MultiEditTextParsingArgs>(this.OnMultiEditBookDepthValidation));
				}
			}
		}

		/// <summary>
		/// While the form is hidden, the update is only flagged for later; otherwise the symbol's
		/// SymbolData is signalled.
		/// </summary>
		public void ScheduleUpdateSymbols(System.Windows.Forms.ComboBox cmbSymbol)
		{
			if (!this._parentFrmOrder.Visible)
			{
				this._symbolsNeedUpdate = true;
				return;
			}
			OrderFormUtils.SymbolData symbolData = (OrderFormUtils.SymbolData)cmbSymbol.Tag;
			symbolData.Signal();
		}

		/// <summary>
		/// Fills the combo with the symbol list for the type. Skipped when lists are disabled or
		/// the combo is disabled. The caret selection is saved and restored around the refill.
		/// </summary>
		public void UpdateSymbols(System.Windows.Forms.ComboBox cmbSymbol, SymbolType type)
		{
			if (Config.User.DisableSymbolLists || !cmbSymbol.Enabled)
			{
				return;
			}

			using (LorraLin.Common.Utils.MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "OrderFormUtils.UpdateSymbols( {0} )", cmbSymbol.Name))
			{
				int selectionStart = cmbSymbol.SelectionStart;
				int selectionLength = cmbSymbol.SelectionLength;
				cmbSymbol.SuspendLayout();
				string[] array = DataManager.GetSymbolList(type).ToArray<string>();
				// The stopwatch starts after the list is fetched, so the logged time covers only
				// filling the combo.
				Stopwatch stopwatch = Stopwatch.StartNew();
				cmbSymbol.FormattingEnabled = false;
				SymbolType? symbolType = DataManager.GetSymbolType(cmbSymbol.Text);
				if (cmbSymbol.Items.Count == 0)
				{
					cmbSymbol.Items.AddRange(array);
				}
				else
				{
					// An existing list is replaced unless manual type assignment is on and the
					// current text already belongs to the requested type.
					if (!Config.User.ManualSymbolTypeAssignment || type != symbolType)
					{
						if (cmbSymbol.Items.Count > 0)
						{
							cmbSymbol.Items.Clear();
						}
						cmbSymbol.Items.AddRange(array);
					}
				}
				LorraLin.Logging.Log.Info("UpdateSymbols - Finished loading symbols in {0} symbols.count added: {1}", new object[]
				{
					LorraLin.Common.Print.PrintTime(stopwatch),
					cmbSymbol.Items.Count
				});
				// Any failure while restoring the selection is swallowed, so the refill still
				// completes and layout resumes.
				try
				{
					cmbSymbol.SelectionLength = selectionLength;
					cmbSymbol.SelectionStart = selectionStart;
					LorraLin.Logging.Log.Info("UpdateSymbols - Selection Start: {0} SelectionLength: {1}", new object[]
					{
						cmbSymbol.SelectionStart,
						cmbSymbol.SelectionLength
					});
				}
				catch (System.Exception)
				{
				}
				cmbSymbol.ResumeLayout();
			}
		}

		/// <summary>
		/// Nothing happens while the order is being replaced or without a type combo. The selected
		/// item must be a DataItem&lt;SymbolType&gt;.
		/// </summary>
		public void UpdateSymbols(System.Windows.Forms.ComboBox cmbSymbol, System.Windows.Forms.ComboBox cmbType)
		{
			if (cmbType == null || this.ParentFrmOrder.IsReplacing)
			{
				return;
			}
			DataItem<SymbolType> dataItem = (DataItem<SymbolType>)cmbType.SelectedItem;
			if (dataItem != null)
			{
				this.UpdateSymbols(cmbSymbol, dataItem.Value);
			}
		}

		/// <summary>
		/// Returns true only when the leg's symbol was changed. Input is trimmed, and the same
		/// symbol is a no-op. A confirmation is asked when the leg already holds a symbol and
		/// either the new one does not extend it or the old one is a known symbol. Example: an
		/// unknown "AB" followed by "ABC" is taken without a prompt.
		/// </summary>
		internal bool CheckAssignSymbol(UcSymbolList.LegControls leg, string symbol)
		{
			symbol = symbol.Trim();
			if (symbol == leg.Symbol)
			{
				return false;
			}
			if (!LorraLin.Common.Utils.StringUtils.IsNullOrWhiteSpace(leg.Symbol) && (!symbol.StartsWith(leg.Symbol) || DataManager.GetInfo(leg.Symbol) != null))
			{
				string text = leg.Symbol;
				if (LorraLin.Common.Utils.StringUtils.IsNullOrWhiteSpace(text))
				{
					text = "<" + Resources.BlankRefData + ">";
				}
				DialogResult dialogResult = FrmMain.Instance.ShowMsgBox_UI(System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, Resources.ReplaceSymbolXWithYOnZ, new object[]
				{
					leg.Symbol,
					symbol,
					string.Format(Resources.LegX, "#" + (leg.Index + 1))
				});
				if (dialogResult != DialogResult.Yes)
				{
					return false;
				}
			}
			leg.Symbol = symbol;
			return true;
		}

		/// <summary>
		/// Holding selfUpdate during the assignment makes handlers that check Locked, as
		/// UpdateUseFraction does, return early.
		/// </summary>
		internal bool CheckAssignSymbol(LorraLin.Common.Utils.BoolLock selfUpdate, UcSymbolList.LegControls leg, string symbol)
		{
			bool result;
			using (selfUpdate.CreateLock())
			{
				result = this.CheckAssignSymbol(leg, symbol);
			}
			return result;
		}

		/// <summary>
		/// Zero candidates give false, and one goes through the single-symbol path. Several open an
		/// option dialog whose chosen user data becomes the symbol; closing without a choice gives
		/// false.
		/// </summary>
		internal bool CheckAssignSymbols(UcSymbolList.LegControls leg, System.Collections.Generic.ICollection<string> symbols)
		{
			int count = symbols.Count;
			if (count == 0)
			{
				return false;
			}
			if (count == 1)
			{
				return this.CheckAssignSymbol(leg, symbols.First<string>());
			}
			string text = leg.Symbol;
			if (LorraLin.Common.Utils.StringUtils.IsNullOrWhiteSpace(text))
			{
				text = "<" + Resources.BlankRefData + ">";
			}
			FrmMultiOptionMessageBox frmMultiOptionMessageBox = new FrmMultiOptionMessageBox();
			frmMultiOptionMessageBox.MainText = string.Format(Resources.ReplaceSymbolXWithYOnZ, new object[]
			{
				text,
				Resources.OneOfOptionsBelow.ToLower(),
				string.Format(Resources.LegX.ToLower(), "#" + (leg.Index + 1).ToString())
			});
			using (System.Collections.Generic.IEnumerator<string> enumerator = symbols.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					IxnoZa.Structures.StockInfo info = DataManager.GetInfo(current);
					frmMultiOptionMessageBox.AddOption(current, null, current);
				}
			}
			frmMultiOptionMessageBox.ShowDialog(this._parentFrm);
			object selectedItemUserData = frmMultiOptionMessageBox.SelectedItemUserData;
			if (selectedItemUserData == null)
			{
				return false;
			}
			leg.Symbol = selectedItemUserData.ToString();
			return true;
		}

		internal bool CheckAssignSymbols(LorraLin.Common.Utils.BoolLock selfUpdate, UcSymbolList.LegControls leg, System.Collections.Generic.ICollection<string> symbols)
		{
			bool result;
			using (selfUpdate.CreateLock())
			{
				result = this.CheckAssignSymbols(leg, symbols);
			}
			return result;
		}

		/// <summary>
		/// Always returns the same type, whatever the form's state.
		/// </summary>
		public SymbolType GetCurDefaultStock()
		{
			return SymbolType.BvspStock;
		}

		public SymbolType GetCurDefaultOption()
		{
			return SymbolType.BvspOption;
		}

		public string PrintPriceDifference(string symbolA, string symbolB, double price)
		{
			return Utils.PrintPriceDifference(new string[]
			{
				symbolA,
				symbolB
			}, price, this._formatProvider);
		}

		public string PrintPriceDifference(System.Collections.Generic.IEnumerable<string> symbols, double price)
		{
			return Utils.PrintPriceDifference(symbols, price, this._formatProvider);
		}

		public string PrintPriceRatio(string symbolA, string symbolB, double price)
		{
			return Utils.PrintPriceRatio(symbolA, symbolB, price, this._formatProvider);
		}

		public string PrintPriceRatio(System.Collections.Generic.IEnumerable<string> symbols, double price)
		{
			return Utils.PrintPriceRatio(symbols, price, this._formatProvider);
		}

		public string PrintVol(float price)
		{
			return Utils.PrintVol(price, this._formatProvider);
		}

		public void UpdateProportionalQtys()
		{
			foreach (OrderFormUtils.SymbolData current in this._symbols)
			{
				this.UpdateProportionalQtys(current.CmbSymbol);
			}
		}

		/// <summary>
		/// Takes the lot from the symbol and resets step sizes without rescaling any values, unlike
		/// UpdateProportionalQtys.
		/// </summary>
		public void ResetProportionalQtys(OrderFormUtils.SymbolData data)
		{
			System.Windows.Forms.ComboBox cmbSymbol = data.CmbSymbol;
			IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSymbol.Text);
			if (info != null && info.RoundLot != data.RoundLot)
			{
				data.RoundLot = info.RoundLot;
			}
			foreach (System.Windows.Forms.NumericUpDown current in data.ProportionalQtyUpDowns)
			{
				current.Increment = new decimal(data.RoundLot);
			}
			foreach (System.Windows.Forms.NumericUpDown relatedUpDown in data.RelatedQtyUpDowns)
			{
				relatedUpDown.Increment = new decimal(data.RoundLot);
			}
		}

		public void ResetProportionalQtys(System.Windows.Forms.ComboBox cmbSymbol)
		{
			OrderFormUtils.SymbolData symbolData = (OrderFormUtils.SymbolData)cmbSymbol.Tag;
			if (symbolData == null)
			{
				LorraLin.Logging.Log.Error("Synbol control [{0}] has no SymbolData assigned.", new object[]
				{
					cmbSymbol.Name
				});
				return;
			}
			this.ResetProportionalQtys(symbolData);
		}

		/// <summary>
		/// When the symbol's lot differs from the stored one, quantities are scaled by new lot /
		/// old lot. Example: lots 100 to 1 give ratio 0.01, so text "500" becomes "5". Text boxes
		/// that do not parse are left alone, and Nud controls edited by the user keep their value
		/// but get the new step. Any change briefly disables Execute on the parent form.
		/// </summary>
		public void UpdateProportionalQtys(System.Windows.Forms.ComboBox cmbSymbol)
		{
			OrderFormUtils.SymbolData symbolData = (OrderFormUtils.SymbolData)cmbSymbol.Tag;
			IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSymbol.Text);
			bool changed = false;
			if (info != null && info.RoundLot != symbolData.RoundLot)
			{
				double ratio = (double)info.RoundLot / (double)symbolData.RoundLot;
				symbolData.RoundLot = info.RoundLot;
				foreach (System.Windows.Forms.TextBox current in symbolData.ProportionalQtyTextBoxes)
				{
					int qty = this.ParseIntOrDefault(current.Text, -1);
					if (qty != -1)
					{
						// Math.Round rounds midpoints to even, and "N0" writes group separators
						// that ParseIntOrDefault accepts back.
						qty = (int)System.Math.Round((double)qty * ratio);
						current.Text = qty.ToString("N0", this._formatProvider);
						changed = true;
					}
				}
				foreach (System.Windows.Forms.NumericUpDown upDown in symbolData.ProportionalQtyUpDowns)
				{
					decimal value = upDown.Value;
					Nud nud = upDown as Nud;
					if (nud == null || !nud.ChangedByUser)
					{
						value *= (decimal)ratio;
						if (nud != null)
						{
							nud.Value = value;
						}
						else
						{
							upDown.Value = value;
						}
						changed = true;
					}
					upDown.Increment = new decimal(symbolData.RoundLot);
				}
				foreach (System.Windows.Forms.NumericUpDown relatedUpDown in symbolData.RelatedQtyUpDowns)
				{
					relatedUpDown.Increment = new decimal(symbolData.RoundLot);
				}
			}
			if (changed)
			{
				this._parentFrmOrder.DisableExecuteTemporarily();
			}
		}

		/// <summary>
		/// Unknown symbols fall back to 2 decimal places and a 0.01 step. Price controls accept
		/// negatives down to -10^9 unless the symbol forbids negative prices.
		/// </summary>
		public void UpdatePriceControlsFromSymbol(System.Windows.Forms.ComboBox cmbSymbol)
		{
			int decimalPlaces = 2;
			float increment = 0.01f;
			IxnoZa.Structures.StockInfo info = DataManager.GetInfo(cmbSymbol.Text);
			if (info != null)
			{
				decimalPlaces = info.TickSizeDenominator;
				increment = info.MinPriceIncrement;
			}
			OrderFormUtils.SymbolData symbolData = (OrderFormUtils.SymbolData)cmbSymbol.Tag;
			if (symbolData == null)
			{
				return;
			}
			foreach (System.Windows.Forms.NumericUpDown current in symbolData.RelatedPriceNuds)
			{
				try
				{
					if (current.DecimalPlaces != decimalPlaces)
					{
						current.DecimalPlaces = decimalPlaces;
					}
					current.Increment = new decimal(increment);
					decimal minimum;
					if (info != null && !info.NoNegativePrice)
					{
						minimum = -1000000000m;
					}
					else
					{
						minimum = decimal.Zero;
					}
					// Raising Minimum above Value clamps Value, so the value and text are saved
					// first and restored when still in range. Errors are caught per control, so
					// one failure does not stop the others.
					if (current.Minimum != minimum)
					{
						string text = current.Text;
						decimal value = current.Value;
						current.Minimum = minimum;
						if (value >= minimum)
						{
							current.Value = value;
						}
						current.Text = text;
					}
				}
				catch (System.Exception ex)
				{
					LorraLin.Logging.Log.Exception("Error configuring related price Dropdowns", ex);
				}
			}
			foreach (System.Windows.Forms.NumericUpDown diffNud in symbolData.RelatedPriceDiffNuds)
			{
				diffNud.DecimalPlaces = decimalPlaces;
				diffNud.Increment = new decimal(increment);
			}
			// Cash quantities always have a minimum of zero, whatever the symbol allows.
			foreach (System.Windows.Forms.NumericUpDown cashQtyNud in symbolData.RelatedCashQtyNuds)
			{
				cashQtyNud.DecimalPlaces = decimalPlaces;
				cashQtyNud.Increment = new decimal(increment);
				cashQtyNud.Minimum = decimal.Zero;
			}
		}

		/// <summary>
		/// A rate counts as typed when its text is not a float, when no curve rate exists, or when
		/// it differs from the curve by more than RATE_PRECISION. The parse uses the current
		/// culture, not _formatProvider.
		/// </summary>
		public bool IsTypedRate(System.Windows.Forms.TextBox txtRate)
		{
			OrderFormUtils.SymbolData symbolData = (OrderFormUtils.SymbolData)txtRate.Tag;
			float rate;
			if (!float.TryParse(symbolData.TxtRate.Text, out rate))
			{
				return true;
			}
			float? rateFromRateCurve = this.GetRateFromRateCurve(symbolData);
			return !rateFromRateCurve.HasValue || System.Math.Abs(rateFromRateCurve.Value - rate) > OrderFormUtils.RATE_PRECISION;
		}

		/// <summary>
		/// ValidateAllControls calls this first when _autoValidateJumpQtys is set.
		/// </summary>
		public void ScheduleValidateJumpQtys()
		{
			this._validateJumpQtysSignal.Signal();
		}
	}
}
