/*
 * Shows the status history of one or more virtual orders in a grid of time, status and
 * description. LoadVo builds a description from the orders' ids and legs for the label and title.
 * It then adds a row for each past status of each order and one for its current execution report,
 * binds the DataTable to the grid and sorts by time. Times are stored as formatted text, not as
 * DateTime values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    public class FrmStatusHistory : Form
    {
        #region Private fields
        private DataTable _dt;
        private System.ComponentModel.IContainer components;
        private DataGridView dtg;
        private Button btnClose;
        private DataGridViewTextBoxColumn colStatus;
        private DataGridViewTextBoxColumn colDescription;
        private Label lblDesc;
        private DataGridViewTextBoxColumn ColTime;
        #endregion

        #region Constructor

        public FrmStatusHistory()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected methods

        internal void LoadVo(IList<IVirtualOrderItem> vos)
        {
            _dt = new DataTable();
            _dt.Columns.Add("Status");
            _dt.Columns.Add("Time");
            _dt.Columns.Add("Description");

            // Neighbouring orders with the same id print the id only once; long.MinValue stands
            // for no previous order, and missing ids compare as -1.
            long prevVoId = long.MinValue;
            // A set, so identical labels appear only once in the description.
            HashSet<string> fullVoIds = new HashSet<string>();
            foreach (VirtualOrderItem voItem in vos)
            {
                string fullVoId = "";

                long? crtVoId = voItem.VirtualOrderIdValue;
                if (crtVoId.GetValueOrDefault(-1) != prevVoId)
                {
                    fullVoId = "#" + voItem.FullVirtualOrderId;
                }

                // Multi-leg orders add the leg label with the 1-based number SymbolIndex + 1, then
                // the side and symbol, joined to the id by " - ".
                if (voItem.NumEffectiveLegs > 1)
                {
                    if (fullVoId.Length != 0)
                        fullVoId += " - ";
                    fullVoId = fullVoId +
                        Properties.Resources.Leg + " " + (voItem.SymbolIndex + 1) +
                        " - " + voItem.OrderSide + " " + voItem.Symbol;
                }

                fullVoIds.Add(fullVoId);

                prevVoId = crtVoId.GetValueOrDefault(-1);
            }

            var desc = Print.PrintEnumerable(fullVoIds, "; ");
            this.lblDesc.Text = desc;
            this.Text = Properties.Resources.RobotOrderStatusHistory + " - " + desc;
            foreach (var vo in vos)
            {
                VirtualOrderItem voOrigin = vo as VirtualOrderItem;
                if (voOrigin == null)
                {
                    Log.Error("Can't cast {0} to VirtualOrderItem: {1}", vo.GetType().Name, vo);
                    continue;
                }
                foreach (var pastStat in voOrigin.PastStatuses)
                {
                    DataRow dr = this._dt.NewRow();
                    dr["Status"] = this.GetVoStatusName(pastStat.Status);
                    dr["Time"] = this.PrintTime(pastStat.Time);
                    dr["Description"] = pastStat.Description;
                    this._dt.Rows.Add(dr);
                }

                // The current execution report adds a final row built from its error description,
                // its status and the time of that description.
                if (voOrigin != null && voOrigin.VirtualExecReport != null)
                {
                    VirtualExecReport lastVer = voOrigin.VirtualExecReport;
                    DataRow dr = this._dt.NewRow();
                    dr["Description"] = lastVer.ErrorDescription;
                    dr["Status"] = this.GetVoStatusName(lastVer.Status);
                    dr["Time"] = this.PrintTime(lastVer.ErrorDescriptionTime);
                    this._dt.Rows.Add(dr);
                }
            }

            // The Time cells are zero-padded "HH:mm:ss.fff" text, so sorting the text gives
            // time-of-day order.
            this.dtg.DataSource = this._dt;
            this.dtg.Sort(this.dtg.Columns["ColTime"], ListSortDirection.Ascending);
        }

        #endregion

        #region Private methods and event handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Time of day to the millisecond; the date is left out.
        /// </summary>
        private string PrintTime(DateTime dt)
        {
            return dt.ToString("HH:mm:ss.fff");
        }

        private string GetVoStatusName(VirtualOrderStatus status)
        {
            return Utils.GetVoStatusName(status);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmStatusHistory));
            dtg = new DataGridView();
            ColTime = new DataGridViewTextBoxColumn();
            colStatus = new DataGridViewTextBoxColumn();
            colDescription = new DataGridViewTextBoxColumn();
            btnClose = new Button();
            lblDesc = new Label();
            ((System.ComponentModel.ISupportInitialize)dtg).BeginInit();
            SuspendLayout();
            // 
            // dtg
            // 
            dtg.AllowUserToAddRows = false;
            dtg.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dtg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtg.Columns.AddRange(new DataGridViewColumn[] { ColTime, colStatus, colDescription });
            dtg.Location = new Point(12, 27);
            dtg.Name = "dtg";
            dtg.ReadOnly = true;
            dtg.RowHeadersVisible = false;
            dtg.Size = new Size(427, 254);
            dtg.TabIndex = 0;
            // 
            // ColTime
            // 
            ColTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            ColTime.DataPropertyName = "Time";
            ColTime.HeaderText = "Time";
            ColTime.Name = "ColTime";
            ColTime.ReadOnly = true;
            ColTime.Width = 5;
            // 
            // colStatus
            // 
            colStatus.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            colStatus.DataPropertyName = "Status";
            colStatus.HeaderText = "Status";
            colStatus.Name = "colStatus";
            colStatus.ReadOnly = true;
            colStatus.Width = 5;
            // 
            // colDescription
            // 
            colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDescription.DataPropertyName = "Description";
            colDescription.HeaderText = "Description";
            colDescription.Name = "colDescription";
            colDescription.ReadOnly = true;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Image = LorraLin.Interface.Core.Properties.Resources.close;
            btnClose.Location = new Point(364, 289);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "&Close";
            btnClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // lblDesc
            // 
            lblDesc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblDesc.Location = new Point(12, 8);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(427, 16);
            lblDesc.TabIndex = 2;
            lblDesc.Text = "# desc";
            // 
            // FrmStatusHistory
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(451, 321);
            Controls.Add(lblDesc);
            Controls.Add(btnClose);
            Controls.Add(dtg);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmStatusHistory";
            Text = "# Robot order status history";
            ((System.ComponentModel.ISupportInitialize)dtg).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
