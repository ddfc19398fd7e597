/*
 * Orders execution ID strings by their shape. Compare handles empty input first, then picks a
 * rule. Two IDs with no separator that are longer than 9 characters are ordered by the text after
 * their first 9 characters. Two IDs that both contain a separator are ordered by their last
 * segment. Any other pair is compared part by part and a warning is logged. The warning throttle
 * and the set of unexpected characters are static, so every caller shares them for the life of the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.InterfaceServer.Core
{
	public static class ExecIdCompare
	{
		/// <summary>
		/// Once this many warnings are printed, further ones are dropped until
		/// MIN_WARNINGS_INTERVAL has passed since the first warning of the batch.
		/// </summary>
		private const int MAX_WARNINGS_PRINT = 10;

		private static readonly char[] EXECID_SEPARATORS = new char[3]
		{
			'_',
			'-',
			':'
		};

		private static readonly char[] BMF_EXECID_SEPARATORS = new char[2]
		{
			'_',
			':'
		};

		private static readonly TimeSpan MIN_WARNINGS_INTERVAL = new TimeSpan(0, 15, 0);

		private static DateTime _lastWarningTime = DateTime.MinValue;

		private static int _numWarningsPrint = 0;

		private static bool _filterBvspExecIdDate = false;

		public static bool FilterBvspExecIdDate
		{
			get
			{
				return _filterBvspExecIdDate;
			}
			set
			{
				_filterBvspExecIdDate = value;
			}
		}

		/// <summary>
		/// Holds each non-digit character that CompareMultipart has met, so each one triggers the
		/// error log only the first time it is seen.
		/// </summary>
		private static List<char> _unexpectedCharsFoundOnExecId = new List<char>();

		public static int Compare(string a, string b)
		{
			// Null and empty are treated alike and sort below any non-empty ID.
			if (string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b))
			{
				return 0;
			}
			if (string.IsNullOrEmpty(b))
			{
				return 1;
			}
			if (string.IsNullOrEmpty(a))
			{
				return -1;
			}
			bool aIsMultipart = a.IndexOfAny(EXECID_SEPARATORS) != -1;
			bool bIsMultipart = b.IndexOfAny(EXECID_SEPARATORS) != -1;
			// Both IDs must pass this test to use the BVSP rule; an ID of 9 characters or fewer
			// falls through to the mixed case.
			if (!aIsMultipart && !bIsMultipart && a.Length > 9 && b.Length > 9)
			{
				return CompareBvsp(a, b);
			}
			if (aIsMultipart && bIsMultipart)
			{
				return CompareBmf(a, b);
			}
			int result = CompareMultipart(a, b);
			string relation = ((result > 0) ? ">" : ((result >= 0) ? "==" : "<"));
			Logging.Log.Warning("ExecIDs incompatíveis ou inválidos. Não foi possível determinar se são BVSP ou BM&F: {0} {1} {2}", a, relation, b);
			return result;
		}

		private static int CompareBvsp(string a, string b)
		{
			// Removes a leading yyyyMMdd of the current local date, but only when more than 9
			// characters remain afterwards, so Substring(9) below stays valid.
			if (_filterBvspExecIdDate)
			{
				string todayPrefix = DateTime.Now.ToString("yyyyMMdd");
				if (a.StartsWith(todayPrefix) && a.Length > 17)
				{
					a = a.Substring(8);
				}
				if (b.StartsWith(todayPrefix) && b.Length > 17)
				{
					b = b.Substring(8);
				}
			}
			// The first 9 characters are checked as a time field by CheckBvspExecId but do not
			// affect the order.
			string suffixA = a.Substring(9);
			string suffixB = b.Substring(9);
			int result;
			// Longer suffix wins, so digit suffixes without leading zeros sort numerically; for
			// example "100" against "99" gives 1, where a plain string compare would give -1.
			if (suffixA.Length > suffixB.Length)
			{
				result = 1;
			}
			else if (suffixB.Length > suffixA.Length)
			{
				result = -1;
			}
			else
			{
				result = string.Compare(suffixA, suffixB);
			}
			CheckBvspExecId(a, b, result);
			// Each side is validated and logged from its own point of view, so the relation is
			// negated for the second call.
			CheckBvspExecId(b, a, -result);
			return result;
		}

		/// <summary>
		/// Checks that positions 0-5 read as a valid hhmmss value and that the listed positions up
		/// to index 9 are digits; the caller guarantees length above 9.
		/// </summary>
		private static void CheckBvspExecId(string a, string other, int compResult)
		{
			string msg = null;
			if (a[0] > '2' || (a[0] == '2' && a[1] > '3'))
			{
				msg = string.Format("Invalid ExecID compared using CompareBVSP() method. More than 24 hours in day or invalid number '{0}'", a.Substring(0, 2));
			}
			else if (a[2] > '5')
			{
				msg = string.Format("Invalid ExecID compared using CompareBVSP() method. More than 60 minutes in hour or invalid number '{0}'", a.Substring(2, 2));
			}
			else if (a[4] > '5')
			{
				msg = string.Format("Invalid ExecID compared using CompareBVSP() method. More than 60 seconds in minute or invalid number '{0}'", a.Substring(4, 2));
			}
			else if (a[0] < '0' || a[1] < '0' || a[1] > '9' || a[2] < '0' || a[3] < '0' || a[3] > '9' || a[4] < '0' || a[6] < '0' || a[6] > '9' || a[7] < '0' || a[7] > '9' || a[8] < '0' || a[8] > '9' || a[9] < '0' || a[9] > '9')
			{
				msg = string.Format("Invalid ExecID compared using CompareBVSP() method. Invalid number '{0}'", a.Substring(0, 9));
			}
			if (msg != null)
			{
				if (_numWarningsPrint >= MAX_WARNINGS_PRINT)
				{
					// Example: the 10th warning at 10:00 stamps no new time, so warnings at 10:05
					// are dropped, and one at 10:16 resets the counter and starts a new batch.
					if (DateTime.Now.Subtract(_lastWarningTime) < MIN_WARNINGS_INTERVAL)
					{
						return;
					}
					_numWarningsPrint = 0;
				}
				if (_numWarningsPrint == 0)
				{
					_lastWarningTime = DateTime.Now;
				}
				Interlocked.Increment(ref _numWarningsPrint);
				string relation = ((compResult > 0) ? ">" : ((compResult >= 0) ? "==" : "<"));
				Logging.Log.Warning("{0}: {1} {2} {3}", msg, a, relation, other);
			}
		}

		private static int CompareBmf(string a, string b)
		{
			// The text after the last '_' or ':' is compared. An ID separated only by '-' is
			// compared part by part.
			int lastSeparatorA = a.LastIndexOfAny(BMF_EXECID_SEPARATORS);
			int lastSeparatorB = b.LastIndexOfAny(BMF_EXECID_SEPARATORS);
			if (lastSeparatorA == -1 || lastSeparatorB == -1)
			{
				return CompareMultipart(a, b);
			}
			string lastPartA = a.Substring(lastSeparatorA + 1);
			string lastPartB = b.Substring(lastSeparatorB + 1);
			// Longer last part wins before text is compared, so "10" ranks above "9".
			if (lastPartA.Length > lastPartB.Length)
			{
				return 1;
			}
			if (lastPartB.Length > lastPartA.Length)
			{
				return -1;
			}
			return string.Compare(lastPartA, lastPartB);
		}

		private static int CompareMultipart(string a, string b)
		{
			// Splits on all three separators, including '-', unlike CompareBmf's last-segment
			// rule.
			string[] partsA = a.Split(EXECID_SEPARATORS);
			string[] partsB = b.Split(EXECID_SEPARATORS);
			int commonCount = Math.Min(partsA.Length, partsB.Length);
			for (int i = 0; i < commonCount; i++)
			{
				int partResult;
				if (int.TryParse(partsA[i], out int numberA) && int.TryParse(partsB[i], out int numberB))
				{
					// Returns the numeric difference rather than -1/0/1; for example "1-20"
					// against "1-3" yields 17.
					partResult = numberA - numberB;
				}
				else
				{
					bool unknownCharAdded = false;
					partResult = string.CompareOrdinal(partsA[i], partsB[i]);
					string bothParts = partsA[i] + partsB[i];
					for (int j = 0; j < bothParts.Length; j++)
					{
						char c = bothParts[j];
						if (!char.IsNumber(c) && !_unexpectedCharsFoundOnExecId.Contains(c))
						{
							_unexpectedCharsFoundOnExecId.Add(c);
							unknownCharAdded = true;
						}
					}
					if (unknownCharAdded)
					{
						Logging.Log.Error("Unknown character(s) received on ExecID ({0})", Common.Print.PrintEnumerable(_unexpectedCharsFoundOnExecId, ""));
					}
				}
				if (partResult != 0)
				{
					return partResult;
				}
			}
			// When all shared parts are equal, the ID with more parts is larger.
			if (partsA.Length > partsB.Length)
			{
				return 1;
			}
			if (partsA.Length < partsB.Length)
			{
				return -1;
			}
			return 0;
		}
	}

}
