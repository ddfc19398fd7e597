/*
 * Computes FIX-style checksums as the sum of all byte or character values, kept to its low eight
 * bits.
 */
namespace LorraLin.Fix.Text
{
	using System.Collections.Generic;


	internal static class Utils
	{
		public static byte CalcChecksum(string str)
		{
			return CalcChecksum(str, 0, str.Length);
		}

		public static byte CalcChecksum(string str, int start, int length)
		{
			int sum = 0;
			int end = start + length;
			for (int i = start; i < end; i++)
			{
				// This adds each char's UTF-16 code, so it matches the byte sum only for
				// single-byte characters.
				sum += str[i];
			}

			// Masking with 0xFF takes the sum modulo 256; for example, values 200 and 100 sum to
			// 300, which gives 44.
			return (byte)(sum & 0x000000FF);
		}

		public static byte CalcChecksum(byte[] bytes, int start, int length)
		{
			int sum = 0;
			int end = start + length;
			for (int i = start; i < end; i++)
			{
				sum += bytes[i];
			}

			return (byte)(sum & 0x000000FF);
		}

		public static byte CalcChecksum(IList<byte> bytes)
		{
			int sum = 0;
			int end = bytes.Count;
			for (int i = 0; i < end; i++)
			{
				sum += bytes[i];
			}

			return (byte)(sum & 0x000000FF);
		}

		public static byte CalcChecksum(params IList<byte>[] bytesArray)
		{
			int sum = 0;
			for (int i = 0; i < bytesArray.Length; i++)
			{
				// Adding the per-list checksums and masking again gives the same result as summing
				// every byte at once, because modulo 256 carries through addition.
				sum += Utils.CalcChecksum(bytesArray[i]);
			}

			return (byte)(sum & 0x000000FF);
		}
	}
}
