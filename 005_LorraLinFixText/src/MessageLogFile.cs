/*
 * Appends FIX messages to a text log and keeps, per direction, a map from MsgSeqNum to the byte
 * offset and length of each logged message, so earlier messages can be read again. Each write
 * records its map entry before handing the bytes to the base class. Opening with read access
 * rebuilds the newest entries by scanning the file's tail backward. GetSentMessages widens that
 * backward scan step by step until the requested range is mapped, then decodes the span holding
 * it; GetAllMessages scans the whole file forward instead. Each message is classed as sent or
 * received by comparing its comp IDs with the session's, and the writers, getters and retrieval
 * methods lock SyncRoot.
 */
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Fix.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

namespace LorraLin.Fix.Text
{
    public class MessageLogFile : LogFile, IMessageLogFile
    {
        /// <summary>
        /// Position of one logged message. ReadBack stores the offset of the ' : ' marker and the
        /// message length plus 6, while GetAllMessages stores the offset of '8=' and the bare
        /// length.
        /// </summary>
        public class SeekData
        {
            public long MsgBegin;
            public int MsgLength;
            public SeekData(long msgBegin, int msgLength)
            {
                this.MsgBegin = msgBegin;
                this.MsgLength = msgLength;
            }

            public override string ToString()
            {
                // Formats as offset-length, e.g. "1024-230".
                return this.MsgBegin.ToString() + "-" + this.MsgLength.ToString();
            }
        }

        private IFixClient _fixClient;
        private IFixFactory _factory;

        private string _senderCompId;
        private string _targetCompId;
        /// <summary>
        /// When both flags are set and a read-back wants only new seek positions, ReadBack stops
        /// scanning and returns false.
        /// </summary>
        private bool _allSessionSentMsgsFound;
        private bool _allSessionReceivedMsgsFound;
        /// <summary>
        /// Marker before each logged message; the three leading characters ' : ' are skipped (index
        /// + 3) before decoding, so decoding starts at '8=FIX.'.
        /// </summary>
        private readonly string FIX_BEGIN = " : 8=FIX.";
        /// <summary>
        /// Message terminator: the last SOH delimiter followed by the platform newline. Only the
        /// SOH is kept in the decoded bytes.
        /// </summary>
        private readonly string FIX_END = "\u0001" + Environment.NewLine;
        /// <summary>
        /// Cap on entries per map; once a write pushes a map past it, the lowest sequence number is
        /// dropped.
        /// </summary>
        private int _maxNumSeekPositions = 100000;
        /// <summary>
        /// Keyed by MsgSeqNum and sorted, so First() gives the lowest number and Last() the
        /// highest; the received map below works the same way.
        /// </summary>
        private SortedDictionary<int, SeekData> _sentMsgSeekPositions = new SortedDictionary<int, SeekData>();
        private SortedDictionary<int, SeekData> _receivedMsgSeekPositions = new SortedDictionary<int, SeekData>();
        /// <summary>
        /// Bytes added to the current write position when the write methods record MsgBegin.
        /// </summary>
        private int _messageTimeStampPrefixSize = 12;

        /// <summary>
        /// Bytes read from the end of the file on open, and the step by which GetSentMessages moves
        /// further back on each pass.
        /// </summary>
        private long _initialReadBackSize = 4096;
        private long _incrementalReadBackSize = 32768;
        /// <summary>
        /// Lowest file offset where ReadBack found a message marker, and lowest offset it has read
        /// from. long.MaxValue means nothing found or read yet; GetSentMessages uses both to place
        /// its next window.
        /// </summary>
        private long _minFoundMsgPos = long.MaxValue;
        private long _minReadMsgPos = long.MaxValue;

        public MessageLogFile(string filename, IFixFactory factory, string senderCompId, string targetCompId, FileAccess fileAccess, IFixClient fixClient) :
            base(filename, fileAccess)
        {
            _fixClient = fixClient;
            _factory = factory;
            this._senderCompId = senderCompId;
            this._targetCompId = targetCompId;
        }

        /// <summary>
        /// Loaded is raised only when the file was opened with read access; Opened is raised by
        /// every OpenFile that completes.
        /// </summary>
        public event Deleg<object, IFixClient> Loaded;
        public event Deleg<object, IFixClient> Opened;

