using System;
using System.Windows.Forms;

namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// The program's entry to updates: checks in the background window and lists the updates.
	/// </summary>
	public class UpdaterUI
	{
		private Updater _updater = new Updater();
		private UpdateCheckerOperation _operation;
		private TimeSpan _autoInstallTimer = TimeSpan.Zero;

		public Updater Updater
		{
			get { return _updater; }
		}

		/// <summary>
		/// Time after which a found update installs without an answer; zero never. Applies to a
		/// check still running too.
		/// </summary>
		public TimeSpan AutoInstallTimer
		{
			get { return _autoInstallTimer; }
			set
			{
				_autoInstallTimer = value;
				if (_operation != null && !FrmBackgroundOperation.IsOperationFinished(_operation))
					_operation.AutoInstallTimer = value;
			}
		}

		public bool UserAnsweredNo
		{
			get { return _operation != null && _operation.UserAnsweredNo; }
		}

		/// <summary>
		/// Checks for a newer file whose name holds none of ignoredTags; the window shows
		/// after suppressVisibilityFor ms (0 at once) or when an update is found. A check still
		/// running is left alone.
		/// </summary>
		public void CheckForUpdates(int suppressVisibilityFor, TimeSpan autoInstallTimer, string[] ignoredTags)
		{
			if (_operation != null && !FrmBackgroundOperation.IsOperationFinished(_operation))
				return;
			_updater.IgnoredTags = ignoredTags;
			_autoInstallTimer = autoInstallTimer;
			_operation = new UpdateCheckerOperation(_updater);
			FrmBackgroundOperation.RunOperationsInBackground(new IOperation[] { _operation }, Screen.PrimaryScreen, suppressVisibilityFor);
			_operation.AutoInstallTimer = autoInstallTimer;
		}

		/// <summary>
		/// Lists every update file, newest first, with the given tags (e.g. "RC") checked.
		/// </summary>
		public void ShowAvailableUpdates(IWin32Window owner, params string[] enabledTags)
		{
			using (FrmUpdates frm = new FrmUpdates())
			{
				frm.Updater = _updater;
				frm.EnabledTags = enabledTags;
				frm.Files = _updater.GetUpdateFiles();
				frm.ShowDialog(owner);
			}
		}
	}
}
