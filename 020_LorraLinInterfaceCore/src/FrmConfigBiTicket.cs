/*
 * A Windows Forms settings page that shows user options held in Config.User and writes each change
 * back as soon as it happens, with no separate save step. OnLoad copies the stored values into
 * three colour labels, four check boxes and a shortcut list. Each click or CheckedChanged handler
 * then writes its control's value back. The shortcut list is stored as the Ids of its nodes, and
 * the whole list is rewritten after every add or remove. A separate button opens the FrmBiAutoExec
 * window as a floating window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core {
    public class FrmConfigBiTicket : Form {
        /// <summary>
        /// Kept only so it can be passed to FrmBiAutoExec.Instance when the rules window is opened.
        /// </summary>
        private IRegistry _context;
        private IContainer components;
        Label label1;
        Label label31;
        Label label30;
        Label label29;
        Label label5;
        Label label3;
        Label lblNewTicketBackground;
        Label lblCancelTicketBackground;
        Label lblReplaceTicketBackground;
        CheckBox chkBiManualFillRequiresSymbolAndSideForQtyAndPx;
        Label label2;
        Label label4;
        CheckBox chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx;
        Label label6;
        Label label7;
        CheckBox chkAllowRobotTicketCheckOverride;
        Label label8;
        Label label9;
        Button btnRemoveRobotShortcut;
        Button btnAddRobotShortcut;
        Label label10;
        ListBox lstRobotShortcuts;
        Label lblBiAutoExecTitle;
        Label lblBiAutoExecSeparator;
        Button btnlblBiAutoExec;
        Label lblBiAutoExec;
        Label lblBiOrdersList;
        Label label12;
        CheckBox chkAssignOrdersToUser;

        /// <summary>
        /// InitializeComponent must run first so that every control exists before OnLoad fills it
        /// from the configuration.
        /// </summary>
        public FrmConfigBiTicket (IRegistry context) {
            InitializeComponent ();
            _context = context;
        }

        private void OnRobotShortcutItemClick(object sender, EventArgs e) {
            var menuItem = (ToolStripMenuItem) sender;
            var node =(VoQuickOrderNode) menuItem.Tag;
            // An Id of int.MinValue marks a node with no usable Id. Only Ids are persisted, so
            // such a node is rejected with a warning instead of being added.
            if (node.Id == int.MinValue) {
                Utils.MessageBox(this, "A ordem rápida '{0}' não pode ser colocada como atalho. Ela não tem um ID válido.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, node.Name);
                return;
            }
            
            AddRobotShortcut(node);
        }

        private void AddRobotShortcut(VoQuickOrderNode node) {
            // The list shows node.Name, but the node itself is kept as the item's value, so the Id
            // can be read back when saving.
            lstRobotShortcuts.Items.Add(DataItem.Make(node, node.Name));
            SaveRobotShortcutConfig();
        }

        /// <summary>
        /// Rebuilds the whole stored value from the current list contents, so removals and
        /// additions are saved the same way.
        /// </summary>
        private void SaveRobotShortcutConfig() {
            var sb = new SeparatorStringBuilder("; ", lstRobotShortcuts.Items.Count * 3);
            foreach (var item in lstRobotShortcuts.Items) {
                var di = item as DataItem<VoQuickOrderNode>;
                // An entry of any other type is logged and left out of the saved string, but it
                // stays in the list.
                if (di == null) {
                    Log.Error("Can't convert BI Robot shortcut item '{0}' to DataItem<VoQuickOrderNode>", item);
                    continue;
                }

                sb.Append(di.Value.Id);
            }

            Config.User.BiRobotShortcuts = sb.ToString();
        }

        /// <summary>
        /// The list is cleared first; otherwise each load would append duplicates. Each node goes
        /// through AddRobotShortcut, which saves again, so the stored value is rewritten after
        /// every node and ends up holding all loaded Ids.
        /// </summary>
        private void LoadRobotShortcutConfig() {
            lstRobotShortcuts.Items.Clear();
            foreach (var node in Config.User.BiOrderShortcutNodes) AddRobotShortcut(node);
        }

        private void btnAddRobotShortcut_Click(object sender, EventArgs e) {
            var menu = AlgorithmOrderMenu.BuildAlgorithmMenu(OnRobotShortcutItemClick);
            menu.Show(btnAddRobotShortcut, btnAddRobotShortcut.Width, 0);
        }

        private void btnRemoveRobotShortcut_Click(object sender, EventArgs e) {
            // Nothing happens when no item is selected.
            if (lstRobotShortcuts.SelectedIndex < 0) return;
            var item = lstRobotShortcuts.Items[lstRobotShortcuts.SelectedIndex];
            var question = string.Format(Resources.RemoveItemX0, item.ToString());
            var result = MessageBox.Show(this, question, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // The answer is logged whether it is Yes or No.
            Log.Info(Resources.UserAnsweredX0ToQuestionX1, result, question);
            if (result != DialogResult.Yes) return;
            lstRobotShortcuts.Items.RemoveAt(lstRobotShortcuts.SelectedIndex);
            SaveRobotShortcutConfig();
        }

        /// <summary>
        /// Setting Checked here raises CheckedChanged whenever the value differs from the control's
        /// unchecked default. That handler writes back the value that was just read, so loading
        /// does not change the stored settings.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad (e);
            lblNewTicketBackground.BackColor = Config.User.BiTicketNewBackground;
            lblReplaceTicketBackground.BackColor = Config.User.BiTicketReplaceBackground;
            lblCancelTicketBackground.BackColor = Config.User.BiTicketCancelBackground;
            chkBiManualFillRequiresSymbolAndSideForQtyAndPx.Checked = Config.User.BiManualFillRequiresSymbolAndSideForQtyAndPx;
            chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx.Checked = Config.User.BiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx;
            chkAllowRobotTicketCheckOverride.Checked = Config.User.BiAllowRobotTicketCheckOverride;
            chkAssignOrdersToUser.Checked = Config.User.BiAcceptNewAssignsToCurrentUser;
            LoadRobotShortcutConfig();
        }

        private void lblNewTicketBackground_Click(object sender, EventArgs e) {
            // The stored colour is updated only when the helper returns true, so a false return
            // leaves the configuration as it was.
            if (Utils.ShowColorDialogAndAssignBackColor(lblNewTicketBackground))
                Config.User.BiTicketNewBackground = lblNewTicketBackground.BackColor;
        }

        private void lblReplaceTicketBackground_Click(object sender, EventArgs e) {
            if (Utils.ShowColorDialogAndAssignBackColor(lblReplaceTicketBackground))
                Config.User.BiTicketReplaceBackground = lblReplaceTicketBackground.BackColor;
        }

        private void lblCancelTicketBackground_Click(object sender, EventArgs e) {
            if (Utils.ShowColorDialogAndAssignBackColor(lblCancelTicketBackground))
                Config.User.BiTicketCancelBackground = lblCancelTicketBackground.BackColor;
        }

        private void chkBiManualFillRequiresSymbolAndSideForQtyAndPx_CheckedChanged(object sender, EventArgs e) {
            Config.User.BiManualFillRequiresSymbolAndSideForQtyAndPx = chkBiManualFillRequiresSymbolAndSideForQtyAndPx.Checked;
        }

        private void chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx_CheckedChanged(object sender, EventArgs e) {
            Config.User.BiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx = chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx.Checked;
        }

        private void chkAllowRobotTicketCheckOverride_CheckedChanged(object sender, EventArgs e) {
            Config.User.BiAllowRobotTicketCheckOverride = chkAllowRobotTicketCheckOverride.Checked;
        }

        private void chkAssignOrdersToUser_CheckedChanged(object sender, EventArgs e) {
            Config.User.BiAcceptNewAssignsToCurrentUser = chkAssignOrdersToUser.Checked;
        }

        private void btnBiRules_Click(object sender, EventArgs e) {
            // Instance may return null. In that case nothing is registered or shown.
            var frm = FrmBiAutoExec.Instance(_context);
            if (frm == null) return;
            WindowManager.AddNewFloattingWindow(frm);
            frm.Show ();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, applies its text and layout from the form's resource file, and
        /// wires the event handlers. The colour labels start White and the check boxes unchecked
        /// until OnLoad replaces these values with the stored settings.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(FrmConfigBiTicket));
            label1 = new Label();
            label31 = new Label();
            label30 = new Label();
            label29 = new Label();
            label5 = new Label();
            label3 = new Label();
            lblNewTicketBackground = new Label();
            lblCancelTicketBackground = new Label();
            lblReplaceTicketBackground = new Label();
            chkBiManualFillRequiresSymbolAndSideForQtyAndPx = new CheckBox();
            label2 = new Label();
            label4 = new Label();
            chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx = new CheckBox();
            label6 = new Label();
            label7 = new Label();
            chkAllowRobotTicketCheckOverride = new CheckBox();
            label8 = new Label();
            label9 = new Label();
            btnRemoveRobotShortcut = new Button();
            btnAddRobotShortcut = new Button();
            label10 = new Label();
            lstRobotShortcuts = new ListBox();
            lblBiAutoExecTitle = new Label();
            lblBiAutoExecSeparator = new Label();
            btnlblBiAutoExec = new Button();
            lblBiAutoExec = new Label();
            lblBiOrdersList = new Label();
            label12 = new Label();
            chkAssignOrdersToUser = new CheckBox();
            SuspendLayout();
            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // label31
            resources.ApplyResources(label31, "label31");
            label31.Name = "label31";
            // label30
            resources.ApplyResources(label30, "label30");
            label30.Name = "label30";
            // label29
            resources.ApplyResources(label29, "label29");
            label29.Name = "label29";
            // label5
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // label3
            resources.ApplyResources(label3, "label3");
            label3.BackColor = Color.Silver;
            label3.Name = "label3";
            // lblNewTicketBackground
            lblNewTicketBackground.BackColor = Color.White;
            lblNewTicketBackground.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(lblNewTicketBackground, "lblNewTicketBackground");
            lblNewTicketBackground.Name = "lblNewTicketBackground";
            lblNewTicketBackground.Click += lblNewTicketBackground_Click;
            // lblCancelTicketBackground
            lblCancelTicketBackground.BackColor = Color.White;
            lblCancelTicketBackground.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(lblCancelTicketBackground, "lblCancelTicketBackground");
            lblCancelTicketBackground.Name = "lblCancelTicketBackground";
            lblCancelTicketBackground.Click += lblCancelTicketBackground_Click;
            // lblReplaceTicketBackground
            lblReplaceTicketBackground.BackColor = Color.White;
            lblReplaceTicketBackground.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(lblReplaceTicketBackground, "lblReplaceTicketBackground");
            lblReplaceTicketBackground.Name = "lblReplaceTicketBackground";
            lblReplaceTicketBackground.Click += lblReplaceTicketBackground_Click;
            // chkBiManualFillRequiresSymbolAndSideForQtyAndPx
            resources.ApplyResources(chkBiManualFillRequiresSymbolAndSideForQtyAndPx, "chkBiManualFillRequiresSymbolAndSideForQtyAndPx");
            chkBiManualFillRequiresSymbolAndSideForQtyAndPx.Name = "chkBiManualFillRequiresSymbolAndSideForQtyAndPx";
            chkBiManualFillRequiresSymbolAndSideForQtyAndPx.UseVisualStyleBackColor = true;
            chkBiManualFillRequiresSymbolAndSideForQtyAndPx.CheckedChanged += chkBiManualFillRequiresSymbolAndSideForQtyAndPx_CheckedChanged;
            // label2
            resources.ApplyResources(label2, "label2");
            label2.BackColor = Color.Silver;
            label2.Name = "label2";
            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx
            resources.ApplyResources(chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx, "chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx");
            chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx.Name = "chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx";
            chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx.UseVisualStyleBackColor = true;
            chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx.CheckedChanged += chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx_CheckedChanged;
            // label6
            resources.ApplyResources(label6, "label6");
            label6.BackColor = Color.Silver;
            label6.Name = "label6";
            // label7
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // chkAllowRobotTicketCheckOverride
            resources.ApplyResources(chkAllowRobotTicketCheckOverride, "chkAllowRobotTicketCheckOverride");
            chkAllowRobotTicketCheckOverride.Name = "chkAllowRobotTicketCheckOverride";
            chkAllowRobotTicketCheckOverride.UseVisualStyleBackColor = true;
            chkAllowRobotTicketCheckOverride.CheckedChanged += chkAllowRobotTicketCheckOverride_CheckedChanged;
            // label8
            resources.ApplyResources(label8, "label8");
            label8.BackColor = Color.Silver;
            label8.Name = "label8";
            // label9
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // btnRemoveRobotShortcut
            btnRemoveRobotShortcut.Image = Resources.close;
            resources.ApplyResources(btnRemoveRobotShortcut, "btnRemoveRobotShortcut");
            btnRemoveRobotShortcut.Name = "btnRemoveRobotShortcut";
            btnRemoveRobotShortcut.UseVisualStyleBackColor = true;
            btnRemoveRobotShortcut.Click += btnRemoveRobotShortcut_Click;
            // btnAddRobotShortcut
            btnAddRobotShortcut.Image = Resources.add_blue;
            resources.ApplyResources(btnAddRobotShortcut, "btnAddRobotShortcut");
            btnAddRobotShortcut.Name = "btnAddRobotShortcut";
            btnAddRobotShortcut.UseVisualStyleBackColor = true;
            btnAddRobotShortcut.Click += btnAddRobotShortcut_Click;
            // label10
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // lstRobotShortcuts
            lstRobotShortcuts.FormattingEnabled = true;
            resources.ApplyResources(lstRobotShortcuts, "lstRobotShortcuts");
            lstRobotShortcuts.Name = "lstRobotShortcuts";
            // lblBiAutoExecTitle
            resources.ApplyResources(lblBiAutoExecTitle, "lblBiAutoExecTitle");
            lblBiAutoExecTitle.Name = "lblBiAutoExecTitle";
            // lblBiAutoExecSeparator
            resources.ApplyResources(lblBiAutoExecSeparator, "lblBiAutoExecSeparator");
            lblBiAutoExecSeparator.BackColor = Color.Silver;
            lblBiAutoExecSeparator.Name = "lblBiAutoExecSeparator";
            // btnlblBiAutoExec
            resources.ApplyResources(btnlblBiAutoExec, "btnlblBiAutoExec");
            btnlblBiAutoExec.Image = Resources.orderlist_icon_16;
            btnlblBiAutoExec.Name = "btnlblBiAutoExec";
            btnlblBiAutoExec.UseVisualStyleBackColor = true;
            btnlblBiAutoExec.Click += btnBiRules_Click;
            // lblBiAutoExec
            resources.ApplyResources(lblBiAutoExec, "lblBiAutoExec");
            lblBiAutoExec.Name = "lblBiAutoExec";
            // lblBiOrdersList
            resources.ApplyResources(lblBiOrdersList, "lblBiOrdersList");
            lblBiOrdersList.Name = "lblBiOrdersList";
            // label12
            resources.ApplyResources(label12, "label12");
            label12.BackColor = Color.Silver;
            label12.Name = "label12";
            // chkAssignOrdersToUser
            resources.ApplyResources(chkAssignOrdersToUser, "chkAssignOrdersToUser");
            chkAssignOrdersToUser.Name = "chkAssignOrdersToUser";
            chkAssignOrdersToUser.UseVisualStyleBackColor = true;
            chkAssignOrdersToUser.CheckedChanged += chkAssignOrdersToUser_CheckedChanged;
            // FrmConfigBiTicket
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(chkAssignOrdersToUser);
            Controls.Add(lblBiOrdersList);
            Controls.Add(label12);
            Controls.Add(lblBiAutoExec);
            Controls.Add(btnlblBiAutoExec);
            Controls.Add(lblBiAutoExecTitle);
            Controls.Add(lblBiAutoExecSeparator);
            Controls.Add(lstRobotShortcuts);
            Controls.Add(label10);
            Controls.Add(btnAddRobotShortcut);
            Controls.Add(btnRemoveRobotShortcut);
            Controls.Add(chkBiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx);
            Controls.Add(chkAllowRobotTicketCheckOverride);
            Controls.Add(chkBiManualFillRequiresSymbolAndSideForQtyAndPx);
            Controls.Add(label4);
            Controls.Add(label9);
            Controls.Add(label7);
            Controls.Add(label1);
            Controls.Add(label31);
            Controls.Add(label30);
            Controls.Add(label29);
            Controls.Add(label8);
            Controls.Add(label2);
            Controls.Add(label6);
            Controls.Add(label5);
            Controls.Add(label3);
            Controls.Add(lblNewTicketBackground);
            Controls.Add(lblCancelTicketBackground);
            Controls.Add(lblReplaceTicketBackground);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmConfigBiTicket";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
