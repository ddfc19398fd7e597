using System.Threading;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Shows on Label how far a history request went: the orders and executions received so
	/// far, or ForceText while one is set. Fed from the connection's thread; the label is
	/// written on its UI thread.
	/// </summary>
	internal class HistoryLoaderLabelProgress
	{
		private int _orders;
		private int _executions;
		private volatile string _forceText;

		public Label Label { get; set; }

		/// <summary>
		/// A text shown instead of the counts; null starts counting again from zero.
		/// </summary>
		public string ForceText
		{
			get { return _forceText; }
			set
			{
				_forceText = value;
				if (value == null)
				{
					Interlocked.Exchange(ref _orders, 0);
					Interlocked.Exchange(ref _executions, 0);
					return;
				}
				UpdateLabel();
			}
		}

		public void ReceivedVo(VirtualOrder vo)
		{
			Interlocked.Increment(ref _orders);
			UpdateLabel();
		}

		public void ReceivedVe(VirtualExecReport ve)
		{
			Interlocked.Increment(ref _executions);
			UpdateLabel();
		}

		public void Hide()
		{
			Invoke(delegate { Label.Visible = false; });
		}

		private void UpdateLabel()
		{
			Invoke(delegate
			{
				Label.Text = _forceText ?? string.Format("Recebidas {0} ordens e {1} execuções...", _orders, _executions);
				Label.Visible = true;
			});
		}

		private void Invoke(MethodInvoker action)
		{
			var label = Label;
			if (label == null || label.IsDisposed)
				return;
			if (!label.IsHandleCreated || !label.InvokeRequired)
				action();
			else
				label.BeginInvoke(action);
		}
	}
}
