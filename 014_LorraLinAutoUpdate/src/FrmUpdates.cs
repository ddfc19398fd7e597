/*
 * Lists the update files an Updater can install and lets the user pick one to run. The Updater
 * must be assigned before Files, because assigning Files rebuilds the grid, and that rebuild reads
 * the Updater's versions and tags. Each tag checkbox built from the Updater's tags filters the
 * grid and rebuilds it when toggled. Installing works off the UI thread: the chosen file is
 * copied, then the update runs, and the form is closed through Invoke. Errors reach the user
 * through ShowMsgBox, which marshals the dialog back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.AutoUpdate
{
	public partial class FrmUpdates : Form
	{
		/// <summary>
		/// Source list as given; the grid shows a sorted, tag-filtered copy of it.
		/// </summary>
		private IList<IUpdateFile> _files;
		/// <summary>
		/// Backs the grid. Its "Data" column holds the IUpdateFile itself, so the selected row
		/// leads back to the file without a lookup.
		/// </summary>
		private DataTable _dt;
		private Updater _updater;
		/// <summary>
		/// Set only after a successful copy, so an error message from Update can name the file
		/// being installed.
		/// </summary>
		private IUpdateFile _fileToUpdate;

		public FrmUpdates()
		{
			InitializeComponent();
			// Columns come from the designer and bind by DataPropertyName; the "Data" column has
			// no grid column and stays hidden.
			dtg.AutoGenerateColumns = false;
			_dt = new DataTable();
			_dt.Columns.Add("Order", typeof(int));
			_dt.Columns.Add("Name", typeof(string));
			_dt.Columns.Add("Tags", typeof(string));
			_dt.Columns.Add("Version", typeof(string));
			_dt.Columns.Add("Data", typeof(object));
			dtg.DataSource = _dt;
		}

		public IList<IUpdateFile> Files
		{
			get
			{
				return _files;
			}
			set
			{
				_files = value;
				UpdateDataGrid();
			}
		}

		public Updater Updater
		{
			get
			{
				return _updater;
			}
			set
			{
				_updater = value;
				// Adds one checkbox per tag from the Updater to the flow panel; these boxes are
				// what EnabledTags and DisabledTags read.
				UpdateTags();
			}
		}

		public IEnumerable<string> EnabledTags
		{
			get
			{
				List<string> tags = new List<string>();
				foreach (Control control in flp.Controls)
				{
					CheckBox checkBox = control as CheckBox;
					if (checkBox == null)
					{
						continue;
					}
					if (checkBox.Checked)
					{
						tags.Add((string)checkBox.Tag);
					}
				}
				return tags;
			}
			// Only checks the matching boxes and never unchecks others. Each newly checked box
			// raises CheckedChanged, which rebuilds the grid.
			set
			{
				foreach (Control control in flp.Controls)
				{
					CheckBox checkBox = control as CheckBox;
					if (checkBox == null)
					{
						continue;
					}
					if (value.Contains((string)checkBox.Tag))
					{
						checkBox.Checked = true;
					}
				}
			}
		}

		public IList<string> DisabledTags
		{
			get
			{
				List<string> tags = new List<string>();
				foreach (Control control in flp.Controls)
				{
					CheckBox checkBox = control as CheckBox;
					if (checkBox == null)
					{
						continue;
					}
					if (!checkBox.Checked)
					{
						tags.Add((string)checkBox.Tag);
					}
				}
				return tags;
			}
		}

		private void UpdateDataGrid()
		{
			if (_files == null)
			{
				return;
			}
			// Runs before any row is built, so _updater must already be set.
			lblVersion.Text = string.Format(Properties.Resources.VersionX, _updater.CurrentVersion.ToString());
			List<IUpdateFile> list = new List<IUpdateFile>(_files);
			// CompareFiles puts the newest version first.
			list.Sort(CompareFiles);
			_dt.Clear();
			IEnumerable<string> enabledTags = EnabledTags;
			for (int i = 0; i < list.Count; i++)
			{
				IUpdateFile updateFile = list[i];
				Version version = _updater.ExtractVersion(updateFile.Name);
				// A file with no tags is always shown. A tagged file is shown only if at least one
				// of its tags is checked, so with no boxes checked only untagged files remain.
				if (version.Tags != null && version.Tags.Length != 0 && !version.Tags.Any((string t) => enabledTags.Contains(t)))
				{
					continue;
				}
				DataRow dataRow = _dt.NewRow();
				// Numbers come from the sorted position before filtering, so hidden files leave
				// gaps. If the second newest file is filtered out, the rows read 1 and 3.
				dataRow["Order"] = i + 1;
				// Drops the last four characters of the file name, so "setup_1.2.exe" is shown as
				// "setup_1.2".
				dataRow["Name"] = updateFile.Name.Remove(updateFile.Name.Length - 4);
				dataRow["Data"] = updateFile;
				if (version.Tags != null)
				{
					dataRow["Tags"] = version.TagsString;
				}
				if (version != null)
				{
					dataRow["Version"] = version.DigitsString;
				}
				_dt.Rows.Add(dataRow);
			}
		}

		private IUpdateFile FileToUpdate
		{
			get
			{
				return _fileToUpdate;
			}
			set
			{
				_fileToUpdate = value;
			}
		}

		private int CompareFiles(IUpdateFile a, IUpdateFile b)
		{
			Version versionA = _updater.ExtractVersion(a.Name);
			Version versionB = _updater.ExtractVersion(b.Name);
			// Arguments are swapped to give descending order.
			return versionB.CompareTo(versionA);
		}

		private void btnUpdate_Click(object sender, EventArgs e)
		{
			if (dtg.SelectedRows.Count == 0)
			{
				MessageBox.Show(this, Properties.Resources.PleaseSelectAnUpdate, base.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// Disabling the button also blocks the double-click path, so a second install cannot
			// be queued. Refresh repaints it at once, before the click handler returns.
			btnUpdate.Enabled = false;
			btnUpdate.Refresh();
			DataRowView dataRowView = (DataRowView)dtg.SelectedRows[0].DataBoundItem;
			IUpdateFile updateFile = (IUpdateFile)dataRowView["Data"];
			ThreadPool.QueueUserWorkItem(CopyAndUpdate, updateFile);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Runs on a thread-pool thread after the copy. Whether or not the update fails, the form
		/// is then closed on the UI thread, but only if its window still exists.
		/// </summary>
		private void Update(object state)
		{
			try
			{
				_updater.Update();
			}
			catch (Exception ex)
			{
				string tempPathLine;
				string currentVersionLine;
				string targetVersionLine = string.Format(Properties.Resources.TargetVersion, Updater.UpdatePath + "\\" + FileToUpdate.Name);
				currentVersionLine = string.Format(Properties.Resources.CurrentVersion, Updater.CurrentVersion);
				tempPathLine = string.Format(Properties.Resources.TempPath, _updater.TempLocalInstallFile);
				ShowMsgBox(this, Properties.Resources.ErrorExecutingUpdateContactIt + Environment.NewLine + Environment.NewLine + currentVersionLine + Environment.NewLine + targetVersionLine + Environment.NewLine + tempPathLine + Environment.NewLine + Environment.NewLine + Print.PrintException(ex), Properties.Resources.Updates, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			if (Created)
			{
				try
				{
					Invoke(new Action(Close));
				}
				catch (Exception closeEx)
				{
					Log.Exception("Error closing Update Form", closeEx);
				}
			}
		}

		private void CopyAndUpdate(object state)
		{
			try
			{
				IUpdateFile updateFile = (IUpdateFile)state;
				_updater.Copy(updateFile);
				FileToUpdate = updateFile;
				// Failures of the update itself are handled inside Update, so the catch below
				// reports copy failures.
				Update(null);
			}
			catch (Exception ex)
			{
				string currentVersionLine;
				string pathLine = string.Format(Properties.Resources.Path, Updater.UpdatePath);
				currentVersionLine = string.Format(Properties.Resources.CurrentVersion, Updater.CurrentVersion);
				ShowMsgBox(this, Properties.Resources.ErrorDownloadingUpdateContactIt + Environment.NewLine + Environment.NewLine + currentVersionLine + Environment.NewLine + pathLine + Environment.NewLine + Environment.NewLine + Print.PrintException(ex), Properties.Resources.Updates, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Maps the icon to a log level: Hand gives Error, Exclamation and Asterisk give Warning,
		/// and any other icon gives Info. OK-only dialogs log the text; other dialogs log the
		/// user's answer.
		/// </summary>
		internal DialogResult ShowMsgBoxOnWin_UI(IWin32Window owner, string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			DialogResult dialogResult = MessageBox.Show(str, title, buttons, icon);
			Log.Level level;
			switch (icon)
			{
				case MessageBoxIcon.Hand:
					level = Log.Level.Error;
					break;
				case MessageBoxIcon.Exclamation:
				case MessageBoxIcon.Asterisk:
					level = Log.Level.Warning;
					break;
				default:
					level = Log.Level.Info;
					break;
			}
			MessageBoxButtons messageBoxButtons = buttons;
			if (messageBoxButtons == MessageBoxButtons.OK)
			{
				Log.Write(level, "Alert shown to user: " + str);
			}
			else
			{
				Log.Write(level, $"User answered {dialogResult} to the dialog asking ‘{str}’");
			}
			return dialogResult;
		}

		internal void ShowMsgBox(IWin32Window owner, string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (InvokeRequired)
			{
				// BeginInvoke does not wait, so a background caller carries on and the dialog's
				// result is discarded.
				BeginInvoke(new LorraLin.Common.Utils.RetDeleg<DialogResult, IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon>(ShowMsgBoxOnWin_UI), owner, str, title, buttons, icon);
			}
			else
			{
				ShowMsgBoxOnWin_UI(owner, str, title, buttons, icon);
			}
		}

		private void UpdateTags()
		{
			foreach (string tag in _updater.Tags)
			{
				string normalizedTag = _updater.NormalizeTag(tag);
				CheckBox checkBox = new CheckBox();
				checkBox.AutoSize = true;
				checkBox.Tag = normalizedTag;
				checkBox.Text = normalizedTag;
				checkBox.CheckedChanged += chkTags_CheckedChanged;
				flp.Controls.Add(checkBox);
			}
		}

		private void chkTags_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDataGrid();
		}

		private void dtg_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A negative row index means the header was double-clicked.
			if (e.RowIndex < 0)
			{
				MessageBox.Show(this, Properties.Resources.PleaseSelectAnUpdate, base.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else if (btnUpdate.Enabled)
			{
				btnUpdate_Click(sender, null);
			}
		}
	}
}
