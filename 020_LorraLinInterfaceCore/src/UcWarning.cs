using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Warning box of an order ticket. Each warning has a code and a message; while any warning
	/// is active (not ignored) the ticket does not execute. The user may ignore a warning with its
	/// link: on this ticket only, or, with AllowIgnoreOnGroup, on every ticket of the same group
	/// (strategy). NoIgnore warnings have no link.
	/// </summary>
	public class UcWarning : UserControl
	{
		public enum WarningOptions
		{
			AllowIgnore,
			AllowIgnoreOnGroup,
			NoIgnore
		}

		class Warning
		{
			public string Code;
			public WarningOptions Options;
			public string Message;
		}

		/// <summary>
		/// Codes ignored per group, shared by every ticket.
		/// </summary>
		static readonly Dictionary<string, HashSet<string>> _ignoredOnGroup = new Dictionary<string, HashSet<string>>();

		readonly List<Warning> _warnings = new List<Warning>();
		readonly HashSet<string> _ignored = new HashSet<string>();
		readonly TableLayoutPanel _table = new TableLayoutPanel();
		readonly ToolTip _toolTip = new ToolTip();
		string _groupId = string.Empty;
		string _groupName = string.Empty;
		bool _forceInvisible;
		bool _wasEverVisible;

		public UcWarning()
		{
			_table.ColumnCount = 2;
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.AutoSize = true;
			_table.Dock = DockStyle.Top;
			Controls.Add(_table);
			Visible = false;
		}

		/// <summary>
		/// Raised after the shown warnings change.
		/// </summary>
		public event Action Updated;

		/// <summary>
		/// Raised when this ticket ignores or un-ignores a warning for its whole group.
		/// </summary>
		public event Action<object> IgnoredOnGroupUpdated;

		/// <summary>
		/// Keeps the box hidden whatever it holds.
		/// </summary>
		public bool ForceInvisible
		{
			get { return _forceInvisible; }
			set
			{
				_forceInvisible = value;
				UpdateData();
			}
		}

		/// <summary>
		/// Messages of the warnings not ignored.
		/// </summary>
		public ICollection<string> ActiveWarnings
		{
			get
			{
				var result = new List<string>();
				foreach (Warning w in _warnings)
					if (!IsIgnored(w))
						result.Add(w.Message);
				return result;
			}
		}

		public bool HasActiveWarnings()
		{
			foreach (Warning w in _warnings)
				if (!IsIgnored(w))
					return true;
			return false;
		}

		/// <summary>
		/// Once shown the box keeps its place (empty) instead of making the ticket jump; this marks
		/// it as shown already.
		/// </summary>
		public void ForceWasEverVisible()
		{
			_wasEverVisible = true;
			UpdateData();
		}

		/// <summary>
		/// Group (strategy) whose ignored warnings this ticket shares.
		/// </summary>
		public void SetGroup(string groupId, string groupName)
		{
			_groupId = groupId ?? string.Empty;
			_groupName = groupName ?? string.Empty;
			UpdateData();
		}

		public void AddWarning(string code, string message, params object[] args)
		{
			AddWarning(code, WarningOptions.AllowIgnore, message, args);
		}

		/// <summary>
		/// Adds or replaces the warning of this code; message is a format for args.
		/// </summary>
		public void AddWarning(string code, WarningOptions options, string message, params object[] args)
		{
			string text = args != null && args.Length != 0 ? string.Format(message, args) : message;
			Warning w = Find(code);
			if (w != null && w.Options == options && w.Message == text)
				return;
			if (w == null)
			{
				w = new Warning { Code = code };
				_warnings.Add(w);
			}
			w.Options = options;
			w.Message = text;
			UpdateData();
		}

		public void RemoveWarning(string code)
		{
			Warning w = Find(code);
			if (w == null)
				return;
			_warnings.Remove(w);
			UpdateData();
		}

		/// <summary>
		/// Makes the warning of this code count again, on this ticket and in its group.
		/// </summary>
		public void ClearWarningIgnore(string code)
		{
			bool changed = _ignored.Remove(code);
			HashSet<string> group;
			bool groupChanged = _ignoredOnGroup.TryGetValue(_groupId, out group) && group.Remove(code);
			if (changed || groupChanged)
				UpdateData();
			if (groupChanged && IgnoredOnGroupUpdated != null)
				IgnoredOnGroupUpdated(this);
		}

		/// <summary>
		/// Rebuilds the box from the warnings and their ignores.
		/// </summary>
		public void UpdateData()
		{
			_table.SuspendLayout();
			var old = new Control[_table.Controls.Count];
			_table.Controls.CopyTo(old, 0);
			_table.Controls.Clear();
			foreach (Control c in old)
				c.Dispose();
			_table.RowStyles.Clear();
			int row = 0;
			foreach (Warning w in _warnings)
			{
				if (IsIgnored(w))
					continue;
				_table.RowCount = row + 1;
				_table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				var lbl = new Label { Text = w.Message, AutoSize = true, MaximumSize = new Size(Math.Max(Width - 90, 50), 0), Margin = new Padding(3) };
				_table.Controls.Add(lbl, 0, row);
				if (w.Options != WarningOptions.NoIgnore)
				{
					var lnk = new LinkLabel { Text = "Ignorar", AutoSize = true, Tag = w, Margin = new Padding(3) };
					if (w.Options == WarningOptions.AllowIgnoreOnGroup && _groupName.Length != 0)
						_toolTip.SetToolTip(lnk, "Ignorar em " + _groupName);
					lnk.LinkClicked += OnIgnoreClicked;
					_table.Controls.Add(lnk, 1, row);
				}
				++row;
			}
			_table.ResumeLayout();
			if (row != 0)
			{
				_wasEverVisible = true;
				Height = _table.PreferredSize.Height + Padding.Vertical;
			}
			Visible = !_forceInvisible && (row != 0 || _wasEverVisible);
			if (Updated != null)
				Updated();
		}

		void OnIgnoreClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Warning w = (Warning)((Control)sender).Tag;
			if (w.Options == WarningOptions.AllowIgnoreOnGroup)
			{
				HashSet<string> group;
				if (!_ignoredOnGroup.TryGetValue(_groupId, out group))
					_ignoredOnGroup[_groupId] = group = new HashSet<string>();
				group.Add(w.Code);
				UpdateData();
				if (IgnoredOnGroupUpdated != null)
					IgnoredOnGroupUpdated(this);
			}
			else
			{
				_ignored.Add(w.Code);
				UpdateData();
			}
		}

		bool IsIgnored(Warning w)
		{
			if (w.Options == WarningOptions.NoIgnore)
				return false;
			if (_ignored.Contains(w.Code))
				return true;
			HashSet<string> group;
			return w.Options == WarningOptions.AllowIgnoreOnGroup && _ignoredOnGroup.TryGetValue(_groupId, out group) && group.Contains(w.Code);
		}

		Warning Find(string code)
		{
			foreach (Warning w in _warnings)
				if (w.Code == code)
					return w;
			return null;
		}
	}
}
