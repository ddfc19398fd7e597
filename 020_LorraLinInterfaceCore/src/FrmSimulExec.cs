using System;
using System.Globalization;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Execution simulation of the ticket's strategy: one row per leg (symbol, side, price,
	/// quantity), prices and quantities editable; shows the coefficient the strategy would get
	/// executing at those prices (IStrategy.GetExecCoef).
	/// </summary>
	internal class FrmSimulExec : Form
	{
		private readonly DataGridView _dtg = new DataGridView();
		private readonly Label _lblCoef = new Label();
		private IStrategy _strategy;
		private ExecutionList _executions;

		public FrmSimulExec()
		{
			Text = "Simulação de execução";
			Width = 420;
			Height = 220;
			_dtg.Dock = DockStyle.Fill;
			_dtg.AllowUserToAddRows = false;
			_dtg.AllowUserToDeleteRows = false;
			_dtg.RowHeadersVisible = false;
			_dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			_dtg.Columns.Add("Symbol", Resources.Symbol);
			_dtg.Columns.Add("Side", Resources.Side);
			_dtg.Columns.Add("Price", Resources.Price);
			_dtg.Columns.Add("Quantity", Resources.Quantity);
			_dtg.Columns[0].ReadOnly = true;
			_dtg.Columns[1].ReadOnly = true;
			_dtg.CellEndEdit += (s, e) => OnCellEdited(e.RowIndex, e.ColumnIndex);
			_lblCoef.Dock = DockStyle.Bottom;
			_lblCoef.Height = 40;
			Controls.Add(_dtg);
			Controls.Add(_lblCoef);
		}

		public IStrategy Strategy
		{
			get { return _strategy; }
			set
			{
				_strategy = value;
				UpdateCoef();
			}
		}

		/// <summary>The ticket form whose order is simulated.</summary>
		public IOrderForm OrderForm { get; set; }

		public ExecutionList Executions
		{
			get { return _executions; }
			set
			{
				_executions = value;
				_dtg.Rows.Clear();
				if (_executions != null)
				{
					foreach (var exec in _executions)
						_dtg.Rows.Add(exec.Symbol, exec.Side, exec.AvgPx.ToString(CultureInfo.CurrentCulture), exec.Quantity.ToString(CultureInfo.CurrentCulture));
				}
				UpdateCoef();
			}
		}

		private void OnCellEdited(int row, int column)
		{
			if (_executions == null || row < 0 || row >= _executions.Count)
				return;
			var exec = _executions[row];
			decimal value;
			string text = Convert.ToString(_dtg.Rows[row].Cells[column].Value);
			if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
			{
				if (column == 2)
					exec.AvgPx = value;
				else if (column == 3)
					exec.Quantity = value;
			}
			_dtg.Rows[row].Cells[2].Value = exec.AvgPx.ToString(CultureInfo.CurrentCulture);
			_dtg.Rows[row].Cells[3].Value = exec.Quantity.ToString(CultureInfo.CurrentCulture);
			UpdateCoef();
		}

		private void UpdateCoef()
		{
			if (_strategy == null || _executions == null || !_strategy.CanGetExecCoef)
			{
				_lblCoef.Text = Resources.ExecutionSimulationIsUnavalable;
				return;
			}
			string description;
			decimal coef = _strategy.GetExecCoef(_executions, out description);
			_lblCoef.Text = Resources.Coefficient + ": " + coef.ToString(CultureInfo.CurrentCulture)
				+ (string.IsNullOrEmpty(description) ? "" : Environment.NewLine + description);
		}
	}
}
