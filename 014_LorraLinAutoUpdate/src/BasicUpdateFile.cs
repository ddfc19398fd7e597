/*
 * Abstract base for an update file: holds a display name and a full source location, shows the
 * name in ToString, and leaves copying to subclasses through CopyTo.
 */
namespace LorraLin.AutoUpdate
{
	public abstract class BasicUpdateFile : IUpdateFile
	{
		protected string _name;
		protected string _fullName;

		public BasicUpdateFile(string name, string fullname)
		{
			_name = name;
			_fullName = fullname;
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string FullName
		{
			get { return _fullName; }
			set { _fullName = value; }
		}

		public override string ToString()
		{
			return _name;
		}

		public abstract void CopyTo(string destinationFullFilename);
	}
}
