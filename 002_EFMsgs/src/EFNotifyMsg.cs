/*
 * Carries a notification message of type EFNotif: a code, an optional timestamp and text, and
 * robot settings including trading-day start and end times and chart tokens. The converting
 * constructor reads these from a generic EFMsg's tag,value body list, and ToString writes them
 * back, so each value is parsed in the format its ToString produces. MinValue of DateTime and
 * TimeSpan marks a field as not set, as null does for strings, and both ToString and
 * BuildHumanReadableString leave such fields out. The string setters rewrite characters that would
 * break the wire framing.
 */
using System;
using System.Text;

using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class EFNotifyMsg : EFMsg
    {
        /// <summary>
        /// ToString and Convert write this as the header type, whatever msgType the object holds.
        /// </summary>
        public const String msgTypeCode = "EFNotif";

        private const String notifyCodeFieldCode = "notif";
        private const String dateTimeFieldCode = "dt";
        private const String textFieldCode = "txt";

        //Custom Robot Information
        private const String robotNameFieldCode = "rbtName";
        private const String rbtEnteringFirmFieldCode = "rbtEnteringFirm";        
        private const String rbtAllowNewOrdersCode = "rbtAllowNewOrders";
        private const String rbtCustomNameCode = "rbtCustomName";
        private const String rbtOverrideRobotTimesCode = "rbtOverrideRobotTimes";
        private const String rbtStartOfTradingDayBvspCode = "rbtStartOfTradingDayBvsp";
        private const String rbtStartOfTradingDayBmfCode = "rbtStartOfTradingDayBmf";
        private const String rbtEffectiveEndOfTradingDayBvspCode = "rbtEffectEndOfTradDayBvsp";
        private const String rbtEffectiveEndOfTradingDayBmfCode = "rbtEffectEndOfTradDayBmf";
        private const String rbtEndOfTradingDayCode = "rbtEndOfTradDay";
        private const String chartTokenFieldCode = "chartTkn";
        private const String chartTokenRefreshFieldCode = "chartTknRefresh";


        /// <summary>
        /// Has no unset marker: ToString always writes it, as its short value.
        /// </summary>
        private NotifyCodes notifyCode;
        /// <summary>
        /// MinValue means not set, and both output methods omit the field then. The TimeSpan fields
        /// below follow the same rule.
        /// </summary>
        private DateTime dateTime = DateTime.MinValue;
        /// <summary>
        /// This flag and robotAllowNewOrders are always serialized, as bool.ToString's "True" or
        /// "False", which bool.Parse reads back.
        /// </summary>
        private bool overrideRobotTimes = false;
        private TimeSpan startOfTradingDayBvsp = TimeSpan.MinValue;
        private TimeSpan startOfTradingDayBmf = TimeSpan.MinValue;
        private TimeSpan effectiveEndOfTradingDayBvsp = TimeSpan.MinValue;
        private TimeSpan effectiveEndOfTradingDayBmf = TimeSpan.MinValue;
        private TimeSpan endOfTradingDay = TimeSpan.MinValue;
        private string text = null;
        private string robotName = null;
        private bool robotAllowNewOrders = false;
        private string robotEnteringFirm = null;
        private string chartToken = null;
        private string chartTokenRefresh = null;
        private string robotCustomName = null;

        //
        //Constructors
        //        
        public EFNotifyMsg()
            : base()
        {
            this.msgType = msgTypeCode;
        }

        /// <summary>
        /// Unlike the news conversion, the incoming type is not checked here: message's msgType
        /// overwrites the code that this() set. The body list is shared by reference with message,
        /// not copied.
        /// </summary>
        public EFNotifyMsg(EFMsg message)
            : this()
        {
            this.msgType = message.msgType;
            bodyContents = message.bodyContents;
            try
            {
                // Each case consumes its value with ++j, and the loop's j++ moves on to the next
                // tag.
                for (int j = 0; j < bodyContents.Count; j++)
                {
                    switch (bodyContents[j])
                    {
                        case notifyCodeFieldCode:
                            // The parsed number is cast straight to the enum, and C# does not
                            // require it to match a named member. A value outside short's range
                            // throws OverflowException, which only the final catch handles.
                            this.notifyCode = (NotifyCodes)short.Parse(bodyContents[++j]);
                            break;
                        case dateTimeFieldCode:
                            this.dateTime = DateTime.Parse(bodyContents[++j], System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case textFieldCode:
                            this.text = bodyContents[++j];
                            break;

                        //Custom Robot Information
                        case robotNameFieldCode:
                            this.robotName = bodyContents[++j];
                            break;
                        case rbtEnteringFirmFieldCode:
                            this.robotEnteringFirm = bodyContents[++j];
                            break;
                        case rbtCustomNameCode:
                            this.robotCustomName = bodyContents[++j];
                            break;
                        case chartTokenFieldCode:
                            this.chartToken = bodyContents[++j];
                            break;
                        case chartTokenRefreshFieldCode:
                            this.chartTokenRefresh = bodyContents[++j];
                            break;
                        case rbtAllowNewOrdersCode:
                            // Accepts "True" or "False" in any letter case, matching what ToString
                            // writes; anything else is a FormatException.
                            this.robotAllowNewOrders = bool.Parse(bodyContents[++j]);
                            break;
                        case rbtOverrideRobotTimesCode:
                            this.overrideRobotTimes = bool.Parse(bodyContents[++j]);
                            break;
                        case rbtStartOfTradingDayBvspCode:
                            // TimeSpan.Parse reads the form TimeSpan.ToString writes, such as
                            // "09:30:00".
                            this.startOfTradingDayBvsp = TimeSpan.Parse(bodyContents[++j]);
                            break;
                        case rbtStartOfTradingDayBmfCode:
                            this.startOfTradingDayBmf = TimeSpan.Parse(bodyContents[++j]);
                            break;
                        case rbtEffectiveEndOfTradingDayBvspCode:
                            this.effectiveEndOfTradingDayBvsp = TimeSpan.Parse(bodyContents[++j]);
                            break;
                        case rbtEffectiveEndOfTradingDayBmfCode:
                            this.effectiveEndOfTradingDayBmf = TimeSpan.Parse(bodyContents[++j]);
                            break;
                        case rbtEndOfTradingDayCode:
                            this.endOfTradingDay = TimeSpan.Parse(bodyContents[++j]);
                            break;
                        default:
                            // For an unknown tag, the base handler throws unless the
                            // flexible-format setting is on; otherwise it skips the tag's value.
                            this.OnUnknownField(ref j);
                            break;
                    }
                }
            }
            
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFNotifyMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFNotifyMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                // Everything else lands here, including a last tag with no value
                // (ArgumentOutOfRangeException) and a notify code that overflows short.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFNotifyMsg.", message.ToString());
            }
        }
        
        /// <summary>
        /// Every other field stays at its unset marker, so ToString writes only the code and the
        /// two flags.
        /// </summary>
        public EFNotifyMsg(NotifyCodes notifyCode)
            : this()
        {
            this.notifyCode = notifyCode;
        }

        public EFNotifyMsg(NotifyCodes notifyCode, String text)
            : this()
        {
            this.notifyCode = notifyCode;
            this.text = text;
        }

        //
        //Accessors
        //

        public NotifyCodes NotifyCode
        {
            get { return notifyCode; }
            set { notifyCode = value; }
        }
        public DateTime DateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        public bool OverrideRobotStartAndEndOfTradingDay
        {
            get { return overrideRobotTimes; }
            set { overrideRobotTimes = value; }
        }

        public TimeSpan StartOfTradingDayBvsp
        {
            get { return startOfTradingDayBvsp; }
            set { startOfTradingDayBvsp = value; }
        }

        public TimeSpan StartOfTradingDayBmf
        {
            get { return startOfTradingDayBmf; }
            set { startOfTradingDayBmf = value; }
        }

        public TimeSpan EffectiveEndOfTradingDayBvsp
        {
            get { return effectiveEndOfTradingDayBvsp; }
            set { effectiveEndOfTradingDayBvsp = value; }
        }
        
        public TimeSpan EffectiveEndOfTradingDayBmf
        {
            get { return effectiveEndOfTradingDayBmf; }
            set { effectiveEndOfTradingDayBmf = value; }
        }

        public TimeSpan EndOfTradingDay
        {
            get { return endOfTradingDay; }
            set { endOfTradingDay = value; }
        }
               
        public string RobotName
        {
            get
            {
                return this.robotName;
            }
            // Turns "\r\n" into a single '\r', turns any remaining '\n' into '\r', and turns the
            // field separator (char 1) into '!'. The stored value then cannot split the message
            // stream or the fields: for example, "a\r\nb\nc" is stored as "a\rb\rc". Null stays
            // null, which ToString omits.
            set
            {
                if (value == null)
                {
                    this.robotName = null;
                }
                else
                    this.robotName = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(interFieldSeparator, (char)0x0021);
            }
        }

        public string ChartToken
        {
            get
            {
                return this.chartToken;
            }
            // Same rewriting as RobotName, for the chart token.
            set
            {
                if (value == null)
                {
                    this.chartToken = null;
                }
                else
                    this.chartToken = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(interFieldSeparator, (char)0x0021);
            }
        }

        public string ChartTokenRefresh
        {
            get
            {
                return this.chartTokenRefresh;
            }
            // Same rewriting as RobotName.
            set
            {
                if (value == null)
                {
                    this.chartTokenRefresh = null;
                }
                else
                    this.chartTokenRefresh = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(interFieldSeparator, (char)0x0021);
            }
        }

        public bool RobotAllowNewOrders
        {
            get { return this.robotAllowNewOrders; }
            set { this.robotAllowNewOrders = value; }
        } 

        public String RobotEnteringFirm
        {
            get
            {
                return this.robotEnteringFirm;
            }
            // Same rewriting as RobotName.
            set
            {
                if (value == null)
                {
                    this.robotEnteringFirm = null;
                }
                else
                    this.robotEnteringFirm = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(EFMsg.interFieldSeparator, (char)0x0021);
            }
        }

        public string RobotCustomName
        {
            get
            {
                return this.robotCustomName;
            }
            // Same rewriting as RobotName.
            set
            {
                if (value == null)
                {
                    this.robotCustomName = null;
                }
                else
                    this.robotCustomName = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(EFMsg.interFieldSeparator, (char)0x0021);
            }
        } 
        
        
        public String Text
        {
            get
            {
                return this.text;
            }
            // Besides the RobotName rewriting, this also turns '=' into ':', so "x=1" is stored as
            // "x:1". The converting constructor assigns the field directly, so parsed text is not
            // rewritten.
            set
            {
                if (value == null)
                {
                    this.text = null;
                }
                else
                    this.text = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(interFieldSeparator, (char)0x0021).Replace(intraFieldSeparator, ':');
            }
        }

        /// <summary>
        /// Writes the same field as Text but keeps '=' characters. The parser splits each field
        /// only at its first '=', so they survive a round trip.
        /// </summary>
        public String TextWithEquals
        {
            get
            {
                return this.text;
            }
            set
            {
                if (value == null)
                {
                    this.text = null;
                }
                else
                    this.text = value.Replace("\r\n", "\r").Replace('\n', '\r').Replace(interFieldSeparator, (char)0x0021);
            }
        }



        //
        //Static Methods
        //

        public static string Convert(NotifyCodes code)
        {
            // Builds the wire string for a bare notification without creating an object: the
            // header, then the code as a short. For example, a code whose value is 3 gives the
            // header followed by notif=3.
            StringBuilder message = new StringBuilder();
            EFMsg.AppendHeader(message, msgTypeCode);            
            EFMsg.AppendBodyField(message, notifyCodeFieldCode, ((short)code).ToString());
            return message.ToString();
        }

        //
        //Member Methods
        //

        public override String ToString()
        {
            // Only an initial capacity for the builder, which grows as needed, so a low estimate
            // costs reallocations, not data.
            int messageSize = 9;
            if (dateTime != DateTime.MinValue) messageSize += 16; // Count of Unicode characters in Date Time string
            if (this.text != null) messageSize += this.text.Length;
            StringBuilder message = new StringBuilder(messageSize);
            // The two-argument header writes the constant type code and no on-behalf-of field,
            // even when OnBehalfOf is set.
            AppendHeader(message, msgTypeCode);
            AppendBodyField(message, notifyCodeFieldCode, ((short)notifyCode).ToString());
            if (dateTime != DateTime.MinValue)
            {
                // Invariant culture matches the constructor's DateTime.Parse.
                AppendBodyField(message, dateTimeFieldCode, dateTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (this.text != null)
            {
                AppendBodyField(message, textFieldCode, text);
            }

            if (robotName != null)
            {
                AppendBodyField(message, robotNameFieldCode, robotName);
            }

            if (this.chartToken != null)
            {
                AppendBodyField(message, chartTokenFieldCode, this.chartToken);
            }

            if (this.chartTokenRefresh != null)
            {
                AppendBodyField(message, chartTokenRefreshFieldCode, this.chartTokenRefresh);
            }

            if (robotEnteringFirm != null)
            {
                AppendBodyField(message, rbtEnteringFirmFieldCode, robotEnteringFirm);
            }

            // Both flags are written unconditionally, so any reserialized message carries them.
            AppendBodyField(message, rbtAllowNewOrdersCode, robotAllowNewOrders.ToString());
            AppendBodyField(message, rbtOverrideRobotTimesCode, overrideRobotTimes.ToString());

            // Written only when set. An omitted time parses back as MinValue because the field
            // initializer sets it and no case overwrites it.
            if (startOfTradingDayBvsp != TimeSpan.MinValue)
            {
                AppendBodyField(message, rbtStartOfTradingDayBvspCode, startOfTradingDayBvsp.ToString());
            }
            if (startOfTradingDayBmf != TimeSpan.MinValue)
            {
                AppendBodyField(message, rbtStartOfTradingDayBmfCode, startOfTradingDayBmf.ToString());
            }


            if (effectiveEndOfTradingDayBvsp != TimeSpan.MinValue)
            {
                AppendBodyField(message, rbtEffectiveEndOfTradingDayBvspCode, effectiveEndOfTradingDayBvsp.ToString());
            }
            if (effectiveEndOfTradingDayBmf != TimeSpan.MinValue)
            {
                AppendBodyField(message, rbtEffectiveEndOfTradingDayBmfCode, effectiveEndOfTradingDayBmf.ToString());
            }
            if (endOfTradingDay != TimeSpan.MinValue)
            {
                AppendBodyField(message, rbtEndOfTradingDayCode, endOfTradingDay.ToString());
            }

            // Written last, but the parser matches by tag, so field order does not matter.
            if (robotCustomName != null)
            {
                AppendBodyField(message, rbtCustomNameCode, robotCustomName);
            }
            
            return message.ToString();
        }

        public override String BuildHumanReadableString()
        {
            StringBuilder message = new StringBuilder();
            message.Append(base.BuildHumanReadableString());
            message.Append(" Details: ");
            message.Append(" msgType=EFNotifyMsg");
            // Enum ToString gives the member name, or the plain number when no member matches.
            message.Append(" NotifyCode=" + this.notifyCode.ToString());
            if (dateTime != DateTime.MinValue)
            {
                message.Append(" DateTime=" + dateTime.ToString());
            }
            // Null and empty strings are both left out of the readable form.
            if (Text != null && Text.Length > 0)
            {
                message.Append(" Text=" + Text);
            }
            if (RobotName != null && RobotName.Length > 0)
            {
                message.Append(" RobotName=" + RobotName);
            }
            if (RobotEnteringFirm != null && RobotEnteringFirm.Length > 0)
            {
                message.Append(" RobotEnteringFirm=" + RobotEnteringFirm);
            }
            if (RobotCustomName != null && RobotCustomName.Length > 0)
            {
                message.Append(" RobotCustomName= " + RobotCustomName);
            }
            message.Append(" RobotAllowNewOrders=" + RobotAllowNewOrders.ToString());
            message.Append(" OverrideRobotStartAndEndOfTradingDay=" + OverrideRobotStartAndEndOfTradingDay.ToString());
            if (StartOfTradingDayBvsp != TimeSpan.MinValue)
            {
                message.Append(" StartOfTradingDayBvsp=" + StartOfTradingDayBvsp.ToString());
            }
            if (StartOfTradingDayBmf != TimeSpan.MinValue)
            {
                message.Append(" StartOfTradingDayBmf=" + StartOfTradingDayBmf.ToString());
            }
            if (EffectiveEndOfTradingDayBvsp != TimeSpan.MinValue)
            {
                message.Append(" EffectiveEndOfTradingDayBvsp=" + EffectiveEndOfTradingDayBvsp.ToString());
            }
            if (EffectiveEndOfTradingDayBmf != TimeSpan.MinValue)
            {
                message.Append(" EffectiveEndOfTradingDayBmf=" + EffectiveEndOfTradingDayBmf.ToString());
            }
            if (EndOfTradingDay != TimeSpan.MinValue)
            {
                message.Append(" EndOfTradingDay=" + EndOfTradingDay.ToString());
            }
            return message.ToString();
        }
    }
}
