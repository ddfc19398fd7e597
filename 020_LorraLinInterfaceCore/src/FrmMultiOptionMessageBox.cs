/*
 * Shows a dialog that lists clickable option rows and reports which one the user picked. Each
 * AddOption call builds an UcMultiOptionMessageBoxItem, puts it in the flow panel under the two
 * text labels and hooks its Resize and Click events. A 200 ms timer tracks the pointer and moves a
 * see-through highlight panel over the row beneath it. A click on a row, its parts or the
 * highlight reaches SetItemClicked, which stores the row's position among the option rows and
 * closes with OK. Cancel or Esc closes with Cancel and index -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	public class FrmMultiOptionMessageBox : Form
	{
		public class OptionArgs
		{
			public string Title;
			public string Description;
			public Image Image;
			public object OptionUserData;
			public Image ImageText;
		}

		private System.ComponentModel.IContainer components;
		private FlowLayoutPanel flp;
		private Label lblMainText;
		private Label lblSubText;
		private Button btnCancel;
		private Timer tmCheckMousePos;
		private TransparentPanel pnlHighlight;

		public FrmMultiOptionMessageBox()
		{
			InitializeComponent();
		}

		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public string MainText
		{
			get { return lblMainText.Text; }
			set { lblMainText.Text = value; }
		}

		public string SubText
		{
			get { return lblSubText.Text; }
			set
			{
				lblSubText.Text = value;
				// A null value hides the label; an empty string keeps it visible.
				lblSubText.Visible = (value != null);
			}
		}

		/// <summary>
		/// Zero-based position among option rows only, so the two text labels are not counted. It
		/// stays -1 until a row is picked and after Cancel.
		/// </summary>
		public int SelectedItemIndex
		{
			get { return _selectedItemIndex; }
		}

		/// <summary>
		/// Looks the row up again by its index, so it returns null while nothing is selected.
		/// </summary>
		public object SelectedItemUserData
		{
			get
			{
				int index = this.SelectedItemIndex;
				if (index < 0) return null;

				UcMultiOptionMessageBoxItem uc = GetItem(index);
				if (uc == null) return null;

				return uc.UserData;
			}
		}

		private int _selectedItemIndex = -1;

		public void AddOption( string title )
		{
			// The three-argument call resolves to the (title, description, optionUserData)
			// overload, which supplies the check icon.
			AddOption(title, null, null);
		}

		public void AddOption(string title, Image image)
		{
			AddOption(title, null, image, null, Properties.Resources.check_icon);
		}

		public void AddOption(string title, string description, object optionUserData, Image imageText)
		{
			AddOption(title, description, null, optionUserData, imageText);
		}
		public void AddOption(string title, string description)
		{
			AddOption(title, description, null, null, Properties.Resources.check_icon);
		}

		public void AddOption(string title, string description, object optionUserData)
		{
			AddOption(title, description, null, optionUserData, Properties.Resources.check_icon);
		}

		public void AddOption(string title, string description, Image image, object optionUserData, Image imageText)
		{
			// The row is put into the panel before Image is set, because that setter runs
			// MatchImageSizes over the panel's rows and must see the new one.
			UcMultiOptionMessageBoxItem uc = new UcMultiOptionMessageBoxItem(this, optionUserData);
			flp.Controls.Add(uc);
			uc.Title = title;
			uc.Description = description;
			uc.Image = image;
			uc.Resize += OnItemResize;
			uc.Click += OnItemClick;
			uc.ImageText = imageText;
		}

		public void AddOption(OptionArgs e)
		{
			AddOption(e.Title, e.Description, e.Image, e.OptionUserData, e.ImageText);
		}

		/// <summary>
		/// Gives every row with an icon the width of the widest icon so the descriptions line up.
		/// With icons 32 and 48 pixels wide, the 32-pixel row gets a left description margin of 16.
		/// </summary>
		public void MatchImageSizes()
		{
			List<UcMultiOptionMessageBoxItem> list = new List<UcMultiOptionMessageBoxItem>();
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null) list.Add(uc);
			}

			int width = 0;
			foreach (UcMultiOptionMessageBoxItem uc in list)
			{
				if (uc.Image != null)
				{
					width = Math.Max(width, uc.Image.Width);
				}
			}

			foreach (UcMultiOptionMessageBoxItem uc in list)
			{
				if (uc.Image != null)
				{
					uc.SetImageWidth(width);
				}
			}
		}

		public void SetItemClicked(UcMultiOptionMessageBoxItem clickedItem)
		{
			// A null item, or one that is not in the panel, leaves the index at -1, but the dialog
			// still closes with OK.
			this._selectedItemIndex = -1;

			int index = -1;
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null)
				{
					// Counts only option rows. With children [lblMainText, lblSubText, A, B],
					// clicking B gives index 1.
					index++;
					if (uc == clickedItem)
					{
						this._selectedItemIndex = index;
						break;
					}
				}
			}

			Log.Trace("FrmMultiOptionMessageBox.SetItemClicked( {0} )", this.SelectedItemIndex);

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		public void ClearOptions()
		{
			// Walks backwards so RemoveAt does not shift children that have not been visited yet;
			// the two labels stay.
			for (int i = flp.Controls.Count - 1; i >= 0; i--)
			{
				UcMultiOptionMessageBoxItem uc = flp.Controls[i] as UcMultiOptionMessageBoxItem;
				if (uc != null) flp.Controls.RemoveAt(i);
			}
		}

		private void FrmMultiOptionMessageBox_Shown(object sender, EventArgs e)
		{
			Log.Trace("FrmMultiOptionMessageBox.Shown() - AllOptionsText='{0}'", this.AllOptionsText);
		}

		public string AllOptionsText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("[{0} / {1}] {2} - Options:", MainText, Title, SubText);
				int index = 0;
				foreach (Control control in flp.Controls)
				{
					UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
					if (uc != null)
					{
						index++;
						// Numbering here starts at 1, unlike SelectedItemIndex.
						sb.AppendFormat("  #{0} [{1}]: {2}", index, uc.Title, uc.Description);
					}
				}
				return sb.ToString();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this._selectedItemIndex = -1;
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Fits the form to the lowest row. Height minus ClientSize.Height is the frame size, so a
		/// row ending at 300 with a 39-pixel frame gives a form 389 pixels high.
		/// </summary>
		private void OnItemResize(object sender, EventArgs e)
		{
			int bottom = 0;
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null)
				{
					bottom = Math.Max(bottom, uc.Bottom);
				}
			}
			this.Height = bottom + (this.Height - this.ClientSize.Height) + 50;
		}

		private void OnItemClick(object sender, EventArgs e)
		{
			this._selectedItemIndex = -1;
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null && object.Equals(uc, sender))
				{
					SetItemClicked(uc);
					break;
				}
			}
		}

		/// <summary>
		/// The first row whose bounds contain the cursor gets the highlight. If no row does, the
		/// highlight is hidden.
		/// </summary>
		private void tmCheckMousePos_Tick(object sender, EventArgs e)
		{
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null)
				{
					Point mousePos = control.PointToClient(System.Windows.Forms.Cursor.Position);
					if (mousePos.X >= 0 && mousePos.Y >= 0 && mousePos.X < control.Width && mousePos.Y < control.Height)
					{
						SetSelectedItem(uc);
						return;
					}
				}
			}
			SetSelectedItem(null);
		}

		/// <summary>
		/// The highlight reuses the row's Location as form coordinates, which holds because flp
		/// sits at (0, 0) on the form.
		/// </summary>
		private void SetSelectedItem(UcMultiOptionMessageBoxItem item)
		{
			if (item != null)
			{
				pnlHighlight.Size = item.Size;
				// The panel is hidden while it moves and is shown again by the next step.
				if (item.Location != pnlHighlight.Location)
				{
					pnlHighlight.Visible = false;
					pnlHighlight.Location = item.Location;
				}
			}

			pnlHighlight.Visible = (item != null);

			pnlHighlight.Invalidate(true);
		}

		/// <summary>
		/// The highlight lies over the row under the pointer and takes its click, so it hands the
		/// click to that row.
		/// </summary>
		private void pnlHighlight_Click(object sender, EventArgs e)
		{
			// Relies on the same shared origin: the highlight's top-left corner is a point inside
			// the row it covers.
			SetItemClicked(flp.GetChildAtPoint(pnlHighlight.Location) as UcMultiOptionMessageBoxItem);
		}

		private void pnlHighlight_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = e.ClipRectangle;
			// The gradient fills only the bottom quarter. For a 24-pixel-high clip, hgt is 18 and
			// the fill covers rows 19 to 23.
			int hgt = r.Height * 3 / 4;

			using (System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
				new Point(0, hgt),
				new Point(0, pnlHighlight.Height),
				Color.FromArgb(0, 255, 255, 255),
				Color.FromArgb(230, 237, 245, 255)
				))
			{
				g.FillRectangle(lgb, 1, hgt + 1, e.ClipRectangle.Width - 2, e.ClipRectangle.Height - hgt - 1);
			}

			using (Pen p = new Pen(Color.FromArgb(220, 185, 215, 252), 1))
			{
				g.DrawRectangle(p, 0, 0, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		private void FrmMultiOptionMessageBox_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Zero-based over option rows only. A negative or too-large index returns null.
		/// </summary>
		protected UcMultiOptionMessageBoxItem GetItem(int index)
		{
			int i = -1;
			foreach (Control control in flp.Controls)
			{
				UcMultiOptionMessageBoxItem uc = control as UcMultiOptionMessageBoxItem;
				if (uc != null)
				{
					i++;
					if (i == index) return uc;
				}
			}
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.lblMainText = new System.Windows.Forms.Label();
			this.lblSubText = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tmCheckMousePos = new System.Windows.Forms.Timer(this.components);
			this.pnlHighlight = new TransparentPanel();
			this.flp.SuspendLayout();
			this.SuspendLayout();
			//
			// flp
			//
			this.flp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flp.BackColor = System.Drawing.Color.White;
			this.flp.Controls.Add(this.lblMainText);
			this.flp.Controls.Add(this.lblSubText);
			this.flp.Location = new System.Drawing.Point(0, 0);
			this.flp.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.flp.Name = "flp";
			this.flp.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.flp.Size = new System.Drawing.Size(494, 288);
			this.flp.TabIndex = 0;
			//
			// lblMainText
			//
			this.lblMainText.AutoSize = true;
			this.flp.SetFlowBreak(this.lblMainText, true);
			this.lblMainText.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMainText.ForeColor = System.Drawing.Color.Black;
			this.lblMainText.Location = new System.Drawing.Point(12, 20);
			this.lblMainText.Margin = new System.Windows.Forms.Padding(12, 20, 12, 7);
			this.lblMainText.Name = "lblMainText";
			this.lblMainText.Size = new System.Drawing.Size(145, 20);
			this.lblMainText.TabIndex = 0;
			this.lblMainText.Text = "Message description";
			//
			// lblSubText
			//
			this.lblSubText.AutoSize = true;
			this.flp.SetFlowBreak(this.lblSubText, true);
			this.lblSubText.Font = new System.Drawing.Font("Segoe UI", 8F);
			this.lblSubText.Location = new System.Drawing.Point(15, 47);
			this.lblSubText.Margin = new System.Windows.Forms.Padding(15, 0, 0, 10);
			this.lblSubText.Name = "lblSubText";
			this.lblSubText.Size = new System.Drawing.Size(106, 13);
			this.lblSubText.TabIndex = 0;
			this.lblSubText.Text = "Escolha uma opção";
			//
			// btnCancel
			//
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.btnCancel.Location = new System.Drawing.Point(406, 293);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancelar";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// tmCheckMousePos
			//
			this.tmCheckMousePos.Enabled = true;
			this.tmCheckMousePos.Interval = 200;
			this.tmCheckMousePos.Tick += new System.EventHandler(this.tmCheckMousePos_Tick);
			//
			// pnlHighlight
			//
			this.pnlHighlight.BackColor = System.Drawing.Color.White;
			this.pnlHighlight.Location = new System.Drawing.Point(24, 292);
			this.pnlHighlight.Name = "pnlHighlight";
			this.pnlHighlight.Size = new System.Drawing.Size(251, 24);
			this.pnlHighlight.TabIndex = 1;
			this.pnlHighlight.Visible = false;
			this.pnlHighlight.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHighlight_Paint);
			this.pnlHighlight.Click += new System.EventHandler(this.pnlHighlight_Click);
			//
			// FrmMultiOptionMessageBox
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(494, 324);
			this.Controls.Add(this.pnlHighlight);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.flp);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmMultiOptionMessageBox";
			this.Text = "Escolha uma opção";
			this.Shown += new System.EventHandler(this.FrmMultiOptionMessageBox_Shown);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmMultiOptionMessageBox_Paint);
			this.flp.ResumeLayout(false);
			this.flp.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Together with the transparent extended style, the empty OnPaintBackground leaves
		/// whatever lies behind the panel visible, so only the gradient and border are drawn over
		/// the row.
		/// </summary>
		private class TransparentPanel : Panel
		{
			public TransparentPanel()
			{
			}

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
					return cp;
				}
			}

			protected override void OnPaintBackground(PaintEventArgs e)
			{
			}
		}
	}
}
