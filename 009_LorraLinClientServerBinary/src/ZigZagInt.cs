/*
 * Reads and writes plain base-128 varints: 7 bits per byte, lowest group first, with 0x80 set
 * while more bytes follow. Unlike VarInt, nothing is subtracted per step, so the two formats are
 * not interchangeable; 128 here is 0x80 0x01. Besides single uint values, it handles unsigned
 * numbers spread over an int[] of 32-bit words, lowest word first, which ZigZagDecimal uses for
 * its mantissa.
 */
using System;
using LorraLin.Common.Utils;


namespace LorraLin.ClientServer.Binary {

	/// <summary>
	/// Utility methods for serializing binary reprotocol data.
	/// </summary>
	public class ZigZagInt {
	
		/// <summary>
		/// Example: 0xAC 0x02 gives 44 plus 2 shifted by 7, which is 300. A fifth byte that still
		/// has the flag set throws.
		/// </summary>
		public static uint GetUint(byte[] bytes, ref int start, int maxLen) {
			uint output = 0;
			
			int shift = 0;
			int c = 0;
			byte b = bytes[start];
			
			while((b & 0x80) != 0) {
				if(c > maxLen)
					throw new ApplicationException($"ZigZagInt.GetUint() - Too few bytes to decode on zig-zag uint. Maximum length passed is '{maxLen}'. Read: {output}");
				output |= (((uint) b) & 0x7f) << shift;
				if(c >= 4)
					throw new ApplicationException("ZigZagInt.GetUint() - Too many bytes to decode do 32-bits on zig-zag uint. Read: " + output);
				c ++;
				shift += 7;
				b = bytes[start + c];
			}
			
			output |= ((uint) b) << shift;
			start += c + 1;
			return output;
		}
		
		
		public static uint GetUint(byte[] bytes, ref int start) {
			return GetUint(bytes, ref start, int.MaxValue);
		}
		
		public static uint GetUint(byte[] bytes, int start) {
			return GetUint(bytes, ref start, int.MaxValue);
		}
		
		public static uint GetUint(byte[] bytes, int start, int maxLen) {
			return GetUint(bytes, ref start, maxLen);
		}
		

		
		/// <summary>
		/// Get an arbitrarily length unsigned integer stored in varint format.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="start"></param>
		/// <param name="maxLen"></param>
		/// <param name="r"></param>
		public static void GetUintToArray(byte[] bytes, ref int start, int maxLen, ref int[] r) {
			// posbit is the bit offset inside word r[p]. A group starting above bit 25 doesn't fit
			// in that word, so its upper bits also go into r[p + 1] when that word exists. r
			// should start zeroed, since bits are ORed into it.
			int c = 0, p = 0, posbit = 0;
			byte b = bytes[start];
			
			while((b & 0x80) != 0) {
				// Abort if its too big.
				if(c > maxLen)
					throw new ApplicationException($"ZigZagInt.GetUint() - Too few bytes to decode on zig-zag uint. Maximum length passed is '{maxLen}'. Read: {r}");
				
				r[p] |= (b & 0x7f) << posbit;
				c ++;
				if(posbit > 25 && r.Length > p + 1) {
					p ++;
					posbit -= 32;
					if(posbit >= 0)
						r[p] = (b & 0x7f) << posbit;
					else
						r[p] = (b & 0x7f) >> -posbit;
				}
				
				posbit += 7;
				b = bytes[start + c];
			}
			if(posbit >= 0)
				r[p] |= b << posbit;
			else
				r[p] |= b >> -posbit;
				
			int highestBit = Int.GetHighestBit(b);
			
			// If the last byte's bits run past bit 31 of the current word, the overflow goes into
			// the next word.
			if(posbit >= (32 - highestBit)) {
				p ++;
				posbit -= 32;
				if(posbit >= 0)
					r[p] |= b << posbit;
				else
					r[p] |= b >> -posbit;
			}
			
			
			start += c + 1;
		}
		
