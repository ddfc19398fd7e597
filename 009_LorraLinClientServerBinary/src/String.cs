/*
 * Reads and writes string and byte-array fields in a growing byte buffer, moving a ref position
 * past each field it handles. Strings are ASCII bytes ended by a zero byte. The trim-last form
 * first writes, as a VarInt, how many leading characters match the previous value, and then writes
 * only the rest. Byte arrays carry a VarInt length prefix, and the size methods return what the
 * matching writers produce.
 */
using System;
using System.Text;
using LorraLin.Common.Utils;


namespace LorraLin.ClientServer.Binary {

	/// <summary>
	/// Class for encoding and decoding ascii strings from binary protocol data.
	/// </summary>
	public static class String {
		
		/// <summary>
		/// Null is written as an empty string, which is a lone zero byte. Encoding.ASCII gives one
		/// byte per char and turns non-ASCII chars into '?', so length plus one is exactly the room
		/// needed.
		/// </summary>
		public static void SetAsciiStringNullTerm(string value, ref byte[] bytes, ref int pos, int resizeIncrement = 0) {
			if(value == null)
				value = "";
			BinarySerializer.CheckArraySizeAndResize(ref bytes, pos, value.Length + 1 + resizeIncrement);
			Encoding.ASCII.GetBytes(value, 0, value.Length, bytes, pos);
			pos += value.Length;
			bytes[pos++] = 0;
		}
		
		/// <summary>
		/// Get an ascii string from bytes
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="pos"></param>
		/// <returns></returns>
		public static string GetAsciiStringNullTerm(byte[] bytes, ref int pos) {
			// On success pos lands just past the zero byte, ready for the next field.
			for(int j = pos; j < bytes.Length; j++)
				if(bytes[j] == 0) {
					string o = Encoding.ASCII.GetString(bytes, pos, j - pos);
					pos = j + 1;
					return o;
				}
			throw new ArgumentException(
				"Could not find null separator on String.GetAsciiStringNullTerm() for '{0}'",
				Encoding.ASCII.GetString(bytes, pos, bytes.Length - pos)
			);
		}
		
		public static uint GetAsciiStringNullTermSize(string desc) {
			if(desc == null)
				return 1;
			return (uint) desc.Length + 1;
		}
		
		/// <summary>
		/// Example: lastValue "ABCD" and value "ABXY" share 2 chars. This writes the VarInt 2 as
		/// one byte, then "XY" and a zero, 4 bytes in all, which is what the size method below
		/// computes.
		/// </summary>
		public static void SetAsciiStringNullTermTrimLast(string value, string lastValue, ref byte[] bytes, ref int pos, int resizeIncrement = 0) {
			if(value == null)
				value = "";
			if(lastValue == null)
				lastValue = "";
			int i;
			int ln = Math.Min(value.Length, lastValue.Length);
			for(i = 0; i < ln; i++)
				if(value[i] != lastValue[i])
					break;
			VarInt.SetUint(i, ref bytes, ref pos, resizeIncrement);
			SetAsciiStringNullTerm(value.Substring(i, value.Length - i), ref bytes, ref pos, resizeIncrement);
		}
		
		public static uint GetAsciiStringNullTermTrimLastSize(string value, string lastValue) {
			if(value == null)
				value = "";
			if(lastValue == null)
				lastValue = "";
			int i;
			int ln = Math.Min(value.Length, lastValue.Length);
			for(i = 0; i < ln; i++)
				if(value[i] != lastValue[i])
					break;
			return VarInt.GetUIntSize((uint) i) + (uint) (value.Length - i + 1);
		}
		
		public static string GetAsciiStringNullTermTrimLast(string lastValue, string fieldName, byte[] bytes, ref int pos) {
			int lastLength = lastValue != null ? lastValue.Length : 0;
			uint length = VarInt.GetUint(bytes, ref pos);
			string newString = GetAsciiStringNullTerm(bytes, ref pos);
			// A shared count longer than the previous value can't be rebuilt. A count of zero
			// needs no previous value, so a null lastValue is fine then.
			if(length > lastLength)
				throw new ArgumentException(string.Format("Can't reuse {0} chars in '{1}', and append '{2}' on field '{3}'.", length, lastValue, newString, fieldName));
			if(length != 0)
				return lastValue.Substring(0, (int) length) + newString;
			else
				return newString;
		}
		
		/// <summary>
		/// Get a varying size byte[] from bytes.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="pos"></param>
		/// <returns></returns>
		public static byte[] GetBytes(byte[] bytes, ref int pos) {
			uint size = VarInt.GetUint(bytes, ref pos);
			// Lengths over 16 MiB are refused before allocating. A length that runs past the end
			// of the input makes Array.Copy throw.
			if(size > 1024 * 1024 * 16)
				throw new ApplicationException($"Invalid byte[] size in binary message '{size}'");
				
			byte[] output = new byte[size];
			
			Array.Copy(bytes, pos, output, 0, size);
			
			pos += (int) size;
			return output;
		}
		
		/// <summary>
		/// Set a varying size byte[] to bytes.
		/// </summary>
		/// <param name="inputButes"></param>
		/// <param name="targetBytes"></param>
		/// <param name="pos"></param>
		/// <param name="resizeIncrement"></param>
		public static void SetBytes(byte[] inputButes, ref byte[] targetBytes, ref int pos, int resizeIncrement = 0) {
			VarInt.SetUint(inputButes.Length, ref targetBytes, ref pos);
			if(targetBytes.Length < pos + inputButes.Length)
				ArrayUtils.Resize(ref targetBytes, inputButes.Length + pos);
			Array.Copy(inputButes, 0, targetBytes, pos, inputButes.Length);
			pos += inputButes.Length;
		}
	
	}

}
