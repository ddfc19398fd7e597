using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Progress box of a long task: a title, a bar and a "{0} of {1}" line (ItemName is its format).
	/// The task may run on another thread: Title and SetProgress update the controls on the UI thread.
	/// The task stops when Canceled is set.
	/// </summary>
	public class UcProgress : UserControl
	{
		readonly Label _lblTitle = new Label();
		readonly ProgressBar _progressBar = new ProgressBar();
		readonly Label _lblItems = new Label();

		public UcProgress()
		{
			_lblTitle.Dock = DockStyle.Top;
			_lblTitle.Font = new Font(Font, FontStyle.Bold);
			_lblTitle.Height = 20;
			_progressBar.Dock = DockStyle.Top;
			_progressBar.Height = 18;
			_lblItems.Dock = DockStyle.Top;
			_lblItems.Height = 20;
			Controls.Add(_lblItems);
			Controls.Add(_progressBar);
			Controls.Add(_lblTitle);
			Padding = new Padding(6);
		}

		public bool Canceled { get; set; }

		public string Title
		{
			get { return _lblTitle.Text; }
			set
			{
				if (InvokeRequired)
					BeginInvoke(new MethodInvoker(() => Title = value));
				else
					_lblTitle.Text = value;
			}
		}

		/// <summary>
		/// Format of the count line: {0} items done, {1} in all.
		/// </summary>
		public string ItemName { get; set; }

		public bool ProgressVisible
		{
			get { return _progressBar.Visible; }
			set { _progressBar.Visible = value; }
		}

		public void SetProgress(int done, int total)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() => SetProgress(done, total)));
				return;
			}
			_progressBar.Maximum = total < 1 ? 1 : total;
			_progressBar.Value = done < 0 ? 0 : done > _progressBar.Maximum ? _progressBar.Maximum : done;
			_lblItems.Text = string.IsNullOrEmpty(ItemName) ? string.Empty : string.Format(ItemName, done, total);
			Refresh();
		}
	}
}
