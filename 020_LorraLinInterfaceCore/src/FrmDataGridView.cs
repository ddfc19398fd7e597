using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Read-only table of any list or DataTable. With columns added through AddColumn only those
	/// are shown; without any, the grid makes one column per property or table column.
	/// </summary>
	public class FrmDataGridView : Form
	{
		private DataGridView dtg;

		public FrmDataGridView()
		{
			dtg = new DataGridView();
			dtg.AllowUserToAddRows = false;
			dtg.AllowUserToDeleteRows = false;
			dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			dtg.Dock = DockStyle.Fill;
			dtg.ReadOnly = true;
			dtg.RowHeadersVisible = false;

			ClientSize = new System.Drawing.Size(400, 500);
			Controls.Add(dtg);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public object DataSource
		{
			get { return dtg.DataSource; }
			set { dtg.DataSource = value; }
		}

		public void AddColumn(DataGridViewColumn column)
		{
			dtg.AutoGenerateColumns = false;
			dtg.Columns.Add(column);
		}
	}
}
