using System;
using System.Text;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Text kept as its single-byte characters (as read from the wire), turned into a string only
	/// when asked. Equal when the bytes are equal.
	/// </summary>
	public struct AsciiString : IEquatable<AsciiString>
	{
		private static readonly Encoding s_encoding = Encoding.GetEncoding("ISO-8859-1");

		private readonly byte[] _bytes;

		/// <summary>
		/// Copies count bytes from index, so the source buffer may be reused.
		/// </summary>
		public AsciiString(byte[] bytes, int index, int count)
		{
			_bytes = new byte[count];
			Array.Copy(bytes, index, _bytes, 0, count);
		}

		private AsciiString(byte[] bytes)
		{
			_bytes = bytes;
		}

		public int Length
		{
			get { return _bytes == null ? 0 : _bytes.Length; }
		}

		public static AsciiString Parse(string value)
		{
			return new AsciiString(value == null ? null : s_encoding.GetBytes(value));
		}

		public override string ToString()
		{
			return _bytes == null ? string.Empty : s_encoding.GetString(_bytes);
		}

		public bool Equals(AsciiString other)
		{
			int length = Length;
			if (length != other.Length)
				return false;
			for (int i = 0; i < length; i++)
				if (_bytes[i] != other._bytes[i])
					return false;
			return true;
		}

		public override bool Equals(object obj)
		{
			return obj is AsciiString other && Equals(other);
		}

		public override int GetHashCode()
		{
			int hash = 0;
			for (int i = 0; i < Length; i++)
				hash = hash * 31 + _bytes[i];
			return hash;
		}
	}
}