        // LastMsgSeqNum

        public int LastSentMsgSeqNum
        {
            // Returns the highest sent MsgSeqNum in the map, or 0 when the map is empty, for
            // example right after ResetSeqNum.
            get
            {
                using (Safe.Lock(this.SyncRoot))
                {
                    if (this._sentMsgSeekPositions.Count != 0)
                    {

                        KeyValuePair<int, SeekData> last = _sentMsgSeekPositions.Last();
                        return last.Key;
                    }
                    else
                        return 0;

                }
            }
        }

        /// <summary>
        /// Same as LastSentMsgSeqNum, but for the received map.
        /// </summary>
        public int LastReceivedMsgSeqNum
        {
            get
            {
                using (Safe.Lock(this.SyncRoot))
                {
                    if (this._receivedMsgSeekPositions.Count != 0)
                    {
                        KeyValuePair<int, SeekData> last = _receivedMsgSeekPositions.Last();
                        return last.Key;

                    }
                    else
                        return 0;
                }
            }
        }

        // Seeks

        public IDictionary<int, SeekData> SentMsgSeekPositions { get { return this._sentMsgSeekPositions; } }
        /// <summary>
        /// Both properties return the live maps rather than copies, and they do not lock SyncRoot.
        /// </summary>
        public IDictionary<int, SeekData> ReceivedMsgSeekPositions { get { return this._receivedMsgSeekPositions; } }

        // Settings

        public long InitialReadBackSize { get { return this._initialReadBackSize; } set { this._initialReadBackSize = value; } }
        public long IncrementalReadBackSize { get { return this._incrementalReadBackSize; } set { this._incrementalReadBackSize = value; } }
        /// <summary>
        /// When false, opening with read access skips the tail scan, and the maps stay empty until
        /// writes, GetSentMessages or GetAllMessages fill them.
        /// </summary>
        public bool ReadBackOnOpen { get { return this._readBackOnOpen; } set { this._readBackOnOpen = value; } }

        // Writing

        bool _readBackOnOpen = true;

        /// <summary>
        /// Records where the message will land before writing it: the stream position plus the
        /// length of _pendingBytes plus the prefix size, with a length of count + 6. Writes after
        /// close are dropped. A null msgSeqNum writes the bytes without a map entry.
        /// </summary>
        public void WriteSentMsg(int? msgSeqNum, byte[] bytes, int start, int count)
        {
            {
                using (Safe.LockInternal(this.SyncRoot))
                {
                    if (_closed)
                        return;

                    CheckFileOpen_SyncRoot();

                    // Any failure while recording the map entry is swallowed, so the message bytes
                    // are still written.
                    try
                    {
                        if (msgSeqNum != null)
                        {
                            // Example: with the stream at 10,000 and 50 pending bytes, MsgBegin is
                            // 10,062; a 200-byte message gets MsgLength 206.
                            SeekData seekData = new SeekData(_fileStream.Position + _pendingBytes.Length + this._messageTimeStampPrefixSize, count + 3 + 3);
                            _sentMsgSeekPositions[msgSeqNum.Value] = seekData;

                            // Removes only one entry per write, the lowest number, which keeps the
                            // map at the cap.
                            if (_sentMsgSeekPositions.Count > this._maxNumSeekPositions)
                                _sentMsgSeekPositions.Remove(_sentMsgSeekPositions.Keys.First());
                        }
                    }
                    catch (Exception)
                    {
                    }

                    Write(bytes, start, count);
                }
            }
        }

        /// <summary>
        /// Same flow as WriteSentMsg for received messages, except that the recorded length is
        /// count without the extra 6 and the cap check runs even when msgSeqNum is null.
        /// </summary>
        public void WriteReceivedMsg(int? msgSeqNum, byte[] bytes, int start, int count)
        {
            {
                using (Safe.Lock(this.SyncRoot))
                {
                    if (_closed)
                        return;

                    CheckFileOpen();

                    try
                    {
                        if (msgSeqNum != null)
                        {
                            SeekData seekData = new SeekData(_fileStream.Position + _pendingBytes.Length + this._messageTimeStampPrefixSize, count);
                            _receivedMsgSeekPositions[msgSeqNum.Value] = seekData;
                        }

                        if (_receivedMsgSeekPositions.Count > this._maxNumSeekPositions)
                            _receivedMsgSeekPositions.Remove(_receivedMsgSeekPositions.Keys.First());
                    }
                    catch (Exception)
                    {
                    }

                    Write(bytes, start, count);
                }
            }
        }

