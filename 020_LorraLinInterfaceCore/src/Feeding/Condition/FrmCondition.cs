/*
 * Hosts one condition editor control filling the form and gives every nested control implementing
 * ITooltipProvider the form's shared ToolTip.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
	public class FrmCondition: Form
	{
		public FrmCondition()
		{
			InitializeComponent();
		}

		public Control ConditionControl
		{
			get { return _conditionControl; }
			// A replaced control is removed but not disposed; value must be non-null since its
			// Dock is set, and tooltips reach only controls already in its tree at this moment,
			// walked depth-first by AssignTooltips.
			set {
				if (_conditionControl != null)
					this.Controls.Remove(_conditionControl);

				_conditionControl = value;
				value.Dock = DockStyle.Fill;
				this.Controls.Add(value);
				AssignTooltips(value);
			}
		}

		private void AssignTooltips(Control control) {
			var ttp = control as ITooltipProvider;
			if (ttp != null)
				ttp.ToolTip = this.toolTip;

			foreach (Control child in control.Controls)
				AssignTooltips(child);
		}

		private Control _conditionControl;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;

        protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// FrmCondition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(493, 262);
			this.Name = "FrmCondition";
			this.Text = "Form1";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
