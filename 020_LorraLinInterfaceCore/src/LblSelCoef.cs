using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Label showing a computed coefficient (SetValue). A click copies the value into the target
	/// text box (SetTargetControl) and validates it, unless a BlockReasonCallback gives a reason
	/// to refuse, which is then shown in the tooltip.
	/// </summary>
	internal class LblSelCoef : Label
	{
		/// <summary>Returns null to allow the assignment of value, or the reason it is blocked.</summary>
		public delegate string BlockReasonHandler(object sender, string value);

		public event BlockReasonHandler BlockReasonCallback;

		private Control _target;
		private CancelEventHandler _targetValidating;
		private string _value;
		private string _valueName = "Value";

		/// <summary>Shows why a click was refused (BlockReasonCallback).</summary>
		public ToolTip ToolTip { get; set; }

		/// <summary>The value a click copies into the target; null when there is none.</summary>
		public string Value
		{
			get { return _value; }
			set
			{
				_value = value;
				Cursor = _value == null ? Cursors.Default : Cursors.Hand;
			}
		}

		/// <summary>Name of the value (e.g. the coefficient), logged when it is copied.</summary>
		public string ValueName
		{
			get { return _valueName; }
			set { _valueName = value; }
		}

		/// <summary>Shows the value through format ({0} is the value) and keeps it for a click.</summary>
		public void SetValue(string format, string value)
		{
			Text = string.Format(format, value);
			Value = value;
		}

		public void SetTargetControl(Control target, CancelEventHandler validating)
		{
			_target = target;
			_targetValidating = validating;
		}

		/// <summary>Text set directly (a message, not a value): nothing to copy.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				_value = null;
				Cursor = Cursors.Default;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (_value == null || _target == null)
				return;

			if (BlockReasonCallback != null)
			{
				string reason = BlockReasonCallback(this, _value);
				if (reason != null)
				{
					if (ToolTip != null)
						ToolTip.Show(reason, this, 0, Height, 3000);
					return;
				}
			}

			LorraLin.Logging.Log.Trace("{0}: {1} '{2}' copied to {3}", Name, _valueName, _value, _target.Name);
			_target.Text = _value;
			if (_targetValidating != null)
				_targetValidating(_target, new CancelEventArgs());
		}
	}
}
