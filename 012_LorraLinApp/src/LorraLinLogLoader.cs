/*
 * Reads a text log stream in large asynchronous chunks, splits it into lines, parses each line's
 * time of day and hands the message text to the first registered processor whose title follows the
 * separator. Each OnRead callback handles one whole chunk and then starts the next read, so lines
 * are processed in order. Data can be carried between reads in two ways: a trailing partial line
 * is kept as a string, and a binary payload that runs past the chunk has its bytes moved to the
 * buffer start. Loading can be paced to log time, suspended through FrmLogLoading, cancelled, and
 * chained across queued files.
 */
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace LorraLin.App
{
	public class LorraLinLogLoader : ILogLoader
	{
		/// <summary>
		/// Code page 1252 is single-byte, so a char index in a decoded line equals its byte offset
		/// in _buffer, which BytesStart relies on.
		/// </summary>
		readonly Encoding ENCODING = Encoding.GetEncoding(1252);
		/// <summary>
		/// Lines shorter than this are skipped without dispatch.
		/// </summary>
		readonly int MIN_LINE_LENGTH = 22;
		ManualResetEvent _suspendedEvent;
		bool _isSuspended = false;
		bool _cancel = false;
		FileStream _fileStream;
		Stream _stream;
		/// <summary>
		/// 12 MiB (4096*3*1024 bytes); it also sets the FileStream buffer size, and one read fills
		/// at most this much.
		/// </summary>
		byte[] _buffer = new byte[4096*3*1024];
		/// <summary>
		/// Decoded tail of a chunk that had no '\n'; it is prefixed to the next line read.
		/// </summary>
		string _lastLineRemainder = "";
		string _lastMsg = "";
		string _slowestProcessedMessageDesc = null;
		/// <summary>
		/// Slowest dispatch in Stopwatch ticks; MinValue makes the first dispatched line always
		/// recorded.
		/// </summary>
		long _slowestProcessedMessageDelay = long.MinValue;
		DateTime _slowestProcessedMessageTime = DateTime.MinValue;
		DateTime _lastLogTime = DateTime.MinValue;
		string _currentFilename;
		int _numLoadedFiles = 0;
		int _numLoadedLines = 1;
		/// <summary>
		/// Bytes of an incomplete binary line moved to the buffer start, added to the next read's
		/// length.
		/// </summary>
		int _pendBytes = 0;
		long _readBytes = 0;
		long _totalBytes = 0;
		double _timeAcceleration = 1.0;
		/// <summary>
		/// MaxValue disables pacing, since no time of day can exceed it.
		/// </summary>
		TimeSpan _speedLoadUntil = TimeSpan.MaxValue;
		DateTime _logDate = DateTime.MinValue;
		Queue<string> _queuedFilenames = new Queue<string>();
		bool _isReadActive = false;

		Stopwatch _stopwatch = new Stopwatch();
		
		List<tuple<string, Action<MsgProcArgs>>> _messageProcessors = new List<tuple<string, Action<MsgProcArgs>>>();

		public class MsgProcArgs
		{
			public string InMsg = null;
			public string OutLastMsg = null;
			public byte[] Bytes = null;
			public bool IsBinary = false;
			public int BytesStart = 0;
			public int BytesLength = 0;
		}

		public event Deleg<object, LogLoaderProgressUpdatedArgs> ProgressUpdated;
		public event Action<object, int, int> FileStarted; // -> sender, fileIndex, totalItems
		public event Deleg<object, DateTime> LogTimeUpdated = delegate { };
		public event Action<object> Finished;


		// =======================================================================
		// PUBLIC METHODS
		public LorraLinLogLoader()
		{
			// Created signalled, so WaitOne in OnRead passes until OnSuspend resets it.
			_suspendedEvent = new ManualResetEvent(true);
		}

		public bool Cancel
		{
			set { _cancel = value; }
		}

		public string LastData
		{
			get { return _lastMsg; }
		}

		public long ReadSize
		{
			get { return _readBytes; }
		}

		public long NumLoadedFiles
		{
			get { return _numLoadedFiles; }
		}

		public long TotalSize
		{
			get { return _totalBytes; }
		}

		public int NumLoadedItems
		{
			get { return _numLoadedLines; }
		}

		public double TimeAcceleration
		{
			get { return _timeAcceleration; }
			set { _timeAcceleration = value; }
		}

		public TimeSpan SpeedLoadUntil
		{
			get { return _speedLoadUntil; }
			set { _speedLoadUntil = value; }
		}
		
		public void AssignToFrm(FrmLogLoading frm)
		{
			frm.Suspend += new Action<object, bool>(OnSuspend);
		}

		// =======================================================================
		// INTERNAL METHODS
		object SyncRoot
		{
			get { return _stopwatch; }
		}

		public DateTime LogDate
		{
			get { return _logDate; }
			set
			{
				_logDate = TimeUtils.ToLocalAssumeLocal(value);
			}
		}

		public void Load(string filename)
		{
			_currentFilename = filename;
			_fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, _buffer.Length, FileOptions.Asynchronous | FileOptions.SequentialScan);

			Load(_fileStream);
		}

		public void Load(Stream stream)
		{
			// The index is the count of files started so far and the total includes this file and
			// the queue; the first file with two queued reports (0, 3).
			FileStarted?.Invoke(this, _numLoadedFiles, _numLoadedFiles + 1 + _queuedFilenames.Count);
			_totalBytes = stream.Length;
			_numLoadedFiles++;
			_readBytes = 0;
			_stream = stream;
			_stream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
		}

		public void QueueLoad(string filename)
		{
			_queuedFilenames.Enqueue(filename);
		}

		public void AddMessageProcessor(string title, Action<MsgProcArgs> processCallback)
		{
			_messageProcessors.Add(new tuple<string, Action<MsgProcArgs>>(title, processCallback));
		}

		// =======================================================================
		// INTERNAL METHODS

		void OnRead(IAsyncResult ar)
		{
			// The flag catches overlapping callbacks; it is cleared before each path that starts
			// another read.
			Debug.Assert(!_isReadActive, "LorraLinLogLoader.OnRead() us active on two threads");
			_isReadActive = true;

			using (ThreadTracker.AddCurrentThreadGuardian("LorraLinLogLoader.OnRead()"))
			{
				try
				{
					int bytes = _stream.EndRead(ar);
					// A last line with no '\n' is put back in the buffer with one, so it is still
					// dispatched; the next read then ends the file.
					if (bytes == 0 && _pendBytes == 0 && _lastLineRemainder.Length > 0)
					{
						bytes = ENCODING.GetBytes(_lastLineRemainder, 0, _lastLineRemainder.Length, _buffer, 0);
						_buffer[bytes++] = (byte)'\n';
						_lastLineRemainder = "";
						// Subtracted here so the addition below leaves ReadSize unchanged for
						// these re-encoded bytes.
						_readBytes -= bytes;
					}
					if (bytes == 0)
					{
						if (_queuedFilenames.Count == 0)
						{
							Finished?.Invoke(this);
							Log.Info("Log loader finished loading '{0}'. No more log files queued.", _currentFilename);
							return;
						}

						var newFilename = _queuedFilenames.Dequeue();
						Log.Info("Log loader finished loading '{0}'. Will load '{1}'. Remaining files: {2}.", _currentFilename, newFilename, _queuedFilenames.Count);

						_isReadActive = false;
						Load(newFilename);
						return;
					}

					// Only newly read bytes count toward progress; pending bytes were counted by
					// the earlier read.
					_readBytes += bytes;
					if (_pendBytes != 0)
					{
						bytes += _pendBytes;
						_pendBytes = 0;
					}

					int i = 0;
					while (i < bytes)
					{
						if (_cancel)
						{
							_isReadActive = false;
							Finished?.Invoke(this);
							return;
						}

						// Blocks here, between lines, while suspended.
						_suspendedEvent.WaitOne();

						int textLength = -1;
						int eolIdx = Array.IndexOf(_buffer, (byte)'\n', i, bytes - i);
						if (eolIdx == -1)
						{
							_lastLineRemainder = ENCODING.GetString(_buffer, i, bytes - i);
							break;
						}

						//ignore empty lines
						if (i == eolIdx)
						{
							i = eolIdx + 1;
							continue;
						}

						//read the line
						textLength = eolIdx - i;
						// A CR before the LF is dropped; the eolIdx > 0 test keeps the index in
						// range.
						if (eolIdx > 0 && _buffer[eolIdx - 1] == (byte)'\r')//ignore CRLF
							textLength--;

						var line = _lastLineRemainder + ENCODING.GetString(_buffer, i, textLength);
						_lastLineRemainder = "";

						//test if the line is meaningful
						if (line.Length < MIN_LINE_LENGTH)
						{
							i = eolIdx + 1;
							continue;
						}

						// The search starts after the timestamp; the message text begins after ':
						// ', and idxMsgStart is the first space between index 12 and that point,
						// or the separator end itself.
						int idxSeparator = line.IndexOf(": ", 12);
						if (idxSeparator == -1)
						{
							i = eolIdx + 1;
							continue;
						}
						idxSeparator += 2;

						int idxMsgStart = line.IndexOf(' ', 12, idxSeparator - 12);
						if (idxMsgStart == -1) idxMsgStart = idxSeparator;

						DateTime lastUpdate;
						// Characters 2 to 13 hold the time of day, such as 12:34:56.789.
						if (DateTime.TryParseExact(line.Substring(2, 12), "HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out lastUpdate))
						{
							//block the loading according to timeSpeed and real elapsed time
							double previousTimeMillis = _stopwatch.ElapsedMilliseconds;
							_stopwatch.Reset();

							// No wait happens for the first timed line after a start or resume, or
							// while the time of day is at or before SpeedLoadUntil.
							if (_lastLogTime != DateTime.MinValue && lastUpdate.TimeOfDay > _speedLoadUntil)
							{
								var spanMillis = lastUpdate.TimeOfDay.Subtract(_lastLogTime.TimeOfDay).TotalMilliseconds;
								spanMillis /= _timeAcceleration;

								// A 3000 ms log gap at acceleration 2 gives 1500 ms; less a
								// previousTimeMillis of 500 that leaves a 1000 ms sleep, capped at
								// 2000. A gap across midnight is negative and sleeps nothing.
								int ms = (int)(spanMillis - previousTimeMillis);
								if (ms > 0)
								{
									if (ms > 2000) ms = 2000; // Speeding up.
									Thread.Sleep(ms);
								}
							}

							// With a LogDate set, only the time of day is taken from the line.
							if (_logDate!=DateTime.MinValue)
								lastUpdate = _logDate.Date.Add(lastUpdate.TimeOfDay);

							LogTimeUpdated.Invoke(this, lastUpdate);
							_lastLogTime = lastUpdate;
						}
						else
						{
							lastUpdate = DateTime.MinValue;
						}

						//initial check if it is a binary message => count the bytes for faster skipping
						bool isBinary = false;
						// A message starting with ' [b N]' carries N payload bytes that may
						// contain '\n', so its end is taken from N rather than from the first
						// newline.
						if (line[idxMsgStart] == ' ' && line[idxMsgStart + 1] == '[' && line[idxMsgStart + 2] == 'b' && line[idxMsgStart + 3] == ' ')
						{
							int idxClosingBracket = line.IndexOf(']', idxMsgStart + 1);
							if (idxClosingBracket != -1)
							{
								int nBytes;
								if (Int32.TryParse(line.Substring(idxMsgStart + 4, idxClosingBracket - idxMsgStart - 4), out nBytes))
								{
									isBinary = true;
									if (nBytes > eolIdx - i - idxSeparator)
									{
										// The payload runs past the buffered data: the rest from i
										// is moved to index 0 and kept in _pendBytes, and the next
										// read appends after it, so this line is parsed again
										// whole.
										if (i + idxSeparator + nBytes > bytes)
										{
											_isReadActive = false;
											int remain = bytes - i;
											Array.Copy(_buffer, i, _buffer, 0, remain);
											_pendBytes = remain;
											_stream.BeginRead(_buffer, remain, _buffer.Length - remain, OnRead, null);
											return;
										}
										eolIdx = i + idxSeparator + nBytes + 1;
									}
								}
							}
						}

						//dispatch to consumers
						
						Stopwatch timer = Stopwatch.StartNew();

						var lastLocalMsg = "";
						int jStart = idxSeparator;
						foreach (var p in _messageProcessors)
						{
							// Each title is looked for only in the 30 chars after the separator;
							// the first processor that matches handles the line and the loop
							// stops.
							var tmp = line.IndexOf(p.First, jStart, Math.Min(line.Length - jStart, 30));
							if (tmp == -1)
								continue;

							tmp += p.First.Length;
							// One space after the title is skipped.
							if (line[tmp] == ' ') tmp++;
							var args = new MsgProcArgs();
							args.IsBinary = isBinary;
							args.InMsg = line.Substring(tmp); //exclude the FROM
							args.Bytes = _buffer;
							// Offsets into the shared _buffer, whose contents later reads
							// overwrite.
							args.BytesStart = i + tmp;
							args.BytesLength = eolIdx - args.BytesStart;
							p.Second.Invoke(args);
							if (!String.IsNullOrEmpty(args.OutLastMsg)) lastLocalMsg = args.OutLastMsg;
							_lastMsg = lastLocalMsg;
							break;
						}

						// profiling
						DateTime curTime = DateTime.UtcNow;
						long elapsedTicks = timer.ElapsedTicks;
						// Keeps the slowest dispatch, but after 15 s the current one replaces it
						// so the reported value can fall again.
						if (elapsedTicks > _slowestProcessedMessageDelay || curTime.Subtract(_slowestProcessedMessageTime).TotalSeconds > 15)
						{
							_slowestProcessedMessageDesc = _lastMsg;
							_slowestProcessedMessageDelay = elapsedTicks;
							_slowestProcessedMessageTime = DateTime.UtcNow;
						}// do it every 15 s to visualize the changes but preserve the influence on performance
						
						_numLoadedLines++;

						var cb = ProgressUpdated;
						if (cb != null)
						{
							// Fraction of the current file read, from 0 to 1.
							double prog = (double)_readBytes / TotalSize;
							var args = new LogLoaderProgressUpdatedArgs(prog, lastUpdate, _numLoadedLines, _readBytes, _lastMsg, TimeSpan.FromTicks(_slowestProcessedMessageDelay), _slowestProcessedMessageDesc);
							ProgressUpdated(this, args);
						}
						
						i = eolIdx + 1;
					} //while
				}//try
				catch(Exception ex)
				{
					// The error is logged and reading goes on with the next chunk.
					Log.Exception("Error reading simulation file", ex);
				}
				
				_isReadActive = false;
				ScheduleRead();
			}//using ThreadTracker
		}//OnRead()

		void OnSuspend(object sender, bool suspended)
		{
			_isSuspended = suspended;
			if (!suspended)
			{
				//invalidate the stopwatch to reset the speed count after suspension
				_lastLogTime = DateTime.MinValue;
				_stopwatch.Reset();
				_suspendedEvent.Set();
			}
			else
			{
				_suspendedEvent.Reset();
			}
		}

		void ScheduleRead()
		{
			// Reads into the buffer start, since the previous chunk is fully handled or held in
			// _lastLineRemainder.
			_stream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
		}
	}
}
