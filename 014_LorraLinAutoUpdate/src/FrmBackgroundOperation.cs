/*
 * Runs update operations one at a time in a single topmost progress window, held in s_instance and
 * placed in the bottom-right corner of a given screen. RunOperationsInBackground creates the
 * window or adds to its queue. Each operation gets the form through Init, reports rows with
 * CreateTask and UpdateTask, may ask a question with clickable options, and calls
 * OperationFinished. OperationFinished then starts the next queued operation, or closes the window
 * at once, after a delay, or not at all. Control updates made from other threads are re-posted
 * through BeginInvoke.
 */
using System;
using LorraLin.AutoUpdate.Properties;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.AutoUpdate
{
	internal partial class FrmBackgroundOperation : Form
	{
		// --- Single instance -----------------
		private static FrmBackgroundOperation s_instance;
		// -------------------------------------

		private int				_keepWindow = 0;
		private Screen			_screen;
		/// <summary>
		/// Operations still waiting; the running one has been removed by Dequeue and is held in
		/// _activeOperation instead.
		/// </summary>
		private Queue<IOperation>   _operations;
		/// <summary>
		/// Null while nothing runs; RunOperationsInBackground uses that to decide whether it must
		/// start the queue itself.
		/// </summary>
		private IOperation		_activeOperation;

		#region Constructor

		protected FrmBackgroundOperation(Screen screen)
		{
			InitializeComponent();
			_screen = screen;
		}

		#endregion

		#region Properties

		internal Queue<IOperation> Operations
		{
			get { return _operations; }
			set { _operations = value; }
		}

		/// <summary>
		/// Delay in milliseconds before a hidden form shows itself; setting it restarts tmShow so
		/// the delay counts from now.
		/// </summary>
		internal int ShowTimer
		{
			get { return tmShow.Interval; }
			set
			{
				tmShow.Interval = value;
				tmShow.Stop();
				tmShow.Start();
			}
		}

		#endregion

		/// <summary>
		/// Hides Form.Show so it can be called from any thread; a form that is already visible is
		/// left as is.
		/// </summary>
		public void Show()
		{
			if (this.Visible) return;

			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegVoid(base.Show));
			}
			else
				base.Show();
		}

		#region Interface with IOperation.

		/// <summary>
		/// The returned TaskId is the handle an operation keeps to update its row later; the row
		/// itself is built on the calling thread.
		/// </summary>
		internal TaskId CreateTask(string description, TaskStatus status)
		{
			if (Log.HasTrace) Log.Trace("FrmBackgroundOperation.CreateTask( {0}, {1} )", description, status.ToString());

			TaskId id = new TaskId();
			var item = new ListViewItem();
			item.Text = description;
			item.Tag = id;
			// TaskStatus values double as imageList indexes: NotStarted 0 shows the blank image,
			// Running 1, Completed 2, Error 3, Warning 4.
			item.ImageIndex = (int)status;
			id.item = item;

			// Adding the row may be posted to the UI thread, so the id can be returned before the
			// row is in the list.
			CreateTaskItem(item);
			return id;
		}

		internal void UpdateTask(TaskId id, TaskStatus status)
		{
			if (id == null)
				throw new NullReferenceException("Error in FrmBackgroundOperation.UpdateTask() - 'id' can't be null");
			if (id.item == null)
				throw new NullReferenceException("Error in FrmBackgroundOperation.UpdateTask() - 'id.item' can't be null");

			ListViewItem item = id.item;
			if (Log.HasTrace) Log.Trace("FrmBackgroundOperation.UpdateTask( {0}, {1} )", item.Text, status);

			UpdateTaskItemImageIndex(item, (int)status);
		}

		internal void UpdateTask(TaskId id, string text, TaskStatus status)
		{
			ListViewItem item = id.item;
			if (Log.HasTrace) Log.Trace("FrmBackgroundOperation.UpdateTask( {0}, {1}, {2} )", item.Text, text, status);

			UpdateTaskItemText(item, text);
			UpdateTaskItemImageIndex(item, (int)status);
		}

		internal string GetTaskText(TaskId id)
		{
			ListViewItem item = id.item;
			return item.Text;
		}

		internal void SetImage(Image image)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<Image>(SetImage), image);
			}
			else
				pic.Image = image;
		}

		internal void SetTitle(string title)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<string>(SetTitle), title);
			}
			else
				this.Text = title;
		}

		internal void SetLabel(string label)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<string>(SetLabel), label);
			}
			else
				lblVersion.Text = String.Format(Resources.VersionX, label);
		}

		internal void SetOperationDesc(string value)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<string>(SetOperationDesc), value);
			}
			else
				lblOperationDesc.Text = value;
		}

		#endregion

		#region Interface with FrmBackgroundOperation

		/// <summary>
		/// The order must match the image order in imageList, because CreateTask and UpdateTask
		/// cast the status straight to an image index.
		/// </summary>
		internal enum TaskStatus { NotStarted, Running, Completed, Error, Warning }

		internal class TaskId
		{
			internal ListViewItem item;
		}

		/// <summary>
		/// suppressVisibilityFor is the number of milliseconds a new window stays hidden, and 0
		/// shows it at once; the value is ignored when a window already exists.
		/// </summary>
		internal static void RunOperationsInBackground(IEnumerable<IOperation> operations, Screen screen, int suppressVisibilityFor)
		{
			if (operations == null)
				throw new NullReferenceException("Parameter 'operations' can't be null.");

			if (Log.HasTrace) Log.Trace("FrmBackgroundOperation.RunOperationsInBackground");

			// Asociamos las nuevas operaciones al formulario
			if (s_instance == null)
			{
				s_instance = new FrmBackgroundOperation(screen);
				s_instance.MoveToCorner();
				if (suppressVisibilityFor == 0)
				{
					s_instance.Show();
				}
				else
				{
					s_instance.ShowTimer = suppressVisibilityFor;
					// Creating the handle without showing the form lets BeginInvoke work while it
					// is hidden, so operations on other threads can still report progress.
					s_instance.CreateHandle();
				}

				// The first batch must hold at least one operation, since
				// RunFirstAvailableOperation dequeues without checking.
				s_instance.Operations = new Queue<IOperation>(operations);
				s_instance.RunFirstAvailableOperation();
			}
			else
			{
				// Read before enqueuing: a running operation's OperationFinished will pick up the
				// new ones, so only an idle window is restarted here.
				bool idle = s_instance._activeOperation == null;
				foreach (IOperation operation in operations)
					s_instance.Operations.Enqueue(operation);
				if (idle && s_instance.Operations.Count > 0)
				{
					// Stops an auto-close left pending by the previous batch, so the window is not
					// closed under the new operation.
					s_instance.tmClose.Enabled = false;
					s_instance.RunFirstAvailableOperation();
				}
			}
		}


		/// <summary>
		/// keepWindow is how many milliseconds the window stays open after the last operation: 0
		/// closes it at once, and int.MaxValue keeps it open until the user closes it.
		/// </summary>
		internal void OperationFinished(IOperation operation, int keepWindow)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<IOperation, int>(OperationFinished), operation, keepWindow);
			}
			else
			{
				// Keeps the largest value reported so far. For example, operations finishing with
				// 0, 5000 and 2000 leave 5000, so the window closes 5 seconds after the last one.
				_keepWindow = Math.Max(_keepWindow, keepWindow);

				if (_operations.Count == 0)
				{
					// No more operations to process, close
					_activeOperation = null;
					if (_keepWindow == 0)
					{
						CloseForm();
					}
					else
					{
						this.btnCancel.Text = "&Fechar";
						// int.MaxValue starts no timer, so only the button closes the window.
						if (_keepWindow != int.MaxValue)
						{
							this.tmClose.Interval = _keepWindow;
							this.tmClose.Enabled = true;
						}
					}
				}
				else
				{
					RunFirstAvailableOperation();
				}
			}
		}

		/// <summary>
		/// An operation counts as finished once it is neither running nor queued; with no window at
		/// all, every operation counts as finished.
		/// </summary>
		internal static bool IsOperationFinished(IOperation operation)
		{
			if (s_instance == null)
				return true;

			if (s_instance._activeOperation == operation)
				return false;

			if (s_instance._operations != null && s_instance._operations.Contains(operation))
				return false;

			return true;
		}

		internal void SetQuestionText(string text)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<string>(SetQuestionText), text);
			}
			else
			{
				flpQuestion.Controls.Clear();
				flpQuestion.Visible = true;
				Label lbl = new Label();
				lbl.Text = text;
				lbl.AutoSize = true;
				// Caps the label at the panel width so long text wraps; the huge height leaves its
				// vertical growth unbounded.
				lbl.MaximumSize = new Size(flpQuestion.Width, 1000000);
				flpQuestion.Controls.Add(lbl);
				// The break puts the options that AddQuestionOption adds next on the line below
				// the question text.
				flpQuestion.SetFlowBreak(lbl, true);
			}
		}

		internal void SetQuestionText(string format, params object[] args)
		{
			SetQuestionText(String.Format(format, args));
		}

		/// <summary>
		/// Appends one clickable option to the current question; call it after SetQuestionText,
		/// which clears the panel.
		/// </summary>
		internal void AddQuestionOption(string text, string accessibleDescription, LinkLabelLinkClickedEventHandler callback)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<string, string, LinkLabelLinkClickedEventHandler>(AddQuestionOption), text, accessibleDescription, callback);
			}
			else
			{
				LinkLabel lnk = new LinkLabel();
				lnk.Text = text;
				lnk.LinkClicked += callback;
				lnk.AutoSize = true;
				lnk.AccessibleName = accessibleDescription;
				flpQuestion.Controls.Add(lnk);
				Application.DoEvents();
			}
		}

		internal void ClearQuestion()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegVoid(ClearQuestion));
			}
			else
			{
				flpQuestion.Visible = false;
				flpQuestion.Controls.Clear();
			}
		}

		#endregion

		#region Private methods

		private void CreateTaskItem(ListViewItem item)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<ListViewItem>(CreateTaskItem), item);
			}
			else
			{
				lstTasks.Items.Add(item);
				lstTasks.EnsureVisible(item.Index);
			}
		}

		private void UpdateTaskItemText(ListViewItem item, string text)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<ListViewItem, string>(UpdateTaskItemText), item, text);
			}
			else
			{
				item.Text = text;

				// Cuando el texto contenga un retorno de carro, lo visualizamos mediante
				// un tooltip con el caracter de nueva línea sustituido por la barra invertida
				try
				{
					// For example, Copying, a newline and app.dll give the tooltip
					// Copying\app.dll; single-line text clears any earlier tooltip.
					if (text.Contains(System.Environment.NewLine))
						item.ToolTipText = text.Replace(System.Environment.NewLine, @"\");
					else
						item.ToolTipText = null;
				}
				catch (Exception e)
				{
					Log.Exception("Error setting background operation item ToolTip", e);
				}

				// Index is -1 while the row is not yet in the list, for instance when a posted
				// CreateTaskItem has not run yet.
				if (item.Index != -1)
					lstTasks.EnsureVisible(item.Index);
			}
		}

		private void UpdateTaskItemImageIndex(ListViewItem item, int imageIndex)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Deleg<ListViewItem, int>(UpdateTaskItemImageIndex), item, imageIndex);
			}
			else
			{
				item.ImageIndex = imageIndex;
				// Si el item no se ha podido añadir con el texto largo, no hay item.Index
				if (item.Index != -1)
					lstTasks.EnsureVisible(item.Index);
			}
		}

		/// <summary>
		/// Clears the rows of the previous operation, hands the form to the next one through Init,
		/// then starts it.
		/// </summary>
		private void RunFirstAvailableOperation()
		{
			_activeOperation = _operations.Dequeue();
			lstTasks.Items.Clear();
			_activeOperation.Init(this);
			_activeOperation.Run(null);
		}

		private void MoveToCorner()
		{
			Rectangle desktop = _screen.WorkingArea;
			// Takes the bottom-right corner of the working area minus the form size, then leaves a
			// 20-pixel margin: a 1920x1040 area at the origin and a 400x300 form give (1500, 720).
			Point location = (desktop.Location + desktop.Size) - this.Size;
			location.X -= 20; // Dejamos un pequeño hueco con el borde derecho
			location.Y -= 20; // Dejamos un pequeño hueco con el borde inferior
			this.Location = location;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			CloseForm();
		}

		private void tmShow_Tick(object sender, EventArgs e)
		{
			this.Show();
			tmShow.Enabled = false;
		}

		private void tmClose_Tick(object sender, EventArgs e)
		{
			tmClose.Enabled = false;
			CloseForm();
		}

		/// <summary>
		/// Clearing s_instance first means the next RunOperationsInBackground builds a new window
		/// instead of reusing this closed one.
		/// </summary>
		private void CloseForm()
		{
			// El formulario lo cerramos, y lo eliminamos del pool ya que no se
			// puede reutilizar.
			s_instance = null;
			Close();
		}

		/// <summary>
		/// The list has one headerless column; sizing it to the client width makes each row span
		/// the whole list.
		/// </summary>
		private void FrmBackgroundOperation_Resize(object sender, EventArgs e)
		{
			// Que el ancho del ListView se ajuste a su contenedor
			lstTasks.Columns[0].Width = lstTasks.ClientSize.Width;
		}

		/// <summary>
		/// With the queue emptied, an OperationFinished still posted through BeginInvoke finds
		/// nothing to dequeue and starts no further operation.
		/// </summary>
		private void FrmBackgroundOperation_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Log.HasTrace) Log.Trace("FrmBackgroundOperation_FormClosed");
			// Evita todos los eventos que pudieran estar lanzados 
			// (en algunas ocasiones se apila un OperationFinish sobre el BeginInvoke)
			if (_operations != null)
				_operations.Clear();
			s_instance = null;
		}

		private void FrmBackgroundOperation_Shown(object sender, EventArgs e)
		{
			// Once the form is on screen, the delay timer must not fire again.
			if (this.Visible)
				tmShow.Stop();
		}
		#endregion
	}
}
