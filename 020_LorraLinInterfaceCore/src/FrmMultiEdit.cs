/*
 * Shows one grid row per item of an IMultiEditGroup and mirrors each row's fields to controls on a
 * master form. Each AddColumnControl call links a control to a hidden grid column and to a string
 * DataTable column through a MultiEditColumn. Edits in those controls flow through OnValueChanged
 * into UpdateInstanceControl for every selected row. Selection changes are debounced by
 * tmSelectedRowsChanged, which then shows the base form, one instance form, or a merged master
 * form. Tab-separated clipboard text can be pasted into rows, numeric cells can be stepped up or
 * down, and Execute hands the rows to the group. While _selfUpdate is locked, the form's own
 * writes skip the control events and validation.
 */
using IxnoZa.Structures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;



namespace LorraLin.Interface.Core
{
	public class FrmMultiEdit : Form, IMultiEdit
	{
		/// <summary>
		/// Define a cor de background da MultiEdit quando o botão Execute é habilitado
		/// </summary>
		static readonly Color EXECUTE_BACKGROUND_COLOR = Color.DodgerBlue;

		/// <summary>
		/// Número máximo de caracteres exibidos em MsgBoxs, caso o texto exceda esse valor, uma mensagem é adicionada informando que o texto foi truncado.
		/// </summary>
		private const int MsgBoxMaxChars = 3000;

		/// <summary>
		/// Paste splits each clipboard line into fields on tabs only.
		/// </summary>
		static readonly char[] _fieldSeparators = new char[] { '\t' };
		/// <summary>
		/// Stripped from each line end before splitting, so CRLF endings and trailing spaces add no
		/// empty last field; a trailing tab still yields an empty last field.
		/// </summary>
		static readonly char[] _trimEndChars = new char[] { '\r', ' ' };

		/// <summary>
		/// One entry per registered control, in registration order; most lookups go by Name,
		/// OnValueChanged goes by Control and OnSelectedColumnsChanged by grid column.
		/// </summary>
		List<MultiEditColumn> _columns = new List<MultiEditColumn>();
		/// <summary>
		/// Service registry; the number format, used for increments, and the PermissionSet, checked
		/// before executing, are fetched from it on demand.
		/// </summary>
		IRegistry _context;
		/// <summary>
		/// Bound to dtg. Reset gives it three fixed columns, and AddColumnControl adds one string
		/// column per registered control.
		/// </summary>
		DataTable _dataTable;
		/// <summary>
		/// Set by the Cancel link; the paste loop resets it at the start and checks it after each
		/// line.
		/// </summary>
		bool _canceled;
		/// <summary>
		/// When true, OnControlValueChanged ignores text and value changes; checkbox changes go
		/// through OnChkCheckedChanged, which does not check it.
		/// </summary>
		bool _disableUpdates;
		bool _isExecuting;
		/// <summary>
		/// Becomes true the first time a single row is shown in UpdateMasterFormFromSelection and
		/// is not cleared anywhere in this class.
		/// </summary>
		bool _isLoaded;
		/// <summary>
		/// Key under which IncCells stores the last increment per column, and from which
		/// OnSelectedColumnsChanged reads it back.
		/// </summary>
		string _category;
		IMultiEditGroup _multiEditGroup;
		EditMode _mode;
		LeafMultiPanel _panel;
		bool _enableColumnsOnDivergingValues = true;
		/// <summary>
		/// Locked while the form writes to controls or cells itself; OnControlValueChanged,
		/// dtg_ColumnDisplayIndexChanged and the validation step of UpdateInstanceControl do
		/// nothing while it is held.
		/// </summary>
		BoolLock _selfUpdate = new BoolLock();

		/// <summary>
		/// Rows selected at the last processed SelectionChanged; it decides which items
		/// OnValueChanged updates and which form UpdateMasterFormFromSelection shows.
		/// </summary>
		DictionarySet<DataRow> _selectedRows = new DictionarySet<DataRow>();
		/// <summary>
		/// Column indexes of the last processed selection; a change makes OnSelectedColumnsChanged
		/// set up the increment controls again.
		/// </summary>
		DictionarySet<int> _selectedColumns = new DictionarySet<int>();

		/// <summary>
		/// Fade position, raised by 0.1 per tick and stopping once above 1. UpdateInstanceControl
		/// resets it to 0, so adding 0.1 ten times reaches about 0.9999999999999999 and the 12th
		/// call stops the timer. Starting at 1.0 lets the constructor's single call paint once and
		/// leave it past 1.
		/// </summary>
		double _executeBackgroundFactor = 1.0;
		/// <summary>
		/// Created in OnLoad, so it is null before the form loads; UpdateDefaultSortMenuItem checks
		/// for that.
		/// </summary>
		ToolStripMenuItem _tsiDefaultColumnSort;

		/// <summary>
		/// Kept as one instance because ClearSuccessRows finds completed rows by comparing the
		/// stored icon with this object by reference, so the Complete status must store exactly
		/// this image.
		/// </summary>
		Image _taskCompleteImage = Properties.Resources.task_complete;

		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Reset needs _dataTable to exist because it adds the fixed columns. AutoGenerateColumns
		/// is off before binding, so dtg shows only colErrors and the columns added by
		/// AddColumnControl.
		/// </summary>
		public FrmMultiEdit( IRegistry context, EditMode mode )
		{
			InitializeComponent();

			_context = context;

			_dataTable = new DataTable();
			Reset();

			// Replaces the designer's placeholder NullValue so a status cell with no icon has no
			// null content to draw.
			colErrors.DefaultCellStyle.NullValue = null;

			dtg.AutoGenerateColumns = false;
			dtg.DataSource = _dataTable;

			IFormatProvider numberFormat = _context.Get<IFormatProvider>();
			// Wraps txtIncValue in an input mask built from the registry's number format, the same
			// format IncCells parses with.
			InputMask valueInputMask = new InputMask( new TextBoxTextControl( txtIncValue ), new ThousandsSepInputMaskHandler( numberFormat ) );

			// Assigning through the property sets the Execute button's text, image and dropdown
			// visibility for the mode.
			Mode = mode;

			// Calls one fade step directly, so pnlExecuteBackground gets a colour before any tick
			// and the factor moves past 1.
			tmExecuteBackgroundFade_Tick( null, null );
		}

		/// <summary>
		/// Raised by SetColumnEditable and SetColumnEnabled; OnColumnClick raises it itself and
		/// also through SetColumnEditable, so one menu click gives two notifications.
		/// </summary>
		public event EventHandler<MultiEditEventArgs> ColumnUpdated;

		public List<MultiEditColumn> Columns
		{
			get { return _columns; }
		}

		public DataGridView Dtg
		{
			get { return dtg; }
		}

		/// <summary>
		/// The setter replaces the field only; dtg stays bound to the table the constructor
		/// assigned.
		/// </summary>
		public DataTable DataTable
		{
			get { return _dataTable; }
			set { _dataTable = value; }
		}

		public bool AllowChangeColumns
		{
			get { return btnShowColumns.Enabled; }
			set { btnShowColumns.Enabled = value; }
		}

		public bool AllowAddRows
		{
			get { return dtg.AllowUserToAddRows; }
			set { dtg.AllowUserToAddRows = value; }
		}

		public bool AlowRemoveRows
		{
			get { return btnRemoveLine.Enabled; }
			set { btnRemoveLine.Enabled = value; }
		}

		public bool IsMasterMultiEdit
		{
			get { return true; }
		}

		public bool IsLoaded
		{
			get { return _isLoaded; }
		}

		public bool IsExecuting
		{
			get { return false; }
		}

		public IMultiEditGroup MultiEditGroup
		{
			get { return _multiEditGroup; }
			set { _multiEditGroup = value; }
		}

		public string Category
		{
			get { return _category; }
			set { _category = value; }
		}

		/// <summary>
		/// This form is not any row's item, so it has no data; dtg_CellFormatting and
		/// UpdateMasterFormFromSelection find a row's item by comparing the item's Data with the
		/// DataRow.
		/// </summary>
		public object Data
		{
			get { return null; }
		}

		/// <summary>
		/// Builds a new set on each read by taking the DataRow of every selected cell. A cell whose
		/// grid row has no bound item adds nothing.
		/// </summary>
		public DictionarySet<DataRow> SelectedRows
		{
			get
			{
				DictionarySet<DataRow> set = new DictionarySet<DataRow>();
				foreach( DataGridViewCell cell in dtg.SelectedCells )
				{
					object userData = cell.OwningRow.DataBoundItem;
					if( userData != null )
					{
						set.Set( ( (DataRowView)userData ).Row );
					}
				}
				return set;
			}
		}

		/// <summary>
		/// True while any CreateLock scope on _selfUpdate is open.
		/// </summary>
		public bool SelfUpdate
		{
			get { return _selfUpdate.Locked; }
		}

		public BoolLock SelfUpdateLock
		{
			get { return _selfUpdate; }
		}

		public EditMode Mode
		{
			get { return _mode; }
			set
			{
				_mode = value;

				// Only BasketImporting offers the dropdown with the suspended and resumed execute
				// choices.
				btnExecuteDropdown.Visible = ( value == EditMode.BasketImporting );

				switch( value )
				{
					case EditMode.Replacing:
						btnExecute.Text = Properties.Resources.Replace;
						btnExecute.Image = Properties.Resources.button_ok;
						break;

					case EditMode.BasketImporting:
						btnExecute.Text = Properties.Resources.Execute;
						btnExecute.Image = Properties.Resources.pause_button;
						break;
				}
			}
		}

		public LeafMultiPanel Panel
		{
			get { return _panel; }
			set { _panel = value; }
		}

		public bool DisableUpdates
		{
			get { return _disableUpdates; }
			set { _disableUpdates = value; }
		}

		public bool Canceled
		{
			get { return _canceled; }
		}

		public bool EnableColumnsOnDivergingValues
		{
			get { return _enableColumnsOnDivergingValues; }
			set { _enableColumnsOnDivergingValues = value; }
		}

		/// <summary>
		/// Replacing edits existing rows only, and paste stops at the table's end. BasketImporting
		/// lets paste append rows, turns Paste off once rows exist, forces an order status on
		/// execute, and closes the form after a successful run.
		/// </summary>
		public enum EditMode
		{
			Replacing,
			BasketImporting,
		}

		/// <summary>
		/// SetStatus maps each level except None to an icon and stores the level in the image Tag,
		/// which is how GetStatusLevel reads it back.
		/// </summary>
		public enum StatusLevel
		{
			Error,
			BlockingWarning,
			Warning,
			Running,
			Complete,
			None,
		}

		/// <summary>
		/// UserData holds the row's IMultiEdit item, StatusIcon is the data behind colErrors, and
		/// StatusDescription feeds that cell's tooltip.
		/// </summary>
		public void Reset()
		{
			_columns.Clear();
			_dataTable.Columns.Clear();

			_dataTable.Columns.Add( "UserData", typeof( object ) );
			_dataTable.Columns.Add( "StatusIcon", typeof( Image ) );
			_dataTable.Columns.Add( "StatusDescription", typeof( string ) );
		}

		public void UpdateValues()
		{
			// Only refits column widths to the cell contents.
			UpdateColumnAutoSize();
		}

		public MultiEditColumn AddColumnControl( TextBox txt, string name, string headerText )
		{
			return AddColumnControl( txt, name, headerText, MultiEditOptions.None );
		}

		public MultiEditColumn AddColumnControl( TextBox txt, string name, string headerText, MultiEditOptions options )
		{
			return AddColumnControl( txt, name, headerText, options, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Only this TextBox overload passes a caller's format into the MultiEditColumn; the others
		/// store InvariantCulture.
		/// </summary>
		public MultiEditColumn AddColumnControl( TextBox txt, string name, string headerText, MultiEditOptions options, IFormatProvider format )
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, txt );
			column.Visible = false;

			txt.TextChanged += OnControlValueChanged;

			return AddColumnControl( txt, column, name, headerText, options, format );
		}

		public MultiEditColumn AddColumnControl( ComboBox cmb, string name, string headerText )
		{
			return AddColumnControl( cmb, name, headerText, MultiEditOptions.None );
		}

		/// <summary>
		/// Unlike the plain ComboBox overload, this one leaves the combo column's display style at
		/// its default and keeps the column hidden whatever its name.
		/// </summary>
		public MultiEditColumn AddColumnControl( UcCmbSymbol cmb, string name, string headerText, MultiEditOptions options )
		{
			DataGridViewColumn column;

			// UseTextBox swaps the dropdown column for a free-text column.
			if( ( options & MultiEditOptions.UseTextBox ) != 0 )
			{
				column = new DataGridViewTextBoxColumn();
			}
			else
			{
				DataGridViewComboBoxColumn comboBoxColumn = new DataGridViewComboBoxColumn();
				comboBoxColumn.Sorted = false;
				column = comboBoxColumn;
			}

			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, cmb );
			column.Visible = false;
			// An empty format string shows cell values as the stored strings.
			column.DefaultCellStyle.Format = "";
			// The column has no automatic sizing of its own; its width changes only through the
			// explicit AutoResizeColumns calls.
			column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

