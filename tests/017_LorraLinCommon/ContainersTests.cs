/*
 * Tests the copy-on-write RareWriteDictionary and RareWriteList, whose snapshots do not change
 * after later writes. It also covers DictionarySet's set-all mode and its change detection, and
 * ProducerConsumerQueue in its SingleConsumer, Inline and ThreadInConsumeMethod modes plus an item
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LorraLin.Common.Containers;
using Xunit;

namespace LorraLin.Tests.LorraLinCommon
{
	// One collection: loading assemblies from parallel test classes intermittently fails under
	// Mono 6.8 ("Method has zero rva").
	[Collection("LorraLin.Common")]
	public class ContainersTests
	{
		[Fact]
		public void RareWriteDictionaryWritesLeaveEarlierSnapshotsAndFailedAddsUnchanged()
		{
			var dictionary = new RareWriteDictionary<string, int>();
			dictionary.Add("a", 1);
			// This snapshot is taken after one add. The later add and the failed duplicate must
			// both leave it with a single entry.
			var snapshot = dictionary.StaticDictionary;

			dictionary.Add("b", 2);
			// A duplicate key throws ArgumentException and keeps the old value, 1.
			Assert.Throws<ArgumentException>(() => dictionary.Add("a", 3));

			Assert.Single(snapshot);
			Assert.Equal(2, dictionary.Count);
			Assert.Equal(1, dictionary["a"]);
		}

		[Fact]
		public void RareWriteListCanBeChangedWhileEnumerated()
		{
			var list = new RareWriteList<int> { 1, 2 };
			var snapshot = list.StaticList;

			// The loop enumerates the two items present when it starts, so adding inside it
			// appends only 10 and 20 and does not throw.
			foreach (var item in list)
				list.Add(item * 10);

			Assert.Equal(new[] { 1, 2 }, snapshot);
			Assert.Equal(new[] { 1, 2, 10, 20 }, list.ToArray());
		}

		[Fact]
		public void DictionarySetAllContainsEverythingUntilAKeyIsSet()
		{
			var set = new DictionarySet<int>(new[] { 1 });
			// In set-all mode Contains is true for any key, including 42, which was never added.
			set.SetAll();
			Assert.True(set.IsSetAll);
			Assert.True(set.Contains(42));

			// Setting a single key leaves set-all mode, so 42 is no longer contained.
			set.Set(7);
			Assert.False(set.IsSetAll);
			Assert.True(set.Contains(7));
			Assert.False(set.Contains(42));
		}

		[Fact]
		public void DictionarySetReportsWhetherNewContentsDiffer()
		{
			var set = new DictionarySet<int>(new[] { 1, 2 });
			var dictionary = set.Dictionary;

			// The same keys in a different order count as no change, and the Dictionary instance
			// is kept. A superset and a subset both count as changes, and the last call leaves
			// only 1.
			Assert.False(set.SetOnlyCheckingChanges(new[] { 2, 1 }));
			Assert.Same(dictionary, set.Dictionary);
			Assert.True(set.SetOnlyCheckingChanges(new[] { 1, 2, 3 }));
			Assert.True(set.SetOnlyCheckingChanges(new[] { 1 }));
			Assert.Equal(new[] { 1 }, set.Keys.ToArray());
		}

		[Fact]
		public void QueueDeliversItemsInOrderOnItsConsumerThreadAndWaitsUntilEmpty()
		{
			var queue = new ProducerConsumerQueue<int>(ProducerConsumerQueue.ConsumeMethod.SingleConsumer, "test");
			var received = new List<int>();
			int producerThread = Thread.CurrentThread.ManagedThreadId;
			bool otherThread = true;
			// The 1 ms sleep lets items pile up in the queue. otherThread is combined with &=, so
			// a single callback on the producer thread turns it false for good.
			queue.DequeCallback = (sender, item) =>
			{
				Thread.Sleep(1);
				otherThread &= Thread.CurrentThread.ManagedThreadId != producerThread;
				received.Add(item);
			};

			for (int i = 0; i < 20; i++)
				queue.Enqueue(i);
			// The assertions read received only after this call returns.
			queue.WaitUntilEmpty();

			Assert.Equal(Enumerable.Range(0, 20), received);
			Assert.True(otherThread);
		}

		[Fact]
		public void InlineQueueHandsItemsOverAtOnce()
		{
			var queue = new ProducerConsumerQueue<string>(ProducerConsumerQueue.ConsumeMethod.Inline, "inline");
			string received = null;
			// Inline mode runs the callback inside Enqueue, so received is already set and Count
			// is 0 when Enqueue returns.
			queue.DequeCallback = (sender, item) => received = item;

			queue.Enqueue("x");

			Assert.Equal("x", received);
			Assert.Equal(0, queue.Count);
		}

		[Fact]
		public void DequeueWaitsForItemsAndReturnsDefaultOnceStopped()
		{
			// With ThreadInConsumeMethod the caller dequeues. Dequeue blocks until the producer
			// adds items about 50 ms later, and returns default, here null, after Stop.
			var queue = new ProducerConsumerQueue<string>(ProducerConsumerQueue.ConsumeMethod.ThreadInConsumeMethod, "manual");
			var producer = new Thread(() => { Thread.Sleep(50); queue.Enqueue("a"); queue.Enqueue("b"); });
			producer.Start();

			Assert.Equal("a", queue.Dequeue());
			Assert.Equal("b", queue.Dequeue());
			queue.Stop();
			Assert.Null(queue.Dequeue());
		}

		[Fact]
		public void FilterKeepsEqualItemFromBeingQueuedTwice()
		{
			var queue = new ProducerConsumerQueue<int>(ProducerConsumerQueue.ConsumeMethod.ThreadInConsumeMethod, "filtered");
			// ItemExistsFilter refuses an item equal to one already queued, so 5, 5, 6 leaves two
			// items.
			queue.Filter = new ItemExistsFilter<int>();

			queue.Enqueue(5);
			queue.Enqueue(5);
			queue.Enqueue(6);

			Assert.Equal(2, queue.Count);
		}
	}
}
