using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Times nested regions: Start opens a region inside the one still open, End closes the
	/// innermost. When the outermost region ends, AllMeasurementsEnded gets its tree. The static
	/// forms accept a null stopwatch and then do nothing.
	/// </summary>
	public class MultilevelStopwatch
	{
		public class Measurement
		{
			public string RegionName;
			/// <summary>
			/// Start, counted from the start of the outermost region.
			/// </summary>
			public TimeSpan AbsStart;
			public TimeSpan Time;
			/// <summary>
			/// From this region's start to its first child's start (zero without children).
			/// </summary>
			public TimeSpan TimeToNext;
			public readonly List<Measurement> Children = new List<Measurement>();
		}

		private readonly Stopwatch _stopwatch = new Stopwatch();
		private readonly Stack<Measurement> _open = new Stack<Measurement>();

		public event Deleg<object, Measurement> AllMeasurementsEnded;

		public static void Start(MultilevelStopwatch stopwatch, string regionName)
		{
			if (stopwatch != null)
				stopwatch.StartRegion(regionName);
		}

		public static void End(MultilevelStopwatch stopwatch)
		{
			if (stopwatch != null)
				stopwatch.EndRegion();
		}

		public static IDisposable StartGuardian(MultilevelStopwatch stopwatch, string regionName)
		{
			Start(stopwatch, regionName);
			return Guardian.Guard(() => End(stopwatch));
		}

		public static IDisposable StartGuardian(MultilevelStopwatch stopwatch, string format, params object[] args)
		{
			return StartGuardian(stopwatch, string.Format(format, args));
		}

		private void StartRegion(string regionName)
		{
			lock (_open)
			{
				if (_open.Count == 0)
					_stopwatch.Restart();
				var measurement = new Measurement { RegionName = regionName, AbsStart = _stopwatch.Elapsed };
				if (_open.Count != 0)
				{
					var parent = _open.Peek();
					if (parent.Children.Count == 0)
						parent.TimeToNext = measurement.AbsStart - parent.AbsStart;
					parent.Children.Add(measurement);
				}
				_open.Push(measurement);
			}
		}

		private void EndRegion()
		{
			Measurement root = null;
			lock (_open)
			{
				if (_open.Count == 0)
					return;
				var measurement = _open.Pop();
				measurement.Time = _stopwatch.Elapsed - measurement.AbsStart;
				if (_open.Count == 0)
					root = measurement;
			}
			if (root != null && AllMeasurementsEnded != null)
				AllMeasurementsEnded(this, root);
		}
	}

	/// <summary>
	/// MultilevelStopwatch.StartGuardian in the form stopwatch.StartGuardian(regionName), which
	/// works on a null stopwatch too.
	/// </summary>
	public static class MultilevelStopwatchExtensions
	{
		/// <summary>Start and End as callers write them (stopwatch.Start(name)), on a null stopwatch too.</summary>
		public static void Start(this MultilevelStopwatch stopwatch, string regionName)
		{
			MultilevelStopwatch.Start(stopwatch, regionName);
		}

		public static void End(this MultilevelStopwatch stopwatch)
		{
			MultilevelStopwatch.End(stopwatch);
		}

		public static IDisposable StartGuardian(this MultilevelStopwatch stopwatch, string regionName)
		{
			return MultilevelStopwatch.StartGuardian(stopwatch, regionName);
		}
	}
}
