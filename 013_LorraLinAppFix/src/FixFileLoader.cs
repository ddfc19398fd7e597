/*
 * Replays a FIX log file line by line: each line has any leading timestamp stripped, is decoded
 * into a message through the factory, and is handed to MessageBytes subscribers and then to
 * ProcessMsg. ProcessMsg calls OnMessage and then a typed virtual hook chosen by MsgType. That
 * processing runs either on the loading thread or on one consumer thread fed by a
 * producer-consumer queue when UseDecodingAndProcessingThreads is on. Between lines the loop
 * checks Cancel, waits on a pause/step gate driven by a loading form, and feeds each message's
 * SendingTime to a pacing helper. File start, progress and finish are reported through events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
	public class FixFileLoader : ILogLoader
	{
		/// <summary>
		/// Untyped base for the message wrappers; CreateFrom infers T from its argument, so
		/// CreateFrom((INewOrderSingle)msg) gives a MessageArgs&lt;INewOrderSingle&gt;.
		/// </summary>
		public class MessageArgs
		{
			public IMessage MessageBase;

			public static MessageArgs<T2> CreateFrom<T2>(T2 msg) where T2 : LorraLin.Fix.IMessage
			{
				return new MessageArgs<T2>(msg);
			}
		}

		public class MessageArgs<T> : MessageArgs where T : LorraLin.Fix.IMessage
		{
			public T Message;

			/// <summary>
			/// Stores the message in both the typed field and the inherited MessageBase, so a
			/// handler can read it either way.
			/// </summary>
			public MessageArgs(T msg)
			{
				Message = msg;
				MessageBase = msg;
			}
		}

		private static readonly char[] AFTER_SECONDS_SEPARATOR = new char[3] {
			' ',
			'.',
			':'
		};

		private static readonly char[] AFTER_MILISECOND_SEPARATOR = new char[2] {
			' ',
			':'
		};

		private int _numLoadedItems;

		/// <summary>
		/// Only the length is used, as the FileStream buffer size of 10,485,760 bytes (10 MiB).
		/// </summary>
		private byte[] _buffer = new byte[10485760];

		private bool _cancel;

		private FileStream _fileStream;

		/// <summary>
		/// Signalled means the loop may read its next line. It starts signalled so loading begins
		/// unpaused, and OnSuspend and OnStep reset and set it.
		/// </summary>
		private ManualResetEvent _notSuspended = new ManualResetEvent(initialState: true);

		private string _lastData;

		/// <summary>
		/// Set by OnStep and consumed by the loop, which resets the gate after passing it so that
		/// exactly one line is processed before it blocks again.
		/// </summary>
		private bool _suspendAfterSingleRead;

		private LogDelay _logDelay = new LogDelay();

		private ProducerConsumerQueue<IMessage> _msgQueue;

		private IFixFactory _fixFactory;

		public event Deleg<object, LogLoaderProgressUpdatedArgs> ProgressUpdated;

		public event Action<object, int, int> FileStarted;

		public event Action<object> Finished;

		public event Action<object, IMessage, byte[]> MessageBytes;

		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}

		public TimeSpan SpeedLoadUntil
		{
			get
			{
				return _logDelay.SpeedLoadUntil;
			}
			set
			{
				_logDelay.SpeedLoadUntil = value;
			}
		}

		public string LastData => _lastData;

		public long ReadSize => _fileStream.Position;

		public long TotalSize => _fileStream.Length;

		public int NumLoadedItems => _numLoadedItems;

		public double TimeAcceleration
		{
			get
			{
				return _logDelay.TimeAcceleration;
			}
			set
			{
				_logDelay.TimeAcceleration = value;
				// Values above 10000 break into an attached debugger; with no debugger the value
				// is only stored.
				if (value > 10000.0 && Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		public bool UseDecodingAndProcessingThreads
		{
			get
			{
				return _msgQueue != null;
			}
			// Turning this on creates the queue and starts one consumer thread, and does nothing
			// if a queue already exists. Turning it off only clears the field: the running
			// consumer keeps its own reference to the old queue, and later lines are processed on
			// the loading thread.
			set
			{
				if (value)
				{
					if (_msgQueue == null)
					{
						string name = "Fix Dec";
						_msgQueue = new ProducerConsumerQueue<IMessage>(ProducerConsumerQueue.ConsumeMethod.ThreadInConsumeMethod, name);
						new Thread(ProcessQueuedMsgs)
						{
							Name = "Fix loading process Thread"
						}.Start();
					}
				}
				else
				{
					_msgQueue = null;
				}
			}
		}

		public FixFileLoader(IFixFactory fixFactory)
		{
			_fixFactory = fixFactory;
		}

		/// <summary>
		/// Thread entry point that takes the file name as an object, so the cast needs a string. An
		/// exception from the cast or from opening the file is logged with the file name and not
		/// rethrown.
		/// </summary>
		public void Load(object obj)
		{
			string text = "";
			try
			{
				if (Thread.CurrentThread.Name == null)
				{
					Thread.CurrentThread.Name = "FixFileLoader Thrd";
				}
				text = (string)obj;
				Load(text);
				if (Finished != null)
				{
					Finished(this);
				}
			}
			catch (Exception e)
			{
				Log.Exception("Could not open FIX log file '{0}'.", e, text);
			}
		}

		public virtual void Load(string filename)
		{
			if (FileStarted != null)
			{
				FileStarted(this, 0, 1);
			}
			// FileShare.ReadWrite lets the file be opened while another process still has it open
			// for writing.
			_fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, _buffer.Length, FileOptions.Asynchronous | FileOptions.SequentialScan);
			int lineNumber = 0;
			StreamReader streamReader = new StreamReader(_fileStream, System.Text.Encoding.ASCII);
			while (!streamReader.EndOfStream)
			{
				if (_cancel)
				{
					break;
				}
				// Blocks here while paused. After a step the flag is found set, and resetting the
				// gate makes the next iteration block again.
				_notSuspended.WaitOne();
				if (_suspendAfterSingleRead)
				{
					_notSuspended.Reset();
					_suspendAfterSingleRead = false;
				}
				string text = streamReader.ReadLine();
				lineNumber++;
				Stopwatch stopwatch = Stopwatch.StartNew();
				try
				{
					TimeSpan time;
					// A line with no recognised timestamp (-1) is passed on unchanged.
					int timeStampEnd = ExtractTimeStamp(text, out time);
					if (timeStampEnd != -1)
					{
						text = text.Substring(timeStampEnd);
					}
					DateTime dateTime = ProcessLine(ref text);
					if (ProgressUpdated != null)
					{
						// The fraction is stream position over length, so 5,242,880 of 20,971,520
						// bytes gives 0.25. The position includes what the reader has already
						// buffered, so it can run ahead of this line.
						LogLoaderProgressUpdatedArgs args = new LogLoaderProgressUpdatedArgs((double)streamReader.BaseStream.Position / (double)streamReader.BaseStream.Length, dateTime, _numLoadedItems, 0L, "", TimeSpan.MinValue, null);
						ProgressUpdated(this, args);
					}
					// Lines that decoded to no message return MinValue and skip pacing.
					if (dateTime != DateTime.MinValue)
					{
						_logDelay.CheckDelay(dateTime);
					}
					// Only lines that got this far without an exception are counted.
					_numLoadedItems++;
				}
				catch (Exception e)
				{
					// A failing line is logged with its 1-based number, and the loop continues
					// with the next line.
					Log.Exception(Log.Level.Warning, "Error reading FIX file line {0:N0}: {1}", e, lineNumber, text);
				}
			}
			Log.Trace("Finished reading FIX log file");
			if (Finished != null)
			{
				Finished(this);
			}
		}

		public void AssignToFrm(FrmLogLoading frm)
		{
			frm.Suspend += OnSuspend;
			frm.Step += OnStep;
		}

		/// <summary>
		/// Returns the message SendingTime, or MinValue if decoding gave no message. MessageBytes
		/// subscribers receive the ASCII bytes of the line with its timestamp stripped, and may
		/// receive a null message; a null is not queued (the processing thread stops at one).
		/// </summary>
		protected virtual DateTime ProcessLine(ref string line)
		{
			DateTime result = DateTime.MinValue;
			IMessage message = FieldSource.DecodeToMessage(line, _fixFactory);
			if (message != null)
			{
				result = message.SendingTime;
			}
			if (MessageBytes != null)
			{
				byte[] bytes = System.Text.Encoding.ASCII.GetBytes(line);
				MessageBytes(this, message, bytes);
			}
			// The field is read once, so switching to inline mode between the null check and
			// Enqueue cannot leave this call with a null queue.
			ProducerConsumerQueue<IMessage> queue = _msgQueue;
			if (queue == null)
			{
				// In inline mode, dispatch runs on the loading thread, so an exception from
				// ProcessMsg reaches the per-line catch in Load.
				ProcessMsg(message);
			}
			else if (message != null)
			{
				queue.Enqueue(message);
			}
			return result;
		}

		/// <summary>
		/// Calls OnMessage first, then updates LastData, whose sequence part reads "#-1" when
		/// MsgSeqNum is null. It then casts to the interface for the MsgType and calls the matching
		/// hook; Heartbeat and unlisted types stop after OnMessage. A message object that lacks the
		/// interface for its MsgType throws InvalidCastException.
		/// </summary>
		protected virtual void ProcessMsg(IMessage msg)
		{
			OnMessage(msg);
			_lastData = $"{Util.PrintDescAndValue(msg.MsgType)} - #{msg.MsgSeqNum ?? (-1)} - {msg.SenderCompID}>{msg.TargetCompID}";
			switch (msg.MsgType)
			{
			case MsgType.OrderCancelRequest:
			{
				MessageArgs<IOrderCancelRequest> cancelRequest = MessageArgs.CreateFrom((IOrderCancelRequest)msg);
				OnOrderCancelRequest(cancelRequest);
				break;
			}
			case MsgType.OrderCancelReplaceRequest:
			{
				MessageArgs<IOrderCancelReplaceRequest> cancelReplaceRequest = MessageArgs.CreateFrom((IOrderCancelReplaceRequest)msg);
				OnOrderCancelReplaceRequest(cancelReplaceRequest);
				break;
			}
			case MsgType.NewOrderSingle:
			{
				MessageArgs<INewOrderSingle> newOrderSingle = MessageArgs.CreateFrom((INewOrderSingle)msg);
				OnNewOrderSingle(newOrderSingle);
				break;
			}
			case MsgType.ExecutionReport:
			{
				MessageArgs<IExecutionReport> executionReport = MessageArgs.CreateFrom((IExecutionReport)msg);
				OnExecutionReport(executionReport);
				break;
			}
			case MsgType.MarketDataSnapshot:
			{
				MessageArgs<IMarketDataSnapshot> snapshot = MessageArgs.CreateFrom((IMarketDataSnapshot)msg);
				OnMarketDataSnapshot(snapshot);
				break;
			}
			case MsgType.MarketDataIncrementalRefresh:
			{
				MessageArgs<IMarketDataIncrementalRefresh> incrementalRefresh = MessageArgs.CreateFrom((IMarketDataIncrementalRefresh)msg);
				OnMarketDataIncrementalRefresh(incrementalRefresh);
				break;
			}
			case MsgType.Heartbeat:
				break;
			case MsgType.SecurityList:
			{
				MessageArgs<ISecurityList> securityList = MessageArgs.CreateFrom((ISecurityList)msg);
				OnSecurityList(securityList);
				break;
			}
			case MsgType.SecurityListRequest:
			{
				MessageArgs<ISecurityListRequest> securityListRequest = MessageArgs.CreateFrom((ISecurityListRequest)msg);
				OnSecurityListRequest(securityListRequest);
				break;
			}
			}
		}

		/// <summary>
		/// Empty hooks for subclasses to override; they run on whichever thread calls ProcessMsg.
		/// </summary>
		protected virtual void OnMessage(IMessage msg)
		{
		}

		protected virtual void OnNewOrderSingle(MessageArgs<INewOrderSingle> msg)
		{
		}

		protected virtual void OnOrderCancelReplaceRequest(MessageArgs<IOrderCancelReplaceRequest> msg)
		{
		}

		protected virtual void OnOrderCancelRequest(MessageArgs<IOrderCancelRequest> msg)
		{
		}

		protected virtual void OnExecutionReport(MessageArgs<IExecutionReport> msg)
		{
		}

		protected virtual void OnSecurityList(MessageArgs<ISecurityList> msg)
		{
		}

		protected virtual void OnSecurityListRequest(MessageArgs<ISecurityListRequest> msg)
		{
		}

		protected virtual void OnMarketDataSnapshot(MessageArgs<IMarketDataSnapshot> msg)
		{
		}

		protected virtual void OnMarketDataIncrementalRefresh(MessageArgs<IMarketDataIncrementalRefresh> msg)
		{
		}

		/// <summary>
		/// Resuming sets the gate and calls ResetStopwatch on the pacing helper; pausing resets the
		/// gate so the loop blocks before its next line.
		/// </summary>
		private void OnSuspend(object sender, bool suspended)
		{
			if (!suspended)
			{
				_notSuspended.Set();
				_logDelay.ResetStopwatch();
			}
			else
			{
				_notSuspended.Reset();
			}
		}

		private void OnStep(object sender)
		{
			// The barrier orders the flag write before Set, so the woken loop sees the flag and
			// blocks again after one line.
			_suspendAfterSingleRead = true;
			System.Threading.Thread.MemoryBarrier();
			_notSuspended.Set();
		}

		/// <summary>
		/// Parses "[prefix-]H:M:S[.fff]" at the start of a line and returns the index just after
		/// it, or -1. For "20240101-12:30:45.123 8=..." the dash is used because the first ':' lies
		/// beyond index 9 and no '=' comes before the dash, and 22 is returned; a line that starts
		/// with the message has its first ':' and dash inside a field, so it gives -1. Each later
		/// separator is searched for only within the next 25 characters.
		/// </summary>
		private int ExtractTimeStamp(string line, out TimeSpan time)
		{
			time = TimeSpan.MinValue;
			int start = 0;
			int milliseconds = 0;
			int length = line.Length;
			int pos = line.IndexOf(':', 0, length);
			// A prefix is looked for only when the first ':' is past index 9, and it is taken only
			// if no '=' comes before the dash.
			if (pos > 9)
			{
				int dashPos = line.IndexOf('-', 0, pos);
				if (dashPos != -1 && line.IndexOf('=', 0, dashPos) == -1)
				{
					start = dashPos + 1;
				}
			}
			if (pos == -1 || !int.TryParse(line.Substring(start, pos - start), out var hours))
			{
				return -1;
			}
			start = pos;
			pos = line.IndexOf(':', pos + 1, Math.Min(length - pos - 1, 25));
			if (pos == -1 || !int.TryParse(line.Substring(start + 1, pos - start - 1), out var minutes))
			{
				return -1;
			}
			start = pos;
			pos = line.IndexOfAny(AFTER_SECONDS_SEPARATOR, pos + 1, Math.Min(length - pos - 1, 25));
			if (pos == -1 || !int.TryParse(line.Substring(start + 1, pos - start - 1), out var seconds))
			{
				return -1;
			}
			start = pos;
			pos = line.IndexOfAny(AFTER_MILISECOND_SEPARATOR, pos + 1, Math.Min(length - pos - 1, 25));
			// With no separator in range, milliseconds stays 0 and start stays on the seconds
			// separator; an unparsable fraction also leaves 0.
			if (pos != -1)
			{
				int.TryParse(line.Substring(start + 1, pos - start - 1), out milliseconds);
				start = pos;
			}
			time = new TimeSpan(0, hours, minutes, seconds, milliseconds);
			// Steps past the last separator, then past one more ' ' or ':' if one is there.
			start++;
			if (line[start] == ' ' || line[start] == ':')
			{
				start++;
			}
			return start;
		}

		/// <summary>
		/// Consumer thread body. It keeps the queue that existed when it started, exits only when
		/// it dequeues null, and logs a failing message by MsgSeqNum before taking the next one.
		/// </summary>
		private void ProcessQueuedMsgs()
		{
			IMessage message;
			ProducerConsumerQueue<IMessage> queue = _msgQueue;
			while (true)
			{
				message = queue.Dequeue();
				if (message == null)
				{
					break;
				}
				try
				{
					ProcessMsg(message);
				}
				catch (Exception e)
				{
					Log.Exception("Error processing FixFileLoader msg with MsgSeqNum={0}", e, message.MsgSeqNum);
				}
			}
		}
	}
}
