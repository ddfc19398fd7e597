using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;
using LorraLin.Common.Utils;
using LorraLin.Logging;


namespace LorraLin.Fix.Text
{
	/// <summary>
	/// Utility class for reading and decoding the text of a FIX message exchange log file.
	/// </summary>
	public class MessageLogFileReader
	{
		/// <summary>
		/// Each log line holds a timestamp, then " : ", then the raw message; only this three-byte
		/// form is searched, the two shorter forms are not used here.
		/// </summary>
		private static readonly byte[] TIMESTAMP_SEPARATOR = { 32, (byte)':', 32 };
		private static readonly byte[] TIMESTAMP_SEPARATOR2 = { 32, (byte)':' };
		private static readonly byte[] TIMESTAMP_SEPARATOR3 = { (byte)':', 32 };
		/// <summary>
		/// The scan treats a line as complete only once this field start is seen and then a CR or
		/// LF after it.
		/// </summary>
		private static readonly byte[] CHECKSUM_MSG_END = { 1, 49, 48, (byte)'=' };		// SOH 1 0 = : start of the CheckSum field, which ends a FIX message

		
		/// <summary>
		/// Growth step too: when a single unfinished line fills the whole buffer, the buffer is
		/// enlarged by this many bytes.
		/// </summary>
		private int _bufferSize = 16 * 1024;
		private bool _cancel;
		/// <summary>
		/// Volatile because Step and Suspend are called from another thread while OnRead runs on
		/// the read callback thread.
		/// </summary>
		private volatile bool _processSingleMessage;
		/// <summary>
		/// Starts signalled so replay runs at once; Reset pauses before the next message, Set
		/// resumes.
		/// </summary>
		private ManualResetEvent _suspendMutex = new ManualResetEvent(true);
		private ManualResetEvent _readEndedWaitEvent = new ManualResetEvent(false);

		private int _bufferEnd;
		private byte[] _buffer;
		
		private string _filename;
		private FileStream _fileStream;

		private FieldSource _fieldSource;

		private IFixFactory _factory;
		private FixReceiver _receiver;

		private IFixClient _client;
		private string _expectedSenderId;
		private string _expectedTargetId;
		private int _lineNum;
        /// <summary>
        /// -1 means no sequence number seen yet, so the first message is never reported as a gap.
        /// </summary>
        private int _msgSeqNum = -1;

		private Stopwatch _loadSw;
		private double _loadSpeed = 1;
		/// <summary>
		/// Messages whose time of day is at or before this are relayed without pacing; MinValue
		/// paces every message.
		/// </summary>
		private TimeSpan _speedLoadUntil = TimeSpan.MinValue;

		private DateTime _lastEntryTime = DateTime.MinValue;
		/// <summary>
		/// MinValue leaves dates untouched; any other value moves message dates onto its day.
		/// </summary>
		private DateTime _simulatedDate = DateTime.MinValue;

		public event Action<object, double, DateTime> ProgressUpdated;
        /// <summary>
        /// double Progress fraction, DateTime of FIX message ProgressDateTime, int Line Number processing, long File Position, string Message Description
        /// </summary>
        public event Deleg<object, double, DateTime, int, long, string> ProgressUpdatedWithNumLinesBytesDesc;
		public event Action<object> ReadEnded;
        
        private RetDeleg<bool, object, IMessage> _filterMessageCallback;

        

		
		public MessageLogFileReader(IFixFactory factory)
		{
			_factory = factory;
			_receiver = new FixReceiver(factory, null);
		}
        /// <summary>
        /// The FIX message Receiver that will be used to inject (relay) read messages in the reader. Callbacks may be registered in this Receiver to process the messages.
        /// </summary>
        public FixReceiver Receiver {
            get { return _receiver; }
            set { _receiver = value; }
        }
        /// <summary>
        /// FIX Client to relay messages in the reader to.
        /// </summary>
        public IFixClient Client {
            get { return _client; }
            set { _client = value; }
        }
        /// <summary>
        /// Filter to choose which messages should be processed. If not provided, messages are filtered by the expected COMP_IDs.
        /// </summary>
		public RetDeleg<bool, object, IMessage> FilterMessageCallback {
            get { return _filterMessageCallback; }
            set { _filterMessageCallback = value; }
        }
        /// <summary>
        /// Id of the Sender of the client generating the messages. For filtering messages known not to come from us.
        /// </summary>
		public string ExpectedSenderId {
            get { return _expectedSenderId; }
            set { _expectedSenderId = value; }
        }
        /// <summary>
        /// Id of the Target of the client generating the messages. For filtering messages known not to come from us.
        /// </summary>
		public string ExpectedTargetId {
            get { return _expectedTargetId; }
            set { _expectedTargetId = value; }
        }
        /// <summary>
        /// Size of the buffer to process messages. Default is 16384 bytes.
        /// </summary>
		public int BufferSize {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }
		public long TotalSize {
            get { return _fileStream.Length; }
        }
		public TimeSpan SpeedLoadUntil {
            get { return _speedLoadUntil; }
            set { _speedLoadUntil = value; }
        }
		public DateTime SimulatedDate {
            get { return _simulatedDate; }
            set { _simulatedDate = value; }
        }
        public ManualResetEvent ReadEndedWaitEvent {
            get { return _readEndedWaitEvent; }
        }


