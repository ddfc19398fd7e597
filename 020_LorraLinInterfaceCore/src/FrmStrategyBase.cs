/*
 * Hosts the strategy-specific part of an order ticket inside an FrmOrder, and supplies the shared
 * behaviour that derived strategy forms build on. It keeps a per-form registry linked to a
 * caller's context and turns strategy validation results into error marks on named controls. It
 * also manages named groups of controls that either the user or the system can hide, with a button
 * that counts the user-hidden groups and offers to show them again, and it reroutes Tab and
 * Shift+Tab through custom control pairs. Init must run before Registry or HasPermission is used,
 * and OrderUtils must be assigned before the time, account and validation members are used.
 * ImportVirtualOrder stores a space-separated list of hidden group names that
 * LoadInterfaceInvisibleControls applies later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using EFMsgs;
using IxnoZa.Structures;

using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;

using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core {
	/// <summary>
	/// Most virtual members here are empty, return fixed defaults or only log an error; derived
	/// strategy forms override the ones their ticket needs.
	/// </summary>
	internal class FrmStrategyBase : Form, IRegistrySource, IErrorValidatorContainer {
		private bool _isLoaded;
		private Button _btnHiddenControls;
		protected Dictionary<SpreadMethod, string> _hiddenSpreadMethods = new Dictionary<SpreadMethod, string>();

		protected Validator _errorValidator;
		protected Validator _warningValidator;
		/// <summary>
		/// Created by Init, so it stays null on a form built only with the parameterless
		/// constructor.
		/// </summary>
		protected DictionaryRegistry im;
		protected OrderFormUtils _utils;
		private FrmOrder _parentFrmOrder;
		MultilevelStopwatch _multiStopwatch;
		protected UiSignal _updateHiddenControls;
		/// <summary>
		/// Keyed by the name given to AddHiddeableControl; registering a name again replaces the
		/// earlier group. Name lookups by the persistence and import paths go through this map.
		/// </summary>
		private Dictionary<string, HiddeableControl> _hiddeableControlsByName = new Dictionary<string, HiddeableControl>();
		/// <summary>
		/// Space-separated group names copied from an imported order; they take effect only when
		/// LoadInterfaceInvisibleControls runs.
		/// </summary>
		private string _loadedInterfaceInvisibleControls;

		/// <summary>
		/// Maps a control to its Tab target, and the reverse map gives the Shift+Tab target.
		/// AddCustomTabPair fills both maps together.
		/// </summary>
		private Dictionary<Control, Control> _customTabPair = new Dictionary<Control, Control>();
		private Dictionary<Control, Control> _customTabPairReverse = new Dictionary<Control, Control>();

		/// <summary>
		/// Sets the thread culture from the user's configured culture, or from the application
		/// default when no user is configured.
		/// </summary>
		protected FrmStrategyBase() {
			if (!DesignMode) {
				Utils.CheckThreadUiLanguage();
			}

			// Created before any group can be registered, because the visibility setters call
			// Signal on it without a null check. Its callback refreshes the hidden-controls
			// button.
			_updateHiddenControls = new UiSignal(this, "UpdateHiddenControls");
			_updateHiddenControls.Callback += UpdateHiddenControls;

			if (Thread.CurrentThread.CurrentCulture != null) {
				if (Config.User != null) {
					Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(Config.User.CultureInfo);
				} else {
					Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(Config.Application.LanguageDefault);
				}
			}
		}

		/// <summary>
		/// In design mode no registry is built, so members that read im are unusable there.
		/// </summary>
		public FrmStrategyBase(LorraLin.Common.Utils.IRegistry context)
			: this() {
			if (DesignMode) {
				return;
			}
			Init(context);
		}

		public IRegistry Registry => im;

		public event Deleg<object> LegDescriptionUpdated;

		public virtual int JumpQty {
			set { }
		}

		public virtual double PriceLimit {
			get { return Double.NaN; }
			set { }
		}

		public virtual bool ShowBordersAndPanels {
			get { return false; }
			set { }
		}

		/// <summary>
		/// If overridden in a derived class, causes the Form sizes to be updated
		/// to reflect the form contents. This is implemented in derived classes.
		/// </summary>
		public virtual void UpdateFormSize() { }

		/// <summary>
		/// Sets the cash quantity for a given leg index.
		/// </summary>
		/// <param name="legIndex">Zero-based index of the leg.</param>
		/// <param name="cashQty">The value to assign to cash quantity.</param>
		public virtual void SetCashQty(int legIndex, double cashQty) {
			Log.Error("Can't set CashQty of {0} on leg #{1} on {2}. Not implemented.", cashQty, legIndex, GetType().Name);
		}

		/// <summary>
		/// Gets a value indicating whether the implementing class has resizing enabled.
		/// Default value returns <b>true</b>. Overrides should be performed in derived classes
		/// which need restricted window resizability.
		/// </summary>
		/// <returns>
		/// True if window can be resized.
		/// </returns>
		public virtual bool AllowResizing {
			get {
				return true;
			}
		}

		/// <summary>
		/// The base class reports -1; derived forms override it with their real leg count.
		/// </summary>
		public virtual int NumValidLegs => -1;

		/// <summary>
		/// Unhooks the click handler from the previous button before hooking the new one, so a
		/// button that is replaced no longer opens the menu.
		/// </summary>
		protected Button BtnHiddenControls {
			get { return _btnHiddenControls; }
			set {
				if (_btnHiddenControls != null) {
					_btnHiddenControls.Click -= btnHiddenControls_Click;
				}
				_btnHiddenControls = value;
				_btnHiddenControls.Click += btnHiddenControls_Click;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected IList<HiddeableControl> UserHiddenControls {
			get {
				List<HiddeableControl> ret = new List<HiddeableControl>();
				foreach (HiddeableControl c in _hiddeableControlsByName.Values) {
					if (!c.Visible && c.SystemVisible) {
						ret.Add(c);
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// Names are the registry keys, so they can be saved and restored. The setter hides each
		/// name it finds, silently skips unknown names, and then refreshes the button.
		/// </summary>
		public List<string> UserHiddenControlNames {
			get {
				var res = new List<string>();
				foreach (var nameControl in _hiddeableControlsByName) {
					if (!nameControl.Value.Visible && nameControl.Value.SystemVisible) {
						res.Add(nameControl.Key);
					}
				}
				return res;
			}
			set {
				foreach (var s in value) {
					HiddeableControl h;
					if (_hiddeableControlsByName.TryGetValue(s, out h)) {
						SetControlUserVisible(h, false);
						foreach (Control control in h.Controls) {
							control.Visible = false;
						}
					}
				}
				if (_updateHiddenControls != null) {
					_updateHiddenControls.Signal();
				}
			}
		}

		/// <summary>
		/// Uses the same test as UserHiddenControls but stops at the first match.
		/// </summary>
		public bool HasUserHiddenControls {
			get {
				foreach (HiddeableControl c in _hiddeableControlsByName.Values) {
					if (!c.Visible && c.SystemVisible) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsLoaded {
			get { return _isLoaded; }
		}

		/// <summary>
		/// Needs a PermissionSet reachable through im, so Init must have run. It checks the current
		/// strategy against the TraderRobot strategy type.
		/// </summary>
		public virtual bool HasPermission {
			get {
				UiStrategy strategy = Strategy;
				PermissionSet permission = im.Get<PermissionSet>();
				return (permission.Has(strategy, StrategyType.TraderRobot));
			}
		}

		/// <summary>
		/// Rejects null. It subscribes to symbol changes so that edits to a leg's symbol raise
		/// LegDescriptionUpdated. When the user config allows editing the client box, it also
		/// forces unrestricted, typed-account checking on the utils.
		/// </summary>
		public OrderFormUtils OrderUtils {
			get { return _utils; }
			set {
				if (value == null) {
					throw new NullReferenceException("FrmStratregyBase.OrderUtils can't be assigned with null.");
				}
				_utils = value;
				_utils.SymbolChanged += OnSymbolTextChanged;
				if (Config.User.AllowCmbClientEditForRestrictedUsers) {
					value.ForceUnrestrictedAccount = true;
					value.CheckTypedAccount = true;
				}
			}
		}
		/// <summary>
		/// The strategy always comes from the parent order form, or None when there is no parent.
		/// The setter cannot change it and only logs when a different value is requested.
		/// </summary>
		public virtual UiStrategy Strategy {
			get {
				if (_parentFrmOrder == null) {
					return UiStrategy.None;
				}
				return _parentFrmOrder.Strategy;
			}
			set {
				var current = Strategy;
				if (current != value) {
					Log.Error("Strategy.set not implemented on '{0}' when changing {1} to {2}.", GetType().FullName, current, value);
				}
			}
		}

		/// <summary>
		/// With no parent form, Buy is assumed.
		/// </summary>
		protected OrderSide OrderSide {
			get {
				if (_parentFrmOrder != null) {
					return _parentFrmOrder.Side;
				}
				return OrderSide.Buy;
			}
		}

		public virtual bool UseFraction => false;

		public Validator ErrorValidator {
			get { return _errorValidator; }
			set { _errorValidator = value; }
		}

		/// <summary>
		/// The explicit interface setter casts to Validator, so assigning any other IValidator
		/// implementation throws InvalidCastException.
		/// </summary>
		IValidator IErrorValidatorContainer.ErrorValidator {
			get { return _errorValidator; }
			set { _errorValidator = (Validator)value; }
		}

		public MultilevelStopwatch MultiStopwatch {
			get { return _multiStopwatch; }
			set { _multiStopwatch = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual List<SpreadMethod> HiddenSpreadMethods {
			get { return new List<SpreadMethod>(); }
			set { }
		}

		public virtual FrmOrder ParentFrmOrder {
			get { return _parentFrmOrder; }
			set { _parentFrmOrder = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Dictionary<string, string> TicketParams {
			get { return new Dictionary<string, string>(); }
			set { }
		}

		public int ProtocolVersion {
			get { return ClientManager.RobotClient.ProtocolVersion; }
		}

		/// <summary>
		/// Reads the numeric protocol version of the robot client as a Features value.
		/// </summary>
		public EFMsgs.Version.Features ProtocolFeatures {
			get { return (EFMsgs.Version.Features)ProtocolVersion; }
		}

		/// <summary>
		/// Casts this form to IOrderForm, so a derived class that does not implement that interface
		/// throws here. It yields one entry per symbol, containing only the symbol text.
		/// </summary>
		public virtual IEnumerable<string> LegsDescription {
			get {
				var res = new List<string>();
				var orderForm = (IOrderForm)this;

				var symbolList = orderForm.Symbols.ToList();
				for (int i = 0; i < symbolList.Count; i++) {
					var sb = new StringBuilder();
					sb.Append(symbolList[i]);
					res.Add(sb.ToString());
				}

				return res;
			}
		}

		/// <summary>
		/// Returns DateTime.MinValue if any link from utils to the start picker is missing. The
		/// setter does no such check and moves the given time onto today's date before storing it.
		/// </summary>
		public virtual DateTime StartTime {
			get { 
				if (_utils == null || _utils.TimeUpdate == null || _utils.TimeUpdate.DtpStartTime == null) {
					return DateTime.MinValue;
				}
				return _utils.TimeUpdate.DtpStartTime.Value;
			}
			set {
				_utils.TimeUpdate.DtpStartTime.Value = Utils.CreateTodayDateTime(value);
			}
		}

		public virtual DateTime EndTime {
			get { 
				if (_utils == null || _utils.TimeUpdate == null || _utils.TimeUpdate.DtpEndTime == null) {
					return DateTime.MinValue;
				}
				return _utils.TimeUpdate.DtpEndTime.Value;
			}
			// Unlike StartTime, the end time is set through ImportEndTime rather than by writing
			// the picker directly.
			set {
				_utils.TimeUpdate.ImportEndTime(Utils.CreateTodayDateTime(value));
			}
		}

		public virtual IList<OrderSide> Sides {
			get { return new OrderSide[] { }; }
			set { }
		}

		public virtual string GroupName {
			get { return Strategy.ToString(); }
		}

		public string DebugName {
			get {
				var parent = ParentFrmOrder;
				if (parent == null) {
					return "<null parent>";
				}
				return parent.DebugName;
			}
		}

		public string GetAccount(int legIndex, Exchange exchange) {
			return _utils.GetClientAccount(legIndex, exchange);
		}

		public virtual void InitAfterConstructors() { }

		/// <summary>
		/// Each call builds a fresh registry and, outside design mode, links it to the supplied
		/// context.
		/// </summary>
		public virtual void Init(IRegistry context) {
			im = new DictionaryRegistry();
			

			if (!DesignMode) {
				im.ChainedRegistry = context;
				Utils.CheckThreadUiLanguage();
			}
		}

		/// <summary>
		/// Walks the whole control tree recursively, not just the top-level controls.
		/// </summary>
		public virtual void InitAfterShown() {
			foreach (Control c in Controls) {
				InitAfterShown(c);
			}
		}

		/// <summary>
		/// Only multi-edit columns are searched by name. It returns false when there is no parent,
		/// no multi-edit view, or no column with that name.
		/// </summary>
		public virtual bool EnableControl(string controlName, string text, bool enabled) {
			if (ParentFrmOrder != null) {
				var multiEdit = ParentFrmOrder.MultiEdit;
				if (multiEdit != null) {
					foreach (MultiEditColumn c in multiEdit.Columns) {
						if (c.Name == controlName) {
							c.Control.Enabled = enabled;
							c.ControlText = text;
							return true;
						}
					}
				}
			}
			return false;
		}

		public virtual void SavePreferences() { }

		public virtual void MakeFieldsReadOnly() {
			Enabled = false;
		}

		public virtual void FocusFirstControlOnActivate() {
			// Focus the control on the form with the lowest TabIndex value
			Control control = GetMinTabIndexChildControl(this);
			if (control != null) {
				control.Focus();
			}
		}

		public virtual void SetParentOrders(IList<IUiOrder> orders) { }

		public virtual string GetCustomSideString() {
			return null;
		}

		/// <summary>
		/// The flag starts at true and is passed by reference; its value after the call is not used
		/// here.
		/// </summary>
		public virtual string ValidateFields() {
			bool hasComplexError = true;
			return _utils.ValidateAllControls(this, ref hasComplexError);
		}

		/// <summary>
		/// Sets IsLoaded; the base class ignores the order itself.
		/// </summary>
		public virtual void SetVirtualOrderLoaded(VirtualOrder vo) {
			_isLoaded = true;
		}

		public virtual void SetVirtualOrderLoadedBeforeImport(VirtualOrder vo) { }

		public bool IsMultiEdit => ParentFrmOrder != null && ParentFrmOrder.IsMultiEdit;

		public bool IsExecutingOnMultiEdit => ParentFrmOrder != null && ParentFrmOrder.IsExecutingOnMultiEdit;

		public virtual void NotifyMultiEditRowInserted() { }

		public virtual bool IsMultiEditSupported() => false;

		public virtual bool InitMultiEdit(IMultiEdit multiEdit) => false;

		public virtual void CopyMultiEditExtraParamsFrom(IOrderForm frm) { }

		/// <summary>
		/// A null result means nothing failed, so every requested field is cleared. Otherwise
		/// fields with errors are collected first, only the error-free requested fields are
		/// cleared, and then the errors are applied. Example: FieldNames {Price, Qty} with an error
		/// on Qty clears Price and marks Qty. Clearing comes before applying so that a freshly
		/// marked field is not wiped.
		/// </summary>
		protected void ValidateAndApplyErrors(IStrategy strat, ValidateOptions options = default(ValidateOptions)) {
			var res = strat.Validate(options);
			if (res == null) {
				ClearValidationError(options.FieldNames, null);
				return;
			}

			var hErrorFields = new HashSet<string>();
			CollectValidationErrorFields(res, hErrorFields);
			ClearValidationError(options.FieldNames, hErrorFields);
			ApplyValidationError(res, options);
		}

		/// <summary>
		/// Recursively flattens composite results into the set of field names. Result types that
		/// are neither composite nor single-field add nothing.
		/// </summary>
		protected void CollectValidationErrorFields(IValidateResult res, HashSet<string> h) {
			if (res == null) {
				return;
			}
			
			var compRes = res as CompValidateResult;
			if (compRes != null) {
				foreach (var r in compRes.Results) {
					CollectValidationErrorFields(r, h);
				}
				return;
			}
			
			var singleFieldRes = res as IFieldValidateResult;
			if (singleFieldRes != null) {
				h.Add(singleFieldRes.FieldName);
				return;
			}
		}

		/// <summary>
		/// Dispatches on the runtime type of the result; a null result clears the requested fields
		/// instead.
		/// </summary>
		protected void ApplyValidationError(IValidateResult res, ValidateOptions options) {
			if (res == null) {
				ClearValidationError(options.FieldNames, null);
				return;
			}

			var compRes = res as CompValidateResult;
			if (compRes != null) {
				ApplyValidationError(compRes, options);
				return;
			}

			var singleFieldRes = res as IFieldValidateResult;
			if (singleFieldRes != null) {
				ApplyValidationError(singleFieldRes, options);
				return;
			}
		}

		/// <summary>
		/// Groups the single-field messages by field and joins them with new lines, so each control
		/// receives one combined message. Example: two messages for Price become "m1" + newline +
		/// "m2". Nested composite results are applied immediately, before the grouped ones.
		/// </summary>
		protected void ApplyValidationError(CompValidateResult compRes, ValidateOptions options) {
			var errors = new Dictionary<string, SeparatorStringBuilder>();
			foreach (var res in compRes.Results) {
				var singleFieldRes = res as IFieldValidateResult;
				if (singleFieldRes != null) {
					SeparatorStringBuilder ssb;
					if (!errors.TryGetValue(singleFieldRes.FieldName, out ssb)) {
						ssb = new SeparatorStringBuilder(Environment.NewLine);
						errors[singleFieldRes.FieldName] = ssb;
					}

					ssb.Append(singleFieldRes);
				} else {
					ApplyValidationError(res, options); // composite res, apply them one-by-one
				}
			}

			// One FieldValidationError instance is reused for each field. The single-field
			// overload reads its FieldName and ToString() only during the call, so each field
			// still gets its own text.
			FieldValidationError tmp = null;
			foreach (var pair in errors) {
				if (tmp == null) {
					tmp = new FieldValidationError(pair.Key, pair.Value.ToString());
				} else {
					tmp.FieldName = pair.Key;
					tmp.Description = pair.Value.ToString();
				}
				ApplyValidationError((IFieldValidateResult)tmp, options);
			}
		}

		/// <summary>
		/// Maps the field to a control through GetControlByName, which derived forms must override;
		/// otherwise the error is only logged.
		/// </summary>
		protected void ApplyValidationError(IFieldValidateResult res, ValidateOptions options) {
			var control = GetControlByName(res.FieldName);
			if (control != null) {
				_errorValidator.ValidateError(control, res.ToString());
				return;
			}

			Log.Error("ApplyValidationError( Robot.Strategy.IFieldValidateResult '{0}' ) called, but Control not found and not implemented on {1}"
				, res, GetType().Name);
		}

		protected void ClearValidationError(string fieldName) {
			var control = GetControlByName(fieldName);
			if (control != null) {
				_errorValidator.ValidateSuccess(control);
				return;
			}

			Log.Error("ClearValidationError( '{0}' ) called, but not implemented on {1}"
				, fieldName, GetType().Name);
		}

		/// <summary>
		/// A null field list cannot be cleared field by field, so it is logged instead. Fields
		/// listed in errorFieldNames are skipped.
		/// </summary>
		protected virtual void ClearValidationError(ICollection<string> fieldNames, ICollection<string> errorFieldNames) {
			if (fieldNames == null) {
				Log.Error("ClearValidationError( null; {0} ) called, but not implemented on {1}"
									, LorraLin.Common.Print.PrintEnumerable(errorFieldNames, ", "), GetType().Name);
				return;
			}

			foreach (var fieldName in fieldNames) {
				if (errorFieldNames == null || !errorFieldNames.Contains(fieldName)) {
					ClearValidationError(fieldName);
				}
			}
		}

		/// <summary>
		/// The base class knows no controls. Every validation mark or clear goes through here, so
		/// derived forms override it to map field names to controls.
		/// </summary>
		protected virtual Control GetControlByName(string fieldName) {
			Log.Error("GetControlByName( {0} ) called, but not implemented on {1}"
								, fieldName, GetType().Name);
			return null;
		}

		/// <summary>
		/// Spaces are forbidden because the saved list of invisible names is split on spaces in
		/// LoadInterfaceInvisibleControls; a name containing a space could never be found again.
		/// </summary>
		protected HiddeableControl AddHiddeableControl(string name, string displayName, params Control[] controls) {
			if (name.Contains(' ')) {
				throw new InvalidOperationException("HiddeableControl name can not contain spaces (' ')");
			}
			var h = new HiddeableControl(name, displayName, controls);
			_hiddeableControlsByName[name] = h;
			return h;
		}

		protected HiddeableControl GetHiddeableControl(string name) {
			HiddeableControl control;
			if (_hiddeableControlsByName.TryGetValue(name, out control)) {
				return control;
			}
			return null;
		}

		/// <summary>
		/// Takes only the direct children of each panel, one level deep, as the group's controls.
		/// </summary>
		protected HiddeableControl AddChildrenAsHiddeableControl(string name, string displayName, params Panel[] panels) {
			var allControls = new List<Control>(panels.Sum(p => p.Controls.Count));
			foreach (var panel in panels) {
				foreach (var control in panel.Controls) {
					allControls.Add(control as Control);
				}
			}
			return AddHiddeableControl(name, displayName, allControls.ToArray());
		}

		protected virtual void FilterInvisibleControls(List<string> invControls) {
		}

		/// <summary>
		/// Does nothing until a button is assigned. It shows the pluralized count of user-hidden
		/// groups and hides the button when the count is zero.
		/// </summary>
		protected void UpdateHiddenControls() {
			if (BtnHiddenControls == null) {
				return;
			}
			IList<HiddeableControl> hiddenControls = UserHiddenControls;
			BtnHiddenControls.Text = Print.PluralFormat(LorraLin.Interface.Core.Properties.Resources.XFieldsHidden, hiddenControls.Count);
			BtnHiddenControls.Visible = hiddenControls.Count != 0;
		}

		/// <summary>
		/// Showing a group also forces SystemVisible to true, while hiding leaves SystemVisible
		/// unchanged. The same change is then passed by group name to the active order form of each
		/// VoMultiEditItem in the parent's FrmMultiEdit group.
		/// </summary>
		protected void SetControlUserVisible(HiddeableControl hc, bool value) {
			hc.UserVisible = value;
			if (value)
				hc.SystemVisible = true;
			foreach (Control c in hc.Controls) {
				c.Visible = value;
			}

			_updateHiddenControls.Signal();

			if (ParentFrmOrder.MultiEdit != null) {
				// this multiedit here should always be FrmMultiEdit, not order's MultiEditItem
				var multiEdit = ParentFrmOrder.MultiEdit as FrmMultiEdit;
				if (multiEdit != null) {
					foreach (IMultiEdit child in multiEdit.MultiEditGroup.Items) {
						var multiEditItem = child as VoMultiEditItem;
						if (multiEditItem != null && multiEditItem.FrmOrder != null && multiEditItem.FrmOrder.ActiveOrderForm != null) {
							multiEditItem.FrmOrder.ActiveOrderForm.SetControlUserVisible(hc.Name, value);
						}
					}
				}
			}
		}

		public void SetControlUserVisible(string name, bool value) {
			HiddeableControl hc;
			if (!_hiddeableControlsByName.TryGetValue(name, out hc)) {
				Log.Error("Could not find HiddeableControl '{0}' on {1}", name, _parentFrmOrder != null ? _parentFrmOrder.Text + " / " + _parentFrmOrder.GetType().Name : "<null>");
				return;
			}
			SetControlUserVisible(hc, value);
		}

		/// <summary>
		/// Applies the combined Visible flag to the controls, so a group the user hid stays hidden
		/// even when the system makes it visible. It returns whether SystemVisible actually
		/// changed.
		/// </summary>
		protected bool SetControlSystemVisible(HiddeableControl hc, bool value) {
			if (hc == null) { Log.Error("Null HiddeableControl passed to FrmStrategyBase.SetControlSystemVisible()."); return false; }
			bool changed = (value != hc.SystemVisible);
			hc.SystemVisible = value;
			bool visible = hc.Visible;
			foreach (Control c in hc.Controls) {
				c.Visible = visible;
			}

			_updateHiddenControls.Signal();

			return changed;
		}

		protected bool SetControlSystemInvisible(HiddeableControl hc) {
			return SetControlSystemVisible(hc, false);
		}

		/// <summary>
		/// A missing group counts as visible here and as not hidden in IsControlHidden.
		/// </summary>
		protected bool IsControlVisible(HiddeableControl hc) {
			if (hc == null) { return true; }
			return hc.Visible;
		}
		protected bool IsControlHidden(HiddeableControl hc) {
			if (hc == null) { return false; }
			return !hc.Visible;
		}

		protected virtual void AfterConstructorInit() { }

		protected void AddCustomTabPair(Control from, Control to) {
			_customTabPair[from] = to;
			_customTabPairReverse[to] = from;
		}

		/// <summary>
		/// First follows the custom map from the active control, chasing chained targets until one
		/// takes focus or the chain returns to its start. When a control has no custom target, it
		/// steps through its siblings by TabIndex, trying each sibling and then that sibling's
		/// custom target. When both searches fail, it falls back to the standard .NET tab order.
		/// Every redirection is logged as a warning.
		/// </summary>
		protected override bool ProcessTabKey(bool forward) {
			Control redirectedTarget = null;
			Control prevControl = ActiveControl;
			// Under Mono a refused field can leave no active control: the standard behaviour applies.
			if (prevControl == null) {
				return base.ProcessTabKey(forward);
			}
			// Caps the chain walk so a cycle that never returns to the starting control still
			// ends.
			const int MaxIter = 100;
			var origControl = prevControl;
			var tabDictionary = forward ? _customTabPair : _customTabPairReverse;
			for (int iter = 0; iter < MaxIter; ++iter) {
				redirectedTarget = Collections.Get(tabDictionary, prevControl);
				if (redirectedTarget == null) {
					// Standard algorithm fails
					Control c = prevControl;
					while(true) {
						// Select next tabindex, by forward or nonforward
						c = GetNextTabIndexChild(c, forward, false);
						if (c == null) {
							break;
						}
						// Next control may be good
						if (MayFocus(c) && c.Focus()) {
							Log.Warning("TAB was redirected to next control '{0}'. ActiveControl was '{1}'"
								, c.Name, prevControl.Name);
							AfterFocus(c);
							return true;
						}
						// Or may have a target for redirect
						redirectedTarget = Collections.Get(tabDictionary, c);
						if (redirectedTarget != null) {
							if (MayFocus(redirectedTarget) && redirectedTarget.Focus()) {
								Log.Warning("TAB was redirected to '{0}', custom target of '{1}'. ActiveControl was '{2}'"
									, redirectedTarget.Name, c.Name, prevControl.Name);
								AfterFocus(redirectedTarget);
								return true;
							}
							// The search continues from the redirect target's position among its
							// own siblings.
							c = redirectedTarget;
						}
						// Otherwise keep redirecting...
					}
					// And when out of options,
					// Use standard .Net behaviour
					return BaseProcessTabKey(forward);

				} else {
					if (redirectedTarget.Focus()) {
						Log.Warning("TAB was redirected to tab target '{0}'. ActiveControl was '{1}'"
							, redirectedTarget.Name, prevControl.Name);
						AfterFocus(redirectedTarget);
						return true;
					}
					prevControl = redirectedTarget;
					if (prevControl == origControl) { break; }
				}
			}

			return BaseProcessTabKey(forward);
		}

		/// <summary>
		/// Wraps the standard tab handling so that the change of focus is logged and the new
		/// control gets the same post-focus treatment.
		/// </summary>
		private bool BaseProcessTabKey(bool forward) {
			var activeControlBefore = ActiveControl;
			var ret = base.ProcessTabKey(forward);
			var activeControlAfter = ActiveControl;
			Log.Warning("TAB was redirected by .net to {0} (TabIndex={1} TabStop={2}). ActiveControl was {3} (TabIndex={4} TabStop={5})"
				, activeControlAfter.Name, activeControlAfter.TabIndex, activeControlAfter.TabStop
				, activeControlBefore.Name, activeControlBefore.TabIndex, activeControlBefore.TabStop);
			AfterFocus(activeControlAfter);
			return ret;
		}

		/// <summary>
		/// Selects the whole text of a NumericUpDown so that typing after Tab replaces the value
		/// instead of inserting into it.
		/// </summary>
		private void AfterFocus(Control control) {
			var numericUpDown = control as NumericUpDown;
			if (numericUpDown != null) {
				var textBox = Utils.GetNumericUpDownTextBox(numericUpDown);
				numericUpDown.Select(0, textBox.Text.Length);
			}
		}

		/// <summary>
		/// Keeps the parent order form's ActiveControl in step with the control that is active in
		/// this form.
		/// </summary>
		protected override void UpdateDefaultButton() {
			base.UpdateDefaultButton();
			var parent = _parentFrmOrder;
			if (parent != null) {
				parent.ActiveControl = ActiveControl;
			}
		}

		protected virtual void FocusFirstControlOnActivate(Control control) {
			if (!IsMultiEdit) {
				control.Select();
			}
		}

		/// <summary>
		/// Prefers a value from the request; when it has none for the symbol, the last value held
		/// by StrategyValueManager is used, and that may also be null.
		/// </summary>
		protected StrategyValue GetRecentOrOldStrategyValue(IStrategyValueRequest svr, string symbol) {
			StrategyValue sv = svr.GetStrategyValue(symbol);
			if (sv != null) {
				return sv;
			}
			sv = StrategyValueManager.Instance.GetLastStrategyValue(symbol);
			return sv;
		}

		/// <summary>
		/// The base import only records which groups the order had hidden;
		/// LoadInterfaceInvisibleControls applies them.
		/// </summary>
		public virtual void ImportVirtualOrder(VirtualOrder vo, ImportOptions options) {
			_loadedInterfaceInvisibleControls = vo.InterfaceInvisibleControls;
		}

		private void InitAfterShown(Control c) {
			// A leg list takes the size of its rows now (its requests before the ticket was on screen were dropped).
			(c as UcSymbolList)?.UpdateSize();
			foreach (Control child in c.Controls) {
				InitAfterShown(child);
			}
		}

		/// <summary>
		/// Builds a new menu on each click, with one item per user-hidden group. Each item's Tag
		/// carries the group, which the click handler uses.
		/// </summary>
		private void btnHiddenControls_Click(object sender, EventArgs e) {
			ContextMenuStrip cms = new ContextMenuStrip();
			foreach (HiddeableControl hc in UserHiddenControls) {
				ToolStripMenuItem tsmi = new ToolStripMenuItem();
				tsmi.Text = LorraLin.Interface.Core.Properties.Resources.Show + " '" + hc.DisplayName + "'";
				tsmi.Tag = hc;
				tsmi.Click += OnDisplayHiddenItemClick;
				cms.Items.Add(tsmi);
			}

			cms.Show(BtnHiddenControls, 0, BtnHiddenControls.Height);
		}

		/// <summary>
		/// Shows the group again, which also sets SystemVisible to true, and refreshes the button.
		/// </summary>
		void OnDisplayHiddenItemClick(object sender, EventArgs e) {
			ToolStripItem tsi = (ToolStripItem)sender;
			HiddeableControl hc = (HiddeableControl)tsi.Tag;
			SetControlUserVisible(hc, true);
			foreach (Control c in hc.Controls) {
				c.Visible = true;
			}
			_updateHiddenControls.Signal();
		}

		/// <summary>
		/// Returns the direct child with the lowest TabIndex. When that child is a panel holding
		/// focusable content, the panel itself is returned, not its inner child.
		/// </summary>
		private Control GetMinTabIndexChildControl(Control parent) {
			Control minTabIndexControl = null;
			foreach (Control child in parent.Controls) {
				Control childControl = child as Control;
				if (childControl is Label) {
					// Ignore labels or they'll always get focus before textboxes
					continue;
				}
				Panel panel = childControl as Panel;
				if (panel != null) {
					Control panelChildControl = GetMinTabIndexChildControl(panel);
					if (panelChildControl == null) {
						// Ignore empty panels - they don't have any useful controls
						continue;
					}
				}

				if (minTabIndexControl == null || childControl.TabIndex < minTabIndexControl.TabIndex) {
					minTabIndexControl = childControl;
				}
			}
			return minTabIndexControl;
		}

		/// <summary>
		/// Picks, among the siblings of control (so control must have a parent), the nearest higher
		/// TabIndex when moving forward or the nearest lower one when moving back. Example:
		/// siblings at 2, 5 and 7 from 2 forward give 5. Non-tab-stop leaves are skipped, but
		/// containers are kept. A non-empty Panel winner is replaced by its first or last child in
		/// collection order, not by TabIndex.
		/// </summary>
		private Control GetNextTabIndexChild(Control control, bool forward, bool onlyCanFocus) {
			int oldIndex = control.TabIndex;
			Control nextControl = null;
			foreach (Control child in control.Parent.Controls) {
				Control c = child;
				if (c.TabStop == false && c.Controls.Count == 0) {
                    continue;
                }
				if (onlyCanFocus && (c.Enabled == false || c.CanFocus == false)) {
					continue;
				}

				if (forward) {
					if (c.TabIndex > oldIndex && (nextControl == null || c.TabIndex < nextControl.TabIndex)) {
						nextControl = c;
					}
				} else if (c.TabIndex < oldIndex)
                    if (nextControl == null || c.TabIndex > nextControl.TabIndex)
                        nextControl = c;
			}

			Panel card = nextControl as Panel;
			if (card != null && card.Controls.Count != 0) {
				Control retCtrl = null;
				if (forward) {
					retCtrl = card.Controls[0];
				} else {
					retCtrl = card.Controls[card.Controls.Count - 1];
				}
				return retCtrl;
			} else {
				return nextControl;
			}
		}

		/// <summary>
		/// Labels and panels never take focus in the tab search; other controls must be focusable
		/// and be tab stops.
		/// </summary>
		private bool MayFocus(Control c) {
			if (c == null) {
				return false;
			} else if (c is Label || c is Panel) {
				return false;
			} else {
				return c.CanFocus && c.TabStop;
			}
		}

		/// <summary>
		/// Copies the event to a local before the null check so a handler removed concurrently does
		/// not cause a null call.
		/// </summary>
		private void NotifyLegDescriptionUpdated() {
			Deleg<object> ev = LegDescriptionUpdated;
			if (ev != null) {
				ev(this);
			}
		}

		private void OnSymbolTextChanged(object sender, OrderFormUtils.SymbolData symbol) {
			NotifyLegDescriptionUpdated();
		}

		protected bool IsVisibleAndEnabled(Control control) {
			return control.Visible && control.Enabled;
		}

		/// <summary>
		/// While the form is hidden, WinForms reports Visible as false for every child, so the
		/// decision is passed to Utils.IsVisible instead.
		/// </summary>
		protected bool IsVisible(Control control) {
			if (Visible) {
				return control.Visible;
			}
			return Utils.IsVisible(control);
		}

		/// <summary>
		/// Splits the stored names on spaces, lets derived forms drop names through
		/// FilterInvisibleControls, and hides each remaining group. Example: "Price Qty" hides
		/// Price and Qty. Unknown names are logged and skipped.
		/// </summary>
		public virtual void LoadInterfaceInvisibleControls() {
			if (string.IsNullOrEmpty(_loadedInterfaceInvisibleControls)) {
				return;
			}

			var controlsToInv = _loadedInterfaceInvisibleControls.Split(' ').ToList();
			FilterInvisibleControls(controlsToInv);

			foreach (var ctrlName in controlsToInv) {
				var control = GetHiddeableControl(ctrlName);
				if (control == null) {
					Log.Error("HideableControl '{0}' not found in '{1}'", ctrlName, Text);
					continue;
				}
				SetControlUserVisible(control, false);
			}
		}

		/// <summary>
		/// Visibility is the AND of two flags. Example: UserVisible=true with SystemVisible=false
		/// is hidden, but it is not listed as user-hidden, so the Show menu cannot bring it back.
		/// </summary>
		internal class HiddeableControl {
			public string Name;
			public string DisplayName;
			public Control[] Controls;

			public bool UserVisible = true;
			public bool SystemVisible = true;

			public HiddeableControl(string name, string displayName, params Control[] controls) {
				Name = name;
				DisplayName = displayName;
				Controls = controls;
			}
			public bool Visible { get { return SystemVisible && UserVisible; } }
			public override string ToString() {
				return string.Format("{0} - Visible={1}", Name, Visible);
			}
		}
	}
}
