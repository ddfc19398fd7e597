using System;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Logs (trace level) the clicks on a window's controls and the values the user leaves in
	/// them, named by ParentName, so that what was done on a ticket can be followed in the log.
	/// Controls added later to a registered control are registered too.
	/// </summary>
	internal class ControlEventLogger
	{
		public string ParentName { get; set; }

		public void RegisterToChildEvents(Control control)
		{
			if (control == null)
				return;
			// Removing first keeps one subscription when a control is registered again.
			UnregisterToChildEvents(control);
			control.Click += OnClick;
			control.Validated += OnValidated;
			control.ControlAdded += OnControlAdded;
			control.ControlRemoved += OnControlRemoved;
			foreach (Control child in control.Controls)
				RegisterToChildEvents(child);
		}

		public void UnregisterToChildEvents(Control control)
		{
			if (control == null)
				return;
			control.Click -= OnClick;
			control.Validated -= OnValidated;
			control.ControlAdded -= OnControlAdded;
			control.ControlRemoved -= OnControlRemoved;
			foreach (Control child in control.Controls)
				UnregisterToChildEvents(child);
		}

		private void OnControlAdded(object sender, ControlEventArgs e)
		{
			RegisterToChildEvents(e.Control);
		}

		private void OnControlRemoved(object sender, ControlEventArgs e)
		{
			UnregisterToChildEvents(e.Control);
		}

		private void OnClick(object sender, EventArgs e)
		{
			if (Log.HasTrace)
				Log.Trace("{0} click {1}", ParentName, ((Control)sender).Name);
		}

		private void OnValidated(object sender, EventArgs e)
		{
			if (Log.HasTrace)
			{
				var control = (Control)sender;
				// Containers carry no value of their own.
				if (control.Controls.Count == 0)
					Log.Trace("{0} value {1}='{2}'", ParentName, control.Name, control.Text);
			}
		}
	}
}
