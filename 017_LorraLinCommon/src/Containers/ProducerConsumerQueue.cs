using System;
using System.Collections.Generic;
using System.Threading;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Containers
{
    /// <summary>
    /// What ProducerConsumerQueue&lt;T&gt; has in common whatever its item type.
    /// </summary>
    public abstract class ProducerConsumerQueue
    {
        /// <summary>
        /// How queued items reach the consumer. Inline hands each item to the callback at once on
        /// the producer's thread; ThreadInConsumeMethod leaves it to a thread of the caller's that
        /// calls Dequeue; every other method delivers the items in order on the queue's own
        /// consumer thread.
        /// </summary>
        public enum ConsumeMethod
        {
            Inline,
            SingleConsumer,
            SeparateThread,
            Thread,
            Loop,
            LastOne,
            ThreadInConsumeMethod,
        }

        /// <summary>
        /// For queues that receive items in bursts: a consumer thread that waits between bursts.
        /// </summary>
        public static readonly ConsumeMethod BurstyLoopSleepOptions = ConsumeMethod.Loop;

        protected readonly object _syncRoot = new object();

        protected ProducerConsumerQueue(string queueName)
        {
            QueueName = queueName;
        }

        public string QueueName { get; }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }
    }

    /// <summary>
    /// Decides whether an item is queued, given the items already waiting.
    /// </summary>
    public interface IProducerConsumerQueueFilter<T>
    {
        bool Accept(IEnumerable<T> queuedItems, T item);
    }

    /// <summary>
    /// Queues an item only when an equal one is not already waiting.
    /// </summary>
    public class ItemExistsFilter<T> : IProducerConsumerQueueFilter<T>
    {
        public bool Accept(IEnumerable<T> queuedItems, T item)
        {
            foreach (var queued in queuedItems)
                if (EqualityComparer<T>.Default.Equals(queued, item))
                    return false;
            return true;
        }
    }

    /// <summary>
    /// Thread-safe FIFO between producers and one consumer. A queue that grows past
    /// QueueSizeWarning (then past that size times QueueSizeAdaptiveWarningMultiplier, and so on)
    /// or whose oldest item waited longer than QueueDelayWarning ticks is reported through
    /// CommonLogger; the warning level comes back down once the size fell by
    /// SizeDecreaseBeforeWarning.
    /// </summary>
    public class ProducerConsumerQueue<T> : ProducerConsumerQueue, IQueue<T, T>
    {
        private readonly Queue<tuple<T, long>> _items = new Queue<tuple<T, long>>();
        private Thread _thread;
        private bool _stopped;
        private bool _consuming;
        private int _nextSizeWarning;

        public ProducerConsumerQueue(ConsumeMethod consumeMethod, string queueName)
            : base(queueName)
        {
            QueueConsumeMethod = consumeMethod;
            QueueSizeWarning = int.MaxValue;
            QueueSizeAdaptiveWarningMultiplier = 2;
            QueueDelayWarning = long.MaxValue;
        }

        public ConsumeMethod QueueConsumeMethod { get; set; }

        /// <summary>
        /// Receives each item (sender is the queue) on the consumer thread, or inline.
        /// </summary>
        public Deleg<object, T> DequeCallback { get; set; }

        public IProducerConsumerQueueFilter<T> Filter { get; set; }

        public int QueueSizeWarning
        {
            get { return _queueSizeWarning; }
            set { _queueSizeWarning = value; _nextSizeWarning = value; }
        }
        private int _queueSizeWarning;

        public double QueueSizeAdaptiveWarningMultiplier { get; set; }
        public int SizeDecreaseBeforeWarning { get; set; }
        public long QueueDelayWarning { get; set; }

        public void SetQueueSizeWarning(int queueSizeWarning, double queueSizeWarningMultiplier)
        {
            QueueSizeWarning = queueSizeWarning;
            QueueSizeAdaptiveWarningMultiplier = queueSizeWarningMultiplier;
        }

        public int Count
        {
            get { lock (_syncRoot) return _items.Count; }
        }

        public void Enqueue(T item)
        {
            if (QueueConsumeMethod == ConsumeMethod.Inline)
            {
                Deliver(item);
                return;
            }
            lock (_syncRoot)
            {
                if (Filter != null && !Filter.Accept(QueuedItems(), item))
                    return;
                _items.Enqueue(tuple.Make(item, DateTime.UtcNow.Ticks));
                CheckSizeWarning();
                if (_thread == null && DequeCallback != null && QueueConsumeMethod != ConsumeMethod.ThreadInConsumeMethod)
                    StartThread(QueueName, DequeCallback);
                Monitor.PulseAll(_syncRoot);
            }
        }

        /// <summary>
        /// Waits for an item; default(T) once the queue is stopped.
        /// </summary>
        public T Dequeue()
        {
            lock (_syncRoot)
            {
                while (_items.Count == 0 && !_stopped)
                    Monitor.Wait(_syncRoot);
                if (_items.Count == 0)
                    return default(T);
                var item = _items.Dequeue();
                CheckDelayWarning(item.Second);
                Monitor.PulseAll(_syncRoot);
                return item.First;
            }
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _items.Clear();
                _nextSizeWarning = QueueSizeWarning;
                Monitor.PulseAll(_syncRoot);
            }
        }

        /// <summary>
        /// Starts the consumer thread, which hands every item to callback until Stop.
        /// </summary>
        public void StartThreadAndKeepDequeueing(string threadName, Deleg<object, T> callback)
        {
            lock (_syncRoot)
            {
                DequeCallback = callback;
                if (_thread == null)
                    StartThread(threadName, callback);
            }
        }

        /// <summary>
        /// Ends the consumer thread after the item it is handling; waiting items are dropped.
        /// </summary>
        public void Stop()
        {
            lock (_syncRoot)
            {
                _stopped = true;
                _items.Clear();
                Monitor.PulseAll(_syncRoot);
            }
        }

        /// <summary>
        /// Returns once every queued item has been handed to the consumer and handled. The caller
        /// may hold SyncRoot: waiting releases it.
        /// </summary>
        public void WaitUntilEmpty()
        {
            lock (_syncRoot)
            {
                while ((_items.Count != 0 || _consuming) && _thread != null && !_stopped
                    && _thread != Thread.CurrentThread)
                    Monitor.Wait(_syncRoot);
            }
        }

        private IEnumerable<T> QueuedItems()
        {
            foreach (var item in _items)
                yield return item.First;
        }

        private void StartThread(string threadName, Deleg<object, T> callback)
        {
            _stopped = false;
            _thread = new Thread(() => ConsumeLoop(callback)) { Name = threadName, IsBackground = true };
            _thread.Start();
        }

        private void ConsumeLoop(Deleg<object, T> callback)
        {
            while (true)
            {
                T item;
                lock (_syncRoot)
                {
                    _consuming = false;
                    Monitor.PulseAll(_syncRoot);
                    while (_items.Count == 0 && !_stopped)
                        Monitor.Wait(_syncRoot);
                    if (_stopped)
                    {
                        _thread = null;
                        return;
                    }
                    var queued = _items.Dequeue();
                    CheckDelayWarning(queued.Second);
                    item = queued.First;
                    _consuming = true;
                }
                try
                {
                    callback(this, item);
                }
                catch (Exception ex)
                {
                    CommonLogger.Logger.Exception("ProducerConsumerQueue [{0}]: error handling an item", ex, QueueName);
                }
            }
        }

        private void Deliver(T item)
        {
            var callback = DequeCallback;
            if (callback != null)
                callback(this, item);
        }

        private void CheckSizeWarning()
        {
            int count = _items.Count;
            if (count >= _nextSizeWarning)
            {
                CommonLogger.Logger.Warning("ProducerConsumerQueue [{0}] holds {1} items", QueueName, count);
                _nextSizeWarning = (int)Math.Min(int.MaxValue, Math.Max(count + 1, _nextSizeWarning * QueueSizeAdaptiveWarningMultiplier));
            }
            else if (_nextSizeWarning > QueueSizeWarning && count + SizeDecreaseBeforeWarning < _nextSizeWarning / QueueSizeAdaptiveWarningMultiplier)
            {
                _nextSizeWarning = Math.Max(QueueSizeWarning, (int)(_nextSizeWarning / QueueSizeAdaptiveWarningMultiplier));
            }
        }

        private void CheckDelayWarning(long enqueuedTicks)
        {
            long delay = DateTime.UtcNow.Ticks - enqueuedTicks;
            if (delay > QueueDelayWarning)
                CommonLogger.Logger.Warning("ProducerConsumerQueue [{0}]: item waited {1}", QueueName, TimeSpan.FromTicks(delay));
        }
    }
}
