using System.Collections.Generic;
using System.Data;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One group of the report: the row that sums the group and the rows it was made from.
	/// </summary>
	internal class GroupByData
	{
		public DataRow GroupedRow;
		public readonly List<DataRow> SourceRows = new List<DataRow>();
	}
}
