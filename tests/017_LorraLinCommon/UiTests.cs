/*
 * Tests UI helpers. SortableBindingList saves its sort state to XML and loads it back, and it
 * sorts stably by comparison. CompositeDataSync refreshes fully or only when outdated.
 * ToLocalAssumeUtc converts times, and ListDataSync2 applies a Clear made on a worker thread at
 * its next Update.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using Xunit;

namespace LorraLin.Tests.LorraLinCommon
{
	[Collection("LorraLin.Common")]
	public class UiTests
	{
		public class Row
		{
			public string Name { get; set; }
			public int Value { get; set; }
		}

		[Fact]
		public void SavedSortIsRestoredAndSortReappliesIt()
		{
			var doc = new XmlDocument();
			var elem = doc.CreateElement("Form");
			var saved = new SortableBindingList<Row>();
			// The sort is set on an empty list. Its property and direction are what SaveState
			// writes under "List/Sort".
			saved.ApplySortCore("Value", ListSortDirection.Descending);
			saved.SaveState(doc, elem, "List/Sort");

			var list = new SortableBindingList<Row> { new Row { Name = "a", Value = 1 }, new Row { Name = "b", Value = 3 } };
			// LoadState applies the saved sort right away: Value descending puts b (3) before a
			// (1).
			list.LoadState(doc, Xml.GetElement(doc, elem, "List/Sort"), new DataGridView());
			Assert.Equal("Value", list.SortProperty.Name);
			Assert.Equal(new[] { "b", "a" }, list.Select(r => r.Name));

			list.Add(new Row { Name = "c", Value = 2 });
			// c (2) was appended at the end. Sort reapplies Value descending, which gives b, c, a.
			// GetCompareValue returns the sort property's value as text, "3" for b.
			list.Sort();
			Assert.Equal(new[] { "b", "c", "a" }, list.Select(r => r.Name));
			Assert.Equal("3", list.GetCompareValue(list[0]));

			// Nothing saved: the order stays.
			list.LoadState(doc, null, new DataGridView());
			// A null element means nothing to load, so the list keeps its order.
			Assert.Equal(new[] { "b", "c", "a" }, list.Select(r => r.Name));
		}

		[Fact]
		public void SortByComparisonKeepsTheOrderOfEqualItems()
		{
			var list = new SortableBindingList<Row> { new Row { Name = "x", Value = 2 }, new Row { Name = "y", Value = 1 }, new Row { Name = "z", Value = 2 } };
			// x and z both have Value 2. A stable sort keeps x before z.
			list.Sort((a, b) => a.Value.CompareTo(b.Value));
			Assert.Equal(new[] { "y", "x", "z" }, list.Select(r => r.Name));
		}

		[Fact]
		public void FullRefreshOfOneSyncOnlyIfOutdatedSkipsASyncHoldingAsManyItems()
		{
			var parent = new CompositeDataSync<string, Row>(r => r.Name);
			parent.AddOrUpdate(new Row { Name = "a" });
			parent.AddOrUpdate(new Row { Name = "b" });
			var child = new CompositeDataSync<string, Row>(r => r.Name);
			child.AddOrUpdate(new Row { Name = "x" });
			child.AddOrUpdate(new Row { Name = "y" });

			// The child holds as many items as the parent (2), so the conditional refresh is
			// skipped. After y is removed the child holds 1, so the refresh runs: it adds a and b
			// and keeps x.
			parent.FullRefresh(child, onlyIfCacheOutdated: true);
			Assert.Equal(2, child.Count);

			child.Remove("y");
			parent.FullRefresh(child, onlyIfCacheOutdated: true);
			Assert.Equal(new[] { "a", "b", "x" }, child.Data.Select(r => r.Name).OrderBy(n => n));

			// A forced refresh leaves the count at 3 this time.
			parent.FullRefresh(child);
			Assert.Equal(3, child.Count);
		}

		[Fact]
		public void ToLocalAssumeUtcTakesAnUnspecifiedTimeAsUtc()
		{
			var utc = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
			// An Unspecified time is read as UTC. A time already converted to Local comes back
			// unchanged.
			Assert.Equal(utc.ToLocalTime(), DateTime.SpecifyKind(utc, DateTimeKind.Unspecified).ToLocalAssumeUtc());
			Assert.Equal(utc.ToLocalTime(), utc.ToLocalTime().ToLocalAssumeUtc());
		}

		[Fact]
		public void ListSyncClearedOffTheUiThreadEmptiesTheListAtItsUpdate()
		{
			using (var control = new Control())
			{
				// Reading Handle forces the control's window to be created before the sync gets
				// the control.
				var handle = control.Handle;
				var list = new System.Collections.Generic.List<Row>();
				var sync = new ListDataSync2<string, Row>(r => r.Name, list, control, "t");
				sync.AddOrUpdate(new Row { Name = "a" });
				sync.Update();
				Assert.Single(list);
				// Clear runs on another thread. The list empties only at the Update on this
				// thread.
				var clear = new System.Threading.Thread(sync.Clear);
				clear.Start();
				clear.Join();
				sync.Update();
				Assert.Empty(list);
			}
		}
	}
}
