using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Dialog that lists items to tick and put in order (e.g. the visible columns of a grid). Items
	/// reads back the items in the order shown, each ticked as its box is.
	/// </summary>
	public class FrmItemList : Form
	{
		private readonly CheckedListBox lstItems = new CheckedListBox();
		private readonly Button btnUp = new Button { Text = "Subir", Dock = DockStyle.Top };
		private readonly Button btnDown = new Button { Text = "Descer", Dock = DockStyle.Top };

		public FrmItemList()
		{
			var btnOk = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			var btnCancel = new Button { Text = "Cancelar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
			btnUp.Click += (s, e) => MoveSelected(-1);
			btnDown.Click += (s, e) => MoveSelected(+1);
			var pnlButtons = new Panel { Dock = DockStyle.Right, Width = 90 };
			pnlButtons.Controls.AddRange(new Control[] { btnDown, btnUp, btnCancel, btnOk });
			lstItems.Dock = DockStyle.Fill;
			lstItems.CheckOnClick = true;
			Controls.Add(lstItems);
			Controls.Add(pnlButtons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			Width = 360;
			Height = 420;
		}

		public List<ICheckableDataItem> Items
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
		/// Shows or hides the buttons that move an item up or down.
		/// </summary>
		public void ChangeOrderControlsVisibility(bool visible)
		{
			btnUp.Visible = visible;
			btnDown.Visible = visible;
		}

		private void MoveSelected(int step)
		{
			int from = lstItems.SelectedIndex;
			int to = from + step;
			if (from < 0 || to < 0 || to >= lstItems.Items.Count)
				return;
			object item = lstItems.Items[from];
			bool isChecked = lstItems.GetItemChecked(from);
			lstItems.Items.RemoveAt(from);
			lstItems.Items.Insert(to, item);
			lstItems.SetItemChecked(to, isChecked);
			lstItems.SelectedIndex = to;
		}
	}
}
