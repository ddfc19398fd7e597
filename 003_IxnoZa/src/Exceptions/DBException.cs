/*
 * Exception that carries only an optional message and derives from ApplicationException.
 */
using System;
namespace IxnoZa.Exceptions
{
	public class DBException: ApplicationException
	{
		public DBException()
		{
		}
		public DBException(string m):base(m)
		{
		}
	}
}
