/*
 * Exception that can carry, beside its message, the offending text in a public field and, in its
 * last constructor, an inner exception.
 */
using System;

namespace IxnoZa.Exceptions {

	/// <summary>
	/// This exception indicates an invalid connection message.
	/// </summary>
	public class InvalidEFMsgException : ApplicationException {

		/// <summary>
		/// Starts as an empty string, and only the two constructors that take msg replace it, so
		/// the others leave it empty.
		/// </summary>
		public string invalidMessage = "";

		public InvalidEFMsgException() { }

		public InvalidEFMsgException(string m) : base(m) { }

		public InvalidEFMsgException(string m, string msg) : base(m) { invalidMessage = msg; }

		public InvalidEFMsgException(string m, string msg, Exception innerException) : base(m, innerException) { invalidMessage = msg; }
	}
}
