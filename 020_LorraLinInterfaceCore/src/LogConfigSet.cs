using System;
using System.IO;
using LorraLin.Common.Config;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The log settings of the application config file (//Configuration/Log). Read on every access,
	/// so they need Load first.
	/// </summary>
	public class LogConfigSet : IConfigSet
	{
		public enum Compressor
		{
			None,
			Zip
		}

		private IConfig _config;

		public bool Load(IConfig config)
		{
			_config = config;
			return true;
		}

		public Log.Level LevelConsole
		{
			get { return _config.GetEnum("//Configuration/Log/Level", "Console", Log.Level.Info); }
		}

		public Log.Level LevelFile
		{
			get { return _config.GetEnum("//Configuration/Log/Level", "File", Log.Level.Trace); }
		}

		public int NumLogFileDays
		{
			get { return _config.GetInt("//Configuration/Log/NumLogFileDays", 30); }
		}

		public int CompressLogFileAfterXDays
		{
			get { return _config.GetInt("//Configuration/Log/CompressLogFileAfterXDays", 2); }
		}

		public Compressor PreferedCompressor
		{
			get { return _config.GetEnum("//Configuration/Log/PreferedCompressor", Compressor.Zip); }
		}

		public bool AppendMachineName
		{
			get { return _config.GetBool("//Configuration/Log/AppendMachineName", false); }
		}

		public bool SetLogFileAccessControl
		{
			get { return _config.GetBool("//Configuration/Log/SetLogFileAccessControl", false); }
		}

		/// <summary>
		/// As written in the file: relative paths are taken from the working directory.
		/// </summary>
		public string Filename
		{
			get { return _config.GetString("//Configuration/Log/Filename", "../log/algotrading_interface.log"); }
		}

		public string FilenameFullpath
		{
			get { return Path.GetFullPath(Filename); }
		}
	}
}
