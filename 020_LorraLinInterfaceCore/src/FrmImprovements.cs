using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The "what's new" pages of the product (one per path: "all", the edition, the protocol
    /// version, ...). CheckShow reads each page; a page whose content the user has not seen yet
    /// (or any page, with ShowIfVisited) is listed as a link to open in the browser, and marked
    /// visited in the user config when the window closes. Pages that can't be read are skipped.
    /// </summary>
    internal class FrmImprovements : Form
    {
        private const string BaseUrl = "https://support.example/improvements/";

        private static FrmImprovements s_instance;

        private readonly IRegistry _context;
        private readonly FlowLayoutPanel flpLinks;
        private readonly Dictionary<string, string> _shownHashes = new Dictionary<string, string>();
        private bool _showIfVisited;

        public static FrmImprovements Instance(IRegistry context)
        {
            if (s_instance == null || s_instance.IsDisposed)
            {
                s_instance = new FrmImprovements(context);
            }
            return s_instance;
        }

        private FrmImprovements(IRegistry context)
        {
            _context = context;
            Text = "Novidades";
            Size = new Size(420, 240);
            StartPosition = FormStartPosition.CenterScreen;
            flpLinks = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, Padding = new Padding(8) };
            Controls.Add(flpLinks);
            FormClosed += OnClosed;
        }

        /// <summary>
        /// Lists pages already seen too (the menu item); otherwise only new ones (at start).
        /// </summary>
        public bool ShowIfVisited
        {
            get { return _showIfVisited; }
            set { _showIfVisited = value; }
        }

        /// <summary>
        /// Reads the pages on a pool thread and shows the window, on the UI thread, when any is to
        /// be listed.
        /// </summary>
        public void CheckShow(List<string> paths)
        {
            bool showIfVisited = _showIfVisited;
            UserConfigSet user = Config.User;
            ThreadPool.QueueUserWorkItem(state =>
            {
                List<KeyValuePair<string, string>> toShow = new List<KeyValuePair<string, string>>();
                foreach (string path in paths)
                {
                    string url = BaseUrl + path;
                    string hash;
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            hash = Hash(client.DownloadString(url));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Trace("Improvements page '{0}' not read: {1}", url, ex.Message);
                        if (showIfVisited)
                            toShow.Add(new KeyValuePair<string, string>(url, null));
                        continue;
                    }

                    bool visited = user != null && user.IsAlreadyVisitedImprovementHash(hash);
                    if (showIfVisited || !visited)
                        toShow.Add(new KeyValuePair<string, string>(url, hash));
                }

                if (toShow.Count > 0)
                {
                    FrmMain.Instance.BeginInvoke(new Action(() => ShowPages(toShow)));
                }
            });
        }

        private void ShowPages(List<KeyValuePair<string, string>> pages)
        {
            if (IsDisposed)
            {
                return;
            }
            foreach (KeyValuePair<string, string> page in pages)
            {
                if (_shownHashes.ContainsKey(page.Key))
                {
                    continue;
                }
                _shownHashes[page.Key] = page.Value;
                LinkLabel lnk = new LinkLabel { Text = page.Key, AutoSize = true };
                lnk.LinkClicked += (s, e) => Process.Start(((LinkLabel)s).Text);
                flpLinks.Controls.Add(lnk);
            }
            Show();
            Activate();
        }

        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            if (Config.User == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> page in _shownHashes)
            {
                if (page.Value != null)
                {
                    Config.User.SetImprovementLastVisit(page.Key, DateTime.Now, page.Value);
                }
            }
        }

        private static string Hash(string content)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(content)));
            }
        }
    }
}
