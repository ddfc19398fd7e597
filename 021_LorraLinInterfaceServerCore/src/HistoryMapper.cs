/*
 * Adds writing to the history loader so that one file can be replayed and then appended to.
 * LoadAndKeepToWrite reads the file and then reopens it in append mode. Lines go through
 * Write(string) under a lock on this object, and can queue at most one background flush at a time
 * on the thread pool. Exec reports wait in _lastPendingSaveVes, and also in _lastVes, until Flush
 * writes them; both dictionaries are locked through _lastVes. Close flushes everything and writes
 * the "End" terminator that the loader checks for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.InterfaceServer.Core
{
	public abstract class HistoryMapper : HistoryLoader
	{
		protected DateTime _day = DateTime.MinValue;

		private bool _flushQueued;

		private bool _autoFlushInBackground;

		private StreamWriter _streamWriter;

		/// <summary>
		/// Last order seen per (VirtualOrderID, RobotID) key, filled while replaying EF10 lines; a
		/// null RobotID is stored as "".
		/// </summary>
		protected Dictionary<tuple<long, string>, VirtualOrder> _lastSavedVos = new Dictionary<tuple<long, string>, VirtualOrder>();

		protected Dictionary<tuple<long, string, int>, VirtualExecReport> _lastVes = new Dictionary<tuple<long, string, int>, VirtualExecReport>();

		protected Dictionary<tuple<long, string, int>, VirtualExecReport> _lastPendingSaveVes = new Dictionary<tuple<long, string, int>, VirtualExecReport>();

		public DateTime Day
		{
			get
			{
				return _day;
			}
			set
			{
				_day = value;
			}
		}

		public bool IsOpenToWrite => _streamWriter != null;

		public bool AutoFlushInBackground
		{
			get
			{
				return _autoFlushInBackground;
			}
			set
			{
				_autoFlushInBackground = value;
			}
		}

		public HistoryMapper()
		{
			DebugLock.SetLockName(_lastVes, "Core.HistoryMapper.LastVes");
		}

		public abstract void OnVirtualOrder(object sender, EFVirtualOrderMsg msg);

		public abstract void OnVirtualExecReport(object sender, EFVirtualExecReportMsg msg);

		public void LoadAndKeepToWrite(string filename, DateTime day)
		{
			try
			{
				_day = day;
				Load(filename, day);
			}
			catch (Exception ex)
			{
				Log.Exception("History - Erro abrindo arquivo de histórico ({0}) de {1} para leitura", ex, filename, day);
			}
			// The file is opened for append whether the load returned false or threw.
			try
			{
				OpenToWrite(filename, day, FileMode.Append);
			}
			catch (Exception ex)
			{
				Log.Exception("History - Erro abrindo arquivo de histórico ({0}) de {1} para gravação", ex, filename, day);
			}
		}

		public virtual void OpenToWrite(string filename, DateTime day, FileMode fileMode)
		{
			Log.Trace("History - HistoryMapper.OpenToWrite( filename={0}, day={1}, fileMode={2} )", filename, day.ToShortDateString(), fileMode);
			_filename = filename;
			_day = day;
			FileStream stream = new FileStream(filename, fileMode, FileAccess.Write, FileShare.Read, 4096, FileOptions.Asynchronous | FileOptions.SequentialScan);
			// RetrieveMemoryOrders runs under the same lock, after the writer exists, so
			// subclasses can write from that hook.
			using (Safe.LockInternal(this))
			{
				// With AutoFlush off, written lines reach the file only on Flush, Close, or a
				// queued background flush.
				_streamWriter = new StreamWriter(stream)
				{
					AutoFlush = false
				};
				RetrieveMemoryOrders();
			}
		}

		public void DailyReset()
		{
			// Only the saved-order map is cleared; exec report maps are left untouched.
			_lastSavedVos.Clear();
		}

		public virtual void Close()
		{
			// Pending and last exec reports are written before the "End" line, so they appear in
			// the file ahead of the terminator.
			Flush("Closing", flushLastVes: true);
			using (Safe.LockInternal(this))
			{
				if (_streamWriter != null)
				{
					_streamWriter.WriteLine("End");
					_streamWriter.Close();
					_streamWriter = null;
				}
			}
		}

		public void Flush(string reason, bool flushLastVes)
		{
			int flushedCount = 0;
			HashSet<string> virtualOrderIds = new HashSet<string>();
			using (Safe.LockInternal(_lastVes))
			{
				foreach (KeyValuePair<tuple<long, string, int>, VirtualExecReport> item in _lastPendingSaveVes)
				{
					VirtualExecReport pendingVe = item.Value;
					Write(pendingVe);
					flushedCount++;
					if (item.Key.Second != null)
					{
						virtualOrderIds.Add(item.Key.Second + "-" + pendingVe.VirtualOrderID);
					}
					else
					{
						virtualOrderIds.Add(pendingVe.VirtualOrderID.ToString());
					}
					if (flushLastVes)
					{
						// Removing the entry from _lastVes here stops the loop below from writing
						// the same report a second time.
						_lastVes.Remove(item.Key);
					}
				}
				_lastPendingSaveVes.Clear();
				if (flushLastVes)
				{
					// Every remaining entry in _lastVes is written, including ones saved by an
					// earlier flush.
					foreach (VirtualExecReport lastVe in _lastVes.Values)
					{
						Write(lastVe);
						flushedCount++;
					}
					_lastVes.Clear();
				}
			}
			// Checked again under the lock, since a concurrent Close can null the writer between
			// this check and the lock.
			if (_streamWriter != null)
			{
				using (Safe.LockInternal(this))
				{
					if (_streamWriter != null)
					{
						_streamWriter.Flush();
					}
				}
			}
			Log.Trace("History - Flushed ({0}) VirtualExecReports to disk (reason: {2}). VirtualOrderIDs: {1}.", flushedCount, Common.Print.PrintEnumerable(virtualOrderIds, ","), reason);
		}

		protected virtual void MapVirtualOrder(VirtualOrder vo)
		{
		}

		protected virtual void MapVirtualExecReport(VirtualExecReport ve)
		{
		}

		protected virtual void RetrieveMemoryOrders()
		{
		}

		/// <summary>
		/// A missing previous order counts as newer; otherwise any inequality does, so a change in
		/// either direction returns true.
		/// </summary>
		protected bool IsNewer(VirtualOrder nextVo, VirtualOrder prevVo)
		{
			if (prevVo == null)
			{
				return true;
			}
			return !nextVo.Equals(prevVo);
		}

		protected void Write(VirtualOrder vo)
		{
			Write(new EFVirtualOrderMsg(vo));
		}

		protected virtual void Write(EFVirtualOrderMsg msg)
		{
			Write(msg.ToString());
		}

		protected void Write(VirtualExecReport ve)
		{
			Write(new EFVirtualExecReportMsg(ve));
		}

		protected virtual void Write(EFVirtualExecReportMsg msg)
		{
			Write(msg.ToString());
		}

		protected virtual void Write(string str)
		{
			if (_streamWriter == null)
			{
				return;
			}
			using (Safe.LockInternal(this))
			{
				if (_streamWriter == null)
				{
					return;
				}
				_streamWriter.WriteLine(str);
				// _flushQueued keeps a burst of writes from queuing more than one thread-pool
				// flush.
				if (_autoFlushInBackground && !_flushQueued)
				{
					_flushQueued = true;
					ThreadPool.QueueUserWorkItem(Flush);
				}
			}
		}

		public override void OnVirtualOrderRead(EFVirtualOrderMsg msg)
		{
			VirtualOrder virtualOrder = msg.VirtualOrder;
			tuple<long, string> key = tuple.Make(virtualOrder.VirtualOrderID, (virtualOrder.RobotID != null) ? virtualOrder.RobotID : "");
			_lastSavedVos[key] = msg.VirtualOrder;
		}

		public override void OnVirtualExecReportRead(EFVirtualExecReportMsg msg)
		{
		}

		private void Flush(object state)
		{
			using (Safe.LockInternal(this))
			{
				// Cleared before flushing, so a Write arriving during the flush can queue the next
				// one.
				_flushQueued = false;
			}
			if (_streamWriter != null)
			{
				using (Safe.LockInternal(this))
				{
					if (_streamWriter != null)
					{
						_streamWriter.Flush();
						_flushQueued = false;
					}
				}
			}
		}
	}
}
