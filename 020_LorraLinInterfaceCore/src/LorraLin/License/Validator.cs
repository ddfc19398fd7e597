/*
 * Checks a signed license file against the running application and machine, then keeps comparing
 * data timestamps with the license expiry. ValidateFile reads and decrypts the file, and
 * ValidateXml(string) parses the text. ValidateXml(XmlDocument) then selects the License elements
 * that name the application, and the protected ValidateXml(XmlNode) checks MAC addresses, CPU IDs
 * and expiration for each of them. Problems go through NotifyValidationError, which raises
 * ValidationError or ValidationWarning, can show a result form and records LastErrorOrWarning.
 * CheckData relies on the expiration stored by a prior validation and flips the shared _expired
 * flag under _mutex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common;
using LorraLin.Common.Utils;

namespace LorraLin.License
{
    /// <summary>
    /// Set Owner, ShowErrorUi, SuppressErrors, SuppressMachineValidation and ExpectedClientName
    /// before calling a Validate method. Results are left in LicenseNode, ExpirationDateTime,
    /// DaysLeft, AuthenticatedOrValidIp and LastErrorOrWarning.
    /// </summary>
    [ComVisible(false)]
    public class Validator
    {
        private const string ERROR_POS_TEXT = "Please, send the data below to the technical support.";

        private Control _owner;
        private XmlDocument _xmlDocument;
        private XmlNode _licenseNode;
        private Decryptor _decryptor;

        public string LicenseName
        {
            // Null until a License element passes validation, and null when that element has no
            // Name child.
            get => _licenseNode?["Name"]?.InnerText;
        }

        /// <summary>
        /// Owner is the parent of the result form, and the control whose thread ExpiredDataReceived
        /// marshals to. It must be set before CheckData can report late data.
        /// </summary>
        public Control Owner
        {
            get => _owner;
            set => _owner = value;
        }

        public int DaysBeforeExpirationWarning
        {
            get => _warningDays;
            set => _warningDays = value;
        }

        /// <summary>
        /// When true, NotifyValidationError also shows FrmValidationResult: modally for errors,
        /// modelessly for warnings.
        /// </summary>
        public bool ShowErrorUi
        {
            get => _showErrorUi;
            set => _showErrorUi = value;
        }

        /// <summary>
        /// Stays DateTime.MaxValue until a checked License has an ExpirationDateTime element. It is
        /// set even when that license then turns out to be expired.
        /// </summary>
        public DateTime ExpirationDateTime
        {
            get => _expirationDateTime;
        }

        public string Version
        {
            get => _version;
            set => _version = value;
        }

        public string ClientName
        {
            get => _licenseNode != null ? Xml.GetElementText(_licenseNode, "ClientName") : null;
        }

        /// <summary>
        /// When set, only License elements whose ClientName matches it case-insensitively are
        /// validated; the others count as InvalidClient.
        /// </summary>
        public string ExpectedClientName

        {
            get => _expectedClientName;
            set => _expectedClientName = value;
        }

        public XmlDocument XmlDocument
        {
            get => _xmlDocument;
        }

        public XmlNode LicenseNode
        {
            get => _licenseNode;
        }

        /// <summary>
        /// Turns every error notification into a warning: ValidationWarning fires instead of
        /// ValidationError, and any form opens modelessly.
        /// </summary>
        public bool SuppressErrors
        {
            get => _suppressErrors;
            set => _suppressErrors = value;
        }

        public Decryptor Decryptor
        {
            get => _decryptor;
        }

        /// <summary>
        /// Skips both the MAC address check and the CPU ID check; expiration is still checked.
        /// </summary>
        public bool SuppressMachineValidation
        {
            get => _suppressMachineValidation;
            set => _suppressMachineValidation = value;
        }

        public bool SuppressApplicationValidation
        {
            get => _suppressApplicationValidation;
            set => _suppressApplicationValidation = value;
        }

        public string LastErrorOrWarning
        {
            get => _lastErrorOrWarning;
            set => _lastErrorOrWarning = value;
        }

        public string LicenseInfoTarget
        {
            get => _licenseInfoTarget;
            set => _licenseInfoTarget = value;
        }

        /// <summary>
        /// Holds int.MinValue until an ExpirationDateTime element has been processed without being
        /// expired.
        /// </summary>
        public int DaysLeft
        {
            get => _daysLeft;
            set => _daysLeft = value;
        }

        public string LicenseFilePath
        {
            get => _licenseFilePath;
            set => _licenseFilePath = value;
        }

        /// <summary>
        /// Holds the IP of the adapter that matched a licensed MAC address, or a fallback IP. It
        /// stays null when no MAC check ran.
        /// </summary>
        public string AuthenticatedOrValidIp
        {
            get => _authenticatedOrValidIp;
        }

        /// <summary>
        /// Code page 1252, handed to the Decryptor to turn the decrypted bytes into XML text.
        /// </summary>
        private readonly System.Text.Encoding ENCODING = System.Text.Encoding.GetEncoding(1252);
        /// <summary>
        /// Default warning threshold in days, used when ExpirationDateTime has no warningDays
        /// attribute.
        /// </summary>
        private int _warningDays = 12;
        private bool _showErrorUi = false;
        private string _version = null;
        private string _expectedClientName = null;
        private string _authenticatedOrValidIp = null;

        /// <summary>
        /// Guards the _expired transitions in CheckData, so one change of state is reported by only
        /// one thread.
        /// </summary>
        private object _mutex = new object();

        private bool _expired = false;
        /// <summary>
        /// MaxValue means no expiration, so CheckData never treats a timestamp as late.
        /// </summary>
        private DateTime _expirationDateTime = DateTime.MaxValue;
        private bool _suppressErrors = false;
        private bool _suppressMachineValidation = false;
        private bool _suppressApplicationValidation = false;
        private string _lastErrorOrWarning = null;
        private string _licenseInfoTarget = Properties.Resources.DefaultLicenseInfoTarget;
        private int _daysLeft = int.MinValue;
        private string _licenseFilePath = "";

        /// <summary>
        /// Order matters: ValidateXml(XmlDocument) keeps the smallest value among the failed
        /// matching licenses, so earlier members take precedence, for example LicenseExpired over
        /// InvalidMacAddress.
        /// </summary>
        public enum Result
        {
            Ok,
            LicenseNotFound,
            LicenseExpired,
            InvalidLicenseSignature,
            InvalidMacAddress,
            InvalidCpuId,
            InvalidClient,
            InvalidApplication, 
            UnexpectedError
        }

        /// <summary>
        /// Initialized with empty delegates, so they can be raised without null checks.
        /// </summary>
        public event Deleg<object, string> ValidationError = delegate { };
        /// <summary>
        /// Raised by CheckData when a timestamp falls back within the expiration after expiry was
        /// reported.
        /// </summary>
        public event Deleg<object> ValidationErrorAborted = delegate { };
        public event Deleg<object, string> ValidationWarning = delegate { };

        public Result ValidateFile(string filename, string applicationName)
        {
            // Recorded before the file is opened, so LicenseFilePath reflects the attempt even
            // when it fails.
            _licenseFilePath = filename;
            FileStream fs = null;


            try
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                }
                catch (IOException x)
                {
                    // Only an IOException maps to LicenseNotFound. Other open failures, such as
                    // UnauthorizedAccessException, fall to the outer catch as UnexpectedError.
                    NotifyValidationError(
                      string.Format("{0} ({1})", Properties.Resources.LicenseFileNotFound, x.Message),
                          Environment.NewLine + Environment.NewLine + Properties.Resources.SendDataBelowToSupport, null,
                        string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);

                    return Result.LicenseNotFound;
                }

                var data = new byte[fs.Length];
                fs.Read(data, 0, (int)fs.Length);

                _decryptor = new Decryptor();
                string xml;
                // The Decryptor is stored before decrypting, so the Decryptor property exposes the
                // instance used for the last file. A false result leads to
                // InvalidLicenseSignature.
                bool okay = _decryptor.DecryptAndValidate(data, ENCODING, out xml);

                if (!okay)
                {
                    NotifyValidationError(Properties.Resources.InvalidFileSignature, null, null,
                          string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);

                    return Result.InvalidLicenseSignature;
                }

                // Malformed XML throws from ValidateXml(string) and is reported by the catch below
                // as UnexpectedError.
                return ValidateXml(xml, applicationName);
            }
            catch (Exception x)
            {
                var result = Result.UnexpectedError;

                NotifyValidationError(Properties.Resources.UnexpectedError, null,
                    Print.PrintException(x), string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);

                return result;
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        public Result ValidateXml(string xml, string applicationName)
        {
            // Comments and insignificant whitespace are dropped, so the ChildNodes loops over
            // ValidatedApplications and CPUIDs see only the listed entries. Parse errors are not
            // caught in this method and reach the caller.
            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            var stringReader = new StringReader(xml);
            var reader = XmlReader.Create(stringReader, settings);

            var document = new XmlDocument();
            document.Load(reader);

            return ValidateXml(document, applicationName);
        }

        public Result ValidateXml(XmlDocument document, string applicationName)
        {
            try
            {
                // Only a root element named Licenses is accepted. An empty document, as passed by
                // InitBlankLicense, takes this branch.
                XmlNode rootNode = document.SelectSingleNode("Licenses");
                if (rootNode == null)
                {
                    NotifyValidationError(Properties.Resources.RootNodeNotFound, null, null,
                          Properties.Resources.RootNodeNotFound, true);
                    return Result.UnexpectedError;
                }

                // InvalidApplication stands for "no License lists this application" and is
                // replaced by the first matching license's outcome.
                var result = Result.InvalidApplication;
                Exception ex = null;
                foreach (XmlNode licenseNode in rootNode.SelectNodes("License"))
                {
                    // A License without ValidatedApplications gives null here, and the resulting
                    // NullReferenceException lands in the outer catch as UnexpectedError.
                    XmlNode applicationsNode = licenseNode["ValidatedApplications"];
                    foreach (XmlNode currentApplicationNode in applicationsNode.ChildNodes)
                    {
                        // Application names must match each child's text exactly, including case.
                        if (currentApplicationNode.InnerText != applicationName) continue;

                        Result current = Result.UnexpectedError;
                        string clientName = Xml.GetElementText(licenseNode, "ClientName");
                        // The client comparison ignores case, and a null expected name accepts any
                        // client.
                        if (_expectedClientName != null && string.Compare(_expectedClientName, clientName, true) != 0)
                        {
                            current = Result.InvalidClient;
                        }
                        else
                        {
                            try
                            {
                                // The first license that passes wins: the document and node are
                                // stored, and later licenses are not examined.
                                current = ValidateXml(licenseNode, applicationName);
                                if (current == Result.Ok)
                                {
                                    _xmlDocument = document;
                                    _licenseNode = licenseNode;
                                    return current;
                                }
                            }
                            catch (Exception curEx)
                            {
                                // Only the first exception is kept, and checking continues so that
                                // a later license can still succeed.
                                if (ex == null)
                                {
                                    ex = curEx;
                                }
                                continue;
                            }
                        }

                        // Keeps the lowest Result value seen. Example: license A fails with
                        // InvalidMacAddress (4) and license B with LicenseExpired (2); since 2 <
                        // 4, LicenseExpired is reported.
                        if (result == Result.InvalidApplication || current < result) result = current;
                    }
                }

                // Reached only when no license passed. A stored exception takes priority over any
                // collected result and is reported by the outer catch as UnexpectedError.
                if (ex != null) throw ex;
                {
                    // A result with no case below is returned without any notification.
                    switch (result)
                    {
                        case Result.InvalidApplication:
                            NotifyValidationError(Properties.Resources.ApplicationNotRecognized, Properties.Resources.SendDataBelowToSupport, null,
                          string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);
                            break;

                        case Result.InvalidClient:
                            NotifyValidationError(Properties.Resources.InvalidClient, Properties.Resources.SendDataBelowToSupport, null,
                              string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);
                            break;
                        case Result.InvalidMacAddress:
                        case Result.InvalidCpuId:
                            NotifyValidationError(Properties.Resources.MachineNotRecognized, Properties.Resources.SendDataBelowToSupport, null,
                              string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);
                            break;
                        case Result.LicenseExpired:
                            // Marks the validator as expired, so a later CheckData call with an
                            // in-range timestamp raises ValidationErrorAborted.
                            _expired = true;
                            NotifyValidationError(string.Format(Properties.Resources.LicenseExpired, _licenseInfoTarget), null, null,
                              string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);
                            break;
                    }

                    return result;
                }

            }
            catch (Exception x)
            {
                NotifyValidationError(Properties.Resources.UnexpectedError, null,
                    Print.PrintException(x), string.Format(Properties.Resources.ErrorValidatingLicenseFor, applicationName), true);

                return Result.UnexpectedError;
            }

        }

        /// <summary>
        /// Builds the machine details text: the MAC, description and IP list of each IP-enabled
        /// adapter, every processor ID, and then the machine name. WMI failures surface as
        /// ManagementException.
        /// </summary>
        public string GetMachineInfoSummary()
        {
            var sb = new StringBuilder();

            var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
            var moc = searcher.Get();
            sb.Append("MAC Addresses:" + Environment.NewLine);
            foreach (ManagementObject mo in moc)
            {
                if (mo["MacAddress"] != null)
                {
                    var ips = (string[])mo["IPAddress"];

                    sb.Append("    " + (string)mo["MacAddress"] + " - " + (string)mo["Description"] + " (" + Print.PrintEnumerable(ips, "; ") + ")" + Environment.NewLine);
                }
            }

            sb.Append(Environment.NewLine);

            searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
            moc = searcher.Get();
            sb.Append("Processor IDs:");
            foreach (ManagementObject mo in moc)
            {
                if (mo["ProcessorId"] != null)
                {
                    sb.Append(" " + (string)mo["ProcessorId"]);
                }
            }
            sb.Append(Environment.NewLine + Environment.NewLine);
            sb.Append("Machine Name: " + Environment.MachineName);

            return sb.ToString();
        }

        /// <summary>
        /// Reuses the notification path as a warning. It raises ValidationWarning, shows the form
        /// modelessly only if ShowErrorUi is set, and overwrites LastErrorOrWarning.
        /// </summary>
        public void ShowMachineInfoSumary()
        {
            NotifyValidationError(Properties.Resources.LicenseInfoAndMachineDetails + " " + GetLicenseExpireIn(), "", "", Properties.Resources.LicenseInfo, false);
        }

        private string GetLicenseExpireIn()
        {
            // Days are rounded up: 2.1 days remaining gives 3.
            var diff = (_expirationDateTime).Subtract(DateTime.Now);

            int days = (int)Math.Ceiling(diff.TotalDays);
            // The displayed date is one day before the stored expiration instant.
            var licenseDate = _expirationDateTime.AddDays(-1);
            string licenseDateStr = licenseDate.ToLongDateString();
            var curCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Appends the date again in CultureInfo.CurrentCulture's long format whenever that
            // object is not the same reference as the thread's culture.
            if (curCulture != System.Globalization.CultureInfo.CurrentCulture)
            {
                licenseDateStr = string.Format("{0} ({1})", licenseDateStr, licenseDate.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
            }
            string data = string.Format(Properties.Resources.LicenseWillExpireIn, days, licenseDateStr, _licenseInfoTarget);
            return data;

        }

        public void ExpiredDataReceived(DateTime dateTime, bool autoExit, bool blockCallerOnError)
        {
            // Set first, on the calling thread, so CheckData's locked test sees it before any
            // marshaled UI work runs.
            _expired = true;

            // Owner must be set. Off the UI thread, the call re-enters itself through BeginInvoke
            // without waiting for it to finish.
            if (_owner.InvokeRequired)
            {
                _owner.BeginInvoke(new Deleg<DateTime, bool, bool>(ExpiredDataReceived), new object[] { dateTime, autoExit, blockCallerOnError });
            }
            else

            {
                NotifyValidationError(string.Format(Properties.Resources.InvalidDataItemDateExtended, dateTime, DateTime.Now), null, null,
                                Properties.Resources.InvalidDataItemDate, blockCallerOnError);

                if (autoExit)
                {
                    // Application.Exit closes the forms, and Environment.Exit then ends the
                    // process with code 0 even if other threads or loops remain.
                    Application.Exit();
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Keeps a two-state flag. A timestamp later than the expiration reports expiry once, and a
        /// later timestamp at or before it clears the flag and raises ValidationErrorAborted once.
        /// Example: repeated late timestamps after the first report are ignored until an in-range
        /// one arrives.
        /// </summary>
        public void CheckData(DateTime dateTime, bool autoExit, bool blockCallerOnError)
        {
            if (dateTime <= _expirationDateTime)
            {
                // The unlocked test keeps the in-range path free of locking. It is repeated inside
                // the lock so that only one thread raises the event.
                if (_expired)
                {
                    lock (_mutex)
                    {
                        if (_expired)
                        {
                            _expired = false;
                            ValidationErrorAborted(this);
                        }
                    }
                }
            }
            else
            {
                lock (_mutex)
                {
                    // ExpiredDataReceived sets _expired while the lock is held, so concurrent late
                    // timestamps are reported only once.
                    if (!_expired)
                    {
                        ExpiredDataReceived(dateTime, autoExit, blockCallerOnError);
                    }
                }
            }
        }

        public void InitBlankLicense(string applicationName)
        {
            // Validating an empty document fails at the missing Licenses root and notifies
            // RootNodeNotFound. The empty document itself is then stored as LicenseNode.
            XmlDocument doc = new XmlDocument();
            ValidateXml(doc, applicationName);
            _licenseNode = doc;
        }

        /// <summary>
        /// Checks one matching License in the order MAC, CPU, expiration, and returns the first
        /// failure or Ok. Changes to _authenticatedOrValidIp, _expirationDateTime and _daysLeft
        /// persist even when another license is finally chosen, and a subclass override replaces
        /// all of these checks.
        /// </summary>
        protected virtual Result ValidateXml(XmlNode licenseNode, string applicationName)
        {
            if (!_suppressMachineValidation)
            {
                XmlNode macNode = licenseNode.SelectSingleNode("MACAddresses");
                // An absent MACAddresses element skips the MAC check; one that is present but
                // matches nothing fails it.
                if (macNode != null)
                {
                    bool valid = false;
                    // All adapters are queried, not only IP-enabled ones, so entries marked
                    // inactive can match disabled adapters.
                    var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
                    var moc = searcher.Get();
                    var all = new List<NetworkInterfaceData>();
                    var active = new List<NetworkInterfaceData>();
                    foreach (ManagementObject mo in moc)
                    {
                        if (mo["MacAddress"] != null)
                        {
                            var data = new NetworkInterfaceData();
                            data.MacAddress = (string)mo["MacAddress"];

                            var a = mo["IPAddress"];
                            var ips = a as string[];
                            if (ips != null)
                            {
                                // Only the first address of an adapter with several addresses is
                                // kept.
                                data.IpAddress = ips[0];
                            }
                            else if (a != null)
                            {
                                data.IpAddress = a.ToString();
                            }

                            all.Add(data);

                            // IPEnabled decides whether the adapter also joins the active list
                            // used for ordinary entries.
                            if ((bool)mo["IPEnabled"])
                            {
                                active.Add(data);
                            }
                        }
                    }

                    foreach (XmlNode node in macNode.ChildNodes)
                    {
                        // Child nodes with any other name are skipped.
                        if (node.Name != "MACAddress") continue;

                        // Turns dash separators into colons to match WMI's colon-separated form.
                        // The comparison in FindByMac is still case-sensitive.
                        string mac = NormalizeMacFromXml(node.InnerText);

                        NetworkInterfaceData network;
                        var attributeInactive = node.Attributes != null ? node.Attributes["inactive"] : null;
                        // An inactive="true" attribute lets the entry match any adapter; without
                        // it, only IP-enabled adapters count.
                        if (attributeInactive != null && attributeInactive.InnerText == "true")
                        {
                            network = FindByMac(all, mac);
                            if (network != null)
                            {
                                valid = true;
                            }
                        }
                        else
                        {
                            network = FindByMac(active, mac);
                            if (network != null)
                            {
                                valid = true;
                            }
                        }

                        if (network != null)
                        {
                            // The matched adapter's IP may be null when it has no address, which
                            // leads to the fallbacks below.
                            _authenticatedOrValidIp = network.IpAddress;
                        }

                        if (valid)
                        {
                            break;
                        }
                    }

                    if (!valid)
                    {
                        return Result.InvalidMacAddress;
                    }

                    // The loop does not stop at the first hit, so the last active adapter with an
                    // address wins.
                    if (string.IsNullOrEmpty(_authenticatedOrValidIp))
                    {
                        // Lets obtain some ip from the active ips
                        foreach (var network in active)
                        {
                            if (!string.IsNullOrEmpty(network.IpAddress))
                            {
                                _authenticatedOrValidIp = network.IpAddress;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(_authenticatedOrValidIp))
                    {
                        // Just obtain any ip address
                        foreach (var network in all)
                        {
                            if (!string.IsNullOrEmpty(network.IpAddress))
                            {
                                _authenticatedOrValidIp = network.IpAddress;
                            }
                        }
                    }
                }
                // CPU IDs are matched exactly against any child's text, whatever the child's name.
                // An absent CPUIDs element skips the check.
                XmlNode cpuIdsNode = licenseNode.SelectSingleNode("CPUIDs");
                if (cpuIdsNode != null)
                {
                    bool valid = false;
                    // Used as a set of the machine's processor IDs, so repeated IDs collapse into
                    // one entry.
                    var cpuIds = new Dictionary<string, bool>();
                    var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                    var moc = searcher.Get();
                    foreach (ManagementObject mo in moc)
                    {
                        if (mo["ProcessorId"] != null)
                        {
                            cpuIds[(string)mo["ProcessorId"]] = true;
                        }
                    }
                    foreach (XmlNode node in cpuIdsNode.ChildNodes)
                    {
                        if (cpuIds.ContainsKey(node.InnerText))
                        {
                            valid = true;
                            break;
                        }
                    }
                    if (!valid)
                    {
                        return Result.InvalidCpuId;
                    }
                }
            }

            XmlNode expirationNode = licenseNode.SelectSingleNode("ExpirationDateTime");
            if (expirationNode != null)
            {
                // Parsed with the invariant culture, so the text reads the same on any locale. The
                // value is stored before the expiry test, so ExpirationDateTime holds an expired
                // date too.
                _expirationDateTime = DateTime.Parse(expirationNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                if (_expirationDateTime < DateTime.Now)
                {
                    return Result.LicenseExpired;
                }

                // int.MinValue marks a missing warningDays attribute, which falls back to
                // DaysBeforeExpirationWarning.
                int warningDays = Xml.GetAttributeInt(expirationNode, "warningDays", int.MinValue);
                string warningDaysType;
                if (warningDays != int.MinValue)
                {
                    warningDaysType = "Warning days in license.lic: " + warningDays;
                }
                else
                {
                    warningDays = _warningDays;
                    warningDaysType = "Warning days is hardcoded: " + warningDays;

                }

                var diff = (_expirationDateTime).Subtract(DateTime.Now);
                // Example: 10.2 days left rounds up to 11; with the default of 12 warning days, 11
                // <= 12, so a warning is issued.
                int daysLeft = (int)Math.Ceiling(diff.TotalDays);
                _daysLeft = daysLeft;

                if (daysLeft <= warningDays)
                {
                    // Sent as a warning, so validation still returns Ok.
                    NotifyValidationError(GetLicenseExpireIn() + " (" + warningDaysType + ")", null, null,
                         string.Format(Properties.Resources.LicenseIsAboutToExpire, applicationName), false);
                }
            }

            return Result.Ok;
        }

        private string NormalizeMacFromXml(string macAddress)
        {
            string fixedMac = macAddress.Replace('-', ':');
            return fixedMac;
        }

        /// <summary>
        /// Raises the event, optionally shows FrmValidationResult, and then stores the combined
        /// text in LastErrorOrWarning. When the form is shown modally for an error, this call
        /// blocks until the form closes.
        /// </summary>
        private void NotifyValidationError(string text, string auxiliarText, string detailText, string title, bool error)
        {
            // Exceptions from event handlers are swallowed, so a failing subscriber cannot stop
            // the form or the LastErrorOrWarning update.
            try
            {
                if (_suppressErrors)
                {
                    error = false;
                }
                if (error)
                {
                    ValidationError(this, title + ": " + text);
                }
                else
                {
                    ValidationWarning(this, title + ": " + text);
                }
                // DoEvents lets pending UI messages run after the handlers and before any form is
                // built.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception)
            {
            }

            if (_showErrorUi)
            {
                if (!string.IsNullOrEmpty(_version))
                {
                    title = title + " (" + _version + ")";
                }

                FrmValidationResult msgBoxForm = new FrmValidationResult();
                // Only errors get a close button.
                msgBoxForm.CloseButton = error;
                msgBoxForm.MessageTitle = title;
                msgBoxForm.MessageDetails = text + " " + auxiliarText;
                msgBoxForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

                StringBuilder sb = new StringBuilder();
                sb.Append(title);
                sb.Append(". ");
                sb.Append(text);
                if (!string.IsNullOrEmpty(detailText))
                {
                    sb.Append(Environment.NewLine + Environment.NewLine);
                    sb.Append(detailText);
                }
                sb.Append(Environment.NewLine + Environment.NewLine);
                // Machine data is best effort. A WMI ManagementException shows a separate message
                // box with the exception, and any other failure leaves the machine data out.
                try
                {
                    sb.Append(GetMachineInfoSummary());
                }
                catch (ManagementException e)
                {

                    MessageBox.Show("Error obtaining machine data. This probably indicates that Windows System Resource Manager is not installed on this Windows. Please, follow instructions in this link to correct this: http://technet.microsoft.com/en-us/library/bb123850(v=exchg.65).aspx" + Environment.NewLine + Environment.NewLine + "Press Ctrl+C on this dialog to extract the link" + Environment.NewLine + Environment.NewLine + Print.PrintException(e), "LorraLin.License", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                catch (Exception)
                {
                }


                msgBoxForm.MachineDetails = sb.ToString();

                if (error)
                {
                    msgBoxForm.ShowDialog(_owner);
                }
                else
                {
                    msgBoxForm.Show(_owner);
                }
            }

            var all = new StringBuilder();
            if (!string.IsNullOrEmpty(text))
            {
                all.Append(text);
                all.Append(Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(auxiliarText))
            {
                all.Append(auxiliarText);
                all.Append(Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(detailText))
            {
                all.Append(detailText);
            }
            // Built after any modal form has closed. Null and empty parts are skipped, and the
            // remaining parts are separated by newlines.
            _lastErrorOrWarning = all.ToString();
        }

        private NetworkInterfaceData FindByMac(IEnumerable<NetworkInterfaceData> l, string mac)
        {
            foreach (var item in l)
            {
                // Exact, case-sensitive equality; returns the first match, or null when there is
                // none.
                if (item.MacAddress == mac)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Holds one adapter's MAC address and first IP during a MAC check.
        /// </summary>
        private class NetworkInterfaceData
        {
            public string MacAddress;
            public string IpAddress;
        }
    }
}
