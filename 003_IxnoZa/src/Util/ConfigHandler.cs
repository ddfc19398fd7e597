using System;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace IxnoZa.Util
{
	public class ConfigHandler
	{	
		// String used to hold the current filename of the config file
		public static readonly string DefaultConfigFileName = "Config.xml";
		        
		// Represents the main XML config file
		protected static XmlTextReader xtrConfig;
		protected static XmlDocument xdConfig;

		// Variables needed for the logging subsystem.
		private static String logLevelFile;
		private static String logLevelConsole;
		private static String logFile;
		private static int	  logFileDays;

		private static String runFile;
		private static String messageIDFile;

		public static String LogLevelConsole
		{
			get { return logLevelConsole; }
		}
		
		public static String LogLevelFile
		{
			get { return logLevelFile; }
		}

		public static String LogFile
		{
			get { return logFile; }
		}
		
		public static int LogFileDays
		{
			get { return logFileDays; }
		}

		public static String RunFile
		{
			get { return runFile; }
		}

		public static String MessageIDFile
		{
			get { return messageIDFile; }
		}

		public static bool Initialize(string configFile)
		{
			// The reader is closed here whether initialization succeeded or failed, since
			// DoInitialize catches its own exceptions and leaves the reader open; the parsed
			// document stays in xdConfig.
			bool retVal = DoInitialize(configFile);

			// Cleanup on aisle 5
			if (xtrConfig != null)
				xtrConfig.Close();

			xtrConfig = null;

			return retVal;
		}

		/// <summary>
		/// Returns a relative path to the config file, based on the DLL of the task.
		/// </summary>
		public static string GetDefaultFilename()
		{
			// GetCallingAssembly gives the assembly that called this method, so the name follows
			// the caller; the path is relative to the current directory.
			return "../cfg/" + Assembly.GetCallingAssembly().GetName().Name + ".config";
		}

		
		/*
		 *		Function:		DoInitialize
		 *		
		 *		Parameters: 
		 *				configFile			The path of the configuration file to read
		 * 
		 *		Description:	Opens the config file and reads the logging settings from it.
		 * 
  		 *		Returns:		bool	Indicates if the initialization was successful.  
		 */
		protected static bool DoInitialize(string configFile)
		{
			bool retVal = true;
			
			try
			{
				// Open the file as a stream
				xtrConfig = new XmlTextReader(configFile);
				// With no resolver, external entities and DTDs referenced by the file are not
				// fetched.
				xtrConfig.XmlResolver = null;

				// Ignore any blank space in configuration file (a lot is needed for readability).
				xtrConfig.WhitespaceHandling = WhitespaceHandling.None;

				xdConfig  = new XmlDocument();
				xdConfig.Load(xtrConfig);

				XmlNodeList elements = xdConfig.SelectNodes("//Configuration/Common/Log/LevelConsole");
				// Each required setting is read from the first match; a missing element makes
				// elements[0] null and the dereference throws, which the outer handler reports as
				// a malformed file.
				logLevelConsole = elements[0].InnerText;

				elements = xdConfig.SelectNodes("//Configuration/Common/Log/LevelFile");
				logLevelFile = elements[0].InnerText;

				elements = xdConfig.SelectNodes("//Configuration/Common/Log/File");
				logFile = elements[0].InnerText;

				elements = xdConfig.SelectNodes("//Configuration/Common/Log/DaysToKeep");
				// Int32.Parse throws on non-numeric text, also landing in the malformed-file
				// dialog.
				logFileDays = Int32.Parse(elements[0].InnerText);

				elements = xdConfig.SelectNodes("//Configuration/Common/RunFile");
				runFile = elements[0].InnerText;

				try 
				{
					elements = xdConfig.SelectNodes("//Configuration/Control/MessageIDLog/File");
					// The message-ID file is optional and falls back to an empty string when
					// absent.
					if (elements.Count != 0)
						messageIDFile = elements[0].InnerText;
					else
						messageIDFile = String.Empty;
				}
				catch (NullReferenceException)
				{
					// Not defined, not an issue.
					messageIDFile = String.Empty;
				}
			}
			catch (FileNotFoundException)
			{
				// Failures are reported to the user and turned into a false return; nothing is
				// rethrown, and fields read before the failure keep their new values.
				MessageBox.Show("Configuration file not found: " + configFile + "." +
					Environment.NewLine + "Quitting...", "Read Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				retVal = false;
			}
			catch (Exception e)
			{
				MessageBox.Show("Configuration file malformed: " +
					Environment.NewLine + e.Message + Environment.NewLine + "Quitting...", 
					"Read Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Finds a config file, accounting for debug and release directories.
		/// </summary>
		/// <param name="configFile">The configuration file.</param>
		private static string FindConfigFilePath(string configFile) {

			string curDirectory = AppDomain.CurrentDomain.BaseDirectory.ToLower();
			// BaseDirectory is lowered so the debug or release suffix matches in any case; it is
			// expected to end with a backslash.
			if (curDirectory.EndsWith("debug\\") || curDirectory.EndsWith("release\\")) {
				// Tries two levels up first, then returns three levels up without checking that
				// the file exists there.
				if (File.Exists("../../" + configFile))
					return "../../" + configFile;
				else
					return "../../../" + configFile;
			} else {
				return configFile;
			}
		}
	}
}
