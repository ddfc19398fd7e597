using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// Finds the newest installer in UpdatePath (a folder or an http address listing its files),
	/// copies it to a local temporary file and runs it, backing up the installed files first.
	/// The version is read from the file name, e.g. "setup_3.0.0202_rc_.exe" is 3.0.202 tagged RC.
	/// </summary>
	public class Updater
	{
		public enum Status { Completed_UpdateFound, Completed_NoUpdates, Error_NoAccess }

		private static readonly Regex VersionRegex = new Regex(@"(\d+)\.(\d+)\.(\d+)");
		private static readonly Regex HrefRegex = new Regex("href=\"([^\"]+\\.exe)\"", RegexOptions.IgnoreCase);

		private List<string> _tags = new List<string>();
		private IUpdateFile _foundFile;
		private Version _foundVersion;
		private string _tempLocalInstallFile;

		public event DelegVoid ApplicationPreShutdown;
		public event DelegVoid ApplicationShutdown;

		public string UpdatePath { get; set; }
		public Version CurrentVersion { get; set; }
		public string InstallDestionationPath { get; set; }
		public string InstallDestionationApplication { get; set; }
		public string BackupFolder { get; set; }
		public IFileFinder CurrentVersionFileFinder { get; set; }
		public IFileFinder NewVersionFileFinder { get; set; }

		/// <summary>
		/// The tags a file name may carry ("_rc_", "_beta_"); each shows in the list of updates as a check box.
		/// </summary>
		public List<string> Tags
		{
			get { return _tags; }
		}

		/// <summary>
		/// Texts of which a file name holding one is left out by Check (e.g. the RC and beta tags); none leaves out nothing.
		/// </summary>
		public string[] IgnoredTags { get; set; }

		public IUpdateFile FoundFile
		{
			get { return _foundFile; }
		}

		public Version FoundVersion
		{
			get { return _foundVersion; }
		}

		public string TempLocalInstallFile
		{
			get { return _tempLocalInstallFile; }
		}

		/// <summary>
		/// "_rc_" gives "RC".
		/// </summary>
		public string NormalizeTag(string tag)
		{
			return tag.Trim('_', '.', ' ').ToUpper();
		}

		/// <summary>
		/// Null when the name holds no version number. A tag matches in all-lower or all-upper case,
		/// followed by '_', '.' or ' '.
		/// </summary>
		public Version ExtractVersion(string fileName)
		{
			Match m = VersionRegex.Match(fileName);
			if (!m.Success) return null;
			Version version = new Version(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
			List<string> tags = new List<string>();
			foreach (string tag in _tags)
			{
				string core = tag.TrimEnd('_', '.', ' ');
				foreach (string text in new[] { core.ToLower(), core.ToUpper() })
				{
					if (fileName.Contains(text + "_") || fileName.Contains(text + ".") || fileName.Contains(text + " "))
					{
						tags.Add(NormalizeTag(tag));
						break;
					}
				}
			}
			version.Tags = tags.ToArray();
			return version;
		}

		/// <summary>
		/// The files in UpdatePath whose names hold a version.
		/// </summary>
		public IList<IUpdateFile> GetUpdateFiles()
		{
			List<IUpdateFile> files = new List<IUpdateFile>();
			if (UpdatePath.StartsWith("http://") || UpdatePath.StartsWith("https://"))
			{
				string baseUrl = UpdatePath.EndsWith("/") ? UpdatePath : UpdatePath + "/";
				string listing;
				using (WebClient client = new WebClient())
					listing = client.DownloadString(baseUrl);
				foreach (Match m in HrefRegex.Matches(listing))
				{
					string name = Uri.UnescapeDataString(m.Groups[1].Value);
					files.Add(new WebUpdateFile(name, baseUrl + m.Groups[1].Value));
				}
			}
			else
			{
				foreach (FileInfo file in new DirFileFinder(UpdatePath, "*.exe").Find())
					files.Add(new FileSystemUpdateFile(file.Name, file.FullName));
			}
			return files.Where(f => ExtractVersion(f.Name) != null).ToList();
		}

		/// <summary>
		/// Looks for a file newer than CurrentVersion; the newest found is FoundFile.
		/// </summary>
		public Status Check()
		{
			_foundFile = null;
			_foundVersion = null;
			IList<IUpdateFile> files;
			try
			{
				files = GetUpdateFiles();
			}
			catch (Exception ex)
			{
				Log.Warning("Can't read update path " + UpdatePath + ": " + ex.Message);
				return Status.Error_NoAccess;
			}
			foreach (IUpdateFile file in files)
			{
				Version version = ExtractVersion(file.Name);
				if (IgnoredTags != null && IgnoredTags.Any(t => file.Name.Contains(t)))
					continue;
				if (version.CompareTo(CurrentVersion) <= 0)
					continue;
				if (_foundVersion == null || version.CompareTo(_foundVersion) > 0)
				{
					_foundFile = file;
					_foundVersion = version;
				}
			}
			return _foundFile == null ? Status.Completed_NoUpdates : Status.Completed_UpdateFound;
		}

		/// <summary>
		/// Copies the file to the temporary folder; TempLocalInstallFile then names the copy.
		/// </summary>
		public void Copy(IUpdateFile file)
		{
			_tempLocalInstallFile = Path.Combine(Path.GetTempPath(), file.Name);
			file.CopyTo(_tempLocalInstallFile);
		}

		/// <summary>
		/// Backs up the installed files, lets the program save and disconnect, starts the copied
		/// installer (with the install folder and the program to start again) and closes the program.
		/// </summary>
		public void Update()
		{
			if (ApplicationPreShutdown != null) ApplicationPreShutdown();
			Backup();
			Process.Start(_tempLocalInstallFile, "\"" + InstallDestionationPath + "\" \"" + InstallDestionationApplication + "\"");
			if (ApplicationShutdown != null) ApplicationShutdown();
		}

		/// <summary>
		/// Keeps only the newest backup.
		/// </summary>
		public void CleanBackups()
		{
			if (!Directory.Exists(BackupFolder)) return;
			foreach (DirectoryInfo dir in new DirectoryInfo(BackupFolder).GetDirectories().OrderByDescending(d => d.CreationTimeUtc).Skip(1))
				dir.Delete(true);
		}

		private void Backup()
		{
			if (CurrentVersionFileFinder == null) return;
			string binPath = Path.GetFullPath(Path.Combine(InstallDestionationPath, "bin"));
			string backupPath = Path.Combine(BackupFolder, CurrentVersion.DigitsString);
			foreach (FileInfo file in CurrentVersionFileFinder.Find())
			{
				string relative = file.FullName.StartsWith(binPath) ? file.FullName.Substring(binPath.Length).TrimStart('/', '\\') : file.Name;
				string target = Path.Combine(backupPath, relative);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				file.CopyTo(target, true);
			}
		}
	}
}
