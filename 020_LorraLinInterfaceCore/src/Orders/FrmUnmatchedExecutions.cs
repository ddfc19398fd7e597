/*
 * Shows executions whose OrderID is empty in a grid and lets the user assign the selected ones to
 * a parent order. OnLoad builds a ListDataSync2 that fills _items, registers it with the shared
 * DirOrdDataManager.ExecutionDataSync and asks for a full refresh; OnFormClosed removes it again,
 * so the two must stay paired. The "assign to" menu, opened from the button or by right-clicking a
 * cell, is rebuilt from the current selection each time. Each menu item carries its parent order
 * in Tag, and clicking it hands every selected execution to BiOrderControl.AssignExecution.
 */
using LorraLin.Interface.Core.Properties;
using LorraLin.Broker;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Orders
{
    public class FrmUnmatchedExecutions : Form
    {
        /// <summary>
        /// Rows shown by the grid; _dataSync adds, updates and removes entries in this list.
        /// </summary>
        BindingList<IUiOrder> _items;
        /// <summary>
        /// Keyed by the long that UiExec.GetExecKey returns for each execution; null until OnLoad
        /// runs.
        /// </summary>
        protected ListDataSync2<long, IUiOrder> _dataSync;
        /// <summary>
        /// Registry used at click time to fetch BiOrderControl.
        /// </summary>
        private IRegistry _context;

        public FrmUnmatchedExecutions(IRegistry context)
        {
            InitializeComponent();
            _context = context;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _items = new SortableBindingList<IUiOrder>(); // rows read as IUiOrder (see SortableBindingList) whatever class the first one is
            // The sync writes into _items and is also given the grid, so rows are keyed by
            // execution rather than by list position.
            _dataSync = new ListDataSync2<long, IUiOrder>((KeyRetriever<long, IUiOrder>)UiExec.GetExecKey, _items, this.dtg, "UnmatchedExecs");
            var filter = new CallbackDataFilter<IUiOrder>(FilterExec);
            _dataSync.Filter = filter;
            // It is registered with the shared execution source before the full refresh, so
            // changes that arrive afterwards also reach this form.
            DirOrdDataManager.ExecutionDataSync.AddSync(_dataSync);
            DirOrdDataManager.ExecutionDataSync.FullRefresh(_dataSync, true);


            // With auto-generation off, only the four designer columns (ExecID, LastQty, LastPx,
            // PossibleOrderIds) appear, whatever other properties the rows expose.
            dtg.AutoGenerateColumns = false;
            dtg.DataSource = _items;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // _dataSync is still null if the form closes before OnLoad ran. Removing it stops the
            // shared source from feeding a closed form.
            if (_dataSync != null)
                DirOrdDataManager.ExecutionDataSync.RemoveSync(_dataSync);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The row filter keeps an execution only when its OrderID is null or empty.
        /// </summary>
        bool FilterExec(IUiOrder order)
        {
            return String.IsNullOrEmpty(order.OrderID);
        }

        /// <summary>
        /// Builds one item per distinct candidate order id across the selected rows, and leaves an
        /// item enabled only if every selected row lists that id and the parent order is found.
        /// Example: rows "1;2" then "2;3" yield 1 (disabled, missing from the second row), 2
        /// (enabled) and 3 (disabled, missing from the first).
        /// </summary>
        ContextMenuStrip CreateAssignToMenu()
        {
            var menu = new ContextMenuStrip();
            var addedItems = new Dictionary<string, ToolStripItem>();
            // make sure that each added item is in all selected executions
            bool first = true;
            foreach (DataGridViewRow selectedRow in dtg.SelectedRows)
            {
                var order = (IUiOrder)selectedRow.DataBoundItem;

                string[] possibleOrderIds;
                // A null PossibleOrderIds counts as no candidates, so the loop below disables
                // every item added for earlier rows.
                if (order.PossibleOrderIds != null)
                {
                    possibleOrderIds = order.PossibleOrderIds.Split(';');
                }
                else
                {
                    possibleOrderIds = new string[0];
                }

                foreach (var id in possibleOrderIds)
                {
                    ToolStripItem cmi;
                    if (!addedItems.TryGetValue(id, out cmi))
                    {
                        // get the parent order
                        var parentOrder = DirOrdDataManager.GetParentOrder(id);
                        string text;
                        if (parentOrder != null)
                            text = parentOrder.OrderDescription;
                        else
                            text = Resources.BiOrder4 + " #" + id;

                        cmi = new ToolStripMenuItem();
                        cmi.Tag = parentOrder;
                        cmi.Text = text;
                        cmi.Click += OnAssignMenuItemClick;
                        // An id first seen after the first row cannot be in the rows before it.
                        if (!first)
                            DisableBecauseItemIsNotPresentInAllSelectedItems(cmi);


                        // An unresolved parent leaves Tag null. Disabling the item here means an
                        // item that can still be clicked always carries a parent order.
                        if (parentOrder == null)
                        {
                            cmi.Enabled = false;
                            cmi.Text += " (BI Order not found)";
                        }

                        menu.Items.Add(cmi);
                        // The dictionary keeps one item per id, so an id repeated across rows
                        // reuses the same item.
                        addedItems[id] = cmi;
                    }
                }

                // foreach added item, disable if possibleOrderIds doesn't contain item's ID
                foreach (var entry in addedItems)
                {
                    if (!possibleOrderIds.Contains(entry.Key))
                    {
                        DisableBecauseItemIsNotPresentInAllSelectedItems(entry.Value);
                    }
                }

                first = false;
            }

            return menu;
        }

        private void btnAssignTo_Click(object sender, EventArgs e)
        {
            var menu = CreateAssignToMenu();

            // Drops the menu down from the button's bottom-left corner.
            menu.Show(btnAssignTo, 0, btnAssignTo.Height);
        }

        private static void DisableBecauseItemIsNotPresentInAllSelectedItems(ToolStripItem menuItem)
        {
            // Stops an item that is already disabled from getting the suffix a second time.
            if (!menuItem.Enabled)
                return;

            menuItem.Enabled = false;
            menuItem.Text += " (" + Resources.NotPresentInAllSelectedItems + ")";
        }

        /// <summary>
        /// Fetches BiOrderControl again for each selected row and assigns every selected execution
        /// to the same parent order.
        /// </summary>
        void OnAssignMenuItemClick(object sender, EventArgs e)
        {
            var menuItem = (ToolStripItem)sender;
            var parentOrder = (IUiOrder)menuItem.Tag;
            // iterate selected rows
            foreach (DataGridViewRow selectedRow in dtg.SelectedRows)
            {
                var execution = (IUiOrder)selectedRow.DataBoundItem;
                var control = _context.Get<BiOrderControl>();
                control.AssignExecution(execution, parentOrder);
            }
        }

        /// <summary>
        /// Rebuilding on each request makes the menu match the selection at the moment of the
        /// right-click. The menu is set on the grid as a whole, not on the cell event args.
        /// </summary>
        private void dtg_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            var menu = CreateAssignToMenu();
            dtg.ContextMenuStrip = menu;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUnmatchedExecutions));
            this.dtg = new System.Windows.Forms.DataGridView();
            this.btnAssignTo = new System.Windows.Forms.Button();
            this.colExecId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPossibleOrderIds = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.SuspendLayout();
            // 
            // dtg
            // 
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colExecId,
            this.colQty,
            this.colPx,
            this.colPossibleOrderIds});
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dtg_CellContextMenuStripNeeded);
            // 
            // btnAssignTo
            // 
            resources.ApplyResources(this.btnAssignTo, "btnAssignTo");
            this.btnAssignTo.Image = global::LorraLin.Interface.Core.Properties.Resources.select_all;
            this.btnAssignTo.Name = "btnAssignTo";
            this.btnAssignTo.UseVisualStyleBackColor = true;
            this.btnAssignTo.Click += new System.EventHandler(this.btnAssignTo_Click);
            // 
            // colExecId
            // 
            this.colExecId.DataPropertyName = "ExecID";
            resources.ApplyResources(this.colExecId, "colExecId");
            this.colExecId.Name = "colExecId";
            // 
            // colQty
            // 
            this.colQty.DataPropertyName = "LastQty";
            resources.ApplyResources(this.colQty, "colQty");
            this.colQty.Name = "colQty";
            // 
            // colPx
            // 
            this.colPx.DataPropertyName = "LastPx";
            resources.ApplyResources(this.colPx, "colPx");
            this.colPx.Name = "colPx";
            // 
            // colPossibleOrderIds
            // 
            this.colPossibleOrderIds.DataPropertyName = "PossibleOrderIds";
            resources.ApplyResources(this.colPossibleOrderIds, "colPossibleOrderIds");
            this.colPossibleOrderIds.Name = "colPossibleOrderIds";
            // 
            // FrmUnmatchedExecutions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAssignTo);
            this.Controls.Add(this.dtg);
            this.Name = "FrmUnmatchedExecutions";
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Button btnAssignTo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPossibleOrderIds;
    }
}
