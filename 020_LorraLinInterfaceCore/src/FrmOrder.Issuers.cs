/*
 * Decides and shows who an order is placed for, which issuer applies to each side, whether a push
 * expiry can be set and which robot the order goes to. It also keeps the hosted strategy form and
 * the surrounding rows sized to match. Trader and issuer controls are shown, hidden or locked
 * depending on the user's config, the permission set and the server protocol version. Issuer
 * combos are addressed by index, 0 for the first and 1 for the second, and a typed issuer is
 * checked against DataManager.AllIssuers. Robot choices are names resolved through
 * DataManager.Robots and matched to the context menu entries above its separator.
 * SetDefaultOrLastRobotId feeds the RobotId setter, and the label is updated through
 * UpdateRobotLbl.
 */
using IxnoZa.Structures;
using Newtonsoft.Json.Linq;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Form used to fill the information of a order to be send/modify.
	/// </summary>
	public partial class FrmOrder : Form, IEscapeCloseableForm
	{
		/// <summary>
		/// This function have becomen too complex, so it was divided on simpler funcions.
		/// Older logic maintained for a while.
		/// </summary>
		private void AssignTraderIdForNewOrder()
		{
			string user = DefaultTraderId;
			var permSet = _context.Get<PermissionSet>();
			// When config blanks the on-behalf-of trader, or the user must always place for
			// another user, the field starts empty so a trader has to be picked explicitly.
			if (Config.User.BlankOnBehalfOfTraderIdOnNewTickets || permSet.Has("Robot.Order.PlaceForOtherUsers.Mandatory"))
			{
				user = "";
			}
			else
			{
				// Otherwise the logged-in trader is the default; a null id is only logged and then
				// kept, so the assignment below is skipped.
				user = Config.User.TraderId;
				if (user == null)
					LorraLin.Logging.Log.Error("Login de usuário inválido (null) em FrmOrder_Load()");
			}

			// Placing for other traders needs protocol 41 or later plus one of the two
			// permissions; without both, only the read-only label is shown.
			bool ticketForOtherUsers = ClientManager.RobotClient.ProtocolVersion >= 41 && permSet.HasAny("Robot.Order.PlaceForOtherUsers", "Robot.Order.PlaceForOtherUsersInGroup");
			if (!ticketForOtherUsers)
			{
				lblTraderId.Visible = true;
				cmbTraderId.Visible = false;
				cmbTraderId.Enabled = false;
				// A null user leaves OnBehalfOfTraderId at whatever it already held.
				if (user != null)
					OnBehalfOfTraderId = user;
				cmbTraderId.Enabled = false;
			}
			else if (null != ClientManager.RobotClient.LastLogonResp)
			{
				// This branch runs only when a logon response exists; with none, neither branch
				// touches the controls or OnBehalfOfTraderId.
				lblTraderId.Visible = false;
				cmbTraderId.Enabled = true;
				cmbTraderId.Visible = true;
				// Precedence is the loaded order's on-behalf-of id, then its trader id, then the
				// default user; e.g. an order with no on-behalf-of id and TraderID "T1" gives
				// "T1".
				if (_virtualOrder == null || (string.IsNullOrEmpty(_virtualOrder.OnBehalfOfTraderID) && string.IsNullOrEmpty(_virtualOrder.TraderID)))
					OnBehalfOfTraderId = user;
				else if (!string.IsNullOrEmpty(_virtualOrder.OnBehalfOfTraderID))
					OnBehalfOfTraderId = _virtualOrder.OnBehalfOfTraderID;
				else
					OnBehalfOfTraderId = _virtualOrder.TraderID;

				if (_multiEdit != null)
				{
					InitMultiEditTraderId();
				}
			}

			// Runs after both branches so that suppressing usernames hides the trader controls
			// whatever they were set to above.
			if (Config.User.SuppressUsernameFromTickets)
			{
				lblStrategyOfUser.Visible = false;
				lblTraderId.Visible = false;
				cmbTraderId.Visible = false;
			}
		}
		/// <summary>
		/// This function have becomen too complex, so it was divided on simpler funcions.
		/// Older logic maintained for a while.
		/// </summary>
		private void AssignTraderIdForLoadedOrder()
		{
			// Scoped timer, disposed when the method returns on any path.
			using var timer = Utils.Stopwatch.StartGuardian("FrmOrder.FillTraderIdsForLoadedOrder()");

			// Only when the order was placed for someone other than its trader: both ids are shown
			// as "A (B)", with A the on-behalf-of id and B the trader, and added as a combo item
			// whose value is A.
			if (!string.IsNullOrEmpty(_virtualOrder.OnBehalfOfTraderID) && _virtualOrder.OnBehalfOfTraderID != _virtualOrder.TraderID)
			{
				string text = _virtualOrder.OnBehalfOfTraderID + " (" + _virtualOrder.TraderID + ")";
				lblTraderId.Text = text;
				var item = new DataItem<string>(_virtualOrder.OnBehalfOfTraderID, text);
				cmbTraderId.Items.Add(item);
				// If that item can't be selected, the order's own trader id is used instead and
				// the method stops.
				if (!DataItem<string>.SetSelectedItem(cmbTraderId, item))
				{
					OnBehalfOfTraderId = _virtualOrder.TraderID;
					return;
				}
			}
			else
			{
				OnBehalfOfTraderId = _virtualOrder.TraderID;
			}
		}
		/// <summary>
		/// This function have becomen too complex, so it was divided on simpler funcions.
		/// Older logic maintained for a while.
		/// </summary>
		private void FillTraderIdsList()
		{
			string user = DefaultTraderId;

			// A new list is built from the shared collection so that adding the default user does
			// not change DataManager.OnBehalfOfUsers.
			var traders = new List<string>(DataManager.OnBehalfOfUsers);
			// The default user is added only if it is missing and not empty, so the list never
			// gains a blank entry.
			if (!traders.Contains(user) && !string.IsNullOrEmpty(user))
				traders.Add(user);

			// Ordinal case-insensitive sort, so "bob" and "Bob" sort together.
			traders.Sort(StringComparer.OrdinalIgnoreCase);
			// The typed text is saved, a grey loading text is painted at once by Refresh while
			// AddRange runs, and then the saved text and black colour are restored.
			string previousText = cmbTraderId.Text;

			cmbTraderId.ForeColor = Color.Gray;
			cmbTraderId.Text = Resources.Loading + "...";
			cmbTraderId.Refresh();
			cmbTraderId.Items.AddRange(traders.ToArray());
			cmbTraderId.Text = previousText;
			cmbTraderId.ForeColor = Color.Black;
		}
		/// <summary>
		/// Returns the default trader Id for this user.
		/// </summary>
		private string DefaultTraderId
		{
			get
			{
				// The blank setting is checked first and returns "", so a null TraderId is only
				// logged when blanking is off, and then null is returned.
				string user = Config.User.TraderId;
				if (Config.User.BlankOnBehalfOfTraderIdOnNewTickets)
					return "";
				if (user == null) Log.Error("Login de usuário inválido (null) em FrmOrder_Load()");
				return user;
			}
		}

		/// <summary>
		/// Check if the Issuer combobox contains a valid text.
		/// </summary>
		private void ValidateIssuer(int issuerIndex, ComboBox cmb, string issuerCode, string issuerFieldDesc)
		{
			// Each issuer index gets its own warning id, so index 1 never clears the warning
			// raised for index 0.
			string warningId = ISSUER_TYPED_NOT_REGISTERED_WARNING + issuerIndex.ToString();
			// Any previous warning is cleared first so it cannot outlive a corrected value.
			ucWarning.RemoveWarning(warningId);
			var permSet = _context.Get<PermissionSet>();
			// With the mandatory permission, an empty issuer code raises a validation error and
			// returns before the success call below.
			if (permSet.Has("Interface.Accounts.Emitter.Mandatory"))
			{
				string issuer = issuerCode;
				if (string.IsNullOrEmpty(issuer))
				{
					_validator.ValidateError(cmb, string.Format(Resources.FieldCannotBeEmptyOn, Resources.Issuer) + " " + string.Format(Resources.RemovePermissionX0ToStopAlert, "Interface.Accounts.Emitter.Mandatory"));
					return;
				}
			}
			// Typed text counts as registered if it equals an issuer code, or if the part before "
			// (" equals an issuer name; e.g. "Foo (F1)" matches by the name "Foo", while "F1"
			// matches by code.
			if (!string.IsNullOrEmpty(cmb.Text))
			{
				bool ok = false;
				string buffer = cmb.Text;
				int index = buffer.IndexOf(" (");
				foreach (var i in DataManager.AllIssuers)
				{
					string name = index != -1 ? buffer.Substring(0, index) : null;
					if (i.Code == cmb.Text || (name != null && i.Name == name))
					{
						ok = true;
						break;
					}
				}
				// An unknown issuer only adds a warning; the field still reaches ValidateSuccess,
				// so the order is not blocked by it.
				if (!ok)
				{
					ucWarning.AddWarning(warningId, Resources.TheIssuerYoutTypedXIsNotRegisteredOnServer, cmb.Text);
				}
				else
				{
					ucWarning.RemoveWarning(warningId);
				}
			}
			// Empty text skips the lookup entirely and is accepted here.
			_validator.ValidateSuccess(cmb);
		}

		private void TestPushPending(VirtualOrder vo)
		{
			TestPushPending(vo.Status);
		}
		private void TestPushPending(VirtualOrderStatus status)
		{
			var me = this; if (me == null) return;
			// The pending-push warning names the current strategy and can be ignored for a group;
			// any other status removes it.
			if (status == VirtualOrderStatus.PendingPush)
				me.UcWarning.AddWarning(PENDING_PUSH, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.PendingPush, Utils.GetStrategyName(me.Strategy));
			else
				me.UcWarning.RemoveWarning(PENDING_PUSH);
		}

		private void ValidateIssuer()
		{
			// Index 0 pairs the first combo with IssuerCode and its label.
			ValidateIssuer(0, cmbIssuer, IssuerCode, lblIssuer.Text);
		}

		private void ValidateIssuer2()
		{
			// Index 1 pairs the second combo with IssuerCode2 and its label.
			ValidateIssuer(1, cmbIssuer2, IssuerCode2, lblIssuer2.Text);
		}
		private void cmbIssuer_DropDown(object sender, EventArgs e)
		{
			try
			{
				// The combo's tooltip is set to a reason by ClearIssuerList; when a tooltip is
				// present, the open is logged with the item count.
				string name = toolTip.GetToolTip(cmbIssuer);
				if (!string.IsNullOrEmpty(name))
					Log.Error("{1} - User opened Issuer Dropdown with {0} item(s).", cmbIssuer.Items.Count, name);
			}
			catch (Exception ex)
			{
				LorraLin.Logging.Log.Exception("Error updating issuer dropdown", ex);
			}
		}

		private void cmbIssuer_TextChanged(object sender, EventArgs e)
		{
			Log.Trace("cmbIssuer_TextChanged() - Text={0}", cmbIssuer.Text);
			// Validation is skipped while _selfUpdate is locked; otherwise each text change
			// revalidates the issuer.
			if (!_selfUpdate.Locked)
				ValidateIssuer();
		}
		private void cmbIssuer2_TextChanged(object sender, EventArgs e)
		{
			Log.Trace("cmbIssuer2_TextChanged() - Text={0}", cmbIssuer2.Text);
			if (!_selfUpdate.Locked)
				ValidateIssuer2();
		}

		private void InitIssuerList()
		{
			bool visible = false;
			var permSet = _context.Get<PermissionSet>();
			// Protocol ranges: below 76 the issuer stays hidden; 76 to 80 shows it without a
			// permission check; 81 and up needs the Enabled permission, or both lists are cleared
			// with the missing-permission message.
			if (ClientManager.RobotClient.ProtocolVersion >= 76)
			{
				if (ClientManager.RobotClient.ProtocolVersion < 81) // RobotWeb telling there are no permissions
				{
					visible = true;
				}
				else
				{
					if (permSet.Has("Interface.Accounts.Emitter.Enabled"))
					{
						visible = true;
					}
					else
					{
						var message = Resources.NoPermission8 + ": " + "Interface.Accounts.Emitter.Enabled";
						this.ClearIssuerList(message, 0);
						this.ClearIssuerList(message, 1);
					}
				}
				// Without FreeEdit both combos become lists, so no free text can be typed; this
				// also makes UpdateIssuerList insert a blank item.
				if (permSet.Has("Interface.Accounts.Emitter.FreeEdit") == false)
				{
					cmbIssuer.DropDownStyle = ComboBoxStyle.DropDownList;
					cmbIssuer2.DropDownStyle = ComboBoxStyle.DropDownList;
				}
			}
			if (visible)
			{
				lblIssuer.Visible = visible;
				cmbIssuer.Visible = visible;
				lblIssuer.Enabled = visible;
				cmbIssuer.Enabled = visible;
			}
			else
			{
				lblIssuer.Visible = visible;
				cmbIssuer.Visible = visible;
				lblIssuer.Enabled = visible;
				cmbIssuer.Enabled = visible;
			}
			// The second issuer applies only to cross strategies; below protocol 85 it is disabled
			// while keeping its current visibility, and its label later gets the not-supported
			// text.
			bool visible2 = visible && IsCrossStrategy;
			if(visible2 && ProtocolVersion < 85)
			{
				// We must show the Field for user understanding.
				cmbIssuer2.Enabled = false;
			}
			else
			{
				lblIssuer2.Visible = visible2;
				cmbIssuer2.Visible = visible2;
				lblIssuer2.Enabled = visible2;
				cmbIssuer2.Enabled = visible2;
			}
			// Called after the enabled states change because the bottom row's visibility depends
			// on them; -1 refreshes both labels.
			UpdateBottomRow();
			UpdateIssuersLabelText(-1);
		}

		private void InitPushExpireDateTime()
		{
			var permSet = _context.Get<PermissionSet>();
			// The push permission shows the label; the date picker also needs protocol 89, and it
			// stays read-only while an existing order is being updated.
			bool pushMandatory = permSet.Has("Robot.Push.PushMandatory");
			bool pushExpireDateTimeSupported = pushMandatory && (ProtocolVersion >= 89);
			lblPushExpireDateTime.Visible = pushMandatory;
			lblPushExpireDateTime.Enabled = pushMandatory;
			dtpPushExpireDateTime.Visible = pushExpireDateTimeSupported;
			dtpPushExpireDateTime.Enabled = (pushExpireDateTimeSupported && EditType != EditTypes.Updating);
			// Anything short of full support greys the label and adds a not-supported suffix.
			if (pushMandatory && pushExpireDateTimeSupported)
			{
				lblPushExpireDateTime.ForeColor = Color.Black;
				lblPushExpireDateTime.Text = Resources.PushExpireDateTimeTitle;
			}
			else
			{
				lblPushExpireDateTime.ForeColor = Color.Gray;
				lblPushExpireDateTime.Text = Resources.PushExpireDateTimeTitle + " - " + Resources.NotSupported;
			}
		}

		internal void UpdateIssuerList(IEnumerable<Issuer> issuers, int clientIndex)
		{
			var cmbIssuer = GetIssuerCmb(clientIndex);
			// The current code is captured before the items are cleared, so the selection can be
			// restored afterwards.
			var currentCode = this.IssuerCode;
			if (clientIndex == 1) currentCode = this.IssuerCode2;


			// Sorting is turned off so that items keep the given order, with the blank entry
			// first.
			cmbIssuer.Sorted = false;
			cmbIssuer.BeginUpdate();
			cmbIssuer.Items.Clear();

			// A list-only combo cannot take empty text, so a blank entry with a null code lets the
			// user pick no issuer.
			if (cmbIssuer.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				var blank = new Issuer();
				blank.Code = null;
				blank.Name = "<" + Resources.BlankRefData + ">";
				cmbIssuer.Items.Add(new DataItem<Issuer>(blank, blank.Name));
			}

			foreach (var issuer in issuers)
			{
				string itemText;
				if (!string.IsNullOrEmpty(issuer.Code))
				{
					// The name and code are both shown only when they differ, ignoring case and
					// with the name trimmed; e.g. "Foo"/"F1" gives "Foo (F1)" and "f1 "/"F1" gives
					// "F1".
					if (String.Compare(issuer.Name.Trim(), issuer.Code, true) != 0)
						itemText = issuer.Name + " (" + issuer.Code + ")";
					else
						itemText = issuer.Code;
				}
				else
				{
					itemText = issuer.Name;
				}
				cmbIssuer.Items.Add(new DataItem<Issuer>(issuer, itemText));
			}
			cmbIssuer.EndUpdate();
			UpdateIssuersLabelText(clientIndex);
			// The item whose code equals the saved code is reselected; if none matches, the saved
			// code is put back as the combo text.
			if (!string.IsNullOrEmpty(currentCode))
			{
				for (int i = 0; i < cmbIssuer.Items.Count; i++)
				{
					var di = cmbIssuer.Items[i] as DataItem<Issuer>;
					if (di != null)
					{
						if (di.Value.Code == currentCode)
						{
							cmbIssuer.SelectedIndex = i;
							return;
						}
					}
				}
				cmbIssuer.Text = currentCode;
			}
		}

		/// <summary>
		/// Clears the Issuer list with an custom message (which is hovered).
		/// </summary>
		/// <param name="reason">Text with the reason why it was cleared.</param>
		internal void ClearIssuerList(string reason, int clientIndex)
		{
			// The reason becomes the only item and the tooltip of both the combo and its label;
			// tooltip errors are logged and do not stop the method.
			var cmbIssuer = GetIssuerCmb(clientIndex);
			var lblIssuer = GetIssuerLbl(clientIndex);
			cmbIssuer.Items.Clear();
			var blank = new Issuer(null, reason);
			cmbIssuer.Items.Add(new DataItem<Issuer>(blank, blank.Name));
			try
			{
				toolTip.SetToolTip(cmbIssuer, reason);
			}
			catch (Exception ex)
			{
				Log.Exception("Error assigning ToolTip after clearing issuer Robot Order Form list.", ex);
			}

			lblIssuer.Enabled = true;
			try
			{
				toolTip.SetToolTip(lblIssuer, string.Format("{0} '{1}': {2}", Resources.Disabled, Resources.Issuer, reason));
			}
			catch (Exception ex)
			{
				Log.Exception("Error assigning Issuer ToolTip to lblStrategy.", ex);
			}
		}

		private void UpdateIssuersLabelText(int clientIndex)
		{
			// Index -1 updates both labels, 0 only the first and 1 only the second.
			bool left = clientIndex == 0 || clientIndex == -1;
			bool right = clientIndex == 1 || clientIndex == -1;

			// Non-cross strategies get plain numbered labels; simple crosses label the sides
			// Sell/Buy; spreads, multilegs and TwapMultilegCross label them Pivot/Opposite.
			if (!this.IsCrossStrategy)
			{
				if (left)
					lblIssuer.Text = Resources.Issuer;
				if (right)
					lblIssuer2.Text = Resources.Issuer + " 2";
			}
			else if (Utils.IsSpreadOrMultileg(this.Strategy) == false && Strategy != UiStrategy.TwapMultilegCross)
			{
				if (left)
					lblIssuer.Text = Resources.Issuer + " (" + Resources.Sell + ")";
				if (right)
					lblIssuer2.Text = Resources.Issuer + " (" + Resources.Buy + ")";
			}
			else
			{
				if (left)
					lblIssuer.Text = Resources.Issuer + " (" + Resources.Pivot + ")";
				if (right)
					lblIssuer2.Text = Resources.Issuer + " (" + Resources.Opposite + ")";
			}
			if (left)
				lblIssuer.AutoSize = true;
			// Below protocol 85 the second label gets a fixed 70-pixel width with text giving the
			// current protocol and the required 85.
			if (right && ProtocolVersion < 85)
			{
				lblIssuer2.AutoSize = false;
				lblIssuer2.Width = 70;
				lblIssuer2.Text += " " + string.Format(Resources.NotSupportedProtocolIsX0ButX1Required, ProtocolVersion, 85);
			}
			else if (right)
				lblIssuer2.AutoSize = true;
		}

		private ComboBox GetIssuerCmb(int clientIndex)
		{
			// An unknown index is logged and falls back to the first combo.
			switch (clientIndex)
			{
				case 0: return cmbIssuer;
				case 1: return cmbIssuer2;
				default:
				Log.Error("Invalid clientIndex: '[0}'", clientIndex);
				return cmbIssuer;
			}
		}
		private Label GetIssuerLbl(int clientIndex)
		{
			// An unknown index is logged and falls back to the first label.
			switch (clientIndex)
			{
				case 0: return lblIssuer;
				case 1: return lblIssuer2;
				default:
				Log.Error("Invalid clientIndex: '[0}'", clientIndex);
				return lblIssuer;
			}
		}

		private void UpdateBottomRow()
		{
			// The issuer and order-id row is shown if any of its parts is in use: an enabled or
			// filled issuer combo, the push label, visible extra info or the robot label. Only
			// real changes are logged.
			bool extraInfoVisible = Utils.IsVisible(txtExtraInfo);
			bool visible = (cmbIssuer.Enabled || cmbIssuer2.Enabled || lblPushExpireDateTime.Enabled || !string.IsNullOrEmpty(cmbIssuer.Text) || !string.IsNullOrEmpty(cmbIssuer2.Text)) || extraInfoVisible || this.lblRobotId.Enabled;
			if (visible != this.tlpIssuerOrderId.Visible)
			{
				Log.Trace("FrmOrder.tlpIssuerOrderId.Visible: {0} -> {1} - cmbIssuer.Enabled={2} txtExtraInfo.Visible={3}.", tlpIssuerOrderId.Visible, visible, cmbIssuer.Enabled, extraInfoVisible);
			}
			this.tlpIssuerOrderId.Visible = visible;
		}

		private void tlp_Resize(object sender, EventArgs e)
		{
			// Two pixels are allowed for cell borders when drawn, and each child is stretched to
			// the panel width minus its own horizontal margins.
			int cellBorder = 0;
			if (tlp.CellBorderStyle != TableLayoutPanelCellBorderStyle.None)
				cellBorder = 2;
			tlpStrategyUserSide.Width = tlp.Width - tlpStrategyUserSide.Margin.Horizontal - cellBorder;
			tlpIssuerOrderId.Width = tlp.Width - tlpIssuerOrderId.Margin.Horizontal - cellBorder;
			svr.Width = tlp.Width - svr.Margin.Horizontal - cellBorder;
			ucWarning.Width = tlp.Width - ucWarning.Margin.Horizontal - cellBorder;
			ucOnlineHelp.Width = tlp.Width - ucOnlineHelp.Margin.Horizontal - cellBorder;
			pnlOrderStatus.Width = tlp.Width - pnlOrderStatus.Margin.Horizontal - cellBorder;
			pnlUserText.Width = tlp.Width - pnlUserText.Margin.Horizontal - cellBorder;
			dtpPushExpireDateTime.Width = 125;
			// When the trader combo reaches past the buy button, the close button drops its text
			// and shrinks to 32 pixels.
			if (rbtBuy.Left < cmbTraderId.Right)
			{
				btnClose.Text = "";
				btnClose.Width = 32;
			}
		}

		private void ucOnlineHelp_Resize(object sender, EventArgs e)
		{
			// Resizes only signal _updateSize, without resizing anything here.
			_updateSize.Signal();
		}

		private void ucWarning_Resize(object sender, EventArgs e)
		{
			_updateSize.Signal();
		}

		private void OnStrategyFormResize(object sender, EventArgs e)
		{
			// Column 0 follows the hosted control's width, and the panel adds the control's right
			// margin; each is assigned only when it differs.
			int w = _activeOrderFormControl.Width;
			if (tlp.ColumnStyles[0].Width != w)
				tlp.ColumnStyles[0].Width = w;
			w += _activeOrderFormControl.Margin.Right;
			if (tlp.Width != w)
			{
				tlp.Width = w;
			}
			if (cmbTraderId.Visible)
			{
				// Overlap is split between the controls: the combo loses half plus 4 pixels and
				// each radio button a quarter. E.g. the combo ends at 210 and buy starts at 200,
				// so rest is 10 and delta is 5: the combo shrinks by 9 and each radio by 2, by
				// integer division.
				if (cmbTraderId.Location.X + cmbTraderId.Size.Width >= rbtBuy.Location.X)
				{
					rbtBuy.AutoSize = false;
					rbtSell.AutoSize = false;
					rbtBuy.AutoEllipsis = true;
					rbtSell.AutoEllipsis = true;
					int rest = cmbTraderId.Location.X + cmbTraderId.Size.Width - rbtBuy.Location.X;
					int delta = rest / 2;
					cmbTraderId.Size = new Size(cmbTraderId.Size.Width - delta - 4, cmbTraderId.Size.Height);
					rbtBuy.Size = new Size(rbtBuy.Size.Width - delta / 2, rbtBuy.Size.Height);
					rbtSell.Size = new Size(rbtSell.Size.Width - delta / 2, rbtSell.Size.Height);
				}
			}
		}

		/// <summary>
		/// Function used to embed a Form to the main panel.
		/// </summary>
		/// <param name="frm">Form used.</param>
		private void EmbedForm(Form frm)
		{
			// Change the attributes of the Form to Embeed it in a panel: No border or Title Bar.
			frm.TopLevel = false;
			frm.FormBorderStyle = FormBorderStyle.None;
			frm.Margin = new Padding(0);

			Control actualControl;
			// A form that wraps a single control is hosted by that control, not by the form
			// itself.
			var singleControlContainer = frm as ISingleControlContainer;
			if (singleControlContainer != null) actualControl = singleControlContainer.SingleControl;
			else actualControl = frm;

			// The resize handler moves from the previous control to the new one so only the active
			// control drives layout, and the previous one is removed from the panel unless it is
			// the same control.
			if (_activeOrderFormControl != null)
				_activeOrderFormControl.Resize -= OnStrategyFormResize;
			actualControl.Resize += OnStrategyFormResize;

			// Removing previous from container
			if (_activeOrderFormControl != actualControl)
				tlp.Controls.Remove(_activeOrderFormControl);

			// Saving the active form
			_activeOrderFormControl = actualControl;
			// The border painter follows whichever control is now hosted.
			_borderPainter.Control = actualControl;

			// The column takes the form's width before the form goes in: Mono's table layout cuts a
			// control down to its cell, and the column starts 0 wide.
			OnStrategyFormResize(null, null);
			// Embeding the form
			tlp.Controls.Add(actualControl, 0, 0);
		}

		private void OnActiveOrderFormResize(object sender, EventArgs e)
		{
			_updateSize.Signal();
		}


		/// <summary>
		/// Backing store for RobotId, written only inside the setter's menu loop.
		/// </summary>
		private string _robotId;
		public string RobotId
		{
			get { return _robotId; }
			set
			{
				try
				{
					// A null or empty value is ignored and keeps the current robot.
					if (string.IsNullOrEmpty(value))
						return;
					var defaultText = Resources.Robot;

					string checkedRobot = "";
					// Only menu items above the first separator are robots; each one's Tag holds
					// its robot name.
					foreach (ToolStripItem _tsi in ctxRobotId.Items)
					{
						if (_tsi is ToolStripSeparator)
						{
							break;
						}
						var tsi = _tsi as ToolStripMenuItem;
						if (tsi == null)
						{
							Log.Error("Can't cast {0} to ToolStripMenuItem: {1}", _tsi.GetType().FullName, _tsi);
							continue;
						}

						string tsiName = (string)_tsi.Tag;
						// Matching is tried only when the label shows something other than the
						// default robot text; otherwise checkedRobot stays "" and the item is
						// unchecked.
						if (!string.IsNullOrEmpty(this.lblRobotId.Text) && this.lblRobotId.Text != defaultText)
							checkedRobot = ProcessMenuItem(tsiName, value);

						bool checkTsi = false;
						// With IncludeRobotId the match must equal the value itself; otherwise any
						// non-empty match checks the item.
						if (Config.User.IncludeRobotId)
						{
							checkTsi = (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(checkedRobot) && checkedRobot == value);
						}
						else
						{
							checkTsi = (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(checkedRobot));
						}
						tsi.Checked = checkTsi;
						_robotId = value;
						// The label is refreshed from a checked item, or from any item while the
						// label is still empty.
						if (checkTsi || string.IsNullOrEmpty(lblRobotId.Text))
							UpdateRobotIdText(tsiName);
					}
				}
				catch (Exception ex)
				{
					// Errors are logged with the rejected value and are not rethrown.
					Log.Error("Error setting RobotId to '{0}'", value);
					Log.Exception(ex.Message, ex);
				}
			}
		}
		private string ProcessMenuItem(string tsiName, string value)
		{
			// Returns value when a robot matches both the menu item and value; in copy-on-resend
			// mode the entering firm must also match and the item is compared only with the full
			// name. Otherwise it returns "".
			var allRobots = DataManager.Robots;
			for (int i = 0; i < allRobots.Count; i++)
			{
				var prop = allRobots[i];
				if (_copyOnResendRobot)
				{
					bool matchesValue = (prop.FullName == value || prop.CustomName == value || prop.RobotId == value);
					if (matchesValue && _robotEnteringFirm == prop.EnteringFirmName && tsiName == prop.FullName)
					{
						return value;
					}
				}
				else if (!_copyOnResendRobot)
				{
					if ((tsiName == prop.FullName || tsiName == prop.CustomName) && (prop.FullName == value || prop.CustomName == value || prop.RobotId == value))
					{
						return value;
					}
				}
			}
			return "";
		}

		public bool RobotIdEnabled
		{
			get
			{
				// True only when the robot label is both enabled and visible.
				return this.lblRobotId.Enabled && Utils.IsVisible(this.lblRobotId);
			}
		}

		public string EnteringFirmName
		{
			get
			{
				return _robotEnteringFirm;
			}
			set
			{
				// Null is ignored; any other value turns on copy-on-resend matching, which nothing
				// in this code turns off again.
				if (value == null)
					return;
				_copyOnResendRobot = true;
				_robotEnteringFirm = value;
			}
		}
		private string CheckEnteringFirmName(string robot)
		{
			// Resolves the id and full name first, then returns the entering firm of a robot
			// matching by full name and id, or by id and resolved full name; "" if none matches.
			string robotId = FindRobotId(robot);
			string robotFullName = FindRobotFullName(robot);
			var allRobots = DataManager.Robots;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if ((allRobots[i].FullName == robot && allRobots[i].RobotId == robotId) || (allRobots[i].RobotId == robotId && allRobots[i].FullName == robotFullName))
				{
					return allRobots[i].EnteringFirmName;
				}
			}
			return "";
		}
		private void SetDefaultOrLastRobotId()
		{
			// The default robot is used unless auto-assign is checked; the remembered one is tried
			// otherwise. Having both set is logged as an error.
			string defaultRobotId = Config.User.DefaultRobotId;
			string rememberLastRobotId = Config.User.RememberLastRobotId;
			string enteringFirmName = Config.User.EnteringFirmName;
			string selectedRobot = "";
			if (!string.IsNullOrEmpty(defaultRobotId) && !string.IsNullOrEmpty(rememberLastRobotId))
				Log.Error("Both 'DefaultRobotId' and 'RememberLastRobotId' are set at the same time");
			if (!string.IsNullOrEmpty(defaultRobotId) && !tsiAutoAssignRobot.Checked)
			{
				tsiRobotIdDefault.Checked = true;
				tsiRememberLastRobotId.Checked = false;
				string robotFirmName = CheckEnteringFirmName(defaultRobotId);
				// A known firm for the robot that differs from the configured firm replaces it.
				bool robotFirmDiffers = !string.IsNullOrEmpty(robotFirmName) && enteringFirmName != robotFirmName;
				if (robotFirmDiffers == true)
					enteringFirmName = robotFirmName;
				// With no firm, the configured value is used directly, as the full text or the
				// custom name depending on IncludeRobotId.
				if (string.IsNullOrEmpty(enteringFirmName))
				{
					if (Config.User.IncludeRobotId)
						RobotId = defaultRobotId;
					else
						RobotId = RemoveRobotIdOnLabel(defaultRobotId);
					MarkConfiguredRobotIdItem(defaultRobotId);
					return;
				}
				_robotEnteringFirm = enteringFirmName;
				// With a firm, only a robot matching by id or full name in that firm is taken; if
				// none exists, this branch sets nothing.
				selectedRobot = FindRobotNameUsingEnteringFirmName(defaultRobotId, enteringFirmName);
				if (!string.IsNullOrEmpty(selectedRobot))
				{
					if (Config.User.IncludeRobotId)
						RobotId = selectedRobot;
					else
						RobotId = RemoveRobotIdOnLabel(selectedRobot);
					MarkConfiguredRobotIdItem(selectedRobot);
					return;
				}
			}
			else if (!string.IsNullOrEmpty(rememberLastRobotId))
			{
				tsiRememberLastRobotId.Checked = true;
				tsiRobotIdDefault.Checked = false;
				string robotFirmName = CheckEnteringFirmName(rememberLastRobotId);
				bool robotFirmDiffers = !string.IsNullOrEmpty(robotFirmName) && enteringFirmName != robotFirmName;
				if (robotFirmDiffers == true)
					enteringFirmName = robotFirmName;
				if (string.IsNullOrEmpty(enteringFirmName))
				{
					if (Config.User.IncludeRobotId)
						RobotId = rememberLastRobotId;
					else
						RobotId = RemoveRobotIdOnLabel(rememberLastRobotId);
					MarkConfiguredRobotIdItem(rememberLastRobotId);
					return;
				}
				_robotEnteringFirm = enteringFirmName;
				string id = FindRobotId(rememberLastRobotId);
				// FindRobotId returns something else only when the remembered value was a name,
				// which is then used as it is; an id is resolved through the firm.
				if (rememberLastRobotId != id)
				{
					selectedRobot = rememberLastRobotId;
				}
				else
				{
					selectedRobot = FindRobotNameUsingEnteringFirmName(rememberLastRobotId, enteringFirmName);
				}

				if (!string.IsNullOrEmpty(selectedRobot))
				{
					if (Config.User.IncludeRobotId)
						RobotId = selectedRobot;
					else
						RobotId = RemoveRobotIdOnLabel(selectedRobot);
					MarkConfiguredRobotIdItem(selectedRobot);
					return;
				}

				// With no robot found, the default robot text is assigned and shown.
				RobotId = Resources.Robot;
				lblRobotId.Text = RobotId;
			}
		}

		private string FindRobotId(string robot)
		{
			// Null gives ""; a robot matched by id, custom name or full name gives its id; an
			// unknown value is returned unchanged, e.g. "R7" gives "R7".
			if (robot == null)
				return "";
			var allRobots = DataManager.Robots;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].RobotId == robot || allRobots[i].CustomName == robot || allRobots[i].FullName == robot)
				{
					return allRobots[i].RobotId;
				}
			}
			return robot;
		}
		private string FindRobotFullName(string robot)
		{
			// Matches by id or custom name only and returns "" when none is found.
			var allRobots = DataManager.Robots;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].RobotId == robot || allRobots[i].CustomName == robot)
				{
					return allRobots[i].FullName;
				}
			}
			return "";
		}
		private string FindRobotNameUsingEnteringFirmName(string robotId, string enteringFirmName)
		{
			// The first robot whose id or full name matches and whose firm is equal wins; ""
			// otherwise.
			var allRobots = DataManager.Robots;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].RobotId == robotId || allRobots[i].FullName == robotId)
				{
					if (allRobots[i].EnteringFirmName == enteringFirmName)
						return allRobots[i].FullName;
				}
			}
			return "";
		}
		private void MarkConfiguredRobotIdItem(string robotFullName)
		{
			// The robot is found by any of its names; if none matches, no menu item changes.
			var allRobots = DataManager.Robots;
			RobotProperties prop = null;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].RobotId == robotFullName || allRobots[i].FullName == robotFullName || allRobots[i].CustomName == robotFullName)
				{
					prop = allRobots[i];
					break;
				}
			}
			if (prop == null)
				return;
			// Has found

			foreach (ToolStripItem _tsi in ctxRobotId.Items)
			{
				// Stops at the robot separator item; each item above it is checked only if its Tag
				// is the robot's full name, and all others are unchecked.
				if (_tsi == tsiRobotIdSep)
					break;
				var tsi = _tsi as ToolStripMenuItem;
				if (tsi == null)
				{
					Log.Error("Can't cast {0} to ToolStripMenuItem: {1}", _tsi.GetType().FullName, _tsi);
					continue;
				}
				string defaultText = Resources.Robot;

				string tsiName = (string)_tsi.Tag;
				string checkedRobot = "";
				if (!string.IsNullOrEmpty(robotFullName) && robotFullName != defaultText)
				{
					if (tsiName == prop.FullName)
						checkedRobot = robotFullName;
				}
				tsi.Checked = (!string.IsNullOrEmpty(robotFullName) && checkedRobot == robotFullName);
				if (tsi.Checked)
					UpdateRobotLbl(checkedRobot);
			}
		}
		private void UpdateRobotIdText(string tsiName)
		{
			// Only a robot matching RobotId by id or custom name, whose full name equals the menu
			// item name, updates the label.
			var allRobots = DataManager.Robots;
			if (RobotId == null)
				return;
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].RobotId == RobotId || allRobots[i].CustomName == RobotId)
				{
					if (tsiName == allRobots[i].FullName)
					{
						UpdateRobotLbl(allRobots[i].FullName);
						Log.Info("UpdateRobotIdText.lblRobotId.Text setted on ImportVirtualOrder: {0}", lblRobotId.Text);
						return;
					}
				}
			}
		}

		private string RemoveRobotIdOnLabel(string robotName)
		{
			// Returns the custom name of the first robot matching by any name; "" for null or
			// unknown input.
			var allRobots = DataManager.Robots;
			if (robotName == null)
				return "";
			for (int i = 0; i < allRobots.Count; i++)
			{
				if (allRobots[i].FullName == robotName || allRobots[i].RobotId == robotName || allRobots[i].CustomName == robotName)
					return allRobots[i].CustomName;
			}
			return string.Empty;
		}
		private void UpdateRobotLbl(string robotName)
		{
			if (string.IsNullOrEmpty(robotName))
				return;
			// With IncludeRobotId the given text is shown as is; otherwise the full name is kept
			// in Tag and the custom name is displayed.
			if (Config.User.IncludeRobotId)
			{
				lblRobotId.Text = robotName;
			}
			else
			{
				lblRobotId.Tag = robotName;
				lblRobotId.Text = RemoveRobotIdOnLabel(robotName);
			}
		}
	}
}
