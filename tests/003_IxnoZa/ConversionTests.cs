/*
 * Checks that Conversion.IntToExtensiveFormat writes integers as Portuguese words, joining
 * hundreds, tens and thousands with "e".
 */
using IxnoZa.Util;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class ConversionTests
	{
		[Fact]
		public void NumbersAreWrittenOutInPortugueseWords()
		{
			Assert.Equal("cento e vinte e três", Conversion.IntToExtensiveFormat(123));
			Assert.Equal("dois mil e cem", Conversion.IntToExtensiveFormat(2100));
		}
	}
}
