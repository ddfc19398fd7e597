using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Combo box whose list follows its data: a change (ScheduleListRefresh, from any thread)
	/// rebuilds the list through UpdateList on the UI thread, or at the next CheckUpdateList or
	/// drop-down while AllowListUpdates is off. UpdateList runs inside the _selfUpdate lock.
	/// </summary>
	public class DynamicComboBox : ComboBox
	{
		protected BoolLock _selfUpdate = new BoolLock();
		protected bool _firstItemIsAllItems;
		private volatile bool _listDirty = true;
		private int _refreshScheduled;

		public DynamicComboBox()
		{
			AllowListUpdates = true;
			DefaultSelectedIndex = -1;
		}

		/// <summary>
		/// While off, refreshes wait for the next CheckUpdateList.
		/// </summary>
		public bool AllowListUpdates { get; set; }

		/// <summary>
		/// Index selected after a rebuild that left nothing selected (-1: none).
		/// </summary>
		public int DefaultSelectedIndex { get; set; }

		public virtual bool FirstItemIsAllItems
		{
			get { return _firstItemIsAllItems; }
			set { _firstItemIsAllItems = value; }
		}

		/// <summary>
		/// Marks the list stale and rebuilds it on the UI thread; calls made before the rebuild
		/// runs are joined into it.
		/// </summary>
		public void ScheduleListRefresh()
		{
			_listDirty = true;
			if (!IsHandleCreated)
				return;
			if (System.Threading.Interlocked.Exchange(ref _refreshScheduled, 1) == 1)
				return;
			BeginInvoke((MethodInvoker)delegate
			{
				_refreshScheduled = 0;
				CheckUpdateList();
			});
		}

		/// <summary>
		/// Rebuilds the list now when it is stale and updates are allowed.
		/// </summary>
		public void CheckUpdateList()
		{
			if (_listDirty && AllowListUpdates)
				ForceUpdateList();
		}

		/// <summary>
		/// Rebuilds the list now, stale or not.
		/// </summary>
		public void ForceUpdateList()
		{
			_listDirty = false;
			using (_selfUpdate.CreateLock())
				UpdateList();
			if (SelectedIndex == -1 && Text.Length == 0 && DefaultSelectedIndex >= 0 && DefaultSelectedIndex < Items.Count)
				SelectedIndex = DefaultSelectedIndex;
		}

		protected virtual void UpdateList()
		{
		}

		protected virtual void RegisterUpdateEvent()
		{
		}

		protected virtual void UnregisterUpdateEvent()
		{
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			RegisterUpdateEvent();
			CheckUpdateList();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			UnregisterUpdateEvent();
			base.OnHandleDestroyed(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			CheckUpdateList();
			base.OnDropDown(e);
		}
	}
}
