/*
 * Exposes the program's version numbers and builds a display string from them. Major and minor
 * come from static fields, and the repository number is ZenraVan.Revision offset by a constant.
 * AutoUpdateVersion combines fixed parts with GitRepositoryVersion. Text joins the version digits,
 * a local changes marker, the protocol version, a binary mode marker, the process bitness and
 * EndTags, reading live state from ClientManager each time. SprintRelease and IncludeSprintRelease
 * are plain settable values that Text does not read.
 */
using System;
using System.Reflection;
using System.Text;

namespace LorraLin.Interface.Core
{
    public static class Version
    {
        /// <summary>
        /// The switch in Text needs an exact match with these flag sets, so an IL only assembly
        /// carrying neither extra flag falls to default and gets no bitness tag.
        /// </summary>
        const PortableExecutableKinds X86 = PortableExecutableKinds.ILOnly | PortableExecutableKinds.Required32Bit;
        const PortableExecutableKinds X64 = PortableExecutableKinds.ILOnly | PortableExecutableKinds.PE32Plus;

        public static int MajorVersion
        {
            get
            {
                return _majorVersion;
            }
        }
        public static int MinorVersion
        {
            get
            {
                return _minorVersion;
            }
        }
        public static int RepositoryVersion
        {
            get
            {
                // The revision minus 26000, so a revision of 26201 reports 201.
                return ZenraVan.Revision.RepositoryRevision - int.Parse("26000");
            }
        }
        public static int GitRepositoryVersion
        {
            get
            {
                // int.Parse drops the leading zero, so this returns 201 while Text shows the
                // string 0201.
                int repositoryVersion = int.Parse("0201");
                return repositoryVersion;
            }
        }
        public static LorraLin.AutoUpdate.Version AutoUpdateVersion
        {
            get
            {
                int b = int.Parse("3");
                int c = int.Parse("0");
                return new LorraLin.AutoUpdate.Version(
                    b,
                    c,
                    GitRepositoryVersion);
            }
        }
        public static string EndTags { get { return _endTags; } set { _endTags = value; } }
        public static string Text
        {
            get
            {
                StringBuilder a = new StringBuilder(12);
                // These digits are fixed strings, apart from the parsed fields above. A release
                // x64 build with no robot client and no tags gives "3.0.0201 pN x64", where N is
                // EFMsgs.Version.Number.
                a.AppendFormat("{0}.{1}.{2}", "3", "0", "0201");
                if (ZenraVan.Revision.LocalModificationsFound)
                {
                    a.Append("L");

                }
                a.Append(" p");
                // -1 stands for no robot client, and then only the local protocol number is shown.
                // A connected client reporting 5 against a local number of 6 gives "p5/6".
                int protocolVersion = -1;
                RobotClient robotClient = ClientManager.RobotClient;
                if (robotClient != null)
                {
                    protocolVersion = ClientManager.RobotClient.ProtocolVersion;
                }
                if (protocolVersion != -1 && protocolVersion != EFMsgs.Version.Number)
                {
                    a.Append(protocolVersion.ToString() + "/");
                }

                a.Append(EFMsgs.Version.Number);
                // The 'b' sits right after the protocol number, and only while the robot client's
                // EfFixClient is in binary mode.
                if ((robotClient != null) && robotClient.EfFixClient.BinaryMode)
                {

                    a.Append('b');
                }

                // The running assembly is loaded from its own file path to read its PE kind, and
                // this happens on every read of Text.
                String executablePath = Assembly.GetExecutingAssembly().Location;
                Assembly theCurrentAssembly = Assembly.LoadFrom(executablePath);
                PortableExecutableKinds peKind;
                ImageFileMachine machine;
                theCurrentAssembly.ManifestModule.GetPEKind(out peKind, out machine);
                switch (peKind)
                {
                    case X86:
                        a.Append(' ');
                        a.Append("x86");
                        break;
                    case X64:
                        a.Append(' ');
                        a.Append("x64");
                        break;
                    default:
                        // currently ignoring other variants, like ARM
                        break;
                }

                // EndTags always goes last, after a space; null adds nothing.
                if (_endTags != null)
                {
                    a.Append(" " + _endTags);
                }

                return a.ToString();
            }
        }
        public static string SprintRelease { get { return _sprintRelease; } set { _sprintRelease = value; } }
        public static bool IncludeSprintRelease { get { return _includeSprintRelease; } set { _includeSprintRelease = value; } }
        static bool _includeSprintRelease = false;
        /// <summary>
        /// Parsed once, when the type is initialized.
        /// </summary>
        static int _majorVersion = int.Parse("2");
        static int _minorVersion = int.Parse("12");
        static string _sprintRelease = null;
        static string _endTags = null;
    }
}
