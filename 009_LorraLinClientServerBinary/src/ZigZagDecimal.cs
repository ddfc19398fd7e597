/*
 * Packs a decimal into one header byte and an optional multi-word varint. The header holds the
 * sign in bit 0, the scale in bits 1 to 5, the mantissa's lowest bit in bit 6, and in bit 7
 * whether a non-zero rest follows. That rest is the 96-bit mantissa shifted right by one, written
 * through ZigZagInt, and Get reverses these steps into decimal's four-int form.
 */
using LorraLin.Common.Utils;


namespace LorraLin.ClientServer.Binary {
	public static class ZigZagDecimal {
		
		public static decimal Get(byte[] bytes, ref int start, int maxLen) {
			
			byte v = bytes[start++];
			int[] output = new int[4];

			if((v & 0x80) != 0)
				ZigZagInt.GetUintToArray(bytes, ref start, maxLen, ref output);
			
			uint m1 = 0, m2 = 0;
			if(output.Length > 1)
				m1 = (uint) output[1];
			if(output.Length > 2)
				m2 = (uint) output[2];
			
			if(output.Length > 0) {
				uint o1 = ((uint) output[0]);
				// Shifts the decoded bits left by one across the three mantissa words, undoing
				// Set's right shift, before the header's low bit is ORed back in.
				output[0] = (int) o1 << 1;
				output[1] = (int) (o1 >> 31);
			}
			
			if(output.Length > 1) {
				output[1] |= (int) m1 << 1;
				output[2] = (int) (m1 >> 31);
			}
			if(output.Length > 2)
				output[2] |= (int) m2 << 1;
			
			output[0] |= (v & 0x40) >> 6;
			
			output[3] = (v << 31) | ((v & 0x3E) << 15);
			
			return new decimal(output);
			
		}
		
		public static decimal Get(byte[] bytes, ref int start) {
			return Get(bytes, ref start, int.MaxValue);
		}
		
		/// <summary>
		/// Example: 1.5m has mantissa 15 and scale 1. The header is 2 (scale) | 0x40 (low bit) |
		/// 0x80, which is 0xC2, followed by 15&gt;&gt;1 = 7 as the single byte 0x07.
		/// </summary>
		public static void Set(decimal value, ref byte[] bytes, ref int pos, int resizeIncrement) {
			
			int[] nn = decimal.GetBits(value);

			uint powbits = (uint) nn[3];
			uint nb1 = (uint) nn[0];
			
			byte b = (byte) (((powbits & 0x1f0000) >> 15) | ((powbits & 0x80000000) >> 31));
			b |= (byte) ((nb1 & 1) << 6);
			
			nn[0] = (int) (nb1 >> 1) | (nn[1] << 31);
			nn[1] = (int) ((uint) nn[1] >> 1) | (nn[2] << 31);
			nn[2] = (int) ((uint) nn[2] >> 1);
			
			nn[3] = 0;
			
			int resizeIncrement2 = 1;
			bool zero = nn[0] == 0 && nn[1] == 0 && nn[2] == 0;
			if(!zero) {
				b |= 0x80;
				resizeIncrement2 += (int) ZigZagInt.GetUIntSize(nn);
			}
			if(resizeIncrement2 < resizeIncrement)
				resizeIncrement2 = resizeIncrement;
			int size = pos + resizeIncrement2;
			
			if(bytes.Length < size)
				ArrayUtils.Resize(ref bytes, size);
			
			bytes[pos++] = b;
			if(zero)
				return;
			
			ZigZagInt.SetUint(nn, ref bytes, ref pos, resizeIncrement);
		}
		
		public static void Set(decimal value, ref byte[] bytes, int pos, int resizeIncrement) {
			Set(value, ref bytes, ref pos, resizeIncrement);
		}
		
		public static void Set(decimal value, ref byte[] bytes, ref int pos) {
			Set(value, ref bytes, ref pos, 0);
		}
		
		/// <summary>
		/// Matches Set's byte count: one header byte, plus the mantissa's size when anything is
		/// left after dropping its lowest bit.
		/// </summary>
		public static uint GetSize(decimal value) {
			int[] nn = decimal.GetBits(value);

			uint nb1 = (uint) nn[0];
			
			nn[0] = (int) (nb1 >> 1) | nn[1] << 31;
			nn[1] = (int) ((uint) nn[1] >> 1) | nn[2] << 31;
			nn[2] = (int) ((uint) nn[2] >> 1);
			
			nn[3] = 0;
			
			if(nn[0] == 0 && nn[1] == 0 && nn[2] == 0)
				return 1;
			else
				return (uint) (1 + ZigZagInt.GetUIntSize(nn));
		}
		
		
		
	}
}
