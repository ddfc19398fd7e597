/*
 * Shows one settings page at a time in the right-hand panel, chosen from a tree on the left,
 * inside a single shared window. Selecting a tree node maps its name to a ConfigItems value. The
 * ConfigItem setter then closes the current page, builds the new one with the shared registry
 * context, embeds it through AddToPanel, selects the matching node and rebuilds the title.
 * Instance creates the window on first use and sets Context before anything reads it. FormClosed
 * clears it, so the next access builds a fresh window. OnLoad localizes the node texts, removes
 * the BI branch when it is not allowed, and closes the window when no user is logged on.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Collections.Generic;
using System.Text;
using LorraLin.Common.UI;
using System.Drawing;

namespace LorraLin.Interface.Core
{
    public partial class FrmConfigTree : Form
    {
        /// <summary>
        /// Each value except None has one case in the ConfigItem setter and one tree node name in
        /// treeView_AfterSelect, so a new page needs an entry in all three places.
        /// </summary>
        public enum ConfigItems { None, Ticket, Log, Sound, Update, 
            General, Strategies, Times, Connection, MarketData, BiTicket, 
            Index, Orders, RobotAlerts, Appearance, BiOrdersList };

        /// <summary>
        /// Set by Instance and cleared in FrmConfigTree_FormClosed, so at most one window is
        /// reachable through Instance at a time.
        /// </summary>
        private static FrmConfigTree s_instance;
        /// <summary>
        /// Starts as None, so setting ConfigItem to None before any other page is chosen does
        /// nothing.
        /// </summary>
        private ConfigItems _configItem;
        private IWriteableRegistry _context;
        /// <summary>
        /// Holds the hosted Form, not the control placed in the panel, so ClearPanel and
        /// FormClosing can close the page itself.
        /// </summary>
        private Form _currentFrm;

        /// <summary>
        /// Protected so that callers go through Instance. ExpandAll makes every designer node
        /// visible, including nested pages.
        /// </summary>
        protected FrmConfigTree() : base()
        {
            InitializeComponent();
            treeView.ExpandAll();
        }


        #region Properties

        public IWriteableRegistry Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public ConfigItems ConfigItem
        {
            get { return _configItem; }
            set
            {
                // Choosing the page already shown returns early, so the page is not rebuilt and
                // its unsaved state is kept.
                if (_configItem == value) return;

                _configItem = value;

                // The old page is closed before the new one is constructed, so if the new
                // constructor throws, the panel shows only the error page.
                this.ClearPanel();

                string selNode = null;
                try
                {
                    // None has no case, so choosing the root leaves the panel empty, and with
                    // selNode still null the tree selection is left as the user set it.
                    switch (_configItem)
                    {
                        case ConfigItems.Ticket:
                            this.AddToPanel(new FrmConfigTicket(_context)); selNode = "nodTicket"; break;
                        case ConfigItems.Appearance:
                            this.AddToPanel(new FrmConfigAppearance()); selNode = "nodAppearance"; break;
                        case ConfigItems.Sound:
                            this.AddToPanel(new FrmConfigSound()); selNode = "nodSound"; break;
                        case ConfigItems.Log:
                            this.AddToPanel(new FrmConfigLog()); selNode = "nodLog"; break;
                        case ConfigItems.Update:
                            this.AddToPanel(new FrmConfigUpdate()); selNode = "nodUpdate"; break;
                        case ConfigItems.General:
                            this.AddToPanel(new FrmConfigGeneral()); selNode = "nodGeneral"; break;
                        case ConfigItems.Strategies:
                            // This page receives the context through a property rather than a
                            // constructor argument.
                            FrmConfigStrategies frm = new FrmConfigStrategies();
                            frm.Context = _context;
                            this.AddToPanel(frm); selNode = "nodStrategies"; break;
                        case ConfigItems.RobotAlerts:
                            this.AddToPanel(new FrmConfigRobotAlerts(_context)); selNode = "nodRobotAlerts"; break;
                        case ConfigItems.Times:
                            this.AddToPanel(new FrmConfigTimes(_context)); selNode = "nodTimes"; break;
                        case ConfigItems.Connection:
                            this.AddToPanel(new FrmConfigConnection(_context)); selNode = "nodConnection"; break;
                        case ConfigItems.MarketData:
                            this.AddToPanel(new FrmConfigMarketData(_context)); selNode = "nodMarketData"; break;
                        case ConfigItems.BiTicket:
                            this.AddToPanel(new FrmConfigBiTicket(_context)); selNode = "nodBiTicket"; break;
                        case ConfigItems.BiOrdersList:
                            this.AddToPanel(new FrmConfigBiOrdersList(_context)); selNode = "nodBiOrdersList"; Visible = true;  break;
                        case ConfigItems.Index:
                            this.AddToPanel(new FrmConfigIndex(_context)); selNode = "nodIndex"; break;
                        case ConfigItems.Orders:
                            this.AddToPanel(new FrmConfigOrders(_context)); selNode = "nodOrders"; break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in a page constructor or in AddToPanel is shown inside the panel
                    // as message plus stack trace and logged. selNode is assigned after
                    // AddToPanel, so it stays null and the tree selection is not moved.
                    var stb = new StringBuilder();
                    stb.Append("\n\n").Append(ex.Message);
                    stb.Append("\n\n").Append(ex.StackTrace);
                    AddToPanel(new FrmMessageBox(stb.ToString(), "Error", MessageBoxIcon.Error, false));

                    Log.Exception($"Error Opening {_configItem.ToString()}", ex);
                }


                if (selNode != null)
                {
                    // Searches every level of the tree, since most pages sit under group nodes.
                    // Setting SelectedNode from code raises AfterSelect with action Unknown, which
                    // the handler ignores, so this cannot re-enter the setter.
                    TreeNode[] nodes = treeView.Nodes.Find(selNode, true);
                    if (nodes != null) treeView.SelectedNode = nodes.First();
                    else treeView.SelectedNode = null;
                }

                // Runs after the selection change so the title follows the newly selected node.
                this.UpdateTitle();
            }
        }


        public static FrmConfigTree Instance
        {
            get
            {
                // Created on first access. The context comes from the main window's logged-on user
                // at that moment.
                if (s_instance == null)
                {
                    s_instance = new FrmConfigTree();
                    s_instance.Context = FrmMain.Instance.UserContext;
                }

                return s_instance;
            }
        }
        #endregion Properties

        public void ShowAndActivate()
        {
            // Shows the window through WindowManager and then brings it to the front even if it
            // was already open.
            WindowManager.Show(this);
            this.Activate();
        }

        #region Methods

        private void AddToPanel(Form frm)
        {
            Log.Trace("FrmConfigTree.AddToPanel( frm.Name={0} )", frm.Name);
            // A page that implements ISingleControlContainer gives up only its SingleControl. Any
            // other form is turned into a borderless child control and shown in place.
            ISingleControlContainer icFrm = frm as ISingleControlContainer;
            Control c;
            if (icFrm != null)
            {
                c = icFrm.SingleControl;
            }
            else
            {
                c = frm;

                frm.TopLevel = false;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.Show();
            }

            // Anchoring on all four sides, after sizing to the panel's client area, makes the page
            // follow later resizing of the splitter and window.
            c.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            c.Size = splitContainer.Panel2.ClientSize;
            splitContainer.Panel2.Controls.Add(c);
            // A page's single control (Ticket's panel) gets its handle only here, after its last
            // layout, and Mono shows its AutoScroll bars only from a layout made with the handle.
            c.PerformLayout();
            _currentFrm = frm;
        }

        private void ClearPanel()
        {
            // Only the page form is closed here. The panel's controls are removed next, whether
            // they came from that form or were its single control.
            if (_currentFrm != null)
            {
                _currentFrm.Close();
            }

            splitContainer.Panel2.Controls.Clear();
        }


        #endregion Methods

        #region Events Handler

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            btnClose.Text = Properties.Resources.CloseAction;

            // Node texts are localized after the title is first set, so the title uses the
            // localized texts only once a page is selected.
            this.UpdateTitle();
            this.UpdateTreeNodeTexts();

            // Without a logged-on user the window warns and closes itself during load. FormClosed
            // then clears the shared instance.
            if (Config.User == null)
            {
                FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Warning, Properties.Resources.YouAreNotLoggedOnCantAccessConfigValues);
                this.Close();
            }

            lblVersion.Text = Version.Text;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections made from code (Action Unknown), such as the one in the ConfigItem
            // setter, are ignored to avoid a loop.
            if (e.Action == TreeViewAction.Unknown) return;

            // Group nodes such as the algorithms and BI branches have no case, so clicking them
            // keeps the current page.
            switch (e.Node.Name)
            {
                case "nodRoot":
                    ConfigItem = ConfigItems.None;
                    break;
                case "nodGeneral":
                    ConfigItem = ConfigItems.General;
                    break;
                case "nodAppearance":
                    ConfigItem = ConfigItems.Appearance;
                    break;
                case "nodTicket":
                    ConfigItem = ConfigItems.Ticket;
                    break;
                case "nodStrategies":
                    ConfigItem = ConfigItems.Strategies;
                    break;
                case "nodRobotAlerts":
                    ConfigItem = ConfigItems.RobotAlerts;
                    break;
                case "nodOrders":
                    ConfigItem = ConfigItems.Orders;
                    break;
                case "nodTimes":
                    ConfigItem = ConfigItems.Times;
                    break;
                case "nodSound":
                    ConfigItem = ConfigItems.Sound;
                    break;
                case "nodLog":
                    ConfigItem = ConfigItems.Log;
                    break;
                case "nodUpdate":
                    ConfigItem = ConfigItems.Update;
                    break;
                case "nodConnection":
                    ConfigItem = ConfigItems.Connection;
                    break;
                case "nodMarketData":
                    ConfigItem = ConfigItems.MarketData;
                    break;
                case "nodBiTicket":
                    ConfigItem = ConfigItems.BiTicket;
                    break;
                case "nodBiOrdersList":
                    ConfigItem = ConfigItems.BiOrdersList;
                    break;
                case "nodIndex":
                    ConfigItem = ConfigItems.Index;
                    break;
            }
        }

        /// <summary>
        /// Walks from the selected node up to the root, prepending each text with " - " between
        /// them. The root is replaced by the Configurations resource. For Ticket under the
        /// algorithms group, the title is Configurations - RobotOrders text - Ticket text. With no
        /// selection, it is just Configurations.
        /// </summary>
        private void UpdateTitle()
        {
            StringBuilder stb = new StringBuilder();
            TreeNode node = this.treeView.SelectedNode;
            while (node != null)
            {
                string s = node.Text;
                if (node.Parent == null)
                    s = Properties.Resources.Configurations;   // Configurações ou Settings  quando em inglês

                if (stb.Length > 0)
                    stb.Insert(0, " - ");

                stb.Insert(0, s);

                node = node.Parent;
            }

            if (stb.Length > 0)
                this.Text = stb.ToString();
            else
                this.Text = Properties.Resources.Configurations;
        }

        /// <summary>
        /// Replaces the designer texts with localized resources by looking nodes up by name. Every
        /// named node except nodBi must exist, and Context must already be set.
        /// </summary>
        private void UpdateTreeNodeTexts()
        {
            TreeNode root = treeView.Nodes["nodRoot"];
            root.Text = Properties.Resources.Configurations;

            root.Nodes["nodGeneral"].Text = Properties.Resources.General;
                        
            root.Nodes["nodSound"].Text = Properties.Resources.SoundsAndEvents;
            root.Nodes["nodOrders"].Text = Properties.Resources.Orders;

            root.Nodes["nodUpdate"].Text = Properties.Resources.Updates;
            root.Nodes["nodAppearance"].Text = Properties.Resources.Appearance;
            root.Nodes["nodMarketData"].Text = Properties.Resources.MarketData;
            root.Nodes["nodConnection"].Text = Properties.Resources.Connection;

            TreeNode algorithms = root.Nodes["nodAlgorithms"];
            algorithms.Text = Properties.Resources.RobotOrders;
            algorithms.Nodes["nodTicket"].Text = Properties.Resources.Ticket;
            algorithms.Nodes["nodStrategies"].Text = Properties.Resources.StrategiesMenuTitle;
            algorithms.Nodes["nodRobotAlerts"].Text = Properties.Resources.FatFingersAndAlerts;
            algorithms.Nodes["nodIndex"].Text = Properties.Resources.Index;
            algorithms.Nodes["nodTimes"].Text = Properties.Resources.StartAndEndTimes;

            PermissionSet permissions = _context.Get<PermissionSet>();

            TreeNode bi = root.Nodes["nodBi"];
            if (bi != null)
            {
                // A missing permission set counts as not granted.
                bool b = permissions != null && permissions.Has("Interface.BI.Enabled");
                // The BI branch stays only when the robot client's orders are active and the BI
                // permission is granted. Otherwise it is removed from the tree for the life of
                // this window, and the reason is logged.
                if (ClientManager.RobotClient.OrdersActive && b)
                {
                    bi.Nodes["nodBiTicket"].Text = Properties.Resources.BITicket;
                    bi.Nodes["nodBiOrdersList"].Text = Properties.Resources.BiOrdersList;
                }
                else
                {
                    root.Nodes.Remove(bi);  // Desabilitado no momento, remover o node

                    Log.Info("Config - BI node hidden - Orders: {0} Permission: {1}", ClientManager.RobotClient.OrdersActive, b);
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmConfigTree_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the shared instance makes the next Instance access build a new window
            // rather than reuse a closed one.
            s_instance = null;
        }

        private void FrmConfigTree_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the embedded page before the window goes away, so the page's own closing
            // handlers run.
            if (_currentFrm != null)
            {
                _currentFrm.Close();
                _currentFrm = null;
            }
        }


        #endregion Events Handler

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
