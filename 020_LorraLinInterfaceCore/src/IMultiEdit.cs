/*
 * Declares what an order ticket or the grid must offer to take part in multi-edit: it registers
 * its controls as named columns, then tunes, groups and validates them by those names, and takes
 * notices from its IMultiEditGroup. Every AddColumnControl overload takes a control, a column name
 * and a shown text, and returns the MultiEditColumn it makes. The shorter overloads leave out
 * MultiEditOptions or the IFormatProvider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One order ticket (or the grid itself) taking part in editing several robot orders at once:
	/// its fields become columns of the multi-edit grid.
	/// </summary>
	public interface IMultiEdit
	{
		event EventHandler<MultiEditEventArgs> ColumnUpdated;

		object Data { get; }
		List<MultiEditColumn> Columns { get; }
		IMultiEditGroup MultiEditGroup { get; }
		/// <summary>
		/// DisableUpdates is the only property with a setter; the others only report the
		/// implementer's state.
		/// </summary>
		bool DisableUpdates { get; set; }
		bool IsMasterMultiEdit { get; }
		bool IsExecuting { get; }
		bool IsLoaded { get; }

		MultiEditColumn AddColumnControl(TextBox txt, string name, string text);
		MultiEditColumn AddColumnControl(TextBox txt, string name, string text, MultiEditOptions options);
		MultiEditColumn AddColumnControl(TextBox txt, string name, string text, MultiEditOptions options, IFormatProvider format);
		MultiEditColumn AddColumnControl(ComboBox cmb, string name, string text);
		MultiEditColumn AddColumnControl(ComboBox cmb, string name, string text, MultiEditOptions options);
		/// <summary>
		/// UcCmbSymbol and Label have no overload without MultiEditOptions, so options must always
		/// be given for them.
		/// </summary>
		MultiEditColumn AddColumnControl(UcCmbSymbol cmb, string name, string text, MultiEditOptions options);
		MultiEditColumn AddColumnControl(NumericUpDown nud, string name, string text);
		MultiEditColumn AddColumnControl(NumericUpDown nud, string name, string text, MultiEditOptions options);
		MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text);
		MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, IFormatProvider format);
		MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, MultiEditOptions options);
		MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, MultiEditOptions options, IFormatProvider format);
		MultiEditColumn AddColumnControl(CheckBox chk, string name, string text);
		MultiEditColumn AddColumnControl(CheckBox chk, string name, string text, MultiEditOptions options);
		MultiEditColumn AddColumnControl(Label lbl, string name, string text, MultiEditOptions options);

		/// <summary>
		/// AddValidation, SetColumnDefaultIncrement, SetColumnEditable, SetColumnEnabled and
		/// SetSubValue take the same name string that was given to AddColumnControl.
		/// </summary>
		void AddValidation(string name, Action<object, MultiEditValidationArgs> validation);
		/// <summary>
		/// These getters return delegates that receive the control and an args object; this
		/// interface only reads them and has no member that registers one.
		/// </summary>
		Action<Control, MultiEditTextParsingArgs> GetCustomTextParser(Control control);
		Action<Control, MultiEditTextAssignArgs> GetCustomTextAssigner(Control control);
		void SetColumnDefaultIncrement(string name, decimal increment);
		void SetColumnEditable(string name, bool editable);
		void SetColumnEnabled(string name, bool enabled);
		/// <summary>
		/// SetGroup gathers several control names under one int id, the same kind of id that
		/// NotifyGroupdIdLoaded takes.
		/// </summary>
		void SetGroup(int groupId, params string[] controlNames);
		void SetSubValue(string name, string value);
		void NotifyGroupdIdLoaded(int groupId);
		void NotifyMultiEditRowInserted(IMultiEditGroup multiEdit);
		void Reset();
	}
}
