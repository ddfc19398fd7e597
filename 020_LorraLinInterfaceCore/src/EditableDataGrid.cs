/*
 * Shows a small panel with accept and cancel buttons just below the cell being edited. The
 * constructor builds the panel as a hidden child of the grid. CellBeginEdit moves it under the
 * cell and against the grid's right edge, and CellEndEdit hides it. Accept commits the edit with
 * EndEdit, and Cancel reverts the value, ends the edit and hides the panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LorraLin.Interface.Core
{
    internal class EditableDataGrid
    {
        private DataGridView _dataGridView;
        private Panel _pnlEditControls;
        public EditableDataGrid(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _dataGridView.CellBeginEdit += CellBeginEdit;
            _dataGridView.CellEndEdit += CellEndEdit;
            _pnlEditControls = new Panel();
            _pnlEditControls.Visible = false;
            _pnlEditControls.BackColor = Color.LightGray;
            _dataGridView.Controls.Add(_pnlEditControls);
            Button button = new Button();
            button.Text = "Aceitar";
            button.Image = Properties.Resources.button_ok;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.Top = 0;
            button.Left = 0;
            button.Height = 23;
            button.UseVisualStyleBackColor = true;
            button.Click += btnAccept_Click;
            Button button2 = new Button();
            button2.Text = "Cancelar";
            button2.Image = Properties.Resources.button_cancel;
            button2.TextImageRelation = TextImageRelation.ImageBeforeText;
            button2.Top = 0;
            // Overlaps the first button by one pixel, which is why the panel width below subtracts
            // one. Neither button's width is set, so their default width is used.
            button2.Left = button.Width - 1;
            button2.Height = 23;
            button2.UseVisualStyleBackColor = true;
            button2.Click += btnCancel_Click;
            _pnlEditControls.Controls.Add(button);
            _pnlEditControls.Controls.Add(button2);
            _pnlEditControls.Width = button.Width + button2.Width - 1;
            _pnlEditControls.Height = button.Height;
        }
        private void CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _pnlEditControls.Visible = true;
            // Passing true clips the rectangle to the visible part of the cell. Because the panel
            // is a child of the grid, the cell's Bottom can be used directly as its Top.
            Rectangle cellDisplayRectangle = _dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            _pnlEditControls.Top = cellDisplayRectangle.Bottom;
            // Right-aligned inside the grid, 6 pixels in from the edge, whatever column is being
            // edited.
            _pnlEditControls.Left = _dataGridView.Width - _pnlEditControls.Width - 6;
        }
        private void CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            _pnlEditControls.Visible = false;
        }
        private void btnAccept_Click(object sender, EventArgs e)
        {
            _dataGridView.EndEdit();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelEdit restores the cell's old value before EndEdit leaves edit mode. The panel
            // is then hidden here as well.
            _dataGridView.CancelEdit();
            _dataGridView.EndEdit();
            _pnlEditControls.Visible = false;
        }
    }
}
