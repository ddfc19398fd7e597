/*
 * Big-endian fixed-width integer helpers shared by the serializers: setters write the most
 * significant byte first at pos and advance it, growing the buffer when needed, and getters read
 * the same layout back and advance pos. GetHighestBit finds the top set bit of a byte.
 */
using System;

namespace LorraLin.ClientServer.Binary {
	public class Int {
		/// <summary>
		/// Grows when fewer than 8 bytes remain, to 8 past the needed end plus resizeIncrement;
		/// e.g. length 10, pos 5 gives range 13 and a new length of 21 + resizeIncrement.
		/// </summary>
		public static void SetUint64(ulong value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int range = pos + 8;
			if (bytes.Length < range)
				LorraLin.Common.Utils.ArrayUtils.Resize<byte>(ref bytes, range + 8 + resizeIncrement);
			bytes[pos++] = (byte)(value >> 56);
			bytes[pos++] = (byte)(value >> 48);
			bytes[pos++] = (byte)(value >> 40);
			bytes[pos++] = (byte)(value >> 32);
			bytes[pos++] = (byte)(value >> 24);
			bytes[pos++] = (byte)(value >> 16);
			bytes[pos++] = (byte)(value >> 8);
			bytes[pos++] = (byte)(value);
		}
		public static void SetInt64(long value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			int range = pos + 8;
			if (bytes.Length < range)
				LorraLin.Common.Utils.ArrayUtils.Resize<byte>(ref bytes, range + 8 + (resizeIncrement > 0 ? resizeIncrement : 0));
			bytes[pos++] = (byte)(value >> 56);
			bytes[pos++] = (byte)(value >> 48);
			bytes[pos++] = (byte)(value >> 40);
			bytes[pos++] = (byte)(value >> 32);
			bytes[pos++] = (byte)(value >> 24);
			bytes[pos++] = (byte)(value >> 16);
			bytes[pos++] = (byte)(value >> 8);
			bytes[pos++] = (byte)(value);
		}
		/// <summary>
		/// Doesn't check for overflow
		/// </summary>
		public static UInt32 GetUInt32(byte[] bytes, ref int pos) {
			// Most significant byte first, e.g. 01 02 03 04 gives 0x01020304.
			var span =(UInt32)( (bytes[pos] << 24) | (bytes[pos + 1] << 16) | (bytes[pos + 2] << 8) | (bytes[pos + 3]) );
			pos += 4;
			return span;
		}
		public static UInt16 GetUInt16(byte[] bytes, ref int pos) {
			var span = (UInt16)( (UInt16)(bytes[pos] << 8) | bytes[pos + 1] );
			pos += 2;
			return span;
		}
		public static void SetUInt16(UInt32 value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			BinarySerializer.CheckArraySizeAndResize(ref bytes, pos, 2, resizeIncrement);
			bytes[pos++] = (Byte)(value >> 8);
			bytes[pos++] = (Byte)(value );
		}
		public static void SetUInt16(UInt32 value, ref byte[] bytes, ref int pos) {
			SetUInt16(value, ref bytes, ref pos, 0);
		}
		public static Byte GetUint8(Byte[] bytes, ref int pos) {
			return bytes[pos++];
		}
		public static void SetUInt8(UInt32 value, ref byte[] bytes, ref int pos, int resizeIncrement = 0) {
			BinarySerializer.CheckArraySizeAndResize(ref bytes, pos, 1, resizeIncrement);
			bytes[pos++] = (Byte)value;
		}
		/// <summary>
		/// Binary search over thresholds; 0 and 1 both return 0, and e.g. 40 returns 5 since 32
		/// &lt;= 40 &lt; 64.
		/// </summary>
		public static int GetHighestBit(Byte value) {
			if (value == 0)
				return 0;
			if (value >= 16) {
				if (value >= 64) {
					if (value >= 128) {
						return 7;
					} else {
						return 6;
					}
				} else if (value >= 32) {
					return 5;
				} else {
					return 4;
				}
			} else if (value >= 4) {
				if (value >= 8)
					return 3;
				else
					return 2;
			} else if (value >= 2) {
				return 1;
			} else {
				return 0;
			}
		}

	}
}
