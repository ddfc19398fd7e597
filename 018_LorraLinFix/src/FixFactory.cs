/*
 * Reads a FIX data dictionary from XML into per-tag field metadata and per-message field-set
 * templates, then builds message objects from copies of those templates. Load must run first: it
 * reads the fields section, then components, then the header and trailer, and last the messages,
 * because each later step looks up results of the earlier ones. ReadMsgSection reads each section
 * twice: ReadSectionFields fixes the top-level tag order, and ReadFieldSet recurses into repeating
 * groups. The NewX methods clone a template through GetFieldSet, wrap it in a mapper and stamp
 * BeginString, and NewMessageCallback subscribers may supply replacements for some message types.
 * DecodeField uses the same tag table to pick a typed setter for each incoming field.
 */
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace LorraLin.Fix
{
    public class FixFactory : IFixFactory
    {
        /// <summary>
        /// Subscribers may return a ready-made message for a message type; CheckNewMessageCallback
        /// calls them in subscription order and uses the first non-null result.
        /// </summary>
        public event System.Func<MsgType, IMessage> NewMessageCallback;
        /// <summary>
        /// Undefined is the default value, so a record whose XML type string matched no case in
        /// Load keeps it, and DecodeField then returns false for that tag.
        /// </summary>
        public enum FieldType
        {
            Undefined,
            Int,
            String,
            Bool,
            Char,
            UtcDate,
            LocalDate,
            UtcTime,
            UtcDateTime,
            Double,
            RawData,
            MonthYear
        }

        /// <summary>
        /// Load creates one instance per tag and stores it in both _fields and _fieldsByName, so a
        /// change made through either map shows in the other; instances built from component tags
        /// carry only Tag.
        /// </summary>
        public class PerFieldInfo
        {
            public int Tag;
            public string Name;
            public FieldType Type;
            /// <summary>
            /// Set by ReadSectionFields on the shared record, so it holds whatever the section read
            /// most recently said for that field.
            /// </summary>
            public bool Required;

            public override string ToString()
            {
                return String.Format("Tag={0} Name={1} Type={2} Required={3}", Tag, Name, Type, Required);
            }
        }
        /// <summary>
        /// When true, ReadMsgSection moves group count tags out of the inline order and places them
        /// just ahead of the trailer tags.
        /// </summary>
        private bool _groupsAtEndOfMsg;
        private string _beginString;
        private string _filename;
        /// <summary>
        /// Chooses in DecodeField between AsciiStringData and plain string storage for String and
        /// RawData fields.
        /// </summary>
        private bool _useAsciiStrings = true;
        private Dictionary<int, PerFieldInfo> _fields = new Dictionary<int, PerFieldInfo>();
        private Dictionary<string, PerFieldInfo> _fieldsByName = new Dictionary<string, PerFieldInfo>();
        private Dictionary<MsgType, IFieldSet> _fieldSetsByMsgType = new Dictionary<MsgType, IFieldSet>();
        private Dictionary<string, IFieldSet> _fieldSetsByMsgTypeStr = new Dictionary<string, IFieldSet>();
        /// <summary>
        /// Maps tag to (enum value to description) and is filled only for fields that have value
        /// children.
        /// </summary>
        private Dictionary<int, Dictionary<string, string>> _fieldTagValues = new Dictionary<int, Dictionary<string, string>>();
        /// <summary>
        /// Passed to every FieldIndexMapper built afterwards; Load raises it to the largest tag it
        /// reads but never lowers it.
        /// </summary>
        private int _maxAutoFieldTag = 40000;

        public string BeginString { get { return _beginString; } }
        public int MaxAutoFieldTag { get { return _maxAutoFieldTag; } set { _maxAutoFieldTag = value; } }
        public bool UseAsciiStrings { get { return _useAsciiStrings; } set { _useAsciiStrings = value; } }
        public bool GroupsAtEndOfMsg { get { return _groupsAtEndOfMsg; } set { _groupsAtEndOfMsg = value; } }

        /// <summary>
        /// Assigning a new dictionary to only one of these two properties leaves the other holding
        /// the old records, so the shared-record link between them is lost.
        /// </summary>
        public Dictionary<int, PerFieldInfo> FieldsByTag { get { return _fields; } set { _fields = value; } }
        public Dictionary<string, PerFieldInfo> FieldsByName { get { return _fieldsByName; } set { _fieldsByName = value; } }
        public Dictionary<int, Dictionary<string, string>> FieldTagValues { get { return _fieldTagValues; } }

        /// <summary>
        /// Falls back to the enum's own text for tags that have no record or no name, so the call
        /// still returns something for unknown tags.
        /// </summary>
        public virtual string GetFieldTagName(FieldTag tag)
        {
            var rec = _fields.Get((int)tag);
            if (rec != null && !string.IsNullOrEmpty(rec.Name))
                return rec.Name;
            return tag.ToString();
        }

        public FieldType GetFieldTagType(FieldTag tag)
        {
            var rec = _fields.Get((int)tag);
            if (rec != null && !string.IsNullOrEmpty(rec.Name))
                return rec.Type;
            return FieldType.Undefined;
        }

        /// <summary>
        /// Returns the description for an enum value, null when the tag has no value table, and
        /// otherwise whatever d.Get returns for a key that is absent.
        /// </summary>
        public string GetFieldTagEnumValue(FieldTag tag, string enumValue)
        {
            Dictionary<string, string> d;
            if (_fieldTagValues.TryGetValue((int)tag, out d))
                return d.Get(enumValue);
            return null;
        }

        /// <summary>
        /// Everything it reads is added to the factory's existing maps, so a second call adds to or
        /// overwrites entries rather than starting from empty.
        /// </summary>
        public void Load(XmlDocument document, string filename)
        {
            _filename = filename;

            var fix = document["fix"];

            // The result is compared exactly in NewLogon; for example major "4" and minor "4" give
            // "FIX.4.4".
            _beginString = string.Format("FIX.{0}.{1}", fix.GetAttribute("major"), fix.GetAttribute("minor"));

            int maxFieldTag = 0;

            // The fields pass must come first, because headers, components, groups and messages
            // later find fields by name through _fieldsByName.
            foreach (XmlNode elem in fix["fields"].ChildNodes)
            {
                XmlElement fieldElem = elem as XmlElement;
                if (elem.Name == "field")
                {
                    string name = string.Intern(fieldElem.GetAttribute("name"));
                    string numberStr = fieldElem.GetAttribute("number");
                    string ftype = fieldElem.GetAttribute("type");
                    int number;
                    if (!int.TryParse(numberStr, out number))
                    {
                        Log.Warning("Error loading FIX xml file. Could not parse Field Number '{0}' to int", numberStr);
                        // A skipped field never reaches _fieldsByName, so any later section that
                        // names it logs "not found" and leaves it out.
                        continue;
                    }

                    if (number > maxFieldTag)
                        maxFieldTag = number;

                    var rec = _fields.GetOrCreate(number);
                    rec.Name = name;
                    rec.Tag = number;
                    _fieldsByName[name] = rec;
                    // Several XML type names collapse onto one FieldType, for example QTY, PRICE
                    // and FLOAT all become Double; a type string not listed here leaves rec.Type
                    // unchanged.
                    switch (ftype)
                    {
                        case "INT":
                        case "SEQNUM":
                        case "LENGTH":
                        case "NUMINGROUP":
                            rec.Type = FieldType.Int;
                            break;
                        case "STRING":
                        case "COUNTRY":
                        case "CURRENCY":
                        case "EXCHANGE":
                            rec.Type = FieldType.String;
                            break;
                        case "BOOLEAN":
                            rec.Type = FieldType.Bool;
                            break;
                        case "UTCTIMESTAMP":
                            rec.Type = FieldType.UtcDateTime;
                            break;
                        case "UTCDATEONLY":
                            rec.Type = FieldType.UtcDate;
                            break;
                        case "UTCTIMEONLY":
                            rec.Type = FieldType.UtcTime;
                            break;
                        case "LOCALMKTDATE":
                            rec.Type = FieldType.LocalDate;
                            break;
                        case "DATA":
                            rec.Type = FieldType.RawData;
                            break;
                        case "QTY":
                        case "PERCENTAGE":
                        case "PRICEOFFSET":
                        case "FLOAT":
                        case "PRICE":
                            rec.Type = FieldType.Double;
                            break;
                        case "MONTHYEAR":
                            rec.Type = FieldType.MonthYear;
                            break;
                        case "CHAR":
                            rec.Type = FieldType.Char;
                            break;
                    }

                    // Created only when the first value child shows up, so fields without values
                    // get no entry in _fieldTagValues.
                    Dictionary<string, string> valueDict = null;
                    // Add value definition
                    foreach (XmlNode child in elem.ChildNodes)
                    {
                        if (child.Name == "value")
                        {
                            XmlElement valueElem = (XmlElement)child;

                            if (valueDict == null)
                                valueDict = _fieldTagValues.GetOrCreate(number);
                            // A repeated enum attribute overwrites the earlier description.
                            valueDict[valueElem.GetAttribute("enum")] = valueElem.GetAttribute("description");
                        }
                        else
                            Log.Warning("Unknown key '{0}' when reading XML '{1}' under field '{2}'.", child.Name, document.Name, elem.OuterXml);
                    }
                }
                else
                    Log.Warning("Unknown key '{0}' when reading XML '{1}'.", elem.Name, document.Name);
            }

            // maxFieldTag holds the numerically largest tag read from this document's fields.
            if (_fields.Count != 0)
            {
                // Done before components and messages are read, so every FieldIndexMapper built
                // below gets the raised limit; for example a default of 40000 and a largest tag of
                // 50001 give 50001.
                int extMaxFieldTag = maxFieldTag;
                if (extMaxFieldTag > _maxAutoFieldTag)
                {
                    Log.Warning("Maximum field tag code ajusted from {0} to {1} when reading FIX Dictionary '{2}'.", _maxAutoFieldTag, extMaxFieldTag, filename);
                    _maxAutoFieldTag = extMaxFieldTag;
                }
            }

            // Local to this call and filled in document order, so a component can refer only to
            // components defined above it; a later one is logged as not found.
            var components = new Dictionary<string, IFieldSet>();
            var componentSection = fix["components"];
            if (componentSection != null)
            {
                foreach (XmlNode node in componentSection.ChildNodes)
                {
                    XmlElement elem = node as XmlElement;
                    if (elem == null)
                        continue;
                    string compName = elem.GetAttribute("name");
                    // Components are read with automatic mapping off and with no header or trailer
                    // tags, so they contribute only their own field order and groups.
                    IFieldSet mappedMsg = ReadMsgSection(elem, String.Format("<component name=\"{0}\">", compName), false, null, null, components);

                    components[compName] = mappedMsg;
                }
            }

            // The same list is passed as both field and group list, so header group counts keep
            // their XML position whatever GroupsAtEndOfMsg says.
            List<PerFieldInfo> session_fields = new List<PerFieldInfo>();
            XmlElement sessionHeaderSection = fix["header"];
            ReadSectionFields(sessionHeaderSection, "<header>", session_fields, session_fields, components);
            // The header tags become the leading fields of every message template built below.
            int[] session_fields_array = ToFieldsInOrderArray(session_fields);

            List<PerFieldInfo> session_end_fields = new List<PerFieldInfo>();
            XmlElement sessionTrailerSection = fix["trailer"];
            ReadSectionFields(sessionTrailerSection, "<trailer>", session_end_fields, session_end_fields, components);
            // The trailer tags become the closing fields of every message template built below.
            int[] session_end_fields_array = ToFieldsInOrderArray(session_end_fields);

            foreach (XmlNode elem in fix["messages"].ChildNodes)
            {
                if (elem.Name == "message")
                {
                    XmlElement msgElem = (XmlElement)elem;
                    string msgName = msgElem.GetAttribute("name");
                    string msgType = msgElem.GetAttribute("msgtype");
                    msgElem.GetAttribute("msgcat");

                    string sectionName = String.Format("<message name='{0}' msgtype='{1}'>", msgName, msgType);

                    // Messages, unlike components, use automatic mapping of unknown tags and get
                    // the header as start fields and the trailer as end fields.
                    IFieldSet mappedMsg = ReadMsgSection(msgElem, sectionName, true, session_end_fields_array, session_fields_array, components);
                    // Every message is reachable by its msgtype string; a later message with the
                    // same msgtype replaces the earlier template.
                    _fieldSetsByMsgTypeStr[msgType] = mappedMsg;
                    int msgTypeInt = CodedIntData.FromCoded(msgType);
                    // Only codes that fit in a byte and match a defined MsgType member are also
                    // stored under the enum; any other message type can be found only through the
                    // string lookup.
                    if (msgTypeInt <= 0xFF)
                    {
                        byte b = (byte)msgTypeInt;
                        if (Enum.IsDefined(typeof(MsgType), b))
                        {
                            MsgType mt = (MsgType)b;
                            _fieldSetsByMsgType[mt] = mappedMsg;
                        }
                    }
                }
            }
        }

        public void Load(string filename)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(filename);

            Load(doc, filename);
        }

        /// <summary>
        /// Returns false without touching the target when the tag is not in the dictionary or its
        /// type has no case below.
        /// </summary>
        public virtual bool DecodeField(IFieldSource from, IFieldSet to)
        {
            FieldTag tag = from.FieldTag;
            PerFieldInfo info;
            if (!_fields.TryGetValue((int)tag, out info))
                return false;

            switch (info.Type)
            {
                case FieldType.Int:
                    to.SetInt(tag, from.FieldAsInt);
                    return true;


                case FieldType.String:
                case FieldType.RawData:
                    {
                        // The same UseAsciiStrings flag decides the storage for both String and
                        // RawData fields.
                        if (_useAsciiStrings)
                            to.SetData(tag, new AsciiStringData(from.FieldAsAsciiString));
                        else
                            to.SetString(tag, from.FieldAsString);
                        return true;
                    }


                case FieldType.Bool:
                    to.SetBool(tag, from.FieldAsBool);
                    return true;


                case FieldType.Char:
                    {
                        // A one-character value such as "1" is stored with SetChar('1'); any other
                        // length, for example "AB" or an empty string, is stored as a string
                        // instead.
                        string s = from.FieldAsString;
                        if (s.Length == 1)
                            to.SetChar(tag, s[0]);
                        else
                            to.SetString(tag, s);
                        return true;
                    }

                case FieldType.UtcDate:
                    to.SetDate(tag, from.FieldAsUtcDate);
                    return true;

                case FieldType.LocalDate:
                    to.SetDate(tag, from.FieldAsLocalDate);
                    return true;

                case FieldType.UtcTime:
                    to.SetTime(tag, from.FieldAsUtcTime);
                    return true;

                case FieldType.UtcDateTime:
                    to.SetDateTime(tag, from.FieldAsUtcDateTime);
                    return true;

                case FieldType.Double:
                    to.SetDouble(tag, from.FieldAsDouble);
                    return true;

                // Reached for Undefined and MonthYear, so those fields are reported as not
                // decoded.
                default:
                    {
                        return false;
                    }
            }
        }

        public IFieldSet GetFieldSetByMsgType(MsgType msgTyoe)
        {
            // Returns the stored template itself rather than a clone, unlike GetFieldSet, so
            // changes to the result affect every message built from it later.
            return _fieldSetsByMsgType.Get(msgTyoe);
        }

        public IFieldSet GetFieldSetByMsgType(string msgTyoe)
        {
            return _fieldSetsByMsgTypeStr.Get(msgTyoe);
        }


        /// <summary>
        /// Types listed here go to their typed builder; only some of those builders consult
        /// NewMessageCallback themselves, while every other type goes to the default branch.
        /// </summary>
        public IMessage NewMessage(MsgType msgType)
        {
            switch (msgType)
            {
                case MsgType.News:
                    return NewNews();
                case MsgType.Logon:
                    return NewLogon();
                case MsgType.Logout:
                    return NewLogout();
                case MsgType.Reject:
                    return NewReject();
                case MsgType.Heartbeat:
                    return NewHeartbeat();
                case MsgType.TestRequest:
                    return NewTestRequest();
                case MsgType.SecurityList:
                    return NewSecurityList();
                case MsgType.SequenceReset:
                    return NewSequenceReset();
                case MsgType.ResendRequest:
                    return NewResendRequest();
                case MsgType.NewOrderSingle:
                    return NewNewOrderSingle();
                case MsgType.ExecutionReport:
                    return NewExecutionReport();
                case MsgType.NewOrderMultileg:
                    return NewNewOrderMultileg();
                case MsgType.OrderCancelReject:
                    return NewOrderCancelReject();
                case MsgType.OrderCancelRequest:
                    return NewOrderCancelRequest();
                case MsgType.TradeCaptureReport:
                    return NewTradeCaptureReport();
                case MsgType.SecurityListRequest:
                    return NewSecurityListRequest();
                case MsgType.BusinessMessageReject:
                    return NewBusinessMessageReject();
                case MsgType.OrderMassStatusRequest:
                    return NewOrderMassStatusRequest();
                case MsgType.MarketDataRequest:
                    return NewMarketDataRequest();
                case MsgType.MarketDataRequestReject:
                    return NewMarketDataRequestReject();
                case MsgType.MarketDataSnapshotFullRefresh:
                    return NewMarketDataSnapshotFullRefresh();
                case MsgType.MarketDataIncrementalRefresh:
                    return NewMarketDataIncrementalRefresh();
                case MsgType.SecurityStatus:
                    return NewSecurityStatus();
                case MsgType.OrderCancelReplaceRequest:
                    return NewOrderCancelReplaceRequest();
                default:
                    // Types without a case here, such as DontKnowTrade or NetworkStatusResponse,
                    // go through the callbacks first and otherwise get a generic MessageMapper.
                    var newMsg = CheckNewMessageCallback(msgType);
                    if (newMsg != null)
                        return newMsg;
                    // GetFieldSet throws ArgumentException when the dictionary did not define this
                    // type, so unknown types fail here unless a callback supplied a message.
                    var msg = new MessageMapper(GetFieldSet(msgType), msgType);
                    AssignBasicFields(msg);
                    return msg;
            }
        }

        public virtual INews NewNews()
        {
            var msg = new NewsMapper(GetFieldSet(MsgType.News));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ILogon NewLogon()
        {
            ILogon logon;
            // Exact string compare: "FIX.4.4" picks LogonMapper_44, and every other version,
            // including a BeginString still null before Load, picks LogonMapper.
            if (BeginString == "FIX.4.4")
                logon = new LogonMapper_44(GetFieldSet(MsgType.Logon));
            else
                logon = new LogonMapper(GetFieldSet(MsgType.Logon));
            AssignBasicFields(logon);
            return logon;
        }

        public virtual ILogout NewLogout()
        {
            var logout = new LogoutMapper(GetFieldSet(MsgType.Logout));
            AssignBasicFields(logout);
            return logout;
        }

        public virtual IReject NewReject()
        {
            var reject = new RejectMapper(GetFieldSet(MsgType.Reject));
            AssignBasicFields(reject);
            return reject;
        }

        /// <summary>
        /// Builds its field set directly instead of cloning a dictionary template, with automatic
        /// mapping on and the current MaxAutoFieldTag, so it works even when the dictionary defines
        /// no such message.
        /// </summary>
        public virtual IMessage NewMessage()
        {
            MessageMapper msg = new MessageMapper(new DefaultMappedFieldSet(
                new FieldIndexMapper(true, _maxAutoFieldTag, null, FieldIndexMapper.MessageHeader)
                ), (MsgType)255);

            AssignBasicFields(msg);
            return msg;
        }

        public virtual IHeartbeat NewHeartbeat()
        {
            var msg = new HeartbeatMapper(GetFieldSet(MsgType.Heartbeat));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ITestRequest NewTestRequest()
        {
            var msg = new TestRequestMapper(GetFieldSet(MsgType.TestRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ISecurityList NewSecurityList()
        {
            var msg = new SecurityListMapper(GetFieldSet(MsgType.SecurityList));
            AssignBasicFields(msg);
            return msg;
        }


        public virtual ISequenceReset NewSequenceReset()
        {
            var msg = new SequenceResetMapper(GetFieldSet(MsgType.SequenceReset));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IResendRequest NewResendRequest()
        {
            var msg = new ResendRequestMapper(GetFieldSet(MsgType.ResendRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual INewOrderSingle NewNewOrderSingle()
        {
            var msg = new NewOrderSingleMapper(GetFieldSet(MsgType.NewOrderSingle));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual INewOrderMultileg NewNewOrderMultileg()
        {
            var msg = new NewOrderMultilegMapper(GetFieldSet(MsgType.NewOrderMultileg));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IExecutionReport NewExecutionReport()
        {
            var msg = new ExecutionReportMapper(GetFieldSet(MsgType.ExecutionReport));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IOrderCancelReject NewOrderCancelReject()
        {
            var msg = new OrderCancelRejectMapper(GetFieldSet(MsgType.OrderCancelReject));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IOrderCancelRequest NewOrderCancelRequest()
        {
            var msg = new OrderCancelRequestMapper(GetFieldSet(MsgType.OrderCancelRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ITradeCaptureReport NewTradeCaptureReport()
        {
            var msg = new TradeCaptureReportMapper(GetFieldSet(MsgType.TradeCaptureReport));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ISecurityListRequest NewSecurityListRequest()
        {
            var msg = new SecurityListRequestMapper(GetFieldSet(MsgType.SecurityListRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IBusinessMessageReject NewBusinessMessageReject()
        {
            var msg = new BusinessMessageRejectMapper(GetFieldSet(MsgType.BusinessMessageReject));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IOrderMassStatusRequest NewOrderMassStatusRequest()
        {
            var msg = new OrderMassStatusRequestMapper(GetFieldSet(MsgType.OrderMassStatusRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IMarketDataRequest NewMarketDataRequest()
        {
            bool allTypes = true;
            IFieldSet fieldSet = GetFieldSet(MsgType.MarketDataRequest);
            IGroup grp = fieldSet.GetGroup(FieldTag.NoMDEntryTypes);
            // allTypes stays true when the group has no template, has no ordered fields, or has
            // exactly MDEntryType; group fields [MDEntryType] give true, while [MDEntryType,
            // another tag] or a single other tag give false.
            if (grp.TemplateFieldSet != null && grp.FieldsInOrder.Length > 0 && (grp.FieldsInOrder.Length > 1 || grp.FieldsInOrder[0] != (int)FieldTag.MDEntryType))
                allTypes = false;

            var msg = new MarketDataRequestMapper(fieldSet, allTypes);
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IMarketDataRequestReject NewMarketDataRequestReject()
        {
            var msg = new MarketDataRequestRejectMapper(GetFieldSet(MsgType.MarketDataRequestReject));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IMarketDataSnapshot NewMarketDataSnapshotFullRefresh()
        {
            // Callback results that cannot be cast to IMarketDataSnapshot come back as null, so
            // the default mapper below is used.
            var newMsg = CheckNewMessageCallback<IMarketDataSnapshot>(MsgType.MarketDataSnapshotFullRefresh);
            if (newMsg != null)
                return newMsg;

            var msg = new MarketDataSnapshotMapper(GetFieldSet(MsgType.MarketDataSnapshotFullRefresh));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual ISecurityStatus NewSecurityStatus()
        {
            var newMsg = CheckNewMessageCallback<ISecurityStatus>(MsgType.SecurityStatus);
            if (newMsg != null)
                return newMsg;
            
            var msg = new SecurityStatusMapper(GetFieldSet(MsgType.SecurityStatus));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IDontKnowTrade NewDontKnowTrade()
        {
            var newMsg = CheckNewMessageCallback<IDontKnowTrade>(MsgType.DontKnowTrade);
            if (newMsg != null)
                return newMsg;

            var msg = new DontKnowTradeMapper(GetFieldSet(MsgType.DontKnowTrade));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IOrderCancelReplaceRequest NewOrderCancelReplaceRequest()
        {
            var msg = new OrderCancelReplaceRequestMapper(GetFieldSet(MsgType.OrderCancelReplaceRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IMultilegOrderCancelReplaceRequest NewMultilegOrderCancelReplaceRequest()
        {
            var msg = new MultilegOrderCancelReplaceRequestMapper(GetFieldSet(MsgType.MultilegOrderCancelReplaceRequest));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual IMarketDataIncrementalRefresh NewMarketDataIncrementalRefresh()
        {
            var newMsg = CheckNewMessageCallback<IMarketDataIncrementalRefresh>(MsgType.MarketDataIncrementalRefresh);
            if (newMsg != null)
                return newMsg;

            var msg = new MarketDataIncrementalRefreshMapper(GetFieldSet(MsgType.MarketDataIncrementalRefresh));
            AssignBasicFields(msg);
            return msg;
        }

        public virtual INetworkStatusResponse NewNetworkStatusResponse()
        {
            var msg = new NetworkStatusResponseMapper(GetFieldSet(MsgType.NetworkStatusResponse));
            AssignBasicFields(msg);
            return msg;
        }

        // PROTECTED

        protected IFieldSet GetFieldSet(MsgType msgType)
        {
            // Each call returns a clone, so messages never share the template's field storage; a
            // type missing from the enum map raises ArgumentException that names the dictionary
            // file.
            var template = _fieldSetsByMsgType.Get(msgType);
            if (template != null)
                return (IFieldSet)template.Clone();
            throw new ArgumentException(String.Format("MsgType={0} was not defined on dictionary file '{1}'", msgType, _filename));
        }

        protected void AssignBasicFields(IMessage msg)
        {
            // BeginString is the only shared value stamped here, and it stays null if Load has not
            // run.
            msg.BeginString = BeginString;
        }

        /// <summary>
        /// A flat pass over one section: fields are added in XML order, a group contributes only
        /// its count field, and a component adds the tags of its top-level order; the fields inside
        /// groups are handled by ReadFieldSet.
        /// </summary>
        private void ReadSectionFields(XmlElement elem, string sectionName, List<PerFieldInfo> fields, List<PerFieldInfo> groupFields, IDictionary<string, IFieldSet> components)
        {
            foreach (XmlNode node in elem.ChildNodes)
            {
                XmlElement xelem = node as XmlElement;
                string nodeName = node.Name;
                switch (nodeName)
                {
                    case "field":
                    {
                            string name = xelem.GetAttribute("name");
                            string required = xelem.GetAttribute("required");
                            PerFieldInfo perFieldInfo;
                            if (!_fieldsByName.TryGetValue(name, out perFieldInfo))
                            {
                                Log.Warning("Field '{0}' not found in <fields> section when reading {1} section in file '{2}'", name, sectionName, _filename);
                                continue;
                            }
                            // A missing required attribute reads as an empty string, so it logs
                            // this warning and is then treated as required, since only "N" means
                            // optional.
                            if (required != "N" && required != "Y")
                                Log.Warning("Invalid value for required attibute when reading {0} section", sectionName);

                            perFieldInfo.Required = required != "N";
                            fields.Add(perFieldInfo);
                        }
                        break;

                    case "group":
                        {
                            string name = xelem.GetAttribute("name");
                            string required = xelem.GetAttribute("required");
                            PerFieldInfo perFieldInfo;
                            if (!_fieldsByName.TryGetValue(name, out perFieldInfo))
                            {
                                Log.Warning("Field '{0}' not found in <group> section when reading {2} section in file '{1}'", name, _filename, sectionName);
                                continue;
                            }

                            // Unlike plain fields, an unexpected required value here is not
                            // logged, and anything other than "N" still counts as required.
                            perFieldInfo.Required = required != "N";
                            // Goes to the group list, which is the same list as fields unless
                            // GroupsAtEndOfMsg gave ReadMsgSection a separate one.
                            groupFields.Add(perFieldInfo);
                        }
                        break;

                    case "component":
                        {
                            string componentName = xelem.GetAttribute("name");
                            xelem.GetAttribute("required");
                            IFieldSet component;
                            if (!components.TryGetValue(componentName, out component))
                            {
                                Log.Warning("Component '{0}' not found when reading {1}", componentName, sectionName);
                                continue;
                            }
                            // These entries carry only Tag, and they go to fields rather than
                            // groupFields, so component tags always stay inline where the
                            // component appears.
                            if (component.FieldIndexMapper != null && component.FieldIndexMapper.FieldsInOrder != null)
                                foreach (var tag in component.FieldIndexMapper.FieldsInOrder)
                                    fields.Add(new PerFieldInfo { Tag = tag });
                        }
                        break;
                }
            }
        }

        private int[] ToFieldsInOrderArray(List<PerFieldInfo> fields)
        {
            int[] output = new int[fields.Count];
            for (int i = 0, z = fields.Count; i < z; i++)
                output[i] = fields[i].Tag;
            return output;
        }

        /// <summary>
        /// Joins the two sequences; for example tags [55, 54] with trail [10] give [55, 54, 10].
        /// </summary>
        private int[] ToFieldsInOrderArray(List<PerFieldInfo> fields, int[] trailFields)
        {
            var res = new int[fields.Count + trailFields.Length];
            int fieldCount = fields.Count;
            int trailCount = trailFields.Length;
            for (int i = 0; i < fieldCount; i++)
                res[i] = fields[i].Tag;


                for (int i = 0; i < trailCount; i++)
                    res[i + fieldCount] = trailFields[i];
            return res;
        }

        /// <summary>
        /// Builds one template: ReadSectionFields fixes the tag order, and ReadFieldSet then
        /// attaches groups to the template built from that order.
        /// </summary>
        private IFieldSet ReadMsgSection(XmlElement elem,
            string sectionName,
            bool autoMapUnknownFields,
            int[] trailFields,
            int[] startFieldsInOrder,
            IDictionary<string, IFieldSet> components)
        {
            List<PerFieldInfo> msgFields = new List<PerFieldInfo>();
            List<PerFieldInfo> groupFields;
            // Sharing one list keeps groups at their XML positions; a separate list lets them go
            // at the end.
            if (_groupsAtEndOfMsg)
                groupFields = new List<PerFieldInfo>();
            else
                groupFields = msgFields;

            ReadSectionFields(elem, sectionName, msgFields, groupFields, components);
            int[] fieldsArray = ToFieldsInOrderArray(msgFields);
            int[] end_fields_array;
            // For example fields A and B, group count G and trailer [10] give order [A, B] and end
            // [G, 10] when this flag is set, but order [A, G, B] (as in the XML) and end [10] when
            // it is not.
            if (_groupsAtEndOfMsg)
            {
                if (trailFields != null)
                    end_fields_array = ToFieldsInOrderArray(groupFields, trailFields);
                else
                    end_fields_array = ToFieldsInOrderArray(groupFields);
            }
            else
                end_fields_array = trailFields;
            DefaultMappedFieldSet groupsTemplate = new DefaultMappedFieldSet(
                new FieldIndexMapper(autoMapUnknownFields, _maxAutoFieldTag, end_fields_array,
                    startFieldsInOrder,
                    fieldsArray));
            ReadFieldSet(elem, sectionName, groupsTemplate, components);
            return groupsTemplate;
        }

        /// <summary>
        /// Walks the same children a second time and attaches only groups: nested groups by
        /// recursion, and groups inherited from components.
        /// </summary>
        private void ReadFieldSet(XmlElement elem, string sectionName, IFieldSet fieldSet, IDictionary<string, IFieldSet> components)
        {
            foreach (XmlNode node in elem.ChildNodes)
            {
                XmlElement xelem = node as XmlElement;
                if (xelem == null)
                    continue;
                string nodeName = node.Name;

                switch (nodeName)
                {
                    case "group":
                        {
                            string name = xelem.GetAttribute("name");
                            string required = xelem.GetAttribute("required");
                            string newSectionName = sectionName + string.Format("\\<group name ={0}>", name);
                            // The group body is read as its own section with automatic mapping and
                            // no header or trailer, and deeper groups are handled by the same
                            // recursion.
                            IFieldSet mappedFields = ReadMsgSection(xelem, newSectionName, true, null, null, components);
                            PerFieldInfo perFieldInfo;
                            if (!_fieldsByName.TryGetValue(name, out perFieldInfo))
                            {
                                Log.Warning("Field '{0}' not found in <groups> section when reading {1} section in file '{2}'", name, sectionName, _filename);
                                continue;
                            }
                            var fieldsInOrder = mappedFields.FieldIndexMapper.FieldsInOrder;
                            // A group without fields is skipped because the GroupMapper below
                            // needs its first field tag.
                            if (fieldsInOrder.Length == 0)
                            {
                                Log.Warning("Group '{0}' has no fields", name, sectionName);
                                continue;
                            }
                            GroupMapper grp = new GroupMapper((FieldTag)perFieldInfo.Tag, (FieldTag)fieldsInOrder[0]);
                            // Only an exact "Y" marks the count tag required, which is stricter
                            // than the "not N" rule ReadSectionFields uses for fields.
                            grp.GroupCountTagRequired = required == "Y";
                            grp.TemplateFieldSet = mappedFields;
                            fieldSet.AddGroup(grp);
                        }
                        break;

                    case "component":
                        {
                            string componentName = xelem.GetAttribute("name");
                            string required = xelem.GetAttribute("required");
                            IFieldSet component;
                            if (!components.TryGetValue(componentName, out component))
                            {
                                Log.Warning("Component '{0}' not found in {1}", componentName, sectionName);
                                continue;
                            }
                            foreach (var de in component.Groups)
                            {
                                var grp = de.Value;
                                // Cloned so that each section using a component owns its own group
                                // objects instead of sharing the component's instances.
                                fieldSet.AddGroup((IGroup)grp.Clone());
                            }
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Callbacks run in subscription order and the loop stops at the first non-null result, so
        /// later subscribers are not called once one returns a message.
        /// </summary>
        private IMessage CheckNewMessageCallback(MsgType msgType)
        {
            if (NewMessageCallback == null)
                return null;
            foreach (Func<MsgType, IMessage> callback in NewMessageCallback.GetInvocationList())
            {
                var newMsg = callback(msgType);
                if (newMsg != null)
                    return newMsg;

            }
            return null;
        }

        private T CheckNewMessageCallback<T>(MsgType msgType) where T : class, IMessage
        {
            var newMsg = CheckNewMessageCallback(msgType);
            if (newMsg == null)
                return null;
            // A result of the wrong type is logged and turned into null, which makes the typed
            // builders fall back to their default mapper.
            T t = newMsg as T;
            if (t == null)
                Log.Warning("FixFactory.NewMessageCallback returned an incompatible value with the expected return type. Expected: {0}, returned: {1}", typeof(T).FullName, newMsg.GetType().FullName);
            return t;
        }
    }
}
