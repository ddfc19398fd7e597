using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
	/// <summary>
	/// This receiver fetches data from the socket asynchronously using two buffers.
	/// 
	/// If ThreadType is set to ShortLived or LongLived, receiving starts as soon as a receiver is added.
	/// </summary>
	public class DualAsyncTcpReceiver : ITcpReceiver, ICloneable
	{
		/// <summary>
		/// Marks which of the two buffers a receive fills, and whether a synchronously completed
		/// receive must be queued instead of processed inline.
		/// </summary>
		private class ReceiveData
		{
			public int BufferIndex;
			public bool QueueIfCompletedSynchronously;
			/// <summary>The socket the receive was issued on.</summary>
			public System.Net.Sockets.TcpClient Socket;

			public ReceiveData(int bufferIndex, bool queueIfCompletedSynchronously)
			{
				BufferIndex = bufferIndex;
				QueueIfCompletedSynchronously = queueIfCompletedSynchronously;
			}
		}

		public object Clone()
		{
			return new DualAsyncTcpReceiver(this);
		}

		////////////////////////////////////////////////////////////////////////////////

		public event Deleg<object, DataReceivedInFullLoadArgs> DataReceivedInFullLoad;

		public event Deleg<object, QueueUpdatedArgs> QueueUpdated;

		public class DataReceivedInFullLoadArgs
		{
			public int BytesReceived;
			public int BufferIndex;
			public TimeSpan FullLoadTime;
			/// <summary>
			/// Longest time a single chunk of data to be processed was in the queue.
			/// </summary>
			public TimeSpan WorstQueueWait;
			/// <summary>
			/// The UTC time when data in the queue was outdated the longest.
			/// </summary>
			public DateTime WorstQueueWaitTime;
		}

		public class QueueUpdatedArgs
		{
			public int QueuedBytes;
			public int QueuedBuffers;
		}

		////////////////////////////////////////////////////////////////////////////////

		#region Private Fields
		private bool _active;
		private bool _traceLogging;
		private bool _processThreadActive;

		private byte[][] _buffers;
		private TcpClient _receiver;

		private Queue<QueuedData> _queuedData = new Queue<QueuedData>();
		private ThreadTypes _threadType;
		/// <summary>
		/// Total size of the queued buffers.
		/// </summary>
		private int _numQueuedBytes;
		/// <summary>
		/// MinValue makes the first measured queue wait always count as the worst; it is reset
		/// after each DataReceivedInFullLoad report.
		/// </summary>
		private TimeSpan _worstQueueWait = TimeSpan.MinValue;
		private DateTime _worstQueueWaitTime = DateTime.MinValue;
		#endregion

		#region Constructors

		public DualAsyncTcpReceiver()
		{
			_buffers = new byte[2][];
			// Two equal buffers let one receive fill the other buffer while the processing thread
			// still works on the first.
			_buffers[0] = new byte[0x20000];	// 131,072 bytes
			_buffers[1] = new byte[0x20000];
		}

		/// <summary>
		/// The copy gets fresh buffers and an empty queue, but shares _receiver, so AddReceiver on
		/// the clone throws if the source already had one.
		/// </summary>
		public DualAsyncTcpReceiver(DualAsyncTcpReceiver other)
			: this()
		{
			_active = other._active;
			_traceLogging = other._traceLogging;
			_processThreadActive = other._processThreadActive;
			_receiver = other._receiver;
			_threadType = other._threadType;
			_worstQueueWait = other._worstQueueWait;
		}

		#endregion

		#region Properties

		#endregion Properties

		#region Fields

		public bool IsShared
		{
			get { return false; }
		}

		public bool Active
		{
			get { return _active; }
		}

		/// <summary>
		/// If true, trace log entries are written, including the thread id they are logged from. Useful for debugging.
		/// </summary>
		public bool TraceLogging
		{
			get { return _traceLogging; }
			set { _traceLogging = value; }
		}


		public string Name
		{
			get { return "DualAsyncTcpReceiver"; }
		}
		#endregion Fields

		#region Methods

		public ThreadTypes ThreadType
		{
			get { return _threadType; }
			set { _threadType = value; }
		}

		#endregion Methods

		#region ITcpReceiver Members

		public void AddReceiver(TcpClient receiver)
		{
			// Only one client per instance, since the two buffers and the queue belong to a single
			// stream.
			if (_receiver != null)
				throw new InvalidOperationException("A receiver is already assigned to this DualAsyncTcpReceiver. Can't assign another.");
			_receiver = receiver;

			switch (_threadType)
			{
				case ThreadTypes.ShortLived:
				case ThreadTypes.LongLived:
					StartThread();
					break;
			}
		}

		public bool RemoveReceiver(TcpClient receiver)
		{
			if (_receiver != receiver)
				return false;
			_receiver = null;
			// Clearing the flag lets a later receiver start processing; a receive still pending on
			// the old socket is dropped when it completes (OnReceive).
			_processThreadActive = false;
			return true;
		}

		public bool ContainsReceiver(TcpClient receiver)
		{
			return _receiver == receiver;
		}

		#endregion ITcpReceiver Members

		#region private and internal methods

		public void StartThread()
		{
			if (_processThreadActive)
				Log.Error("Processing thread was already active when calling DualAsyncTcpReceiver.StartThread_internal()");

			// The first receive uses buffer 0 and is processed directly even if it completes
			// synchronously, since no processor is active yet to drain a queue.
			ReceiveData data = new ReceiveData(0, false);

			ScheduleReceive(data);
		}

        /// <summary>
        /// This overload matches WaitCallback so ThreadPool.QueueUserWorkItem can call it.
        /// </summary>
        private void ScheduleReceive(object state)
        {
            var data          = (ReceiveData) state;
            ScheduleReceive(data);
        }

		private void ScheduleReceive(ReceiveData data)
		{
			try
			{
				var receiver     = _receiver;
				if (receiver == null)
					return;

				DeadlockMonitor.RemoveCurrentThread();
				if (_traceLogging)
					Log.Trace("DualAsyncTcpReceiver[{0}] - BeginReceive( data.BufferIndex={1} )", Thread.CurrentThread.ManagedThreadId, data.BufferIndex);
				data.Socket = receiver.DotNetTcpClient;
				receiver.BeginReceive(_buffers[data.BufferIndex], OnReceive, data);
			}
			catch (Exception ex)
			{
				Log.Exception("Error in DualAsyncTcpReceiver.ScheduleReceive()", ex);
			}
			DeadlockMonitor.RemoveCurrentThread();
		}

		private void OnReceive(IAsyncResult ar)
		{
			try
			{
				var receiver     = _receiver;
				if (receiver == null)
					return;

                using (ThreadTracker.AddCurrentThreadGuardian("DualAsyncTcpReceiver.OnReceive()"))
                {
                    DeadlockMonitor.NotifyCurrentThreadAlive();

				    ReceiveData     data	= (ReceiveData)ar.AsyncState;
					// A receive issued on an earlier socket of the client (stopped and started again
					// since) ends here: the new socket has a receive of its own, and a second one
					// would fill the same buffers.
					if (data.Socket != receiver.DotNetTcpClient)
						return;
				    int             bytesRead	= receiver.EndReceive(ar);
					// Zero bytes means the remote side closed; no further receive is issued, so
					// the loop ends.
					if (bytesRead == 0)
					{
						if (_traceLogging)
							Log.Trace("DualAsyncTcpReceiver[{2}] - receiver.EndReceive - bytesRead={0:N0} CompletedSynchronously={1}", bytesRead, ar.CompletedSynchronously, Thread.CurrentThread.ManagedThreadId);
						return;
					}

					// If the read didn't complete immediately we can use the normal receive-approach that processes it in another thread.
					bool forceQueue = data.QueueIfCompletedSynchronously && ar.CompletedSynchronously;
					if (!_processThreadActive && !forceQueue)
					{
						if (_traceLogging)
						{
							Log.Trace("DualAsyncTcpReceiver[{0}] - OnReceive - No thread processing - bytesRead={1:N0} processThreadActive={2} forceQueue={3} CompletedSynchronously={4} BufferIndex={5}", Thread.CurrentThread.ManagedThreadId, bytesRead, _processThreadActive, forceQueue, ar.CompletedSynchronously, data.BufferIndex);
						}

						// The flag is set before the next receive is issued, so if that receive
						// completes at once it queues its data instead of starting a second
						// processor.
						_processThreadActive	= true;
						// The next receive fills the other buffer, (0+1)%2 = 1 or (1+1)%2 = 0,
						// because this buffer is still being processed.
						ScheduleReceive(new ReceiveData((data.BufferIndex+1) % 2, true));
						ProcessBufferAndQueuedData(data.BufferIndex, bytesRead);
					}
					else
					{
						// We only want to schedule the next receive if the receive is normal, it is not if it is coming from our call to scheduleReceive() just above
						bool scheduledReceive = QueueData(data.BufferIndex, bytesRead, !forceQueue);
						if (!scheduledReceive)
						{
							if (!forceQueue)
							{
								ScheduleReceive(new ReceiveData(data.BufferIndex, false));
							}
							else
							{
								if (_traceLogging)
								{
                                    Log.Trace("DualAsyncTcpReceiver[{4}] - OnReceive - Receive will be scheduled in ThreadPool - bytesRead={0:N0} processThreadActive={1} scheduledReceive={2} CompletedSynchronously={3}", bytesRead, _processThreadActive, scheduledReceive, ar.CompletedSynchronously, Thread.CurrentThread.ManagedThreadId);
								}

								// A synchronous completion reschedules from a pool thread to
								// unwind the stack before the next BeginReceive.
								ThreadPool.QueueUserWorkItem(this.ScheduleReceive, new ReceiveData(data.BufferIndex, false));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception("Unexpected error in DualAsyncTcpReceiver.OnReceive()", ex);
				// Without clearing the flag, later receives would queue forever with no thread to
				// drain them.
				_processThreadActive = false;
			}
			DeadlockMonitor.RemoveCurrentThread();
		}

		private void ProcessBufferAndQueuedData(int bufferIndex, int bytesRead)
		{
			byte[] prevBuf = _buffers[bufferIndex];
			Stopwatch st = Stopwatch.StartNew();
			var receiver     = _receiver;
			if (receiver == null)
				return;

			try
			{
				receiver.Process(new TcpClient.ProcessArgs(prevBuf, bytesRead));
			}
			catch (Exception ex)
			{
				Log.Exception("Unexpected error processing DualAsyncTcpReceiver msg", ex);
			}

			// The processor keeps draining the queue until it is empty and only then clears
			// _processThreadActive.
			int dataReceivedInFullLoadBytes = ProcessQueuedData();
			if (dataReceivedInFullLoadBytes != 0)
			{
				bytesRead += dataReceivedInFullLoadBytes;
				var dataReceivedInFullLoad = this.DataReceivedInFullLoad;
				if (dataReceivedInFullLoad != null)
				{
					DataReceivedInFullLoadArgs args     = new DataReceivedInFullLoadArgs();
					args.BytesReceived = bytesRead;
					args.BufferIndex = bufferIndex;
					args.FullLoadTime = st.Elapsed;
					args.WorstQueueWait = _worstQueueWait;
					args.WorstQueueWaitTime = _worstQueueWaitTime;
					_worstQueueWait = TimeSpan.MinValue;
					_worstQueueWaitTime = DateTime.MinValue;
					dataReceivedInFullLoad(this, args);
				}
			}
			
			if (_traceLogging)
				Log.Trace("DualAsyncTcpReceiver[{2}] - Finished processing all received data ({0:N0} bytes, {1:N0} bytes from queue, BufferIndex={3}).", bytesRead, dataReceivedInFullLoadBytes, Thread.CurrentThread.ManagedThreadId, bufferIndex);
		}

		private int ProcessQueuedData()
		{
			int dataReceivedInFullLoadBytes = 0;
			QueuedData queuedData	= null;
			while (true)
			{
				// This check runs without the lock; the re-check under the lock makes sure no item
				// is enqueued between seeing an empty queue and clearing the flag.
				if (_queuedData.Count == 0)
				{
					lock (_queuedData)
					{
						if (_queuedData.Count == 0)
						{
							_processThreadActive = false;
							return dataReceivedInFullLoadBytes;
						}
					}
				}
				lock (_queuedData)
				{
					queuedData	= _queuedData.Dequeue();	// Note we are using a Queue where Dequeue() is "Remove from Head" which gives the expected order

					// _numQueuedBytes must be changed under the same lock as the queue so
					// QueueUpdated reports matching counts.
					_numQueuedBytes -= queuedData.Bytes.Length;
					if (_queuedData.Count > 1)
						_queuedData.TrimExcess();

					var queueUpdated = this.QueueUpdated;
					if (queueUpdated != null)
					{
						QueueUpdatedArgs args     = new QueueUpdatedArgs();
						args.QueuedBytes = _numQueuedBytes;
						args.QueuedBuffers = _queuedData.Count;
						queueUpdated(this, args);
					}
				}

				TimeSpan queueTime = queuedData.QueueTime.Elapsed;
				if (queueTime > _worstQueueWait)
				{
					_worstQueueWait = queueTime;
					_worstQueueWaitTime = DateTime.UtcNow;
				}

				var pa = new TcpClient.ProcessArgs2(queuedData.Bytes, queuedData.Bytes.Length);
				pa.QueueTime = queuedData.QueueTime;

				try
				{
					var receiver     = _receiver;
					// Returns 0 rather than the running total, so when the receiver is removed
					// while draining no full-load event is raised.
					if (receiver == null)
						return 0;
					receiver.Process(pa);
				}
				catch (Exception ex)
				{
					Log.Exception("Unexpected error processing DualAsyncTcpReceiver msg", ex);
				}
				dataReceivedInFullLoadBytes += queuedData.Bytes.Length;
			}
		}

		public class QueuedData
		{
			public byte[] Bytes;
			public Stopwatch QueueTime;
		}

		private bool QueueData(int bufferIndex, int bytesRead, bool checkProcessThreadFinished)
		{
			byte[]	prevBuf			= _buffers[bufferIndex];
			// The data is copied to an exact-size array because the receive buffer is reused by
			// the next BeginReceive.
			byte[]	queuedBytes	= new byte[bytesRead];
			Array.Copy(prevBuf, 0, queuedBytes, 0, bytesRead);
			if (_traceLogging)
				Log.Trace("DualAsyncTcpReceiver[{1}] - OnReceive - Queued received data in a new trimmed buffer of {0:N0} bytes allocated (BufferIndex={2})", bytesRead, Thread.CurrentThread.ManagedThreadId, bufferIndex);

			bool switchToProcessThread = false;
			lock (_queuedData)
			{
				// Check if the thread that is processing the data finished since we started to queue this data, when we acquired the lock that is (BufferA and BufferB changed places).
				// When this happens (will happen often) we will simply process the queued data on the current thread even though we aren't really queued.
				if (checkProcessThreadFinished && !_processThreadActive)
				{
					switchToProcessThread = true;
				}
				else
				{
					QueuedData d		= new QueuedData();
					d.Bytes				= queuedBytes;
					d.QueueTime			= Stopwatch.StartNew();
					_queuedData.Enqueue(d);
					_numQueuedBytes		+= d.Bytes.Length;

					var queueUpdated = this.QueueUpdated;
					if (queueUpdated != null)
					{
						QueueUpdatedArgs args     = new QueueUpdatedArgs();
						args.QueuedBuffers = _queuedData.Count;
						args.QueuedBytes = _numQueuedBytes;
						queueUpdated(this, args);
					}
				}
			}
			if (switchToProcessThread)
			{
				_processThreadActive	= true;
				// Schedule the next receive that will be done on the other of our two buffers.
				ScheduleReceive(new ReceiveData((bufferIndex+1) % 2, true));
				// Returns true because the next receive was just issued, so the caller must not
				// issue another.
				ProcessBufferAndQueuedData(bufferIndex, bytesRead);
				return true;
			}

			return false;
		}
		#endregion private and internal methods
	}
}