		/// <summary>
		/// Opens the message log file reader for the file specified, starting the async reading.
		/// </summary>
		public void Open(string filename) 
		{
			_filename = filename;
			_fieldSource = new FieldSource();
			_buffer = new byte[_bufferSize];
			// Shared read/write access lets the log be replayed while another process is still
			// writing it.
			_fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, _buffer.Length, FileOptions.Asynchronous | FileOptions.SequentialScan);
			_lineNum = 0;
			// Reading chains: each OnRead issues the next BeginRead, so only one read is pending
			// at a time.
			_fileStream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
		}

		public void Step(object sender)
		{
			_processSingleMessage = true;
			_suspendMutex.Set();
		}
		public void Cancel(object sender)
		{
			_cancel = true;
		}
		public void Suspend(object sender, bool suspend)
		{
			if (suspend)
			{
				_suspendMutex.Reset();
			}
			else
			{
				_processSingleMessage = false;
				_suspendMutex.Set();
			}
		}

		public void OnLoadSpeedChanged(object sender, double speed)
		{
			_loadSpeed = speed;
		}
		public void OnSpeedLoadUntilTimeChanged(object sender, TimeSpan time)
		{
			_speedLoadUntil = time;
		}

		/// <summary>
		/// Runs on a thread pool thread. Every complete line in the buffer is processed, and the
		/// tail of an incomplete line is kept for the next read.
		/// </summary>
		private void OnRead(IAsyncResult ar) 
		{
			using (ThreadTracker.AddCurrentThreadGuardian("Fix Log")) {
				int readCount = _fileStream.EndRead(ar);

				if (readCount == 0) {
					Log.Info("Finished reading message log file '{0}'", _filename);
					_readEndedWaitEvent.Set();
					ReadEnded?.Invoke(this);
					return;
				}

				// _bufferEnd counts the unprocessed bytes carried over from the last call plus
				// this read.
				_bufferEnd += readCount;


				int index = 0;
				int prev=0;
				int idx_date, idx_msg, idx_end;
				DateTime entryTime = DateTime.MinValue;
				IMessage msg = null;

				while(true) {
					// prev marks where the current, possibly incomplete, line starts; it is the
					// point kept when the buffer is refilled.
					prev = index;
					
					idx_date = ArrayUtils.IndexOf(_buffer, TIMESTAMP_SEPARATOR, index, _bufferEnd-index);
					if (idx_date == -1) {
						index = -1;
						break;
					}
					// Skips the three separator bytes so idx_date points at the message text.
					idx_date += 3;
					for( ; idx_date < _bufferEnd && _buffer[idx_date] == (byte)' '; idx_date++);			// Skip empty spaces
					if (idx_date >= _bufferEnd) break;
					index = ArrayUtils.IndexOf(_buffer, CHECKSUM_MSG_END, idx_date, _bufferEnd-idx_date);
					if (index == -1) break;
					index = ArrayUtils.IndexOfAny(_buffer, index, _bufferEnd-index, new byte[] { 0xA, 0xD});
					if (index == -1) break;


					// Despite the name, this is the length of the message bytes, from the text
					// start up to the line end.
					idx_msg = index - idx_date;

					_lineNum++;

					try {
						int msgCount = 0;

						_fieldSource.Decode(_buffer, idx_date, idx_msg);
						while(_fieldSource.ReadNextMessage()) {
							msg = _fieldSource.DecodeToMessage(_factory);
							
							UpdateProgressEvents(msg.SendingTime, GetMsgDesc(msg));

                            // A supplied filter replaces the CompID check entirely.
                            if (_filterMessageCallback != null)
                            {
                                if (!_filterMessageCallback(this, msg))
                                {
                                    continue;
                                }
                            }
							else if (msg.SenderCompID != _expectedSenderId || msg.TargetCompID != _expectedTargetId)
							{
								if (String.IsNullOrEmpty(msg.SenderCompID) || String.IsNullOrEmpty(msg.TargetCompID))
								{
									Log.Warning("Null or empty COMP_ID in message #{0} of type {1}: {2}", msg.MsgSeqNum, msg.MsgType, msg);
									continue;
								}
								else if (msg.SenderCompID != _expectedTargetId || msg.TargetCompID != _expectedSenderId)
								{
									Log.Warning("SENDER->TARGET: {1}->{2}. Check COMP_IDs in configured on the FIRST available FIX Client config, none matches the ones read in message #{0}.", msg.MsgSeqNum, msg.SenderCompID, msg.TargetCompID);
									continue;
								}
								continue;
							}

                            if (msg.MsgSeqNum != null)
                            {
                                // A gap is only logged; replay continues and resynchronises on the
                                // value read.
                                if (_msgSeqNum != -1 && msg.MsgSeqNum.Value != _msgSeqNum + 1)
                                {
                                    Log.Warning("Log file reader inconsistency. Expected MsgSeqNum {0}+1 but read {1}",
                                        _msgSeqNum, msg.MsgSeqNum.Value);
                                }
                                _msgSeqNum = msg.MsgSeqNum.Value;
                            }




							DateTime sendingTime = msg.SendingTime;
							if (sendingTime != DateTime.MinValue) 
							{
								entryTime = sendingTime;
								// Pacing sleeps for the gap between consecutive sending times,
								// less the time already spent since the last message, divided by
								// the speed. Example: a 2 s gap, 0.5 s already spent, speed 3
								// gives 500 ms.
								if (entryTime.TimeOfDay > _speedLoadUntil)
								{
									// The first paced message only starts the stopwatch and has
									// nothing to wait for.
									if (_loadSw != null) 
									{
										TimeSpan diff = entryTime.Subtract(_lastEntryTime);
										long usedTicks = _loadSw.Elapsed.Ticks;
										long waitTime = diff.Ticks - usedTicks;
										_loadSw = Stopwatch.StartNew();

										if (waitTime > 0)
										{
											int tickMs = 0;
											// A speed of zero or less falls back to real time
											// instead of dividing by it.
											if (_loadSpeed > 0)
											{
												tickMs = (int)((waitTime / _loadSpeed) / TimeSpan.TicksPerMillisecond);
											}
											else
											{
												tickMs = (int)(waitTime / TimeSpan.TicksPerMillisecond);
											}

											// Limit to waiting 3 seconds max
											if (tickMs > 3 * 1000) tickMs = 3 * 1000;

											Thread.Sleep(tickMs);
										}
									}
									else
									{
										_loadSw = Stopwatch.StartNew();
									}
								}
								// Updated even inside the fast-load window, so the first paced gap
								// is measured from the last message loaded.
								_lastEntryTime = entryTime;
							}
							
							// Dates must be shifted before the client and receiver see the
							// message.
							TransformReadMsg(msg);

							_client.FilterReceivedMsg(msg); 

							_receiver.RelayMessage(_client, msg, _buffer, idx_date, idx_msg);
							
							msgCount++;
	
							// Cancel returns without a further BeginRead, so reading stops and
							// neither ReadEnded nor ReadEndedWaitEvent is signalled.
							if (_cancel) 
							{
								Log.Info("Reading of FIX msg log '{0}' was cancelled", _filename);
								return;
							}

							// Blocks here while suspended. In step mode the event is reset again
							// right after one message passes.
							_suspendMutex.WaitOne();
							if (_processSingleMessage)
							{
								_suspendMutex.Reset();
								_processSingleMessage = false;
							}
						}
						
						if (msgCount > 1)
						{
							Log.Warning("Too many FIX messages read on a single log file line ({0}).", msgCount);
						}
					}
					catch (Exception excp) {
						Log.Exception("Error reading Message log line #{0:N0}", excp, _lineNum);
					}
				}
				
				
				// One extra progress report per buffer, using the last decoded message seen.
				UpdateProgressEvents(entryTime, GetMsgDesc(msg)); 


				// The next read starts at the beginning of the buffer when nothing is left over.
				if (prev >= _bufferEnd) {
					// We are at the end of the buffer. We can simply restart reading in the beginning of the buffer
					_bufferEnd = 0;
					_fileStream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
				}
				else {
					// EITHER: We have unprocessed data that must not be overwritten and that the buffer is EXPANDED, so we don't read from the starting of the buffer again! 
					// OR: Buffer ends in the middle of a message block! Could be a very long message, but more likely we are at the end!
					int unprocessedDataLength = _bufferEnd - prev;
					
					// Copy remaining data to the start of the buffer
					if (prev > 0) {
						// Moves the incomplete tail to the front so the next read appends after
						// it.
						Array.Copy(_buffer, prev, _buffer, 0, unprocessedDataLength);
					}
					else if (_bufferEnd >= _buffer.Length) {
						// Buffer has no more room!!! Must EXPAND it!
						byte[] newBuffer = new byte[_buffer.Length + _bufferSize];
						Array.Copy(_buffer, 0, newBuffer, 0, _buffer.Length);
						_buffer = newBuffer;
					}
					_bufferEnd = unprocessedDataLength;

					// The next read fills the space after the carried-over bytes, keeping a
					// partial line intact.
					_fileStream.BeginRead(_buffer, unprocessedDataLength, _buffer.Length-unprocessedDataLength, OnRead, null);
				}
			}
		}

