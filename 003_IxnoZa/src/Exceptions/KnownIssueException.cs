using System;
namespace IxnoZa.Exceptions
{
	/// <summary>
	/// This exception indicates known issue of server which may cause system to be not usable.
	/// </summary>
	public class KnownIssueException: ApplicationException
	{
		/// <summary>
		/// Both constructors add no fields, so only the message text carries detail.
		/// </summary>
		public KnownIssueException() {}
		public KnownIssueException(string m):base(m) {}
	}
}
