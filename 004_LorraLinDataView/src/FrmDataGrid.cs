/*
 * A borderless form that shows a bound DataGridView under an optional bold title label. Columns
 * are not generated from the data source; callers add text-box columns with AddColumn or
 * AddColumnsForAllProperties. A column may carry a formatting callback in its Tag, which
 * dtg_CellFormatting invokes for each of its cells. The title mirrors the form's Text, and
 * ShowTitle lays the grid out below or in place of the label.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    public partial class FrmDataGrid : Form
    {
        public FrmDataGrid()
        {
            InitializeComponent();

            // Turned off so only columns added through AddColumn appear, whatever properties the
            // bound items expose.
            dtg.AutoGenerateColumns = false;
        }

        public object DataSource
        {
            get { return dtg.DataSource; }
            set { dtg.DataSource = value; }
        }

        public DataGridView DataGrid
        {
            get { return dtg; }
        }

        public bool ShowTitle
        {
            get { return lblTitle.Visible; }
            // Setting this property repositions the grid. With the designer's label bounds (top 4,
            // height 13), Bottom is 17, so in a 262-pixel client area the grid starts at 17 and is
            // 245 high. With the label hidden, the grid fills all 262.
            set
            {
                lblTitle.Visible = value;

                if (lblTitle.Visible)
                {
                    dtg.Top = lblTitle.Bottom;
                    dtg.Height = ClientSize.Height - lblTitle.Bottom;
                }
                else
                {
                    dtg.Top = 0;
                    dtg.Height = ClientSize.Height;
                }
            }
        }

        private class PerColumnData
        {
            public RetDeleg<object,DataGridView,DataGridViewCellStyle,object> CellFormatCallback;
        }

        public DataGridViewTextBoxColumn AddColumn(string dataPropertyName)
        {
            return AddColumn(dataPropertyName, dataPropertyName);
        }

        public DataGridViewTextBoxColumn AddColumn(string dataPropertyName, string headerText)
        {
            return AddColumn(dataPropertyName, headerText, null);
        }

        /// <summary>
        /// The column is named "col" plus the property name. The callback is stored in the column's
        /// Tag inside a PerColumnData. Without a callback, Tag stays null and the cells use the
        /// grid's default formatting.
        /// </summary>
        public DataGridViewTextBoxColumn AddColumn(string dataPropertyName, string headerText, RetDeleg<object,DataGridView,DataGridViewCellStyle,object> cellFormatCallback)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn()
            {
                Name = "col" + dataPropertyName,
                DataPropertyName = dataPropertyName,
                HeaderText = headerText
            };

            if (cellFormatCallback != null)
            {
                PerColumnData perColumn = new PerColumnData()
                {
                    CellFormatCallback = cellFormatCallback
                };

                col.Tag = perColumn;
            }

            dtg.Columns.Add(col);

            return col;
        }

        /// <summary>
        /// Adds one column per public property returned by reflection, each headed with the
        /// property name.
        /// </summary>
        public void AddColumnsForAllProperties(Type type)
        {
            foreach (PropertyInfo prop in type.GetProperties())
            {
                AddColumn(prop.Name);
            }
        }

        /// <summary>
        /// Negative column indexes are skipped. The callback gets the grid, the cell style it may
        /// modify and the raw value, and its return value replaces the displayed value.
        /// FormattingApplied then tells the grid not to format that value further.
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0)
            {
                return;
            }

            PerColumnData data = dtg.Columns[e.ColumnIndex].Tag as PerColumnData;

            if (data != null && data.CellFormatCallback != null)
            {
                e.Value = data.CellFormatCallback(dtg, e.CellStyle, e.Value);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Subscribing, even with an empty body, keeps DataGridView from showing its default error
        /// dialog when a cell value fails to format or parse.
        /// </summary>
        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        } 

        private void FrmDataGrid_TextChanged(object sender, EventArgs e)
        {
            lblTitle.Text = Text;
        }

        /// <summary>
        /// Reassigning ShowTitle to itself reruns its layout once the form has its final size.
        /// </summary>
        private void FrmDataGrid_Shown(object sender, EventArgs e)
        {
            lblTitle.Text = Text;
            ShowTitle = ShowTitle;
        }
    }
}
