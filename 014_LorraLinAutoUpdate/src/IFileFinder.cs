using System.Collections.Generic;
using System.IO;

namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// Lists the files that match its rule.
	/// </summary>
	public interface IFileFinder
	{
		IEnumerable<FileInfo> Find();
	}
}
