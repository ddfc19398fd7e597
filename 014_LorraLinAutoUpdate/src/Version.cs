using System;

namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// A program version: its numbers (e.g. 3.0.201) and the tags (e.g. RC, BETA) found in an update file name.
	/// </summary>
	public class Version : IComparable<Version>
	{
		private int[] _digits;
		private string[] _tags;

		public Version()
			: this(0, 0, 0)
		{
		}

		public Version(params int[] digits)
		{
			_digits = digits;
		}

		public string[] Tags
		{
			get { return _tags; }
			set { _tags = value; }
		}

		public string DigitsString
		{
			get { return string.Join(".", _digits); }
		}

		public string TagsString
		{
			get { return _tags == null ? "" : string.Join(" ", _tags); }
		}

		/// <summary>
		/// Compares the numbers in order; a missing number counts as zero. Tags are not compared.
		/// </summary>
		public int CompareTo(Version other)
		{
			int count = Math.Max(_digits.Length, other._digits.Length);
			for (int i = 0; i < count; i++)
			{
				int a = i < _digits.Length ? _digits[i] : 0;
				int b = i < other._digits.Length ? other._digits[i] : 0;
				if (a != b) return a.CompareTo(b);
			}
			return 0;
		}

		public override string ToString()
		{
			if (_tags == null || _tags.Length == 0) return DigitsString;
			return DigitsString + " " + TagsString;
		}
	}
}
