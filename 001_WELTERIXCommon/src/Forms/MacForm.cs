/*
 * Shows the machine name in the title and, on load, fills two sorted list boxes from
 * MAC.GetEnabledMACs and MAC.GetDisabledMACs. Ctrl+C copies the selected entry of a list to the
 * clipboard. Selecting in one list clears the selection in the other, so only one list holds a
 * selection at a time.
 */
using WELTERIX.Common.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WELTERIX.Common.Forms
{
    public partial class MacForm : Form
    {
        public MacForm()
        {
            InitializeComponent();
        }

        private void MacForm_Load(object sender, EventArgs e)
        {
            Text += " - " + Environment.MachineName;

            lbEnabledMacs.Items.AddRange(MAC.GetEnabledMACs().ToArray());
            lbDisabledMacs.Items.AddRange(MAC.GetDisabledMACs().ToArray());

        }

        private void lbEnabledMacs_KeyDown(object sender, KeyEventArgs e)
        {
            // SelectedItem is null when nothing is selected, so the index check keeps ToString
            // from being called on null.
            if (e.KeyCode == Keys.C && e.Control && lbEnabledMacs.SelectedIndex >= 0)
            {
                Clipboard.SetText(lbEnabledMacs.SelectedItem.ToString());
            }
        }
        private void lbDisabledMacs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.C && e.Control && lbDisabledMacs.SelectedIndex >= 0)
            {
                Clipboard.SetText(lbDisabledMacs.SelectedItem.ToString());
            }
        }

        private void lbEnabledMacs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ClearSelected on the other list raises that list's SelectedIndexChanged, which stops
            // at its first check because its index is now -1, so the two handlers never bounce
            // back and forth.
            if (lbEnabledMacs.SelectedIndex < 0) { return; }
            if (lbDisabledMacs.SelectedIndex < 0) { return; }
            lbDisabledMacs.ClearSelected();
        }

        private void lbDisabledMacs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbDisabledMacs.SelectedIndex < 0) { return; }
            if (lbEnabledMacs.SelectedIndex < 0) { return; }
            lbEnabledMacs.ClearSelected();
        }
    }
}
