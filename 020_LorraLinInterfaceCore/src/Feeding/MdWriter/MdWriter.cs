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
using LorraLin.Fix.Text;
using EFMsgs;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core.Feeding.MdWriter
{
    class MdWriter
    {
        private StreamWriter _writer;
        private MdWriterConfig _activeConfig;
        private IEnumerable<ISubscription> _subscriptions;
        // Its own encoder: the connection's one encodes on the sending threads.
        private readonly FixEncoder _encoder = new FixEncoder();
        
        /// <summary>
        /// If the configured file's directory is missing, the user is asked. OK creates it; Cancel
        /// marks the config inactive and nothing is written. Otherwise the config's symbols are
        /// subscribed and each market data message of them received is appended to the file, one
        /// a line, as the robot connection carries it, after their symbol info (what the .dat
        /// loader reads back).
        /// </summary>
        public void ApplyConfig(MdWriterConfig config, Form mainForm)
        {
            string path = config.Path;

            DirectoryInfo info = new DirectoryInfo(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            if (!info.Exists)
            {
                DialogResult result = MessageBox.Show(mainForm, string.Format(Properties.Resources.PathX0DoesNotExistCreate, info.FullName), mainForm.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    DirectorySecurity security = new DirectorySecurity();
                    info.Create(security);
                }
                else
                {
                    config.Active = false;
                    return;
                }
            }

            // append: true keeps existing content and adds new text at the end.
            _writer = new StreamWriter(path, true);
            _writer.AutoFlush = true;
            foreach (string symbol in config.Symbols)
            {
                StockInfo stockInfo = DataManager.GetInfo(symbol);
                if (stockInfo != null)
                    _writer.WriteLine(new EFSymbolInfoMsg(stockInfo).ToString());
            }
            _activeConfig = config;
            FixReceiver receiver = ClientManager.RobotClient.FixReceiver;
            receiver.MarketDataSnapshot += OnMdSnapshot;
            receiver.MarketDataIncrementalRefresh += OnMdIncRefresh;
            _subscriptions = FeedDataMngr.SubscriptionManager.Subscribe(config.Symbols, "Md writer", SubscriptionSource.Feed,
                MDEntryType.Bid, MDEntryType.Offer, MDEntryType.Trade);
            // A symbol another window already shows is subscribed with no request to the server: its book comes
            // only with a snapshot asked for.
            foreach (ISubscription sub in _subscriptions.Where(s => s != null))
            {
                FeedDataMngr.SubscriptionManager.CheckRequestSnapshot(sub.Security, MDEntryType.Bid, 0, "Md writer", SubscriptionSource.Feed);
                FeedDataMngr.SubscriptionManager.CheckRequestSnapshot(sub.Security, MDEntryType.Offer, 0, "Md writer", SubscriptionSource.Feed);
            }
        }

        /// <summary>Stops writing: the subscriptions end and the file is closed.</summary>
        public void Close()
        {
            FixReceiver receiver = ClientManager.RobotClient.FixReceiver;
            receiver.MarketDataSnapshot -= OnMdSnapshot;
            receiver.MarketDataIncrementalRefresh -= OnMdIncRefresh;
            // Symbols the feed does not know have no subscription (null).
            if (_subscriptions != null)
            {
                foreach (ISubscription sub in _subscriptions)
                {
                    if (sub != null)
                        sub.Unsubscribe();
                }
            }
            lock (this)
            {
                if (_writer != null)
                    _writer.Close();
                _writer = null;
            }
        }

        private void OnMdSnapshot(object sender, MessageEventArgs<IMarketDataSnapshot> e)
        {
            if (_activeConfig.Symbols.Contains(e.Message.Symbol))
                Write(e.Message);
        }

        private void OnMdIncRefresh(object sender, MessageEventArgs<IMarketDataIncrementalRefresh> e)
        {
            if (e.Message.MarketDataEntries.Any(entry => _activeConfig.Symbols.Contains(entry.Symbol)))
                Write(e.Message);
        }

        private void Write(IMessage msg)
        {
            string line = _encoder.ToString(msg);
            lock (this)
            {
                if (_writer != null)
                    _writer.WriteLine(line);
            }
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

        /// <summary>
        /// The writers of the configs applied before stop; each active config then writes its
        /// symbols, each to the file its path names with the date tag ("{date:yyyyMMdd}", today in
        /// that format, yyyyMMdd when none is given) and the symbol tag ("{symbol}") replaced.
        /// Symbols whose paths come out the same (all of them when the path has no symbol tag)
        /// share one file.
        /// </summary>
        public void ApplyConfigs(IList<MdWriterConfig> configs)
        {
            foreach (MdWriter writer in _writers)
                writer.Close();
            _writers.Clear();
            foreach (MdWriterConfig config in configs)
            {
                if (config.Active)
                {
                    string path = config.Path;
                    string parameters;
                    int index;
                    index = GetTagIndexAndParameters(ref path, DATE_TAG, out parameters);
                    if (index != -1)
                        path = ReplaceTag(path, index, DateTime.Now.ToString(parameters ?? "yyyyMMdd"));
                    var symbolConfigs = new Dictionary<string, MdWriterConfig>();
                    foreach (string symbolName in config.Symbols)
                    {
                        string symbolPath = path;
                        index = GetTagIndex(ref symbolPath, SYMBOL_TAG);
                        if (index != -1)
                            symbolPath = ReplaceTag(symbolPath, index, symbolName);
                        MdWriterConfig symbolConfig = symbolConfigs.GetOrCreate(symbolPath);
                        symbolConfig.Active = true;
                        symbolConfig.Path = symbolPath;
                        symbolConfig.Symbols.Add(symbolName);
                    }
                    foreach (MdWriterConfig symbolConfig in symbolConfigs.Values)
                    {
                        MdWriter writer = new MdWriter();
                        writer.ApplyConfig(symbolConfig, FrmMain.Instance);
                        if (symbolConfig.Active)
                            _writers.Add(writer);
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
        /// later. They then run from after the ':' up to the '}', excluding it: "date:yyyyMMdd}"
        /// gives "yyyyMMdd". Otherwise they stay null.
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
            parameters = str.Substring(index + tagLen + 1, parametersEnd - index - tagLen - 1);
            return index;
        }

        /// <summary>
        /// Replaces the tag found at index by value: from its '{' to its '}' when it is written in
        /// braces ("{date:yyyyMMdd}", "{symbol}"), else its word ("C:\MD\Date\x" gives "C:\MD\value\x").
        /// </summary>
        private string ReplaceTag(string path, int index, string value)
        {
            int start = index;
            int end = index;
            if (index > 0 && path[index - 1] == '{' && path.IndexOf('}', index) != -1)
            {
                start = index - 1;
                end = path.IndexOf('}', index) + 1;
            }
            else
            {
                while (end < path.Length && Char.IsLetter(path[end]))
                    end++;
            }
            return path.Substring(0, start) + value + path.Substring(end);
        }
    }

    class MdWriterConfig
    {
        public bool Active;
        public string Path;
        public List<string> Symbols = new List<string>();
    }
}
