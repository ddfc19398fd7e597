using System;

namespace LorraLin.Fix
{
	/// <summary>
	/// Exception thrown when a field has an invalid format.
	/// </summary>
	public class FixFieldFormatException : ApplicationException
	{
		/// <summary>
		/// Only a message is taken, with no inner exception.
		/// </summary>
		public FixFieldFormatException(string message) : base(message)
		{
		}
	}
}
