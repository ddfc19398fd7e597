using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>Logs (trace level) the keys pressed in a window, named by ParentName.</summary>
	internal class KeyPreviewLogger
	{
		public KeyPreviewLogger(Form form)
		{
			form.KeyPreview = true;
			form.KeyDown += OnKeyDown;
		}

		public string ParentName { get; set; }

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (Log.HasTrace)
				Log.Trace("{0} key {1}", ParentName, e.KeyData);
		}
	}
}
