/*
 * Encodes unsigned and signed 32- and 64-bit integers as variable-length bytes and decodes them
 * back, with size methods that tell writers how many bytes to reserve. Unsigned values use 7-bit
 * groups, lowest first, with 0x80 marking that another byte follows. Each step subtracts one after
 * shifting, so each byte count starts where the shorter one ends: two bytes reach 16511 rather
 * than 16383. Signed values put a flag, a sign bit and six magnitude bits in the first byte, then
 * continue like the unsigned form. Writers grow a short buffer, and readers move the ref position
 * past what they consumed.
 */
using System;
using LorraLin.Common.Utils;


namespace LorraLin.ClientServer.Binary {

	/// <summary>
	/// Utility methods for serializing binary reprotocol data.
	/// </summary>
	public static class VarInt {
		
		/// <summary>
		/// Decoding adds back the one subtracted per step. backupBits carries 1 into each later
		/// group, or 2 when that addition overflows the group's 7 bits. Example: for bytes 0x80
		/// 0x00, the first group is 0, then the last byte's 0 plus the carried 1 is shifted by 7,
		/// giving 128.
		/// </summary>
		public static uint GetUint(byte[] bytes, ref int start, int maxLen) {
			uint output = 0;

			int shift = 0;
			int c = 0;
			byte b = bytes[start];
			
			uint backupBits = 0;
			
			while((b & 0x80) != 0) {
				if(c > maxLen)
					throw new ApplicationException($"VarInt.GetUint() - Too few bytes to decode on zig-zag uint. Maximum length passed is '{maxLen}'. Read: {output}");
					
				uint v = ((uint) b) & 0x7f;
				if(backupBits != 0) {
					v += backupBits;
					if(v < 128)
						backupBits = 1;
					else {
						v &= 0x7f;
						backupBits = 2;
					}
				} else
					backupBits = 1;
				output |= v << shift;
				if(c >= 4) 
					throw new ApplicationException("VarInt.GetUint() - Too many bytes to decode do 32-bits on zig-zag uint. Read: " + output);
				c ++;
				shift += 7;
				b = bytes[start + c];
			}
			
			// The final byte has no flag, but it still gets the pending carry whenever earlier
			// bytes were read.
			uint a = ((uint) b);
			if(c != 0)
				a += backupBits;
			output |= a << shift;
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
		/// Mirrors the writer's loop to count bytes. 128 needs 2 (128&gt;&gt;7 is 1, minus 1 is 0),
		/// 16511 needs 2 and 16512 needs 3.
		/// </summary>
		public static uint GetUIntSize(uint value) {
			uint size = 1;
			while((value & ~0x7f) != 0) {
				size++;
				value >>= 7;
				value -= 1;
			}
			return size;
		}
		
		public static uint GetUIntSize(int value) {
			return GetUIntSize((uint) value);
		}
		
		public static uint GetUIntSize(ulong value) {
			uint size = 1;
			while((value & ~0x7fUL) != 0) {
				size++;
				value >>= 7;
				value -= 1;
			}
			return size;
		}
		
		public static uint GetUIntSize(long value) {
			return GetUIntSize((ulong) value);
		}
						
		
		/// <summary>
		/// Sizes the signed form from the magnitude. Up to 63 fits in one byte. Otherwise the first
		/// byte takes 6 bits and the rest is counted like the unsigned form, after the usual
		/// subtract-one. Example: -100 has magnitude 100, 100&gt;&gt;6 is 1, minus 1 is 0, so it
		/// takes 2 bytes.
		/// </summary>
		public static uint GetIntSize(int value) {
			uint valuel;
			if(value < 0)
				valuel = (uint) (-value);
			else
				valuel = (uint) value;
			if((valuel & ~0x3f) == 0)
				// first byte has a bit free, and it's not sign bit, so it is 1.
				return 1;
			else {
				uint size = 2;
				// otherwise, we have one free bit less on the first byte, and one for the sign, so we need to count those bits.
				valuel >>= 6;
				valuel--;
				while((valuel & ~0x7F) != 0) {
					size++;
					valuel >>= 7;
					valuel -= 1;
				}
				return size;
			}
		}
		
		public static uint GetIntSize(long value) {
			ulong valuel;
			if(value < 0)
				valuel = (ulong) (-value);
			else
				valuel = (ulong) value;
			if((valuel & ~0x3fUL) == 0)
				// first byte has a bit free, and it's not sign bit, so it is 1.
				return 1;
			else {
				uint size = 2;
				// otherwise, we have one free bit less on the first byte, and one for the sign, so we need to count those bits.
				valuel >>= 6;
				valuel--;
				while((valuel & ~0x7FUL) != 0) {
					size++;
					valuel >>= 7;
					valuel -= 1;
				}
				return size;
			}
		}
		
		/// <summary>
		/// If fewer bytes remain than the value needs, the buffer grows to pos plus resizeIncrement,
		/// or pos plus the exact size when resizeIncrement is below 5.
		/// </summary>
		public static void SetUint(uint value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			try {
				int len;
				if(bytes == null)
					len = 0;
				else
					len = bytes.Length;
					
				if(len - pos < VarInt.GetUIntSize(value)) {
					if(resizeIncrement >= 5)
						len = resizeIncrement;
					else
						len = (int) VarInt.GetUIntSize(value);
					if(bytes != null)
						ArrayUtils.Resize(ref bytes, len + pos);
					else
						bytes = new byte[len];
				}
				
				// Example: 300 first writes 0xAC, which is the low bits 44 plus the flag. Then
				// 300>>7 is 2, minus 1 is 1, so the last byte is 0x01.
				while((value & ~0x7fu) != 0) {
					byte v = (byte) ((value & 0x7f) | 0x80);
					bytes[pos++] = v;
					value >>= 7;
					value -= 1;
				}
				bytes[pos++] = (byte) value;
			} catch(Exception) {
				throw;
			}
		}
		
		public static void SetUint(int value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			SetUint((uint) value, ref bytes, ref pos, resizeIncrement);
		}
		
		
		/// <summary>
		/// Same layout as the 32-bit writer. Here resizeIncrement is used only from 10 up, the most
		/// bytes a 64-bit value can take.
		/// </summary>
		public static void SetUint(ulong value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			try {
				int len;
				if(bytes == null)
					len = 0;
				else
					len = bytes.Length;
					
				if(len - pos < VarInt.GetUIntSize(value)) {
					if(resizeIncrement >= 10)
						len = resizeIncrement;
					else
						len = (int) VarInt.GetUIntSize(value);
					if(bytes != null)
						ArrayUtils.Resize(ref bytes, len + pos);
					else
						bytes = new byte[len];
				}
				
				while((value & ~((ulong) 0x7f)) != 0) {
					byte v = (byte) (((uint) value & 0x7f) | 0x80);
					bytes[pos++] = v;
					value >>= 7;
					value -= 1;
				}
				bytes[pos++] = (byte) value;
			} catch(Exception) {
				throw;
			}
		}
		
		public static void SetUint(long value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			SetUint((ulong) value, ref bytes, ref pos, resizeIncrement);
		}
		
		public static void SetUint(long value, ref byte[] bytes, ref int pos) {
			SetUint((ulong) value, ref bytes, ref pos, 0);
		}
		
		public static void SetUint(uint value, ref byte[] bytes, ref int pos) {
			SetUint((uint) value, ref bytes, ref pos, 0);
		}
		
		public static void SetUint(int value, ref byte[] bytes, ref int pos) {
			SetUint((uint) value, ref bytes, ref pos, 0);
		}
		
		/// <summary>
		/// pos is passed by value, so the caller's position is not advanced.
		/// </summary>
		public static void SetUint(uint value, ref byte[] bytes, int pos, int resizeIncrement) {
			SetUint((uint) value, ref bytes, ref pos, resizeIncrement);
		}
		
		/// <summary>
		/// The first byte holds the continuation flag 0x80, the sign 0x40 and the low 6 magnitude
		/// bits. Later bytes are decoded like GetUint with the one-per-step carry, and the sign is
		/// applied last. Example: for 0xE4 0x00, the first byte gives 36, then 0 plus the carried 1
		/// is shifted by 6, making 100, which is negated to -100.
		/// </summary>
		public static int GetInt(byte[] bytes, ref int start, int maxLen) {
			int output = 0;
			
			int shift = 0;
			byte b = bytes[start];
			int c;
			
			int backupBits = 0;
			bool neg = false;
			
			if((b & 0x40) != 0)
				neg = true;
				
			output = b & 0x3f;
			if((b & 0x80) == 0) {
				if(neg)
					output = -output;
				start++;
				return output;
			}
			shift += 6;
			
			
			c = 1;
			b = bytes[start + c];
			backupBits = 1;
			while((b & 0x80) != 0) {
				if(c > maxLen)
					throw new ApplicationException($"VarInt.GetUint() - Too few bytes to decode on zig-zag uint. Maximum length passed is '{maxLen}'. Read: {output}");
				int v = b & 0x7f;
				if(backupBits != 0) {
					v += backupBits;
					if(v < 128)
						backupBits = 1;
					else {
						v &= 0x7f;
						backupBits = 2;
					}
				} else
					backupBits = 1;
				output |= v << shift;
				// Up to five bytes in total are accepted before the call throws.
				if(c >= 4)
					throw new ApplicationException("VarInt.GetUint() - Too many bytes to decode to 32-bits on zig-zag uint. Read: " + output);
				
				c ++;
				shift += 7;
				
				b = bytes[start + c];
			}
			
			int a = b;
			if(c != 0)
				a += backupBits;
			
			output |= a << shift;
			start += c + 1;
			
			if(neg)
				output = -output;
			return output;
		}
		
		
		public static int GetInt(byte[] bytes, ref int start) {
			return GetInt(bytes, ref start, int.MaxValue);
		}
		
		
		public static long GetInt64(byte[] bytes, ref int start, int maxLen) {
			long output = 0;
			
			int shift = 0;
			byte b = bytes[start];
			int c;
			
			int backupBits = 0;
			bool neg = false;
			
			if((b & 0x40) != 0)
				neg = true;
				
			output = b & 0x3f;
			if((b & 0x80) == 0) {
				if(neg)
					output = -output;
				start++;
				return output;
			}
			shift += 6;
			
			
			c = 1;
			b = bytes[start + c];
			backupBits = 1;
			while((b & 0x80) != 0) {
				if(c > maxLen)
					throw new ApplicationException($"VarInt.GetUint() - Too few bytes to decode on zig-zag uint. Maximum length passed is '{maxLen}'. Read: {output}");
				int v = b & 0x7f;
				if(backupBits != 0) {
					v += backupBits;
					if(v < 128)
						backupBits = 1;
					else {
						v &= 0x7f;
						backupBits = 2;
					}
				} else
					backupBits = 1;
				output |= ((long) v) << shift;
				// The 64-bit reader accepts up to ten bytes in total.
				if(c >= 9)
					throw new ApplicationException("VarInt.GetUint64() - Too many bytes to decode to 64-bits on zig-zag uint. Read: " + output);
				
				c ++;
				shift += 7;
				
				b = bytes[start + c];
			}
			
			int a = b;
			if(c != 0)
				a += backupBits;
			
			output |= ((long) a) << shift;
			start += c + 1;
			
			if(neg)
				output = -output;
			return output;
		}
		
		
		public static long GetInt64(byte[] bytes, ref int start) {
			return GetInt64(bytes, ref start, int.MaxValue);
		}
		
		
		
		public static int GetInt(byte[] bytes, int start, int maxLen) {
			return GetInt(bytes, ref start, maxLen);
		}
		
		public static int GetInt(byte[] bytes, int start) {
			return GetInt(bytes, ref start, int.MaxValue);
		}
		
		/// <summary>
		/// Example: -100 sets the sign bit 0x40 and keeps 100 &amp; 0x3f = 36. It adds 0x80 because
		/// more remains and writes 0xE4. Then 100&gt;&gt;6 is 1, minus 1 leaves 0, which is written
		/// as the final byte.
		/// </summary>
		public static void SetInt(int value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int c = 0;
			int len = bytes != null? bytes.Length: 0;
			if(len - pos < VarInt.GetIntSize(value)) {
				if(resizeIncrement >= 5)
					len = resizeIncrement;
				else
					len = (int) VarInt.GetIntSize(value);
				if(bytes != null)
					ArrayUtils.Resize(ref bytes, len + pos);
				else
					bytes = new byte[len];
			}
			
			byte b = 0;
			uint uvalue;
			// Negative values are stored as a sign bit plus magnitude, not as two's complement.
			if(value < 0) {
				uvalue = (uint) (-value);
				b = 0x40;
			} else
				uvalue = (uint) value;
			b |= (byte) (uvalue & 0x3f);
			if((uvalue & ~0x3fu) == 0) {
				bytes[pos++] = b;
				return;
			}
			b |= 0x80;
			bytes[pos++] = b;
			uvalue >>= 6;
			uvalue -= 1;
			c++;
			while((uvalue & ~0x7Fu) != 0) {
				b = (byte) ((uvalue & 0x7f) | 0x80);
				bytes[pos++] = b;
				uvalue >>= 7;
				uvalue -= 1;
				c++;
			}
			bytes[pos++] = (byte) uvalue;
		}
		
		
		/// <summary>
		/// pos is passed by value, so the caller's position stays where it was.
		/// </summary>
		public static void SetInt(int value, ref byte[] bytes, int pos, int resizeIncrement) {
			SetInt(value, ref bytes, ref pos, 0);
		}
		
		public static void SetInt(int value, ref byte[] bytes, ref int pos) {
			SetInt(value, ref bytes, ref pos, 0);
		}
		
		
		public static void SetInt(long value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int c = 0;
			int len = bytes != null? bytes.Length: 0;
			if(len - pos < VarInt.GetIntSize(value)) {
				if(resizeIncrement >= 10)
					len = resizeIncrement;
				else
					len = (int) VarInt.GetIntSize(value);
				if(bytes != null)
					ArrayUtils.Resize(ref bytes, len + pos);
				else
					bytes = new byte[len];
			}
			
			byte b = 0;
			if(value < 0) {
				value = -value;
				b = 0x40;
			}
			b |= (byte) (value & 0x3f);
			if((value & ~0x3fL) == 0) {
				bytes[pos++] = b;
				return;
			}
			b |= 0x80;
			bytes[pos++] = b;
			value >>= 6;
			value -= 1;
			c++;
			while((value & ~0x7FL) != 0) {
				b = (byte) ((value & 0x7f) | 0x80);
				bytes[pos++] = b;
				value >>= 7;
				value -= 1;
				c++;
			}
			bytes[pos++] = (byte) value;
		}
		
		public static void SetInt(long value, ref byte[] bytes, ref int pos) {
			SetInt(value, ref bytes, ref pos, 0);
		}
		

	}
}
