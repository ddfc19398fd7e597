using System;
using System.Collections.Generic;
using LorraLin.Logging;

using LorraLin.Common.Utils;
using LorraLin.Common;

namespace LorraLin.ClientServer
{
	/// <summary>
	/// Keeps one buffer per client; each client's next receive is issued only after its previous
	/// chunk has been processed, so chunks of one client never overlap.
	/// </summary>
	public class AsyncTcpReceiver : ITcpReceiver
	{
		#region Constructors

		public AsyncTcpReceiver()
		{

		}
		#endregion Constructors
		
		#region Properties

		#endregion Properties

		#region Fields

        public bool Active { get { return _active; } }
        private     bool                                _active;

        /// <summary>
        /// If true, processing times of received data are written to the trace log. Useful for debugging.
        /// </summary>
        public bool TraceLogging { get { return _traceLogging; } set { _traceLogging = value; } }
		private     bool                                _traceLogging;

		private     List <TcpClient>					_receivers				= new List<TcpClient>();
		private     int        							_bufferSize				= 4096;

		#endregion Fields
		
		#region Methods

		#endregion Methods

		#region ITcpReceiver Members

		public string Name
		{
			get { return "AsyncTcpReceiver"; }
		}

		/// <summary>
		/// Never a shared receiver, so always return false.
		/// </summary>
		public bool IsShared
		{
			get { return false; }
		}

        public Func<object, TcpClient, bool> BeforeScheduleNextReceive;

		public void AddReceiver(TcpClient receiver)
		{
			_receivers.Add(receiver);
			PerClientData prcDat	= new PerClientData();
			prcDat.Client	= receiver;
			// 4096 bytes is the most a single receive can deliver per client; larger messages
			// arrive in several OnReceive calls.
			prcDat.Buffer	= new Byte[_bufferSize];
			_active	        = true;
			
			// PerClientData is the async state, which gives OnReceive both the client and the
			// buffer without any lookup.
			receiver.BeginReceive(prcDat.Buffer, OnReceive, prcDat);
		}

		public bool RemoveReceiver(TcpClient receiver)
		{
			return _receivers.Remove(receiver);
		}

		public bool ContainsReceiver(TcpClient receiver)
		{
			return _receivers.Contains(receiver);
		}

		#endregion ITcpReceiver Members

		#region private functions

		private class PerClientData
		{
			public Byte[]		Buffer;
			public TcpClient	Client;
		}

		private void OnReceive(IAsyncResult ar)
		{
			PerClientData	prcDat	= (PerClientData)ar.AsyncState;
			TcpClient		connn	= prcDat.Client;
			// EndReceive is outside the try, so an exception here ends the receive loop for this
			// client.
			int				recSize	= connn.EndReceive(ar);
			
			System.Diagnostics.Stopwatch	sw		= null;
			if (_traceLogging)
				sw	= System.Diagnostics.Stopwatch.StartNew();
			try
			{
				// The same buffer is reused for the next receive, so Process must finish with or
				// copy the bytes before returning.
				connn.Process(new TcpClient.ProcessArgs(prcDat.Buffer, recSize));
			}
			catch (Exception ex)
			{
				Log.Exception("Error processing {0:N0} bytes of data in AsyncTcpReceiver", ex, recSize);
			}

            // Check before doing new async-receive if caller wants to abort
            var beforeScheduleNextReceive       = BeforeScheduleNextReceive;
		    // A false from the callback stops this client's receive loop for good; nothing here
		    // restarts it.
		    if (beforeScheduleNextReceive != null && !beforeScheduleNextReceive(this, connn))
            {
                if (sw != null)
                    Log.Trace("Abording next AsyncTcpReceiver schedule, callback returned FALSE in {0}.", Print.PrintTime(sw));
                return;
            }
            
			// if connection is closed, don't start new async 
			// calls so that they are processed on alternative 
			// thread pool threads. This avoids unneccessary 
			// dispose of a connection that is closing which 
			// sometimes throws errors
			// If the connection can't close as described above,
			// another call to the disposing method for the connection will be made
			if (connn.Started)
			{
                if (sw != null)
                    Log.Trace("AsyncTcpReceiver processing took {0}, scheduling next receive. ", Print.PrintTime(sw));
				try
				{
					connn.BeginReceive(prcDat.Buffer, OnReceive, prcDat);
					return;
				}
				catch (Exception ex)
				{
					Log.Exception("Error issuing new Async Receive for client '{0}'", ex, connn.Name);
				}
			}
            else if (sw != null)
            {
                Log.Trace("AsyncTcpReceiver processing took {0}, next receive WON'T be scheduled, client is not Started. ", Print.PrintTime(sw));
            }
			// This is reached only when no new receive was issued, yet _active is still set to
			// true here.
			_active = true;
        }

		#endregion private functions
	}
}
