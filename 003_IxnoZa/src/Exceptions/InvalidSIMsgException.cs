using System;

namespace IxnoZa.Exceptions {
	/// <summary>
	/// Exception indicating an invalid SI message received.
	/// </summary>
	public class InvalidSIMsgException : ApplicationException {

		/// <summary>
		/// Raw text of the rejected SI message; stays empty unless the two-string constructor is
		/// used.
		/// </summary>
		public string invalidMessage = "";

		public InvalidSIMsgException() { }

		public InvalidSIMsgException(string m) : base(m) { }

		public InvalidSIMsgException(string m, string msg) : base(m) { invalidMessage = msg; }
	}
}
