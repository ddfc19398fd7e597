using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// A fixed tool-window grid with Name, Status and Other columns, where Status is an image
    /// column. No data source is set here, so rows must expose those names.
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
