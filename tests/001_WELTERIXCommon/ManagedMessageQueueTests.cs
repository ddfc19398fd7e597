/*
 * Checks that the formatter ManagedMessageQueue gives for the Xml format writes a text body into a
 * message and reads the same text back.
 */
using System.Messaging;
using WELTERIX.Common.Messaging;
using Xunit;

namespace LorraLin.Tests.WELTERIXCommon
{
	public class ManagedMessageQueueTests
	{
		[Fact]
		public void AnXmlQueueReadsBackTheTextBodyItWrote()
		{
			var message = new Message();
			ManagedMessageQueue.GetFormatter(MessageFormat.Xml).Write(message, "Ordem 77");
			Assert.Equal("Ordem 77", ManagedMessageQueue.GetFormatter(MessageFormat.Xml).Read(message));
		}
	}
}
