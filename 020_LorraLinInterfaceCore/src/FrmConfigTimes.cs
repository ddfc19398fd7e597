/*
 * Lets the user edit the trading-day time settings kept in Config.User: start and end times for
 * the Bvsp and Bmf markets, two offset times, a flag, and a grid of per-commodity start and end
 * times. Load fills every control from Config.User while _selfUpdate is set, so the four start and
 * end pickers don't write those values straight back; after that each control's change handler
 * stores its value in Config.User at once. Times are held as TimeSpan and shown in pickers as
 * DateTimePicker.MinimumDateTime plus that span, and TimeSpan.MinValue stands for a time not set.
 * The grid is bound to a BindingList built from Config.User.TimeConfigs; edited cells pass through
 * CellValidating, CellParsing and DataError, and the list is assigned back to
 * Config.User.TimeConfigs after each cell edit and each deletion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;


namespace LorraLin.Interface.Core
{
	public class FrmConfigTimes : Form
	{
		private IRegistry _context;
		/// <summary>
		/// True only while FrmConfigTimes_Load fills the controls; the four start and end picker
		/// handlers return early while it is set. The checkbox handler and the two offset picker
		/// handlers don't test it.
		/// </summary>
		private bool _selfUpdate;
		private BindingList<SecurityInfoTimeConfig> _timeConfigs;

		private Label		lblEndTimes;
		private Label		lblSecSeparator;
		private DateTimePicker	dtpBmfEndTime;
		private DateTimePicker	dtpBvspEndTime;
		private Label		lblBmfEndTime;
		private Label		lblBvspEndTime;
		private DataGridView	dtgTimes;
		private Label		lblCustomEndTimes;
		private Button		btnEraseRow;
		private Button		btnAddRow;
		private CheckBox	chkCurrentToStartTime;
		private Label		lblAddOrdersFinalTime;
		private DateTimePicker	dtpSubtractStartTimeAuction;
		private Label		lblSubtractStartTimeAuction;
		private DateTimePicker	dtpAddOrdersFinalTime;
		private DateTimePicker	dtpBmfStartTime;
		private DateTimePicker	dtpBvspStartTime;
		private Label		lblBmfStartTime;
		private Label		lblBvspStartTime;
		private Label		lblStartTime;
		private Label		lblFirstSeparator;
		private DataGridViewTextBoxColumn	colCommodity;
		private DataGridViewTextBoxColumn	colSafeStartTime;
		private DataGridViewTextBoxColumn	colSafeEndTime;
		private System.ComponentModel.IContainer components;

		public FrmConfigTimes(IRegistry context)
		{
			InitializeComponent();
			_context = context;
			// Set after InitializeComponent so the grid shows only the three designer columns,
			// which bind by DataPropertyName, and adds none for the other public properties of
			// SecurityInfoTimeConfig.
			this.dtgTimes.AutoGenerateColumns = false;
		}
		/// <summary>
		/// Read from the grid on each access, so it is the list Load bound; it is null until Load
		/// has run.
		/// </summary>
		internal BindingList<SecurityInfoTimeConfig> DataSource
		{
			get => (BindingList<SecurityInfoTimeConfig>)dtgTimes.DataSource;
		}

		private void FrmConfigTimes_Load(object sender, EventArgs e)
		{
			_selfUpdate = true;
			chkCurrentToStartTime.Checked = Config.User.CurrentTimeToStartTime;
			// The span is shown as that span past the picker's minimum date, and the handlers read
			// it back with TimeOfDay: 15 minutes shows as 00:15:00 and comes back as 15 minutes,
			// but a span of a day or more loses its whole days.
			dtpSubtractStartTimeAuction.Value = DateTimePicker.MinimumDateTime.Add(Config.User.SubtractStartTimeMarketOnReserved);
			dtpAddOrdersFinalTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.AddToMarketOnCloseOrderEndTime);

			UpdateEndTime();
			UpdateStartTime();

			//===== dtgTimes
			_timeConfigs = new BindingList<SecurityInfoTimeConfig>(Config.User.TimeConfigs);
			// Grid rows then follow the list's items; adds and removals go through DataSource.
			dtgTimes.DataSource = _timeConfigs;

			_selfUpdate = false;
		}

		/// <summary>
		/// A direct start of TimeSpan.MinValue means none is set, so the picker shows the effective
		/// start with its checkbox cleared; otherwise the checkbox is set and the direct start is
		/// shown. Load calls it with _selfUpdate set, so the ValueChanged handlers ignore these
		/// assignments.
		/// </summary>
		private void UpdateStartTime()
		{
			if (Config.User.EffectiveStartOfTradingDayDirectBvsp == TimeSpan.MinValue) {
				dtpBvspStartTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveStartOfTradingDayBvsp);
				dtpBvspStartTime.Checked = false;
				dtpBvspStartTime.Refresh();
			}
			else {
				dtpBvspStartTime.Checked = true;
				dtpBvspStartTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveStartOfTradingDayDirectBvsp);
			}

			if (Config.User.EffectiveStartOfTradingDayDirectBmf == TimeSpan.MinValue) {
				dtpBmfStartTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveStartOfTradingDayBmf);
				dtpBmfStartTime.Checked = false;
				dtpBmfStartTime.Refresh();
			}
			else {
				dtpBmfStartTime.Checked = true;
				dtpBmfStartTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveStartOfTradingDayDirectBmf);
			}
		}

		/// <summary>
		/// Same test for the end pickers: a direct end of TimeSpan.MinValue leaves the picker
		/// unchecked, showing the effective end time; any other direct value checks it.
		/// </summary>
		private void UpdateEndTime()
		{
			if (Config.User.EffectiveEndOfTradingDayDirectBvsp == TimeSpan.MinValue) {
				dtpBvspEndTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveEndOfTradingDayBvsp);
				dtpBvspEndTime.Checked = false;
				dtpBvspEndTime.Refresh();
			}
			else {
				dtpBvspEndTime.Checked = true;
				dtpBvspEndTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveEndOfTradingDayDirectBvsp);
			}

			if (Config.User.EffectiveEndOfTradingDayDirectBmf == TimeSpan.MinValue) {
				dtpBmfEndTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveEndOfTradingDayBmf);
				dtpBmfEndTime.Checked = false;
				dtpBmfEndTime.Refresh();
			}
			else {
				dtpBmfEndTime.Checked = true;
				dtpBmfEndTime.Value = DateTimePicker.MinimumDateTime.Add(Config.User.EffectiveEndOfTradingDayBmf);
			}
		}

		#region Event handlers
		/// <summary>
		/// A checked picker stores its time of day as the effective Bmf start, e.g. 09:00:00 as a
		/// 9-hour span, and logs it; an unchecked picker stores TimeSpan.MinValue, the not-set
		/// marker.
		/// </summary>
		private void dtpBmfStartTime_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate)
				return;

			if (dtpBmfStartTime.Checked) {
				Config.User.EffectiveStartOfTradingDayBmf = dtpBmfStartTime.Value.TimeOfDay;
				Log.Trace("FrmConfigTimes.StartTime_ValueChanged - User configured StartOfTradingDayBmf as '{0}'", dtpBmfStartTime.Value.TimeOfDay);
			}
			else {
				Config.User.EffectiveStartOfTradingDayBmf = TimeSpan.MinValue;
			}
		}
		/// <summary>
		/// Same as the Bmf start handler, for the Bvsp start.
		/// </summary>
		private void dtpBvspStartTime_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate)
				return;

			if (dtpBvspStartTime.Checked) {
				Config.User.EffectiveStartOfTradingDayBvsp = dtpBvspStartTime.Value.TimeOfDay;
				Log.Trace("FrmConfigTimes.StartTime_ValueChanged - User configured StartOfTradingDayBvsp as '{0}'", dtpBvspStartTime.Value.TimeOfDay);
			}
			else {
				Config.User.EffectiveStartOfTradingDayBvsp = TimeSpan.MinValue;
			}
		}

		/// <summary>
		/// Same pattern for the Bvsp end.
		/// </summary>
		private void dtpBvspEndTime_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate)
				return;

			if (dtpBvspEndTime.Checked) {
				Config.User.EffectiveEndOfTradingDayBvsp = dtpBvspEndTime.Value.TimeOfDay;
				Log.Trace("FrmConfigTimes.EndTime_ValueChanged - User configured EndOfTradingDayBvsp as '{0}'", dtpBvspEndTime.Value.TimeOfDay);
			}
			else {
				Config.User.EffectiveEndOfTradingDayBvsp = TimeSpan.MinValue;
			}
		}

		/// <summary>
		/// Same pattern for the Bmf end.
		/// </summary>
		private void dtpBmfEndTime_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate)
				return;

			if (dtpBmfEndTime.Checked) {
				Config.User.EffectiveEndOfTradingDayBmf = dtpBmfEndTime.Value.TimeOfDay;
				Log.Trace("FrmConfigTimes.EndTime_ValueChanged - User configured EndOfTradingDayBmf as '{0}'", dtpBmfEndTime.Value.TimeOfDay);
			}
			else {
				Config.User.EffectiveEndOfTradingDayBmf = TimeSpan.MinValue;
			}
		}
		/// <summary>
		/// Runs as any cell leaves edit mode and saves the whole list. If the last grid row is the
		/// new-row placeholder while the list has as many items as the grid has rows, the last item
		/// backs that placeholder and is removed first: 3 rows, the third a new row, and 3 items
		/// leave 2 items.
		/// </summary>
		private void dtgTimes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			var dataSource = DataSource;

			//<PERF>
			// sabendo que a lista é bindada, verifica se deletou a última linha
			if (dtgTimes.Rows[dtgTimes.Rows.Count - 1].IsNewRow && dataSource.Count == dtgTimes.Rows.Count)
				dataSource.RemoveAt(dtgTimes.Rows.Count - 1);
			//</PERF>
			Config.User.TimeConfigs = dataSource;
		}
		/// <summary>
		/// The binding list makes the blank item appear as a grid row, since AllowUserToAddRows is
		/// off. It isn't assigned to Config.User.TimeConfigs here; that happens when a cell edit
		/// ends or rows are erased.
		/// </summary>
		private void btnAddRow_Click(object sender, EventArgs e)
		{
			DataSource.Add(new SecurityInfoTimeConfig());
		}
		private void btnEraseRow_Click(object sender, EventArgs e)
		{
			// Selected cells reduce to distinct row indexes: three cells across rows 1 and 4 give
			// {1, 4}, and the prompt asks to erase 2 rows.
			var rows = new HashSet<int>();
			foreach (DataGridViewCell cell in this.dtgTimes.SelectedCells)
				rows.Add(cell.RowIndex);

			DialogResult result = MessageBox.Show(this, Print.PluralFormat("Apagar {0} {PLURAL:0:linha:linhas}?", rows.Count), FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result != System.Windows.Forms.DialogResult.Yes)
				return;

			// Removal runs from the highest index down so the indexes still to remove stay valid:
			// with {1, 4}, row 4 goes first, whereas removing row 1 first would move the old row 4
			// to index 3.
			var sortedRows = new List<int>(rows);
			sortedRows.Sort();
			sortedRows.Reverse();
			// A new-row placeholder has no list item and is skipped, though the prompt counted it.
			foreach (int row in sortedRows)
				if (!this.dtgTimes.Rows[row].IsNewRow)
					DataSource.RemoveAt(row);

			Config.User.TimeConfigs = DataSource;
		}
		/// <summary>
		/// Turns the edited text into the bound property's type, chosen by the column's
		/// DataPropertyName; on failure a message is shown and e.Value keeps the text. DataError
		/// also calls it for the commodity column to reuse its message.
		/// </summary>
		private void dtgTimes_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			DataGridViewColumn column = dtgTimes.Columns[e.ColumnIndex];

			switch(column.DataPropertyName) {
				case "Commodity":
					string value = (string)e.Value;
					try {
						// Case-insensitive, so a lowercase commodity name still matches its enum
						// member.
						Commodity commodity = (Commodity)Enum.Parse(typeof(Commodity), value, true);
						e.Value = commodity;
					}
					catch (Exception) {
						// The names offered to the user leave out UNKNOWN.
						var validValues = new List<string>(Enum.GetNames(typeof(Commodity)));
						validValues.Remove("UNKNOWN");
						MessageBox.Show(this, string.Format(Resources.ValueCantBeConverted, value) + ". " + Resources.ValidValues + ": " + validValues.PrintEnumerable(", "), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					break;
				case "SafeEndTime":
					string endText = (string)e.Value;
					TimeSpan endTime;
					// TimeSpan.TryParse accepts forms such as 09:30 (9 h 30 min) or 09:30:15.
					if (TimeSpan.TryParse(endText, out endTime))
						e.Value = endTime;
					else
						MessageBox.Show(this, string.Format(Resources.ValueCantBeConvertedToTime, endText), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				case "SafeStartTime":
					string startText = (string)e.Value;
					TimeSpan startTime;
					if(TimeSpan.TryParse(startText, out startTime))
						e.Value = startTime;
					else
						MessageBox.Show(this, string.Format(Resources.ValueCantBeConvertedToTime, startText), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
			}
		}
		/// <summary>
		/// Only columns whose header text equals the start or end title resource are checked, so
		/// the match depends on the header text, not on the column object.
		/// </summary>
		private void dtgTimes_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Atencao: Essa validação só vai ao altera o valor na célula
			
			if (dtgTimes.Columns[e.ColumnIndex].HeaderText == Resources.StartTimeTitle ||
				dtgTimes.Columns[e.ColumnIndex].HeaderText == Resources.EndTimeTitle) {
				// Mono passes the value its type converter parsed (a TimeSpan), not the typed text: there a
				// time it parses, such as "09:30", arrives as "09:30:00" and passes.
				var text = Convert.ToString(e.FormattedValue);
				DateTime time;
				// The text must be exactly HH:mm:ss in 24-hour form: 09:30:00 passes, 09:30 and
				// 24:00:00 fail. Setting e.Cancel keeps the cell in edit mode.
				if (!DateTime.TryParseExact(text, "HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time)) {
					e.Cancel = true;
					MessageBox.Show(this, string.Format(Resources.ValueCantBeConvertedToTime, text), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}				
			}
		}
		/// <summary>
		/// With a handler attached the grid shows no default error dialog; the error is only
		/// logged, but for a typed text that is not a time, which Mono's grid parses before
		/// CellValidating sees it, or not a commodity, for which Mono raises no CellParsing: each
		/// is refused with the page's message.
		/// </summary>
		private void dtgTimes_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Context is a set of flags, so the Commit bit is tested with a mask; an error outside
			// a commit is only logged.
			if ((e.Context & DataGridViewDataErrorContexts.Commit) == 0)
				Log.CriticalError("Error: {0}", e.Exception.Message);
			else if (e.ColumnIndex == colCommodity.Index)
				dtgTimes_CellParsing(sender, new DataGridViewCellParsingEventArgs(e.RowIndex, e.ColumnIndex, dtgTimes.CurrentCell.EditedFormattedValue, typeof(Commodity), null));
			else
				MessageBox.Show(this, string.Format(Resources.ValueCantBeConvertedToTime, dtgTimes.CurrentCell.EditedFormattedValue), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Only the shown text changes; the bound value stays TimeSpan.MinValue.
		/// </summary>
		private void dtgTimes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// TimeSpan.MinValue is a time not set, shown blank.
			if (e.Value is TimeSpan && (TimeSpan)e.Value == TimeSpan.MinValue)
				e.Value = "";
		}
		/// <summary>
		/// Not guarded by _selfUpdate: when Load changes Checked, this runs and writes back the
		/// value just read.
		/// </summary>
		private void chkCurrentToStartTime_CheckedChanged(object sender, EventArgs e)
		{
			Config.User.CurrentTimeToStartTime = chkCurrentToStartTime.Checked;
		}
		/// <summary>
		/// Keeps only the picker's time of day, so 00:15:00 becomes a 15-minute span; it also runs
		/// during Load, storing the converted value back.
		/// </summary>
		private void dtpSubtractStartTimeAuction_ValueChanged(object sender, EventArgs e)
		{
			Config.User.SubtractStartTimeMarketOnReserved = dtpSubtractStartTimeAuction.Value.TimeOfDay;
		}
		/// <summary>
		/// Same conversion as the auction offset, for the close-order end offset.
		/// </summary>
		private void dtpAddOrdersFinalTime_ValueChanged(object sender, EventArgs e)
		{
			Config.User.AddToMarketOnCloseOrderEndTime = dtpAddOrdersFinalTime.Value.TimeOfDay;
		}
		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates the controls, applies sizes and texts from the form's resources, and wires each
		/// handler above. The grid's columns bind by DataPropertyName to Commodity, SafeStartTime
		/// and SafeEndTime, the names CellParsing switches on, and Load replaces the designer times
		/// of the two offset pickers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigTimes));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.lblEndTimes = new System.Windows.Forms.Label();
			this.lblSecSeparator = new System.Windows.Forms.Label();
			this.dtpBmfEndTime = new System.Windows.Forms.DateTimePicker();
			this.dtpBvspEndTime = new System.Windows.Forms.DateTimePicker();
			this.lblBmfEndTime = new System.Windows.Forms.Label();
			this.lblBvspEndTime = new System.Windows.Forms.Label();
			this.dtgTimes = new System.Windows.Forms.DataGridView();
			this.colCommodity = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSafeStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSafeEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblCustomEndTimes = new System.Windows.Forms.Label();
			this.btnEraseRow = new System.Windows.Forms.Button();
			this.btnAddRow = new System.Windows.Forms.Button();
			this.chkCurrentToStartTime = new System.Windows.Forms.CheckBox();
			this.lblAddOrdersFinalTime = new System.Windows.Forms.Label();
			this.dtpSubtractStartTimeAuction = new System.Windows.Forms.DateTimePicker();
			this.lblSubtractStartTimeAuction = new System.Windows.Forms.Label();
			this.dtpAddOrdersFinalTime = new System.Windows.Forms.DateTimePicker();
			this.dtpBmfStartTime = new System.Windows.Forms.DateTimePicker();
			this.dtpBvspStartTime = new System.Windows.Forms.DateTimePicker();
			this.lblBmfStartTime = new System.Windows.Forms.Label();
			this.lblBvspStartTime = new System.Windows.Forms.Label();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.lblFirstSeparator = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dtgTimes)).BeginInit();
			this.SuspendLayout();
			// 
			// lblEndTimes
			// 
			resources.ApplyResources(this.lblEndTimes, "lblEndTimes");
			this.lblEndTimes.Name = "lblEndTimes";
			// 
			// lblSecSeparator
			// 
			resources.ApplyResources(this.lblSecSeparator, "lblSecSeparator");
			this.lblSecSeparator.BackColor = System.Drawing.Color.Silver;
			this.lblSecSeparator.Name = "lblSecSeparator";
			// 
			// dtpBmfEndTime
			// 
			this.dtpBmfEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpBmfEndTime, "dtpBmfEndTime");
			this.dtpBmfEndTime.Name = "dtpBmfEndTime";
			this.dtpBmfEndTime.ShowCheckBox = true;
			this.dtpBmfEndTime.ShowUpDown = true;
			this.dtpBmfEndTime.ValueChanged += new System.EventHandler(this.dtpBmfEndTime_ValueChanged);
			// 
			// dtpBvspEndTime
			// 
			this.dtpBvspEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpBvspEndTime, "dtpBvspEndTime");
			this.dtpBvspEndTime.Name = "dtpBvspEndTime";
			this.dtpBvspEndTime.ShowCheckBox = true;
			this.dtpBvspEndTime.ShowUpDown = true;
			this.dtpBvspEndTime.ValueChanged += new System.EventHandler(this.dtpBvspEndTime_ValueChanged);
			// 
			// lblBmfEndTime
			// 
			resources.ApplyResources(this.lblBmfEndTime, "lblBmfEndTime");
			this.lblBmfEndTime.Name = "lblBmfEndTime";
			// 
			// lblBvspEndTime
			// 
			resources.ApplyResources(this.lblBvspEndTime, "lblBvspEndTime");
			this.lblBvspEndTime.Name = "lblBvspEndTime";
			// 
			// dtgTimes
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.dtgTimes.AllowUserToAddRows = false;
			this.dtgTimes.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dtgTimes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCommodity,
            this.colSafeStartTime,
            this.colSafeEndTime});
			resources.ApplyResources(this.dtgTimes, "dtgTimes");
			this.dtgTimes.Name = "dtgTimes";
			this.dtgTimes.RowHeadersVisible = false;
			this.dtgTimes.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dtgTimes_CellParsing);
			this.dtgTimes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgTimes_CellEndEdit);
			this.dtgTimes.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgTimes_CellFormatting);
			this.dtgTimes.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dtgTimes_CellValidating);
			this.dtgTimes.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgTimes_DataError);
			// 
			// colCommodity
			// 
			this.colCommodity.DataPropertyName = "Commodity";
			resources.ApplyResources(this.colCommodity, "colCommodity");
			this.colCommodity.Name = "colCommodity";
			// 
			// colSafeStartTime
			// 
			this.colSafeStartTime.DataPropertyName = "SafeStartTime";
			resources.ApplyResources(this.colSafeStartTime, "colSafeStartTime");
			this.colSafeStartTime.Name = "colSafeStartTime";
			// 
			// colSafeEndTime
			// 
			this.colSafeEndTime.DataPropertyName = "SafeEndTime";
			resources.ApplyResources(this.colSafeEndTime, "colSafeEndTime");
			this.colSafeEndTime.Name = "colSafeEndTime";
			// 
			// lblCustomEndTimes
			// 
			resources.ApplyResources(this.lblCustomEndTimes, "lblCustomEndTimes");
			this.lblCustomEndTimes.Name = "lblCustomEndTimes";
			// 
			// btnEraseRow
			// 
			this.btnEraseRow.Image = global::LorraLin.Interface.Core.Properties.Resources.reciclebin;
			resources.ApplyResources(this.btnEraseRow, "btnEraseRow");
			this.btnEraseRow.Name = "btnEraseRow";
			this.btnEraseRow.UseVisualStyleBackColor = true;
			this.btnEraseRow.Click += new System.EventHandler(this.btnEraseRow_Click);
			// 
			// btnAddRow
			// 
			this.btnAddRow.Image = global::LorraLin.Interface.Core.Properties.Resources.new_icon;
			resources.ApplyResources(this.btnAddRow, "btnAddRow");
			this.btnAddRow.Name = "btnAddRow";
			this.btnAddRow.UseVisualStyleBackColor = true;
			this.btnAddRow.Click += new System.EventHandler(this.btnAddRow_Click);
			// 
			// chkCurrentToStartTime
			// 
			resources.ApplyResources(this.chkCurrentToStartTime, "chkCurrentToStartTime");
			this.chkCurrentToStartTime.AutoEllipsis = true;
			this.chkCurrentToStartTime.Name = "chkCurrentToStartTime";
			this.chkCurrentToStartTime.UseVisualStyleBackColor = true;
			this.chkCurrentToStartTime.CheckedChanged += new System.EventHandler(this.chkCurrentToStartTime_CheckedChanged);
			// 
			// lblAddOrdersFinalTime
			// 
			resources.ApplyResources(this.lblAddOrdersFinalTime, "lblAddOrdersFinalTime");
			this.lblAddOrdersFinalTime.Name = "lblAddOrdersFinalTime";
			// 
			// dtpSubtractStartTimeAuction
			// 
			this.dtpSubtractStartTimeAuction.Checked = false;
			this.dtpSubtractStartTimeAuction.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpSubtractStartTimeAuction, "dtpSubtractStartTimeAuction");
			this.dtpSubtractStartTimeAuction.Name = "dtpSubtractStartTimeAuction";
			this.dtpSubtractStartTimeAuction.ShowUpDown = true;
			this.dtpSubtractStartTimeAuction.Value = new System.DateTime(2022, 1, 6, 0, 15, 0, 0);
			this.dtpSubtractStartTimeAuction.ValueChanged += new System.EventHandler(this.dtpSubtractStartTimeAuction_ValueChanged);
			// 
			// lblSubtractStartTimeAuction
			// 
			this.lblSubtractStartTimeAuction.AutoEllipsis = true;
			resources.ApplyResources(this.lblSubtractStartTimeAuction, "lblSubtractStartTimeAuction");
			this.lblSubtractStartTimeAuction.Name = "lblSubtractStartTimeAuction";
			// 
			// dtpAddOrdersFinalTime
			// 
			this.dtpAddOrdersFinalTime.Checked = false;
			this.dtpAddOrdersFinalTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpAddOrdersFinalTime, "dtpAddOrdersFinalTime");
			this.dtpAddOrdersFinalTime.Name = "dtpAddOrdersFinalTime";
			this.dtpAddOrdersFinalTime.ShowUpDown = true;
			this.dtpAddOrdersFinalTime.Value = new System.DateTime(2022, 1, 6, 0, 30, 0, 0);
			this.dtpAddOrdersFinalTime.ValueChanged += new System.EventHandler(this.dtpAddOrdersFinalTime_ValueChanged);
			// 
			// dtpBmfStartTime
			// 
			this.dtpBmfStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpBmfStartTime, "dtpBmfStartTime");
			this.dtpBmfStartTime.Name = "dtpBmfStartTime";
			this.dtpBmfStartTime.ShowCheckBox = true;
			this.dtpBmfStartTime.ShowUpDown = true;
			this.dtpBmfStartTime.ValueChanged += new System.EventHandler(this.dtpBmfStartTime_ValueChanged);
			// 
			// dtpBvspStartTime
			// 
			this.dtpBvspStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpBvspStartTime, "dtpBvspStartTime");
			this.dtpBvspStartTime.Name = "dtpBvspStartTime";
			this.dtpBvspStartTime.ShowCheckBox = true;
			this.dtpBvspStartTime.ShowUpDown = true;
			this.dtpBvspStartTime.ValueChanged += new System.EventHandler(this.dtpBvspStartTime_ValueChanged);
			// 
			// lblBmfStartTime
			// 
			resources.ApplyResources(this.lblBmfStartTime, "lblBmfStartTime");
			this.lblBmfStartTime.Name = "lblBmfStartTime";
			// 
			// lblBvspStartTime
			// 
			resources.ApplyResources(this.lblBvspStartTime, "lblBvspStartTime");
			this.lblBvspStartTime.Name = "lblBvspStartTime";
			// 
			// lblStartTime
			// 
			resources.ApplyResources(this.lblStartTime, "lblStartTime");
			this.lblStartTime.Name = "lblStartTime";
			// 
			// lblFirstSeparator
			// 
			resources.ApplyResources(this.lblFirstSeparator, "lblFirstSeparator");
			this.lblFirstSeparator.BackColor = System.Drawing.Color.Silver;
			this.lblFirstSeparator.Name = "lblFirstSeparator";
			// 
			// FrmConfigTimes
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.dtpBmfStartTime);
			this.Controls.Add(this.dtpBvspStartTime);
			this.Controls.Add(this.lblBmfStartTime);
			this.Controls.Add(this.lblBvspStartTime);
			this.Controls.Add(this.lblStartTime);
			this.Controls.Add(this.lblFirstSeparator);
			this.Controls.Add(this.dtpAddOrdersFinalTime);
			this.Controls.Add(this.dtpSubtractStartTimeAuction);
			this.Controls.Add(this.lblSubtractStartTimeAuction);
			this.Controls.Add(this.lblAddOrdersFinalTime);
			this.Controls.Add(this.chkCurrentToStartTime);
			this.Controls.Add(this.btnAddRow);
			this.Controls.Add(this.btnEraseRow);
			this.Controls.Add(this.dtgTimes);
			this.Controls.Add(this.dtpBmfEndTime);
			this.Controls.Add(this.lblCustomEndTimes);
			this.Controls.Add(this.dtpBvspEndTime);
			this.Controls.Add(this.lblBmfEndTime);
			this.Controls.Add(this.lblBvspEndTime);
			this.Controls.Add(this.lblEndTimes);
			this.Controls.Add(this.lblSecSeparator);
			this.Name = "FrmConfigTimes";
			this.Load += new System.EventHandler(this.FrmConfigTimes_Load);
			((System.ComponentModel.ISupportInitialize)(this.dtgTimes)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
