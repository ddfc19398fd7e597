/*
 * Edits the application's update settings: the source path, the automatic check flag and interval,
 * and automatic install outside market hours. The check flag, interval and install option are
 * written to Config.Application as soon as they change. A typed path is saved only by
 * btnRefresh_Click, after that method finds the folder or web page and counts its .exe, .xls and
 * .msi entries. _selfUpdate keeps the guarded handlers from writing back while the constructor
 * fills in the stored values.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.App;
namespace LorraLin.Interface.Core
{
	public partial class FrmConfigUpdate : Form
	{
		/// <summary>
		/// True only during the constructor. The text, interval and auto-check handlers return
		/// early while it is set.
		/// </summary>
		private bool _selfUpdate;

		public FrmConfigUpdate()
		{
			InitializeComponent();

			_selfUpdate = true;

            this.lblPathMessage.Text = "";
            this.txtUpdatePath.Text = Config.Application.UpdatePath;
			this.chkAutoCheckUpdates.Checked = Config.Application.UpdateAutoCheckEnabled;
			// Offers 5, 15 and 30 minutes and 1, 2, 4 and 8 hours as text built by
			// Utils.FromTimeSpan. The stored interval is shown as text even if it is not in this
			// list.
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromMinutes(5)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromMinutes(15)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromMinutes(30)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromHours(1)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromHours(2)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromHours(4)));
			this.cmbAutoCheckInterval.Items.Add(Utils.FromTimeSpan(TimeSpan.FromHours(8)));
			this.cmbAutoCheckInterval.Text = Utils.FromTimeSpan(Config.Application.UpdateAutoCheckInterval);
			this.chkAutoInstall.Checked = Config.Application.UpdateAutoInstallOutsideMarketHours;

            this.lblRestoreDefaults.Text = Properties.Resources.RestoreDefault;
            // The restore link appears only when the path differs from the default.
            this.lblRestoreDefaults.Visible = txtUpdatePath.Text != Config.Application.DefaultUpdatePath;
                        
            _selfUpdate = false;
        }

		private void txtUpdatePath_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;

            // A blank or whitespace-only path clears the stored path at once. Any other text is
            // saved only through the refresh button.
            if (this.txtUpdatePath.Text.Trim().Length == 0)
            {
                Config.Application.UpdatePath = null;
            }
            
            //Caso o endereço no txt seja diferente da configuração no momento, envia aviso informando para clicar no botão atualizar para validar novo endereço.
            if (this.txtUpdatePath.Text != Config.Application.UpdatePath)
            {
                this.lblPathMessage.Text = Properties.Resources.DifferenceBetweenPaths;
            }
            else //Caso seja igual, não exibe mensagens de alerta 
            {
                this.lblPathMessage.Text = "";
            }
            this.lblRestoreDefaults.Visible = txtUpdatePath.Text != Config.Application.DefaultUpdatePath;
        }

		private void cmbAutoCheckInterval_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;

			TimeSpan value = Utils.ToTimeSpan(this.cmbAutoCheckInterval.Text);
			// A zero-second result is ignored, so the previous interval stays in effect.
			if (value.TotalSeconds == 0) return; //Isso não deve acontecer

            Config.Application.UpdateAutoCheckInterval = value;
        }

		private void chkAutoCheckUpdates_CheckedChanged(object sender, EventArgs e)
		{
			// Runs even during setup, so the interval box is enabled exactly when the loaded flag
			// is on.
			this.cmbAutoCheckInterval.Enabled = chkAutoCheckUpdates.Checked;

			if (_selfUpdate) return;

			Config.Application.UpdateAutoCheckEnabled = chkAutoCheckUpdates.Checked;
        }

		private void chkAutoInstall_CheckedChanged(object sender, EventArgs e)
		{
            // No _selfUpdate check. When the constructor sets the stored value, this handler may
            // run and write that same value back.
            Config.Application.UpdateAutoInstallOutsideMarketHours = chkAutoInstall.Checked;
        }

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			string[] filters = new string[] { ".exe", ".xls", ".msi" };
			// An empty path clears the message and saves nothing.
			if (this.txtUpdatePath.Text == "")
			{
				this.lblPathMessage.Text = "";
				return;
			}

            //Caso seja aminho de diretório
            if ((this.txtUpdatePath.Text.Length > 1 && this.txtUpdatePath.Text[1] == ':') || this.txtUpdatePath.Text.StartsWith("\\"))
			{
				// Reached for paths whose second character is ':' (as in C:\folder) or that start
				// with a backslash. Files are counted per extension. The path is saved only if the
				// listing succeeds; otherwise the exception message is shown and nothing is saved.
				try
				{
					DirectoryInfo directory = new DirectoryInfo(this.txtUpdatePath.Text);
					int numOfFiles = 0;
					for (int j = 0; j < filters.Length; j++)
					{
						FileInfo[] files = directory.GetFiles("*" + filters[j]);
						foreach (FileInfo fileInfo in files)
						{
							numOfFiles++;
						}
					}
					this.lblPathMessage.Text = Print.PluralFormat(Properties.Resources.FoundFiles, numOfFiles);
					Config.Application.UpdatePath = this.txtUpdatePath.Text;
 				}
				catch (Exception ex)
				{
					this.lblPathMessage.Text = ex.Message;
				}
            }
            //Caso seja um endereço web
			else if (this.txtUpdatePath.Text.StartsWith("http://") || this.txtUpdatePath.Text.StartsWith("https://"))
			{
				try
				{
					WebClient webClient = new WebClient();
					if (webClient.Proxy != null)
					{
						webClient.Proxy.Credentials = CredentialCache.DefaultCredentials;
					}
					string htmlText = webClient.DownloadString(this.txtUpdatePath.Text);
					Regex webPage = new Regex("<a href=\"([^\"]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
					MatchCollection links = webPage.Matches(htmlText);
					int numOfFiles = 0;
					foreach (Match item in links)
					{
						Group group = item.Groups[1];
						string file = group.Value;
						for (int i = 0; i < filters.Length; i++)
						{
							if (file.EndsWith(filters[i]))
							{
								numOfFiles++;
							}
						}
					}
					this.lblPathMessage.Text = Print.PluralFormat(Properties.Resources.FoundFiles, numOfFiles);
					Config.Application.UpdatePath = this.txtUpdatePath.Text;
                }
				catch (Exception ex2)
				{
					this.lblPathMessage.Text = ex2.Message;
				}
			}
			else //Endereço inválido
			{
				// Any other form of path is rejected and not saved.
				this.lblPathMessage.Text = Properties.Resources.InvalidUpdateFormat;
			}
		}

		private void lblRestoreDefaults_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Setting the text raises txtUpdatePath_TextChanged, which updates the message and
			// hides the restore link. The default is saved only after a refresh.
			this.txtUpdatePath.Text = Config.Application.DefaultUpdatePath;
		}
	}
}
