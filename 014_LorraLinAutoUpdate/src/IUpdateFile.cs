namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// An update (installer) file found in the update path, that can be copied to a local file.
	/// </summary>
	public interface IUpdateFile
	{
		string Name { get; }
		string FullName { get; }
		void CopyTo(string destinationFullFilename);
	}
}
