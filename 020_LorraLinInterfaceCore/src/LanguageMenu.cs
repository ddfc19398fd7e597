using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A menu of the interface languages. Choosing one writes it to the application config; the
	/// windows take it at the next start (RestartApp restarts at once).
	/// </summary>
	internal class LanguageMenu
	{
		public static readonly string[] UI_LANGUAGES = { "pt-BR", "en-US" };
		/// <summary>The flag of each language of UI_LANGUAGES, by index.</summary>
		public static readonly Image[] UI_LANGUAGE_IMAGES = { Resources.pt_BR_flag, Resources.usa_flag };

		private readonly Form _owner;

		/// <summary>Raised after the language was changed and saved.</summary>
		public event Action<object> LanguageChanged;

		public LanguageMenu(Form owner)
		{
			_owner = owner;
			RequestConfirmation = true;
		}

		/// <summary>Asks before changing the language.</summary>
		public bool RequestConfirmation { get; set; }

		/// <summary>Restarts the program after the change; otherwise the user is told to.</summary>
		public bool RestartApp { get; set; }

		public ContextMenuStrip CreateContextMenuStrip()
		{
			var menu = new ContextMenuStrip();
			string current = Config.Application.UiLanguage;
			for (int i = 0; i < UI_LANGUAGES.Length; i++)
			{
				string language = UI_LANGUAGES[i];
				var item = new ToolStripMenuItem(new CultureInfo(language).NativeName, UI_LANGUAGE_IMAGES[i]);
				item.Checked = language == current;
				item.Click += (s, e) => ChangeLanguage(language);
				menu.Items.Add(item);
			}
			return menu;
		}

		private void ChangeLanguage(string language)
		{
			if (language == Config.Application.UiLanguage)
				return;
			if (RequestConfirmation && MessageBox.Show(_owner, Resources.AppNeedsToBeRestartedForChangesToTakeEffect,
				_owner.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				return;

			Log.Info("Interface language changed from '{0}' to '{1}'.", Config.Application.UiLanguage, language);
			Config.Application.UiLanguage = language;
			Config.SaveApplicationConfig(true);
			var lc = LanguageChanged;
			if (lc != null)
				lc(this);

			if (RestartApp)
				Application.Restart();
			else if (!RequestConfirmation)
				MessageBox.Show(_owner, Resources.AppNeedsToBeRestartedForChangesToTakeEffect, _owner.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
