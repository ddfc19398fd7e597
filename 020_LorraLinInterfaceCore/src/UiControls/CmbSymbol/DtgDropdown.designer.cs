using SafeDataGridView = LorraLin.Interface.Core.TryCatchDataGridView;
namespace LorraLin.Interface.Core.UiControls.CmbSymbol {
    partial class DtgDropdown {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.safeDataGridView1 = new TryCatchDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.safeDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // safeDataGridView1
            // 
            this.safeDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.safeDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.safeDataGridView1.Name = "safeDataGridView1";
            this.safeDataGridView1.Size = new System.Drawing.Size(147, 150);
            this.safeDataGridView1.TabIndex = 0;
            // 
            // DtgDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.safeDataGridView1);
            this.Name = "DtgDropdown";
            ((System.ComponentModel.ISupportInitialize)(this.safeDataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TryCatchDataGridView safeDataGridView1;
    }
}
