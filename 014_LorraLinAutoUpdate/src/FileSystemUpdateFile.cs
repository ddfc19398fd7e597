/*
 * Copies an update file from a file-system path, overwriting any file already at the destination.
 */
using System.IO;

namespace LorraLin.AutoUpdate
{
	public class FileSystemUpdateFile : BasicUpdateFile
	{
		public FileSystemUpdateFile(string name, string fullname)
			: base(name, fullname)
		{ }

		public override void CopyTo(string destinationFullFilename)
		{
			File.Copy(_fullName, destinationFullFilename, true);
		}
	}
}
