/*
 * Checks that text which breaks the EF format is refused with InvalidEFMsgException. The cases are
 * a wrong header, a field with no '=', a message read as another type, a value cut short or not a
 * number, and an unknown field. The unknown-field rule depends on two process-wide switches,
 * EFText.Flexible and the static EFMsg.UnknownField hook.
 */
using EFMsgs;
using IxnoZa.Exceptions;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// In xUnit, classes in one collection do not run in parallel with each other. These tests
	/// change static state such as EFMsg.UnknownField, which other EFMsgs tests also read.
	/// </summary>
	[Collection("EFMsgs.Version")]
	public class MalformedMessagesTests
	{
		private const string Sep = "\x01";

		[Fact]
		public void TextThatIsNotEF1IsRefused()
		{
			// The first two texts carry a FIX.4.4 header instead of FIX.EF1. The third has the
			// right header but ends in a field with no '='.
			Assert.Throws<InvalidEFMsgException>(() => new EFMsg("8=FIX.4.4" + Sep + "35=EF01" + Sep + "554=x"));
			string text = "8=FIX.4.4" + Sep + "35=EF01";
			Assert.Throws<InvalidEFMsgException>(() => EFMsg.Parse(ref text));
			Assert.Throws<InvalidEFMsgException>(() => new EFMsg("8=FIX.EF1" + Sep + "35=EF01" + Sep + "554"));
		}

		[Fact]
		public void MessageOfAnotherTypeIsNotDowncast()
		{
			// Generic EFMsg reading accepts any type. The typed constructors must check the
			// message type themselves and refuse an EF02 response.
			var response = new EFMsg(new EFSystemLogonResponseMsg().ToString());
			Assert.Throws<InvalidEFMsgException>(() => new EFSystemLogonRequestMsg(response));
			Assert.Throws<InvalidEFMsgException>(() => new EFVirtualOrderMsg(response));
		}

		[Fact]
		public void MissingOrUnreadableValuesAreRefused()
		{
			// An offer group cut short after its side and position.
			Assert.Throws<InvalidEFMsgException>(() => new EFTopOffersUpdateMsg(new EFMsg("8=FIX.EF1" + Sep + "35=EF07" + Sep + "55=PETR4" + Sep + "269=1" + Sep + "290=1")));
			// A module that is not a number.
			Assert.Throws<InvalidEFMsgException>(() => new EFSystemLogonResponseMsg(new EFMsg("8=FIX.EF1" + Sep + "35=EF02" + Sep + "5023=robo")));
		}

		[Fact]
		public void UnknownFieldsAreRefusedUnlessTheFormatIsFlexible()
		{
			var text = new EFMsg(new EFSystemLogonRequestMsg { SenderPassword = "senha" }.ToString() + Sep + "novoCampo=1");
			using (EFText.Flexible(false))
				Assert.Throws<InvalidEFMsgException>(() => new EFSystemLogonRequestMsg(text));
			using (EFText.Flexible())
			{
				Assert.Equal("senha", new EFSystemLogonRequestMsg(text).SenderPassword);
				// With the hook returning false, an unknown field is an error again even in
				// flexible mode. The finally block resets the static hook so it does not leak into
				// other tests.
				EFMsg.UnknownField = (msg, index) => false;
				try
				{
					Assert.Throws<InvalidEFMsgException>(() => new EFSystemLogonRequestMsg(text));
				}
				finally
				{
					EFMsg.UnknownField = null;
				}
			}
		}
	}
}
