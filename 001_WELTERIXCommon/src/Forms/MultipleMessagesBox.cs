/*
 * Gathers messages into one list view window that outlives each use, because a user close is
 * cancelled and turned into a hide. AddMessage maps a MessageBoxIcon to image index 0 to 2 and
 * keeps the title in the item's Tag, which then becomes the window text when that item is
 * selected. Unless the inactive box is checked, it also shows and focuses the window, moves it
 * back into the working area and plays a matching sound. While enableTimer is true, each message
 * restarts a 60 second timer that hides the window. ShowMessages turns the timer off, and every
 * hide handler turns it back on.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace WELTERIX.Common.Forms
{   /// <summary>
    /// Form with messages.
    /// </summary>
    public partial class MultipleMessagesBox : Form
    {
        /// <summary>
        /// When false, AddMessage leaves the auto-hide timer alone, so a window opened by
        /// ShowMessages stays up until it is hidden.
        /// </summary>
        public bool enableTimer = true;
        /// <summary>
        /// Constructor.
        /// </summary>
        public MultipleMessagesBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Check visible.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // When checked, messages are still added but the window is not shown, focused,
                // moved or sounded.
                return !cbInactive.Checked;
            }
        }

        /// <summary>
        /// Message.
        /// </summary>
        public void AddMessage(string text, string title, MessageBoxIcon icon)
        {
            // Messages that arrive after disposal are dropped instead of touching disposed
            // controls.
            if (Disposing || IsDisposed == true) { return; }

            // Icons outside the three groups, such as None or Question, keep index 0 and so get
            // the info image and the Asterisk sound.
            int iconIndex = 0;
            if (icon.Equals(MessageBoxIcon.Information) ||
                icon.Equals(MessageBoxIcon.Asterisk))
            {
                iconIndex = 0;
            }
            else if (icon.Equals(MessageBoxIcon.Warning) ||
                     icon.Equals(MessageBoxIcon.Exclamation))
            {
                iconIndex = 1;
            }
            else if (icon.Equals(MessageBoxIcon.Error) ||
                     icon.Equals(MessageBoxIcon.Hand) ||
                     icon.Equals(MessageBoxIcon.Stop))
            {
                iconIndex = 2;
            }

            ListViewItem item = new ListViewItem(text, iconIndex);
            item.Tag = title;

            if (!cbInactive.Checked)
            {
                Show();
                Focus();
                CorrectLocation();
                PlaySystemSound(iconIndex);
            }

            this.lvMessages.Items.Add(item);
            if (!cbInactive.Checked)
            {
                this.lvMessages.Focus();
            }
            // Selecting the newest item raises SelectedIndexChanged, which sets the window text to
            // this message's title. Count - 1 is valid because an item was just added.
            this.lvMessages.Items[this.lvMessages.Items.Count - 1].Selected = true;
            this.lvMessages.Items[this.lvMessages.Items.Count - 1].EnsureVisible();
            // Columns[0] is the single column that Load adds, and Load runs on the first Show.
            this.lvMessages.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);

            if (enableTimer)
            {
                // Stop then Start restarts the full 60000 ms interval. Messages at 0 s and 40 s
                // therefore hide the window at 100 s.
                timClose.Stop();
                timClose.Start();
            }
        }

        /// <summary>
        /// Close.
        /// </summary>
        public void HideMessages()
        {
            Hide();
            enableTimer = true;
            timClose.Stop();
        }

        /// <summary>
        /// Show.
        /// </summary>
        public void ShowMessages()
        {
            // A deliberate open must not vanish by itself, so the timer stays off, and later
            // messages don't restart it until a hide sets enableTimer again.
            enableTimer = false;
            timClose.Stop();
            Show();
            Focus();
            CorrectLocation();
            this.lvMessages.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Method for correcting the location on the screen.
        /// </summary>
        private void CorrectLocation()
        {
            // Each axis is clamped on its own. Example: with a width of 400 at X 1700 and a
            // working-area width of 1920, 2100 > 1920, so X becomes 1520.
            if (Location.X < 0)
            {
                Point p = Location;
                p.X = 0;
                Location = p;
            }
            else if (Location.X + Width > Screen.GetWorkingArea(this).Width)
            {
                Point p = Location;
                p.X = Screen.GetWorkingArea(this).Width - Width;
                Location = p;
            }

            if (Location.Y < 0)
            {
                Point p = Location;
                p.Y = 0;
                Location = p;
            }
            else if (Location.Y + Height > Screen.GetWorkingArea(this).Height)
            {
                Point p = Location;
                p.Y = Screen.GetWorkingArea(this).Height - Height;
                Location = p;
            }
        }

        /// <summary>
        /// System sound.
        /// </summary>
        private void PlaySystemSound(int iconIndex)
        {
            // The indices follow the mapping in AddMessage: 0 info, 1 warning, 2 error.
            if (iconIndex == 0)
            {
                SystemSounds.Asterisk.Play();
            }
            else if (iconIndex == 1)
            {
                SystemSounds.Exclamation.Play();
            }
            else if (iconIndex == 2)
            {
                SystemSounds.Hand.Play();
            }
        }

        private void MultipleMessagesBox_Load(object sender, EventArgs e)
        {
            // Clears the items set at design time and adds the single column. A width of -2 asks
            // the list view to size it automatically.
            this.lvMessages.Items.Clear();
            this.lvMessages.Columns.Add("Item Column", -2, HorizontalAlignment.Left);
        }

        private void MultipleMessagesBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Except on application exit or system shutdown, the close is cancelled so this
            // instance and its messages survive; it is only hidden.
            if (e.CloseReason == CloseReason.ApplicationExitCall ||
                e.CloseReason == CloseReason.WindowsShutDown)
            {
                return;
            }
            e.Cancel = true;
            Hide();
            enableTimer = true;
            timClose.Stop();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Hide();
            enableTimer = true;
            timClose.Stop();
        }

        private void mnuClearMessages_Click(object sender, EventArgs e)
        {
            this.lvMessages.Items.Clear();
            // A single space matches the text used when nothing is selected.
            Text = " ";
        }

        private void timClose_Tick(object sender, EventArgs e)
        {
            Hide();
            enableTimer = true;
            timClose.Stop();
        }

        private void lvMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvMessages.SelectedIndices.Count == 0)
            {
                Text = " ";
                return;
            }

            Text = lvMessages.SelectedItems[0].Tag.ToString();
        }

        private void cmMessages_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opens only if the last right-click landed on an item and an item is selected. A Tag
            // that is not yet a bool, because no right-click has happened, also cancels.
            if (!(cmMessages.Tag is bool) || ((bool)cmMessages.Tag) == false || lvMessages.SelectedItems.Count == 0) { e.Cancel = true; }
        }

        private void lvMessages_MouseDown(object sender, MouseEventArgs e)
        {
            // Records whether the right-click hit an item, for cmMessages_Opening to check.
            if (e.Button == MouseButtons.Right)
            {
                if (this.lvMessages.HitTest(e.X, e.Y).Item != null)
                {
                    cmMessages.Tag = true;
                }
                else
                {
                    cmMessages.Tag = false;
                }
            }
        }
    }
}
