/*
 * Displays server module statuses in a fixed tool window, one grid row per status message. The
 * statuses constructor turns each message into an anonymous row whose Name, Status and Other
 * properties match the columns' DataPropertyName values. GetStatusImage picks the image shown in
 * the Status column.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// A fixed tool-window grid with Name, Status and Other columns, where Status is an image
    /// column; a row for each status it is given.
    /// </summary>
    public class FrmStatusView : Form
    {
        private System.ComponentModel.IContainer components;
        private DataGridView dtg;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewImageColumn Status;
        private DataGridViewTextBoxColumn colOther;

        public FrmStatusView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One row a server module, as the main window's status icons hold them: its name and id,
        /// its state's image, and the state with its description.
        /// </summary>
        public FrmStatusView(IEnumerable<EFSystemStatusMsg> statuses)
            : this()
        {
            // ToList turns the projection into a list the grid can bind to; the name gets " - "
            // and the module id only when the id is not empty.
            dtg.DataSource = statuses.Select(msg => new
            {
                Name = Utils.GetModuleName(msg.Module) + (string.IsNullOrEmpty(msg.ModuleID) ? "" : " - " + msg.ModuleID),
                Status = GetStatusImage(msg.Status),
                Other = Utils.GetModuleStateName(msg.Status) + ": " + msg.Description,
            }).ToList();
        }

        /// <summary>
        /// Ok and Error each have their own image, Warning and Recovery share one, and any other
        /// state shows the running image.
        /// </summary>
        private static Image GetStatusImage(ModuleState state)
        {
            switch (state)
            {
                case ModuleState.Ok: return Resources.task_complete;
                case ModuleState.Error: return Resources.task_error;
                case ModuleState.Warning:
                case ModuleState.Recovery: return Resources.task_warning;
                default: return Resources.task_running;
            }
        }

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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmStatusView));
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewImageColumn();
            this.colOther = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.SuspendLayout();
            // 
            // dtg
            // 
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.Status,
            this.colOther});
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "Name";
            resources.ApplyResources(this.colName, "colName");
            this.colName.Name = "colName";
            // 
            // Status
            // 
            this.Status.DataPropertyName = "Status";
            resources.ApplyResources(this.Status, "Status");
            this.Status.Name = "Status";
            // 
            // colOther
            // 
            this.colOther.DataPropertyName = "Other";
            resources.ApplyResources(this.colOther, "colOther");
            this.colOther.Name = "colOther";
            // 
            // FrmStatusView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmStatusView";
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
