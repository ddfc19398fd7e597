/*
 * Lists orders in error state, each row tagged with its numeric id, and resumes them in batches.
 * Resume takes only the rows fully visible in the list, removes them, and sends one report with
 * Queued status for those ids to the order control fetched from the registry. If rows remain, the
 * button is disabled for one 300 ms timer tick and its caption shows visible/total. On show the
 * form grows to fit the rows, up to 80% of the screen's working-area height, so rows are expected
 * to be added before it is shown.
 */
namespace LorraLin.Interface.Core
{
	using Resources = Properties.Resources;

	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using LorraLin.Common;
	using LorraLin.Common.Utils;
	using LorraLin.Logging;

	using IxnoZa.Structures;

	using OrderEntryControl = LorraLin.Interface.Core.Robot.Orders.RobotAlgoControl;

	public partial class FrmErrorResume : Form
	{
		#region Data

		/// <summary>
		/// Captured on load so each update appends a fresh count instead of stacking suffixes.
		/// </summary>
		private string _btnResumeBaseText;

		/// <summary>
		/// Top of the first row when shown, i.e. the header's height; rows above it are treated as
		/// scrolled out of view. Stays 0 if the list is empty when shown.
		/// </summary>
		private int _lstHeaderHeight;

		private IRegistry _context;
		#endregion
		#region Construction

		public FrmErrorResume(IRegistry context)
		{
			InitializeComponent();

			this._context = context;
		}
		#endregion
		#region Operations

		/// <summary>
		/// Row text is the description followed by the resource word for order and the id string;
		/// the Tag must hold the id as a long, because GetVisibleVoIds unboxes it as one.
		/// </summary>
		internal void AddError(string voIdStr, string errorDsec, long voId)
		{
			ListViewItem i = new ListViewItem();

			i.Text = string.Format(
				"{0} ({1} #{2})",
				errorDsec,
				Resources.Order,
				voIdStr
				);

			i.ImageIndex = 0;
			i.Tag = voId;
			lstErrors.Items.Add(i);
		}
		#endregion
		#region Internationalization

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			col0.Text = Resources.Error;
			_btnResumeBaseText = btnResume.Text;
		}

		#endregion
		#region Client events

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			lblTitle.Text = LorraLin.Common.Print.PluralFormat(
				Resources.ErrorResumeTitle, 
				lstErrors.Items.Count
				);

			if (lstErrors.Items.Count > 0)
			{
				this._lstHeaderHeight = lstErrors.Items[0].Bounds.Top;
				Log.Trace("FrmErrorResume lstErrors header height is '{0}'", _lstHeaderHeight);

				Screen s = Screen.FromControl(this);
				int available = s.WorkingArea.Height;
				// Caps the form at 80% of the working area, e.g. 800 of 1000 pixels.
				int maxHeight = available * 8 / 10;

				// Grows the form by how far the last row overflows the list, plus 5: form 300,
				// list 150 and last row bottom 400 give 555.
				int desired = this.Height
					+ lstErrors.Items[lstErrors.Items.Count - 1].Bounds.Bottom
					- lstErrors.Height
					+ 5;

				if (desired > maxHeight)
				{
					desired = maxHeight;
				}

				// The form only ever grows, and is then centred vertically using the working-area
				// height.
				if (desired > this.Height)
				{
					this.SetBounds(
						this.Left, (available - desired) / 2,
						Width, desired
						);
				}
				// Called directly so the column is re-fitted after the resize.
				lstErrors_Resize(null, null);
			}
			UpdateResumeText();
		}
		#endregion
		#region Events

		private void btnResume_Click(object sender, EventArgs e)
		{
			int originalCount = lstErrors.Items.Count;

			lstErrors.SuspendLayout();
			var voIds = GetVisibleVoIds(true);
			lstErrors.ResumeLayout();

			var control = _context.Get<OrderEntryControl>();

			IxnoZa.Structures.VirtualExecReport r = new VirtualExecReport();

			r.Status = VirtualOrderStatus.Queued;

			control.SendMessage(r, voIds);

			// Every row was resumed, so the dialog closes with OK.
			if (lstErrors.Items.Count == 0)
			{
				Log.Info("User requested to resume all {0} orders in error state: {1}",
					voIds.Count,
					Utils.GetFullVoIds(voIds, ", ")
					);
				DialogResult = DialogResult.OK;
				
				Close();
			}
			else
			{
				Log.Info(
					"User requested to resume {0} / {1} orders in error state: {2}",
					voIds.Count,
					originalCount,
					Utils.GetFullVoIds(voIds, ", ")
					);

				// Disabled until the next timer tick.
				btnResume.Enabled = false;
				timer.Start();

				UpdateResumeText();
			}

		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion
		#region Internal helpers

		private void lstErrors_Resize(object sender, EventArgs e)
		{
			// Leaves room for a vertical scroll bar plus 4 pixels.
			col0.Width = lstErrors.Width - SystemInformation.VerticalScrollBarWidth - 4;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Stops at once so each start gives a single tick.
			timer.Stop();
			btnResume.Enabled = true;
		}

		private void UpdateResumeText()
		{
			var voIds = GetVisibleVoIds(false);

			// With 12 rows of which 5 are visible the caption ends "(5 / 12)"; when all are
			// visible it ends "(12)".
			if (voIds.Count < lstErrors.Items.Count)
			{
				btnResume.Text = _btnResumeBaseText
					+ " ("
					+ voIds.Count.ToString()
					+ " / "
					+ lstErrors.Items.Count.ToString()
					+ ")";
			}
			else
			{
				btnResume.Text = _btnResumeBaseText 
					+ " (" 
					+ voIds.Count.ToString() 
					+ ")";
			}
		}

		/// <summary>
		/// Gets a list of voIds visible in the lstErrors control.
		/// </summary>
		/// <remarks>
		/// Removes those items from the list when removeItems is set.
		/// </remarks>
		private ICollection<long> GetVisibleVoIds(bool removeItems)
		{
			List<ListViewItem> items = new List<ListViewItem>();

			int max = lstErrors.Items.Count;
			for (int i = 0; i < max; ++i)
			{
				ListViewItem item = lstErrors.Items[i];

				// Skips rows scrolled above the header and stops at the first row that reaches
				// past the list's height, so partly visible rows are left for a later resume.
				if (item.Bounds.Top >= _lstHeaderHeight)
				{
					if (item.Bounds.Bottom > lstErrors.Height)
					{
						break;
					}
					items.Add(item);
				}
			}

			// prepare the voIds to send
			List<long> voIds = new List<long>(items.Count);

			// IMPORTANT: remove the items from the list so we can proceed to the next resume
			//            operation
			foreach (var item in items)
			{
				// Removal happens only after collection, so the indexed loop above never sees the
				// list shrink.
				if (removeItems)
				{
					lstErrors.Items.Remove(item);
				}

				voIds.Add((long)item.Tag);
			}

			return voIds;
		}

		#endregion
	}
}
