using System;
using System.Text;
using System.Globalization;
using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs
{
    public class EFSystemStatusMsg : EFMsg
    {
        /// <summary>
        /// The type code that the default constructor stamps on each new report; the other
        /// constants are the tags that precede each value in the body.
        /// </summary>
        public const string msgTypeCode = "EF18";
        private const string statusFieldCode = "5022";
        private const string moduleFieldCode = "5023";
        private const string moduleIDFieldCode = "5024";
        private const string descriptionFieldCode = "5027";
        private const string statusTimeFieldCode = "StJohn";
        private const string onlySuperFieldCode = "OSup";
        private const string possResendFieldCode = "resend";

        /// <summary>
        /// Unknown, null and DateTime.MinValue are the "not set" values, and HasStatusTime relies
        /// on the last one.
        /// </summary>
        private ModuleState status = ModuleState.Unknown;
        private SystemModule module = SystemModule.Unknown;
        private string moduleID = null;
        private string description = null;
        private DateTime statusTime = DateTime.MinValue;
        private bool onlySuper = false;
        private bool possResend = false;
       
        //default constructor
        public EFSystemStatusMsg()
        {
            msgType = msgTypeCode;
        }

        public EFSystemStatusMsg(ModuleState status, SystemModule module, string moduleName,
            string description) : this()
        {
            this.status = status;
            this.module = module;
            moduleID = moduleName;
            // Goes through the property rather than the field so the text is rewritten, e.g. "a=b"
            // is stored as "a::b".
            Description = description;
        }

        // The heartbeat is built without a description and gets it afterwards.
        public EFSystemStatusMsg(ModuleState status, SystemModule module, string moduleName)
            : this(status, module, moduleName, null)
        {
        }

        public EFSystemStatusMsg(ModuleState status, SystemModule module, string moduleName,
            string description, bool _onlySuper)
            : this(status, module, moduleName, description)
        {
            onlySuper = _onlySuper;
        }

        //downcasting
        public EFSystemStatusMsg(EFMsg message)
        {
            status = ModuleState.Unknown;
            module = SystemModule.Unknown;
            moduleID = null;
            description = null;
            statusTime = DateTime.MinValue;
            onlySuper = false;
            possResend = false;

            msgType = message.msgType;
            OnBehalfOf = message.OnBehalfOf;
            bodyContents = message.bodyContents;

            //parse optional fields
            try
            {
                // The body is read as alternating tag and value entries; each known tag
                // pre-increments i to consume its value, so the loop step then lands on the next
                // tag.
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case statusTimeFieldCode:
                            // Must match the invariant-culture text that ToString writes; a
                            // culture-specific date would throw FormatException here.
                            statusTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case statusFieldCode:
                            // Values outside 0 to 255 throw OverflowException, which is not a
                            // FormatException and falls to the final catch-all handler.
                            status = (ModuleState)byte.Parse(bodyContents[++i]);
                            break;
                        case onlySuperFieldCode:
                            onlySuper = bool.Parse(bodyContents[++i]);
                            break;
                        case moduleFieldCode:
                            module = (SystemModule)byte.Parse(bodyContents[++i]);
                            break;
                        case moduleIDFieldCode:
                            moduleID = bodyContents[++i];
                            break;
                        case descriptionFieldCode:
                            description = bodyContents[++i];
                            break;
                        case possResendFieldCode:
                            possResend = bool.Parse(bodyContents[++i]);
                            break;
                        default:
                            // The index is passed by reference so the handler can move it past
                            // whatever the unknown tag owns.
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSystemStatusMsg because one or more " +
                    "of its fields values are missing.",
                    message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSystemStatusMsg because it has one " +
                    "or more invalid fields.",
                    message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSystemStatusMsg because it has one " +
                    "or more invalid fields.",
                    message.ToString());
            }
            catch
            {
                // Wraps every other failure, including byte overflow, so callers only ever have to
                // handle InvalidEFMsgException.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSystemStatusMsg.",
                    message.ToString());
            }
        }

        // copy constructor
        public EFSystemStatusMsg( EFSystemStatusMsg msg )
        {
            this.msgType = msg.msgType;
            this.OnBehalfOf = msg.OnBehalfOf;
            this.bodyContents = msg.bodyContents;
            this.status = msg.status;
            this.module = msg.module;
            this.moduleID = msg.moduleID;
            this.description = msg.description;
            this.statusTime = msg.statusTime;
            this.onlySuper = msg.onlySuper;
            this.possResend = msg.possResend;
        }

        public DateTime StatusTime
        {
            get { return statusTime; }
            set { statusTime = value; }
        }

        public bool HasStatusTime
        {
            // True only if a time was set or parsed, because MinValue is the unset marker.
            get { return StatusTime != DateTime.MinValue; }
        }

        public ModuleState Status
        {
            get { return status; }
            set { status = value; }
        }

        public SystemModule Module
        {
            get { return module; }
            set { module = value; }
        }

        public bool OnlySuper
        {
            get { return onlySuper; }
            set { onlySuper = value; }
        }

        public string ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }

        public string Description
        {
            get { return description; }
            set
            {
                // Only the exact Environment.NewLine sequence is replaced, so on Windows a lone
                // "\n" survives; "x\r\ny" becomes "x - y" there.
                if (value != null)
                    description = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace('\u0001', '_');
                else
                    description = null;
            }
        }

        public bool PossResend
        {
            get { return possResend; }
            set { possResend = value; }
        }

        public override string ToString()
        {
            return this.ToString(this.onlySuper);
        }

        /// <summary>
        /// The argument, not the field, decides whether the onlySuper tag is written, which lets a
        /// caller emit it for a message whose own flag is false.
        /// </summary>
        public string ToString(bool _onlySuper)
        {
            StringBuilder builder = new StringBuilder();

            this.AppendHeader(builder);
            // Status, module and time are always written, even when Unknown or MinValue; a parser
            // reads MinValue back as "no time".
            AppendBodyField(builder, statusFieldCode, ((byte)status).ToString());
            AppendBodyField(builder, moduleFieldCode, ((byte)module).ToString());
            AppendBodyField(builder, statusTimeFieldCode, 
                statusTime.ToString(CultureInfo.InvariantCulture));
            if (moduleID != null)
                AppendBodyField(builder, moduleIDFieldCode, moduleID);
            if (description != null)
                AppendBodyField(builder, descriptionFieldCode, description);
            // False flags are left out because a missing tag already parses as false.
            if (_onlySuper)
                AppendBodyField(builder, onlySuperFieldCode, _onlySuper.ToString());
            if (possResend)
                AppendBodyField(builder, possResendFieldCode, possResend.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// For logs only: enums print by name and the time uses the current culture, unlike the
        /// numeric, invariant wire form.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.BuildHumanReadableString());

            sb.Append(" Module=" + this.Module);
            sb.Append(" ModuleID=" + this.ModuleID);
            sb.Append(" Status=" + this.Status);
            sb.Append(" Description=" + this.Description);
            sb.Append(" StatusTime=" + this.StatusTime);
            sb.Append(" onlySuper=" + this.onlySuper);
            sb.Append(" possResend=" + this.possResend);

            return sb.ToString();
        }

        /// <summary>
        /// StatusTime, OnlySuper, PossResend and header fields are ignored, so a resend of the same
        /// status compares equal to the original.
        /// </summary>
        public override bool Equals(object obj)
        {
            EFSystemStatusMsg msg = obj as EFSystemStatusMsg;

            if (msg == null)
                return false;
            else
                return this.Status == msg.Status
                    && this.Module == msg.Module
                    && this.ModuleID == msg.ModuleID
                    && this.Description == msg.Description;
        }

        public override int GetHashCode()
        {
            // Uses the same four members as Equals, so equal reports hash alike; null strings
            // count as 0 in the XOR.
            return Status.GetHashCode() ^ Module.GetHashCode() ^ (ModuleID == null ? 0 : ModuleID.GetHashCode()) ^ (Description == null ? 0 : Description.GetHashCode());
        }
    }
}