        /// <summary>
        /// Opens through the base class, then rebuilds seek entries from the file's tail when
        /// reading is allowed and ReadBackOnOpen is set, before raising the events.
        /// </summary>
        public override void OpenFile()
        {
            base.OpenFile();

            // Write-only access: nothing can be read back, so the whole existing file counts as
            // already read (_minReadMsgPos = length) and only Opened is raised.
            if (this.FileAccess != FileAccess.Read && this.FileAccess != FileAccess.ReadWrite)
            {
                 this._minReadMsgPos = _fileStream.Length;
                Opened?.Invoke(this, _fixClient);
                return;
            }
            else if (this.ReadBackOnOpen)
            {

                long fileLength = _fileStream.Length;

                // Reads at most InitialReadBackSize bytes from the end. Example: a 1,500-byte file
                // with the default 4,096 gives offset -1,500, covering the whole file. An empty
                // file gives offset 0, which ReadBack treats as staying at the current position.
                long offset = -Math.Min(this._initialReadBackSize, fileLength);
                // Null output dictionaries mean only seek positions are collected. The
                // increasing-order flag stops the scan at the first message whose number is not
                // below those already mapped.
                ReadBack(offset, SeekOrigin.End, this._initialReadBackSize, null, null, true, true);

                // Puts the stream back at the end so later writes append.
                _fileStream.Seek(0, SeekOrigin.End);
            }

            Loaded?.Invoke(this, _fixClient);
            Opened?.Invoke(this, _fixClient);
        }