			cmb.TextChanged += OnControlValueChanged;

			return AddColumnControl( cmb, column, name, headerText, options, CultureInfo.InvariantCulture );
		}

		public MultiEditColumn AddColumnControl( ComboBox cmb, string name, string headerText, MultiEditOptions options )
		{
			DataGridViewColumn column;

			if( ( options & MultiEditOptions.UseTextBox ) != 0 )
			{
				column = new DataGridViewTextBoxColumn();
			}
			else
			{
				DataGridViewComboBoxColumn comboBoxColumn = new DataGridViewComboBoxColumn();
				comboBoxColumn.Sorted = false;
				column = comboBoxColumn;

				// An editable DropDown gets an editable combo cell and DropDownList a
				// dropdown-button cell; ComboBoxStyle.Simple throws, so an unsupported style fails
				// at registration.
				switch( cmb.DropDownStyle )
				{
					case ComboBoxStyle.DropDown:
						comboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
						break;
					case ComboBoxStyle.DropDownList:
						comboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
						break;
					default:
						throw new InvalidOperationException( string.Format(
							"ComboBox.DropDownStyle={0} is not supported in FrmMultiEdit.AddColumnControl.", cmb.DropDownStyle ) );
				}

			}

			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, cmb );
			// A column whose name contains "Symbol" starts visible; others stay hidden until
			// UpdateInitialColumns or the column menu shows them.
			if( column.Name.Contains( "Symbol" ) )
			{
				column.Visible = true;
			}
			else
			{
				column.Visible = false;
			}
			column.DefaultCellStyle.Format = "";
			column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

			cmb.TextChanged += OnControlValueChanged;

