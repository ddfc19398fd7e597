/*
 * Parses a FIX message field by field from an IFieldSource into a tree of IFieldMapper objects,
 * creating repeating-group items as their count tags and start tags arrive. ReadMessage first lets
 * a mapper that implements IFieldReader take over the whole message. Otherwise it copies the
 * header values the source already holds, then pulls fields one at a time and hands each to
 * ReadField. ReadField keeps two parallel stacks in step: _to holds the root mapper plus one slot
 * per open group, and _groups holds each open group with its remaining item count. Each group slot
 * stays null until that group's first item starts. Values are decoded by the optional IFixFactory
 * first, then by the static DecodeType table, and otherwise stored as plain strings.
 */
#region Using Directives

using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using LorraLin.Logging;

#endregion

namespace LorraLin.Fix
{
	/// <summary>
	/// Reads fields from a field source into a field mapper, tracking repeating groups.
	/// </summary>
	public class FieldSetReader
	{
		/// <summary>
		/// Pairs an open group with the number of items still expected. ReadField decrements
		/// ExpectedSize each time the group's start tag begins a new item. A nonzero value when the
		/// group is left triggers the premature-end warning.
		/// </summary>
		private class GroupData
		{
			public IGroup Group;
			public int ExpectedSize;

			public GroupData(IGroup group, int expectedSize)
			{
				this.Group = group;
				this.ExpectedSize = expectedSize;
			}

			public override string ToString()
			{
				// Debug text made of the remaining item count in brackets, e.g. "[2] ", followed
				// by the group's own text.
				return string.Format("[{0}] {1}", this.ExpectedSize, this.Group);
			}
		}


		#region Constructor and overall logic

		/// <summary>
		/// The given mapper becomes _to[0], the root that receives header fields and top-level body
		/// fields. It is also the mapper whose MsgType, MsgSeqNum and comp IDs appear in group
		/// warnings.
		/// </summary>
		public FieldSetReader(IFieldSource from, IFieldMapper to)
		{
			_from = from;
			_to.Add(to);
		}

		/// <summary>
		/// Optional. When set, its DecodeField gets the first chance at every field that is not a
		/// group count tag, ahead of DecodeType.
		/// </summary>
		public IFixFactory FixFactory
		{
			get { return _fixFactory; }
			set { _fixFactory = value; }
		}

		public void ReadMessage()
		{
			IFieldMapper msg = null;
			try
			{
				// On a fresh reader _to holds only the root, so Last() is the constructor's
				// mapper.
				msg = _to.Last();
                
                // A mapper that reads itself and returns true ends the call here, skipping both
                // the header copy and the field loop.
                if (msg is IFieldReader && ((IFieldReader)msg).ReadFields(_from))
                {
                    //Special mapper will read whole message
                    return;
                }

				//Copy message header.
                msg.FieldSet.SetString(FieldTag.BeginString, _from.BeginString);
                msg.FieldSet.SetInt(FieldTag.BodyLength, _from.BodyLength);
                // MsgType is taken from the source as an already parsed value rather than decoded
                // from a field, so it is in place before any body field is read.
                msg.FieldSet.SetCodedIntEnum<MsgType>(FieldTag.MsgType, _from.MsgType, MsgType.Unknown);
			}
			catch (Exception e)
			{
				Log.Exception("FIX - Error decoding message start: [{0}]", e, _from.CurrentMessage);
				// Header errors are logged with the raw message and rethrown while
				// _abortMessageOnFieldError is true; otherwise the message is abandoned before any
				// body field is read.
				if (_abortMessageOnFieldError) throw;
				return;
			}

			// Runs until the source reports no more fields. ReadField routes each field to the
			// root mapper or to the current group item.
			while (true)
			{
				try
				{
					if (!_from.ReadNextField()) break;
					if (!ReadField()) msg.FieldSet.SetString(_from.FieldTag, _from.FieldAsString);
				}
				catch (Exception e)
				{
					// A failing field is logged with its tag, raw text and the whole message. With
					// the abort flag off, the loop moves on to the next field and keeps what was
					// already stored.
					Log.Exception("FIX - Error decoding or assigning Field '{0}'=[{1}]. Data: [{2}]", e, 
						Util.PrintDescAndValue(_from.FieldTag), _from.FieldAsString, _from.CurrentMessage);
					if (_abortMessageOnFieldError) throw;
				}
			}
		}

