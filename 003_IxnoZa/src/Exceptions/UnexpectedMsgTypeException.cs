/*
 * Exception that records an expected and an obtained type name, set once in its only constructor
 * and exposed through read-only properties alongside the message.
 */
using System;

namespace IxnoZa.Exceptions {
	public class UnexpectedMsgTypeException : ApplicationException {

		private string expectedType;
		private string obtainedType;

		public UnexpectedMsgTypeException(string m, string expectedType, string obtainedType) : base(m) {
			this.expectedType = expectedType;
			this.obtainedType = obtainedType;
		}

		public string ExpectedType {
			get { return expectedType; }
		}
		public string ObtainedType {
			get { return obtainedType; }
		}
	}
}
