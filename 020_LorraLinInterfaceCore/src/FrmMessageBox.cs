/*
 * A custom modal message box. Callers store the text, title, buttons and icon in fields and then
 * show the form, and the Load handler copies those fields into the controls. Show and ShowOnWin
 * hand the work to their _UI variants, using BeginInvoke when called from another thread. The _UI
 * variants block on ShowDialog and then log the answer at a level chosen from the icon. Each
 * button click sets DialogResult, which closes the modal form, and the swap button raises
 * OnBottomSwapClick.
 */
namespace LorraLin.Interface.Core
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using LorraLin.Common.Utils;
	using LorraLin.Logging;
	using Core.Properties;

	public class FrmMessageBox : Form
	{
		/// <summary>
		/// Raised by the swap button with this form as the argument; the null-conditional invoke
		/// makes it a no-op when there are no subscribers.
		/// </summary>
		public event Deleg<FrmMessageBox> OnBottomSwapClick;
		private string _title;
		private string _text;
		private bool _visibleCmb;
		private MessageBoxIcon _icon;
		private MessageBoxButtons _buttons;
		private IContainer components = null;
		private Button btnOK;
		private Button btnYes;
		private Button btnCopy;
		private Button btnNo;
		private FlowLayoutPanel flpBottom;
		private PictureBox picIcon;
		private TableLayoutPanel tlpMain;
		private FlowLayoutPanel flpText;
		private Panel pnl;
		private Panel pnlTxtSwap;
		private Button btnSwap;
		private Label lblText;

		public FrmMessageBox()
		{
			this.InitializeComponent();
			this.btnCopy.Visible = CopyButtonVisible;
		}

		/// <summary>
		/// A box with an OK button, shown as it is (e.g. inside another window); Load applies the
		/// text, title and icon.
		/// </summary>
		public FrmMessageBox(string text, string title, MessageBoxIcon icon, bool visible)
			: this()
		{
			this._text = text;
			this._title = title;
			this._icon = icon;
			this._visibleCmb = visible;
			// This constructor always uses a single OK button; Load applies that through
			// UpdateButtonsVisibility.
			this._buttons = MessageBoxButtons.OK;
		}

		public bool CopyButtonVisible { set { this.btnCopy.Visible = value; } get { return this.btnCopy.Visible; } }
		public string Description { set { this.lblText.Text = value; this.Refresh(); } }

		internal void Show(string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool visible)
		{
			// From another thread, BeginInvoke queues Show_UI and returns at once, so the caller
			// never sees the DialogResult. The explicit Func type selects the five-parameter
			// overload.
			if (this.InvokeRequired)
				this.BeginInvoke(new Func<string, string, MessageBoxButtons, MessageBoxIcon, bool, DialogResult>(this.Show_UI), str, title, buttons, icon, visible);
			else
				this.Show_UI(str, title, buttons, icon, visible);
		}

		internal DialogResult Show_UI(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool visible)
		{
			this._text = text;
			this._icon = icon;
			this._title = title;
			this._buttons = buttons;
			this._visibleCmb = visible;
			this.UpdateButtonsVisibility(buttons);

			// Blocks until a click sets DialogResult or the window is closed.
			DialogResult result = this.ShowDialog();

			Log.Level level;
			// Information has the same enum value as Asterisk, so it also logs at Warning.
			// Question and None fall through to Debug.
			switch (icon)
			{
				case MessageBoxIcon.Error: level = Log.Level.Error; break;
				case MessageBoxIcon.Warning:
				case MessageBoxIcon.Asterisk: level = Log.Level.Warning; break;
				default: level = Log.Level.Debug; break;
			}

			// OK-only boxes log as a plain alert. Any other box logs the chosen answer together
			// with the text.
			if (buttons == MessageBoxButtons.OK)
				Log.Write(level, Resources.AlertShownToUser + text);
			else
				Log.Write(level, string.Format(Resources.UserAnsweredX0ToQuestionX1, result, text));

			return result;
		}

		internal void Show_UI(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool visible, DialogResult result, Action resultCallback)
		{
			this._text = text;
			this._icon = icon;
			this._title = title;
			this._buttons = buttons;
			this.UpdateButtonsVisibility(buttons);

			DialogResult dialogResult = this.ShowDialog();

			Log.Level level;
			switch (icon)
			{
				case MessageBoxIcon.Error: level = Log.Level.Error; break;
				case MessageBoxIcon.Warning:
				case MessageBoxIcon.Asterisk: level = Log.Level.Warning; break;
				default: level = Log.Level.Debug; break;
			}

			// This overload logs the answer even for OK-only boxes.
			Log.Write(level, Resources.UserAnsweredX0ToQuestionX1, dialogResult, text);

			// Call the callback if the answer is equal to the button the client wants to track
			if (dialogResult != result)
				return;
			// An exception from the callback is logged and swallowed, so it never reaches the code
			// that showed the dialog.
			try { resultCallback.Invoke(); }
			catch (Exception ex) { Log.Exception("Error calling dialog callback", ex); }
		}

		internal void ShowOnWin(IWin32Window owner, string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (this.InvokeRequired)
				this.BeginInvoke(new Func<IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(this.ShowOnWin_UI), owner, text, title, buttons, icon);
			else
				this.ShowOnWin_UI(owner, text, title, buttons, icon);
		}

		/// <summary>
		/// Unlike Show_UI, this path does not update button visibility here; it relies on Load
		/// doing it from _buttons.
		/// </summary>
		internal DialogResult ShowOnWin_UI(IWin32Window owner, string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			this._text = text;
			this._icon = icon;
			this._title = title;
			this._buttons = buttons;

			DialogResult result = owner != null ? this.ShowDialog(owner) : this.ShowDialog();

			Log.Level level;
			switch (icon)
			{
				case MessageBoxIcon.Error: level = Log.Level.Error; break;
				case MessageBoxIcon.Warning:
				case MessageBoxIcon.Asterisk: level = Log.Level.Warning; break;
				default: level = Log.Level.Debug; break;
			}

			if (buttons == MessageBoxButtons.OK)
				Log.Write(level, Resources.AlertShownToUser + text);
			else
				Log.Write(level, string.Format(Resources.UserAnsweredX0ToQuestionX1, result, text));

			return result;
		}

		/// <summary>
		/// On a modal form, setting DialogResult ends ShowDialog. The IsDisposed check skips forms
		/// that are already torn down.
		/// </summary>
		private void Close( DialogResult result)
		{
			if (this.IsDisposed)
				return;

			this.DialogResult = result;
		}

		/// <summary>
		/// Values other than these four leave visibility unchanged. With YesNoCancel, all three
		/// buttons show and OK is relabelled Cancel, so clicking it returns Cancel. With OKCancel,
		/// No is relabelled Cancel instead.
		/// </summary>
		private void UpdateButtonsVisibility(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OK:
					this.btnOK.Visible = true;
					this.btnYes.Visible = false;
					this.btnNo.Visible = false;
					break;
				case MessageBoxButtons.YesNo:
					this.btnOK.Visible = false;
					this.btnYes.Visible = true;
					this.btnNo.Visible = true;
					break;
				case MessageBoxButtons.OKCancel:
					this.btnOK.Visible = true;
					this.btnYes.Visible = false;
					this.btnNo.Visible = true;
					this.btnNo.Text = Resources.Cancel;
					break;
				case MessageBoxButtons.YesNoCancel:
					this.btnYes.Visible = true;
					this.btnNo.Visible = true;
					this.btnOK.Visible = true;
					this.btnOK.Text = Resources.Cancel;
					break;
			}
		}

		#region -- Form --

		private void FrmMessageBox_Load(object sender, EventArgs e)
		{
			this.btnYes.Text = Resources.Yes;
			this.btnNo.Text = Resources.No;
			this.btnCopy.Text = Resources.MenuCopy;

			// Runs after the Yes and No labels are reset above, so the Cancel relabel for OKCancel
			// wins.
			this.UpdateButtonsVisibility(this._buttons);
			this.lblText.Text = this._text;
			// The window title is the product name, then the version in parentheses, then the
			// caller's title.
			this.Text = Resources.LorralinFastTrader + " (" + Version.Text + ")  - " + this._title;

			switch (this._icon)
			{
				case MessageBoxIcon.Error: picIcon.Image = Resources.error_medium; break;
				case MessageBoxIcon.Warning: picIcon.Image = Resources.warning_icon; break;
				case MessageBoxIcon.Question: picIcon.Image = Resources.question_icon; break;
				default: picIcon.Image = Resources.information_icon; break;
			}
		}

		private void btnYes_Click(object sender, EventArgs e) => this.Close(DialogResult.Yes);
		/// <summary>
		/// Cancel is detected by comparing the label with the Cancel resource that
		/// UpdateButtonsVisibility applies. OK below works the same way.
		/// </summary>
		private void btnNo_Click(object sender, EventArgs e) { this.Close(this.btnNo.Text != Resources.Cancel ? DialogResult.No : DialogResult.Cancel); }
		private void btnOK_Click(object sender, EventArgs e) { this.Close(this.btnOK.Text != Resources.Cancel ? DialogResult.OK : DialogResult.Cancel); }
		private void btnCopy_Click(object sender, EventArgs e) { Clipboard.SetText(lblText.Text); }
		private void btnSwap_Click(object sender, EventArgs e) => OnBottomSwapClick?.Invoke(this);

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// flpBottom flows right to left, so OK, added first, sits at the far right. Reading left
		/// to right, the buttons appear as Copy, Yes, No, OK.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMessageBox));
			this.btnCopy = new Button();
			this.btnYes = new Button();
			this.btnNo = new Button();
			this.btnOK = new Button();
			this.flpBottom = new FlowLayoutPanel();
			this.picIcon = new PictureBox();
			this.tlpMain = new TableLayoutPanel();
			this.flpText = new FlowLayoutPanel();
			this.pnlTxtSwap = new Panel();
			this.lblText = new Label();
			this.btnSwap = new Button();
			this.pnl = new Panel();
			this.flpBottom.SuspendLayout();
			((ISupportInitialize)this.picIcon).BeginInit();
			this.tlpMain.SuspendLayout();
			this.flpText.SuspendLayout();
			this.pnl.SuspendLayout();
			this.SuspendLayout();

			this.btnCopy.Anchor = AnchorStyles.Right;
			this.btnCopy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btnCopy.Font = new Font("Segoe UI", 8F);
			this.btnCopy.ImeMode = ImeMode.NoControl;
			this.btnCopy.Location = new Point(79, 8);
			this.btnCopy.Margin = new Padding(0, 8, 10, 2);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new Size(75, 23);
			this.btnCopy.TabIndex = 5;
			this.btnCopy.Text = "&Copy";
			this.btnCopy.TextImageRelation = TextImageRelation.TextBeforeImage;
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new EventHandler(this.btnCopy_Click);

			this.btnYes.Anchor = AnchorStyles.Left;
			this.btnYes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btnYes.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnYes.ImeMode = ImeMode.NoControl;
			this.btnYes.Location = new Point(164, 8);
			this.btnYes.Margin = new Padding(0, 8, 10, 2);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new Size(75, 23);
			this.btnYes.TabIndex = 3;
			this.btnYes.Text = "&Yes";
			this.btnYes.UseVisualStyleBackColor = true;
			this.btnYes.Visible = false;
			this.btnYes.Click += new EventHandler(this.btnYes_Click);

			this.btnNo.Anchor = AnchorStyles.Right;
			this.btnNo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btnNo.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnNo.ImeMode = ImeMode.NoControl;
			this.btnNo.Location = new Point(249, 8);
			this.btnNo.Margin = new Padding(0, 8, 10, 2);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new Size(75, 23);
			this.btnNo.TabIndex = 4;
			this.btnNo.Text = "&No";
			this.btnNo.UseVisualStyleBackColor = true;
			this.btnNo.Visible = false;
			this.btnNo.Click += new EventHandler(this.btnNo_Click);

			this.btnOK.Anchor = AnchorStyles.Right;
			this.btnOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btnOK.Font = new Font("Segoe UI", 8F);
			this.btnOK.ImeMode = ImeMode.NoControl;
			this.btnOK.Location = new Point(334, 8);
			this.btnOK.Margin = new Padding(0, 8, 5, 2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Visible = false;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);

			this.flpBottom.BackColor = SystemColors.Control;
			this.flpBottom.Controls.Add(this.btnOK);
			this.flpBottom.Controls.Add(this.btnNo);
			this.flpBottom.Controls.Add(this.btnYes);
			this.flpBottom.Controls.Add(this.btnCopy);
			this.flpBottom.Dock = DockStyle.Bottom;
			this.flpBottom.FlowDirection = FlowDirection.RightToLeft;
			this.flpBottom.Location = new Point(1, 99);
			this.flpBottom.MaximumSize = new Size(415, 41);
			this.flpBottom.MinimumSize = new Size(399, 41);
			this.flpBottom.Name = "flpBottom";
			this.flpBottom.Size = new Size(414, 41);
			this.flpBottom.TabIndex = 5;

			this.picIcon.ImeMode = ImeMode.NoControl;
			this.picIcon.Location = new Point(10, 26);
			this.picIcon.Margin = new Padding(10, 26, 3, 3);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new Size(35, 40);
			this.picIcon.TabIndex = 1;
			this.picIcon.TabStop = false;

			this.tlpMain.AutoSize = true;
			this.tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpMain.BackColor = Color.White;
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
			this.tlpMain.ColumnStyles.Add(new ColumnStyle());
			this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tlpMain.Controls.Add(this.picIcon, 0, 0);
			this.tlpMain.Controls.Add(this.flpText, 1, 0);
			this.tlpMain.Location = new Point(3, 3);
			this.tlpMain.MaximumSize = new Size(399, 100000000);
			this.tlpMain.MinimumSize = new Size(399, 89);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 2;
			this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.Size = new Size(399, 89);
			this.tlpMain.TabIndex = 2;

			this.flpText.AutoSize = true;
			this.flpText.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.flpText.Controls.Add(this.pnlTxtSwap);
			this.flpText.Controls.Add(this.lblText);
			this.flpText.Controls.Add(this.btnSwap);
			this.flpText.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.flpText.Location = new Point(61, 21);
			this.flpText.Margin = new Padding(1, 21, 3, 3);
			this.flpText.MaximumSize = new Size(308, 0);
			this.flpText.Name = "flpText";
			this.flpText.Size = new Size(61, 59);
			this.flpText.TabIndex = 8;
			this.flpText.WrapContents = false;

			this.pnlTxtSwap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnlTxtSwap.AutoSize = true;
			this.pnlTxtSwap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnlTxtSwap.BackColor = Color.RosyBrown;
			this.pnlTxtSwap.Location = new Point(3, 3);
			this.pnlTxtSwap.Name = "pnlTxtSwap";
			this.pnlTxtSwap.Size = new Size(0, 53);
			this.pnlTxtSwap.TabIndex = 9;

			this.lblText.AutoSize = true;
			this.lblText.Dock = DockStyle.Left;
			this.lblText.ImeMode = ImeMode.NoControl;
			this.lblText.Location = new Point(6, 3);
			this.lblText.Margin = new Padding(0, 3, 3, 0);
			this.lblText.MaximumSize = new Size(308, 157);
			this.lblText.Name = "lblText";
			this.lblText.Size = new Size(27, 56);
			this.lblText.TabIndex = 72;
			this.lblText.Text = "text";
			this.lblText.TextAlign = ContentAlignment.MiddleLeft;

			this.btnSwap.AccessibleName = "btnSwap";
			this.btnSwap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.btnSwap.FlatAppearance.BorderSize = 0;
			this.btnSwap.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
			this.btnSwap.FlatStyle = FlatStyle.Flat;
			this.btnSwap.Image = Resources.refresh;
			this.btnSwap.ImeMode = ImeMode.NoControl;
			this.btnSwap.Location = new Point(36, 30);
			this.btnSwap.Margin = new Padding(0, 30, 0, 0);
			this.btnSwap.MaximumSize = new Size(25, 29);
			this.btnSwap.Name = "btnSwap";
			this.btnSwap.Size = new Size(25, 29);
			this.btnSwap.TabIndex = 73;
			this.btnSwap.UseVisualStyleBackColor = true;
			this.btnSwap.Click += new EventHandler(this.btnSwap_Click);

			this.pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnl.AutoSize = true;
			this.pnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnl.Controls.Add(this.tlpMain);
			this.pnl.Location = new Point(4, 3);
			this.pnl.MinimumSize = new Size(366, 95);
			this.pnl.Name = "pnl";
			this.pnl.Size = new Size(405, 95);
			this.pnl.TabIndex = 6;

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.BackColor = Color.White;
			this.ClientSize = new Size(416, 141);
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.flpBottom);
			this.Font = new Font("Segoe UI", 8F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(432, 180);
			this.Name = "FrmMessageBox";
			this.Padding = new Padding(1);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "MessageBox";
			this.Load += new EventHandler(this.FrmMessageBox_Load);

			this.flpBottom.ResumeLayout(false);
			((ISupportInitialize)this.picIcon).EndInit();
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.flpText.ResumeLayout(false);
			this.flpText.PerformLayout();
			this.pnl.ResumeLayout(false);
			this.pnl.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
