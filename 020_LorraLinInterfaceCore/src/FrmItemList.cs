using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Dialog listing check items (e.g. grid columns) that the user checks, unchecks and puts in
	/// order. Items gives them back in the list's order with Checked as left in the list; the
	/// caller reads it after OK.
	/// </summary>
	public class FrmItemList : Form
	{
		readonly CheckedListBox lstItems = new CheckedListBox();
		readonly Button btnUp = new Button { Text = "Subir", Width = 80 };
		readonly Button btnDown = new Button { Text = "Descer", Width = 80 };

		public FrmItemList()
		{
			var btnOk = new Button { Text = "OK", Width = 80, DialogResult = DialogResult.OK };
			var btnCancel = new Button { Text = "Cancelar", Width = 80, DialogResult = DialogResult.Cancel };
			btnUp.Click += (s, e) => MoveSelected(-1);
			btnDown.Click += (s, e) => MoveSelected(1);

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 90 };
			buttons.Controls.AddRange(new Control[] { btnUp, btnDown, btnOk, btnCancel });
			lstItems.Dock = DockStyle.Fill;
			lstItems.CheckOnClick = true;

			Controls.Add(lstItems);
			Controls.Add(buttons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new Size(320, 360);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
		}

		public IList<ICheckableDataItem> Items
		{
			get
			{
				var items = new List<ICheckableDataItem>(lstItems.Items.Count);
				for (int i = 0; i < lstItems.Items.Count; i++)
				{
					var item = (ICheckableDataItem)lstItems.Items[i];
					item.Checked = lstItems.GetItemChecked(i);
					items.Add(item);
				}
				return items;
			}
			set
			{
				lstItems.Items.Clear();
				foreach (ICheckableDataItem item in value)
					lstItems.Items.Add(item, item.Checked);
			}
		}

		/// <summary>
		/// Shows or hides the buttons that move items up and down.
		/// </summary>
		public void ChangeOrderControlsVisibility(bool visible)
		{
			btnUp.Visible = visible;
			btnDown.Visible = visible;
		}

		/// <summary>
		/// Moves the selected item one place up (-1) or down (1), keeping its check state; at
		/// either end nothing moves.
		/// </summary>
		void MoveSelected(int step)
		{
			int from = lstItems.SelectedIndex;
			int to = from + step;
			if (from < 0 || to < 0 || to >= lstItems.Items.Count) return;
			object item = lstItems.Items[from];
			bool wasChecked = lstItems.GetItemChecked(from);
			lstItems.Items.RemoveAt(from);
			lstItems.Items.Insert(to, item);
			lstItems.SetItemChecked(to, wasChecked);
			lstItems.SelectedIndex = to;
		}
	}
}
