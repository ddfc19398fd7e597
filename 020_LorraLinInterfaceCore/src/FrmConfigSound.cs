/*
 * Edits the sound and notification settings for each application event. A tree lists the events,
 * and each leaf node's Tag holds a string key. Selecting a node stores that key in _currentTag and
 * loads its SoundSetting from Config.User into the controls while _selfUpdate is locked, so the
 * change handlers stay quiet. Any later user change runs SaveSettings, which rebuilds a whole
 * SoundSetting from the controls and stores it under _currentTag. Some events accept per-strategy
 * overrides, which appear as child nodes tagged "<tag>/Strategies/<strategy>". They are added from
 * a strategy context menu and removed after a confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using Resources = LorraLin.Interface.Core.Properties.Resources;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	public class FrmConfigSound : Form
	{
		private SoundPlayer _soundPlayer = new SoundPlayer();
		/// <summary>
		/// While its lock is held, every control change handler except chkBIPopUp's returns early,
		/// so values loaded into the controls are not saved back.
		/// </summary>
		private BoolLock _selfUpdate = new BoolLock();
		/// <summary>
		/// Set by treeView_AfterSelect: false means btnStrategySettings opens the add menu, true
		/// means it removes the selected per-strategy override.
		/// </summary>
		private bool _removePerStrategyCustomization;
        private List<UiStrategy> _enabledStrategies = new List<UiStrategy>();
		/// <summary>
		/// Key of the selected tree node; every load, save, test and customization uses it, and it
		/// is null when a group node without a tag is selected.
		/// </summary>
		private string _currentTag;

		private DictionaryRegistry _context;

		#region CTOR, DTOR & DLGINIT

		public FrmConfigSound()
		{
			// The checkbox text is set after InitializeComponent, so it replaces the text applied
			// from the form resources.
			InitializeComponent();
            chkBIPopUp.Text = Resources.PopupBiTicket;

		}

		#endregion

		#region Button Event Handlers

		private void btnStrategySettings_Click(object sender, EventArgs e)
		{
			// The mode was fixed by the most recent tree selection; see treeView_AfterSelect.
			if (!_removePerStrategyCustomization)
			{
				AddPerStrategyCustomization();
			}
			else
			{
				RemovePerStrategyCustomization(_currentTag);
			}
		}

		#endregion

		#region Strategy Configuration

		/// <summary>
		/// Builds a context menu of enabled strategies grouped into up to three submenus, with a
		/// check on each strategy that already has an override for _currentTag. The initial list
		/// capacities are only hints: with 12 strategies they are 6, 4 and 3, and the lists grow as
		/// needed.
		/// </summary>
		private void AddPerStrategyCustomization()
		{
            IList<UiStrategy> enabledStrategies = EnabledStrategies.Strategies;
			List<ToolStripMenuItem> directionalStrategyItems = new List<ToolStripMenuItem>(
				enabledStrategies.Count / 2);
			List<ToolStripMenuItem> spreadStrategyItems = new List<ToolStripMenuItem>(
				enabledStrategies.Count / 3);
			List<ToolStripMenuItem> otherStrategyItems = new List<ToolStripMenuItem>(
				enabledStrategies.Count / 4);

			foreach (UiStrategy strategy in enabledStrategies)
			{
				// Grayed strategies are left out of the menu entirely.
				if (Config.Application.GrayedStrategies.Contains(strategy))
				{
					continue;
				}

				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Text = Utils.GetStrategyName(strategy);
				item.Tag = strategy;
				// A non-null setting means an override exists, so clicking this item removes it
				// rather than adding one (see OnStrategyItemClicked).
				item.Checked = Config.User.GetSoundSettingsFor(_currentTag, strategy) != null;
				item.Click += OnStrategyItemClicked;

				// Each strategy goes into the first matching group: directional, then spread or
				// multileg, then the rest.
				if (Utils.IsDirectional(strategy))
				{
					directionalStrategyItems.Add(item);
				}
				else if (Utils.IsSpreadOrMultileg(strategy))
				{
					spreadStrategyItems.Add(item);
				}
				else
				{
					otherStrategyItems.Add(item);
				}
			}

			// Items are sorted by display text within each group only; the group order stays
			// fixed.
			directionalStrategyItems.Sort(Utils.CompareToolStripMenuItemByText);
			spreadStrategyItems.Sort(Utils.CompareToolStripMenuItemByText);
			otherStrategyItems.Sort(Utils.CompareToolStripMenuItemByText);

			ContextMenuStrip cms = new ContextMenuStrip();
			// An empty group produces no submenu, so if every strategy is grayed the menu has no
			// items.
			if (directionalStrategyItems.Count != 0)
			{
				ToolStripMenuItem directional = new ToolStripMenuItem(Resources.DirectionalOrders);
				foreach (ToolStripMenuItem item in directionalStrategyItems)
				{
					directional.DropDownItems.Add(item);
				}
				cms.Items.Add(directional);
			}

			if (spreadStrategyItems.Count != 0)
			{
				ToolStripMenuItem spread = new ToolStripMenuItem(Resources.Spread);
				foreach (ToolStripMenuItem item in spreadStrategyItems)
				{
					spread.DropDownItems.Add(item);
				}
				cms.Items.Add(spread);
			}

			if (otherStrategyItems.Count != 0)
			{
				ToolStripMenuItem other = new ToolStripMenuItem(Resources.DirectionalOrders);
				foreach (ToolStripMenuItem item in otherStrategyItems)
				{
					other.DropDownItems.Add(item);
				}
				cms.Items.Add(other);
			}

			// Anchored at the button's right edge and opening upward and to the right.
			cms.Show(
				btnStrategySettings,
				new Point(btnStrategySettings.Width, 0),
				ToolStripDropDownDirection.AboveRight);
		}

		/// <summary>
		/// Asks for confirmation using the node's text, or an empty string if no node carries the
		/// tag. Any answer other than Yes leaves everything unchanged.
		/// </summary>
		private void RemovePerStrategyCustomization(string currentTag)
		{
			TreeNode node = GetNode(currentTag);

			DialogResult dr = FrmMain.Instance.ShowMsgBox_UI(
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				Resources.RemoveItemX0,
				node != null ? node.Text : "");
			if (dr != DialogResult.Yes)
			{
				return;
			}

			// A failed removal is only logged; the tree refresh below still runs.
			if (!Config.User.RemoveSoundSettingsFor(currentTag))
			{
				Log.Error("Error removing per strategy sound tag: {0}.", _currentTag);
			}

			// A node that is missing or has no parent is left as it is, so only child override
			// nodes trigger the refresh.
			if (node != null && node.Parent != null)
			{
				TreeNode parentNode = node.Parent;
				// Rebuilding the parent's children drops the removed override node from the tree.
				UpdateCustomizedTreeNode(parentNode);
				treeView.SelectedNode = parentNode;

				TreeViewEventArgs args = new TreeViewEventArgs(parentNode);
				// Calling the handler directly reloads the panel even when the parent was already
				// selected, because in that case assigning SelectedNode raises no AfterSelect.
				treeView_AfterSelect(null, args);
			}
		}

		/// <summary>
		/// Toggles one strategy's override for the selected event. An existing override is removed
		/// through its derived tag. Otherwise a new override is created from the event's current
		/// setting, the event's child nodes are rebuilt, and the new child is selected, which loads
		/// it into the panel.
		/// </summary>
		private void OnStrategyItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			UiStrategy strategy = (UiStrategy)item.Tag;
			SoundSetting setting = Config.User.GetSoundSettingsFor(_currentTag, strategy);
			// Event is already customized, remove the customizations.
			if (setting != null)
			{
				// For example, base tag "Order/Buy/Executed" gives
				// "Order/Buy/Executed/Strategies/" followed by the strategy's ToString().
				string tag = BuidSoundTag(_currentTag, strategy);
				RemovePerStrategyCustomization(tag);
				return;
			}

			// The base event's current setting is the starting value for the new override, and the
			// call returns the new override's tag.
			setting = Config.User.GetSoundSettingsFor(_currentTag);
			string newTag = Config.User.SetSoundSettingsFor(_currentTag, setting, strategy);

			// Update base event node's children.
			TreeNode node = GetNode(_currentTag);
			if (node != null)
			{
				UpdateCustomizedTreeNode(node, _currentTag);
			}

			// Set the new node as current node.
			node = GetNode(newTag);
			if (node != null)
			{
				// Selecting the new node raises AfterSelect, which points _currentTag at the
				// override.
				treeView.SelectedNode = node;
			}
		}

		/// <summary>
		/// Replaces the node's children with one node for each strategy that has an override under
		/// soundTag. The clear runs first, so a null list from Config leaves the node with no
		/// children.
		/// </summary>
		private void UpdateCustomizedTreeNode(TreeNode parentNode, string soundTag)
		{
			parentNode.Nodes.Clear();

			List<UiStrategy> strategies = Config.User.GetSrategiesForSoundSettings(soundTag);
			if (strategies == null)
			{
				return;
			}

			TreeNode[] items = new TreeNode[strategies.Count];
			for (int i = 0; i < strategies.Count; i++)
			{
				UiStrategy strategy = strategies[i];

				TreeNode node = new TreeNode();
				node.Text = Utils.GetStrategyName(strategy);
				node.Tag = BuidSoundTag(soundTag, strategy);

				items[i] = node;
			}

			// Sorted by Text, ignoring case.
			Array.Sort(items, CompareToolStripMenuItemByText);
			parentNode.Nodes.AddRange(items);
		}

		private void UpdateCustomizedTreeNode(TreeNode parentNode)
		{
			// The cast throws if the node's Tag holds a non-string object; a null Tag passes
			// through as null.
			string tag = (string)parentNode.Tag;
			UpdateCustomizedTreeNode(parentNode, tag);
		}

		private string BuidSoundTag(string soundTag, UiStrategy strategy)
		{
			return soundTag + "/Strategies/" + strategy.ToString();
		}

        private TreeNode BuildNode(string text, string tag)
        {
            TreeNode node = new TreeNode();
            node.Text = text;
            node.Tag = tag;
            return node;
        }

		/// <summary>
		/// Depth-first, pre-order search across every root node; returns the first node whose Tag
		/// equals the key, or null.
		/// </summary>
		private TreeNode GetNode(string tag)
		{
			foreach (TreeNode node in treeView.Nodes)
			{
				TreeNode n = GetNode(node, tag);
				if (n != null)
				{
					return n;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks the node itself first, then each child subtree in order.
		/// </summary>
		private TreeNode GetNode(TreeNode node, string tag)
		{
			string otherTag = node.Tag as string;
			if (otherTag != null && otherTag == tag)
			{
				return node;
			}

			foreach (TreeNode child in node.Nodes)
			{
				TreeNode n = GetNode(child, tag);
				if (n != null)
				{
					return n;
				}
			}

			return null;
		}

		#endregion




		#region Event Config related handlers

		/// <summary>
		/// Loads the selected event into the panel. A node without a tag is a group node: the panel
		/// is disabled and the strategy button hidden. Otherwise the panel is filled from the
		/// stored setting, the strategy button is set to one of its three states, the
		/// application-level allow lists are applied, and the custom checkboxes are rebuilt.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			string tag = (string)e.Node.Tag;
			_currentTag = tag;

			if (tag == null)
			{
				pnlSettings.Enabled = false;
				btnStrategySettings.Visible = false;
				return;
			}

			// The BI pop-up option is shown only for these three BI event keys.
			bool showBiEventChk = tag == "BI/PendingCancelOrderReceived"
				|| tag == "BI/PendingNewOrderReceived"
				|| tag == "BI/PendingReplaceOrderReceived";
			if (showBiEventChk)
			{
				chkBIPopUp.Visible = true;
				// This assignment happens outside the lock, and chkBIPopUp's handler has no guard,
				// so it writes the same value back to Config.User.
				chkBIPopUp.Checked = Config.User.ShowBiPopUp;
			}
			else
			{
				chkBIPopUp.Visible = false;
			}

			SoundSetting setting;

			using (_selfUpdate.CreateLock())
			{
				pnlSettings.Enabled = true;

				// Load Settings
				setting = Config.User.GetSoundSettingsFor(tag);
				chkEnabled.Checked = setting.SoundEnabled;
				chkShowMiniLog.Checked = setting.ShowMiniLog;
				chkShowMessageBox.Checked = setting.ShowMessageBox;

				// Cleared first so that an event with no stored path does not keep showing the
				// previous event's path.
				cmbPath.Text = null;
				if (!string.IsNullOrEmpty(setting.SoundPath))
				{
					Utils.SelectSoundPath(cmbPath, setting.SoundPath);
				}
			}

			btnStrategySettings.SuspendLayout();
			// Base events that support overrides get an "add" button; override nodes get a
			// "remove" button; all other events hide the button.
			if (EventManager.SupportsPerStrategyCustomization(tag))
			{
				btnStrategySettings.Visible = true;
				btnStrategySettings.Text = Resources.CuztomizePerStrategy;
				btnStrategySettings.Image = Resources.arrow_right;
				btnStrategySettings.TextImageRelation = TextImageRelation.TextBeforeImage;
				_removePerStrategyCustomization = false;
			}
			else if (EventManager.IsPerStrategyCustomization(tag))
			{
				btnStrategySettings.Visible = true;
				btnStrategySettings.Text = Resources.RemovePerStrategyEvent;
				btnStrategySettings.Image = Resources.reciclebin;
				btnStrategySettings.TextImageRelation = TextImageRelation.ImageBeforeText;
				_removePerStrategyCustomization = true;
			}
			else
			{
				btnStrategySettings.Visible = false;
			}
			btnStrategySettings.ResumeLayout();

			// An empty allow list permits the message box for every event. When a list exists and
			// omits this tag, the box is disabled and unchecked under the lock, so the false value
			// is stored only by the next SaveSettings.
			if (Config.Application.EventMessageBoxEnabledFor.Count != 0
				&& !Config.Application.EventMessageBoxEnabledFor.Contains(tag))
			{
				chkShowMessageBox.Enabled = false;
				using (_selfUpdate.CreateLock())
				{
					chkShowMessageBox.Checked = false;
				}
			}
			else
			{
				chkShowMessageBox.Enabled = true;
			}

			// Same rule as above, applied to the mini-log option.
			if (Config.Application.EventMiniLogEnabledFor.Count != 0
				&& !Config.Application.EventMiniLogEnabledFor.Contains(tag))
			{
				chkShowMiniLog.Enabled = false;
				using (_selfUpdate.CreateLock())
				{
					chkShowMiniLog.Checked = false;
				}
			}
			else
			{
				chkShowMiniLog.Enabled = true;
			}

			// Removes the custom checkboxes left from the previous event. The loop runs backward
			// so RemoveAt does not shift controls not yet visited, and the two designer checkboxes
			// are kept.
			for (int i = tlpCustomBools.Controls.Count - 1; i >= 0; i--)
			{
				Control ctrl = tlpCustomBools.Controls[i];
				if (ctrl != chkShowMessageBox && ctrl != chkShowMiniLog)
				{
					tlpCustomBools.Controls.RemoveAt(i);
				}
			}

			int index = 0;
			if (setting.CustomBools != null)
			{
				foreach (KeyValuePair<string, bool> bt in setting.CustomBools)
				{
					string title = EventManager.GetCustomFieldTitle(_currentTag, bt.Key);

					// The key in Tag is how SaveSettings recognizes custom flags. Checked is set
					// before the handler is attached, so this load does not trigger a save.
					CheckBox chk = new CheckBox();
					chk.Tag = bt.Key;
					chk.Text = title;
					chk.Checked = bt.Value;
					chk.AutoSize = true;
					chk.Margin = chkShowMiniLog.Margin;
					chk.CheckedChanged += chk_CheckedChanged;

					tlpCustomBools.Controls.Add(chk, 0, index);
					index++;
				}
			}
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			// The path is converted from the combo's display form before it is played for the
			// current event.
			string path = Utils.RetrieveOriginalSoundPath(cmbPath);

			Log.Info("Sound test: {0}", path);
			EventManager.PlaySound(path, _currentTag);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// A null return means the dialog was cancelled, and nothing is changed.
			string path = Utils.ShowSoundConfigSelectDialog(this);
			if (path == null)
			{
				return;
			}

			if (cmbPath.Items.Contains(path))
			{
				cmbPath.Text = path;
			}
			else
			{
				// Select the recently added item
				cmbPath.Items.Add(path);
				// A new path is appended and selected as the last item.
				cmbPath.SelectedIndex = cmbPath.Items.Count - 1;
			}

			// Saved explicitly, so the path is stored even when setting Text selects no new index.
			SaveSettings();
		}

		private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			// Same guard pattern as the other checkbox handlers: loads done under the lock are not
			// written back.
			if (_selfUpdate.Locked)
			{
				return;
			}

			SaveSettings();
		}

		private void cmbPath_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked)
			{
				return;
			}

			SaveSettings();
		}

		/// <summary>
		/// Replaces the whole setting for _currentTag with the control state. Only controls with a
		/// string Tag count as custom flags; the designer checkboxes have none. CustomBools stays
		/// null when no custom checkbox exists.
		/// </summary>
		private void SaveSettings()
		{
			SoundSetting ss = new SoundSetting();
			ss.SoundPath = cmbPath.Text;
			ss.SoundEnabled = chkEnabled.Checked;
			ss.ShowMiniLog = chkShowMiniLog.Checked;
			ss.ShowMessageBox = chkShowMessageBox.Checked;
			foreach (Control ctrl in tlpCustomBools.Controls)
			{
				string tag = ctrl.Tag as string;
				if (tag != null)
				{
					if (ss.CustomBools == null)
					{
						ss.CustomBools = new Dictionary<string, bool>();
					}
					CheckBox chk = ctrl as CheckBox;
					if (chk != null)
					{
						ss.CustomBools[tag] = chk.Checked;
					}
				}
			}

			Config.User.SetSoundSettingsFor(_currentTag, ss);
		}

		private void cmbSoundEngine_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Config is written and the player reloaded only when the engine actually changes.
			// This way the selection made during Load does not reload the player.
			string engine = ((DataItem<string>)cmbSoundEngine.SelectedItem).Value;
			if (Config.User.SoundEngine != engine)
			{
				Config.User.SoundEngine = engine;
				EventManager.ReloadPlayer();
			}
		}

		private void chkShowMiniLog_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked)
			{
				return;
			}
			SaveSettings();
		}

		private void chk_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked)
			{
				return;
			}
			SaveSettings();
		}

		private void chkShowMessageBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked)
			{
				return;
			}
			SaveSettings();
		}

		#endregion

		#region Form Event Handlers

		private void FrmConfigSound_Load(object sender, EventArgs e)
		{
			// Fills the path list before the tree is built, so selecting the first node can match
			// stored paths against the list.
			Utils.FillCmbWithDefaultSoundFiles(cmbPath);

			cmbSoundEngine.Items.Add(
				new DataItem<string>("native", Resources.WindowsNativeEngine));
			// The "wmp" engine is offered only when the application config enables it; "native" is
			// always listed.
			if (Config.Application.EnableMediaPlayerSoundEngine)
			{
				cmbSoundEngine.Items.Add(
					new DataItem<string>("wmp", Resources.WmpEngine));
			}
			DataItem<string>.SetSelectedItem(cmbSoundEngine, Config.User.SoundEngine);

			InitTreeView();
		}

		/// <summary>
		/// Initializes the events configuration TreeView.
		/// </summary>
		private void InitTreeView()
		{
			try
			{
				#region INIT NODES

				#region INIT TREEVIEW
				// The group nodes come from the designer resources and are looked up by key. A
				// missing key yields null, and the NullReferenceException ends up in the catch
				// block below.
				TreeNode nodRoot = treeView.Nodes["nodRoot"];

				// EVENTS
				TreeNode nodOrders = nodRoot.Nodes["nodOrders"];
				TreeNode nodRobOrders = nodOrders.Nodes["nodRobotOrders"];
				TreeNode nodRobSentOrders = nodOrders.Nodes["nodRobotSentOrders"];
				TreeNode nodRobOrdersOtherUsers = nodOrders.Nodes["nodRobotOrdersOtherUsers"];
				TreeNode nodRobSentOrdersOtherUsers = nodOrders.Nodes["nodRobotSentOrdersOtherUsers"];
				TreeNode nodPush = nodOrders.Nodes["nodPush"];
				TreeNode nodPushConfirmed = nodPush.Nodes["nodPushResponse"];
				TreeNode nodBi = nodOrders.Nodes["nodBi"];

				TreeNode nodExchOrders = nodOrders.Nodes["nodExchangeOrders"];
				TreeNode nodExchOrdersThisUser = nodExchOrders.Nodes["nodExchangeOrdersThisUser"];
				TreeNode nodExchOrdersOtherUsers = nodExchOrders.Nodes["nodExchangeOrdersOtherUsers"];
				TreeNode nodSystemStatus = nodRoot.Nodes["nodSystemStatus"];

				// The only designer node given a key; the other group nodes stay untagged, so
				// selecting them disables the panel.
				nodPushConfirmed.Tag = "PushOrder/PendingConfirmed";
				#endregion

				nodOrders.ExpandAll();
				nodRobOrders.ExpandAll();

				nodRobOrdersOtherUsers.Collapse();
				nodRobSentOrdersOtherUsers.Collapse();
				nodExchOrders.Collapse();

				nodRoot.Text = Resources.SoundsAndEvents;
				nodOrders.Text = Resources.Orders;
				nodRobOrders.Text = Resources.RobotOrders + " (" + Resources.ThisUser + ")";
				nodRobOrdersOtherUsers.Text = Resources.RobotOrders + " (" + Resources.OtherUsers + ")";
				nodRobSentOrders.Text = Resources.RobotSentOrders + " (" + Resources.ThisUser + ")";
				nodRobSentOrdersOtherUsers.Text = Resources.RobotSentOrders + " (" + Resources.OtherUsers + ")";
				nodBi.Text = Resources.BiOrders;
				nodSystemStatus.Text = Resources.SystemsAndServersStatus;
				nodExchOrders.Text = Resources.ExchangeOrders;

				#region This user
				// Each leaf's tag is the key used to read and write its setting. The OtherUsers
				// branch repeats these keys with "/OtherUsers" inserted.
				nodRobOrders.Nodes.Add(BuildNode(Resources.MissingLeg, "Order/Spread/LegNotClosed"));

				nodRobOrders.Nodes.Add(BuildNode(Resources.RobotOrderCompleted, "Order/Status/Completed"));
				nodRobOrders.Nodes.Add(BuildNode(Resources.RobotOrderFinished, "Order/Status/Finished"));
				nodRobOrders.Nodes.Add(BuildNode(Resources.RobotOrderError, "Order/Status/Error"));
				nodRobOrders.Nodes.Add(BuildNode(Resources.RobotOrderOutOfPxLim, "Order/OutOfLimPrice"));
				nodRobOrders.Nodes.Add(BuildNode(Resources.RobotOrderOverrunError, "Order/Overrun"));
				nodRobOrders.Nodes.Add(BuildNode(Resources.MaxReplacementTitle, "Order/MaxReplacement"));
				#endregion

				#region Other users
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.MissingLeg, "Order/OtherUsers/Spread/LegNotClosed"));

				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.RobotOrderCompleted, "Order/OtherUsers/Status/Completed"));
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.RobotOrderFinished, "Order/OtherUsers/Status/Finished"));
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.RobotOrderError, "Order/OtherUsers/Status/Error"));
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.RobotOrderOutOfPxLim, "Order/OtherUsers/OutOfLimPrice"));
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.RobotOrderOverrunError, "Order/OtherUsers/Overrun"));
				nodRobOrdersOtherUsers.Nodes.Add(BuildNode(Resources.MaxReplacementTitle, "Order/OtherUsers/MaxReplacement"));
				#endregion

				#region This User
				TreeNode nodExecuted = BuildNode(Resources.SentOrderExecuted, "Order/Any/Executed");
				TreeNode nodBuyExecuted = BuildNode(Resources.SentOrderExecutedBuy, "Order/Buy/Executed");
				TreeNode nodSellExecuted = BuildNode(Resources.SentOrderExecutedSell, "Order/Sell/Executed");

				nodRobSentOrders.Nodes.Add(nodExecuted);
				nodRobSentOrders.Nodes.Add(nodBuyExecuted);
				nodRobSentOrders.Nodes.Add(nodSellExecuted);
				nodRobSentOrders.Nodes.Add(BuildNode(Resources.SentOrderRejected, "Order/Rejected"));
				nodRobSentOrders.Nodes.Add(BuildNode(Resources.SentOrderCreateTimeout, "Order/Status/CreateTimeOut"));

				// Loads any saved per-strategy overrides as children of the executed-order nodes.
				UpdateCustomizedTreeNode(nodExecuted);
				UpdateCustomizedTreeNode(nodBuyExecuted);
				UpdateCustomizedTreeNode(nodSellExecuted);
				#endregion

				#region Other Users
				TreeNode nodOtherUsersExecuted = BuildNode(Resources.SentOrderExecuted, "Order/OtherUsers/Any/Executed");
				TreeNode nodOtherUsersBuyExecuted = BuildNode(Resources.SentOrderExecutedBuy, "Order/OtherUsers/Buy/Executed");
				TreeNode nodOtherUsersSellExecuted = BuildNode(Resources.SentOrderExecutedSell, "Order/OtherUsers/Sell/Executed");

				nodRobSentOrdersOtherUsers.Nodes.Add(nodOtherUsersExecuted);
				nodRobSentOrdersOtherUsers.Nodes.Add(nodOtherUsersBuyExecuted);
				nodRobSentOrdersOtherUsers.Nodes.Add(nodOtherUsersSellExecuted);
				nodRobSentOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderRejected, "Order/OtherUsers/Rejected"));
				nodRobSentOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderCreateTimeout, "Order/OtherUsers/Status/CreateTimeOut"));

				UpdateCustomizedTreeNode(nodOtherUsersExecuted);
				UpdateCustomizedTreeNode(nodOtherUsersBuyExecuted);
				UpdateCustomizedTreeNode(nodOtherUsersSellExecuted);
				#endregion

				#region Exchange Orders
				nodExchOrdersThisUser.Text = Resources.ThisUser;
				nodExchOrdersOtherUsers.Text = Resources.OtherUsers;

				nodExchOrdersThisUser.Nodes.Add(BuildNode(Resources.SentOrderExecuted, "ExchangeOrder/Any/Executed"));
				nodExchOrdersThisUser.Nodes.Add(BuildNode(Resources.SentOrderExecutedBuy, "ExchangeOrder/Buy/Executed"));
				nodExchOrdersThisUser.Nodes.Add(BuildNode(Resources.SentOrderExecutedSell, "ExchangeOrder/Sell/Executed"));
				nodExchOrdersThisUser.Nodes.Add(BuildNode(Resources.SentOrderRejected, "ExchangeOrder/Rejected"));

				nodExchOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderExecuted, "ExchangeOrder/OtherUsers/Any/Executed"));
				nodExchOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderExecutedBuy, "ExchangeOrder/OtherUsers/Buy/Executed"));
				nodExchOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderExecutedSell, "ExchangeOrder/OtherUsers/Sell/Executed"));
				nodExchOrdersOtherUsers.Nodes.Add(BuildNode(Resources.SentOrderRejected, "ExchangeOrder/OtherUsers/Rejected"));
				#endregion

				#region Bl Event Handling
				nodBi.Nodes.Add(BuildNode(Resources.BiOrderNewReceived, "BI/PendingNewOrderReceived"));
				nodBi.Nodes.Add(BuildNode(Resources.BiOrderReplaceReceived, "BI/PendingReplaceOrderReceived"));
				nodBi.Nodes.Add(BuildNode(Resources.BiOrderCancelReceived, "BI/PendingCancelOrderReceived"));
				#endregion

				// Selects the first child of the first root, which raises AfterSelect and fills
				// the panel before the status leaves are added.
				treeView.SelectedNode = treeView.Nodes[0].Nodes[0];

				#region System Status
				nodSystemStatus.Nodes.Add(BuildNode(Resources.StatusFeedSourceError, "Status/DataFeedSource"));
				nodSystemStatus.Nodes.Add(BuildNode(Resources.StatusFeederError, "Status/LiveFeederError"));
				nodSystemStatus.Nodes.Add(BuildNode(Resources.StatusRobotError, "Status/RobotError"));
				nodSystemStatus.Nodes.Add(BuildNode(Resources.StatusRobotRecovering, "Status/RobotUpdating"));
				nodSystemStatus.Nodes.Add(BuildNode(Resources.StatusIsConnection, "Status/IsError"));
				#endregion

				#endregion
			}
			catch (Exception err)
			{
				// Any failure stops the rest of the tree build, but the form still opens with
				// whatever nodes exist so far.
				Log.Exception("Unexpected error initiualizing Sound Config Dialog TreeView", err);
			}
		}

		#endregion

		private void chkBIPopUp_CheckedChanged(object sender, EventArgs e)
		{
			// Written straight to Config.User on every change, without the _selfUpdate guard.
			Config.User.ShowBiPopUp = chkBIPopUp.Checked;
		}

		/// <summary>
		/// Case-insensitive comparison by Text, used to sort the override TreeNode arrays.
		/// </summary>
		private int CompareToolStripMenuItemByText(TreeNode a, TreeNode b)
		{
			return string.Compare(a.Text, b.Text, true);
		}

		#region Designer Generated Code

		/// <summary>
		/// Disposes the designer's component container, which owns imageList.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the root tree nodes and image strip are deserialized from the form
		/// resources, and tlpCustomBools starts with only the mini-log and message-box checkboxes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigSound));
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.cmbPath = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.pnlSettings = new System.Windows.Forms.Panel();
			this.btnStrategySettings = new System.Windows.Forms.Button();
			this.btnTest = new System.Windows.Forms.Button();
			this.chkShowMiniLog = new System.Windows.Forms.CheckBox();
			this.chkShowMessageBox = new System.Windows.Forms.CheckBox();
			this.cmbSoundEngine = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tlpCustomBools = new System.Windows.Forms.TableLayoutPanel();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkBIPopUp = new System.Windows.Forms.CheckBox();
			this.pnlSettings.SuspendLayout();
			this.tlpCustomBools.SuspendLayout();
			this.tlp.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.FullRowSelect = true;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList;
			this.treeView.Name = "treeView";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes")))});
			this.treeView.ShowRootLines = false;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "config_16.png");
			this.imageList.Images.SetKeyName(1, "sound2.png");
			// 
			// label1
			// 
			this.label1.AutoEllipsis = true;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// chkEnabled
			// 
			resources.ApplyResources(this.chkEnabled, "chkEnabled");
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// cmbPath
			// 
			resources.ApplyResources(this.cmbPath, "cmbPath");
			this.cmbPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPath.FormattingEnabled = true;
			this.cmbPath.Name = "cmbPath";
			this.cmbPath.SelectedIndexChanged += new System.EventHandler(this.cmbPath_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// pnlSettings
			// 
			resources.ApplyResources(this.pnlSettings, "pnlSettings");
			this.pnlSettings.Controls.Add(this.chkBIPopUp);
			this.pnlSettings.Controls.Add(this.btnStrategySettings);
			this.pnlSettings.Controls.Add(this.chkEnabled);
			this.pnlSettings.Controls.Add(this.btnBrowse);
			this.pnlSettings.Controls.Add(this.cmbPath);
			this.pnlSettings.Controls.Add(this.btnTest);
			this.pnlSettings.Controls.Add(this.label2);
			this.pnlSettings.Name = "pnlSettings";
			// 
			// btnStrategySettings
			// 
			resources.ApplyResources(this.btnStrategySettings, "btnStrategySettings");
			this.btnStrategySettings.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_right;
			this.btnStrategySettings.Name = "btnStrategySettings";
			this.btnStrategySettings.UseVisualStyleBackColor = true;
			this.btnStrategySettings.Click += new System.EventHandler(this.btnStrategySettings_Click);
			// 
			// btnTest
			// 
			resources.ApplyResources(this.btnTest, "btnTest");
			this.btnTest.Image = global::LorraLin.Interface.Core.Properties.Resources.play_sound_button;
			this.btnTest.Name = "btnTest";
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// chkShowMiniLog
			// 
			this.chkShowMiniLog.AutoEllipsis = true;
			resources.ApplyResources(this.chkShowMiniLog, "chkShowMiniLog");
			this.chkShowMiniLog.Name = "chkShowMiniLog";
			this.chkShowMiniLog.UseVisualStyleBackColor = true;
			this.chkShowMiniLog.CheckedChanged += new System.EventHandler(this.chkShowMiniLog_CheckedChanged);
			// 
			// chkShowMessageBox
			// 
			resources.ApplyResources(this.chkShowMessageBox, "chkShowMessageBox");
			this.chkShowMessageBox.Name = "chkShowMessageBox";
			this.chkShowMessageBox.UseVisualStyleBackColor = true;
			this.chkShowMessageBox.CheckedChanged += new System.EventHandler(this.chkShowMessageBox_CheckedChanged);
			// 
			// cmbSoundEngine
			// 
			resources.ApplyResources(this.cmbSoundEngine, "cmbSoundEngine");
			this.cmbSoundEngine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoundEngine.FormattingEnabled = true;
			this.cmbSoundEngine.Name = "cmbSoundEngine";
			this.cmbSoundEngine.SelectedIndexChanged += new System.EventHandler(this.cmbSoundEngine_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tlpCustomBools
			// 
			resources.ApplyResources(this.tlpCustomBools, "tlpCustomBools");
			this.tlpCustomBools.Controls.Add(this.chkShowMiniLog, 0, 0);
			this.tlpCustomBools.Controls.Add(this.chkShowMessageBox, 0, 1);
			this.tlpCustomBools.Name = "tlpCustomBools";
			// 
			// tlp
			// 
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.Controls.Add(this.tlpCustomBools, 0, 3);
			this.tlp.Controls.Add(this.label1, 0, 0);
			this.tlp.Controls.Add(this.pnlSettings, 0, 2);
			this.tlp.Controls.Add(this.treeView, 0, 1);
			this.tlp.Controls.Add(this.panel1, 0, 4);
			this.tlp.Name = "tlp";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.cmbSoundEngine);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// chkBIPopUp
			// 
			resources.ApplyResources(this.chkBIPopUp, "chkBIPopUp");
			this.chkBIPopUp.Name = "chkBIPopUp";
			this.chkBIPopUp.UseVisualStyleBackColor = true;
			this.chkBIPopUp.CheckedChanged += new System.EventHandler(this.chkBIPopUp_CheckedChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tlp);
			this.Name = "FrmConfigSound";
			this.Load += new System.EventHandler(this.FrmConfigSound_Load);
			this.pnlSettings.ResumeLayout(false);
			this.pnlSettings.PerformLayout();
			this.tlpCustomBools.ResumeLayout(false);
			this.tlp.ResumeLayout(false);
			this.tlp.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.ComboBox cmbPath;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Panel pnlSettings;
		private System.Windows.Forms.ComboBox cmbSoundEngine;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkShowMiniLog;
		private System.Windows.Forms.CheckBox chkShowMessageBox;
		/// <summary>
		/// Holds the two fixed checkboxes plus the custom checkboxes that treeView_AfterSelect adds
		/// and removes for each event.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tlpCustomBools;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnStrategySettings;
		private System.Windows.Forms.CheckBox chkBIPopUp;

		#endregion
	}
}
