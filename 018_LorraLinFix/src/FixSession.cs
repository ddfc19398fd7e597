/*
 * Holds the settings of one FIX session: begin string, sender and target CompIds, an optional
 * name, address, heartbeat values, connection type and an arbitrary user object. Setting Name,
 * BeginString, SenderCompId or TargetCompId recomputes the cached Identifier, while the other
 * properties are plain stores. The copy constructor, used by Clone, assigns every field including
 * the cached identifier, so a copy reports the same Identifier without recomputing it.
 */
using System.Text;

namespace LorraLin.Fix
{
    public class FixSession
    {
        private bool          _active;
        private string        _name;
        private string        _beginString;
        private string        _senderCompId;
        private string        _targetCompId;
        private string        _rawData;
        private string        _address;
        private int           _heartbeatInterval;
        private ConnectionType _connectionType;
        private object         _userData;
        /// <summary>
        /// Stays null after the default constructor until one of the four identity setters runs;
        /// Identifier returns this cached value as it stands.
        /// </summary>
        private string         _identifier;
        /// <summary>
        /// Defaults to 8, while HeartbeatInterval has no initializer and starts at 0.
        /// </summary>
        private int _receivedHeartbeatTolerance = 8;
        public FixSession() { }
        public FixSession(FixSession other)
        {
            _active                    = other._active            ;
            _name                      = other._name              ;
            _beginString               = other._beginString       ;
            _senderCompId              = other._senderCompId      ;
            _targetCompId              = other._targetCompId      ;
            _rawData                   = other._rawData           ;
            _address                   = other._address           ;
            // Copies the reference, so a session and its copy share one user object and changes
            // made through either are seen by both.
            _userData                  = other._userData          ;
            _identifier                = other._identifier        ;
            _connectionType            = other._connectionType    ;
            _heartbeatInterval         = other._heartbeatInterval ;
            _receivedHeartbeatTolerance= other._receivedHeartbeatTolerance;
        }
        /// <summary>
        /// Session is active? Can send/receive messages
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                UpdateIdentifier();
            }
        }
        /// <summary>
        /// Get the Name if it exists, otherwise returns the "BeginString: SenderCompId->TargetCompId"
        /// </summary>
        public string Identifier { get { return _identifier; } }

        public string BeginString
        {
            get { return _beginString; }
            set
            {
                _beginString = value;
                UpdateIdentifier();
            }
        }
        public string SenderCompId
        {
            get{ return _senderCompId; }
            set
            {
                _senderCompId = value;
                UpdateIdentifier();
            }
        }
        public string TargetCompId
        {
            get { return _targetCompId; }
            set
            {
                _targetCompId = value;
                UpdateIdentifier();
            }
        }
        public string RawDataString
        {
            get { return _rawData; }
            set { _rawData = value; }
        }
        /// <summary>
        /// For display only 
        /// </summary>
        public string SenderAndTargetCompIds { get { return SenderCompId + "->" + TargetCompId; } }
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        public int HeartbeatInterval
        {
            get { return _heartbeatInterval; }
            set { _heartbeatInterval = value; }
        }
        public int ReceivedHeartbeatTolerance
        {
            get { return _receivedHeartbeatTolerance; }
            set { _receivedHeartbeatTolerance = value; }
        }
        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { _connectionType = value; }
        }
        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }
        public object Clone()
        {
            // Returns the copy typed as object, so callers must cast it back to FixSession.
            return new FixSession(this);
        }
        /// <summary>
        /// A non-empty Name wins outright. Otherwise the identifier is built from the three
        /// identity strings: BeginString "FIX.4.4", SenderCompId "A" and TargetCompId "B" give
        /// "FIX.4.4: A-&gt;B". A null part adds nothing, so with none of them set the result is ":
        /// -&gt;".
        /// </summary>
        private void UpdateIdentifier()
        {
            if (!string.IsNullOrEmpty(_name)) {
                _identifier = _name;
                return;
            }
            _identifier = BeginString + ": " + SenderCompId + "->" + TargetCompId;
        }
        /// <summary>
        /// Builds a one-line description for logging that leaves out RawDataString and
        /// ConnectionType and prints a null UserData as "&lt;null&gt;".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("Active: ");sb.Append(Active);
            sb.Append(" Name: ");sb.Append(Name);
            sb.Append(" Identifier: ");sb.Append(Identifier);
            sb.Append(" BeginString: ");sb.Append(BeginString);
            sb.Append(" SenderCompId: ");sb.Append(SenderCompId);
            sb.Append(" TargetCompId: ");sb.Append(TargetCompId);
            sb.Append(" Address: ");sb.Append(Address);
            sb.Append(" HeartbeatInterval: ");sb.Append(HeartbeatInterval);
            sb.Append(" ReceivedHeartbeatTolerance: ");sb.Append(ReceivedHeartbeatTolerance);
            sb.Append(" UserData: ");
            object o = UserData;
            if (o != null) 
                sb.Append(o); 
            else 
                sb.Append("<null>");
            return sb.ToString();
        }
    }
}
