/*
 * Checks VirtualOrderXmlSerialization and the VirtualExecReport copy. An order written to an XML
 * node must read back with the same settings and then write identical XML. A default order must
 * round-trip, and an element of another name must read as null. Fractions must read back under
 * pt-BR. Changing a copied report must not touch its source.
 */
using System;
using System.Xml;
using IxnoZa.Serialization;
using IxnoZa.Structures;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class VirtualOrderSerializationTests
	{
		/// <summary>
		/// Builds a new serializer on the given document for each node it writes.
		/// </summary>
		private static XmlNode Serialize(XmlDocument doc, VirtualOrder vo)
		{
			return new VirtualOrderXmlSerialization(doc).Serialize(vo);
		}

		[Fact]
		public void OrderWrittenToXmlReadsBackWithTheSameSettings()
		{
			var vo = new VirtualOrder();
			vo.TargetStrategy = StrategyAlgorithm.VWAP;
			vo.SpreadMethod = SpreadMethod.Ratio;
			vo.Symbols.Add("PETR4");
			vo.Symbols.Add("VALE3");
			vo.OrderQtys.Add(100);
			vo.OrderQtys.Add(200);
			vo.PriceLimits.Add(10.5);
			vo.PriceLimits.Add(11.25);
			vo.MaxReplacement = 7;
			vo.IgnoreCumQuantity = true;
			vo.SigmaTol = 0.75f;
			vo.StartTime = new DateTime(2024, 3, 28, 10, 15, 0);

			var doc = new XmlDocument();
			XmlNode node = Serialize(doc, vo);
			// A separate serializer on the same document reads the node back.
			VirtualOrder back = new VirtualOrderXmlSerialization(doc).Deserialize(node);

			Assert.Equal(StrategyAlgorithm.VWAP, back.TargetStrategy);
			Assert.Equal(SpreadMethod.Ratio, back.SpreadMethod);
			Assert.Equal(new[] { "PETR4", "VALE3" }, back.Symbols);
			Assert.Equal(new long[] { 100, 200 }, back.OrderQtys);
			Assert.Equal(new[] { 10.5, 11.25 }, back.PriceLimits);
			Assert.Equal(7, back.MaxReplacement);
			Assert.True(back.IgnoreCumQuantity);
			Assert.Equal(0.75f, back.SigmaTol);
			// Only the time of day is kept: it reads back as that time today.
			Assert.Equal(DateTime.Today.Add(vo.StartTime.TimeOfDay), back.StartTime);
			// Writing the read-back order again must give identical XML, so no setting is lost or
			// reformatted between write and read.
			Assert.Equal(node.OuterXml, Serialize(doc, back).OuterXml);
		}

		[Fact]
		public void NewOrderRoundTripsAndOtherElementsAreNotOrders()
		{
			var doc = new XmlDocument();
			XmlNode node = Serialize(doc, new VirtualOrder());
			var serialization = new VirtualOrderXmlSerialization(doc);

			// A default order must also survive write, read and write unchanged.
			Assert.Equal(node.OuterXml, Serialize(doc, serialization.Deserialize(node)).OuterXml);
			// Only an order element is read as an order: an element named RealOrder gives null.
			Assert.Null(serialization.Deserialize(doc.CreateElement("RealOrder")));
		}

		[Fact]
		public void FractionsReadBackUnderThePortugueseCulture()
		{
			var vo = new VirtualOrder { Rate = 0.5f, BidPQty = 2.5f };
			var doc = new XmlDocument();
			XmlNode node = Serialize(doc, vo);
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// pt-BR writes fractions with a decimal comma. The written 0.5 and 2.5 must still
			// parse to the same values under it, and the finally restores the culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
			VirtualOrder back;
			try { back = new VirtualOrderXmlSerialization(doc).Deserialize(node); }
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
			Assert.Equal(0.5f, back.Rate);
			Assert.Equal(2.5f, back.BidPQty);
		}

		[Fact]
		public void AFillRecordedOnACopiedReportLeavesTheSourceReportAsItWas()
		{
			var source = new VirtualExecReport();
			source.LastQty = 100;
			source.LastPrice = 10.5;
			source.ExecID = "E-1";
			// The copy constructor gives a report whose fill fields change on their own: setting
			// 200, 11.25 and E-2 on the copy leaves the source at 100, 10.5 and E-1.
			var copy = new VirtualExecReport(source);
			copy.LastQty = 200;
			copy.LastPrice = 11.25;
			copy.ExecID = "E-2";

			Assert.Equal(100, source.LastQty);
			Assert.Equal(10.5, source.LastPrice);
			Assert.Equal("E-1", source.ExecID);
			Assert.Equal(200, copy.LastQty);
			Assert.Equal("E-2", copy.ExecID);
		}
	}
}
