/*
 * Runs a background update check and reports it as tasks on a FrmBackgroundOperation. Init must
 * come before Run or AutoInstallTimer, because both use the form and the timer that Init creates.
 * Run checks on a thread-pool thread. When an update is found, it asks yes or no and can arm an
 * auto-install timer. Answering yes or letting the timer expire leads to the same copy-then-update
 * step, and clearing _waitingUserTask makes that step happen at most once per question.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.AutoUpdate
{
	internal class UpdateCheckerOperation : IOperation
	{
		private FrmBackgroundOperation _frm;
		/// <summary>
		/// Non-null only while the yes or no question is open; it guards both the timer and the
		/// copy step.
		/// </summary>
		private FrmBackgroundOperation.TaskId _waitingUserTask;
		private FrmBackgroundOperation.TaskId _copyTask;
		private Updater _updater;
		private System.Windows.Forms.Timer _timer;
		private TimeSpan _autoInstallTimer = TimeSpan.Zero;
		private bool _userAnsweredNo;

		public Updater Checker => _updater;

		public TimeSpan AutoInstallTimer
		{
			get
			{
				return _autoInstallTimer;
			}
			set
			{
				_autoInstallTimer = value;
				UpdateAutoInstallTimer();
			}
		}

		public string UpdatePath
		{
			get
			{
				return _updater.UpdatePath;
			}
			set
			{
				_updater.UpdatePath = value;
			}
		}

		public bool UserAnsweredNo => _userAnsweredNo;

		internal UpdateCheckerOperation(Updater updater)
		{
			_updater = updater;
		}

		public void Init(FrmBackgroundOperation frm)
		{
			_frm = frm;
			_timer = new System.Windows.Forms.Timer();
			_timer.Tick += OnAutoInstallTimer;
			_frm.SetImage(Properties.Resources.tools);
			_frm.SetTitle(Properties.Resources.CheckingForUpdates);
			_frm.SetOperationDesc(Properties.Resources.CheckingForUpdates);
			_frm.SetLabel(_updater.CurrentVersion.ToString());
		}

		public void Run(object state)
		{
			try
			{
				if (!Thread.CurrentThread.IsThreadPoolThread)
				{
					// Re-queues itself so that the check never blocks the caller's thread, such as
					// the UI thread.
					ThreadPool.QueueUserWorkItem(Run);
					return;
				}
				if (Log.HasTrace)
				{
					Log.Trace("UpdateCheckerOperation.Run()");
				}
				FrmBackgroundOperation.TaskId taskId = _frm.CreateTask(string.Format(Properties.Resources.CheckingForUpdatesInX, _updater.UpdatePath), FrmBackgroundOperation.TaskStatus.Running);
				Updater.Status status = _updater.Check();
				// Only Error_NoAccess marks the check task as failed; every other status marks it
				// completed.
				if (status != Updater.Status.Error_NoAccess)
				{
					_frm.UpdateTask(taskId, FrmBackgroundOperation.TaskStatus.Completed);
				}
				else
				{
					_frm.UpdateTask(taskId, FrmBackgroundOperation.TaskStatus.Error);
				}
				switch (status)
				{
					case Updater.Status.Completed_UpdateFound:
					{
						_userAnsweredNo = false;
						_waitingUserTask = _frm.CreateTask(Properties.Resources.WaitingForUserAnswer, FrmBackgroundOperation.TaskStatus.Running);
						UpdateAutoInstallTimer();
						string text = Properties.Resources.VersionXAvailableProgramWillBeRestarted;
						_frm.SetQuestionText(text, _updater.FoundVersion.ToString());
						_frm.AddQuestionOption(Properties.Resources.Yes.ToLower(), text, OnYesToUpdate);
						_frm.AddQuestionOption(Properties.Resources.No.ToLower(), Properties.Resources.No, OnNoToUpdate);
						_frm.Show();
						break;
					}
					case Updater.Status.Completed_NoUpdates:
					{
						FrmBackgroundOperation.TaskId taskId2 = _frm.CreateTask(Properties.Resources.NoUpdateAvailable, FrmBackgroundOperation.TaskStatus.Completed);
						int closeDelay = 0;
						if (_frm.Visible)
						{
							// A visible form stays open for 3000 ms so the user can read the
							// result; a hidden one finishes at once.
							closeDelay = 3000;
						}
						_frm.OperationFinished(this, closeDelay);
						break;
					}
					case Updater.Status.Error_NoAccess:
					{
						int closeDelay2 = 0;
						if (_frm.Visible)
						{
							closeDelay2 = 3000;
						}
						_frm.OperationFinished(this, closeDelay2);
						break;
					}
					default:
						break;
				}
			}
			catch (Exception arg)
			{
				Log.Exception("Unexpected error", arg);
			}
		}

		private void UpdateAutoInstallTimer()
		{
			// A Windows Forms timer must be configured on the UI thread, which also raises its
			// Tick event.
			if (_frm.InvokeRequired)
			{
				_frm.BeginInvoke(new DelegVoid(UpdateAutoInstallTimer));
				return;
			}
			if (Log.HasTrace)
			{
				Log.Trace("UpdateCheckerOperation.UpdateAutoInstallTimer() - _waitingUserTask=" + ((_waitingUserTask == null) ? "(null)" : "(not null)") + " _autoInstallTimer=" + _autoInstallTimer);
			}
			// A zero timer means the question waits for the user with no automatic install.
			if (_waitingUserTask == null || _autoInstallTimer == TimeSpan.Zero)
			{
				Log.Info("AutoUpdate will not install a new version automatically.");
				_timer.Enabled = false;
				return;
			}
			Log.Info("AutoUpdate will install a new version in " + _autoInstallTimer.TotalSeconds + "s.");
			_timer.Enabled = true;
			// A 30-second timer gives an Interval of 30000 ms.
			_timer.Interval = (int)_autoInstallTimer.TotalMilliseconds;
		}

		private void OnYesToUpdate(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_frm.ClearQuestion();
			QueueCopyAndRunInstall();
		}

		private void OnAutoInstallTimer(object sender, EventArgs e)
		{
			if (_waitingUserTask != null)
			{
				// The timer is never stopped after firing, but later ticks do nothing once the
				// task has been cleared.
				QueueCopyAndRunInstall();
			}
		}

		private void QueueCopyAndRunInstall()
		{
			if (_waitingUserTask == null)
			{
				return;
			}
			_frm.UpdateTask(_waitingUserTask, FrmBackgroundOperation.TaskStatus.Completed);
			// Cleared before the copy is queued, so a later Yes click or timer tick returns early.
			_waitingUserTask = null;
			_copyTask = _frm.CreateTask(Properties.Resources.CopyingInstall, FrmBackgroundOperation.TaskStatus.Running);
			ThreadPool.QueueUserWorkItem(CopyAndRunInstall);
		}

		private void CopyAndRunInstall(object state)
		{
			try
			{
				try
				{
					_updater.Copy(_updater.FoundFile);
				}
				catch (Exception ex)
				{
					Log.Warning(Properties.Resources.ErrorCopyingInstall + ": " + ex.Message);
					_frm.UpdateTask(_copyTask, Properties.Resources.ErrorCopyingInstall + ": " + ex.Message, FrmBackgroundOperation.TaskStatus.Error);
					return;
				}
				_frm.UpdateTask(_copyTask, FrmBackgroundOperation.TaskStatus.Completed);
				// Created as Completed, then set again after Update, to Error if it throws.
				FrmBackgroundOperation.TaskId taskId = _frm.CreateTask(Properties.Resources.Updating, FrmBackgroundOperation.TaskStatus.Completed);
				try
				{
					_updater.Update();
				}
				catch (Exception ex2)
				{
					_frm.UpdateTask(taskId, Properties.Resources.ErrorExecutingUpdateContactIt + ": " + Print.PrintException(ex2), FrmBackgroundOperation.TaskStatus.Error);
					return;
				}
				_frm.UpdateTask(taskId, FrmBackgroundOperation.TaskStatus.Completed);
			}
			catch (Exception arg)
			{
				Log.Exception("Unexpected error", arg);
			}
		}

		private void OnNoToUpdate(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_userAnsweredNo = true;
			// Clearing the task keeps a pending timer tick from installing anyway.
			_waitingUserTask = null;
			_frm.OperationFinished(this, 0);
		}
	}
}