        /// <summary>
        /// Returns the sent messages numbered in [beginSeqNo, endSeqNo], where 0 means from 1 or up
        /// to the last mapped number. First it extends the sent map backward until it covers
        /// beginSeqNo, then it decodes the file span holding the range. Returns false with an empty
        /// list when no sent message is mapped at all.
        /// </summary>
        public bool GetSentMessages(int beginSeqNo, int endSeqNo, out IEnumerable<IMessage> messages)
        {
            CheckFileOpen();

            // Flushing puts buffered writes into the file so the newest messages can be read back.
            Flush();

            bool retVal = true;

            if (endSeqNo == 0)
                // Request all messages from begin
                endSeqNo = int.MaxValue;

            
            List<IMessage>                      result      = new List<IMessage>();
            SortedDictionary<int, IMessage>     newListAll  = new SortedDictionary<int, IMessage>();

            if (beginSeqNo == 0)
                beginSeqNo = 1;

            using (Safe.Lock(this.SyncRoot))
            {
                try
                {
                    while (true)
                    {
                        // The backward pass ends when the file start has been read, when the
                        // lowest mapped number already reaches beginSeqNo, or when beginSeqNo lies
                        // beyond the highest mapped number.
                        if (_minReadMsgPos <= 0)
                            break;
                        
                        if (this._sentMsgSeekPositions.Count != 0)
                        {
                            if (this._sentMsgSeekPositions.First().Key <= beginSeqNo)
                                break;

                            if (beginSeqNo > this._sentMsgSeekPositions.Last().Key)
                                break;
                        }
                        
                        // With no marker found yet, the window's upper end defaults to the file
                        // length.
                        if ( _minFoundMsgPos == long.MaxValue )
                            _minFoundMsgPos = _fileStream.Length ;

                        // Each pass steps IncrementalReadBackSize below the lowest offset read so
                        // far, and offsets under 20 snap to 0. Example: _minReadMsgPos 50,000
                        // gives 17,232, while 30,000 gives -2,768 and so 0.
                        long offset = _minReadMsgPos - this._incrementalReadBackSize;
                        if (offset < 20)
                            offset = 0;

                        // The window ends at the earliest message start found so far, so a message
                        // cut off at the start of the previous window is read whole this time.
                        long maxLength;
                        if ( _minFoundMsgPos != long.MaxValue )
                            maxLength = this._minFoundMsgPos - offset;
                        else
                            maxLength = _fileStream.Length - offset;

                        bool foundStartString = false;
                        try
                        {
                          // Decoded sent messages also land in newListAll. The call returns false
                          // when the increasing-order check meets a number already mapped, or when
                          // both all-found flags are set, and that ends the loop.
                          foundStartString = ReadBack(offset, SeekOrigin.Begin, maxLength, newListAll , null , true , true );
                        }
                        catch (Exception ex)
                        {
                            // A failed pass is only logged, and the exit checks below still run.
                            Log.Exception(String.Format("FIX - Log - Could not ReadBack(), getting sent msgs - Begin:{0}, #{1}  End:{2}, #{3}", offset, beginSeqNo, maxLength, endSeqNo), ex);
                        }

                        if (offset == 0)                        // We've finally reached the beginning of the file, break..
                            break;

                        if ( !foundStartString || this._minReadMsgPos == 0 )
                            break;
                    }

                    // No sent message is mapped anywhere, so an empty list and false are returned,
                    // with the stream back at the end.
                    if (this._sentMsgSeekPositions.Count == 0)
                    {
                        messages = result;
                        _fileStream.Seek(0, SeekOrigin.End);
                        return false;
                    }

                    if (endSeqNo == int.MaxValue)
                        endSeqNo = _sentMsgSeekPositions.Last().Key;



                    // Keeps the original lower bound for the output filter, because beginSeqNo
                    // itself moves up during the search below.
                    int minOutputSeqNum = beginSeqNo;


                    // Walks down from endSeqNo to the highest number with a map entry
                    // (thisSeekData), then up from beginSeqNo to the lowest mapped number not yet
                    // decoded (tmpSeekData). The span between the two is read in one call.
                    for (int msgSeqNum = endSeqNo; msgSeqNum >= beginSeqNo; msgSeqNum--)
                    {
                        SeekData thisSeekData;

                        if (!this._sentMsgSeekPositions.TryGetValue(msgSeqNum, out thisSeekData))
                            continue;

                        for (int loop = beginSeqNo; loop <= msgSeqNum; loop++)
                        {
                            IMessage msg;
                            // Numbers already decoded during the backward pass need no second
                            // read; beginSeqNo moves up to them.
                            if (newListAll.TryGetValue(loop, out msg))
                            {
                                beginSeqNo = loop;
                                continue;
                            }

                            SeekData tmpSeekData;
                            if (!this._sentMsgSeekPositions.TryGetValue(loop, out tmpSeekData))
                                continue;




                            // A lower number stored after a higher one in the file means the
                            // numbering restarted in between. The top end then moves down to the
                            // first number stored after tmpSeekData, and the skipped numbers are
                            // logged as ignored. Example: for 1..40, with 1..3 at offsets 9,000 to
                            // 9,200 and 40 at offset 500, the top end drops to 3.
                            if (tmpSeekData.MsgBegin > thisSeekData.MsgBegin)
                            {
                                int originalMsgSeqNum = msgSeqNum;
                                for (;;)
                                {
                                    msgSeqNum--;
                                    if (msgSeqNum <= loop)
                                        break;
                                    if (!this._sentMsgSeekPositions.TryGetValue(msgSeqNum, out thisSeekData))
                                        continue;
                                    if (tmpSeekData.MsgBegin >= thisSeekData.MsgBegin)
                                        continue;

                                    Log.Warning("FIX - Log - Messages from {0:N0} - {1:N0} ignored when retrieving sent msgs because they were from before a message reset.", msgSeqNum, originalMsgSeqNum);
                                    break;
                                }
                            }


                            

                            // The read starts 16 bytes before the lowest message and runs 32 bytes
                            // past the highest one's recorded end. Example: tmp at 1,000 and this
                            // at 5,000 with length 200 give readPos 984 and maxLength 4,248.
                            long readPos = tmpSeekData.MsgBegin;
                            readPos -= 16;

                            try
                            {
                                // onlySeekNewMsgs false sends every sent message in the span to
                                // newListAll, and the increasing order is not enforced.
                                this.ReadBack(readPos, SeekOrigin.Begin, thisSeekData.MsgBegin - readPos + thisSeekData.MsgLength + 16 + 16, newListAll, null, false, false);
                            }
                            catch (Exception ex)
                            {
                                throw new ApplicationException(String.Format("FIX - Log - Could not ReadBack() - Begin:{0}, #{1}  End:{2}, #{3}", tmpSeekData, loop, thisSeekData, msgSeqNum), ex);
                            }

                            // Returns only numbers inside the original requested range, in
                            // ascending order because newListAll is sorted.
                            foreach (var keyValuePair in newListAll)
                            {
                                if (keyValuePair.Key >= minOutputSeqNum)
                                    if (keyValuePair.Key <= endSeqNo)
                                        result.Add(keyValuePair.Value);
                            }

                            // Only the first span found is read; the method returns right after
                            // it.
                            messages = result;
                            _fileStream.Seek(0, SeekOrigin.End);
                            return retVal;
                        }
                    }


                    // Reached when every mapped number in the range was already decoded by the
                    // backward pass, or when none is mapped, so newListAll alone supplies the
                    // output.
                    foreach (var keyValuePair in newListAll)
                    {
                        if (keyValuePair.Key >= minOutputSeqNum)
                            if (keyValuePair.Key <= endSeqNo)
                                result.Add(keyValuePair.Value);
                    }
                    
                    messages = result;
                    _fileStream.Seek(0, SeekOrigin.End);
                    return retVal;

                }
                catch (Exception)
                {
                    // Puts the stream back at the end before rethrowing, so later writes still
                    // append.
                    _fileStream.Seek(0, SeekOrigin.End);
                    throw;
                }
            }
        }

