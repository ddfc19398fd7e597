/*
 * Builds a grid of gray row titles, text labels and multiplier combo boxes on a table panel, and
 * grows its rows and columns on demand. Column 0 holds the titles. Other cells hold either a bare
 * label or a flow panel that wraps a label, with a multiplier combo placed in front of it. Each
 * get-or-create method calls AllocateRowsAndColumns before filling a cell, so the cell exists and
 * the last column stretches. Context must be set before any multiplier combo is created, because
 * it supplies the format provider for the input mask.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.UiControls
{
    internal class MultilegFormula : TableLayoutPanel
    {
        /// <summary>
        /// Keys used with Controls[name] to find the label and the combo inside a cell's flow
        /// panel.
        /// </summary>
        private const string LBLTEXT_NAME = "lblText";
        private const string CMBMULTIPLIER_NAME = "cmbMultiplier";

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event Deleg<object, EventArgs> CmbMultiplierChanged = delegate { };

        private Validator _validator;
        private IRegistry _context;
        private List<Label> _titles = new List<Label>();
        private List<Control> _controls = new List<Control>();
        /// <summary>
        /// Read when a combo is created, so combos added later match the current setting.
        /// </summary>
        private bool _multipliersEnabled = true;

        public MultilegFormula()
            :base()
        {
        }

        public IRegistry Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public Validator Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        public Control LayoutControl
        {
            get { return this; }
        }

        public bool MultipliersEnabled
        {
            get { return _multipliersEnabled; }
            // Recurses through the whole control tree, so combos nested inside flow panels are
            // reached too.
            set { _multipliersEnabled = value; SetChildCmbsEnabled(this, value); }
        }

        public void SetTitle(int row, string title)
        {
            AllocateRowsAndColumns(0, row);
            // The cast expects the title cell to be empty or to hold a Label; any other control
            // there throws InvalidCastException.
            Label control = (Label)GetControlFromPosition(0, row);
            if (control == null)
            {
                control = new Label();
                control.ForeColor = System.Drawing.Color.Gray;
                control.Anchor = AnchorStyles.None;
                control.AutoSize = true;
                this.Controls.Add(control, 0, row);
            }
            control.Text = title;
        }

        public void SetRowVisible(int row, bool value)
        {
            // Suspending layout means toggling every cell of the row causes a single relayout.
            this.SuspendLayout();
            int numColumns = this.ColumnCount;
            for (int col = 0; col < numColumns; col++)
            {
                Control control = GetControl(col, row);
                if (control == null)
                    control = GetOrCreateFlp(col, row);
                control.Visible = value;
            }
            this.ResumeLayout();
        }

        public Label GetLblText(int column, int row)
        {
            Control control = GetControlFromPosition(column, row);
            Label ret = control as Label;
            if (ret != null)
                return ret;
            FlowLayoutPanel flp = control as FlowLayoutPanel;
            if (flp != null)
                ret = flp.Controls[LBLTEXT_NAME] as Label;
            // Reached when the cell is empty or its flow panel has no named label.
            if (ret == null)
            {
                ret = new Label();
                ret.Name = LBLTEXT_NAME;
                ret.AutoSize = true;
                ret.Margin = new Padding(0, 3, 0, 3);
                _controls.Add(ret);
                if (flp != null)
                {
                    // Added after an existing combo, which stays at child index 0, so the combo
                    // shows left of the text.
                    flp.Controls.Add(ret);
                    return ret;
                }
                ret.Anchor = AnchorStyles.None;
                // Only this branch needs allocation; a found flow panel already occupies an
                // allocated cell.
                AllocateRowsAndColumns(column, row);
                this.Controls.Add(ret, column, row);
            }
            return ret;
        }

        public void RemoveFlp(int column, int row, int index)
        {
            // take the next multiplier and put it in the position of the removed element
            for (int i = index; i < ColumnCount; i++)
            {
                ComboBox cmbMultiplierA = GetCmbMultiplier(i, row);
                ComboBox cmbMultiplierB = GetCmbMultiplier(i + 1, row);
                if (cmbMultiplierA == null || cmbMultiplierB == null)
                    break;
                cmbMultiplierA.Text = cmbMultiplierB.Text;
            }
            FlowLayoutPanel flp = GetFlp(column, row);
            this.Controls.Remove(flp);
        }

        public ComboBox GetCmbMultiplier(int column, int row)
        {
            FlowLayoutPanel flp = GetFlp(column, row);
            if(flp == null)
            {
                return null;
            }
            // Returns null when the panel has no control under that name, or when that control is
            // not a ComboBox.
            return flp.Controls[CMBMULTIPLIER_NAME] as ComboBox;
        }

        public ComboBox GetOrCreateCmbMultiplier(int column, int row)
        {
            FlowLayoutPanel flp = GetOrCreateFlp(column, row);

            // A control under that name that is not a Cmb counts as missing, and a new combo is
            // created.
            Cmb cmbMultiplier = flp.Controls[CMBMULTIPLIER_NAME] as Cmb;
            if (cmbMultiplier == null)
            {
                cmbMultiplier = new Cmb();
                cmbMultiplier.AllowClickToResize = true;
                cmbMultiplier.Name = CMBMULTIPLIER_NAME;
                cmbMultiplier.Width = 50;
                cmbMultiplier.Enabled = _multipliersEnabled;
                cmbMultiplier.Margin = new Padding(4, 0, 0, 0);
                cmbMultiplier.Padding = new Padding(0, 0, 0, 0);
                cmbMultiplier.Validating += new CancelEventHandler(cmbMultiplier_Validating);
                cmbMultiplier.TextChanged += new EventHandler(cmbMultiplier_TextChanged);
                _controls.Add(cmbMultiplier);
                // The mask is not kept in a field; a null Context fails here.
                InputMask mask = new InputMask(new ComboBoxTextControl(cmbMultiplier), new ThousandsSepInputMaskHandler(_context.Get<IFormatProvider>()));
                flp.Controls.Add(cmbMultiplier);
                // Index 0 puts the multiplier before any label already in the panel.
                flp.Controls.SetChildIndex(cmbMultiplier, 0);
            }
            return cmbMultiplier;
        }

        public Control GetControl(int column, int row)
        {
            return GetControlFromPosition(column, row);
        }

        public FlowLayoutPanel GetFlp(int column, int row)
        {
            FlowLayoutPanel ret = GetControlFromPosition(column, row) as FlowLayoutPanel;
            return ret;
        }

        public FlowLayoutPanel GetOrCreateFlp(int column, int row)
        {
            AllocateRowsAndColumns(column, row);
            Control control = GetControlFromPosition(column, row);
            FlowLayoutPanel ret = control as FlowLayoutPanel;
            if (ret == null)
            {
                ret = new FlowLayoutPanel();
                ret.AutoSize = true;
                ret.WrapContents = false;
                ret.Anchor = AnchorStyles.None;
                ret.Margin = new Padding(0, 0, 0, 0);
                this.Controls.Add(ret, column, row);
                if (control != null)
                {
                    // A label already in the cell is moved into the new panel, so the panel takes
                    // the label's place in the grid.
                    ret.Controls.Add(control);
                }
            }
            return ret;
        }

        private void AllocateRowsAndColumns(int column, int row)
        {
            // Turns the zero-based index into a count. Example: for column 2, row 4 on a 1x1 grid,
            // ColumnCount becomes 3 and RowCount becomes 5.
            column++;
            if (this.RowCount <= row)
                this.RowCount = row + 1;
            if (this.ColumnCount <= column)
                this.ColumnCount = column;
            int numColumns = ColumnStyles.Count;
            if (numColumns == 0)
            {
                this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent));
                numColumns++;
            }
            else if (ColumnStyles[numColumns - 1].SizeType != SizeType.Percent)
            {
                ColumnStyles[numColumns - 1] = new ColumnStyle(SizeType.Percent, 100);
            }
            while (numColumns < ColumnCount)
            {
                // New AutoSize styles go before the last style, which keeps the stretching Percent
                // style last. Example: [Percent] with ColumnCount 3 becomes [AutoSize, AutoSize,
                // Percent].
                ColumnStyles.Insert(numColumns - 1, new ColumnStyle(SizeType.AutoSize));
                numColumns++;
            }
            while (RowStyles.Count < RowCount)
            {
                this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
        }

        private void cmbMultiplier_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var cmb = (ComboBox)sender;
            // Hidden combos are skipped. Visible ones must parse as a number greater than 0, and a
            // failure cancels validation so focus stays on the combo.
            if (_validator != null && cmb.Visible && !_validator.ValidateDouble(cmb, cmb.Text, Validator.Compare.IsGreater, 0))
            {
                e.Cancel = true;
            }
        }

        private void cmbMultiplier_TextChanged(object sender, EventArgs e)
        {
            var cmb = (ComboBox)sender;
            // Forwards the combo as sender, so subscribers can tell which multiplier changed.
            CmbMultiplierChanged(sender, e);
        }

        private void SetChildCmbsEnabled(Control parent, bool value)
        {
            foreach (Control ctrl in parent.Controls)
            {
                ComboBox cmb = ctrl as ComboBox;
                if (cmb != null)
                    cmb.Enabled = value;

                SetChildCmbsEnabled(ctrl, value);
            }
        }
    }
}
