/*
 * Checks how `Updater` picks an install file from a folder by version and tag. Each test gets a
 * fresh folder holding versioned setups, one tagged beta, a text file with a newer version, and an
 * exe with no version. `Check` picks the newest allowed setup above the current version, or
 * reports that there is none or that the folder cannot be reached. `Copy` places the chosen file
 * at `TempLocalInstallFile`.
 */
using System;
using System.IO;
using LorraLin.AutoUpdate;
using Xunit;

namespace LorraLin.Tests.LorraLinAutoUpdate
{
	public class UpdaterTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "lorralin-upd-" + Guid.NewGuid().ToString("N"));

		public UpdaterTests()
		{
			Directory.CreateDirectory(_dir);
			// Build numbers 201, 203 and 205 (beta) are exes; "setup_3.0.0300.txt" and
			// "leiame.exe" are the cases that must not be chosen.
			foreach (string name in new[] { "setup_3.0.0201.exe", "setup_3.0.0203.exe", "setup_3.0.0205_beta_.exe", "setup_3.0.0300.txt", "leiame.exe" })
				File.WriteAllText(Path.Combine(_dir, name), "x");
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// The current version is 3.0 with the given build, and both tags are registered as known.
		/// </summary>
		private Updater NewUpdater(int build)
		{
			Updater updater = new Updater();
			updater.UpdatePath = _dir;
			updater.CurrentVersion = new LorraLin.AutoUpdate.Version(3, 0, build);
			updater.Tags.AddRange(new[] { "_rc_", "_beta_" });
			return updater;
		}

		[Fact]
		public void CheckFindsNewestFileWhoseTagsAreNotIgnored()
		{
			Updater updater = NewUpdater(201);
			// From build 201 the newest setup is the 205 beta, which wins over 203 and over the
			// 300 text file.
			Assert.Equal(Updater.Status.Completed_UpdateFound, updater.Check());
			Assert.Equal("setup_3.0.0205_beta_.exe", updater.FoundFile.Name);
			// The version text gives the build without leading zeros, followed by the tag in upper
			// case.
			Assert.Equal("3.0.205 BETA", updater.FoundVersion.ToString());

			// With the beta tag ignored, 203 is the newest setup left.
			updater.IgnoredTags = new[] { "_beta_", "_BETA_" };
			Assert.Equal(Updater.Status.Completed_UpdateFound, updater.Check());
			Assert.Equal("setup_3.0.0203.exe", updater.FoundFile.Name);

			// Copy puts the chosen file at `TempLocalInstallFile`, which the test then removes.
			updater.Copy(updater.FoundFile);
			Assert.True(File.Exists(updater.TempLocalInstallFile));
			File.Delete(updater.TempLocalInstallFile);
		}

		[Fact]
		public void CheckReportsNoUpdateAndNoAccess()
		{
			// At build 205 no allowed exe is newer, so nothing is found.
			Assert.Equal(Updater.Status.Completed_NoUpdates, NewUpdater(205).Check());
			Updater updater = NewUpdater(201);
			updater.UpdatePath = Path.Combine(_dir, "nao-existe");
			// A folder that does not exist is reported as no access.
			Assert.Equal(Updater.Status.Error_NoAccess, updater.Check());
		}
	}
}
