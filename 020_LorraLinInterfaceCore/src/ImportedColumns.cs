using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A column selection of the import window, saved among the recent ones or as a pattern: the
	/// order type, the DataPropertyNames of the visible columns, and the name shown for it. Two
	/// selections with the same name are the same one.
	/// </summary>
	public class ImportedColumns
	{
		public FrmImport.OrderType CurrentOrderType;
		public string Name;
		public readonly List<string> Columns = new List<string>();

		public override bool Equals(object obj)
		{
			return obj is ImportedColumns other && other.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
