/*
 * Builds one option row for the dialog: an icon beside the title, an optional second icon, and a
 * read-only rich-text description. A click on the panel, title or description calls SetItemClicked
 * on the owning form, which then closes. Moving the pointer over these parts recolours the row.
 * The row's height follows the description's content size, and each height change raises the
 * Resize event that the form uses to resize itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LorraLin.Interface.Core
{
	public class UcMultiOptionMessageBoxItem : UserControl
	{
		private FrmMultiOptionMessageBox _frm;
		private object _userData;

		private System.ComponentModel.IContainer components;
		private FlowLayoutPanel flp;
		private PictureBox picIconText;
		private Label lblTitle;
		private PictureBox picIcon;
		private RichTextBox rtbDescription;
		private Label lblLeftMargin;

		public UcMultiOptionMessageBoxItem( FrmMultiOptionMessageBox frm, object optionUserData )
		{
			InitializeComponent();
			_frm = frm;
			_userData = optionUserData;
			rtbDescription.AllowDrop = false;
		}

		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		public string Description
		{
			get { return rtbDescription.Text; }
			set
			{
				// Text beginning with the RTF header is loaded as formatted RTF. Anything else,
				// null included, is set as plain text.
				if (value != null && value.StartsWith("{\\rtf"))
				{
					// Rtf detected
					rtbDescription.Rtf = value;
				}
				else
				{
					// Plain text
					rtbDescription.Text = value;
				}
			}
		}

		public Image Image
		{
			get { return picIcon.Image; }
			set
			{
				// Setting an icon makes the form realign every row's icon column, so the owner
				// must not be null.
				picIcon.Image = value;
				_frm.MatchImageSizes();
			}
		}

		public Image ImageText
		{
			get { return picIconText.Image; }
			set { picIconText.Image = value; }
		}

		private bool VScrollVisible
		{
			get
			{
				System.Drawing.Rectangle r = rtbDescription.ClientRectangle;
				return ((rtbDescription.Size.Width - r.Width) >= SystemInformation.VerticalScrollBarWidth);
			}
		}
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		public void SetImageWidth(int width)
		{
			// The box takes the size of its own image. The left margin of width minus that size
			// then pushes the description out to the common column.
			picIcon.Width = picIcon.Image.Width;
			picIcon.Height = picIcon.Image.Height;
			rtbDescription.Margin = new System.Windows.Forms.Padding(width - picIcon.Width, 0, 3, 3);
			if (picIcon.Image != null)
				rtbDescription.Width = flp.Width - picIcon.Right - 9;
			else
				rtbDescription.Width = flp.Width - lblLeftMargin.Right - 9;
			UpdateHeight();
		}

		private void UpdateHeight()
		{
			if (picIcon.Visible)
				Height = rtbDescription.Bottom + 10;
			else
				Height = rtbDescription.Bottom + 10;
		}

		private void rtbDescription_ContentsResized(object sender, ContentsResizedEventArgs e)
		{
			// Setting the box to the height its content needs avoids scrolling. UpdateHeight then
			// sets the row to end 10 pixels below the description.
			rtbDescription.Height = e.NewRectangle.Height;
			UpdateHeight();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}

		private void rtbDescription_Click(object sender, EventArgs e)
		{
			this._frm.SetItemClicked(this);
		}

		private void flp_Click(object sender, EventArgs e)
		{
			this._frm.SetItemClicked(this);
		}

		private void lblTitle_Click(object sender, EventArgs e)
		{
			this._frm.SetItemClicked(this);
		}

		private void flowLayoutPanel3_Click(object sender, EventArgs e)
		{
			this._frm.SetItemClicked(this);
		}

		private Color _normalColor = Color.Transparent;
		private Color _hoverColor = Color.FromArgb(229, 243, 255);
		/// <summary>
		/// The current colour is saved on entry, so MouseLeave can put back whatever colour the
		/// panel had before.
		/// </summary>
		private void flp_MouseEnter(object sender, EventArgs e)
		{
			_normalColor = flp.BackColor;
			flp.BackColor = _hoverColor;
			lblLeftMargin.BackColor = _hoverColor;
			rtbDescription.BackColor = _hoverColor;
			picIconText.BackColor = _hoverColor;
		}

		private void flp_MouseLeave(object sender, EventArgs e)
		{
			flp.BackColor = _normalColor;
			lblLeftMargin.BackColor = _normalColor;
			rtbDescription.BackColor = _normalColor;
			picIconText.BackColor = _normalColor;
		}

		private void rtbDescription_MouseEnter(object sender, EventArgs e)
		{
			this.flp_MouseEnter(sender, e);
		}

		private void rtbDescription_MouseLeave(object sender, EventArgs e)
		{
			this.flp_MouseLeave(sender, e);
		}

		private void lblTitle_MouseLeave(object sender, EventArgs e)
		{
			this.flp_MouseLeave(sender, e);
		}

		private void lblTitle_MouseEnter(object sender, EventArgs e)
		{
			this.flp_MouseEnter(sender, e);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcMultiOptionMessageBoxItem));
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.picIconText = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblLeftMargin = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.rtbDescription = new System.Windows.Forms.RichTextBox();
			this.flp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIconText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			//
			// flp
			//
			this.flp.Controls.Add(this.picIconText);
			this.flp.Controls.Add(this.lblTitle);
			this.flp.Controls.Add(this.lblLeftMargin);
			this.flp.Controls.Add(this.picIcon);
			this.flp.Controls.Add(this.rtbDescription);
			this.flp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flp.Location = new System.Drawing.Point(0, 0);
			this.flp.Margin = new System.Windows.Forms.Padding(12, 15, 0, 10);
			this.flp.Name = "flp";
			this.flp.Size = new System.Drawing.Size(464, 109);
			this.flp.TabIndex = 2;
			this.flp.Click += new System.EventHandler(this.flp_Click);
			this.flp.MouseEnter += new System.EventHandler(this.flp_MouseEnter);
			this.flp.MouseLeave += new System.EventHandler(this.flp_MouseLeave);
			//
			// picIconText
			//
			this.picIconText.BackColor = System.Drawing.Color.Transparent;
			this.picIconText.Enabled = false;
			this.picIconText.Image = ((System.Drawing.Image)(resources.GetObject("picIconText.Image")));
			this.picIconText.Location = new System.Drawing.Point(8, 14);
			this.picIconText.Margin = new System.Windows.Forms.Padding(8, 14, 0, 3);
			this.picIconText.Name = "picIconText";
			this.picIconText.Size = new System.Drawing.Size(22, 22);
			this.picIconText.TabIndex = 1;
			this.picIconText.TabStop = false;
			//
			// lblTitle
			//
			this.lblTitle.AutoSize = true;
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.flp.SetFlowBreak(this.lblTitle, true);
			this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTitle.Location = new System.Drawing.Point(33, 16);
			this.lblTitle.Margin = new System.Windows.Forms.Padding(3, 16, 12, 4);
			this.lblTitle.MaximumSize = new System.Drawing.Size(440, 1000000000);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(351, 40);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Copy and Replace items with a special ultra-option (Recommended)";
			this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
			this.lblTitle.MouseEnter += new System.EventHandler(this.lblTitle_MouseEnter);
			this.lblTitle.MouseLeave += new System.EventHandler(this.lblTitle_MouseLeave);
			//
			// lblLeftMargin
			//
			this.lblLeftMargin.BackColor = System.Drawing.Color.White;
			this.lblLeftMargin.Enabled = false;
			this.lblLeftMargin.Location = new System.Drawing.Point(3, 60);
			this.lblLeftMargin.Name = "lblLeftMargin";
			this.lblLeftMargin.Size = new System.Drawing.Size(28, 23);
			this.lblLeftMargin.TabIndex = 3;
			//
			// picIcon
			//
			this.picIcon.Enabled = false;
			this.picIcon.Location = new System.Drawing.Point(34, 60);
			this.picIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(64, 64);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picIcon.TabIndex = 1;
			this.picIcon.TabStop = false;
			//
			// rtbDescription
			//
			this.rtbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbDescription.BackColor = System.Drawing.Color.White;
			this.rtbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbDescription.Location = new System.Drawing.Point(98, 60);
			this.rtbDescription.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
			this.rtbDescription.Name = "rtbDescription";
			this.rtbDescription.ReadOnly = true;
			this.rtbDescription.Size = new System.Drawing.Size(344, 64);
			this.rtbDescription.TabIndex = 2;
			this.rtbDescription.Text = "";
			this.rtbDescription.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.rtbDescription_ContentsResized);
			this.rtbDescription.Click += new System.EventHandler(this.rtbDescription_Click);
			this.rtbDescription.MouseEnter += new System.EventHandler(this.rtbDescription_MouseEnter);
			this.rtbDescription.MouseLeave += new System.EventHandler(this.rtbDescription_MouseLeave);
			//
			// UcMultiOptionMessageBoxItem
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.flp);
			this.Margin = new System.Windows.Forms.Padding(12, 3, 3, 3);
			this.Name = "UcMultiOptionMessageBoxItem";
			this.Size = new System.Drawing.Size(464, 109);
			this.flp.ResumeLayout(false);
			this.flp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIconText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
