using System;
using System.IO;
using System.Security.AccessControl;
using System.Xml;
using LorraLin.Common.Config;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The program's configuration: the application file (../cfg/algotrading_interface.config,
	/// read at start) and one file per trader beside it, loaded at logon. Application exists
	/// before its file is loaded, so startup code can set its plain fields first; User is null
	/// until a trader's file is loaded.
	/// </summary>
	public static class Config
	{
		private static readonly ApplicationConfigSet s_application = new ApplicationConfigSet();
		private static readonly LogConfigSet s_log = new LogConfigSet();
		private static UserConfigSet s_user;
		private static string s_applicationConfigFile;
		private static string s_userConfigFile;
		private static string s_userTraderId;
		private static bool s_userConfigNotReloaded;

		public static ApplicationConfigSet Application
		{
			get { return s_application; }
		}

		public static LogConfigSet Log
		{
			get { return s_log; }
		}

		public static UserConfigSet User
		{
			get { return s_user; }
		}

		/// <summary>
		/// True when the last LoadOrCreateUserConfigIfNotAlreadyLoaded kept the trader's config
		/// already in memory instead of reading it again.
		/// </summary>
		public static bool UserConfigNotReloaded
		{
			get { return s_userConfigNotReloaded; }
		}

		/// <summary>
		/// Reads the application file; a missing file starts an empty configuration that is
		/// written to that path on the next save.
		/// </summary>
		public static void LoadApplicationConfig(string path)
		{
			s_applicationConfigFile = path;
			XmlConfig config = LoadOrCreate(path);
			s_application.Load(config);
			s_log.Load(config);
		}

		public static void SaveApplicationConfig(bool logSave)
		{
			IConfig config = s_application.InternalConfig;
			if (config == null || s_applicationConfigFile == null)
				return;
			Save((XmlConfig)config, s_applicationConfigFile, s_application.GiveFullFileSystemPermissionOnSave);
			if (logSave)
				LorraLin.Logging.Log.Info("Application config saved to '{0}'.", s_applicationConfigFile);
		}

		public static void LoadOrCreateUserConfig(string traderId)
		{
			s_userConfigFile = UserConfigFile(traderId);
			XmlConfig config = LoadOrCreate(s_userConfigFile);
			// Set before Load: what Load calls (DirOrdDataManager.Load, ...) reads Config.User.
			UserConfigSet user = new UserConfigSet();
			s_user = user;
			s_userTraderId = traderId;
			user.Load(config);
			LorraLin.Logging.Log.Info("User config for '{0}' loaded from '{1}'.", traderId, s_userConfigFile);
		}

		public static void LoadOrCreateUserConfigIfNotAlreadyLoaded(string traderId)
		{
			s_userConfigNotReloaded = s_user != null && string.Equals(s_userTraderId, traderId, StringComparison.OrdinalIgnoreCase);
			if (!s_userConfigNotReloaded)
				LoadOrCreateUserConfig(traderId);
		}

		public static void SaveUserConfig()
		{
			if (s_user == null || s_user.InternalConfig == null)
				return;
			// What the user config holds outside its file (broker colours, hidden orders, ...) goes in first.
			s_user.Save();
			Save((XmlConfig)s_user.InternalConfig, s_userConfigFile, s_application.GiveFullFileSystemPermissionOnSave);
			LorraLin.Logging.Log.Info("User config saved to '{0}'.", s_userConfigFile);
		}

		/// <summary>
		/// The trader's file sits beside the application file: user_TRADERID.config.
		/// </summary>
		private static string UserConfigFile(string traderId)
		{
			string directory = s_applicationConfigFile != null
				? Path.GetDirectoryName(s_applicationConfigFile)
				: Path.Combine(Directory.GetCurrentDirectory(), s_application.ConfigPath);
			foreach (char c in Path.GetInvalidFileNameChars())
				traderId = traderId.Replace(c, '_');
			return Path.Combine(directory, "user_" + traderId + ".config");
		}

		private static XmlConfig LoadOrCreate(string path)
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(path))
			{
				if (s_application.Loaded && s_application.GiveFullFileSystemPermissionOnLoad)
					GiveFullFileSystemPermission(path);
				doc.Load(path);
			}
			else
			{
				LorraLin.Logging.Log.Warning("Config file '{0}' not found, starting an empty one.", path);
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
				doc.AppendChild(doc.CreateElement("Configuration"));
			}
			return new XmlConfig(doc);
		}

		private static void Save(XmlConfig config, string path, bool giveFullPermission)
		{
			lock (config.SyncRoot)
			{
				string directory = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(directory))
					Directory.CreateDirectory(directory);
				config.XmlDocument.Save(path);
				config.PendingSave = false;
			}
			if (giveFullPermission)
				GiveFullFileSystemPermission(path);
		}

		/// <summary>
		/// Lets every user of the machine write the file (a config shared by several Windows
		/// accounts).
		/// </summary>
		private static void GiveFullFileSystemPermission(string path)
		{
			FileInfo fi = new FileInfo(path);
			FileSecurity fileSecurity = fi.GetAccessControl();
			fileSecurity.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, AccessControlType.Allow));
			fi.SetAccessControl(fileSecurity);
		}
	}
}
