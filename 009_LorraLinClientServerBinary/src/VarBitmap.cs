/*
 * Keeps a set of bit flags in a byte array and packs them into a self-terminating byte form. The
 * first FixedBytes wire bytes carry 8 data bits each. Each later byte carries 7 data bits and sets
 * its top bit while more bytes follow, so the data shifts one more place with each such byte.
 * Write emits GetWriteSize bytes and Read undoes the packing. The generic subclass addresses bits
 * by an enum value.
 */
using System;
using LorraLin.Common.Utils;
using System.Text;

namespace LorraLin.ClientServer.Binary {
	public class VarBitmap: IBitmap {
		
		private int _fixedBytes = 0;
		protected byte[] _bits;
		private bool _autoResize = true;
		private int _maxByteSize = int.MaxValue;
		
		public VarBitmap() {
			_bits = new byte[1];
		}
		
		public VarBitmap(int size, bool autoResize = true) {
			_bits = new byte[size];
			_autoResize = autoResize;
		}
		
		public int FixedBytes {
		
			get {
				return _fixedBytes;
			}
			set {
				_fixedBytes = value;
			}
		}
		
		public int MaxByteSize {
			get {
				return _maxByteSize;
			}
			set {
				_maxByteSize = value;
			}
		}
		
		public byte[] Bits {
			get {
				return _bits;
			}
		}
		

		public void Read(byte[] bytes, ref int start) {
			// This pass only counts. c ends as the number of bytes consumed, stopping after the
			// first later byte with its top bit clear or at MaxByteSize, and pos ends as the data
			// bits those bytes hold.
			int c = 0, pos = 0;
			for(c = 0; c < _maxByteSize; c++) {
				if(c < _fixedBytes)
					pos += 8;
				else {
					pos += 7;
					if((bytes[start + c] & 128) != 0)
						continue;
					c++;
					break;
				}
			}
			int bitpos = 0;
			int newSize = Math.Max((pos + 7) / 8, c);
			// The buffer only grows here; upper bytes left from an earlier, longer read are cleared.
			if(_bits.Length < newSize)
				_bits = new byte[ newSize ];
			else
				Array.Clear(_bits, newSize, _bits.Length - newSize);
			// Example with no fixed bytes and input 0xFF 0x01: the low 7 bits of 0xFF give
			// _bits[0] = 0x7F. The low bit of 0x01 then moves into bit 7 of that byte, so bits 0
			// to 7 end up set.
			for(int p = 0; p < c; p++) {
				byte val = bytes[start + p];
				if(p < _fixedBytes)
					_bits[p] = (byte) (val >> bitpos);
				else
					_bits[p] = (byte) ((val & 0x7f) >> bitpos);
				if(bitpos != 0)
					_bits[p - 1] |= (byte) ((val & (1 << bitpos) - 1) << (8 - bitpos));
				if(p >= _fixedBytes)
					bitpos++;
			}
			start += c;
		}
		
		public void Write(ref byte[] bytes, ref int start, int resizeIncrement) {
			uint size = GetWriteSize();
			if(start + size > bytes.Length)
				ArrayUtils.Resize(ref bytes, ((int) size > resizeIncrement? start + (int) size: start + resizeIncrement));
			
			int s = _bits.Length;
			while((s > _fixedBytes + 1) && (_bits[s - 1] == 0))
				s--;
		
			
			int bitpos = 0;
			// Each output byte takes its stored byte shifted up by bitpos, plus the bits spilled
			// from the byte below. Past the fixed bytes, every byte but the last also gets the 128
			// flag.
			for(int c = 0; c < size; c++) {
				byte val = 0;
				if(c < _bits.Length)
					val = (byte) (_bits[c] << bitpos);
				if(bitpos != 0 && c - 1 < _bits.Length)
					val |= (byte) (_bits[c - 1] >> (8 - bitpos));
				if(c >= _fixedBytes) {
					bitpos++;
					if(c < size - 1)
						val |= 128;
				}
				bytes[start] = val;
				start += 1;
				
			}
		}
		
		public void Write(ref byte[] bytes, ref int start) {
			Write(ref bytes, ref start, 0);
		}
			
