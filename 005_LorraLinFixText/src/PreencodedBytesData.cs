using System;
using System.Text;


namespace LorraLin.Fix.Text
{ 
	/// <summary>
	/// Pre-encoded data to be sent in the specified order in the message. This data is readily available to be sent, and will not be encoded further. You are responsible for converting this data into the ASCII (or chosen Charset) values to be sent in the message.<br/>
	/// </summary>
	public class PreencodedBytesData : IData 
	{
		private byte[] _data;
		private byte _checkSum;

		/// <summary>
		/// The checksum is computed once here, so it is not recomputed if Data is later replaced
		/// through the setter.
		/// </summary>
		public PreencodedBytesData(byte[] data) {
			_data = data;
			_checkSum = Utils.CalcChecksum(data);
		}

		/// <summary>
		/// Pre-encoded data to be sent next to the message. You are responsible for converting this data into a string value to be set as a Tag value.
		/// The encoded data must come with the header (BeginStr, BodyLength, MsgType) AND the footer (CheckSum, with its SOH etc.)
		/// </summary>
		public byte[] Data {
			get { return _data; }
			set { _data = value; }
		}
		public byte CheckSum {
			get { return _checkSum; }
			set { _checkSum = value; }
		}
		 
		
		public object ValueObject
		{
			get { return _data; }
		}

		public string OriginalValueString
		{
			get { return System.Text.Encoding.ASCII.GetString(_data); }
		}

		public DataType DataType
		{
			get { return DataType.RAW_BYTES; }
		}

		#region Equality Overrides
		/// <summary>
		/// Reference equality: two instances holding equal bytes do not compare equal.
		/// </summary>
		public override bool Equals(object other) 
		{
			return base.Equals(other);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		#endregion Equality Overrides

		#region ICloneable Members
		/// <summary>
		/// The new instance shares the same byte array, and its checksum is recomputed from it.
		/// </summary>
		public object Clone() 
		{
			return new PreencodedBytesData(_data);
		}
		#endregion
	}
}
