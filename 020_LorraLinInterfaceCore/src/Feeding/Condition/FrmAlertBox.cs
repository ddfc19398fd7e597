/*
 * A single topmost alert window that grows upward from the bottom-right of the screen showing the
 * main form, and queues condition alerts. ShowAlert either starts a fresh queue and the grow-in
 * animation when hidden, or appends to the queue when already shown. Prev and Next page through
 * the queue while _maxAlertIndex records the furthest page reached, and a user close goes through
 * CheckHide, which hides rather than closes and asks first if pages remain unseen.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Feeding.Condition
{
	public class FrmAlertBox : Form
	{
		class Alert {
			internal IfThen IfThen;
			internal string Message;
		}

		#region Public properties

		public static FrmAlertBox Instance
		{
			get {
				if (s_instance == null)
					lock (LorraLin.Interface.Core.Utils.Mutex)
						if (s_instance == null) {
							s_instance = new FrmAlertBox();
							s_instance.PlaceInStartPosition();
						}

				return s_instance;
			}
		}

		#endregion


		#region Protected/private methods

		protected FrmAlertBox() {
			InitializeComponent();
			this.AllowTransparency = true;
			_originalHeight = this.Height;
		}

		internal void PlaceInStartPosition() {
			var screen = Screen.FromControl(FrmMain.Instance);
			var area = screen.WorkingArea;

			// This is the bottom edge of the box, 40 px above the working-area bottom. The form
			// grows upward from here.
			var left = area.Bottom - 40;

			_originalBottom = left;
			_resizeAnimationHeight = _originalHeight;
			// The right edge sits 32 px inside the working area's right edge.
			this.Location = new Point(area.Right - this.Width - 32, left);
		}

		internal void ShowAlert(IfThen ifThen, string message) {
			// Dont show duplicate
			var isVisible = this.Visible;
			if (isVisible && _alerts.Any((a) => (a.IfThen == ifThen) && (a.Message == message)))
				return;

			var newAlert = new Alert();
			newAlert.IfThen = ifThen;
			newAlert.Message = message;

			// When hidden, the queue and both indices reset and this message shows at once; when
			// visible, the alert is only queued and the label keeps the current page.
			if (!isVisible) {
				this._alertIndex = 0;
				this._maxAlertIndex = 0;
				this._alerts.Clear();

				this.lblMessage.Text = message;

				this.Height = 0;
				this.Top =  _originalBottom;

				_animationSw = Stopwatch.StartNew();
				timer.Start();
			}

			_alerts.Add(newAlert);
			UpdateAlerts();
			this.Show();
		}

		private void CheckHide() {
			// Check now at max position?
			if (_maxAlertIndex < (_alerts.Count - 1)) {
				// Unseen count is the pages past the furthest viewed; e.g. 5 alerts with
				// _maxAlertIndex 2 asks about 2 of 5.
				var text = string.Format(Properties.Resources.YouHaventSeenX0OfX1ItemsContinue, _alerts.Count - _maxAlertIndex - 1, _alerts.Count);
				var result = MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

				Log.Trace("User answered '{0}' to FrmAlertBox.CheckHide() dialog with question '{1}'", result, text);
				if (result != DialogResult.OK)
					return;
			}

			this.Hide();
		}

		private void btnClose_Click(object sender, EventArgs e) {
			CheckHide();
		}

		protected override void OnFormClosing(FormClosingEventArgs e) {
			if (e.CloseReason == CloseReason.UserClosing) {
				// Cancelling keeps the form alive so Instance stays usable; closes for other
				// reasons proceed.
				e.Cancel = true;
				CheckHide();
			}
		}

		private void btnEdit_Click(object sender, EventArgs e) {
		}

		private void timer_Tick(object sender, EventArgs e) {
			if (this.Height >= _resizeAnimationHeight) {
				this.Opacity = 1;
				this.timer.Stop();
				return;
			}

			// Height follows elapsed time, not tick count: _animationInterval is Stopwatch ticks
			// per pixel, so 180 px per second; a 180 px form takes about one second, reaching
			// height 90 and Opacity 0.5 at half a second.
			var newHeight = (int) (_animationSw.ElapsedTicks / _animationInterval);
			if (newHeight == this.Height)
				return;

			this.Height = newHeight;
			// Moving Top with Height keeps the bottom edge fixed, so the box grows upward.
			this.Top = _originalBottom - newHeight;
			this.Opacity = (1.0 * newHeight) / _originalHeight;
		}

		private void UpdateAlerts() {
			this.txtIndex.Text = string.Format("{0:N0} / {1:N0}", _alertIndex + 1, _alerts.Count);

			var needTabs = _alerts.Count > 1;
			btnPrev.Visible = needTabs;
			btnNext.Visible = needTabs;
			txtIndex.Visible = needTabs;
		}

		private void btnPrev_Click(object sender, EventArgs e) {
			// Going back leaves _maxAlertIndex alone, so only Next counts toward pages seen.
			if (_alertIndex > 0)
				_alertIndex--;
			this.lblMessage.Text = _alerts[_alertIndex].Message;
			UpdateAlerts();
		}

		private void btnNext_Click(object sender, EventArgs e) {
			if (_alertIndex < (_alerts.Count - 1)) {
				_alertIndex++;
				_maxAlertIndex = Math.Max(_maxAlertIndex, _alertIndex);
			}

			this.lblMessage.Text = _alerts[_alertIndex].Message;
			UpdateAlerts();
		}

		
		private List<Alert> _alerts = new List<Alert>();

		private int _resizeAnimationHeight;
		private int _originalBottom;
		private int _originalHeight;

		private int _maxAlertIndex;
		private int _alertIndex;
		private Stopwatch _animationSw;
		private long _animationInterval = (Stopwatch.Frequency / 180);


		#endregion

		#region Fields

		private static FrmAlertBox s_instance;

		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.TextBox txtIndex;
		private System.Windows.Forms.Timer timer;

		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAlertBox));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.txtIndex = new System.Windows.Forms.TextBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Image = global::LorraLin.Interface.Core.Properties.Resources.Binoculars_128;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Image = global::LorraLin.Interface.Core.Properties.Resources.open_small;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_right;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            resources.ApplyResources(this.btnPrev, "btnPrev");
            this.btnPrev.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_left;
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            resources.ApplyResources(this.txtIndex, "txtIndex");
            this.txtIndex.Name = "txtIndex";
            this.txtIndex.ReadOnly = true;
            this.timer.Interval = 20;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtIndex);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmAlertBox";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