		/// <summary>
		/// start is passed by value, so the caller's position is not moved.
		/// </summary>
		public void Write(ref byte[] bytes, int start) {
			Write(ref bytes, ref start);
		}

		public bool GetBit(int index) {
			int arrayIndex = index / 8;

			// return zero on requests outside bitmask
			if( _bits.Length <= arrayIndex )
				return false;

			int itemIndex = index - (arrayIndex * 8);
			return (_bits[arrayIndex] & (1 << itemIndex)) != 0;
		}

		/// <summary>
		/// Example: index 10 is bit 2 of byte 1. Past the end, the array grows to fit, or the call
		/// throws when autoResize was false.
		/// </summary>
		public void SetBit(int index, bool value) {
			int arrayIndex = index / 8;
			int itemIndex = index - (arrayIndex * 8);
			// if has enough capacity. set new size if allowed, or else throw assertion exception
			if(arrayIndex >= _bits.Length) {
				if(_autoResize)
					ArrayUtils.Resize(ref _bits, arrayIndex + 1);
				else
					throw new ArgumentOutOfRangeException(string.Format(
						"Can't use VarBitMap.SetBit( {0}, {1} ), bits array only has {2} elements, {3} would be required.",
						index, value, _bits.Length, arrayIndex + 1
					));
			}
			byte v = _bits[arrayIndex];
			if(value)
				v |= (byte) (1 << itemIndex);
			else
				v &= (byte) (~(1 << itemIndex));
			_bits[arrayIndex] = v;
		}
		
		public uint GetWriteSize() {
		
			// The scan stops at the highest non-zero byte, but no lower than byte FixedBytes. That
			// byte's top bit is moved up by one for each flagged byte before it, and each 7 bits
			// of overflow adds one more byte.
			for(int s = _bits.Length - 1; s >= 0; s--) {
				byte size = _bits[s];
				if(s <= _fixedBytes || size != 0) {
					int bitpos = Int.GetHighestBit(size);
					bitpos += s - _fixedBytes;
					while(bitpos > 6) {
						s++;
						bitpos -= 7;
					}
					return (uint) (s + 1);
				}
			}
			return 1;
		}
		
		public override string ToString() {
			StringBuilder s = new StringBuilder(_bits.Length * 9);
			byte[] r = _bits;
			if(r.Length == 0)
				return "<empty>";
			s.Append(Convert.ToString(r[0], 2));
			for(int c = 1; c < r.Length; c++) {
				s.Append(' ');
				s.Append(Convert.ToString(r[c], 2));
			}
			s.Append('b');
			return s.ToString();
		}
		
	}
	
	public class VarBitmap<T>: VarBitmap, IBitmap<T> where T: struct {
	
		

		public VarBitmap() {
			
		}
		
		public VarBitmap(int size, bool autoResize = true) : base(size, autoResize) {
			
		}
		
		public bool GetBit(T index) {
			// The (int)(object) unboxing works only when T is int or an enum backed by int. Other
			// types throw InvalidCastException.
			return GetBit((int) (object) index);
		}
		
		public bool GetAnyBits(params T[] indices) {
			int len = indices.Length;
			for(int c = 0; c < len; c++)
				if(GetBit(indices[c]))
					return true;
			return false;
		}

		public void SetBit(T index, bool value) {
			SetBit((int) (object) index, value);
		}
		
		public override string ToString() {
			if(_bits.Length == 0 || (_bits.Length == 1 && _bits[0] == 0))
				return base.ToString();
			
			StringBuilder r = new StringBuilder(base.ToString());
			int index = 0;
			r.Append(" -");
			for(int c = 0; c < _bits.Length; c++) {
				bool empty = true;
				r.Append(" [");
				// index counts bits across all bytes and names each set bit through Enum.GetName.
				// A bit with no named value adds nothing.
				for(int c2 = 1; c2 < 256; c2 <<= 1, index++) {
					if((_bits[c] & c2) != 0) {
						if(!empty)
							r.Append(", ");
						empty = false;
						r.Append(Enum.GetName(typeof(T), index));
					}
				}
				r.Append("]");
			}
			return r.ToString();
		}
	}
}