        /// <summary>
        /// Scans the whole file forward through a 2 MiB buffer, decoding every logged message and
        /// appending it to sentMsgs or recvMsgs. It also records each message's seek entry and
        /// returns how many messages were added to a list. A null list is skipped, but its messages
        /// still update the maps.
        /// </summary>
        public int GetAllMessages(ref List<IMessage> sentMsgs, ref List<IMessage> recvMsgs)
        {
            CheckFileOpen();

            Flush();

            using (Safe.Lock(this.SyncRoot))
            {
            int foundMessages = 0;
            
            // Marks the whole file as read, so later GetSentMessages calls end their backward pass
            // at once.
            this._minReadMsgPos = 0;

            byte[] bytes = new byte[2 * 1024 * 1024];

            _fileStream.Seek(0, SeekOrigin.Begin);

            // An empty file returns 0.
            if (_fileStream.Read(bytes, 0, bytes.Length) == 0)
                return foundMessages;

            int bytesReadTotal = 0;
            for (; ; )
            {
                // Look for a FIX message:
                int idx = 0;
                for (; ; )
                {

                    // Searches stop one marker's length short of the buffer end, and a marker or
                    // message cut by the buffer end is carried over to the next refill.
                    while (!this.BytesEquals(bytes, idx, FIX_BEGIN) && idx < bytes.Length - FIX_BEGIN.Length)
                        idx++;

                    if (idx >= (bytes.Length - FIX_BEGIN.Length))
                        break;

                    int FIX_END_IDX = idx + FIX_BEGIN.Length;
                    while (!this.BytesEquals(bytes, FIX_END_IDX, FIX_END) && FIX_END_IDX < bytes.Length - FIX_END.Length)
                        FIX_END_IDX++;

                    if (FIX_END_IDX >= (bytes.Length - FIX_END.Length))
                        break;

                    // Skips ' : ' so decoding starts at '8=FIX.', and moves the end index past the
                    // SOH so the decoded bytes include it but not the newline.
                    idx += 3;
                    FIX_END_IDX++;

                    // This should be a message:

                    IMessage message = null;
                    try
                    {
                        message       = FieldSource.DecodeToMessage(bytes, idx, (FIX_END_IDX - idx), _factory);
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("FIX - Log - Error reading message from line from FIX log file (reading all messages)", ex);
                        // idx is 3 bytes into the failed marker; adding 4 moves the next search
                        // past the marker's start so it finds the following message.
                        idx += 4;
                        continue;
                    }

                    string msgSenderCompId = message.SenderCompID;
                    string msgTargetCompId = message.TargetCompID;
                    // With no comp IDs configured, no message can be classed and none is
                    // collected. idx already sits inside this marker, so the next search moves on.
                    if (_senderCompId == null && _targetCompId == null)
                        continue;

                    ICollection<IMessage>                   collection;
                    SortedDictionary<int, SeekData>         sentOrReceivedDictionary;

                    // A message counts as sent when its sender matches this session's sender or
                    // its target matches this session's target, and as received in the mirrored
                    // case; the sent test wins when both hold.
                    if (msgSenderCompId == _senderCompId || msgTargetCompId == _targetCompId)
                    {
                        collection = sentMsgs;
                        sentOrReceivedDictionary = _sentMsgSeekPositions;
                    }
                    else if (msgTargetCompId == _senderCompId || msgSenderCompId == _targetCompId)
                    {
                        collection = recvMsgs;
                        sentOrReceivedDictionary = _receivedMsgSeekPositions;
                    }
                    else
                    {
                        Log.Error("FIX - Log - Error reading FIX Message file. Could not decide if message was sent or received. Sender={0} Target={1} Message=[{2}]", _senderCompId, _targetCompId, Encoding.ASCII.GetString(bytes, idx, FIX_END_IDX - idx));
                        continue;
                    }

                    if (collection != null)
                    {
                        collection.Add(message);
                        foundMessages++;
                    }

                    if (sentOrReceivedDictionary != null)
                    {
                        if (message.MsgSeqNum.HasValue)
                        {
                            // bytesReadTotal is the file offset of bytes[0], so this records the
                            // offset of '8=' and the bare length. Existing entries are
                            // overwritten, so later copies in the file win.
                            SeekData seekData = new SeekData(bytesReadTotal + idx, FIX_END_IDX - idx);
                            sentOrReceivedDictionary[message.MsgSeqNum.Value] = seekData;
                        }        
                    }
                }

                // Move the remaining bytes to the beggining of the array

                int remainingBytes = bytes.Length - idx;
                // Moves the unscanned tail, from idx on, to the front, then fills the rest from
                // the file. Example: a break at idx 2,097,000 keeps 152 bytes.
                if (idx < bytes.Length)
                    Array.Copy(bytes, idx, bytes, 0, remainingBytes);

                // Read more data

                int bytesRead = _fileStream.Read(bytes, remainingBytes, bytes.Length - remainingBytes);
                // End of file ends the scan; any unfinished tail still in the buffer is not
                // decoded.
                if (bytesRead == 0)
                    return foundMessages;

                // Zeroes any part of the buffer that the read did not fill.
                Array.Clear(bytes, remainingBytes + bytesRead, bytes.Length - remainingBytes - bytesRead);

                // Advances by the bytes shifted out (equal to idx), so bytesReadTotal stays the
                // file offset of bytes[0].
                bytesReadTotal += bytes.Length - remainingBytes;
            }
            }

        }