        /// <summary>
        /// Maps a field tag to its typed setter, writes the source's current value into dst and
        /// returns true. Tags not listed return false so the caller can fall back to storing the
        /// raw string. Example: a Price field is written with SetDouble from FieldAsDouble, while
        /// an unlisted tag leaves dst untouched.
        /// </summary>
        public static bool DecodeType(IFieldSource src, IWriteableFieldSet dst)
        {
            switch (src.FieldTag)
            {
                case FieldTag.CheckSum:
                case FieldTag.EndSeqNo:
                case FieldTag.LinesOfText:
                case FieldTag.MsgSeqNum:
                case FieldTag.RefSeqNum:
                case FieldTag.RawDataLength:
                case FieldTag.HeartBtInt:
                case FieldTag.NoRelatedSym:
                case FieldTag.MaxShow:
                case FieldTag.NoStipulations:
                case FieldTag.LastMsgSeqNumProcessed:
                case FieldTag.NoPartyIDs:
                case FieldTag.NoSecurityAltID:
                case FieldTag.RoundingDirection:
                case FieldTag.NoSides:
                case FieldTag.NoUnderlyings:
                case FieldTag.TargetStrategy:
                case FieldTag.TotNumReports:
                    // Count tags such as NoPartyIDs are listed here too, but ReadField reaches
                    // this table for them only when the current mapper's field set reports no
                    // group for that tag.
                    dst.SetInt(src.FieldTag, src.FieldAsInt); return true;

                case FieldTag.GapFillFlag:
                case FieldTag.ResetSeqNumFlag:
                case FieldTag.PreviouslyReported:
                case FieldTag.LastFragment:
                case FieldTag.LastRptRequested:
                    dst.SetBool(src.FieldTag, src.FieldAsBool); return true;

                case FieldTag.AvgPx:
                case FieldTag.CumQty:
                case FieldTag.LastPx:
                case FieldTag.LastQty:
                case FieldTag.OrderQty:
                case FieldTag.Price:
                case FieldTag.OfferSize:
                case FieldTag.LeavesQty:
                case FieldTag.CashOrderQty:
                case FieldTag.StrikePrice:
                case FieldTag.ContractMultiplier:
                case FieldTag.MDEntryPx:
                case FieldTag.RoundingModulus:
                case FieldTag.OrderPercent:
                case FieldTag.RoundLot:
                case FieldTag.MinTradeVol:
                case FieldTag.ParticipationRate:
                    dst.SetDouble(src.FieldTag, src.FieldAsDouble); return true;

                case FieldTag.Account:
                case FieldTag.AdvId:
                case FieldTag.BeginString:
                case FieldTag.ClOrdID:
                case FieldTag.Currency:
                case FieldTag.ExecID:
                case FieldTag.ExecRefID:
                case FieldTag.OrderID:
                case FieldTag.SecurityID:
                case FieldTag.SenderCompID:
                case FieldTag.Symbol:
                case FieldTag.TargetCompID:
                case FieldTag.Text:
                case FieldTag.ExecBroker:
                case FieldTag.SecurityDesc:
                case FieldTag.TestReqID:
                case FieldTag.OnBehalfOfCompID:
                case FieldTag.OnBehalfOfSubID:
                case FieldTag.DeliverToCompID:
                case FieldTag.Headline:
                case FieldTag.URLLink:
                case FieldTag.SecurityType:
                case FieldTag.SecurityExchange:
                case FieldTag.StipulationType:
                case FieldTag.StipulationValue:
                case FieldTag.UnderlyingSecurityExchange:
                case FieldTag.UnderlyingSymbol:
                case FieldTag.SecurityReqID:
                case FieldTag.SecurityResponseID:
                case FieldTag.SecondaryClOrdID:
                case FieldTag.Username:
                case FieldTag.Password:
                case FieldTag.TradeReportID:
                case FieldTag.ClOrdLinkID:
                case FieldTag.MassStatusReqID:
                case FieldTag.LegSecurityID:
                case FieldTag.TargetStrategyParameters:
                case FieldTag.StrikeCurrency:
                    dst.SetString(src.FieldTag, src.FieldAsString); return true;

                case FieldTag.RawData:
                    dst.SetByteArray(src.FieldTag, src.FieldAsByteArray); return true;

                case FieldTag.SendingTime:
                case FieldTag.TransactTime:
                case FieldTag.OrigSendingTime:
                case FieldTag.ExpireTime:
                case FieldTag.EffectiveTime:
                case FieldTag.TradSesOpenTime:
                case FieldTag.TradSesCloseTime:
                    dst.SetDateTime(src.FieldTag, src.FieldAsUtcDateTime); return true;

                case FieldTag.OrigTime:
                    dst.SetTime(src.FieldTag, src.FieldAsUtcDateTime); return true;

                case FieldTag.MDEntryTime:
                    dst.SetTime(src.FieldTag, src.FieldAsUtcTime); return true;

                case FieldTag.TradeDate:
                case FieldTag.TradeOriginationDate:
                case FieldTag.ExpireDate:
                case FieldTag.MaturityDate:
                case FieldTag.StartDate:
                case FieldTag.EndDate:
                    // These date fields are read through the local-date accessor; only MDEntryDate
                    // below uses the UTC one.
                    dst.SetDate(src.FieldTag, src.FieldAsLocalDate); return true;

                case FieldTag.MDEntryDate:
                    dst.SetDate(src.FieldTag, src.FieldAsUtcDate); return true;

                case FieldTag.RefTagID:
                    // RefTagID holds another field's tag number, so its int value is converted
                    // straight to FieldTag, with Unknown passed as the fallback.
                    dst.SetIntEnum<FieldTag>(src.FieldTag, (FieldTag)src.FieldAsInt, FieldTag.Unknown); return true;

                case FieldTag.MDEntryType:
                    // Enum tags are read either as coded ints or as plain ints. Most are cast
                    // through byte, or through short for BusinessRejectReason, before the
                    // conversion to the enum type.
                    dst.SetCodedIntEnum<MDEntryType>(src.FieldTag, (MDEntryType)(byte)src.FieldAsCodedInt, MDEntryType.Undefined); return true;
                case FieldTag.SessionRejectReason:
                    dst.SetIntEnum<SessionRejectReason>(src.FieldTag, (SessionRejectReason)(byte)src.FieldAsInt, SessionRejectReason.Undefined); return true;
                case FieldTag.MDUpdateType:
                    dst.SetIntEnum<MDUpdateType>(src.FieldTag, (MDUpdateType)(byte)src.FieldAsInt, MDUpdateType.Undefined); return true;
                case FieldTag.MassStatusReqType:
                    dst.SetIntEnum<MassStatusReqType>(src.FieldTag, (MassStatusReqType)src.FieldAsInt, MassStatusReqType.Undefined); return true;
                case FieldTag.PartyIDSource:
                    dst.SetCodedIntEnum<PartyIDSource>(src.FieldTag, (PartyIDSource)(byte)src.FieldAsCodedInt, PartyIDSource.Undefined); return true;

                case FieldTag.PartyRole:
                    dst.SetIntEnum<PartyRole>(src.FieldTag, (PartyRole)(byte)src.FieldAsInt, PartyRole.Undefined); return true;
                case FieldTag.Urgency:
                    dst.SetIntEnum<Urgency>(src.FieldTag, (Urgency)(byte)src.FieldAsInt, Urgency.Undefined); return true;
                case FieldTag.HandlInst:
                    dst.SetIntEnum<HandlInst>(src.FieldTag, (HandlInst)(byte)src.FieldAsInt, HandlInst.Undefined); return true;
                case FieldTag.BusinessRejectReason:
                    dst.SetIntEnum<BusinessRejectReason>(src.FieldTag, (BusinessRejectReason)(short)src.FieldAsInt, BusinessRejectReason.Undefined); return true;
                case FieldTag.SecurityTradingStatus:
                    dst.SetIntEnum<SecurityTradingStatus>(src.FieldTag, (SecurityTradingStatus)(byte)src.FieldAsInt, SecurityTradingStatus.Undefined); return true;
                case FieldTag.EncryptMethod:
                    dst.SetIntEnum<EncryptMethod>(src.FieldTag, (EncryptMethod)(byte)src.FieldAsInt, EncryptMethod.Undefined); return true;
                case FieldTag.SecurityRequestResult:
                    dst.SetIntEnum<SecurityRequestResult>(src.FieldTag, (SecurityRequestResult)(byte)src.FieldAsInt, SecurityRequestResult.Undefined); return true;
                case FieldTag.SecurityListRequestType:
                    dst.SetIntEnum<SecurityListRequestType>(src.FieldTag, (SecurityListRequestType)(byte)src.FieldAsInt, SecurityListRequestType.Undefined); return true;
                case FieldTag.SubscriptionRequestType:
                    dst.SetIntEnum<SubscriptionRequestType>(src.FieldTag, (SubscriptionRequestType)(byte)src.FieldAsInt, SubscriptionRequestType.Undefined); return true;
                case FieldTag.Product:
                    dst.SetIntEnum<Product>(src.FieldTag, (Product)(byte)src.FieldAsInt, Product.Undefined); return true;
                case FieldTag.PutOrCall:
                    dst.SetIntEnum<PutOrCall>(src.FieldTag, (PutOrCall)(byte)src.FieldAsInt, PutOrCall.Undefined); return true;

                case FieldTag.TimeInForce:
                    dst.SetCodedIntEnum<TimeInForce>(src.FieldTag, (TimeInForce)(byte)src.FieldAsCodedInt, TimeInForce.Undefined); return true;

                case FieldTag.CxlRejResponseTo:
                    dst.SetIntEnum<CxlRejResponseTo>(src.FieldTag, (CxlRejResponseTo)src.FieldAsInt, CxlRejResponseTo.Undefined); return true;
                case FieldTag.CxlRejReason:
                    dst.SetIntEnum<CxlRejReason>(src.FieldTag, (CxlRejReason)src.FieldAsInt, CxlRejReason.Undefined); return true;

                case FieldTag.SecurityIDSource:
                case FieldTag.UnderlyingSecurityIDSource:
                case FieldTag.SecurityAltIDSource:
                    // The three ID source tags share the SecurityIDSource enum, and this cast has
                    // no byte step.
                    dst.SetCodedIntEnum<SecurityIDSource>(src.FieldTag, (SecurityIDSource)src.FieldAsCodedInt, SecurityIDSource.Undefined); return true;
                case FieldTag.Side:
                    dst.SetCodedIntEnum<Side>(src.FieldTag, (Side)(byte)src.FieldAsCodedInt, Side.Undefined); return true;
                case FieldTag.ExecType:
                    dst.SetCodedIntEnum<ExecType>(src.FieldTag, (ExecType)(byte)src.FieldAsCodedInt, ExecType.Undefined); return true;
                case FieldTag.OrdType:
                    dst.SetCodedIntEnum<OrdType>(src.FieldTag, (OrdType)(byte)src.FieldAsCodedInt, OrdType.Undefined); return true;
                case FieldTag.MsgType:
                    dst.SetCodedIntEnum<MsgType>(src.FieldTag, (MsgType)(byte)src.FieldAsCodedInt, MsgType.Unknown); return true;
                case FieldTag.OrdStatus:
                    dst.SetCodedIntEnum<OrdStatus>(src.FieldTag, (OrdStatus)(byte)src.FieldAsCodedInt, OrdStatus.Undefined); return true;
                case FieldTag.RefMsgType:
                    // RefMsgType reuses the MsgType enum and is decoded the same way as MsgType
                    // itself.
                    dst.SetCodedIntEnum<MsgType>(src.FieldTag, (MsgType)(byte)src.FieldAsCodedInt, MsgType.Unknown); return true;

                case FieldTag.ExecInst:
                    // Multi-valued fields arrive as a list of coded ints and are converted element
                    // by element by ToEnumList.
                    dst.SetCodedIntEnumArray<ExecInst>(src.FieldTag, ToEnumList<ExecInst>(src.FieldAsCodedIntArray)); return true;
                case FieldTag.TradeCondition:
                    dst.SetCodedIntEnumArray<TradeCondition>(src.FieldTag, ToEnumList<TradeCondition>(src.FieldAsCodedIntArray)); return true;
            }
            return false;
        }

