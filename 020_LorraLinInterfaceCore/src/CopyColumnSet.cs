/*
 * Holds a named list of grid column names that are copied together. A null Name makes the menu
 * generate a label. The copy constructor and Clone each create a new ColumnNames list, so editing
 * the copy leaves the original unchanged.
 */
using System.Collections.Generic;
using LorraLin.Common;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Represents a grouping of columns used for copying to the clipboard
    /// </summary>
    public class CopyColumnSet
	{
		public CopyColumnSet()
		{
            Name = null;
			ColumnNames = new List<string>();
		}
		public CopyColumnSet(CopyColumnSet other)
		{
			Name = other.Name;
			ColumnNames = new List<string>(other.ColumnNames);
		}
		public string Name;
		public List<string> ColumnNames;

		internal CopyColumnSet Clone()
		{
			CopyColumnSet c = new CopyColumnSet();
			c.Name = Name;
			c.ColumnNames = new List<string>(ColumnNames);
			return c;
		}

		public override string ToString()
		{
			return "Name: " + Name + " Columns: " + LorraLin.Common.Print.PrintEnumerable(ColumnNames, ", ");
		}
	}
}
