/*
 * Exception that keeps a security symbol and an error source in public fields; the three-argument
 * constructor also passes a description on as the exception message.
 */
using System;
namespace IxnoZa.Exceptions
{
	public class UnknownSecurityException: ApplicationException
	{
		public string unknownSecuritySymbol;
		public string errorSource;

		/// <summary>
		/// Without a description, Message falls back to the base class's default text.
		/// </summary>
		public UnknownSecurityException(string unknownSecuritySymbol, string errorSource) 
		{
			this.unknownSecuritySymbol = unknownSecuritySymbol;			
			this.errorSource = errorSource;
		}

		public UnknownSecurityException(string unknownSecuritySymbol, string errorSource, string descriptionMessage) :base(descriptionMessage)
		{
			this.unknownSecuritySymbol = unknownSecuritySymbol;			
			this.errorSource = errorSource;
		}
	} // class UnknownSecurityException
}
