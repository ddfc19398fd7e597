/*
 * Downloads an update file from the address held in FullName to the given destination path using
 * WebClient.
 */
using System.Net;

namespace LorraLin.AutoUpdate
{
	public class WebUpdateFile : BasicUpdateFile
	{
		public WebUpdateFile(string name, string fullname)
			: base(name, fullname)
		{ }

		public override void CopyTo(string destinationFullFilename)
		{
			WebClient client = new WebClient();
			client.DownloadFile(_fullName, destinationFullFilename);
		}
	}
}