			return AddColumnControl( cmb, column, name, headerText, options, CultureInfo.InvariantCulture );
		}

		public MultiEditColumn AddColumnControl( NumericUpDown nud, string name, string headerText )
		{
			return AddColumnControl( nud, name, headerText, MultiEditOptions.None );
		}

		public MultiEditColumn AddColumnControl( NumericUpDown nud, string name, string headerText, MultiEditOptions options )
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, nud );
			column.Visible = false;

			nud.TextChanged += OnControlValueChanged;

			return AddColumnControl( nud, column, name, headerText, options, CultureInfo.InvariantCulture );
		}

		public MultiEditColumn AddColumnControl( DateTimePicker dtp, string name, string headerText )
		{
			return AddColumnControl( dtp, name, headerText, MultiEditOptions.None, CultureInfo.InvariantCulture );
		}

		public MultiEditColumn AddColumnControl( DateTimePicker dtp, string name, string headerText, MultiEditOptions options )
		{
			return AddColumnControl( dtp, name, headerText, options, ( CultureInfo.InvariantCulture ) );
		}

		public MultiEditColumn AddColumnControl( DateTimePicker dtp, string name, string headerText, IFormatProvider format )
		{
			return AddColumnControl( dtp, name, headerText, MultiEditOptions.None, format );
		}

		public MultiEditColumn AddColumnControl( DateTimePicker dtp, string name, string headerText, MultiEditOptions options, IFormatProvider format )
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, dtp );
			column.Visible = false;

			dtp.ValueChanged += OnControlValueChanged;
			return AddColumnControl( dtp, column, name, headerText, options, format );
		}

		public MultiEditColumn AddColumnControl( CheckBox chk, string name, string headerText )
		{
			return AddColumnControl( chk, name, headerText, MultiEditOptions.None );
		}

		public MultiEditColumn AddColumnControl( Label lbl, string name, string headerText, MultiEditOptions options )
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, lbl );
			// Label columns are shown from the start and read-only, so their values appear in the
			// grid but cannot be typed into.
			column.Visible = true;
			column.ReadOnly = true;

			lbl.TextChanged += OnControlValueChanged;

			return AddColumnControl( lbl, column, name, headerText, options, CultureInfo.InvariantCulture );
		}

		public MultiEditColumn AddColumnControl( CheckBox chk, string name, string headerText, MultiEditOptions options )
		{
			DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
			column.Name = name;
			column.HeaderText = FormatColumnText( headerText, chk );
			column.Visible = false;

			// Checkbox changes go through OnChkCheckedChanged, which does not check the
			// self-update lock or DisableUpdates.
			chk.CheckedChanged += OnChkCheckedChanged;

			return AddColumnControl( chk, column, name, headerText, options, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Linear search by name returning the first match, or null when none is registered.
		/// </summary>
		public MultiEditColumn GetColumn( string name )
		{
			foreach( MultiEditColumn mec in _columns )
			{
				if( mec.Name == name )
					return mec;
			}

			return null;
		}

		/// <summary>
		/// GroupId sets the order in which paste assigns fields: lower groups first, then the item
		/// is notified. Every name must be registered: an unknown one makes GetColumnControl return
		/// null, and the assignment throws NullReferenceException.
		/// </summary>
		public void SetGroup( int groupId, params string[] controlNames )
		{
			foreach( string name in controlNames )
			{
				MultiEditColumn mec = GetColumnControl( name );
				mec.GroupId = groupId;
			}
		}

		public MultiEditColumn GetColumnControl( string name )
		{
			foreach( MultiEditColumn mec in _columns )
			{
				if( mec.Name == name )
					return mec;
			}

			return null;
		}

		public void AddCustomTextParser( Control control, Action<Control, MultiEditTextParsingArgs> callback )
		{
		}

		public Action<Control, MultiEditTextParsingArgs> GetCustomTextParser( Control control )
		{
			return null;
		}

		public void AddCustomTextAssigner( Control control, Action<Control, MultiEditTextAssignArgs> callback )
		{
		}

		public Action<Control, MultiEditTextAssignArgs> GetCustomTextAssigner( Control contorl )
		{
			return null;
		}

		public void SetColumnDisplayName( string name, string displaName )
		{
		}

		/// <summary>
		/// Unlike SetGroup, an unknown name throws ArgumentException. OnSelectedColumnsChanged uses
		/// DefaultIncrement when the user configuration has no saved increment for the column.
		/// </summary>
		public void SetColumnDefaultIncrement( string name, decimal increment )
		{
			MultiEditColumn mec = _columns.Find( delegate( MultiEditColumn c ) { return c.Name == name; } );
			if( mec == null )
			{
				throw new ArgumentException(
					string.Format( "Column '{0} not found in FrmMultiEdit'", name ) );
			}

			mec.DefaultIncrement = increment;
		}

		/// <summary>
		/// Visibility and editability are the same flag in this form. mec may be null for a grid
		/// column without a Tag; then only visibility changes and the event carries null.
		/// </summary>
		public void SetColumnEditable( MultiEditColumn mec, DataGridViewColumn col, bool editable )
		{
			col.Visible = editable;

			if( mec != null )
			{
				mec.Editable = editable;
			}

			if( ColumnUpdated != null )
			{
				ColumnUpdated( this, new MultiEditEventArgs( mec ) );
			}
		}

		/// <summary>
		/// Matches the grid column's DataPropertyName, which AddColumnControl sets to the
		/// registered name; it stops at the first match and does nothing for an unknown name.
		/// </summary>
		public void SetColumnEditable( string name, bool editable )
		{
			foreach( DataGridViewColumn col in dtg.Columns )
			{
				if( col.DataPropertyName != name )
					continue;

				MultiEditColumn mec = (MultiEditColumn)col.Tag;

				SetColumnEditable( mec, col, editable );
				return;
			}
		}

		public void SetColumnEditable( MultiEditColumn mec, bool editable )
		{
			DataGridViewColumn col = mec.Column;

			SetColumnEditable( mec, col, editable );
		}

		public bool GetColumnEditable( MultiEditColumn mec )
		{
			return mec.Editable;
		}

		/// <summary>
		/// Matches the grid column's Name and returns valueIfNotFound when no grid column has it.
		/// </summary>
		public bool GetColumnEditable( string name, bool valueIfNotFound )
		{
			foreach( DataGridViewColumn col in dtg.Columns )
			{
				if( col.Name != name )
					continue;

				MultiEditColumn mec = (MultiEditColumn)col.Tag;

				return GetColumnEditable( mec );
			}

			return valueIfNotFound;
		}

		/// <summary>
		/// Disabling sets DisableMultiEdit, which keeps the column out of the column menu and out
		/// of the diverging columns that UpdateInitialColumns shows.
		/// </summary>
		public void SetColumnEnabled( MultiEditColumn mec, DataGridViewColumn col, bool enabled )
		{
			if( mec != null )
			{
				if( enabled )
				{
					mec.Options &= ~MultiEditOptions.DisableMultiEdit;
				}
				else
				{
					mec.Options |= MultiEditOptions.DisableMultiEdit;
				}
			}

			if( ColumnUpdated != null )
			{
				ColumnUpdated( this, new MultiEditEventArgs( mec ) );
			}
		}

		/// <summary>
		/// Unlike SetColumnEditable, this applies to every grid column with that Name instead of
		/// stopping at the first.
		/// </summary>
		public void SetColumnEnabled( string name, bool enabled )
		{
			foreach( DataGridViewColumn col in dtg.Columns )
			{
				if( col.Name != name )
					continue;

				MultiEditColumn mec = (MultiEditColumn)col.Tag;

				SetColumnEnabled( mec, col, enabled );
			}
		}

		public void AddValidation( string name, Action<object, MultiEditValidationArgs> validation )
		{
		}

		/// <summary>
		/// Can be called from any thread; off the UI thread it posts itself with BeginInvoke and
		/// returns at once, so the row changes later. The level goes into the image Tag for
		/// GetStatusLevel.
		/// </summary>
		public void SetStatus( DataRow dr, string error, StatusLevel level )
		{
			if( InvokeRequired )
			{
				BeginInvoke( new Deleg<DataRow, string, StatusLevel>( SetStatus ), dr, error, level );
				return;
			}

			Image img;
			dr["StatusDescription"] = error;

			switch( level )
			{
				case StatusLevel.Error:
					img = Properties.Resources.task_error;
					break;
				case StatusLevel.Warning:
					img = Properties.Resources.task_minor_warning;
					break;
				case StatusLevel.BlockingWarning:
					img = Properties.Resources.task_warning;
					break;
				case StatusLevel.Running:
					img = Properties.Resources.task_running;
					break;
				case StatusLevel.Complete:
					img = _taskCompleteImage;
					break;
				default:
					img = null;
					break;
			}

			if( img != null )
			{
				img.Tag = level;
			}

			dr["StatusIcon"] = img;
			// Shows colErrors as soon as any row has an icon and hides it when none has.
			UpdateErrorColumnVisibility();
		}

		/// <summary>
		/// A row whose status was never set holds DBNull and gives null.
		/// </summary>
		public string GetStatus( DataRow dr )
		{
			object obj = dr["StatusDescription"];
			if( obj == null || obj == DBNull.Value )
				return null;
			else
				return obj.ToString();
		}

		/// <summary>
		/// The level comes from the icon's Tag as written by SetStatus; a row without an icon gives
		/// None.
		/// </summary>
		public StatusLevel GetStatusLevel( DataRow dr )
		{
			object obj = dr["StatusIcon"];
			if( obj == null || obj == DBNull.Value )
				return StatusLevel.None;

			Image img = (Image)obj;
			return (StatusLevel)img.Tag;
		}

		/// <summary>
		/// Builds the merged master form from all of the group's items and shows every column whose
		/// values differ between rows, marking it editable unless it has DisableMultiEdit. For
		/// example, three rows with equal accounts and different quantities show the quantity
		/// column and leave the account column hidden. Needs MultiEditGroup to be set first.
		/// </summary>
		public void UpdateInitialColumns()
		{
			DictionarySet<IMultiEdit> set = new DictionarySet<IMultiEdit>( _multiEditGroup.Items );

			ICollection<string> controlsNames = UpdateMasterForm( set );

			foreach( string colName in controlsNames )
			{
				MultiEditColumn col = _columns.Find( delegate( MultiEditColumn c ) { return c.Name == colName; } );
				if( col != null )
				{
					// DisableMultiEdit columns are skipped entirely, so they stay neither editable
					// nor visible.
					if( ( col.Options & MultiEditOptions.DisableMultiEdit ) != 0 )
					{
						continue;
					}

					col.Editable = true;
				}

				if( dtg.Columns[colName] != null )
				{
					dtg.Columns[colName].Visible = true;
				}
			}
			// When no column differs, the first registered column whose name contains "Symbol" is
			// still made visible, so the grid is never left without a data column.
			if( controlsNames.Count == 0 )
			{
				MultiEditColumn col = _columns.Find( delegate( MultiEditColumn c ) { return c.Name.Contains( "Symbol" ); } );
				if( col != null )
				{
					if( dtg.Columns[col.Name] != null )
					{
						dtg.Columns[col.Name].Visible = true;
					}
				}
			}

			UpdateErrorColumnVisibility();
			UpdateColumnAutoSize();
		}

		/// <summary>
		/// Only grid columns carrying a MultiEditColumn in Tag are synced; colErrors has none and
		/// keeps its own visibility.
		/// </summary>
		public void UpdateColumnVisibilityToMatchMecs()
		{
			foreach( DataGridViewColumn c in dtg.Columns )
			{
				if( c.Tag != null )
				{
					MultiEditColumn mec = (MultiEditColumn)c.Tag;
					if( c.Visible != mec.Editable )
						c.Visible = mec.Editable;
				}
			}
		}

		public void SetSubValue( string name, string value )
		{
		}

		public void NotifyMultiEditRowInserted( IMultiEditGroup multiEdit )
		{
		}

		public void NotifyGroupdIdLoaded( int groupId )
		{
		}

		public void SetProgressTitle( string title )
		{
			lblProgressTitle.Text = title;
		}

		/// <summary>
		/// A negative progress hides the panel. Value is set before and after changing Maximum so
		/// it never exceeds Maximum. From Maximum 100, Value 50, the call (10, 20) sets Value 10
		/// and then Maximum 20; the call (150, 200) skips the first step, sets Maximum 200, then
		/// Value 150. Refresh repaints at once because the paste runs on the UI thread.
		/// </summary>
		public void SetProgress( int progress, int max )
		{
			if( progress < 0 )
			{
				lorralinProgress.Visible = false;
				return;
			}

			if( progress < prbProgress.Maximum )
				prbProgress.Value = progress;

			if( prbProgress.Maximum != max )
				prbProgress.Maximum = max;

			if( prbProgress.Value != progress )
				prbProgress.Value = progress;

			lorralinProgress.Visible = true;
			lorralinProgress.Refresh();
		}

		/// <summary>
		/// Assumes progress is within the current range, such as a line index below the Maximum
		/// given to the two-argument form; ProgressBar throws otherwise.
		/// </summary>
		public void SetProgress( int progress )
		{
			if( progress < 0 )
			{
				lorralinProgress.Visible = false;
				return;
			}

			prbProgress.Value = progress;
			lorralinProgress.Visible = true;
			lorralinProgress.Refresh();
		}

		private void tmExecuteBackgroundFade_Tick( object sender, EventArgs e )
		{
			// Above 1 the fade is over: the timer stops and the panel takes the form's own colour.
			if( _executeBackgroundFactor > 1 )
			{
				tmExecuteBackgroundFade.Enabled = false;
				pnlExecuteBackground.BackColor = BackColor;
				return;
			}

			Color c = ColorUtils.Interp( _executeBackgroundFactor, EXECUTE_BACKGROUND_COLOR, BackColor );
			pnlExecuteBackground.BackColor = c;
			_executeBackgroundFactor += 0.1;
		}

		/// <summary>
		/// Added rows restart the selection debounce, so the master form refreshes one timer
		/// interval (300 ms) later.
		/// </summary>
		private void dtg_RowsAdded( object sender, DataGridViewRowsAddedEventArgs e )
		{
			if( _dataTable.Rows.Count == 0 )
				return;

			tmSelectedRowsChanged.Enabled = true;
		}

		private void dtg_ColumnStateChanged( object sender, DataGridViewColumnStateChangedEventArgs e )
		{
		}

		/// <summary>
		/// Asks with the count of selected rows, then removes each row from the table and from the
		/// group. Paste is turned on again when the table becomes empty, which undoes the lock that
		/// a basket paste sets.
		/// </summary>
		private void btnRemoveLine_Click( object sender, EventArgs e )
		{
			DictionarySet<DataRow> set = this.SelectedRows;


			DialogResult result = MessageBox.Show( this,
				Print.PluralFormat( Properties.Resources.RemoveX0LinesQuestion, set.Count ),
				Properties.Resources.ConfirmRemovalQuestion,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question );

			if( result == DialogResult.No )
				return;

			List<DataRow> rows = new List<DataRow>();
			foreach( DataRow dr in set )
			{
				_dataTable.Rows.Remove( dr );
				_multiEditGroup.RemoveItem( dr );
			}

			UpdateColumnAutoSize();

			if( this._dataTable.Rows.Count == 0 )
			{
				btnPaste.Enabled = true;
			}
		}

		private void chkIncOptions_CheckedChanged( object sender, EventArgs e )
		{
		}

		private void btnPaste_Click( object sender, EventArgs e )
		{
			try
			{
				// Pastes tab-separated clipboard text: line i goes to table row i, and fields fill
				// the visible columns from the leftmost selected one. Any exception ends up in the
				// catch below as an error box.
				using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.btnPaste_Click()" ) )
				{
					//Put the info cliboard to a variable
					CultureInfo ci = new CultureInfo( Config.User.ImportCultureInfo );
					// Clipboard.GetText gives an empty string when there is no text; then no line
					// is assigned and no warning about missing columns appears.
					string str = Clipboard.GetText();
					Log.Debug( "FrmMultiEdit - Pasted from clipboard in MultiEdit ({1}): {0}", str.Replace( '\n', '\\' ), ci.Name );


					#region monta lista de colunas visiveis
					//montando lista das colunas visíveis na tabela
					List<DataGridViewColumn> visibleColumns = new List<DataGridViewColumn>( dtg.Columns.Count );
					// Visible grid columns other than colErrors, sorted by DisplayIndex, are the
					// targets for field 0, 1, 2 and so on after columnStart.
					foreach( DataGridViewColumn col in dtg.Columns )
					{
						if( col.Visible && col != colErrors )
						{
							visibleColumns.Add( col );
						}
					}
					visibleColumns.Sort(
						delegate ( DataGridViewColumn a, DataGridViewColumn b )
						{
							return a.DisplayIndex - b.DisplayIndex;
						}
					);
					#endregion


					#region Pega os valores selecionados nas células e salva em um array
					// Smallest position in visibleColumns among the selected cells; cells in
					// hidden columns or colErrors do not count. With cells selected in the second
					// and fourth visible columns it is 1, and with nothing usable it becomes 0.
					int columnStart = int.MaxValue;
					foreach( DataGridViewCell cell in dtg.SelectedCells )
					{
						int iIndex = visibleColumns.IndexOf( dtg.Columns[cell.ColumnIndex] );
						if( iIndex != -1 && iIndex < columnStart )
							columnStart = iIndex;
					}

					if( columnStart == int.MaxValue )
						columnStart = 0;
					#endregion


					//Variável para monta a string com o que estiver errado
					StringBuilder errorPasteOverColumns = new StringBuilder();
					SeparatorStringBuilder error = new SeparatorStringBuilder( Environment.NewLine );
					SeparatorStringBuilder columnsNotFoundErrorMsg = new SeparatorStringBuilder( Environment.NewLine );
					int realUsedColumns = 0;
					// validLinesStart holds the smallest field count seen and lastValidLine the
					// index of the first line with that count; both feed the too-few-columns
					// warning.
					int validLinesStart = int.MaxValue;
					int lastValidLine = -1;
					_canceled = false;

					// Corrige quebras de linha. As quebras no Excell/Clipboard do windows são feitas com '\n', o que está
					// correto. Porém nesse campo estava sendo usado '\r\n' e estava dando problema
					string[] lines = str.Split( new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries );

					var processedLines = new string[lines.Length][];
					{
						int maxColumnsInRow = 0;
						for( var i = 0; i < lines.Length; i++ )
						{
							var processedLine = lines[i].TrimEnd( _trimEndChars ).Split( _fieldSeparators );
							processedLines[i] = processedLine;
							if( processedLine.Length > maxColumnsInRow )
								maxColumnsInRow = processedLine.Length;
						}

						// If the widest line does not fit from the selected column, pasting
						// restarts at the first visible column. With 6 visible columns,
						// columnStart 3 and a 4-field line, 3 + 4 > 6 gives columnStart 0.
						if( columnStart + maxColumnsInRow > visibleColumns.Count )
						{
							columnStart = 0;
						}
					}


					// Each exit below that returns early first calls AfterInsertItems and hides
					// the progress panel, pairing this call.
					_multiEditGroup.BeforeInsertItems();



					using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "Assign imported table values" ) )
					{
						SetProgressTitle( Properties.Resources.PastingData );
						SetProgress( 0, lines.Length );

						for( int i = 0; i < lines.Length; i++ )
						{
							string line = lines[i].TrimEnd( _trimEndChars );
							if( line.Length == 0 )
								continue;

							// Each line is assigned under the self-update lock, so control events
							// raised while the item's controls change do not feed back through
							// OnValueChanged, and UpdateInstanceControl skips validation and
							// returns the control's text.
							using( _selfUpdate.CreateLock() )
							{
								//Creates a Dr;
								DataRow dr;
								// Past the table's end, Replacing stops with a message (rows
								// already assigned keep their values), while BasketImporting
								// creates a new detached row.
								if( _dataTable.Rows.Count <= i )
								{
									if( _mode == EditMode.Replacing )
									{
										MessageBox.Show( this,
											string.Format( Properties.Resources.TooManyRowsPasted, lines.Length, _dataTable.Rows.Count ),
											FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information );
										_multiEditGroup.AfterInsertItems();
										SetProgress( -1 );
										return;
									}

									dr = _dataTable.NewRow();
								}
								else
								{
									dr = _dataTable.Rows[i];
								}

								IMultiEdit instance;

								// A detached row is new and the group creates its item for it; a
								// null item ends the loop and goes on to the messages. An existing
								// row fetches its item.
								if( dr.RowState == DataRowState.Detached )
								{
									instance = _multiEditGroup.CreateNewItem( dr, i );
									if( instance == null )
									{
										break;
									}
								}
								else
								{
									instance = _multiEditGroup.GetItem( dr );
								}

								string[] fields = processedLines[i];
								if( fields.Length < validLinesStart )
								{
									validLinesStart = fields.Length;
									lastValidLine = i;
								}

								if( fields.Length == 0 )
								{
									continue;
								}



								var columns = Columns;
								// Each pass picks the smallest GroupId above the last one and
								// assigns only fields whose column is in that group. With GroupIds
								// {0, 0, 5}, the passes run for 0, 5 and then int.MaxValue; that
								// last pass matches no column but still calls UpdatedEndTime and
								// NotifyGroupdIdLoaded. The next search returns int.MaxValue
								// again, equal to the last, and the loop ends.
								int lastGroupId = int.MinValue;
								while( true )
								{
									int nextGroupId = int.MaxValue;

									for( int j = 0; j < columns.Count; j++ )
									{
										int c = columns[j].GroupId;
										if( c > lastGroupId && c < nextGroupId )
											nextGroupId = c;
									}

									if( nextGroupId == lastGroupId )
									{
										break;
									}

									lastGroupId = nextGroupId;



									for( int j = 0; j < fields.Length; j++ )
									{
										// Widest field count seen; the excess-columns message
										// reports it.
										if( j >= realUsedColumns )
											realUsedColumns = j + 1;

										// Fields past the last visible column go into the excess
										// list. The first overflow field of a line starts a new
										// line and later ones follow after "; ". With 3 visible
										// columns from column 0, "a b c d e" adds "d; e".
										if( ( j + columnStart ) >= visibleColumns.Count )
										{
											if( ( j + columnStart ) > visibleColumns.Count )
											{
												errorPasteOverColumns.Append( "; " );
											}
											else if( errorPasteOverColumns.Length != 0 )
											{
												errorPasteOverColumns.AppendLine();
											}
											errorPasteOverColumns.Append( fields[j] );
										}
										else
										{
											DataGridViewColumn dgvCol = visibleColumns[j + columnStart];

											MultiEditColumn mec = null;
											// The field is matched to the row item's own
											// MultiEditColumn by name; if the item has none, a
											// critical error is collected and shown after the
											// paste.
											foreach( MultiEditColumn c in instance.Columns )
											{
												if( c.Name == dgvCol.DataPropertyName )
												{
													mec = c;
													break;
												}
											}

											if( mec == null )
											{
												columnsNotFoundErrorMsg.AppendFormat( "MultiEdit column '{0}' not found on instance form.", dgvCol.DataPropertyName );
											}
											else if( mec.GroupId == nextGroupId )
											{
												string columnValueStr = fields[j];

												if( mec.TrimOnAssign )
													columnValueStr = columnValueStr.Trim();

												// A RobotID column is skipped on paste: neither the
												// item's control nor the cell gets the field.
												if( dgvCol.DataPropertyName != "RobotID" )
												{
													// Under the lock this returns the control's text
													// after assignment, which may be a reformatted
													// version of the input.
													string modifiedValueStr = UpdateInstanceControl( columnValueStr, dr, mec, instance );

													// For each field where Utils.CheckDoubleBeforeParse
													// returns false, an "input -> result" line goes into
													// the conversion alert; when the text came back
													// unchanged, the import culture's group separator is
													// removed from the shown result.
													bool dotVsCommaMismatchDetected = Utils.CheckDoubleBeforeParse( columnValueStr, ci );

													if( !dotVsCommaMismatchDetected )
													{
														if( columnValueStr != modifiedValueStr )
														{
															error.Append( columnValueStr + " -> " + modifiedValueStr );
														}
														else
														{
															error.Append( columnValueStr + " -> " + modifiedValueStr.Replace( ci.NumberFormat.NumberGroupSeparator, "" ) );
														}
													}

													// The cell gets the control's resulting text, so the
													// grid shows what the item holds.
													dr[dgvCol.DataPropertyName] = modifiedValueStr;
												}
											}
										}
									}

									// Rebuilds the item's order after each group unless a visible
									// EndTime column exists.
									UpdatedEndTime( instance, false );

									instance.NotifyGroupdIdLoaded( nextGroupId );
								}

								// A new row joins the table only after its fields are assigned;
								// the add raises RowsAdded and restarts the selection debounce.
								if( dr.RowState == DataRowState.Detached )
								{
									_dataTable.Rows.Add( dr );
								}

								// Every 8th line (i = 7, 15, …) pumps messages, so the progress
								// bar paints and the Cancel link can be clicked before _canceled
								// is checked.
								if( ( i % 8 ) == 7 )
								{
									Application.DoEvents();
								}

								SetProgress( i );

								if( _canceled )
									break;
							}
						}
					}


					#region mensagens de erro de paste

					// The dialogs follow in a fixed order: missing item columns, conversion
					// alerts, excess fields, then too few fields, which alone can cancel.
					if( columnsNotFoundErrorMsg.Length != 0 )
					{
						string message = "Error shown to user: " + columnsNotFoundErrorMsg + " (critical errors)";
						Log.CriticalError( message );

						MessageBox.Show( this, Properties.Resources.UnexpectedError + ":" + Environment.NewLine + Environment.NewLine + columnsNotFoundErrorMsg.ToString(),
							FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
					}

					if( error.Length != 0 )
					{
						string msg = string.Format( Properties.Resources.ThereAreValueConversionAlerts, CultureInfo.CurrentUICulture.Name ) + Environment.NewLine + error;
						// Long messages keep their first MsgBoxMaxChars characters and get a note
						// saying they were cut; a 3500-character text shows 3000 of them plus the
						// note.
						if( msg.Length > MsgBoxMaxChars )
						{
							string sufixMsg = "(" + string.Format( Properties.Resources.TextTrimmedAtX0Chars, MsgBoxMaxChars ) + ")";
							msg = msg.Substring( 0, MsgBoxMaxChars ) + ". " + sufixMsg;
						}

						LorraLin.Logging.Log.Error( "Error shown to user: " + msg + " (parse separator warnings)" );
						MessageBox.Show( this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
					}

					if( errorPasteOverColumns.Length != 0 )
					{
						string msg = string.Format( Properties.Resources.YouImportedMoreColumnsThanConfigured,
							(object)realUsedColumns, visibleColumns.Count, errorPasteOverColumns );

						if( msg.Length > MsgBoxMaxChars )
						{
							string sufixMsg = "(" + string.Format( Properties.Resources.TextTrimmedAtX0Chars, MsgBoxMaxChars ) + ")";
							msg = msg.Substring( 0, MsgBoxMaxChars ) + ". " + sufixMsg;
						}

						LorraLin.Logging.Log.Error( "Error shown to user: " + msg + " (excess columns)" );
						MessageBox.Show( this, msg , FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
					if( validLinesStart < ( visibleColumns.Count - columnStart ) )
					{
						// The initial capacity allows about 8 characters for each missing header.
						SeparatorStringBuilder columnMissing = new SeparatorStringBuilder( ", ", ( visibleColumns.Count - validLinesStart - columnStart ) * 8 );
						for( int i = validLinesStart + columnStart; i < visibleColumns.Count; i++ )
						{
							columnMissing.Append( visibleColumns[i].HeaderText );
						}

						string msg = string.Format( Properties.Resources.TooFewColumnsPasted, validLinesStart, lastValidLine + 1, visibleColumns.Count, columnMissing );

						if( msg.Length > MsgBoxMaxChars )
						{
							string sufixMsg = "(" + string.Format( Properties.Resources.TextTrimmedAtX0Chars, MsgBoxMaxChars ) + ")";
							msg = msg.Substring( 0, MsgBoxMaxChars ) + ". " + sufixMsg;
						}

						DialogResult result = MessageBox.Show( this, msg , FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning );
						Log.Info( "User selected '{0}' at dialog '{1}'", result, msg );
						if( result == DialogResult.Cancel )
						{
							_multiEditGroup.AfterInsertItems();
							SetProgress( -1 );
							return;
						}
					}
					#endregion


					UpdateColumnAutoSize();

					// In BasketImporting, Paste is turned off once rows exist; btnRemoveLine_Click
					// turns it on again when the table is empty.
					if( _dataTable.Rows.Count != 0 && _mode == EditMode.BasketImporting )
					{
						btnPaste.Enabled = false;
					}
					LorraLin.Logging.Log.Debug( "FrmMultiEdit - Finished importing from clipboard in multiedi" );

					// Queued messages are processed under the lock, so pending control events from
					// the paste are ignored by OnControlValueChanged.
					using( _selfUpdate.CreateLock() )
					{
						MultilevelStopwatch.Start( Utils.Stopwatch, "DoEvents()" );
						Application.DoEvents();
						MultilevelStopwatch.End( Utils.Stopwatch );
					}



					// In BasketImporting, every item learns of the inserted rows only after all
					// lines are in.
					foreach( IMultiEdit items in _multiEditGroup.Items )
					{
						if( _mode == EditMode.BasketImporting )
						{
							items.NotifyMultiEditRowInserted( _multiEditGroup );
						}
					}

					_multiEditGroup.AfterInsertItems();

					SetProgress( -1 );
				}
			}
			catch( Exception ex )
			{
				// Any failure during the paste goes to the main form's UI message box together
				// with the exception text.
				string msg = Properties.Resources.UnexpectedError + " - " + Properties.Resources.MultiEdit + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException( ex );
				FrmMain.Instance.ShowMsgBox_UI( MessageBoxButtons.OK, MessageBoxIcon.Error, msg );
			}
		}


		internal void AfterInsertItems()
		{
			// Selecting every cell at the end refreshes the master form for all rows once
			// insertion is finished.
			UpdateColumnAutoSize();
			UpdateDefaultSortMenuItem();
			dtg.SelectAll();
			// Mono's SelectAll raises no SelectionChanged: the selection is taken here (a no-op where it was).
			dtg_SelectionChanged( dtg, EventArgs.Empty );
		}

		private void lnkCancel_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			// Only the paste loop checks this flag.
			_canceled = true;
		}

		private void btnExecuteDropdown_Click( object sender, EventArgs e )
		{
			ctxExecuteDropdown.Show( btnExecuteDropdown, 0, btnExecuteDropdown.Height );
		}

		private void FrmMultiEdit_KeyDown( object sender, KeyEventArgs e )
		{
			// KeyPreview is on, so Ctrl+V reaches the form even while a child control has focus;
			// the key is not marked handled, so that control also receives it.
			switch( e.KeyCode )
			{
				case Keys.V:
					if( e.Control )
					{
						btnPaste_Click( null, null );
					}
					break;
			}
		}

		private void dtg_ColumnDisplayIndexChanged( object sender, DataGridViewColumnEventArgs e )
		{
			// Reorders made by the user update the default-sort check; reorders made under the
			// self-update lock are ignored.
			if( _selfUpdate.Locked )
				return;

			UpdateDefaultSortMenuItem();
		}

		/// <summary>
		/// Atualiza o checked do botão tsiDefaultColumnSort - "Utilizar ordenação padrão"
		/// </summary>
		public void UpdateDefaultSortMenuItem()
		{
			// Walks columns in collection order, expecting display indexes 0, 1, 2 and so on; a
			// hidden column moves the expected index on only if it sits exactly there. With A(0,
			// visible), B(1, hidden), C(2, visible) the order counts as default. After dragging C
			// to index 0, A sits at 1 instead of 0 and the check fails.
			bool defaultSort = true;
			int iIndex = 0;
			for( int i = 0; i < dtg.Columns.Count; i++ )
			{
				DataGridViewColumn c = dtg.Columns[i];
				if( !c.Visible )
				{
					if( iIndex == c.DisplayIndex )
						iIndex++;

					continue;
				}

				if( iIndex != c.DisplayIndex )
				{
					defaultSort = false;
					break;
				}
				iIndex++;
			}

			if( _tsiDefaultColumnSort != null )
			{
				_tsiDefaultColumnSort.Checked = defaultSort;
			}
		}


		private void lblResize_MouseDown( object sender, MouseEventArgs e )
		{
			// Pressing the resize strip starts a timer that follows the cursor; releasing it stops
			// the timer.
			tmResize.Start();
		}

		private void lblResize_MouseUp( object sender, MouseEventArgs e )
		{
			tmResize.Stop();
		}

		private void tmResize_Tick( object sender, EventArgs e )
		{
			Point pt = this.PointToClient( Cursor.Position );

			int h = pt.Y;
			// Heights under 200 pixels are ignored, so the form cannot be dragged smaller than
			// that.
			if( h < 200 )
				return;

			// Equal minimum and maximum heights pin the form to the dragged height, leaving only
			// the width free to change.
			this.MinimumSize = new Size( this.MinimumSize.Width, h );
			this.MaximumSize = new Size( int.MaxValue, h );
		}

		private void dtg_EditingControlShowing( object sender, DataGridViewEditingControlShowingEventArgs e )
		{
			// Makes the grid's combo editor editable when the source control is an editable
			// DropDown combo; the current cell's column must carry a MultiEditColumn in Tag.
			MultiEditColumn mtCol = (MultiEditColumn)dtg.Columns[dtg.CurrentCell.ColumnIndex].Tag;
			ComboBox editCombo = mtCol.Control as ComboBox;
			ComboBox editControl = e.Control as ComboBox;

			if( editCombo != null && editControl != null && editCombo.DropDownStyle == ComboBoxStyle.DropDown )
			{
				editControl.DropDownStyle = ComboBoxStyle.DropDown;
			}
		}

		private void dtg_DataError( object sender, DataGridViewDataErrorEventArgs e )
		{
			DataGridViewColumn col = dtg.Columns[e.ColumnIndex];

			// Handling DataError stops the grid's own error dialog; the bad value is only logged.
			Log.Error( "Erro inesperado em FrmMultiEdit.dtg (Column={0} Row={1}): {2}",
				col.Name, e.RowIndex, LorraLin.Common.Print.PrintException( e.Exception ) );
		}

		private void dtg_SelectionChanged( object sender, EventArgs e )
		{
			// Rows and columns are each compared with the last stored selection by checking
			// containment both ways. A row change starts the 300 ms debounce before the master
			// form reloads, while a column change sets up the increment controls at once. Clicking
			// another cell in the same row and a new column leaves the rows unchanged and only
			// updates the increments.
			bool selectedRowsChanged = false;
			bool selectedColumnsChanged = false;

			DictionarySet<int> columns = new DictionarySet<int>();
			DictionarySet<DataRow> rows = SelectedRows;
			foreach( DataGridViewCell cell in dtg.SelectedCells )
			{
				columns.Set( cell.ColumnIndex );
			}

			foreach( DataRow dr in rows )
			{
				if( !_selectedRows.Contains( dr ) )
				{
					selectedRowsChanged = true;
					break;
				}
			}
			if( !selectedRowsChanged )
			{
				foreach( DataRow dr in _selectedRows )
				{
					if( !rows.Contains( dr ) )
					{
						selectedRowsChanged = true;
						break;
					}
				}
			}

			foreach( int col in columns )
			{
				if( !_selectedColumns.Contains( col ) )
				{
					selectedColumnsChanged = true;
					break;
				}
			}
			if( !selectedColumnsChanged )
			{
				foreach( int col in _selectedColumns )
				{
					if( !columns.Contains( col ) )
					{
						selectedColumnsChanged = true;
						break;
					}
				}
			}


			if( selectedRowsChanged )
			{
				this._selectedRows = rows;
				tmSelectedRowsChanged.Enabled = true;
			}

			if( selectedColumnsChanged )
			{
				_selectedColumns = columns;
				OnSelectedColumnsChanged();
			}
		}

		private void dtg_CellPainting( object sender, DataGridViewCellPaintingEventArgs e )
		{
			DataRowView drView = null;
			if( e.RowIndex != -1 )
				drView = (DataRowView)dtg.Rows[e.RowIndex].DataBoundItem;

			// A status cell with no icon, or whose row has no bound item, is painted without its
			// content, so no empty-image placeholder appears.
			if( e.ColumnIndex == colErrors.Index )
			{
				if( e.Value == null || e.Value == DBNull.Value || ( drView == null && e.RowIndex != -1 ) )
				{
					DataGridViewPaintParts c = e.PaintParts & ~DataGridViewPaintParts.ContentForeground;
					e.Paint( e.ClipBounds, c );
					e.Handled = true;
				}
			}
		}

		private void dtg_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
		{
			DataGridViewCell cell = this.dtg[e.ColumnIndex, e.RowIndex];
			DataGridViewColumn column = dtg.Columns[e.ColumnIndex];
			DataRowView drView = (DataRowView)cell.OwningRow.DataBoundItem;
			DataRow dr = drView != null ? drView.Row : null;

			// Verifica se o instance já existe
			IMultiEdit me = this._multiEditGroup == null ? null :
				_multiEditGroup.Items.FirstOrDefault( delegate( IMultiEdit i ) { return i.Data == dr; } );

			// The row's item is found by a linear search over the group's items for the one whose
			// Data is this DataRow; SubValue columns are then drawn in grey and steel blue.
			MultiEditColumn col = null;
			if( me != null )
			{
				col = me.Columns.FirstOrDefault( delegate( MultiEditColumn c ) { return c.Name == column.Name; } );
			}

			if( column == colErrors )
			{
				try
				{
					// The tooltip shows the row's status text, which is null when no status was
					// set.
					if( drView != null && drView.Row.Table.Columns.Contains( "StatusDescription" ) && drView["StatusDescription"] != DBNull.Value )
					{
						cell.ToolTipText = (string)drView["StatusDescription"];
					}
					else
					{
						cell.ToolTipText = null;
					}
				}
				catch( Exception ex )
				{
					Log.Exception( "Error updating MultiEdit cell's ToolTip in column '{0}'", ex, column.DataPropertyName );
				}
				// An empty status is shown as no image (Mono's image cell can't convert DBNull).
				if( e.Value == DBNull.Value )
				{
					e.Value = null;
					e.FormattingApplied = true;
				}
			}

			if( col != null && col.SubValue )
			{
				e.CellStyle.ForeColor = Color.DarkGray;
				e.CellStyle.SelectionForeColor = Color.SteelBlue;
			}
			else
			{
				// Other cells get the grid's default colours.
				e.CellStyle.ForeColor = dtg.DefaultCellStyle.ForeColor;
				e.CellStyle.SelectionForeColor = dtg.DefaultCellStyle.SelectionForeColor;
			}
		}

		private void dtg_CellParsing( object sender, DataGridViewCellParsingEventArgs e )
		{
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.dtg_CellParsing" ) )
			{
				DataGridViewColumn column = dtg.Columns[e.ColumnIndex];
				// A user edit writes the typed text into the row item's control and also sets the
				// master column's text to the result.
				MultiEditColumn MEcol = _columns.Find( delegate( MultiEditColumn m ) { return m.Name == column.Name; } );

				//Pega a DRVIew e cria o DataRow
				DataRowView drView = (DataRowView)dtg.Rows[e.RowIndex].DataBoundItem;

				// Se for uma célula ainda não criada, cria uma nova
				IMultiEdit item;
				// A new row with no item gets one from the group, stored in UserData, with
				// DisableUpdates off.
				if( drView["UserData"] == DBNull.Value )
				{
					item = _multiEditGroup.CreateNewItem( drView.Row, e.RowIndex );
					drView["UserData"] = item;
					item.DisableUpdates = false;
				}


				IMultiEdit me = (IMultiEdit)drView["UserData"];
				MultiEditColumn col = me.Columns.Find( delegate( MultiEditColumn m ) { return m.Name == column.Name; } );

				// A column without a control leaves the typed value unparsed.
				if( col.Control == null )
					return;

				Control control = col.Control;
				col.SubValue = false;
				string strValue = e.Value.ToString();

				// verifica se o valor da célula é diferente do global? Se for, atualiza
				if( col.ControlText != strValue )
				{
					using( _selfUpdate.CreateLock() )
					{
						//The only type of multiedit it is vorder.
						VoMultiEditItem instance = (VoMultiEditItem)me;
						string newValueStr = UpdateInstanceControl( strValue, drView.Row, col, me );

						MEcol.ControlText = newValueStr;

						// altera o valor da célula para refletir o parsing corrigido
						if( newValueStr != strValue )
						{
							e.Value = newValueStr;
							e.ParsingApplied = true;
						}
					}
				}
			}
		}

		#region --- Métodos de outros clientes ---

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			// The caption is wrapped in brackets, and LinkArea starts at 1 with the caption's
			// length, so only the text between the brackets is clickable.
			lnkCancel.Text = "[" + Properties.Resources.CancelAction + "]";
			lnkCancel.LinkArea = new LinkArea( 1, Properties.Resources.CancelAction.Length );

			// This item is added to every column menu that btnShowColumns_Click builds.
			_tsiDefaultColumnSort = new ToolStripMenuItem();
			_tsiDefaultColumnSort.Text = Properties.Resources.UseDefaultSorting;
			_tsiDefaultColumnSort.Click += tsiDefaultColumnSort_Click;
		}

		private MultiEditColumn AddColumnControl( Control control, DataGridViewColumn column, string name, string headerText, MultiEditOptions options, IFormatProvider format )
		{
			try
			{
				// Returns null and changes nothing when a table column of that name exists, which
				// covers duplicates and the fixed names UserData, StatusIcon and
				// StatusDescription. Otherwise it adds the grid column, the MultiEditColumn and a
				// string table column in that order. Any exception is logged and also gives null.
				if( _dataTable.Columns.Contains( name ) )
				{
					return null;
				}

				column.DataPropertyName = name;
				column.MinimumWidth = 60;
				this.dtg.Columns.Add( column );

				MultiEditColumn mec = new MultiEditColumn();
				// A column starts editable exactly when it starts visible.
				mec.Editable = column.Visible;
				mec.Name = name;
				mec.Text = FormatColumnText( headerText, control );
				mec.Column = column;
				mec.Control = control;
				mec.Options = options;
				// Only NumericData columns turn on the increment controls in
				// OnSelectedColumnsChanged.
				mec.Numeric = ( options & MultiEditOptions.NumericData ) != 0;
				mec.Format = format;
				// Tag links the grid column back to its MultiEditColumn; several lookups cast it.
				column.Tag = mec;

				_columns.Add( mec );

				_dataTable.Columns.Add( mec.Name, typeof( string ) );

				return mec;
			}
			catch( Exception ex )
			{
				Log.Exception( "Could not add MultiEDit Column '{0}'", ex, column.DataPropertyName );
				return null;
			}
		}

		private ICollection<string> UpdateMasterForm( ICollection<IMultiEdit> items )
		{
			// For each column, the items in the given set are compared case-insensitively, after
			// each item's custom parser. A shared value goes into the master column and the master
			// control; a difference or a missing column passes VirtualOrderImporter.MULTIPLE
			// instead, clears a DropDownList selection and the validation, and adds the name to
			// the result. With quantities "100", "100", "200" the column differs; "Buy" and "BUY"
			// agree, and the first item's text wins.
			SeparatorStringBuilder missingColumns = new SeparatorStringBuilder( "; " );
			List<string> columnsChanged = new List<string>();
			HashSet<string> hideColumns = new HashSet<string>();

			// The whole pass holds the self-update lock and the group's LockUpdates, so
			// master-control writes do not reach the items.
			using( _selfUpdate.CreateLock() )
			{
				// Trava a MultiEditGroup para evitar qualquer atualização durante a preparação do singleedit
				_multiEditGroup.LockUpdates = true;
				try
				{
					foreach( MultiEditColumn col in _columns )
					{
						bool columnValueOk;
						bool showControl = false;

						bool isFirst = true;
						string firstColumnValue = null;

						columnValueOk = true;
						foreach( IMultiEdit item in _multiEditGroup.Items )
						{
							if( !items.Contains( item ) )
								continue;

							MultiEditColumn itemCol = item.Columns.Find( delegate( MultiEditColumn c ) { return c.Name == col.Name; } );

							if( itemCol == null )
							{
								missingColumns.Append( col.Name );
								columnValueOk = false;
								continue;
							}

							Action<Control, MultiEditTextParsingArgs> func = item.GetCustomTextParser( itemCol.Control );

							string columnValue;
							if( func == null )
							{
								columnValue = itemCol.ControlText;
							}
							else
							{
								MultiEditTextParsingArgs args = new MultiEditTextParsingArgs();
								args.Text = itemCol.ControlText;
								func.Invoke( itemCol.Control, args );
								columnValue = args.Text;
							}


							if( isFirst )
							{
								firstColumnValue = columnValue;
								isFirst = false;
							}
							else if( string.Compare( firstColumnValue, columnValue, ignoreCase: true ) != 0 )
							{
								columnValueOk = false;
							}
							// The master control is enabled when any compared item's control is
							// enabled.
							if( itemCol.Control.Enabled )
							{
								showControl = true;
							}
						}

						if( columnValueOk )
						{
							// With no compared items the column counts as agreeing and gets an
							// empty text.
							if( firstColumnValue == null )
							{
								firstColumnValue = "";
							}
							col.ControlText = firstColumnValue;
						}
						else
						{
							firstColumnValue = "";
							columnsChanged.Add( col.Name );
						}

						if( !columnValueOk )
						{
							_multiEditGroup.SetMasterControlEnabled( col.Name, VirtualOrderImporter.MULTIPLE, showControl );
							// Se foram encontrados multiplos valores, desmarca o item da combobox
							ComboBox cmb = col.Control as ComboBox;
							if( cmb != null )
							{
								if( cmb.DropDownStyle == ComboBoxStyle.DropDownList && cmb.SelectedIndex != -1 )
								{
									cmb.SelectedIndex = -1;
								}
							}

							hideColumns.Add( col.Name );
							_multiEditGroup.ClearValidation( col.Name );
						}
						else
						{
							_multiEditGroup.SetMasterControlEnabled( col.Name, firstColumnValue, showControl );
						}

						// When the group is a VoMultiEdit with an order form, that form is told
						// about each master control after it is set.
						VoMultiEdit voMe = _multiEditGroup as VoMultiEdit;
						if( voMe != null )
						{
							if( voMe.FrmOrder != null )
								voMe.FrmOrder.UpdatedCheckedRobotIdByMultiEdit( col.Control );
						}
					}


					_multiEditGroup.ShowMasterForm( items );

					// Validation of the differing columns is cleared again after ShowMasterForm.
					foreach( string colName in hideColumns )
					{
						_multiEditGroup.ClearValidation( colName );
					}
				}
				catch( Exception ex )
				{
					Log.Exception( "Error updating MultiEdit master form", ex );
				}

				// Placed after the catch, so LockUpdates is released even when building the form
				// fails.
				_multiEditGroup.LockUpdates = false;
			}

			if( missingColumns.Length != 0 )
			{
				Log.CriticalError( "Column(s) not found when building Multiedit form: '{0}'.", missingColumns );
			}

			return columnsChanged;
		}

		private string FormatColumnText( string name, Control control )
		{
			// A null or empty header falls back to the control's Name.
			if( !string.IsNullOrEmpty( name ) )
				return name;

			return control.Name;
		}

		private string UpdateInstanceControl( string value, DataRow dr, MultiEditColumn mec, IMultiEdit  me  )
		{
			// Central write path for paste, cell edits, increments and master-control changes. The
			// value goes into the control through the item's custom assigner or through
			// ControlText. Both me and the row's UserData must be VoMultiEditItem, which the casts
			// and the FrmOrder access assume.
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, String.Format( "FrmMultiEdit.UpdateInstanceControl( '{0}', mec.Name={1} )", value, mec.Name ) ) )
			{
				// Atualiza a célula a partir do Control
				var customAssigner = me.GetCustomTextAssigner( mec.Control );
				object userData = dr["UserData"];
				VoMultiEditItem newInstance = (VoMultiEditItem)userData;
				VoMultiEditItem actualInstance = me as VoMultiEditItem;
				// The previous text is captured so the order is rebuilt and the item's row updated
				// only when the text changed.
				string currentControlText = mec.ControlText;

				if( customAssigner == null )
				{
					mec.ControlText = value;
				}
				else
				{
					customAssigner.Invoke( mec.Control, new MultiEditTextAssignArgs( value ) );
				}

				if( actualInstance.FrmOrder != null && currentControlText != value )
				{
					VirtualOrder newOrder = actualInstance.FrmOrder.BuildVirtualOrder( ExportOptions.None );
					VirtualOrder oldVOrder = newInstance.VirtualOrder;
					actualInstance.VirtualOrder = newOrder;
					actualInstance.DataRow[mec.Name] = value;
				}

				// The robot id label also notifies the order form.
				if( actualInstance != null && actualInstance.FrmOrder != null && mec.Control.Name == "lblRobotId" )
				{
					actualInstance.FrmOrder.UpdatedRobotIdByMultiEdit( mec.Control );
				}
				string result = mec.ControlText;

				// Under the lock the caller gets the control's possibly reformatted text.
				// Otherwise validation runs and the original value is returned.
				if( _selfUpdate.Locked )
					return result;

				Action<object, MultiEditValidationArgs> validation = mec.Validation;
				if( validation != null )
				{
					using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit: mec.Validation()" ) )
					{
						MultiEditValidationArgs args = new MultiEditValidationArgs();
						validation( mec.Control, args );
					}
				}
				else
				{
					// Without a column validator, the outermost Form containing the control
					// validates all its children; exceptions are only logged.
					Form form = TopLevelForm( mec.Control );
					if( form != null )
					{
						using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit: TopLevelForm( mec.Control ).ValidateChildren()" ) )
						{
							try
							{
								form.ValidateChildren();
							}
							catch( Exception ex )
							{
								Log.Exception( "Erro validando form após alteração de Control", ex );
							}
						}
					}
				}

				// Every user-driven change clears completed-row icons and restarts the Execute
				// highlight fade from full colour.
				ClearSuccessRows();
				_executeBackgroundFactor = 0;
				tmExecuteBackgroundFade.Enabled = true;
				tmExecuteBackgroundFade_Tick( null, null );

				return value;
			}
		}


		public void UpdatedEndTime( IMultiEdit me, bool forceUpdate )
		{
			// Unless forced, nothing happens while the EndTime grid column is visible; otherwise
			// the order's time is updated and the order is rebuilt. me must be a VoMultiEditItem.
			if( !forceUpdate )
			{
				foreach( MultiEditColumn col in this._columns )
				{
					if( ( col.Name == "EndTime" && col.Column.Visible ) )
					{
						return;
					}
				}
			}

			VoMultiEditItem instance = me as VoMultiEditItem;

			if( instance.FrmOrder != null )
				instance.FrmOrder.ActiveOrderForm.OrderUtils.UpdateTimeUpdate();



			if( instance.FrmOrder != null )
			{
				VirtualOrder newOrder = instance.FrmOrder.BuildVirtualOrder( ExportOptions.None );
				instance.VirtualOrder = newOrder;
			}
		}
		#endregion

		private void btnShowColumns_Click( object sender, EventArgs e )
		{
			if( _columns.Count == 0 )
				return;

			var menu = new ContextMenuStrip();

			var list = new List<MultiEditColumn>( _columns );
			// Menu entries are sorted by display text, ignoring case, and DisableMultiEdit columns
			// are left out; each check mark mirrors Editable.
			list.Sort( CompareColumnsText );

			foreach( var col in list )
			{
				if( ( col.Options & MultiEditOptions.DisableMultiEdit ) != 0 )
					continue;

				ToolStripMenuItem tsi = new ToolStripMenuItem();
				tsi.Text = col.Text;
				tsi.Tag = col;
				tsi.Checked = col.Editable;
				tsi.CheckOnClick = true;
				tsi.Click += OnColumnClick;
				menu.Items.Add( tsi );
			}

			menu.Items.Add( new ToolStripSeparator() );

			menu.Items.Add( _tsiDefaultColumnSort );

			// "Allow resizing" is checked only when no column uses one of the automatic sizing
			// modes listed; None and the modes not listed count as manual.
			bool anyAutoResizeValue = false;
			foreach( DataGridViewColumn c in dtg.Columns )
			{
				switch( c.AutoSizeMode )
				{
					case DataGridViewAutoSizeColumnMode.NotSet:
					case DataGridViewAutoSizeColumnMode.AllCellsExceptHeader:
					case DataGridViewAutoSizeColumnMode.AllCells:
					case DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader:
					case DataGridViewAutoSizeColumnMode.DisplayedCells:
						anyAutoResizeValue = true;
						break;
				}

				if( anyAutoResizeValue )
					break;
			}

			ToolStripMenuItem tsiAllowResize = new ToolStripMenuItem();
			tsiAllowResize.Text = Properties.Resources.AllowResizing;
			tsiAllowResize.Checked = !anyAutoResizeValue;
			tsiAllowResize.Click += OnAllowResizingItem_Click;
			menu.Items.Add( tsiAllowResize );



			menu.Show( btnShowColumns, 0, btnShowColumns.Height );
		}

		private void OnAllowResizingItem_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
			// The item has no CheckOnClick, so Checked is still the state shown before the click.
			// Turning resizing on fixes each column at its current width, read before the mode
			// changes so nothing jumps; turning it off returns each column to the grid's mode.
			bool allowResizing = !tsi.Checked;

			dtg.SuspendLayout();
			foreach( DataGridViewColumn c in dtg.Columns )
			{
				if( allowResizing )
				{
					int w = c.Width;
					c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					c.Width = w;
				}
				else
				{
					c.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
				}
			}
			dtg.ResumeLayout( true );
		}

		private void OnColumnClick( object sender, EventArgs e )
		{
			ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
			MultiEditColumn col = (MultiEditColumn)tsi.Tag;
			// CheckOnClick has already flipped Checked when Click runs, so tsi.Checked is the new
			// state; a column made visible is fitted to its content.
			col.Editable = tsi.Checked;

			DataGridViewColumn dataGridViewColumn = col.Column as DataGridViewColumn;
			if( dataGridViewColumn != null )
			{
				dataGridViewColumn.Visible = col.Editable;
				if( dataGridViewColumn.Visible )
				{
					dtg.AutoResizeColumn( dataGridViewColumn.Index );
				}
			}

			SetColumnEditable( col, tsi.Checked );

			EventHandler<MultiEditEventArgs> colunmUpdated = ColumnUpdated;
			if( colunmUpdated != null )
			{
				MultiEditEventArgs args = new MultiEditEventArgs( col );
				colunmUpdated( this, args );
			}
		}


		private void FrmMultiEdit_VisibleChanged( object sender, EventArgs e )
		{
		}

		private void UpdateColumnAutoSize()
		{
			// One-time fit to cell contents, ignoring the header text.
			dtg.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader );
		}

		private void tsiDefaultColumnSort_Click( object sender, EventArgs e )
		{
			// Already default: the user is told to reorder columns by hand to get a custom order.
			// Otherwise display order is reset to collection order, and each assignment raises
			// ColumnDisplayIndexChanged.
			if( _tsiDefaultColumnSort.Checked )
			{
				MessageBox.Show( this, Properties.Resources.ToUseCustomSortReorderColumns, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information );
				return;
			}

			_tsiDefaultColumnSort.Checked = true;

			for( int i = 0; i < dtg.Columns.Count; i++ )
			{
				dtg.Columns[i].DisplayIndex = i;
			}
		}

		private void OnCmbTextUpdate( object sender, EventArgs e )
		{
		}

		private void btnSelectAll_Click( object sender, EventArgs e )
		{
			dtg.SelectAll();
			// SelectAll is followed by an explicit selection update so the stored selection and
			// debounce follow at once.
			dtg_SelectionChanged( dtg, EventArgs.Empty );
		}

		private void btnExecute_Click( object sender, EventArgs e )
		{
			// The Execute button and the suspended item both force Suspended and the resumed item
			// forces Scheduled; the status is applied only in BasketImporting.
			ExecuteForcingStatusIfBasket( VirtualOrderStatus.Suspended );
		}

		private void tsiExecuteSuspended_Click( object sender, EventArgs e )
		{
			ExecuteForcingStatusIfBasket( VirtualOrderStatus.Suspended );
		}

		private void tsiExecuteResumed_Click( object sender, EventArgs e )
		{
			ExecuteForcingStatusIfBasket( VirtualOrderStatus.Scheduled );
		}

		private void ExecuteForcingStatusIfBasket( VirtualOrderStatus status )
		{
			VoMultiEdit voMultiedit = _multiEditGroup as VoMultiEdit;
			// With more than one selected row, every table row, not only the selected ones, goes
			// through ShowInstanceFormOnExecute first.
			if( _selectedRows.Count > 1 )
			{
				foreach( DataRow row in _dataTable.Rows )
				{
					_multiEditGroup.ShowInstanceFormOnExecute( row );
					_multiEditGroup.FormEnabled = true;
				}
			}

			System.Diagnostics.Stopwatch timeExecuting = System.Diagnostics.Stopwatch.StartNew();
			// The button stays off during the run and is turned on again on every path except a
			// successful basket run, which closes the form.
			btnExecute.Enabled = false;
			if( voMultiedit != null )
			{
				if( Mode == EditMode.BasketImporting )
				{
					voMultiedit.ForceVoStatus = status;
				}
				else
				{
					// In Replacing mode each item's order form drops its replaced-order callback;
					// every item must have an order form here.
					foreach( VoMultiEditItem item in voMultiedit.Items )
					{
						item.FrmOrder.RemoveReplacedVoIdCallback();
					}
				}
				Log.Info( "MultiEdit - Executing [{0}] - Rows: {1}, Status: {2}, Mode: {3}", voMultiedit.MultiEditId, dtg.Rows.Count, status, Mode );
			}
			else
			{
				Log.Info( "MultiEdit - Executing" );
			}

			if( _mode == EditMode.BasketImporting && _dataTable.Rows.Count == 0 )
			{
				string message = Properties.Resources.NoDataWasImported;
				Log.Info( "Message shown to user: {0} - FrmMultiEdit", message );
				MessageBox.Show( this, message,
					FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				btnExecute.Enabled = true;
				return;
			}

			var permissions = _context.Get<PermissionSet>();
			if( voMultiedit != null )
			{
				List<VoMultiEditItem> voMeItems = voMultiedit.Items.Select( i => i as VoMultiEditItem ).ToList();
				// Without the Interface.Accounts.AllowEmpty permission, a basket with any order
				// whose client account is empty is refused before execution.
				if( !permissions.Has( "Interface.Accounts.AllowEmpty" ) && _mode == EditMode.BasketImporting &&
					voMeItems.Count > 0 )
				{
					int blankAccounts = voMeItems.Where( i => string.IsNullOrEmpty( ( (Order)i.VirtualOrder ).ClientAccount ) ).Count();
					if( blankAccounts > 0 )
					{
						string msgStr = string.Format( Properties.Resources.FieldX0MustBeFilledNoPermissionX1,
							Properties.Resources.Client, "Interface.Accounts.AllowEmpty" );
						FrmMain.Instance.ShowMsgBox( msgStr, "Ordem inconsistente", MessageBoxButtons.OK, MessageBoxIcon.Error );
						btnExecute.Enabled = true;
						return;
					}
				}
			}

			bool executeResult = _multiEditGroup.Execute();
			Log.Info( "MultiEdit - Done executing in {0}", LorraLin.Common.Print.PrintTime( timeExecuting ) );
			if( executeResult && Mode == EditMode.BasketImporting )
			{
				// The form closed is the top-level form that contains this one, which is this form
				// itself when it is not hosted.
				Form activeMultiEditForm = TopLevelControl as Form;
				if( activeMultiEditForm != null )
				{
					activeMultiEditForm.Close();
					return;
				}
			}

			btnExecute.Enabled = true;
		}

		protected override void OnClosed( EventArgs e )
		{
			// The group's resources are released before the base close runs; MultiEditGroup must
			// be set.
			_multiEditGroup.ReleaseResources();
			base.OnClosed( e );
		}

		#region Inc Cells Stuffs
		private void btnIncUp_Click( object sender, EventArgs e )
		{
			IncCells( txtIncValue.Text, false );
		}

		private void btnIncDown_Click( object sender, EventArgs e )
		{
			IncCells( txtIncValue.Text, true );
		}

		private void IncCells( string str, bool negate )
		{
			decimal inc;
			// Parses the increment box with the registry's number format, which accepts separators
			// and a sign; invalid text shows a warning and changes nothing.
			if( !decimal.TryParse( txtIncValue.Text, NumberStyles.Number, _context.Get<IFormatProvider>(), out inc ) )
			{
				MessageBox.Show( this, string.Format( "Valor não é um número válido: '{0}'", txtIncValue.Text ), "Erro no valor informado", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			IncCells( inc, negate );
		}

		private void IncCells( decimal increment, bool negate )
		{
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.IncCells()" ) )
			{
				DictionarySet<int> columnsSet = new DictionarySet<int>();

				List<DataGridViewCell> cells;

				// With the checkbox on (its default), every row of each column touched by the
				// selection is stepped; otherwise only the selected cells are.
				if( chkIncColumn.Checked )
				{
					cells = new List<DataGridViewCell>();

					foreach( DataGridViewCell cell in dtg.SelectedCells )
					{
						int c = cell.OwningColumn.Index;
						if( !columnsSet.Contains( c ) )
						{
							for( int i = 0; i < dtg.Rows.Count; i++ )
							{
								cells.Add( dtg[c, i] );
							}

							columnsSet.Set( c );
						}
					}
				}
				else
				{
					cells = new List<DataGridViewCell>( dtg.SelectedCells.Cast<DataGridViewCell>() );
					foreach( DataGridViewCell c in cells )
					{
						columnsSet.Set( c.ColumnIndex );
					}
				}

				IFormatProvider numberFormat = _context.Get<IFormatProvider>();

				foreach( DataGridViewCell cell in cells )
				{
					DataGridViewColumn col = dtg.Columns[cell.OwningColumn.Index];
					try
					{
						// Decimal keeps the scale, so "10.5" stepped down by 0.5 is written back
						// as "10.0". Cells that fail conversion or have no row item are skipped
						// silently.
						decimal val = Convert.ToDecimal( cell.Value, numberFormat );

						if( !negate )
							val += increment;
						else
							val -= increment;

						DataRowView drView = (DataRowView)cell.OwningRow.DataBoundItem;
						VoMultiEditItem me = (VoMultiEditItem)drView["UserData"];
						MultiEditColumn mec = me.Columns.Find( delegate( MultiEditColumn m ) { return m.Name == col.Name; } );

						// Called without the lock, so each stepped cell runs validation and
						// restarts the Execute fade.
						UpdateInstanceControl( val.ToString( numberFormat ), drView.Row, mec, me );
					}
					catch( Exception )
					{
					}
				}

				// The increment used is saved per category and column for the next multi-edit.
				if( !string.IsNullOrEmpty( _category ) )
				{
					// Salva o incremento usado em cada coluna para possível exibição na próxima multiedição
					foreach( int c in columnsSet )
					{
						Config.User.SetDefaultMultiEditInc( _category, dtg.Columns[c].Name, increment );
					}
				}
			}
		}
		#endregion

		private void OnSelectedColumnsChanged()
		{
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.OnSelectedColumnsChanged()" ) )
			{
				// The increment controls turn on only when every selected cell is in a registered
				// numeric column; the smallest increment among those columns is proposed. A
				// decimal.MinValue from the configuration counts as no saved value and falls back
				// to DefaultIncrement. Saved 0.01 and default 100 give 0.01.
				decimal increment = decimal.MaxValue;

				foreach( DataGridViewCell c in dtg.SelectedCells )
				{
					DataGridViewColumn col = dtg.Columns[c.ColumnIndex];

					MultiEditColumn mec = _columns.Find( delegate( MultiEditColumn m ) { return m.Column == col; } );
					if( mec == null || !mec.Numeric )
					{
						btnIncUp.Enabled = false;
						btnIncDown.Enabled = false;
						chkIncColumn.Enabled = false;
						txtIncValue.Enabled = false;
						return;
					}

					decimal inc;
					if( _category != null )
					{
						inc = Config.User.GetDefaultMultiEditInc( _category, mec.Name );
					}
					else
					{
						inc = decimal.MinValue;
					}

					if( inc == decimal.MinValue )
					{
						inc = mec.DefaultIncrement;
					}

					if( inc < increment )
						increment = inc;
				}

				btnIncUp.Enabled = true;
				btnIncDown.Enabled = true;
				chkIncColumn.Enabled = true;
				txtIncValue.Enabled = true;

				// With no selected cells the proposal stays at decimal.MaxValue and becomes 1.
				if( increment == decimal.MaxValue )
				{
					increment = 1;
				}

				IFormatProvider numberFormat = _context.Get<IFormatProvider>();
				txtIncValue.Text = increment.ToString( numberFormat );
			}
		}

		internal void UpdateMasterFormFromSelection()
		{
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.tmSelectedRowsChanged_Tick()" ) )
			{
				// Stopping the timer makes this run once per debounce. No rows shows the base
				// form, one row its instance form, and several rows a master form merged from the
				// items whose Data is one of the selected rows.
				tmSelectedRowsChanged.Enabled = false;

				if( _selectedRows.Count == 0 )
				{
					_multiEditGroup.ShowBaseForm();
				}
				else if( _selectedRows.Count == 1 )
				{

					this._isLoaded = true;

					_multiEditGroup.ShowInstanceForm( _selectedRows.Single() );

					_multiEditGroup.FormEnabled = true;

				}
				else
				{
					DictionarySet<IMultiEdit> set = new DictionarySet<IMultiEdit>();
					foreach( DataRow dr in _selectedRows )
					{
						foreach( IMultiEdit me in _multiEditGroup.Items )
						{
							if( me.Data == dr )
							{
								set.Set( me );
							}
						}
					}

					UpdateMasterForm( set );

					_multiEditGroup.FormEnabled = true;
				}

				ClearSuccessRows();
			}
		}

		private void tmSelectedRowsChanged_Tick( object sender, EventArgs e )
		{
			VoMultiEdit voMultiedit = _multiEditGroup as VoMultiEdit;
			// Symbol combo timers are stopped before the master form changes rows, and their
			// callbacks are reassigned after the update.
			foreach( MultiEditColumn multiEditCol in _columns )
			{
				if( multiEditCol.Name.Contains( "Symbol" ) )
				{
					Control control = multiEditCol.Control;
					CmbSymbol2 cmbSymbol = control as CmbSymbol2;
					if( voMultiedit != null && voMultiedit.FrmOrder != null && cmbSymbol != null )
					{
						voMultiedit.FrmOrder.StopCmbSymbolTimerOnMeRowChanged( cmbSymbol );
					}
				}
			}

			UpdateMasterFormFromSelection();
			foreach( MultiEditColumn multiEditCol in _columns )
			{
				if( multiEditCol.Name.Contains( "Symbol" ) )
				{
					Control control = multiEditCol.Control;
					CmbSymbol2 cmbSymbol = control as CmbSymbol2;
					if( voMultiedit != null && voMultiedit.FrmOrder != null && cmbSymbol != null )
					{
						voMultiedit.FrmOrder.ReassignSymbolCallback( cmbSymbol );
					}
				}
			}
		}

		private void ClearSuccessRows()
		{
			using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmMultiEdit.ClearSuccessRows()" ) )
			{
				bool updateErrColumn = false;
				foreach( DataRow row in _dataTable.Rows )
				{
					object o = row["StatusIcon"];
					// Matches completed rows by reference to the cached image; other icons stay.
					if( _taskCompleteImage == o )
					{
						row["StatusIcon"] = null;
						updateErrColumn = true;
					}
				}
				if( updateErrColumn )
				{
					UpdateErrorColumnVisibility();
				}
			}
		}

		private void UpdateErrorColumnVisibility()
		{
			// colErrors is shown, moved to the first display position and frozen when any row has
			// an icon, so it stays in view while scrolling sideways; it is hidden when no row has
			// one.
			bool allEmpty = true;
			foreach( DataRow row in _dataTable.Rows )
			{
				object val = row["StatusIcon"];
				if( val != null && val != DBNull.Value )
				{
					allEmpty = false;
					break;
				}
			}

			if( allEmpty )
			{
				colErrors.Visible = false;
			}
			else
			{
				colErrors.DisplayIndex = 0;
				colErrors.Visible = true;
				colErrors.Frozen = true;
			}
		}

		private int CompareColumnsText( MultiEditColumn a, MultiEditColumn b )
		{
			// Case-insensitive order of display texts for the column menu.
			return string.Compare( a.Text, b.Text, true );
		}

		private void OnControlValueChanged( object sender, EventArgs e )
		{
			// Changes to a control are ignored while the form itself is writing or DisableUpdates
			// is set.
			if( _selfUpdate.Locked || _disableUpdates )
				return;

			OnValueChanged( sender );
		}

		private void OnChkCheckedChanged( object sender, EventArgs e )
		{
			OnValueChanged( sender );
		}

		private void OnValueChanged( object sender )
		{
			// Copies a master control change into the matching column of every item whose row is
			// selected. It skips disabled controls, SubValue columns and a master text equal to
			// the MULTIPLE marker in any case. Each item's custom parser runs on the text first,
			// receiving the master control.
			MultiEditColumn mec = _columns.Find( delegate( MultiEditColumn c ) { return c.Control == sender; } );
			if( mec == null )
				return;

			if( !mec.Control.Enabled )
				return;

			string colValue = mec.ControlText;
			if( colValue.ToUpper() == VoMultiEdit.MULTIPLE_UP )
				return;

			foreach( IMultiEdit me in _multiEditGroup.Items )
			{
				DataRow dr = (DataRow)me.Data;
				if( !_selectedRows.Contains( dr ) )
					continue;

				foreach( MultiEditColumn col in me.Columns )
				{
					if( col.SubValue )
						continue;

					if( col.Name != mec.Name )
						continue;

					if( !col.Control.Enabled )
						continue;

					Action<Control, MultiEditTextParsingArgs> func = me.GetCustomTextParser( col.Control );
					string columnValueStr;
					if( func == null )
					{
						columnValueStr = colValue;
					}
					else
					{
						MultiEditTextParsingArgs args = new MultiEditTextParsingArgs();
						args.Text = colValue;
						func.Invoke( mec.Control, args );
						columnValueStr = args.Text;
					}

					UpdateInstanceControl( columnValueStr, dr, col, me );
				}
			}
		}

		private Form TopLevelForm( Control control )
		{
			Form form = null;
			// Walks all parents and keeps the last Form found, so a control inside a form hosted
			// in another form gives the outer form; it returns null when there is no Form
			// ancestor.
			while( control != null )
			{
				Form f = control as Form;
				if( f != null )
					form = f;

				control = control.Parent;
			}
			return form;
		}

		protected override void Dispose( bool disposing )
		{
			// components owns the timers, the tooltip and the execute context menu created in
			// InitializeComponent.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: wires the grid events, sets the 300 ms debounce interval, turns on
		/// KeyPreview for Ctrl+V, and makes Execute the AcceptButton so Enter runs it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FrmMultiEdit ) );
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dtg = new System.Windows.Forms.DataGridView();
			this.colErrors = new System.Windows.Forms.DataGridViewImageColumn();
			this.btnShowColumns = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.tmSelectedRowsChanged = new System.Windows.Forms.Timer( this.components );
			this.panel1 = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnUndo = new System.Windows.Forms.Button();
			this.btnExecute = new System.Windows.Forms.Button();
			this.btnIncUp = new System.Windows.Forms.Button();
			this.txtIncValue = new System.Windows.Forms.TextBox();
			this.btnIncDown = new System.Windows.Forms.Button();
			this.tmExecuteBackgroundFade = new System.Windows.Forms.Timer( this.components );
			this.btnRemoveLine = new System.Windows.Forms.Button();
			this.chkIncColumn = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip( this.components );
			this.btnPaste = new System.Windows.Forms.Button();
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.btnExecuteDropdown = new System.Windows.Forms.Button();
			this.pnlExecuteBackground = new System.Windows.Forms.Panel();
			this.ctxExecuteDropdown = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.tsiExecuteSuspended = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiExecuteResumed = new System.Windows.Forms.ToolStripMenuItem();
			this.prbProgress = new System.Windows.Forms.ProgressBar();
			this.lorralinProgress = new System.Windows.Forms.Panel();
			this.lblProgressTitle = new System.Windows.Forms.Label();
			this.lnkCancel = new System.Windows.Forms.LinkLabel();
			this.lblResize = new System.Windows.Forms.Label();
			this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
			this.tmResize = new System.Windows.Forms.Timer( this.components );
			this.tmRowFinishChange = new System.Windows.Forms.Timer( this.components );
			((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flp.SuspendLayout();
			this.pnlExecuteBackground.SuspendLayout();
			this.ctxExecuteDropdown.SuspendLayout();
			this.lorralinProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtg
			// 
			this.dtg.AllowUserToDeleteRows = false;
			this.dtg.AllowUserToOrderColumns = true;
			this.dtg.AllowUserToResizeRows = false;
			resources.ApplyResources( this.dtg, "dtg" );
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dtg.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
																						 this.colErrors} );
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightSkyBlue;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.DefaultCellStyle = dataGridViewCellStyle2;
			this.dtg.Name = "dtg";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtg.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dtg.RowHeadersVisible = false;
			this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler( this.dtg_CellFormatting );
			this.dtg.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler( this.dtg_CellPainting );
			this.dtg.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler( this.dtg_CellParsing );
			this.dtg.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler( this.dtg_ColumnDisplayIndexChanged );
			this.dtg.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler( this.dtg_ColumnStateChanged );
			this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.dtg_DataError );
			this.dtg.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler( this.dtg_EditingControlShowing );
			this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler( this.dtg_RowsAdded );
			this.dtg.SelectionChanged += new System.EventHandler( this.dtg_SelectionChanged );
			// 
			// colErrors
			// 
			this.colErrors.DataPropertyName = "StatusIcon";
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle4.NullValue = "null";
			this.colErrors.DefaultCellStyle = dataGridViewCellStyle4;
			resources.ApplyResources( this.colErrors, "colErrors" );
			this.colErrors.Name = "colErrors";
			// 
			// btnShowColumns
			// 
			this.btnShowColumns.Image = LorraLin.Interface.Core.Properties.Resources.print_titles_dropdown_1;
			resources.ApplyResources( this.btnShowColumns, "btnShowColumns" );
			this.btnShowColumns.Name = "btnShowColumns";
			this.btnShowColumns.UseVisualStyleBackColor = true;
			this.btnShowColumns.Click += new System.EventHandler( this.btnShowColumns_Click );
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Image = LorraLin.Interface.Core.Properties.Resources.select_item_icon;
			resources.ApplyResources( this.btnSelectAll, "btnSelectAll" );
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler( this.btnSelectAll_Click );
			// 
			// tmSelectedRowsChanged
			// 
			this.tmSelectedRowsChanged.Interval = 300;
			this.tmSelectedRowsChanged.Tick += new System.EventHandler( this.tmSelectedRowsChanged_Tick );
			// 
			// panel1
			// 
			resources.ApplyResources( this.panel1, "panel1" );
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add( this.label8 );
			this.panel1.Controls.Add( this.label7 );
			this.panel1.Controls.Add( this.pictureBox1 );
			this.panel1.Name = "panel1";
			// 
			// label8
			// 
			resources.ApplyResources( this.label8, "label8" );
			this.label8.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 54 ) ) ) ), ( (int)( ( (byte)( 128 ) ) ) ), ( (int)( ( (byte)( 209 ) ) ) ) );
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources( this.label7, "label7" );
			this.label7.Name = "label7";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = LorraLin.Interface.Core.Properties.Resources.pending_leg;
			resources.ApplyResources( this.pictureBox1, "pictureBox1" );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// btnUndo
			// 
			resources.ApplyResources( this.btnUndo, "btnUndo" );
			this.btnUndo.Image = LorraLin.Interface.Core.Properties.Resources.undo;
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.UseVisualStyleBackColor = true;
			// 
			// btnExecute
			// 
			resources.ApplyResources( this.btnExecute, "btnExecute" );
			this.btnExecute.Image = LorraLin.Interface.Core.Properties.Resources.button_ok;
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.UseVisualStyleBackColor = true;
			this.btnExecute.Click += new System.EventHandler( this.btnExecute_Click );
			// 
			// btnIncUp
			// 
			resources.ApplyResources( this.btnIncUp, "btnIncUp" );
			this.btnIncUp.Image = LorraLin.Interface.Core.Properties.Resources.arrow_up;
			this.btnIncUp.Name = "btnIncUp";
			this.btnIncUp.UseVisualStyleBackColor = true;
			this.btnIncUp.Click += new System.EventHandler( this.btnIncUp_Click );
			// 
			// txtIncValue
			// 
			resources.ApplyResources( this.txtIncValue, "txtIncValue" );
			this.txtIncValue.Name = "txtIncValue";
			// 
			// btnIncDown
			// 
			resources.ApplyResources( this.btnIncDown, "btnIncDown" );
			this.btnIncDown.Image = LorraLin.Interface.Core.Properties.Resources.arrow_down;
			this.btnIncDown.Name = "btnIncDown";
			this.btnIncDown.UseVisualStyleBackColor = true;
			this.btnIncDown.Click += new System.EventHandler( this.btnIncDown_Click );
			// 
			// tmExecuteBackgroundFade
			// 
			this.tmExecuteBackgroundFade.Tick += new System.EventHandler( this.tmExecuteBackgroundFade_Tick );
			// 
			// btnRemoveLine
			// 
			this.btnRemoveLine.Image = LorraLin.Interface.Core.Properties.Resources.reciclebin;
			resources.ApplyResources( this.btnRemoveLine, "btnRemoveLine" );
			this.btnRemoveLine.Name = "btnRemoveLine";
			this.btnRemoveLine.UseVisualStyleBackColor = true;
			this.btnRemoveLine.Click += new System.EventHandler( this.btnRemoveLine_Click );
			// 
			// chkIncColumn
			// 
			resources.ApplyResources( this.chkIncColumn, "chkIncColumn" );
			this.chkIncColumn.Checked = true;
			this.chkIncColumn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncColumn.Image = LorraLin.Interface.Core.Properties.Resources.all_columns;
			this.chkIncColumn.Name = "chkIncColumn";
			this.toolTip.SetToolTip( this.chkIncColumn, resources.GetString( "chkIncColumn.ToolTip" ) );
			this.chkIncColumn.UseVisualStyleBackColor = true;
			this.chkIncColumn.CheckedChanged += new System.EventHandler( this.chkIncOptions_CheckedChanged );
			// 
			// btnPaste
			// 
			this.btnPaste.Image = LorraLin.Interface.Core.Properties.Resources.button_paste;
			resources.ApplyResources( this.btnPaste, "btnPaste" );
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.UseVisualStyleBackColor = true;
			this.btnPaste.Click += new System.EventHandler( this.btnPaste_Click );
			// 
			// flp
			// 
			resources.ApplyResources( this.flp, "flp" );
			this.flp.Controls.Add( this.btnUndo );
			this.flp.Controls.Add( this.btnExecuteDropdown );
			this.flp.Controls.Add( this.pnlExecuteBackground );
			this.flp.Controls.Add( this.btnIncUp );
			this.flp.Controls.Add( this.btnIncDown );
			this.flp.Controls.Add( this.txtIncValue );
			this.flp.Controls.Add( this.chkIncColumn );
			this.flp.Name = "flp";
			// 
			// btnExecuteDropdown
			// 
			resources.ApplyResources( this.btnExecuteDropdown, "btnExecuteDropdown" );
			this.btnExecuteDropdown.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
			this.btnExecuteDropdown.Name = "btnExecuteDropdown";
			this.btnExecuteDropdown.UseVisualStyleBackColor = true;
			this.btnExecuteDropdown.Click += new System.EventHandler( this.btnExecuteDropdown_Click );
			// 
			// pnlExecuteBackground
			// 
			resources.ApplyResources( this.pnlExecuteBackground, "pnlExecuteBackground" );
			this.pnlExecuteBackground.BackColor = System.Drawing.Color.DodgerBlue;
			this.pnlExecuteBackground.Controls.Add( this.btnExecute );
			this.pnlExecuteBackground.Name = "pnlExecuteBackground";
			// 
			// ctxExecuteDropdown
			// 
			this.ctxExecuteDropdown.ImageScalingSize = new System.Drawing.Size( 24, 24 );
			this.ctxExecuteDropdown.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
																								 this.tsiExecuteSuspended,
																								 this.tsiExecuteResumed} );
			this.ctxExecuteDropdown.Name = "ctxExecuteDropdown";
			resources.ApplyResources( this.ctxExecuteDropdown, "ctxExecuteDropdown" );
			// 
			// tsiExecuteSuspended
			// 
			this.tsiExecuteSuspended.Image = LorraLin.Interface.Core.Properties.Resources.pause_button;
			this.tsiExecuteSuspended.Name = "tsiExecuteSuspended";
			resources.ApplyResources( this.tsiExecuteSuspended, "tsiExecuteSuspended" );
			this.tsiExecuteSuspended.Click += new System.EventHandler( this.tsiExecuteSuspended_Click );
			// 
			// tsiExecuteResumed
			// 
			this.tsiExecuteResumed.Image = LorraLin.Interface.Core.Properties.Resources.play_button;
			this.tsiExecuteResumed.Name = "tsiExecuteResumed";
			resources.ApplyResources( this.tsiExecuteResumed, "tsiExecuteResumed" );
			this.tsiExecuteResumed.Click += new System.EventHandler( this.tsiExecuteResumed_Click );
			// 
			// prbProgress
			// 
			resources.ApplyResources( this.prbProgress, "prbProgress" );
			this.prbProgress.Name = "prbProgress";
			// 
			// lorralinProgress
			// 
			resources.ApplyResources( this.lorralinProgress, "lorralinProgress" );
			this.lorralinProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lorralinProgress.Controls.Add( this.lblProgressTitle );
			this.lorralinProgress.Controls.Add( this.prbProgress );
			this.lorralinProgress.Controls.Add( this.lnkCancel );
			this.lorralinProgress.Name = "lorralinProgress";
			// 
			// lblProgressTitle
			// 
			resources.ApplyResources( this.lblProgressTitle, "lblProgressTitle" );
			this.lblProgressTitle.Name = "lblProgressTitle";
			// 
			// lnkCancel
			// 
			resources.ApplyResources( this.lnkCancel, "lnkCancel" );
			this.lnkCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lnkCancel.LinkColor = System.Drawing.Color.Gray;
			this.lnkCancel.Name = "lnkCancel";
			this.lnkCancel.TabStop = true;
			this.lnkCancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.lnkCancel_LinkClicked );
			// 
			// lblResize
			// 
			resources.ApplyResources( this.lblResize, "lblResize" );
			this.lblResize.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblResize.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.lblResize.Name = "lblResize";
			this.lblResize.MouseDown += new System.Windows.Forms.MouseEventHandler( this.lblResize_MouseDown );
			this.lblResize.MouseUp += new System.Windows.Forms.MouseEventHandler( this.lblResize_MouseUp );
			// 
			// dataGridViewImageColumn1
			// 
			this.dataGridViewImageColumn1.DataPropertyName = "ErrorIcon";
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.NullValue = "null";
			this.dataGridViewImageColumn1.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources( this.dataGridViewImageColumn1, "dataGridViewImageColumn1" );
			this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
			// 
			// tmResize
			// 
			this.tmResize.Tick += new System.EventHandler( this.tmResize_Tick );
			// 
			// FrmMultiEdit
			// 
			this.AcceptButton = this.btnExecute;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add( this.lorralinProgress );
			this.Controls.Add( this.flp );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.btnSelectAll );
			this.Controls.Add( this.lblResize );
			this.Controls.Add( this.btnPaste );
			this.Controls.Add( this.btnRemoveLine );
			this.Controls.Add( this.btnShowColumns );
			this.Controls.Add( this.dtg );
			this.KeyPreview = true;
			this.Name = "FrmMultiEdit";
			this.VisibleChanged += new System.EventHandler( this.FrmMultiEdit_VisibleChanged );
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.FrmMultiEdit_KeyDown );
			((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
			this.panel1.ResumeLayout( false );
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flp.ResumeLayout( false );
			this.flp.PerformLayout();
			this.pnlExecuteBackground.ResumeLayout( false );
			this.ctxExecuteDropdown.ResumeLayout( false );
			this.lorralinProgress.ResumeLayout( false );
			this.lorralinProgress.PerformLayout();
			this.ResumeLayout( false );

		}

		protected System.Windows.Forms.DataGridView dtg;
		private System.Windows.Forms.Button btnShowColumns;
		private System.Windows.Forms.Button btnSelectAll;
		/// <summary>
		/// Debounce timer between selection changes and master-form updates.
		/// </summary>
		private System.Windows.Forms.Timer tmSelectedRowsChanged;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnUndo;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnIncUp;
		private System.Windows.Forms.TextBox txtIncValue;
		private System.Windows.Forms.Button btnIncDown;
		private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
		private System.Windows.Forms.Timer tmExecuteBackgroundFade;
		/// <summary>
		/// Image column bound to StatusIcon; it is visible only when some row has a status.
		/// </summary>
		private System.Windows.Forms.DataGridViewImageColumn colErrors;
		private System.Windows.Forms.Button btnRemoveLine;
		private System.Windows.Forms.CheckBox chkIncColumn;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btnPaste;
		private System.Windows.Forms.FlowLayoutPanel flp;
		private System.Windows.Forms.Panel pnlExecuteBackground;
		private System.Windows.Forms.Button btnExecuteDropdown;
		private System.Windows.Forms.ContextMenuStrip ctxExecuteDropdown;
		private System.Windows.Forms.ToolStripMenuItem tsiExecuteSuspended;
		private System.Windows.Forms.ToolStripMenuItem tsiExecuteResumed;
		private System.Windows.Forms.ProgressBar prbProgress;
		/// <summary>
		/// Progress panel shown during paste, holding the title, the bar and the Cancel link.
		/// </summary>
		private System.Windows.Forms.Panel lorralinProgress;
		private System.Windows.Forms.Label lblProgressTitle;
		private System.Windows.Forms.LinkLabel lnkCancel;
		private System.Windows.Forms.Label lblResize;
		private System.Windows.Forms.Timer tmResize;
		private System.Windows.Forms.Timer tmRowFinishChange;
	}
}