		/// <summary>
		/// Returns null for a null message. Otherwise it gives a short text for progress events,
		/// with entry counts for market data and security lists.
		/// </summary>
		private string GetMsgDesc(IMessage msg)
		{
			if (msg == null) return null;

			IFieldSet fs = ((IFieldMapper)msg).FieldSet;
			if (fs != null)
			{
				switch (msg.MsgType)
				{
					case MsgType.MarketDataSnapshotFullRefresh: return String.Format("MarketDataSnapshotFullRefresh (W) with {0} securities.", fs.GetInt(FieldTag.NoMDEntries));
					case MsgType.MarketDataIncrementalRefresh: return String.Format("MdInc (X) with {0} securities.", fs.GetInt(FieldTag.NoMDEntries));
					case MsgType.SecurityList: return String.Format("SecurityList (y) #{0:N0} with {1} securities.", msg.MsgSeqNum, fs.GetInt(FieldTag.NoRelatedSym));
				}
			}

			if (msg.MsgType == MsgType.MarketDataIncrementalRefresh)
			{
				IMarketDataIncrementalRefresh mdInc = msg as IMarketDataIncrementalRefresh;
				if (mdInc != null && mdInc.MarketDataEntries.Count > 0)
				{
					StringBuilder result = new StringBuilder();
					result.AppendFormat("MdInc #{0}", msg.MsgSeqNum);
					foreach (IMarketDataIncrementalEntry e in mdInc.MarketDataEntries)
					{
						result.AppendFormat(" [{0} {1} of {2} - {3} @ {4} - {5}]", e.UpdateAction, e.MDEntryType, e.Symbol, e.MDEntrySize, e.MDEntryPx, e.MDEntryID);
					}
					return result.ToString();
				}
			}

			return String.Format("{0} #{1:N0}: {2}", Util.PrintDescAndValue(msg.MsgType), msg.MsgSeqNum, msg);
		}

