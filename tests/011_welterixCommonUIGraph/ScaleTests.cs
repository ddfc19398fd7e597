/*
 * Checks the graph scales' value-to-pixel mapping and a point series' ordering and range. A
 * `LinearScale` maps a source range onto a pixel start and span in both directions.
 * `LinearDateTimeScale` measures source values in seconds from its zero date. `Point2dSeries`
 * keeps its points sorted by X and gives the Y range of the points that fall inside an X scale.
 */
using System;
using welterix.Common.UI.Graph;
using Xunit;

namespace LorraLin.Tests.welterixCommonUIGraph
{
	public class ScaleTests
	{
		[Fact]
		public void LinearScaleMapsValueToPixelAndBack()
		{
			LinearScale scale = new LinearScale();
			scale.SrcMin = 0;
			scale.SrcMax = 10;
			scale.DstMin = 100;
			scale.DstSpan = 200;
			// 5 is halfway from 0 to 10, so it maps to 100 + 0.5 * 200 = 200.
			Assert.Equal(200, scale.SrcToDst(5));
			Assert.Equal(5, scale.DstToSrc(200));
			// `DstMax` is `DstMin` plus `DstSpan`: 100 + 200 = 300.
			Assert.Equal(300, scale.DstMax);
		}

		[Fact]
		public void DateTimeScaleCountsSecondsFromItsZero()
		{
			DateTime zero = new DateTime(2024, 1, 2);
			LinearDateTimeScale scale = new LinearDateTimeScale(zero);
			scale.SrcDateTimeMin = zero.AddHours(10);
			scale.SrcDateTimeMax = zero.AddHours(11);
			scale.DstMin = 0;
			scale.DstSpan = 360;
			// Ten hours after the zero date is 10 * 3600 = 36000 seconds.
			Assert.Equal(36000, scale.SrcMin);
			// Pixel 180 is half of 360, so it maps to half of the hour from 10:00 to 11:00, which
			// is 10:30.
			Assert.Equal(zero.AddHours(10).AddMinutes(30), scale.DstToSrcDateTime(180));
		}

		[Fact]
		public void SeriesKeepsPointsByXAndGivesYRangeInsideTheScale()
		{
			Point2dSeries series = new Point2dSeries();
			series.AddPoint(3, 30);
			series.AddPoint(1, 10);
			series.AddPoint(5, 50);
			series.AddPoint(2, 5);
			// Points added out of order come back sorted by X.
			Assert.Equal(new double[] { 1, 2, 3, 5 }, new[] { series[0].X, series[1].X, series[2].X, series[3].X });

			LinearScale x = new LinearScale();
			x.SrcMin = 1.5;
			x.SrcMax = 4;
			double minY, maxY;
			// Only X values 2 and 3 fall inside 1.5 to 4, giving Y values 5 and 30; the points at
			// 1 and 5 are left out.
			series.GetMinMaxY(x, out minY, out maxY);
			Assert.Equal(5, minY);
			Assert.Equal(30, maxY);
		}
	}
}
