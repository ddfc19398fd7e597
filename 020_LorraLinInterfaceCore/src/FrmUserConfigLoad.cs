/*
 * Saves the logged-on user's config document to a chosen file, or replaces it with a file's
 * contents and rebuilds the windows from it. A static field tracks the open dialog: the
 * constructor sets it, and closing clears it. Saving first writes the current window state into
 * the config's Windows element, then saves the whole document. Loading checks the file, swaps its
 * root into the user's document, reloads and persists the config with the trader id kept, then
 * closes every window and reopens them from the loaded state. Both actions stop with a warning
 * when no user is logged on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Config;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Saves the logged-on user's config (settings and windows) to a file of the user's choice,
    /// or loads one in its place and reopens its windows.
    /// </summary>
    internal class FrmUserConfigLoad : Form
    {
        /// <summary>
        /// This holds the most recently constructed dialog until that dialog closes.
        /// </summary>
        private static FrmUserConfigLoad s_existingInstance;

        private const string FileFilter = "Configuração (*.config;*.xml)|*.config;*.xml|Todos os arquivos (*.*)|*.*";

        /// <summary>
        /// The open window, if any.
        /// </summary>
        public static FrmUserConfigLoad ExistingInstance
        {
            get { return s_existingInstance; }
        }

        public FrmUserConfigLoad()
        {
            Text = "Carregar/salvar configuração";
            Size = new Size(380, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;

            Button btnSave = new Button { Text = "Salvar em arquivo...", Location = new Point(12, 20), Size = new Size(160, 30) };
            btnSave.Click += btnSave_Click;
            Button btnLoad = new Button { Text = "Carregar de arquivo...", Location = new Point(190, 20), Size = new Size(160, 30) };
            btnLoad.Click += btnLoad_Click;
            Controls.Add(btnSave);
            Controls.Add(btnLoad);

            s_existingInstance = this;
            // The identity check stops an older dialog's close from clearing a newer dialog's
            // registration.
            FormClosed += (s, e) => { if (s_existingInstance == this) s_existingInstance = null; };
        }

        private bool CheckLoggedOn()
        {
            // A null Config.User counts as not logged on, and both buttons stop here.
            if (Config.User != null)
            {
                return true;
            }
            MessageBox.Show(this, Properties.Resources.YouAreNotLoggedOnCantAccessConfigValues, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!CheckLoggedOn())
            {
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = FileFilter;
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            XmlConfig userConfig = (XmlConfig)Config.User.ConfigSource;
            // The current window state is written into the config document before saving, so the
            // file carries the layout too. GetOrCreateXmlElement supplies the Windows element when
            // it is missing.
            WindowManager.SaveState(userConfig.XmlDocument, userConfig.GetOrCreateXmlElement("//Configuration/Windows"));
            userConfig.XmlDocument.Save(dlg.FileName);
            Log.Info("User config saved to '{0}'", dlg.FileName);
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (!CheckLoggedOn())
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = FileFilter;
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            XmlDocument loaded = new XmlDocument();
            // A file that fails to load is logged and shown, and the current config is left
            // untouched.
            try
            {
                loaded.Load(dlg.FileName);
            }
            catch (Exception ex)
            {
                Log.Exception("Error reading config file '" + dlg.FileName + "'", ex);
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A root other than Configuration is rejected before anything in the current document
            // changes.
            if (loaded.DocumentElement == null || loaded.DocumentElement.Name != "Configuration")
            {
                MessageBox.Show(this, "O arquivo não é uma configuração.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The loaded settings take the place of the current ones, in the same user config.
            XmlConfig userConfig = (XmlConfig)Config.User.ConfigSource;
            XmlDocument doc = userConfig.XmlDocument;
            // The trader id is read before the reload and restored after it, so the loaded file
            // cannot change it.
            string traderId = Config.User.TraderId;
            // ImportNode with deep set to true is required because a node from another XmlDocument
            // cannot be inserted directly.
            doc.ReplaceChild(doc.ImportNode(loaded.DocumentElement, true), doc.DocumentElement);
            Config.User.Load(userConfig);
            Config.User.TraderId = traderId;
            Config.SaveUserConfig();
            Log.Info("User config loaded from '{0}'", dlg.FileName);

            // The Windows element is read from the replaced document. All windows close first;
            // when the file had none, CheckAtLeaseOneFormCreated is called instead of LoadState.
            XmlElement windows = userConfig.GetXmlElement("//Configuration/Windows", true);
            WindowManager.CloseWindows(false);
            if (windows != null)
            {
                WindowManager.LoadState(doc, windows);
            }
            else
            {
                FrmMain.Instance.CheckAtLeaseOneFormCreated();
            }
        }
    }
}
