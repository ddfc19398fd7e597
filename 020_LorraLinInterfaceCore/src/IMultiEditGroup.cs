/*
 * Declares a group of IMultiEdit items tied to DataRows. Items are created from a row, looked up
 * by row or removed by row. The group can show a base form, a master form for several items, or an
 * instance form for one row. BeforeInsertItems and AfterInsertItems hooks sit beside settable
 * LockUpdates and FormEnabled flags.
 */
using IxnoZa.Structures;
using System.Collections.Generic;
using System.Data;

namespace LorraLin.Interface.Core
{
	public interface IMultiEditGroup
	{
		IEnumerable<IMultiEdit> Items { get; }

		bool RemoveItem(DataRow row);

		bool LockUpdates { get; set; }
		bool FormEnabled { get; set; }
		string GroupName { get; }

		bool Execute();
		void ShowBaseForm();
		void ShowMasterForm(ICollection<IMultiEdit> items);
		void ShowInstanceForm(DataRow row);
		void ShowInstanceFormOnExecute(DataRow row);

		void SetMasterControlEnabled(string name, string text, bool enabled);
		void ClearValidation(string name);

		void BeforeInsertItems();
		void AfterInsertItems();

		void ReleaseResources();

		IMultiEdit CreateNewItem(DataRow dr, int index);
		/// <summary>
		/// Besides the row and index of the first overload, takes a VirtualOrder and a loaded flag.
		/// </summary>
		IMultiEdit CreateNewItem(DataRow dr, VirtualOrder vo, bool loaded, int index);

		IMultiEdit GetItem(DataRow dr);

		/// <summary>
		/// valueIfNotFound gives the result for a column name the group does not know.
		/// </summary>
		bool GetColumnEditable(string name, bool valueIfNotFound);
    }

}