		private void UpdateProgressEvents(DateTime entryTime, string desc)
		{
			Action<object, double, DateTime> progUpdate = ProgressUpdated;
			if (progUpdate != null)
			{
				double prog = (double)_fileStream.Position / (double)_fileStream.Length;
				progUpdate(this, prog, entryTime);
			}
			Deleg<object, double, DateTime, int, long, string> progStreamUpdate = ProgressUpdatedWithNumLinesBytesDesc;
			if (progStreamUpdate != null)
			{
				double prog = (double)_fileStream.Position / (double)_fileStream.Length;
				progStreamUpdate(this, prog, entryTime, _lineNum, _fileStream.Position, desc);
			}
		}

		/// <summary>
		/// Hook to adapt data after reading the message from the file, but before processing it!
		/// </summary>
		/// <param name="msg"></param>
		private void TransformReadMsg(IMessage msg) 
		{
			// Only the date part changes and the time of day is kept; TradeDate becomes the
			// simulated day itself.
			if (_simulatedDate != DateTime.MinValue) 
			{
				DateTime fixedDate = _simulatedDate.Date;

				DateTime sendingTime = msg.SendingTime;
				if (sendingTime != DateTime.MinValue)
				{
					msg.SendingTime = fixedDate.Add(sendingTime.TimeOfDay);
				}

				DateTime transactTime = ((IFieldMapper)msg).FieldSet.GetDateTime(FieldTag.TransactTime);
				if (transactTime != DateTime.MinValue)
				{
					((IWriteableFieldSet)((IFieldMapper)msg).FieldSet).SetDateTime(FieldTag.TransactTime, fixedDate.Add(transactTime.TimeOfDay));
				}

				if (((IFieldMapper)msg).FieldSet.GetDateTime(FieldTag.TradeDate) != DateTime.MinValue)
				{
					((IWriteableFieldSet)((IFieldMapper)msg).FieldSet).SetDateTime(FieldTag.TradeDate, fixedDate);
				}
			}
		}
	}
}