        /// <summary>
        /// Reads up to maxLength bytes at offset and decodes the messages in them from last to
        /// first. While a direction is not marked all-found, its map gets entries for numbers not
        /// yet present and the matching output dictionary gets the message by number. Returns false
        /// when the increasing-order check stops it or both all-found flags are set, otherwise
        /// true.
        /// </summary>
        public bool ReadBack(long offset, SeekOrigin seekOrigin, long maxLength, IDictionary<int, IMessage> sentMsgs, IDictionary<int, IMessage> receivedMsgs, bool onlySeekNewMsgs, bool onlyReadInIncreasingOrder)
        {
            byte[] recvBytes = new byte[maxLength];

            // A negative offset from the start is clamped to 0.
            if (seekOrigin == SeekOrigin.Begin && offset < 0)
                offset = 0;
            // Offset 0 skips the seek unless it is measured from the file start, so reading then
            // starts at the current stream position.
            if (offset != 0 || seekOrigin == SeekOrigin.Begin)
                _fileStream.Seek(offset, seekOrigin);


            // A single Read call; nBytes may be shorter than the buffer, and only those bytes are
            // scanned.
            var nBytes = _fileStream.Read(recvBytes, 0, recvBytes.Length);

            // bytesReadTotal is the file offset of recvBytes[0], and _minReadMsgPos keeps the
            // lowest such offset.
            long bytesReadTotal = _fileStream.Position - nBytes;

            if ( bytesReadTotal < this._minReadMsgPos )
                this._minReadMsgPos = bytesReadTotal;

            // Starts where a marker and a terminator can still fit, then moves backward.
            int startIdx = nBytes - FIX_BEGIN.Length - FIX_END.Length;
            while (startIdx >= 0)
            {
                if (this._allSessionSentMsgsFound && this._allSessionReceivedMsgsFound)
                    if (onlySeekNewMsgs)
                        break;

                // Jumps back to the nearest space at or before startIdx, the marker's first
                // character. If there is none, startIdx stays and steps down one byte at a time.
                int newStartIdx = Array.LastIndexOf(recvBytes, (byte)FIX_BEGIN[0], startIdx, startIdx + 1);
                if (newStartIdx != -1)
                    startIdx = newStartIdx;

                if (!BytesEquals(recvBytes, startIdx, FIX_BEGIN))        // Look for "8=FIX."
                {
                    startIdx--;
                    continue;
                }

                int FIX_END_IDX = startIdx + FIX_BEGIN.Length;
                bool fixEndFound = false;
                while (true)
                {
                    if (BytesEquals(recvBytes, FIX_END_IDX, FIX_END))                              // Look for <SOH>
                    {
                        fixEndFound = true;
                        FIX_END_IDX++;
                        break;
                    }
                    else if (FIX_END_IDX >= nBytes - FIX_END.Length)
                    {
                        // A message that reaches the end of the read bytes without a terminator is
                        // still decoded if it runs more than 24 bytes past the marker start;
                        // shorter fragments are skipped.
                        if (FIX_END_IDX - startIdx > 24)
                        {
                            fixEndFound = true;
                            break;
                        }

                        break;
                    }

                    FIX_END_IDX++;
                }

                if (fixEndFound)
                {
                    // msgStart is the file offset of the marker. It lowers _minFoundMsgPos, which
                    // GetSentMessages uses as the end of its next window.
                    long msgStart = bytesReadTotal + startIdx;

                    startIdx += 3;
                    if (msgStart < this._minFoundMsgPos)
                        this._minFoundMsgPos = msgStart;

                    try
                    {
                        // length covers '8=' through the SOH.
                        int length = FIX_END_IDX - startIdx;
                        byte[] validBytes = new byte[length];
                        Array.Copy(recvBytes, startIdx, validBytes, 0, length);
                        IMessage msg = null;
                        try
                        {
                            msg = FieldSource.DecodeToMessage(validBytes , 0 , length, _factory);
                        }
                        catch (Exception ex)
                        {
                            Log.Exception("FIX - Log - Error reading message from line from FIX log file (reading back. offset={0} origin={1} len={2})", ex , offset, seekOrigin, maxLength);
                            // startIdx was advanced by 3, so subtracting 4 puts the scan one byte
                            // before the marker. Example: a marker at 100 becomes 103, then 99.
                            startIdx -= 4;
                            continue;
                        }

                        if ( msg == null )
                        {
                            Log.Error("FIX - Log - Error reading message from line from FIX log file (reading back, offset={0} origin={1} len={2} data=[{3}])", offset, seekOrigin, maxLength,  System.Text.Encoding.ASCII.GetString(recvBytes , 0 , (int)length));
                            startIdx -= 4;
                            continue;
                        }

                        int? seqNum = msg.MsgSeqNum;
                        string msgSenderCompId = msg.SenderCompID;
                        string msgTargetCompId = msg.TargetCompID;
                        SortedDictionary<int, SeekData> dic = null;
                        IDictionary<int, IMessage> outMsgs = null;
                        // Decremented before the checks below, so their continue statements still
                        // move the scan backward.
                        startIdx -= 4;

                        using (Safe.Lock(this.SyncRoot))
                        {
                            // Without configured comp IDs, nothing is recorded.
                            if (this._senderCompId == null && this._targetCompId == null)
                                continue;

                            // While a direction is not all-found, its messages feed both its map
                            // and the output; once it is found, they reach the output only when
                            // onlySeekNewMsgs is false.
                            if (msgSenderCompId == this._senderCompId || msgTargetCompId == this._targetCompId)
                            {
                                if (!this._allSessionSentMsgsFound)
                                {
                                    dic = this._sentMsgSeekPositions;
                                    outMsgs = sentMsgs;
                                }
                                else if (!onlySeekNewMsgs)
                                    outMsgs = sentMsgs;
                            }
                            else if (msgTargetCompId == this._senderCompId || msgSenderCompId == this._targetCompId)
                            {
                                if (!this._allSessionReceivedMsgsFound)
                                {
                                    dic = this._receivedMsgSeekPositions;
                                    outMsgs = receivedMsgs;
                                }
                                else if (!onlySeekNewMsgs)
                                    outMsgs = receivedMsgs;
                            }
                            else
                            {
                                // An unclassed message is logged and stored in neither a map nor
                                // an output.
                                LorraLin.Logging.Log.Error("FIX - Log - Error reading FIX Message file. Could not decide if message was sent or received. Sender={0} Target={1} Message=[{2}]", _senderCompId, _targetCompId, Encoding.ASCII.GetString(validBytes, 0, length));
                            }

                            if (!seqNum.HasValue)
                            {
                                LorraLin.Logging.Log.Error("FIX - Log - Error reading FIX Message file. Message has no MsgSeqNum ({0})", Encoding.ASCII.GetString(validBytes, 0, length));
                                continue;
                            }

                            // Scanning backward, numbers should fall below the lowest mapped one.
                            // With onlyReadInIncreasingOrder, the first message numbered at or
                            // above it ends the whole read with false. Example: with 5..9 mapped,
                            // finding 12 earlier in the file stops there. An empty or absent map
                            // uses int.MaxValue as the bound.
                            int lastDicKey = seqNum.Value;
                            int firstDicKey = int.MaxValue;
                            if (dic != null)
                                if (dic.Count != 0)
                                    firstDicKey = dic.First().Key;

                            if (onlyReadInIncreasingOrder && lastDicKey >= firstDicKey)
                                return false;

                            if (dic != null)
                            {
                                // Seek data
                                SeekData seekData;
                                // Existing entries are kept, so the copy found first, the latest
                                // in the file, wins. The + 3 + 3 matches the length WriteSentMsg
                                // records.
                                if (!dic.TryGetValue(seqNum.Value, out seekData))
                                {
                                    seekData = new SeekData(msgStart, length + 3 + 3);
                                    dic[seqNum.Value] = seekData;
                                }
                            }

                            // Messages

                            if (outMsgs != null)
                            {
                                // The output is overwritten, so for a repeated number it ends up
                                // holding the copy found last, the earliest in the file.
                                if (seqNum.HasValue)
                                    outMsgs[seqNum.Value] = msg;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any other failure for this message is logged with the whole read buffer.
                        Log.Exception("FIX - Log - Error reading FIX Message Log file line. Read data: [{0}]", ex, Encoding.ASCII.GetString(recvBytes, 0, nBytes));
                    }
                }
                else
                {
                    startIdx--;
                }
            }

            // True unless both directions are marked all-found.
            if (!this._allSessionSentMsgsFound)
                return true;

            if (!this._allSessionReceivedMsgsFound)
                return true;

            return false;
        }
        /// <summary>
        /// Clears both maps, so both Last…MsgSeqNum properties return 0 until new writes or
        /// read-backs.
        /// </summary>
        public void ResetSeqNum()
        {
            using (Safe.Lock(this.SyncRoot))
            {
                this._sentMsgSeekPositions.Clear();
                this._receivedMsgSeekPositions.Clear();
            }
        }

        public override string ToString()
        {
            // Names the log by its client, or "<null>" when there is none.
            return _fixClient?.Name ?? "<null>";
        }
        /// <summary>
        /// Compares bytes with the string's characters by numeric value, and returns false when the
        /// string would run past the buffer end.
        /// </summary>
        private bool BytesEquals(byte[] bytes, int start, string str)
        {
            if ((start + str.Length) > bytes.Length)
                return false;

            for (int i = 0; i < str.Length; i++)
                if (bytes[i + start] != str[i])
                    return false;

            return true;
        }


    }
}
