using System;
using System.IO;
using System.Text;
using System.Threading;
using LorraLin.App;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Replays run files and history files (one robot message per line) for analysis: each line
	/// is received by the robot client as if it had just arrived, file after file, at the pace of
	/// the messages' sending times. Lines that are not messages (headers, the "End" marker) are
	/// reported by the receiver as parsing errors and skipped.
	/// </summary>
	internal class RunfileLoader : ILogLoader
	{
		private readonly LogDelay _logDelay = new LogDelay();
		private readonly ManualResetEvent _notSuspended = new ManualResetEvent(true);
		private volatile bool _cancel;
		private volatile bool _suspendAfterSingleRead;
		private Stream _stream;
		private string _lastData;
		private int _numLoadedItems;

		public RunfileLoader(IRegistry context)
		{
		}

		public event Deleg<object, LogLoaderProgressUpdatedArgs> ProgressUpdated;
		public event Action<object, int, int> FileStarted;
		public event Action<object> Finished;

		public bool Cancel
		{
			set { _cancel = value; }
		}

		public string LastData => _lastData;

		public long ReadSize => _stream == null ? 0 : _stream.Position;

		public long TotalSize => _stream == null ? 0 : _stream.Length;

		public int NumLoadedItems => _numLoadedItems;

		public double TimeAcceleration
		{
			get { return _logDelay.TimeAcceleration; }
			set { _logDelay.TimeAcceleration = value; }
		}

		public TimeSpan SpeedLoadUntil
		{
			get { return _logDelay.SpeedLoadUntil; }
			set { _logDelay.SpeedLoadUntil = value; }
		}

		public void AssignToFrm(FrmLogLoading frm)
		{
			frm.Suspend += OnSuspend;
			frm.Step += OnStep;
		}

		/// <summary>
		/// Thread-pool entry point: state is the array of file names. A file that fails is logged
		/// and the next one is read.
		/// </summary>
		public void Load(object state)
		{
			var filenames = (string[])state;
			EFFixClient client = ClientManager.RobotClient.EfFixClient;
			for (int i = 0; i < filenames.Length && !_cancel; i++)
			{
				FileStarted?.Invoke(this, i, filenames.Length);
				try
				{
					Load(client, filenames[i]);
				}
				catch (Exception ex)
				{
					Log.Exception("Error loading run file '{0}'", ex, filenames[i]);
				}
			}
			Finished?.Invoke(this);
		}

		private void Load(EFFixClient client, string filename)
		{
			using (_stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var reader = new StreamReader(_stream, Encoding.ASCII))
			{
				string line;
				while (!_cancel && (line = reader.ReadLine()) != null)
				{
					_notSuspended.WaitOne();
					if (_suspendAfterSingleRead)
					{
						_notSuspended.Reset();
						_suspendAfterSingleRead = false;
					}

					DateTime senderTime;
					client.Receiver.ForceProcessMessage(client, ref line, out senderTime);
					_lastData = line;
					_numLoadedItems++;
					OnLineProcessed(line);
					if (senderTime != DateTime.MinValue)
						_logDelay.CheckDelay(senderTime);
					ProgressUpdated?.Invoke(this, new LogLoaderProgressUpdatedArgs((double)_stream.Position / _stream.Length,
						senderTime, _numLoadedItems, _stream.Position, line, TimeSpan.MinValue, null));
				}
			}
			_stream = null;
		}

		/// <summary>Runs after each line was received by the robot client.</summary>
		protected virtual void OnLineProcessed(string line)
		{
		}

		private void OnSuspend(object sender, bool suspended)
		{
			if (suspended)
			{
				_notSuspended.Reset();
			}
			else
			{
				_notSuspended.Set();
				// The paused time is not counted as replay time.
				_logDelay.ResetStopwatch();
			}
		}

		private void OnStep(object sender)
		{
			_suspendAfterSingleRead = true;
			_notSuspended.Set();
		}
	}
}