		#endregion

		#region Decoding

		/// <summary>
		/// Closes any groups the current field does not belong to, starts a new group item on a
		/// start tag, and opens a group on a count tag. Any other field is decoded into the current
		/// mapper. Returns true on every path that does not throw.
		/// </summary>
		private bool ReadField()
		{
			// msg is null right after a count tag, until the group's start tag fills the
			// placeholder slot.
			var msg = _to.Last();

			IGroup group = null;

			if (_groups.Count > 0)
			{
				GroupData groupCounter = _groups.Peek();
				IGroup currentGroup = groupCounter.Group;
				// A tag that the top group does not explicitly contain ends that group, and
				// possibly the groups enclosing it.
				if (!currentGroup.ExplicitlyContainsField(_from.FieldTag))
				{
					// A nonzero count here means fewer items arrived than the count tag announced.
					// Example: a count of 3 with only one item read leaves ExpectedSize 2 in the
					// warning.
					if (groupCounter.ExpectedSize != 0)
					{
						var msgType = MsgType.Unknown;
						if (_to.Count > 0)
						{
							// The warning reports the root mapper's message details, not the group
							// item's.
							msg = _to.First();
							msgType = msg.FieldSet.GetCodedIntEnum(FieldTag.MsgType, MsgType.Unknown);
							var msgTypeStr = msg.FieldSet.GetString(FieldTag.MsgType);
						}

						IFieldSet header = null;
						if (_to.Count > 0)
						{
							header = _to[0].FieldSet;
						}

						int msgSeqNum = header.GetInt(FieldTag.MsgSeqNum, -1);
						string senderCompID = header.GetString(FieldTag.SenderCompID);
						string targetCompID = header.GetString(FieldTag.TargetCompID);

						// Missing comp IDs are shown as <UNKNOWN> so the warning text stays
						// readable.
						if (string.IsNullOrEmpty(senderCompID))
						{
							senderCompID = "<UNKNOWN>";
						}

						if (string.IsNullOrEmpty(targetCompID))
						{
							targetCompID = "<UNKNOWN>";
						}

						Log.Warning("Group {9} was ended prematurelly by tag {8} in {2} ({3}) message #{4} from {5}->{6}. Expected more {0} element(s) after {1} element(s) read. Fields read: {7}",
							groupCounter.ExpectedSize, currentGroup.NumLoadedGroupItems, msgType, CodedIntData.ToCoded((byte)msgType), msgSeqNum, senderCompID, targetCompID, header, Util.PrintDescAndValue(_from.FieldTag), Util.PrintDescAndValue(currentGroup.GroupCountTag));
					}

					// Popping removes the group and its _to slot together, so msg becomes the
					// parent mapper that held the count tag.
					PopGroup();
					msg = _to.Last();

					// Keeps unwinding outward until an open group explicitly contains the tag; if
					// none does, every group is closed and the field falls to the root mapper.
					// When one does contain it, the tag is also checked as a possible nested count
					// tag in that group's current item.
					while (_groups.Count > 0)
					{
						groupCounter = _groups.Peek();
						currentGroup = groupCounter.Group;
						if (currentGroup.ExplicitlyContainsField(_from.FieldTag))
						{
							group = msg.FieldSet.GetGroup(_from.FieldTag);
							break; // end of while
						}

						PopGroup();
						msg = _to.Last();
					}
				}

				// The start tag marks a new item. Example: after a count of 2, the first start tag
				// drops ExpectedSize to 1 and the second to 0, so a later foreign tag closes the
				// group without a warning.
				if (_from.FieldTag == currentGroup.StartTag)
				{
					// Single-item group mappers keep each value as an int in the group itself
					// instead of creating an item mapper. The field is therefore consumed here and
					// not decoded any further.
					var singleItemGroup = currentGroup as ICodedIntEnumSingleItemGroupMapper;
					if (singleItemGroup != null)
					{
						// The source's string form is converted with CodedIntData.FromCoded,
						// unlike the enum mapper below, which reads FieldAsInt.
						singleItemGroup.AddInt(CodedIntData.FromCoded(_from.FieldAsString));
                        --groupCounter.ExpectedSize;
						return true;
					}

					var enumSingleItemGroup = currentGroup as EnumSingleItemGroupMapper;
					if (enumSingleItemGroup != null)
					{
						enumSingleItemGroup.AddInt(_from.FieldAsInt);
                        --groupCounter.ExpectedSize;
						return true;
					}

					// dodaj novi
					var item = currentGroup.NewItemMapper();
					// Replacing the last slot rather than adding one keeps _to exactly one entry
					// longer than _groups. The previous item, already added to the group, simply
					// stops receiving fields.
					_to[_to.Count - 1] = item;
					msg = item;

					// The item joins the group before its fields arrive. Execution then falls
					// through so that the start field's own value is decoded into it below.
					currentGroup.Add(item);
					--groupCounter.ExpectedSize;
				}
				else if (msg != null)
				{
					// Inside an item, a field may itself be the count tag of a nested group.
					group = msg.FieldSet.GetGroup(_from.FieldTag);
				}
				else if (_to.Last() == null)
				{
					// Not in the correct Order??
					throw new ApplicationException(string.Format("Group ({0}) was started in ({1}) message but its first field is ({2}). Expected ({3})" ,currentGroup.GroupCountTag, _to.First().FieldSet.GetCodedIntEnum<MsgType>(FieldTag.MsgType, MsgType.Unknown), _from.FieldTag, currentGroup.StartTag));
				}
			}
			else
			{
				// With no open groups the field goes to the root, where it may open a top-level
				// group.
				group = msg.FieldSet.GetGroup(_from.FieldTag);
			}

			if (group != null)
			{
				// A count tag's integer value is the number of items expected. The group is
				// pushed, and the count is also stored on the mapper that owns the group, since
				// msg still refers to it.
				var newSize = _from.FieldAsInt;
				PushGroup(group, newSize);
				((IWriteableFieldSet)msg.FieldSet).SetInt(_from.FieldTag, newSize);
				return true;
			}


			// The factory is copied to a local so the null check and the call use the same
			// instance.
			var factory = _fixFactory;
			if (factory != null && factory.DecodeField(_from, msg.FieldSet))
			{
				return true;
			}

            // Fields unknown to both the factory and DecodeType are still kept, as strings, below.
            if (DecodeType(_from, msg.FieldSet))
            {
                return true;
            }


			msg.FieldSet.SetString(_from.FieldTag, _from.FieldAsString);
			return true;
		}


