namespace WELTERIX.Common.Forms
{
    partial class MacForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacForm));
            this.tlpMainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbMachine = new System.Windows.Forms.GroupBox();
            this.tlpAddresses = new System.Windows.Forms.TableLayoutPanel();
            this.lblDisabledMacs = new System.Windows.Forms.Label();
            this.lblEnabledMacs = new System.Windows.Forms.Label();
            this.lbEnabledMacs = new System.Windows.Forms.ListBox();
            this.lbDisabledMacs = new System.Windows.Forms.ListBox();
            this.tlpMainLayout.SuspendLayout();
            this.gbMachine.SuspendLayout();
            this.tlpAddresses.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMainLayout
            // 
            resources.ApplyResources(this.tlpMainLayout, "tlpMainLayout");
            this.tlpMainLayout.Controls.Add(this.btnOK, 0, 1);
            this.tlpMainLayout.Controls.Add(this.gbMachine, 0, 0);
            this.tlpMainLayout.Name = "tlpMainLayout";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // gbMachine
            // 
            this.gbMachine.Controls.Add(this.tlpAddresses);
            resources.ApplyResources(this.gbMachine, "gbMachine");
            this.gbMachine.Name = "gbMachine";
            this.gbMachine.TabStop = false;
            // 
            // tlpAddresses
            // 
            resources.ApplyResources(this.tlpAddresses, "tlpAddresses");
            this.tlpAddresses.Controls.Add(this.lblDisabledMacs, 2, 0);
            this.tlpAddresses.Controls.Add(this.lblEnabledMacs, 0, 0);
            this.tlpAddresses.Controls.Add(this.lbEnabledMacs, 0, 1);
            this.tlpAddresses.Controls.Add(this.lbDisabledMacs, 2, 1);
            this.tlpAddresses.Name = "tlpAddresses";
            // 
            // lblDisabledMacs
            // 
            resources.ApplyResources(this.lblDisabledMacs, "lblDisabledMacs");
            this.lblDisabledMacs.Name = "lblDisabledMacs";
            // 
            // lblEnabledMacs
            // 
            resources.ApplyResources(this.lblEnabledMacs, "lblEnabledMacs");
            this.lblEnabledMacs.Name = "lblEnabledMacs";
            // 
            // lbEnabledMacs
            // 
            resources.ApplyResources(this.lbEnabledMacs, "lbEnabledMacs");
            this.lbEnabledMacs.FormattingEnabled = true;
            this.lbEnabledMacs.Name = "lbEnabledMacs";
            this.lbEnabledMacs.Sorted = true;
            this.lbEnabledMacs.SelectedIndexChanged += new System.EventHandler(this.lbEnabledMacs_SelectedIndexChanged);
            this.lbEnabledMacs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbEnabledMacs_KeyDown);
            // 
            // lbDisabledMacs
            // 
            resources.ApplyResources(this.lbDisabledMacs, "lbDisabledMacs");
            this.lbDisabledMacs.FormattingEnabled = true;
            this.lbDisabledMacs.Name = "lbDisabledMacs";
            this.lbDisabledMacs.Sorted = true;
            this.lbDisabledMacs.SelectedIndexChanged += new System.EventHandler(this.lbDisabledMacs_SelectedIndexChanged);
            this.lbDisabledMacs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbDisabledMacs_KeyDown);
            // 
            // MacForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tlpMainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MacForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.MacForm_Load);
            this.tlpMainLayout.ResumeLayout(false);
            this.gbMachine.ResumeLayout(false);
            this.tlpAddresses.ResumeLayout(false);
            this.tlpAddresses.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMainLayout;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbMachine;
        private System.Windows.Forms.TableLayoutPanel tlpAddresses;
        private System.Windows.Forms.Label lblDisabledMacs;
        private System.Windows.Forms.Label lblEnabledMacs;
        private System.Windows.Forms.ListBox lbEnabledMacs;
        private System.Windows.Forms.ListBox lbDisabledMacs;
    }
}
