using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A multi-edit column changed (IMultiEdit.ColumnUpdated).
	/// </summary>
	public class MultiEditEventArgs : EventArgs
	{
		public MultiEditEventArgs(MultiEditColumn column)
		{
			Column = column;
		}

		public MultiEditColumn Column { get; private set; }
	}

	/// <summary>
	/// A multi-edit column's value is being validated (MultiEditColumn.Validation); the handler
	/// reads the ticket control itself.
	/// </summary>
	public class MultiEditValidationArgs : EventArgs
	{
	}

	/// <summary>
	/// A custom parser turns the text of a ticket control into the text of its grid cell.
	/// </summary>
	public class MultiEditTextParsingArgs : EventArgs
	{
		public string Text { get; set; }
	}

	/// <summary>
	/// A custom assigner puts the text of a grid cell into its ticket control.
	/// </summary>
	public class MultiEditTextAssignArgs : EventArgs
	{
		public MultiEditTextAssignArgs(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}
}
