/*
 * Buffers raw FIX bytes and parses them in place, one message and one tag=value field at a time.
 * Decode appends incoming bytes to the shared _data buffer, first moving any unread tail to the
 * front. ReadNextMessage positions on the next complete message by reading its BeginString,
 * BodyLength and MsgType fields. ReadNextField then walks the remaining fields up to and including
 * CheckSum, and the FieldAs* accessors convert the current value. All cursors (_curMessageStart,
 * _curFieldStart/_curFieldEnd, _nextMsgStart) are indexes into _data, so Decode must come before
 * ReadNextMessage, which must return true before fields are read. Reading the CheckSum field
 * computes the checksum and either records where the next message begins or, at the end of the
 * data, empties the buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Dbg = System.Diagnostics.Debug;
using Log = LorraLin.Logging.Log;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Text.RegularExpressions;

namespace LorraLin.Fix.Text {
    /// <summary>
    /// A simple FIX decoder of <see cref="IFieldSet"/>
    /// </summary>
    public class FieldSource : IFieldSource, IFixDecoder {
        public FieldSource() {
        }


        #region IFixDecoder Members

        /// <summary>
        /// Appends size bytes from data[start..] to the internal buffer inside the
        /// Safe.LockInternal scope on _dataMutex. A message still being read is first moved to
        /// offset 0, so the buffer only holds unread bytes. Example: with _dataLength 100 and
        /// _curMessageStart 60, the 40 pending bytes move to index 0 and 30 new bytes then land at
        /// 40..69.
        /// </summary>
        public void Decode(byte[] data, int start, int size) {
          using (Safe.LockInternal(_dataMutex)) {
              try {
                  int prevMsgUnreadDataLength = _dataLength - _curMessageStart;
                  // Compacts only when the current message is not already at offset 0 and bytes
                  // remain after it; once everything is consumed, ReadNextField has already set
                  // _dataLength to 0.
                  if (_curMessageStart != 0 && prevMsgUnreadDataLength > 0) {
                      // some messages are pending in the buffer. Move back them to the begining of the tbuffer
                      Array.Copy(_data, _curMessageStart, _data, 0, prevMsgUnreadDataLength);
                      _curMessageStart = 0;
                      _dataLength = prevMsgUnreadDataLength;
                  }
              }
              catch(Exception ex) {
                  // If moving the pending bytes fails, they are dropped and decoding continues
                  // from an empty buffer rather than from half-moved data.
                  Log.Exception("Error processing pending msg (_curMessageStart={0} _dataLength={1})", ex, _curMessageStart, _dataLength);
                  _curMessageStart = 0;
                  _dataLength = 0;
              }

              int neededSize = _dataLength + size;
              // The buffer grows to exactly the needed size and only its first _dataLength bytes
              // are carried over; there is no spare capacity, so a later call that adds bytes
              // reallocates again.
              if (_data.Length < neededSize) {
                  // increase the buffer
                  byte[] newBuffer = new byte[neededSize];
                  if (_dataLength != 0) {
                      Array.Copy(_data, 0, newBuffer, 0, _dataLength);
                  }
                  _data = newBuffer;
              }
              // copy new data
              Array.Copy(data, start, _data, _dataLength, size);
              _dataLength += size;
              // Clearing the per-message state and calling ResetMsgPointers sets _curFieldEnd to
              // -1. The next ReadNextMessage therefore skips the advance-past-previous-message
              // step and rescans from offset 0, where any compacted pending message now sits.
              _curMsgType = MsgType.Unknown;
              _curFieldTag = 0;
              _curMessageBeginString = null;

              ResetMsgPointers();
          }
        }

		/// <summary>
		/// Converts the text with the instance encoding (Util.Encoding unless changed) and feeds
		/// the bytes to the byte overload.
		/// </summary>
		public void Decode(string data) {
			byte[] bytes = _encoding.GetBytes(data);
			Decode(bytes, 0, bytes.Length);
		}

		public void DecodeEnded() {
			// nothing much to do here
		}

		/// <summary>
		/// Positions the reader on the next complete message and returns true with BeginString,
		/// BodyLength, MessageLength and MsgType set. It returns false while the buffer holds no
		/// full message, leaving the bytes for a later Decode. A header whose first three fields
		/// are not 8, 9 and 35 throws.
		/// </summary>
		public bool ReadNextMessage() {
            if (_dataLength == 0) {
				return false;
			}
			try {
                using (Safe.LockInternal(_dataMutex)) {
					// _curFieldEnd other than -1 means a previous message was being read, so the
					// reader first moves past it.
					if (_curFieldEnd != -1) {
						// If there is a "nextMsgStart", use it
						// otherwise read the next checkSum field
						if (_nextMsgStart != -1) {
							_curMessageStart = _nextMsgStart;
							_nextMsgStart = -1;
						}
						else {
							// read the current end
							_curFieldTag = 0;
							// No CheckSum has been read yet, so the cursor is set to the byte
							// before the message's checksum field (MessageLength ends just before
							// "10="). That one field is read to learn its length, and the start
							// then jumps past it.
							_curFieldEnd = _curMessageStart + _curMessageLength - 1;
							_calculatedCheckSum = -1;
							if (!ReadNextField(overrideMessageLengthCheck: true)) {
								throw new ArgumentException("CheckSum message field not found when reading previous msg end.");
							}
							if (FieldTag != FieldTag.CheckSum) {
								throw new ArgumentException("Message field is not a CheckSum: " + FieldTag + " found when reading previous msg end.");
							}
							int checkSumFieldLength = FieldLength;
							
							// and move start to the next message
							
							_curMessageStart += _curMessageLength + checkSumFieldLength;
							_nextMsgStart = -1;
						}

                        // check if we actually have more data
                        if (_curMessageStart < _dataLength) {
                            // read next fields
                            _curFieldEnd = _curMessageStart - 1;
                            _curFieldTag = 0;
                            _curMessageBeginString = null;
                            _curMsgType = MsgType.Unknown;
                            _curBodyLength = 0;
                            _curMessageLength = 0;

                   		    // Fewer than 10 bytes cannot yet hold a whole BeginString field, so
                   		    // parsing waits for more data.
                   		    if (_dataLength < _curMessageStart + 10) {
                                // no message here yet
                    			return false;
		    			    }
                        }
                        else {
                            // disable all our stuff
                            _data = new byte[0];
                            _curFieldEnd = -1;
                            _curFieldTag = 0;
                            _curMessageStart = 0;
                            _curMessageBeginString = null;
                            _curMsgType = MsgType.Unknown;
                            _curBodyLength = 0;
                            _curMessageLength = 0;
                        }
					}

                    if(_dataLength==0) {
        					return false;
                    }

					// Start searching the next message
					if (!ReadNextField(overrideMessageLengthCheck: true)) {
						return false;
					}
					if (FieldTag != FieldTag.BeginString) {
						throw new ArgumentException("Message field #1 is not a BeginString: " + FieldTag + " found.");
					}
					// FieldLength includes the trailing SOH, so the lengths kept here count whole
					// fields.
					_curMessageBeginString = FieldAsString;
					int curMsgBeginStringLength = FieldLength;

					if (!ReadNextField(overrideMessageLengthCheck: true)) {
                        // no more data
						return false;
					}
					if (FieldTag != FieldTag.BodyLength) {
						throw new ArgumentException("Message field #2 is not a BodyLength: " + FieldTag + " found.");
					}
					_curBodyLength = FieldAsInt;
					int curBodyLengthLength = FieldLength;
					// MessageLength covers the BeginString and BodyLength fields plus the body,
					// i.e. every byte before the checksum field. Example: "8=FIX.4.2<SOH>" (10) +
					// "9=5<SOH>" (4) + a 5-byte body gives 19.
					_curMessageLength = _curBodyLength + curMsgBeginStringLength + curBodyLengthLength;

					// verify if we have enought data
					int expectedBufferPos = _curMessageStart + _curMessageLength + 7;
					// A complete message needs MessageLength plus the 7 bytes of "10=NNN<SOH>",
					// but a shorter checksum counts when its SOH is where a 2- or 1-digit value
					// would end. With start 0 and length 19, expectedBufferPos is 26. Then 25
					// bytes with SOH at index 24 ("10=NN") or 24 bytes with SOH at 23 ("10=N") are
					// also accepted.
					if (_dataLength < expectedBufferPos && !(((_dataLength == expectedBufferPos-1) && _data[expectedBufferPos-2] == (byte)Util.SOH) || ((_dataLength == expectedBufferPos-2) && _data[expectedBufferPos-3] == (byte)Util.SOH))) {
						// no message here yet
						return false;
					}

					if (!ReadNextField(overrideMessageLengthCheck: true)) {
						throw new ArgumentException("Message field #3 not found: MsgType.");
					}
					// Save body length
					if (FieldTag != FieldTag.MsgType) {
						throw new ArgumentException("Message field #3 is not a MsgType: " + FieldTag + " found.");
					}
					// MsgType is set only here, after the whole header has parsed, so a MsgType
					// other than Unknown shows that this method returned true.
					_curMsgType = (MsgType)FieldAsCodedInt;

					return true;
				}
			}
			catch (Exception ex) {
				// Any failure discards the buffered data, so the next Decode starts from an empty
				// buffer, and the error is rethrown wrapped in an ApplicationException.
				Reset();
				string data;
				if(_dataLength>=0) {
					data = ASCIIEncoding.ASCII.GetString(_data, 0, _dataLength);
				}
				else {
					data = "<_dataLength invalid: "+_dataLength+">";
				}
				throw new 
					ApplicationException(
						string.Format("Unexpected error reading FIX message. Data: [{0}]", data),
						ex
					);
			}
		}

        private static Regex s_messageEndRegEx = new Regex(@"10=[0-9]+\x01", RegexOptions.Compiled);

        public int BodyLength { 
			get { return _curBodyLength; }
		}

		public int MessageLength {
			get { return _curMessageLength; }
		}
        // used by log processor
        public int MessageStart {
            get { return _curMessageStart; }
        }

        public string BeginString {
			get { return _curMessageBeginString; }
		}

		public MsgType MsgType {
			get { return _curMsgType; }
		}

		/// <summary>
		/// The clone shares only the encoding and starts with no buffered data or cursors.
		/// </summary>
		public object Clone() {
            var other = new FieldSource();
            other._encoding = _encoding;
            return other;
		}

        /// <summary>
        /// Returns the internal buffer itself rather than a copy, so the slice is valid only until
        /// the next Decode or Reset. The length adds 7 for a 3-digit checksum field and is cut at
        /// the array end when fewer bytes exist.
        /// </summary>
        public void GetCurMsgBytes(out byte[] bytes, out int start, out int length) {
			bytes = _data;
			start = _curMessageStart;
			length = _curMessageLength + 7; // include checksum (10=XXX<SOH>)
            if (start + length > bytes.Length) {
				length = (bytes.Length - start);
            }
		}

		/// <summary>
		/// Drops all buffered bytes; the message and field cursors keep their values.
		/// </summary>
		public void Reset() {
            _data = new byte[0];
            _dataLength = 0;
		}
		#endregion

		#region IFieldSource members

		public bool ReadNextField() {
			return ReadNextField(overrideMessageLengthCheck: false);
		}
		public int FieldLength {
			get {
				// _curFieldEnd is the index of the field's closing SOH, so the length counts the
				// tag, '=', the value and the SOH: "35=0<SOH>" gives 5.
				return _curFieldEnd-_curFieldStart+1;
			}
		}
		public FieldTag FieldTag {
			get {
				return _curFieldTag;
			}
		}
        public int FieldAsInt {
			get {
				int value;
				if (int.TryParse(FieldAsString, out value)) {
					return value;
				}
				throw new FormatException("Can't parse '" + FieldAsString + "' as an int.");
			}
		}
   		public uint FieldAsUInt {
			get {
				uint value;
				if (uint.TryParse(FieldAsString, out value)) {
					return value;
				}
				throw new FormatException("Can't parse '" + FieldAsString + "' as an uint.");
			}
		}
		public int FieldAsCodedInt {
			get { return CodedIntData.FromCoded(FieldAsString); }
		}
		/// <summary>
		/// Reads a space-separated list of single-character codes by taking every second byte: "1 3
		/// 5" yields the codes at indexes 0, 2 and 4.
		/// </summary>
		public IList<int> FieldAsCodedIntArray {
			get {
                var l = new List<int>();
				for(int i=0; i<_curFieldValue.Length; i+=2) {
					l.Add(CodedIntData.FromCoded((char)_curFieldValue[i]));
				}
				return l;
			}
		}
   		public bool FieldAsBool {
			get { 
				// Only a one-byte value of exactly 'Y' or 'N' is accepted; anything else,
				// including an empty value, becomes a session reject for incorrect data format.
				if(_curFieldValue.Length==1) {
					// Y|N
					var ch = _curFieldValue[0];
					if(ch=='N') return false;
					if(ch=='Y') return true;
				}
                // sanity check
                throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, null, "Value is not a valid Bool", FieldAsString);
            }
		}
   		public double FieldAsDouble {
			get {
                string s = null;
                try {
                    s = FieldAsString;
                    // The invariant culture makes '.' the decimal separator whatever the machine
                    // settings are.
                    return double.Parse(s, CultureInfo.InvariantCulture);
				}
				catch (Exception ex) {
                    // sanity check
                    throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, ex, "Value is not a valid Float", s); 
                }
			}
		}
        public string FieldAsString {
			get {
				return _encoding.GetString(_curFieldValue);
			}
		}
        public string FieldAsInternedString {
            get {
                return string.Intern(_encoding.GetString(_curFieldValue));
            }
        }
		public AsciiString FieldAsAsciiString {
			get {
				return new AsciiString(_curFieldValue, 0, _curFieldValue.Length);
			}
		}
		public DateTime FieldAsUtcDate {
			get {
                // YYYYMMDD
                try {
                    string s = FieldAsString;
                    // Fixed offsets of YYYYMMDD. A shorter value or an impossible date throws, and
                    // the catch turns that into a session reject.
                    int year = int.Parse(s.Substring(0, 4));
                    int month = int.Parse(s.Substring(4, 2));
                    int day = int.Parse(s.Substring(6, 2));
                    DateTime value = new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc);
                    return value;
                }
                catch (Exception ex) {
                    // sanity check
                    throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, ex, "Value is not a valid UTCDateOnly", FieldAsString); 
                }
			}
		}
		public DateTime FieldAsLocalDate {
			get {
                // YYYYMMDD
                try {
                    string s = FieldAsString;
                    int year = int.Parse(s.Substring(0, 4));
                    int month = int.Parse(s.Substring(4, 2));
                    int day = int.Parse(s.Substring(6, 2));
                    // Parses the same way as FieldAsUtcDate but tags the result as Local.
                    DateTime value = new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local);
                    return value;
                }
                catch (Exception ex) {
                    // sanity check
                    throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, ex, "Value is not a valid LocalMktDate", FieldAsString); 
                }
            }
		}
		public DateTime FieldAsUtcTime {
			get {
                try {
				    // either:
                    // HH:MM:SS 
                    // or 
                    // HH:MM:SS.sss
                    string s = FieldAsString;
                    // Values under 12 characters are read as HH:MM:SS, with digits at offsets 0, 3
                    // and 6. Longer ones also read milliseconds at offset 9. The date part is
                    // always 0001-01-01.
                    if(s.Length < 12) {
                        // no miliseconds
	                   return new DateTime(1, 1, 1, int.Parse(s.Substring(0, 2)), int.Parse(s.Substring(3, 2)), int.Parse(s.Substring(6, 2)), DateTimeKind.Utc);
				    }
                    else {
                         // With Miliseconds
					    return new DateTime(1, 1, 1, int.Parse(s.Substring(0, 2)), int.Parse(s.Substring(3, 2)), int.Parse(s.Substring(6, 2)), int.Parse(s.Substring(9, 3)), DateTimeKind.Utc);
                    } 
                }
                catch (Exception ex) {
                    // sanity check
                    throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, ex, "Value is not a valid UTCTimeOnly", FieldAsString); 
                }
            }
		}
		public DateTime FieldAsUtcDateTime {
			get {
                //20030708-15:03:00.000
                try {
                    string s = FieldAsString;
                    // Offsets follow "YYYYMMDD-HH:MM:SS.sss": year 0, month 4, day 6, hour 9,
                    // minute 12, second 15, millisecond 18.
                    int sec = int.Parse(s.Substring(15, 2)); 
                    // A second value of 60 is clamped to 59 because the DateTime constructor
                    // rejects 60.
                    if(sec == 60) sec = 59;
                    int ms = 0;
                    // Milliseconds are read only when the raw value has at least 21 bytes, so
                    // "20030708-15:03:00" gives 0 ms.
                    if(_curFieldValue.Length >= 21) {
                        ms = int.Parse(s.Substring(18, 3));
                    }
                    return new DateTime(
                        int.Parse(s.Substring(0, 4)),
                        int.Parse(s.Substring(4, 2)),
                        int.Parse(s.Substring(6, 2)),
                        int.Parse(s.Substring(9, 2)),
                        int.Parse(s.Substring(12, 2)),
                        sec,
					    ms,
                        DateTimeKind.Utc
				    );
                }
                catch(Exception ex) {
                    // sanity check
                    string tagName = Util.PrintDescAndValue(FieldTag);
                    throw new SessionException(FieldTag, SessionRejectReason.IncorrectDataFormatForValue, ex, "Value of {0} = '{1}' is not a valid UTCTimestamp", tagName, FieldAsString); 
                }
            }
		}
		public byte[] FieldAsByteArray {
			get {
				// Returns the field's own value array; ReadNextField allocates a new one for each
				// field, so an earlier result is not overwritten.
				return _curFieldValue;
			}
		}
		/// <summary>
		/// Exclusive end of the message before its checksum, i.e. the index where the "10=" field
		/// starts.
		/// </summary>
		public int CurrentMessageEnd {
			get {
				// This value is NOT included in the message.
				return _curMessageStart+_curMessageLength;
			}
		}
		public int CurrentPendingLength {
			get {
				return _curMessageStart-_dataLength;
			}
		}
		public string CurrentMessage {
			get {
                // Start and length are clamped for display so that a bad cursor still yields text,
                // with the raw values appended as extra info.
                using (Safe.Lock(_dataMutex)) {
                    // This is just for displaying and not checksum calculation. Should not fail
                    try {
                        string extraInfo = "";
                        int start = _curMessageStart;
                        if (start < 0) {
                            extraInfo += " (_curMessageStart:" + _curMessageStart + ")";
                            start = 0;
                        }
                        int length = _curMessageLength;
                        if (length > _data.Length) {
                            extraInfo += " (_curMessageLength:" + _curMessageLength + ", +data.Length:" + _data.Length + ")";
                            length = _data.Length;
                        }
                        string msg = _encoding.GetString(_data, start, length) + extraInfo;
                        return msg;
                    }
                    catch (ArgumentOutOfRangeException ex) {
                        throw new ArgumentOutOfRangeException(
                            String.Format("FieldSource.IndexOf() - data.Length={0}, start={1} length={2}, data=[{3}]", 
                            _data.Length,
                            _curMessageStart,
                            _curMessageLength,
                            Encoding.ASCII.GetString(_data, 0, Math.Min(128, _data.Length)),
                            ex
                        ));
                     }
                }
			}
		}
		/// <summary>
		/// Stays -1 until a CheckSum field is read, and ReadNextMessage sets it back to -1 before
		/// re-reading a checksum.
		/// </summary>
		public int CalculatedCheckSum {
			get {
				return _calculatedCheckSum;
			}
		}
        #endregion

        /// <summary>
        /// Decodes one message from text and returns null when the text holds no complete message;
        /// only the first message in data is used.
        /// </summary>
        public static IMessage DecodeToMessage(string data, IFixFactory factory) {
            var fixBuffer = new FieldSource();
            fixBuffer.Decode(data);
            if (!fixBuffer.ReadNextMessage()) {
                return null;
            }
            IMessage msg = factory.NewMessage(fixBuffer.MsgType);
            var reader = new FieldSetReader(fixBuffer, msg);
            reader.ReadMessage();
            return msg;
        }

        public static IMessage DecodeToMessage(byte[] bytes, int start, int size, IFixFactory factory) {
            var fixBuffer = new FieldSource();
            return fixBuffer.DecodeToMessage2(bytes, start, size, factory);
        }

        /// <summary>
        /// Decodes the bytes into this instance and builds the message at the current position. If
        /// ReadNextMessage found no full message, MsgType stays Unknown and null is returned.
        /// </summary>
        public IMessage DecodeToMessage2(byte[] bytes, int start, int size, IFixFactory factory) {
            Decode(bytes, start, size);
            ReadNextMessage();
            return this.DecodeToMessage(factory);
        }

        public IMessage DecodeToMessage(IFixFactory factory) {
            MsgType mt = this.MsgType;
            if (mt == MsgType.Unknown) {
                return null;
            }
            // The factory picks the message object from MsgType. A FieldSetReader over this source
            // and msg then performs the read, starting after the MsgType field.
            IMessage msg = factory.NewMessage(mt);
            var reader = new FieldSetReader(this, msg);
            reader.FixFactory = factory;
            reader.ReadMessage();
            return msg;
        }

        #region Impl
		/// <summary>
		/// Returns the index of c from start, or -1 if absent. A range error is rethrown with the
		/// buffer length, the start and the first 128 bytes for diagnosis.
		/// </summary>
		private int IndexOf(byte[] data, char c, int start) {
			try {
				return Array.IndexOf(data, (byte)c, start);
			}
			catch(ArgumentOutOfRangeException ex) {
				throw new ArgumentOutOfRangeException(
					String.Format("FieldSource.IndexOf() - data.Length={0}, start={1}, data=[{2}]", 
					data.Length,
					start,
					Encoding.ASCII.GetString(data, 0, Math.Min(128, data.Length)),
					ex
				));
			}
		}

        /// <param name="overrideMessageLengthCheck">If true, we will overrride the check that prevents the parser from reading beyond _curMessageLength</param>
		public bool ReadNextField(bool overrideMessageLengthCheck) {
			if(_curFieldTag==FieldTag.CheckSum) {
				// nothing else
				return false;
			}
            // Without the override, reading stops once the previous field ended past the message
            // length. The checksum field, which begins exactly at that boundary, is still read.
            if(!overrideMessageLengthCheck && _curFieldEnd > _curMessageStart + _curMessageLength) {
                // should not read beyond the message length
				return false;
			}
			_curFieldStart = _curFieldEnd+1;
            if(_curFieldStart >= _dataLength) {
				// no data
				return false;
			}
			int tagEnd = IndexOf(_data, '=', _curFieldStart);
            if(tagEnd>=_dataLength || tagEnd==-1) {
				// no more messages
				return false;
			}
			// The tag is the decimal text before '='; non-numeric text makes int.Parse throw.
			_curFieldTag = (FieldTag) int.Parse(_encoding.GetString(_data, _curFieldStart, tagEnd-_curFieldStart));
			// Ordinary fields end at the next SOH. A Data field may contain SOH bytes, so its end
			// comes from the length in a RawDataLength field read immediately before it.
			if (_curFieldTag != FieldTag.Data) {
				_curFieldEnd = IndexOf(_data, (char)Util.SOH, tagEnd);
				if(_curFieldEnd==-1) {
					return false;
				}
			}
			else if(_rawDataLength != int.MinValue) {
				// use the length provided in the RawDataLength field
				if(_rawDataLength >= _dataLength-tagEnd-1) {
					// no message here yet
					return false;
				}
				// The field needs its data bytes plus a closing SOH after '='. Example: with
				// RawDataLength 3 and "96=a<SOH>b<SOH>", the end is tagEnd+4, the SOH after "b",
				// and the value is the 3 bytes "a<SOH>b".
				_curFieldEnd = tagEnd+1+_rawDataLength;
			}
			else {
				// unknown length; might be a binary value!
				return false;
			}
			if(_curFieldEnd >= _dataLength) {
				// no message here yet
				return false;
			}
			_curFieldValue = new byte[_curFieldEnd-tagEnd-1];
			Array.Copy(_data, tagEnd+1, _curFieldValue, 0, _curFieldValue.Length);
			// _rawDataLength lasts only for the single field after RawDataLength. Any other field,
			// a negative length or a non-numeric length resets it to the int.MinValue sentinel.
			if(_curFieldTag == FieldTag.RawDataLength) {
				if(!int.TryParse(_encoding.GetString(_curFieldValue), out _rawDataLength) || _rawDataLength < 0) {
					_rawDataLength = int.MinValue;
				}
			}
			else {
				_rawDataLength = int.MinValue;
			}
			if(_curFieldTag == FieldTag.CheckSum) {
				// The checksum covers every byte from the message start up to where this field
				// begins.
				CalculateCheckSum(_curFieldStart);
				
				// next is the first byte after this checksum field. When nothing follows, the
				// buffer length is zeroed and the cursors rewound, so ReadNextMessage then reports
				// no message. Otherwise _nextMsgStart lets ReadNextMessage jump straight to the
				// next message.
				int next = _curMessageStart+_curMessageLength+FieldLength;
				if(next>=_dataLength) {
                    // end of data
                    _dataLength = 0;
					ResetMsgPointers();
					// if there is no more data, don't try to decode the next message.
					// this could happen in tests, but not in normal sessions
				}
				else {
					// there is more data, so lets them start pointing to the next message
					_nextMsgStart = next;
				}
			}
			return true;
		}

		/// <summary>
		/// Debug text showing the buffer with a '*' where the current field starts.
		/// </summary>
		public override string ToString() {
			StringBuilder str = new StringBuilder(32);
			str.AppendFormat("MsgType={0}  ", _curMsgType);
			str.AppendFormat("FieldTag={0}  ", _curFieldTag);

			str.Append("Data=");
			str.Append(ASCIIEncoding.ASCII.GetString(_data, 0, _curFieldStart));
			str.Append('*');
			str.Append(ASCIIEncoding.ASCII.GetString(_data, _curFieldStart, _dataLength-_curFieldStart));
			return str.ToString();
		}

		private void CalculateCheckSum(int checkSumStartPos) {
			// _curMessageLength may be "wrong" when parsing a log
			_calculatedCheckSum = Utils.CalcChecksum(_data, _curMessageStart, checkSumStartPos-_curMessageStart);
		}
		
        private void ResetMsgPointers() {
			_curFieldEnd = -1;
			_curMessageStart = 0;
			_curBodyLength = 0;
			_curMessageLength = 0;
			_nextMsgStart = -1;
		}

		private void DebugClearUnusedDataBufferEnd() {
			// helps seeing why some messages are detected as wrong in debug
            ArrayUtils.ClearWithValue(_data, Math.Max(0, _dataLength), _data.Length, (byte)'F');
		}
		#endregion

		#region Attributes

		private const int CHECKSUM_LENGTH = 7;

		/// <summary>
		/// Only the first _dataLength bytes of _data are valid; the array itself can be longer.
		/// </summary>
		private byte[] _data = new byte[0];
		private int _dataLength;
        private object _dataMutex = new object();
        /// <summary>
        /// -1 means the start of the following message is not known yet.
        /// </summary>
        private int _nextMsgStart = -1;
		/// <summary>
		/// Index of the current field's closing SOH, or -1 when no message is being read.
		/// </summary>
		private int _curFieldEnd = -1;

		private int _curMessageStart = 0;

		private int _curBodyLength = 0;
		private int _curMessageLength = 0;
               
		private int _calculatedCheckSum = -1;

		private Encoding _encoding = Util.Encoding;
		private string _curMessageBeginString = null;
		private MsgType _curMsgType = MsgType.Unknown;
		
		private int _curFieldStart = 0;
		private FieldTag _curFieldTag = 0;
		private byte[] _curFieldValue = null;
		/// <summary>
		/// int.MinValue means no usable RawDataLength precedes the current field.
		/// </summary>
		private int _rawDataLength = int.MinValue;
		#endregion
	}
}
