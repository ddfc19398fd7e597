/*
 * Strip of shortcut buttons for saved quick orders, kept as an ordered list of ids in
 * _quickOrders. Adding, removing, moving or clearing ids changes the list and signals
 * _updateControlsSignal, whose callback UpdateControls rebuilds every button group from
 * Config.User.QuickOrderPrefs. Buy, sell and spread buttons open an order dialog from the quick
 * order template, and a right click opens a menu to remove or reorder a shortcut. btnAdd shows "L"
 * while the list differs from the saved default. When the shortcut table is wider than its panel,
 * arrow buttons slide it with a timer animation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Robot;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;


namespace LorraLin.Interface.Core.UiControls
{
    public partial class UcQuickOrderShortcut : UserControl
    {
        /// <summary>
        /// Prefix rewrites used by FilterName: First is the prefix to find, Second replaces it,
        /// e.g. "Spread - X" shows as "X".
        /// </summary>
        List<tuple<string, string>> _nameFilters = new List<tuple<string,string>>();
        UiSignal _updateControlsSignal;
        List<int> _quickOrders = new List<int>();
        IRegistry _context;
        /// <summary>
        /// Shortcuts fill each column top to bottom, so with 2 rows, items go to (col 0,row 0),
        /// (0,1), (1,0), (1,1) and so on.
        /// </summary>
        int _maxRows = 2;
        int _buttonHeight = 29;
        const int TITLE_BUTTON_WIDTH = 110;
        const int BUY_SELL_BUTTON_WIDTH = 22;
        /// <summary>
        /// Target Left of tlpShortcuts that tmAnimation moves toward; the arrow buttons shift it by
        /// 160 pixels per click.
        /// </summary>
        int _finalTlpLeft;
        /// <summary>
        /// Pixels moved per timer tick; the designer sets the tick interval to 10 ms.
        /// </summary>
        const int SPEED = 8;

        /// <summary>
        /// Marker shown on btnAdd when the list differs from the saved default; LoadDefault and
        /// OnSaveDefault clear it.
        /// </summary>
        const string BTN_ADD_CHANGES_TEXT = "L";

        public UcQuickOrderShortcut()
        {
            InitializeComponent();
            _nameFilters.Add(tuple.Make("Spread - ", ""));
            _nameFilters.Add(tuple.Make(Resources.CashCarryStrategy + " - ", "Cash - "));
            _updateControlsSignal = new UiSignal(this, "UcQuickOrderShortcut");
            _updateControlsSignal.Callback += UpdateControls;
        }


        /// <summary>
        /// The designer starts btnAdd with "L", so this is false until LoadDefault or OnSaveDefault
        /// clears the text.
        /// </summary>
        public bool IsDefaultQuickOrderIds
        {
            get
            {
                return btnAdd.Text != BTN_ADD_CHANGES_TEXT;
            }
        }

        /// <summary>
        /// Returns the internal list itself, so later adds, removes and moves show through it.
        /// </summary>
        public IEnumerable<int> QuickOrderIds
        {
            get
            {
                return _quickOrders;

            }
        }

        /// <summary>
        /// Passed to every order dialog opened from these shortcuts.
        /// </summary>
        internal Deleg<IRobotOrder> OrderCreateCallback { get; set; }

        public void AddQuickOrder(int id)
        {
            // int.MinValue serves as the "no id" value and is refused.
            if (id == int.MinValue)
            {
                throw new InvalidOperationException("id can't be null in UcQuickOrderShortcut.AddQuickOrder()");
            }

            // A duplicate id leaves the list and the marker unchanged and shows a warning. The
            // warning uses the node's name, or "#id" if the id is not in QuickOrderPrefs.
            if (_quickOrders.Contains(id))
            {
                string curName = "#" + id;
                IQuickOrderNode aux = id.FindById(Config.User.QuickOrderPrefs);
                if (aux != null)
                {
                    curName = aux.Name;
                }
                Utils.MessageBox(this, Resources.QuickOrderShortcutCantBeAddedTwice, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, curName);
                return;
            }
            _quickOrders.Add(id);
            _updateControlsSignal.Signal();

            btnAdd.Text = BTN_ADD_CHANGES_TEXT;
        }

        public void RemoveQuickOrder(int id)
        {
            _quickOrders.Remove(id);
            _updateControlsSignal.Signal();

            btnAdd.Text = BTN_ADD_CHANGES_TEXT;
        }

        /// <summary>
        /// Unlike add and remove, clearing leaves btnAdd's text alone; LoadDefault depends on this,
        /// resetting the text itself afterwards.
        /// </summary>
        public void ClearQuickOrders()
        {
            _quickOrders.Clear();
            _updateControlsSignal.Signal();
        }


        public void UpdateControls()
        {
            tlpShortcuts.Controls.Clear();

            int col = 0;
            int row = 0;

            foreach (int id in _quickOrders)
            {
                // Ids whose node is missing still get a group, titled "<not found #id>" and
                // treated as UiStrategy.None.
                IQuickOrderNode node = id.FindById(Config.User.QuickOrderPrefs);

                VoQuickOrderNode voNode = node as VoQuickOrderNode;
                UiStrategy uiStrategy = UiStrategy.None;

                string name;

                if (node != null)
                {
                    name = node.Name;
                    if (voNode != null)
                    {
                        uiStrategy = voNode.UiStrategy;
                    }
                }
                else
                {
                    name = String.Format("<not found #{0}>", id);
                }

                FlowLayoutPanel flp = new FlowLayoutPanel();
                flp.WrapContents = false;
                flp.Margin = new Padding(0, 0, 0, 0);
                flp.AutoSize = true;

                Button btnTitle = new Button();
                btnTitle.Font = new Font(btnTitle.Font.FontFamily, 6.5f, FontStyle.Regular);
                btnTitle.Text = FilterName(name);
                btnTitle.Enabled = false;
                btnTitle.AutoEllipsis = true;
                btnTitle.Margin = new System.Windows.Forms.Padding(1, 0, 0, 2);
                btnTitle.Size = new System.Drawing.Size(TITLE_BUTTON_WIDTH, _buttonHeight);
                btnTitle.TextAlign = ContentAlignment.MiddleCenter;
                btnTitle.UseVisualStyleBackColor = true;
                btnTitle.MouseDown +=new MouseEventHandler(OnBtn_MouseDown);

                flp.Controls.Add(btnTitle);

                // Side-independent strategies get one two-arrows button that opens the dialog with
                // no side; others get a buy and a sell button. Each of these buttons carries the
                // id in Tag for the click and menu handlers.
                if (Utils.IsSideIndependant(uiStrategy))
                {
                    Button btnSpread = new Button();
                    btnSpread.Image = Properties.Resources.two_arrows;
                    btnSpread.Margin = new System.Windows.Forms.Padding(0, 0, 5, 2);
                    btnSpread.Size = new System.Drawing.Size(45, _buttonHeight);
                    btnSpread.Tag = id;
                    btnSpread.UseVisualStyleBackColor = true;
                    btnSpread.Click += OnSpreadClick;
                    btnSpread.MouseDown += new MouseEventHandler(OnBtn_MouseDown);

                    flp.Controls.Add(btnSpread);
                }
                else
                {
                    Button btnBuy = new Button();
                    btnBuy.Image = Resources.button_add;
                    btnBuy.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
                    btnBuy.Size = new System.Drawing.Size(BUY_SELL_BUTTON_WIDTH, _buttonHeight);
                    btnBuy.Tag = id;
                    btnBuy.Click += OnBuyClick;
                    // The buy button opens the right-click menu on mouse up, while the other
                    // buttons use mouse down.
                    btnBuy.MouseUp += new MouseEventHandler(OnBtn_MouseDown);
                    btnBuy.UseVisualStyleBackColor = true;

                    flp.Controls.Add(btnBuy);

                    Button btnSell = new Button();
                    btnSell.Image = Resources.button_subtract;
                    btnSell.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
                    btnSell.Size = new System.Drawing.Size(BUY_SELL_BUTTON_WIDTH, _buttonHeight);
                    btnSell.Tag = id;
                    btnSell.Click += OnSellClick;
                    btnSell.MouseDown += new MouseEventHandler(OnBtn_MouseDown);
                    btnSell.UseVisualStyleBackColor = true;

                    flp.Controls.Add(btnSell);
                }


                // The first item of a new column grows ColumnCount and adds an AutoSize style when
                // there are fewer styles than columns.
                if (tlpShortcuts.ColumnCount <= col)
                {
                    tlpShortcuts.ColumnCount = col + 1;
                    if (tlpShortcuts.ColumnStyles.Count < tlpShortcuts.ColumnCount)
                    {
                        tlpShortcuts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                    }
                }

                tlpShortcuts.Controls.Add(flp, col, row);

                // Example with 2 rows: after row 1 the next item goes to row 0 of the next column.
                if (row + 1 < _maxRows)
                {
                    row++;
                }
                else
                {
                    col++;
                    row = 0;
                }
            }

        }

        public void Init(IRegistry context)
        {
            _context = context;
        }

        /// <summary>
        /// Each AddQuickOrder sets the "L" marker, so the text is cleared only after all defaults
        /// are added. A duplicate id in the defaults shows the usual warning and is skipped.
        /// </summary>
        internal void LoadDefault()
        {
            IEnumerable<int> idList = Config.User.DefaultQuickOrderIds;
            ClearQuickOrders();
            foreach (int id in idList)
            {
                AddQuickOrder(id);
            }

            btnAdd.Text = "";

        }

        /// <summary>
        /// Filters run in list order on the already rewritten name, so one name can be changed by
        /// more than one filter. The cash-carry prefix becomes "Cash - ".
        /// </summary>
        string FilterName(string name)
        {
            foreach (tuple<string, string> filter in _nameFilters)
            {
                string toReplace = filter.First;
                if (name.StartsWith(toReplace))
                {
                    name = filter.Second + name.Substring(toReplace.Length);
                }
            }

            return name;
        }

        /// <summary>
        /// Ignores a tagged id that no longer exists in QuickOrderPrefs; otherwise node.Name is
        /// read for the trace before the ticket opens.
        /// </summary>
        private void OnSpreadClick(object sender, EventArgs e)
        {
            Control ctl = sender as Control;

            int id = (int)ctl.Tag;
            IQuickOrderNode node = id.FindById(Config.User.QuickOrderPrefs);
            if (node == null)
            {
                return;
            }
            Log.Trace("User clicked on Spread quick order item '{0}'", node.Name);
            // The top-level form is used as the dialog's owner, and OrderCreateCallback is passed
            // through.
            OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(node, OrderSide.Unspecified, _context, this.GetTopLevelForm(),this.OrderCreateCallback);
        }

        /// <summary>
        /// Same flow as OnSpreadClick, with the buy side; the sell handler below uses the sell
        /// side.
        /// </summary>
        private void OnBuyClick(object sender, EventArgs e)
        {
            Control ctl = sender as Control;

            int id = (int)ctl.Tag;
            IQuickOrderNode node = id.FindById(Config.User.QuickOrderPrefs);
            if (node == null)
            {
                return;
            }
            Log.Trace("User clicked on buy button of quick order item '{0}'", node.Name);
            OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(node, OrderSide.Buy, _context, this.GetTopLevelForm(), this.OrderCreateCallback);
        }

        private void OnSellClick(object sender, EventArgs e)
        {
            Control ctl = sender as Control;

            int id = (int)ctl.Tag;
            IQuickOrderNode node = id.FindById(Config.User.QuickOrderPrefs);
            if (node == null)
            {
                return;
            }
            Log.Trace("User clicked on sell button of quick order item '{0}'", node.Name);
            OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(node, OrderSide.Sell, _context, this.GetTopLevelForm(), this.OrderCreateCallback);
        }

        /// <summary>
        /// Only the right button acts. Moving back is enabled only when the shortcut is not first,
        /// and moving forward only when it is not last. The id is kept in ctxBtnOptions.Tag for the
        /// menu handlers, and the menu opens just below the button.
        /// </summary>
        private void OnBtn_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            Control ctl = sender as Control;
            int id = (int)ctl.Tag;
            int pos = _quickOrders.IndexOf(id);
            tsiMoveBackward.Enabled = (pos > 0);
            tsiMoveForward.Enabled = (pos < _quickOrders.Count - 1);

            ctxBtnOptions.Tag = id;
            ctxBtnOptions.Show(ctl, 0, ctl.Height);
        }

        /// <summary>
        /// A new algorithm menu is built on every click, with a "Definir padrão" item added after a
        /// separator. The menu opens to the right of btnAdd.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ContextMenuStrip btnMenu = AlgorithmOrderMenu.BuildAlgorithmMenu(QuickOrderNodeMenu_Clicked);
            btnMenu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem tsmDefault = new ToolStripMenuItem();
            tsmDefault.Text = "Definir padrão";
            tsmDefault.Click += OnSaveDefault;
            btnMenu.Items.Add(tsmDefault);
            btnMenu.Show(this.btnAdd, this.btnAdd.Width, 0);
        }

        /// <summary>
        /// Stores the current list as the user's default and clears the "L" marker.
        /// </summary>
        void OnSaveDefault(object sender, EventArgs e)
        {
            Config.User.DefaultQuickOrderIds = this.QuickOrderIds;
            btnAdd.Text = "";
        }

        /// <summary>
        /// A right click opens the same menu as a left click.
        /// </summary>
        private void btnAdd_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                btnAdd_Click(sender, e);
                return;
            }
        }

        private void QuickOrderNodeMenu_Clicked(object sender, EventArgs e)
        {
            ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
            // Menu items built by AlgorithmOrderMenu carry their VoQuickOrderNode in Tag; nodes
            // with id int.MinValue are refused with a warning.
            VoQuickOrderNode node = (VoQuickOrderNode)tsi.Tag;

            if (node.Id == int.MinValue)
            {
                Utils.MessageBox(this, "A ordem rápida '{0}' não pode ser colocada como atalho. Ela não tem um ID válido.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, node.Name);
                return;
            }

            this.AddQuickOrder(node.Id);
        }

        private void tsiBtnRemove_Click(object sender, EventArgs e)
        {
            // Id stored by OnBtn_MouseDown when the menu was opened.
            int id = (int)ctxBtnOptions.Tag;
            this.RemoveQuickOrder(id);
        }

        private void tsiMoveForward_Click(object sender, EventArgs e)
        {
            int id = (int)ctxBtnOptions.Tag;
            MoveQuickOrderNode(id, +1);
        }

        private void tsiMoveBackward_Click(object sender, EventArgs e)
        {
            int id = (int)ctxBtnOptions.Tag;
            MoveQuickOrderNode(id, -1);
        }

        /// <summary>
        /// Example with [7,8,9]: moving 9 by -1 removes it, giving [7,8], then inserts it at 1,
        /// giving [7,9,8]. Moving 8 by +1 gives newIndex 2, which equals the count after removal,
        /// so it is appended: [7,9,8]. Moves outside the list are ignored, and the marker is not
        /// changed.
        /// </summary>
        private void MoveQuickOrderNode(int id, int positions)
        {
            int index = _quickOrders.IndexOf(id);
            if (index == -1)
            {
                return;
            }
            int newIndex = index + positions;
            if (newIndex < 0 || newIndex >= _quickOrders.Count)
            {
                return;
            }

            _quickOrders.RemoveAt(index);
            if (newIndex < _quickOrders.Count)
            {
                _quickOrders.Insert(newIndex, id);
            }
            else
            {
                _quickOrders.Add(id);
            }

            _updateControlsSignal.Signal();
        }

        /// <summary>
        /// Arrows show only when the table is wider than the panel. Right shows while the table's
        /// right edge is past the panel, and left shows while its left edge is below 0.
        /// </summary>
        void UpdateArrows()
        {
            if (this.DesignMode)
            {
                return;
            }

            tlpShortcuts.SuspendLayout();

            if (tlpShortcuts.Width > pnl.Width)
            {
                btnMoveRight.Visible = (tlpShortcuts.Right > pnl.Width);
                btnMoveLeft.Visible = (tlpShortcuts.Left < 0);
            }
            else
            {
                btnMoveRight.Visible = false;
                btnMoveLeft.Visible = false;
            }

            tlpShortcuts.ResumeLayout();
        }

        private void tlp_Resize(object sender, EventArgs e)
        {
            UpdateArrows();
        }

        private void UcQuickOrderShortcut_Resize(object sender, EventArgs e)
        {
            UpdateArrows();
        }

        private void btnMoveLeft_Click(object sender, EventArgs e)
        {
            // A positive delta moves the table right, bringing earlier shortcuts into view.
            MovePanel(160);
        }

        private void btnMoveRight_Click(object sender, EventArgs e)
        {
            MovePanel(-160);
        }

        void MovePanel(int delta)
        {
            // Clicks add up, so two quick clicks aim 320 pixels away.
            _finalTlpLeft += delta;
            tmAnimation.Start();
        }

        /// <summary>
        /// Moves 8 pixels per tick toward the target. Going right it stops at Left 0; going left it
        /// stops where the table's right edge meets the panel's. Within 8 pixels it snaps to the
        /// target, e.g. from 0 to -160 it takes 19 steps of 8 and then one snap.
        /// </summary>
        private void tmAnimation_Tick(object sender, EventArgs e)
        {
            if (_finalTlpLeft > tlpShortcuts.Left + SPEED)
            {
                tlpShortcuts.Left += SPEED;
                if (tlpShortcuts.Left > 0)
                {
                    _finalTlpLeft = tlpShortcuts.Left = 0;
                    tmAnimation.Stop();
                }
            }
            else if (_finalTlpLeft < tlpShortcuts.Left - SPEED)
            {
                tlpShortcuts.Left -= SPEED;
                if (tlpShortcuts.Right < pnl.Width)
                {
                    tlpShortcuts.Left = pnl.Width - tlpShortcuts.Width;
                    _finalTlpLeft = tlpShortcuts.Left;
                    tmAnimation.Stop();
                }
            }
            else
            {
                tlpShortcuts.Left = _finalTlpLeft;
                tmAnimation.Stop();
            }
            // Arrow visibility follows every step, so an arrow hides as soon as its edge is
            // reached.
            UpdateArrows();
        }

        private void UcQuickOrderShortcut_Load(object sender, EventArgs e)
        {

        }
    }
}
