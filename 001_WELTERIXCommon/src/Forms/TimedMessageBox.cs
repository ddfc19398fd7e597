/*
 * Shows a modal message box that closes itself after a set number of milliseconds if the user has
 * not answered. The static Show methods build the form, run ShowDialog, dispose the form and
 * return the chosen DialogResult. The Load handler copies text, caption and icon into the controls
 * and starts a System.Timers.Timer. The timer's Elapsed event fires on a worker thread and uses
 * Invoke to run CloseMessageBox on the UI thread, which returns OK. Button clicks take the same
 * stop-then-set path with their own result, and assigning DialogResult is what ends ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Resources;
using System.Media;
using NoParameterDelegate = IxnoZa.Util.DelegateVoid;

namespace WELTERIX.Common.Forms
{
  /// <summary>
  /// Form used as a messagebox with timer.
  /// </summary>
  public class TimedMessageBox : System.Windows.Forms.Form
  {
    //------------------------------------------------------------------
    // Attributes
    //------------------------------------------------------------------
    private string text;
    private string caption;
    private MessageBoxIcon icon;
    /// <summary>
    /// Only the five-argument constructor sets this field; otherwise it keeps the enum default,
    /// MessageBoxButtons.OK.
    /// </summary>
    private MessageBoxButtons buttons;
    /// <summary>
    /// Created per instance in the constructor, started in the Load handler, stopped by either
    /// CloseMessageBox overload and disposed in FormClosed.
    /// </summary>
    private System.Timers.Timer timer;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.ImageList ilIcons;
    private System.Windows.Forms.Label lblImage;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Button btnYes;
    private System.Windows.Forms.Button btnNo;
    //------------------------------------------------------------------

    //------------------------------------------------------------------
    // Constructors
    //------------------------------------------------------------------
    #region Constructors

    /// <summary>
    /// Constructor with ok button.
    /// </summary>
    /// <param name="text">Text to show</param>
    /// <param name="caption">Caption of message</param>
    /// <param name="icon">Icon to show</param>
    /// <param name="time">Time in ms to close</param>
    public TimedMessageBox(string text, string caption, MessageBoxIcon icon, int time)
    {
      // Create and initialize timer
      timer = new System.Timers.Timer();
      timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
      // Interval is the timeout in milliseconds. System.Timers.Timer rejects zero or negative
      // values with an ArgumentException, so time must be positive.
      timer.Interval = time;
      // With AutoReset the timer keeps firing until stopped, and CloseMessageBox stops it on the
      // first tick.
      timer.AutoReset = true;

      // Copy values
      this.text = text;
      this.caption = caption;
      this.icon = icon;
      
      // Initialize graphical components
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="text">Text to show</param>
    /// <param name="caption">Caption of message</param>
    /// <param name="icon">Icon to show</param>
    /// <param name="buttons">Buttons to show</param>
    /// <param name="time">Time in ms to close</param>
    public TimedMessageBox(string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons, int time)
    {
      // Create and initialize timer
      timer = new System.Timers.Timer();
      timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
      timer.Interval = time;
      timer.AutoReset = true;

      // Copy values
      this.text = text;
      this.caption = caption;
      this.icon = icon;
      this.buttons = buttons;

      // Initialize graphical components
      InitializeComponent();

      // Use replaced controls as needed by type of message box
      if (buttons == MessageBoxButtons.OK)
      {
        // For OK only the single OK button in column 1 is shown.
        this.btnOK.Visible = true;
        this.btnYes.Visible = false;
        this.btnNo.Visible = false;

        // Column widths are rebalanced for the visible buttons. Their unit follows each
        // ColumnStyle's SizeType from the resources.
        this.tlpMain.ColumnStyles[1].Width = 180;
        this.tlpMain.ColumnStyles[2].Width = 53;
        this.tlpMain.ColumnStyles[3].Width = 52;
      }
      else if (buttons == MessageBoxButtons.YesNo)
      {
        this.btnOK.Visible = false;
        this.btnYes.Visible = true;
        this.btnNo.Visible = true;

        // Column 1 holds btnOK, so width 0 collapses it while Yes and No in columns 2 and 3 get
        // the room. Any other MessageBoxButtons value keeps the designer visibility and widths.
        this.tlpMain.ColumnStyles[0].Width = 75;
        this.tlpMain.ColumnStyles[1].Width = 0;
        this.tlpMain.ColumnStyles[2].Width = 126;
        this.tlpMain.ColumnStyles[3].Width = 149;
      }
    }

    #endregion

    //------------------------------------------------------------------
    // Static Methods
    //------------------------------------------------------------------
    #region Static Methods

    /// <summary>
    /// Creates timed messagebox with ok button.
    /// </summary>
    /// <param name="text">Text to show</param>
    /// <param name="caption">Caption of message</param>
    /// <param name="icon">Icon to show</param>
    /// <param name="time">Time in ms to close</param>
    public static DialogResult Show(string text, string caption, MessageBoxIcon icon, int time)
    {
        // A modal form is not disposed when it closes, so it is disposed explicitly after
        // ShowDialog has returned the result.
        TimedMessageBox timedMessageBox = new TimedMessageBox(text, caption, icon, time);
        DialogResult result = timedMessageBox.ShowDialog();

        timedMessageBox.Dispose();

        return result;
    }

    /// <summary>
    /// Creates message box
    /// </summary>
    /// <param name="text">Text to show</param>
    /// <param name="caption">Caption of message</param>
    /// <param name="icon">Icon to show</param>
    /// <param name="buttons">Buttons to show</param>
    /// <param name="time">Time in ms to close</param>
    public static DialogResult Show(string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons, int time)
{
        TimedMessageBox timedMessageBox = new TimedMessageBox(text, caption, icon, buttons, time);
        DialogResult result = timedMessageBox.ShowDialog();

        timedMessageBox.Dispose();

        return result;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Runs CloseMessageBox on the UI thread, going through Invoke when called from another thread.
    /// </summary>
    private void CloseNow()
    {
      if (InvokeRequired)
      {
        this.Invoke(new NoParameterDelegate(CloseMessageBox));
      }
      else
      {
          CloseMessageBox();
      }
    }

    private void CloseMessageBox()
    {
      // The timer is stopped before the state check so it stops ticking even when the form is
      // already gone. Returning early avoids setting a result on a form that was never created or
      // is being torn down.
      timer.Stop();
      if (!this.Created || this.Disposing || this.IsDisposed)
          return;

      // On a modal form, setting DialogResult closes it and becomes the value ShowDialog returns,
      // so a timeout reports OK even for a Yes/No box.
      this.DialogResult = DialogResult.OK;
    }

    private void CloseMessageBox(DialogResult result)
    {
      timer.Stop();
      if (!this.Created || this.Disposing || this.IsDisposed)
          return;

      this.DialogResult = result;
    }
    #endregion

    #region Events

    private void TimedMessageBox_Load(object sender, EventArgs e)
    {
      this.lblText.Text = this.text;
      this.Text = this.caption;
      // Hand selects image 2 and Exclamation image 1, whose keys name the error and warning
      // images. Any other icon leaves the index set by the resources.
      if (this.icon == MessageBoxIcon.Hand)
      {
        this.lblImage.ImageIndex = 2;
      }
      else if ((this.icon == MessageBoxIcon.Exclamation) || (this.icon == MessageBoxIcon.Exclamation))
      {
        this.lblImage.ImageIndex = 1;
      }

      // Starting the timer here makes the countdown begin when the form loads rather than when it
      // is constructed.
      this.timer.Start();
    }

    private void TimedMessageBox_Shown(object sender, EventArgs e)
    {
        this.Focus();
        // The sound follows the chosen image index, not the icon argument. An index outside 0 to 2
        // plays nothing.
        if (this.lblImage.ImageIndex == 0)
        {
            SystemSounds.Asterisk.Play();
        }
        else if (this.lblImage.ImageIndex == 1)
        {
            SystemSounds.Exclamation.Play();
        }
        else if (this.lblImage.ImageIndex == 2)
        {
            SystemSounds.Hand.Play();
        }
    }

    private void TimedMessageBox_FormClosed(object sender, FormClosedEventArgs e)
    {
      // The timer is not in the components container, so it is disposed here rather than by
      // Dispose.
      this.timer.Dispose();
    }


    #region Button

    private void btnOK_Click(object sender, EventArgs e)
    {
        CloseMessageBox(DialogResult.OK);
    }

    private void btnYes_Click(object sender, EventArgs e)
    {
        CloseMessageBox(DialogResult.Yes);
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
        CloseMessageBox(DialogResult.No);
    }

    #endregion

    #region Timer
    private void timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Elapsed runs on a thread-pool thread, so the close is sent to the UI thread with Invoke,
      // which waits until CloseMessageBox has finished.
      this.Invoke(new NoParameterDelegate(CloseMessageBox));
    }
    #endregion

    #endregion

    #region     Alterado
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize the component
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimedMessageBox));
      this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.lblImage = new System.Windows.Forms.Label();
      this.ilIcons = new System.Windows.Forms.ImageList(this.components);
      this.lblText = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnYes = new System.Windows.Forms.Button();
      this.btnNo = new System.Windows.Forms.Button();
      this.tlpMain.SuspendLayout();
      this.SuspendLayout();
      this.tlpMain.AccessibleDescription = null;
      this.tlpMain.AccessibleName = null;
      resources.ApplyResources(this.tlpMain, "tlpMain");
      this.tlpMain.BackgroundImage = null;
      this.tlpMain.Controls.Add(this.lblImage, 0, 0);
      this.tlpMain.Controls.Add(this.lblText, 1, 0);
      this.tlpMain.Controls.Add(this.btnOK, 1, 1);
      this.tlpMain.Controls.Add(this.btnYes, 2, 1);
      this.tlpMain.Controls.Add(this.btnNo, 3, 1);
      this.tlpMain.Font = null;
      this.tlpMain.Name = "tlpMain";
      this.lblImage.AccessibleDescription = null;
      this.lblImage.AccessibleName = null;
      resources.ApplyResources(this.lblImage, "lblImage");
      this.lblImage.Font = null;
      this.lblImage.ImageList = this.ilIcons;
      this.lblImage.Name = "lblImage";
      this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
      this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.ilIcons.Images.SetKeyName(0, "vista_information.png");
      this.ilIcons.Images.SetKeyName(1, "vista_warning.png");
      this.ilIcons.Images.SetKeyName(2, "vista_error.png");
      this.lblText.AccessibleDescription = null;
      this.lblText.AccessibleName = null;
      resources.ApplyResources(this.lblText, "lblText");
      this.tlpMain.SetColumnSpan(this.lblText, 3);
      this.lblText.Font = null;
      this.lblText.Name = "lblText";
      this.btnOK.AccessibleDescription = null;
      this.btnOK.AccessibleName = null;
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.BackgroundImage = null;
      this.btnOK.Font = null;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      this.btnYes.AccessibleDescription = null;
      this.btnYes.AccessibleName = null;
      resources.ApplyResources(this.btnYes, "btnYes");
      this.btnYes.BackgroundImage = null;
      this.btnYes.Font = null;
      this.btnYes.Name = "btnYes";
      this.btnYes.UseVisualStyleBackColor = true;
      this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
      this.btnNo.AccessibleDescription = null;
      this.btnNo.AccessibleName = null;
      resources.ApplyResources(this.btnNo, "btnNo");
      this.btnNo.BackgroundImage = null;
      this.btnNo.Font = null;
      this.btnNo.Name = "btnNo";
      this.btnNo.UseVisualStyleBackColor = true;
      this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.tlpMain);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = null;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TimedMessageBox";
      this.ShowIcon = false;
      this.Load += new System.EventHandler(this.TimedMessageBox_Load);
      this.Shown += new System.EventHandler(this.TimedMessageBox_Shown);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TimedMessageBox_FormClosed);
      this.tlpMain.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
