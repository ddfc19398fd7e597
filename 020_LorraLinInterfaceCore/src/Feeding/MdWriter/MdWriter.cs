using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LorraLin.Interface.Core;
using System.Windows.Forms;
using System.Security.AccessControl;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core.Feeding.MdWriter
{
    class MdWriter
    {
        private StreamWriter _writer;
        private MdWriterConfig _activeConfig;
        
        /// <summary>
        /// If the configured directory is missing, the user is asked. OK creates it; Cancel marks
        /// the config inactive.
        /// </summary>
        public void ApplyConfig(MdWriterConfig config, Form mainForm)
        {
            string path = config.Path;

            DirectoryInfo info = new DirectoryInfo(path);
            if (!info.Exists)
            {
                DialogResult result = MessageBox.Show(mainForm, string.Format(Properties.Resources.PathX0DoesNotExistCreate, path), mainForm.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    DirectorySecurity security = new DirectorySecurity(path, AccessControlSections.All);
                    info.Create(security);
                }
                else
                {
                    config.Active = false;
                }
            }

            // append: true keeps existing content and adds new text at the end.
            _writer = new StreamWriter(path, true);
        }

    }

    class MdWriterManager
    {
        /// <summary>
        /// Tags are matched case-insensitively by GetTagIndex.
        /// </summary>
        public const string SYMBOL_TAG = "symbol";
        public const string DATE_TAG = "date";

        private List<MdWriter> _writers = new List<MdWriter>();

        public void ApplyConfigs(IList<MdWriterConfig> configs)
        {
            foreach (MdWriterConfig config in configs)
            {
                if (config.Active)
                {
                    string path = config.Path;
                    string parameters = "";
                    int index;
                    // An empty format string gives DateTime's general ("G") format.
                    index = GetTagIndex(ref path, DATE_TAG);
                    if (index != -1)
                        path = ReplaceTag(path, index, DateTime.Now.ToString(parameters));
                    foreach (string symbolName in config.Symbols)
                    {
                        index = GetTagIndex(ref path, SYMBOL_TAG);
                        if (index == -1)
                            continue;
                        path = path.Replace(SYMBOL_TAG, symbolName);
                    }
                
                }
            }
        }

        /// <summary>
        /// Returns the position of the first case-insensitive occurrence of tag, or -1. It also
        /// returns -1 when tag is longer than str. Example: "C:\MD\Date\x" with "date" gives 5.
        /// </summary>
        private int GetTagIndex(ref string str, string tag)
        {
            int strLen = str.Length;
            int tagLen = tag.Length;
            for (int i = 0; i <= strLen - tagLen; i++)
            {
                if (Char.ToLower(str[i]) != Char.ToLower(tag[0]))
                    continue;
                bool matches = true;
                for (int j = 1; j < tagLen; j++)
                {
                    if (Char.ToLower(str[i + j]) != Char.ToLower(tag[j]))
                    {
                        matches = false;
                        break;
                    }
                }
                if (matches)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Parameters are set only when the tag is directly followed by ':' and a '}' appears
        /// later. They then run from the tag's start up to the '}', excluding it: "date:yyyyMMdd}"
        /// gives "date:yyyyMMdd". Otherwise they stay null.
        /// </summary>
        private int GetTagIndexAndParameters(ref string str, string tag, out string parameters)
        {
            parameters = null;
            int index = GetTagIndex(ref str, tag);
            if (index == -1)
                return -1;
            int tagLen = tag.Length;
            if (str.Length <= index + tagLen || str[index + tagLen] != ':')
                return index;
            int parametersEnd = str.IndexOf('}', index + tagLen);
            if (parametersEnd == -1)
                return index;
            parameters = str.Substring(index, parametersEnd - index);
            return index;
        }

        private string ReplaceTag(string path, int index, string value)
        {
            return path;
        }
    }

    class MdWriterConfig
    {
        public bool Active;
        public string Path;
        public List<string> Symbols = new List<string>();
    }
}