		/// <summary>
		/// Opens a group by adding a null slot to _to for its future item and pushing its expected
		/// size onto _groups. This keeps _to.Count equal to _groups.Count + 1.
		/// </summary>
		private void PushGroup(IGroup group, int expectedSize)
		{
			_to.Add(null);
			_groups.Push(new GroupData(group, expectedSize));
			// Don't initialize the group item here.
            // It stays null until the parser finds the group's start field.
		}


		/// <summary>
		/// Closes the innermost group by removing its GroupData and its _to slot together, undoing
		/// exactly one PushGroup.
		/// </summary>
		private void PopGroup()
		{
			_groups.Pop();
			_to.RemoveAt(_to.Count - 1);
		}


		/// <summary>
		/// Converts each int to enum T with Enum.ToObject, keeping the order; an empty input gives
		/// an empty list.
		/// </summary>
		private static IList<T> ToEnumList<T>(IList<int> list)
		{
			int count = list.Count;
			var enumList = new List<T>(count);
			for (int i = 0; i < count; ++i)
			{
				enumList.Add((T)Enum.ToObject(typeof(T), list[i]));
			}
			return enumList;
		}

		#endregion

		#region Variables

		private IFieldSource _from;
		private IFixFactory _fixFactory;
		/// <summary>
		/// Index 0 is the root mapper. Each further entry is the current item of the matching open
		/// group, counted from the bottom of _groups.
		/// </summary>
		private List<IFieldMapper> _to = new List<IFieldMapper>();

		/// <summary>
		/// The innermost open group is on top.
		/// </summary>
		private Stack<GroupData> _groups = new Stack<GroupData>();

		
		/// <summary>
		/// Set only here. While true, header and field errors are rethrown from ReadMessage after
		/// logging.
		/// </summary>
		private bool _abortMessageOnFieldError = true;

		#endregion
	}
}
