/*
 * Tests the Base32 text encoding of numbers and byte arrays, the CPF and CNPJ check-digit
 * validators and their generators, and Print's text for exceptions and chains of inner exceptions.
 */
using System;
using LorraLin.Common;
using LorraLin.Common.Utils;
using Xunit;

namespace LorraLin.Tests.LorraLinCommon
{
	// One collection: loading assemblies from parallel test classes intermittently fails under
	// Mono 6.8 ("Method has zero rva").
	[Collection("LorraLin.Common")]
	public class UtilsTests
	{
		[Fact]
		public void Base32DropsLeadingZerosAndSkipsAmbiguousLetters()
		{
			// 1024 is 32 squared, so it becomes "100". The untrimmed form pads a 32-bit value to
			// seven digits. Digit 18 is 'J': after the ten digits come eight letters, A to H, so
			// 'I' is skipped. 32 is out of range and gives '?'.
			Assert.Equal("0", Base32.ToBase32(0));
			Assert.Equal("100", Base32.ToBase32(1024));
			Assert.Equal("0000001", Base32.ToBase32NoTrim(1u));
			Assert.Equal('J', Base32.ToBase32Digit(18));
			Assert.Equal('Z', Base32.ToBase32Digit(31));
			Assert.Equal('?', Base32.ToBase32Digit(32));
		}

		[Fact]
		public void Base32OfBytesPacksGroupsOfFourAtFixedWidth()
		{
			// Bytes are read little-endian: {0, 1} is 256, which is 8·32, so "80". Every four
			// bytes become seven digits. The most significant group is trimmed and written first,
			// so {1,0,0,0,1} gives "1" then "0000001".
			Assert.Equal("80", Base32.ToBase32(new byte[] { 0, 1 }));
			Assert.Equal("1" + "0000001", Base32.ToBase32(new byte[] { 1, 0, 0, 0, 1 }));
			Assert.Equal("", Base32.ToBase32(new byte[] { 0, 0 }));
		}

		/// <summary>
		/// Punctuation is ignored. A wrong last check digit fails, and so do nine digits without
		/// the check digits.
		/// </summary>
		[Theory]
		[InlineData("529.982.247-25", true)]
		[InlineData("52998224725", true)]
		[InlineData("529.982.247-24", false)]
		[InlineData("529.982.247", false)]
		public void CpfNeedsElevenDigitsWithBothCheckDigits(string cpf, bool valid)
		{
			Assert.Equal(valid, TaxpayerValidator.ValidateCPF(cpf));
		}

		[Theory]
		[InlineData("11.222.333/0001-81", true)]
		[InlineData("11.222.333/0001-80", false)]
		public void CnpjNeedsBothCheckDigits(string cnpj, bool valid)
		{
			Assert.Equal(valid, TaxpayerValidator.ValidateCNPJ(cnpj));
		}

		[Fact]
		public void GeneratedTaxpayerNumbersValidate()
		{
			Assert.True(TaxpayerValidator.ValidateCPF(TaxpayerValidator.GenerateValidCPF()));
			Assert.True(TaxpayerValidator.ValidateCNPJ(TaxpayerValidator.GenerateValidCNPJ()));
		}

		[Fact]
		public void PrintExceptionListsMessagesOuterFirstThenNumberedInnerOnes()
		{
			var ex = new InvalidOperationException("outer", new ArgumentException("inner"));

			string text = Print.PrintException(ex);

			Assert.StartsWith("outer (System.InvalidOperationException). Inner ex [#1]: inner (System.ArgumentException). Outer ex:", text);
			Assert.Equal("<null Exception>", Print.PrintException(null));
		}

		[Fact]
		public void PrintExceptionsMessagePutsInnerMessagesBeforeOuterOnes()
		{
			var first = new Exception("first", new Exception("cause"));
			var second = new Exception("second");

			// Each exception's inner messages come before its own, then the next argument follows,
			// joined by ", ".
			Assert.Equal("cause, first, second", Print.PrintExceptionsMessage(first, second));
		}
	}
}
