using System;
using System.Threading;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Shows on a label of the robot order list how far the history of robot orders has come: the
	/// robot orders and executions received, or the text HistoryManager forces (the days still
	/// pending, all received). The receivers call it from their threads; the label is written on
	/// its own.
	/// </summary>
	internal class HistoryLoaderLabelProgress
	{
		private int _numVos;
		private int _numVes;
		private string _forceText;

		public Label Label { get; set; }

		public string ForceText
		{
			get { return _forceText; }
			set
			{
				_forceText = value;
				UpdateLabel();
			}
		}

		public void ReceivedVo(VirtualOrder vo)
		{
			Interlocked.Increment(ref _numVos);
			UpdateLabel();
		}

		public void ReceivedVe(VirtualExecReport ve)
		{
			Interlocked.Increment(ref _numVes);
			UpdateLabel();
		}

		public void Hide()
		{
			RunOnLabel(label => label.Visible = false);
		}

		private void UpdateLabel()
		{
			string text = _forceText ?? string.Format("{0}: {1} {2}, {3} execuções", Properties.Resources.Received, _numVos, Properties.Resources.Orders, _numVes);
			RunOnLabel(label =>
			{
				label.Text = text;
				label.Visible = true;
			});
		}

		private void RunOnLabel(Action<Label> action)
		{
			Label label = Label;
			if (label == null || label.IsDisposed)
				return;
			if (label.InvokeRequired)
				label.BeginInvoke(action, label);
			else
				action(label);
		}
	}
}
