/*
 * Queues outgoing bytes for a TLS client connection and writes them through its SslStream, or
 * through the raw socket when the client is not set to use the network stream. Send starts a write
 * at once when no asynchronous send is active; otherwise it appends the bytes to a pending packet
 * that is flushed later. AfterAsyncSend ends each write and records it, then checks under SyncRoot
 * whether more data is queued. It then either flushes the queue, or clears AsyncSendActive and
 * raises the all-sends-complete and caller callbacks. Failures disconnect the client with an error
 * status.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using global::LorraLin.Common;
using global::LorraLin.Common.Utils;
using global::LorraLin.Logging;
using static System.Threading.Monitor;

namespace LorraLin.ClientServer;

/// <summary>
///     Buffered Byte Sender optimized for use in SslTcpClient
/// </summary>
public class BufferedByteSenderSsl : BufferedByteSender
{
    /// <summary>
    /// Guards _isWriting so that checking the flag, setting it and starting a write on the
    /// SslStream happen as one step.
    /// </summary>
    private readonly object writeLock = new();
    /// <summary>
    /// Set when BeginWrite starts and cleared in AfterAsyncSend once EndWrite succeeds; while it is
    /// set, SendBuffer returns null instead of writing.
    /// </summary>
    private          bool   _isWriting;

    /// <summary>
    ///     Buffered Byte Sender optimized for use in SslTcpClient
    /// </summary>
    /// <param name="tcpClient"></param>
    public BufferedByteSenderSsl(TcpClient tcpClient) : base(tcpClient) { }

    /// <summary>
    /// Returns the write's IAsyncResult when a send is started here, or null when the bytes were
    /// only queued, the stream is missing, or the client cast fails.
    /// </summary>
    public override IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback,
                                      object        userData)
    {
        BufferedSendUserData data = null;
        try
        {
            // With no client or no SslStream nothing is counted or queued. A client that is not an
            // SslTcpClient throws here, and the outer handler records the error, disconnects and
            // rethrows.
            if(TcpClient == null || ((SslTcpClient) TcpClient).DotNetSslStream == null)
            {
                return null;
            }

            IAsyncResult ret;
            try
            {
                using(Safe.Lock(SyncRoot))
                {
                    // Bytes are counted when accepted, whether they go out now or wait in the
                    // queue.
                    NumBytesSent += size;
                    data          =  BuildUserData(size);
                    data.Callback = callback;
                    data.UserData = userData;

                    // Only the caller that finds no active sequence starts a write; later callers
                    // queue until AfterAsyncSend drains the queue.
                    if(!AsyncSendActive)
                    {
                        AsyncSendActive = true;
                        if(TcpClient.PrintSendsToLog && Log.HasDebug)
                        {
                            Log.Debug("BufByteSender - TcpClient - NetworkStream.BeginWrite( bytes, {0}, {1} )",
                                      offset, size);
                        }

                        ret = SendBuffer(buffer, offset, size, data, true);

                        TcpClient.OnBeginSend(size, data.Stopwatch);
                    }
                    else
                    {
                        PendingSendData pendingSend = null;
                        // Looking to append to last packet available?
                        if(PendingSends.Count > 0 && TryToAppendToLastBuffer)
                        {
                            // The last queued packet is reused only if it has no callback, so each
                            // callback stays tied to its own packet. Two callback-less sends of
                            // 100 and 50 bytes end up in one 150-byte packet.
                            pendingSend = PendingSends.Last();
                            if(pendingSend.UserData != null && pendingSend.UserData.Callback != null)
                            {
                                pendingSend = null;
                            }
                        }

                        // Create a new packet only if it does not exist
                        if(pendingSend == null)
                        {
                            //::::::::::Optimization::::::::::
                            // Reuse Data buffer if available
                            pendingSend = new PendingSendData();
                            // LastBytes.Target can be null, in which case the new packet allocates
                            // its own buffer.
                            if(LastBytes != null)
                            {
                                var lastBytes = (byte[]) LastBytes.Target;
                                if(lastBytes != null)
                                {
                                    if(TcpClient.PrintSendsToLog && Log.HasDebug)
                                    {
                                        Log.Debug("BufferedByteSender.LastBytes reused, {0:N0} bytes.",
                                                  lastBytes.Length);
                                    }

                                    pendingSend.Data.Array = lastBytes;
                                    // Cleared so the same array is not handed to two packets.
                                    LastBytes              = null;
                                }
                                else if(TcpClient.PrintSendsToLog && Log.HasDebug)
                                {
                                    Log.Debug("BufferedByteSender.LastBytes not available, allocating new buffer.");
                                }
                            }
                            //::::::::::End optimization:::::::::::

                            PendingSends.Enqueue(pendingSend);

                            if(TcpClient.PrintSendsToLog && Log.HasDebug)
                            {
                                Log.Debug("BufByteSender - _nendingSends.Enqueue( size={0:N0} ). Items:{1} )", size,
                                          PendingSends.Count);
                            }
                        }

                        // On an appended packet this replaces the earlier send's data, so the
                        // packet carries the newest caller's data.
                        pendingSend.UserData = data;

                        // Create storage buffer space if threshold is achieved before appending
                        CheckPendingAsyncSendsGrowth(pendingSend.Data, size);
                        pendingSend.Data.Append(buffer, offset, size);
                        ret = null;
                    }
                }
            }
            catch(InvalidCastException)
            {
                // A failed cast inside the lock disconnects and returns null instead of
                // rethrowing.
                TcpClient.Disconnect(ConnectionStatus.Error);
                return null;
            }

            return ret;
        }
        catch(Exception ex)
        {
            // Records the failure on the client before disconnecting, then rethrows to the caller.
            TcpClient.LastMessage   = Print.PrintException(ex);
            TcpClient.LastException = ex;
            TcpClient.DisconnectInternal(ConnectionStatus.Error);
            throw;
        }
    }

    /// <summary>
    /// Same path as the full overload, with no callback or user data.
    /// </summary>
    public override IAsyncResult Send(byte[] buffer, int offset, int size)
    {
        return Send(buffer, offset, size, null, null);
    }

    /// <summary>
    /// Returns the IAsyncResult from BeginWrite or BeginSend when async; on synchronous paths runs
    /// AfterAsyncSend inline and returns an AsyncResultBase over data; returns null after an error
    /// or while a write is in flight.
    /// </summary>
    protected override IAsyncResult SendBuffer(byte[] buffer, int offset, int size, BufferedSendUserData data,
                                               bool        async)
    {
        try
        {
            if(TcpClient.UseNetworkStream)
            {
                SslStream stream = ((SslTcpClient) TcpClient).DotNetSslStream;
                if(async && stream != null)
                {
                    lock(writeLock)
                    {
                        // Another write is still in flight, so this call returns null without
                        // writing.
                        if(_isWriting)
                        {
                            return null;
                        }

                        _isWriting = true;
                        // The method group resolves to the single-argument AfterAsyncSend, which
                        // recovers data from AsyncState.
                        return ((SslTcpClient) TcpClient).DotNetSslStream.BeginWrite(buffer, offset, size,
                                                                                     AfterAsyncSend, data);
                    }
                }
                // Reached when async is false or the stream is null; the synchronous write and
                // flush also run under writeLock.
                if(stream != null)
                {
                    lock(writeLock)
                    {
                        if(_isWriting)
                        {
                            return null;
                        }

                        ((SslTcpClient) TcpClient).DotNetSslStream.Write(buffer, offset, size);
                        ((SslTcpClient) TcpClient).DotNetSslStream.Flush();
                    }
                }

                // Also reached with a null stream; completion runs inline with a null result, so
                // EndWrite is skipped.
                AfterAsyncSend(null, data);
                return new AsyncResultBase(data);
            }
            // Plain socket path, used when UseNetworkStream is false.
            if(async)
            {
                return TcpClient.DotNetTcpClient.Client.BeginSend(buffer, offset, size, SocketFlags.None,
                                                                  AfterAsyncSend, data);
            }
            TcpClient.DotNetTcpClient.Client.Send(buffer, offset, size, SocketFlags.None);
            AfterAsyncSend(null, data);
            return new AsyncResultBase(data);
        }
        catch(IOException ioEx)
        {
            Log.Exception("Error SendingBufferSsl: Exception {0} - Sample: [{1}]", ioEx, TcpClient.Name, data);
            // An IOException disconnects without setting LastMessage; other exceptions also record
            // it. Both paths return null.
            TcpClient.Disconnect(ConnectionStatus.Error);
        }
        catch(Exception ex)
        {
            Log.Exception("Error SendingBufferSsl: Exception {0} - Sample: [{1}]", ex, TcpClient.Name, data);
            TcpClient.LastMessage = "Error sending message: " + Print.PrintException(ex);
            TcpClient.Disconnect(ConnectionStatus.Error);
        }

        return null;
    }

    /// <summary>
    /// Finishes one write and either continues the queued sequence or ends it and notifies
    /// listeners.
    /// </summary>
    private void AfterAsyncSend(IAsyncResult ar, BufferedSendUserData userData)
    {
        // Set when EndWrite throws. The return leaves the using block first, so the finally
        // disconnects after SyncRoot is released.
        var endWriteFailed = false;
        try
        {
            if(((SslTcpClient) TcpClient).DotNetSslStream == null)
            {
                return;
            }

            var moreToSend = true;
            // Both delegates are read before the lock so they can be invoked after it is released.
            Deleg<object> allSendsComplete = GetAllSendsComplete();
            Deleg<IAsyncResult, object> callback = userData.Callback;

            // Lock here to avoid race conditions, aside from stream ones at .Net lib
            using(Safe.Lock(SyncRoot))
            {
                try
                {
                    SslStream stream = ((SslTcpClient) TcpClient).DotNetSslStream;
                    if(ar != null && stream != null)
                    {
                        stream.EndWrite(ar);
                        // Cleared only after EndWrite succeeds, which lets the next BeginWrite
                        // proceed.
                        _isWriting = false;
                    }
                }
                catch(InvalidOperationException)
                {
                    // Disconnection was detected by other thread and called Close()
                    endWriteFailed = true;
                    return;
                }
                catch(IOException)
                {
                    // Disconnection was detected by other thread and called Close()
                    endWriteFailed = true;
                    return;
                }


                TcpClient.ComputeSentAsyncMessage(userData);

                // The sequence ends only when both the queue and PendingSend are empty.
                if(PendingSends.Count == 0 && PendingSend == null)
                {
                    moreToSend = false;
                    if(TcpClient.PrintSendsToLog && Log.HasDebug)
                    {
                        Log.Debug(
                            "BufByteSender - TcpClient - NetworkStream.EndWrite() - ar.CompletedSynchronously={0} - PendingSends.Count = {1}",
                            ar?.CompletedSynchronously, PendingSends.Count);
                    }
                }

                // Timing is checked only when the send was timed and a warning time is configured.
                if(userData.Stopwatch != null &&
                   EndAsyncSendWarningTime != TimeSpan.MaxValue && EndAsyncSendWarningTime != TimeSpan.MaxValue)
                {
                    Log.Level warningLevel = Log.Level.Unknown;
                    long elapsed = userData.Stopwatch.ElapsedTicks;
                    // With a warning time of 2 seconds, a send whose stopwatch reads 3 seconds is
                    // logged as CriticalError.
                    if(elapsed >= EndAsyncSendWarningTime.Ticks)
                    {
                        warningLevel = Log.Level.CriticalError;
                    }
                    else if(elapsed >= EndAsyncSendWarningTime.Ticks)
                    {
                        warningLevel = Log.Level.Error;
                    }

                    if(warningLevel != Log.Level.Unknown)
                    {
                        Log.Write(warningLevel,
                                  "Data is taking too long to reach {2}: {0} to send {1:N0} bytes (EndSend returning)",
                                  Print.PrintStopwatchTimeInTicks(elapsed), userData.NumBytes, TcpClient.Name);
                    }
                }

                // This sending sequence is finished...
                if(!moreToSend)
                {
                    // Cleared under SyncRoot, so a concurrent Send either sees it set and queues,
                    // or sees it clear and starts a new write.
                    AsyncSendActive = false;
                }
            }


            if(moreToSend)
            {
                // Without FlushAfterSend the method returns here without invoking the callback or
                // flushing.
                if(!userData.FlushAfterSend)
                {
                    return;
                }

                callback?.Invoke(ar, userData.UserData);
                // The caller's callback runs before the queued data is flushed.
                FlushPendingAsyncSends(true);
            }
            else
            {
                if(allSendsComplete != null)
                {
                    // Receives the client's Sender when set, otherwise the client itself.
                    allSendsComplete(TcpClient.Sender ?? TcpClient);
                }

                callback?.Invoke(ar, userData.UserData);
            }
        }
        catch(Exception ex)
        {
            Log.Exception("Error ending async send to {0}", ex, TcpClient.Name);
            TcpClient.Disconnect(ConnectionStatus.Error);
        }
        finally
        {
            if(endWriteFailed)
            {
                TcpClient.Disconnect(ConnectionStatus.Error);
            }
        }
    }

    private void AfterAsyncSend(IAsyncResult ar)
    {
        // Serves as the completion callback for BeginWrite and BeginSend, taking the user data
        // from AsyncState.
        AfterAsyncSend(ar, (BufferedSendUserData) ar.AsyncState);
    }
}
