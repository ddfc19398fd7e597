/*
 * Reads and writes a double as its 8 BitConverter bytes in machine byte order, moving the caller's
 * position past them; writing first has BinarySerializer make room, and the shorter overload
 * passes a resize increment of 0.
 */
using System;
using System.Runtime.CompilerServices;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer.Binary
{
	public static class Double
	{
		public static double GetDouble(byte[] bytes, ref int pos)
		{
			// BitConverter throws when fewer than 8 bytes remain from pos.
			var val = BitConverter.ToDouble(bytes, pos);
			pos += sizeof(double);
			return val;
		}

		public static void SetDouble(double value, ref byte[] bytes, ref int pos, int resizeIncrement)
		{
			var _bytes = BitConverter.GetBytes(value);

			var count = _bytes.Length;

			BinarySerializer.CheckArraySizeAndResize(ref bytes, pos, sizeof(double), resizeIncrement);

			for (int i = 0; i < count; i++)
			{
				bytes[pos + i] = _bytes[i];
			}

			pos += sizeof(double);
		}

		public static void SetDouble(double value, ref byte[] bytes, ref int pos)
		{
			SetDouble(value, ref bytes, ref pos, 0);
		}
	}
}