		/// <summary>
		/// Get an arbitrarily length unsigned integer stored in varint format.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="start"></param>
		/// <param name="maxLen"></param>
		/// <param name="r"></param>
		public static void GetUintToNewArray(byte[] bytes, ref int start, int maxLen, out int[] r) {
			// A first pass counts the data bits to size the array at bitCount / 32 + 1 words, and
			// then the bytes are decoded into it.
			int bitCount = 0;
			int st = start;
			byte b = bytes[st];
			while((b & 0x80) != 0) {
				st ++;
				b = bytes[st];
				bitCount += 7;
			}
			int lastval = Int.GetHighestBit(b);
			bitCount += lastval;
			
			int len = bitCount / 32 + 1;
			
			r = new int[len];
			
			GetUintToArray(bytes, ref start, maxLen, ref r);
		}
		
		public static void GetUintToNewArray(byte[] bytes, int start, int maxLen, out int[] r) {
			GetUintToNewArray(bytes, ref start, maxLen, out r);
		}
		
		public static int GetUIntSize(uint value) {
			int c = 1;
			for(uint i = value; (i & ~0x7fu) != 0u; i >>= 7)
				c++;
			return c;
		}
		
		/// <summary>
		/// highestBit becomes the index of the top set bit counted across all words. For [300] it
		/// is 8, and 8 / 7 + 1 = 2 bytes. An all-zero array takes 1 byte.
		/// </summary>
		public static int GetUIntSize(int[] value, out int highestBit) {
			highestBit = 0;
			for(int i = value.Length - 1; i >= 0; i--) {
				uint n = (uint) value[i];
				if(n != 0) {
					highestBit = (i * 32) + 31;
					while(true) {
						if((n & 0x80000000u) != 0)
							break;
						n <<= 1;
						highestBit--;
					}
					break;
				}
			}
			return highestBit / 7 + 1;
		}
		
		public static int GetUIntSize(int[] value) {
			int hb;
			return GetUIntSize(value, out hb);
		}
		
		public static void SetUint(uint value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int len;
			if(bytes == null)
				len = 0;
			else
				len = bytes.Length;
				
			if(len - pos < GetUIntSize(value)) {
				if(resizeIncrement >= 5)
					len = resizeIncrement;
				else
					len = GetUIntSize(value);
				if(bytes != null)
					ArrayUtils.Resize(ref bytes, len + pos);
				else
					bytes = new byte[len];
			}
			
			
			// Example: 300 writes 44 | 0x80 = 0xAC, then 300 >> 7 = 2 as the last byte.
			while((value & ~0x7fu) != 0) {
				byte v = (byte) ((value & 0x7f) | 0x80);
				bytes[pos++] = v;
				value >>= 7;
			}
			bytes[pos++] = (byte) value;
		}
		
		public static void SetUint(uint value, ref byte[] bytes, int pos, int resizeIncrement) {
			SetUint(value, ref bytes, ref pos, resizeIncrement);
		}

		
		public static void SetUint(int[] value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int highestBit;
			int size = GetUIntSize(value, out highestBit);
			if(bytes == null || bytes.Length < pos + size) {
				if(size < resizeIncrement)
					size = resizeIncrement;
				ArrayUtils.Resize(ref bytes, size + pos);
			}
			// curbit tracks the bits covered after each byte, which is 13 after the first. A byte
			// is flagged while curbit stays below highestBit + 7, so [300] with highestBit 8
			// writes 0xAC and then 0x02.
			int curbit = 6;
			
			int i = 0;
			
			int posbit = 0;
			bool more = true;
			
			while(true) {
				uint v = (uint) value[i] >> posbit;
				// When the group starts above bit 25, its upper bits come from the next word.
				if(posbit > 25 && value.Length > i + 1)
					v |= ((uint) value[i + 1]) << (32 - posbit);
				curbit += 7;
				byte v2 = (byte) (v & 0x7f);
				if(curbit < highestBit + 7)
					v2 |= 0x80;
				else
					more = false;
				bytes[pos++] = v2;
				if(!more)
					break;
				posbit += 7;
				if(posbit > 32) {
					i++;
					posbit -= 32;
				}
			}


		}
		
		public static void SetUint(int[] value, ref byte[] bytes, int pos, int resizeIncrement) {
			SetUint(value, ref bytes, ref pos, resizeIncrement);
		}
	}
}
