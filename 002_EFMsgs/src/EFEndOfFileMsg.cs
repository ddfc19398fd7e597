/*
 * Holds an end-of-file message with a description, a time and a flag, which travel as code/value
 * pairs in an EFMsg body. The parsing constructor walks the body list, reads the value after each
 * known code and passes other codes to OnUnknownField. Parse failures are rethrown as
 * InvalidEFMsgException. ToString writes the header and then the fields, and Equals and
 * GetHashCode compare only time, flag and description.
 */
using System;
using System.Text;
using System.Globalization;

using IxnoZa.Exceptions;

namespace EFMsgs
	{
	public class EFEndOfFileMsg : EFMsg
		{
		public const string msgTypeCode = "PNTEOF";
		private const string descriptionFieldCode = "5027";
		private const string TimeFieldCode = "StJohn";
		private const string EndOfFileFieldCode = "EOF";

		private bool endOfFile = false;
		public bool EndOfFile
			{
			get { return endOfFile; }
			set { endOfFile = value; }
			}

		private String description = null;
		public String Description
			{
			get { return (description); }
			set { description = value; }
			}

		private DateTime time = DateTime.MinValue;
		public DateTime Time
			{
			get { return (time); }
			set { time = value; }
			}

		public EFEndOfFileMsg()
			{
			msgType = msgTypeCode;
			}

		public EFEndOfFileMsg(String _description, DateTime _time, bool _endOfFile) : this()
			{
			Description = _description;
			Time = _time;
			EndOfFile = _endOfFile;
			}

		/// <summary>
		/// The body is a flat list of code then value, and each ++i consumes the value that follows
		/// its code.
		/// </summary>
		public EFEndOfFileMsg(EFMsg message)
			{
			msgType = message.msgType;
			OnBehalfOf = message.OnBehalfOf;
			bodyContents = message.bodyContents;
			try
				{
				int i = 0;
				for (; i < bodyContents.Count; i++)
					{
					switch (bodyContents[i])
						{
						case TimeFieldCode:
							// Invariant culture must match the format ToString writes, or a round
							// trip fails with FormatException.
							Time = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
							break;
						case descriptionFieldCode:
							description = bodyContents[++i];
							break;
						case EndOfFileFieldCode:
							EndOfFile = bool.Parse(bodyContents[++i]);
							break;
						default:
							// The index is passed by reference, so the callee can move the loop
							// position.
							OnUnknownField(ref i);
							break;
						}
					}
				}
			catch (ArgumentOutOfRangeException)
				{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFEndOfFileMsg because one or more of its fields values are missing.",
						message.ToString());
				}
			catch (FormatException)
				{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFEndOfFileMsg because it has one or more invalid fields.",
						message.ToString());
				}
			catch (InvalidEFMsgException)
				{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFEndOfFileMsg because it has one or more invalid fields.",
						message.ToString());
				}
			catch
				{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFEndOfFileMsg.",
						message.ToString());
				}
			}

		/// <summary>
		/// Copies only the typed fields and not bodyContents.
		/// </summary>
		public EFEndOfFileMsg(EFEndOfFileMsg msg)
			{
			msgType = msg.msgType;
			OnBehalfOf = msg.OnBehalfOf;
			description = msg.Description;
			Time = msg.Time;
			EndOfFile = msg.EndOfFile;
			}

		public override String ToString()
			{
			StringBuilder builder = new StringBuilder();
			AppendHeader(builder);
			// Time is always written, even when it is still DateTime.MinValue.
			AppendBodyField(builder, TimeFieldCode, Time.ToString(CultureInfo.InvariantCulture));
			if (description != null)
				AppendBodyField(builder, descriptionFieldCode, description);
			// The flag is written only when true, and the parser leaves it false when the code is
			// absent, so a round trip keeps the value.
			if (EndOfFile == true)
				AppendBodyField(builder, EndOfFileFieldCode, EndOfFile.ToString());
			return (builder.ToString());
			}

		public override string BuildHumanReadableString()
			{
			StringBuilder builder = new StringBuilder();
			builder.Append(base.BuildHumanReadableString());
			builder.Append(" Description=" + Description);
			builder.Append(" Time=" + Time.ToString());
			builder.Append(" EndOfFile=" + EndOfFile.ToString());
			return builder.ToString();
			}

		public override bool Equals(Object obj)
			{
			EFEndOfFileMsg data = obj as EFEndOfFileMsg;
			if (data == null)
				return (false);
			// msgType and OnBehalfOf are not compared, and string == compares Description by
			// value.
			return (this.Time == data.Time &&
					this.EndOfFile == data.EndOfFile &&
					this.Description == data.Description);
			}

		public override int GetHashCode()
			{
			// A null Description adds 0, so two messages with null descriptions that Equals treats
			// as equal also hash alike.
			return Time.GetHashCode() ^ EndOfFile.GetHashCode() ^ (Description == null ? 0 : Description.GetHashCode());
			}
		}
	}
