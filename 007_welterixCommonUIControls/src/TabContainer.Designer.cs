namespace welterix.Common.UI.Controls
{
    partial class TabContainer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TabContainer
            // 
            this.MouseLeave += new System.EventHandler(this.TabContainer_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TabContainer_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TabContainer_MouseDown);
            this.Resize += new System.EventHandler(this.TabContainer_Resize);
            this.ResumeLayout(false);

        }
    }
}
