using System;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Logs (trace level) the clicks on a window's controls and the values the user leaves in
	/// them, named "ParentName.ControlName", so a ticket's use can be followed in the log.
	/// </summary>
	internal class ControlEventLogger
	{
		public string ParentName { get; set; }

		/// <summary>Logs the events of control and all its children (also those added later).</summary>
		public void RegisterToChildEvents(Control control)
		{
			if (control == null)
				return;
			control.Click += OnClick;
			control.Leave += OnLeave;
			control.ControlAdded += OnControlAdded;
			foreach (Control child in control.Controls)
				RegisterToChildEvents(child);
		}

		public void UnregisterToChildEvents(Control control)
		{
			if (control == null)
				return;
			control.Click -= OnClick;
			control.Leave -= OnLeave;
			control.ControlAdded -= OnControlAdded;
			foreach (Control child in control.Controls)
				UnregisterToChildEvents(child);
		}

		private void OnControlAdded(object sender, ControlEventArgs e)
		{
			RegisterToChildEvents(e.Control);
		}

		private void OnClick(object sender, EventArgs e)
		{
			if (Log.HasTrace)
				Log.Trace("{0}.{1} clicked", ParentName, ((Control)sender).Name);
		}

		private void OnLeave(object sender, EventArgs e)
		{
			var c = (Control)sender;
			if (Log.HasTrace && (c is TextBoxBase || c is ComboBox || c is NumericUpDown))
				Log.Trace("{0}.{1} left with '{2}'", ParentName, c.Name, c.Text);
		}
	}
}
