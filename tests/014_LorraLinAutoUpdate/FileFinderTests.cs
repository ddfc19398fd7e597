/*
 * Checks the file finders on a temporary folder with a `sub` folder. `DirFileFinder` matches a
 * pattern in one folder, or in its subfolders too when `SearchOption` says so.
 * `CompositeFileFinder` joins its finders' results in the order they were given. xUnit builds a
 * new instance for each test, so every test gets fresh files and `Dispose` removes them.
 */
using System;
using System.IO;
using System.Linq;
using LorraLin.AutoUpdate;
using Xunit;

namespace LorraLin.Tests.LorraLinAutoUpdate
{
	public class FileFinderTests : IDisposable
	{
		/// <summary>
		/// A GUID in the folder name keeps each test instance in its own folder.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "lorralin-upd-" + Guid.NewGuid().ToString("N"));

		public FileFinderTests()
		{
			Directory.CreateDirectory(Path.Combine(_dir, "sub"));
			// "notes.txt" fails the exe pattern, and the file in "sub" is outside the top folder.
			foreach (string name in new[] { "setup_3.0.0201.exe", "setup_3.0.0202_rc_.exe", "notes.txt", "sub/setup_3.0.0300.exe" })
				File.WriteAllText(Path.Combine(_dir, name), "x");
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		[Fact]
		public void DirFinderListsMatchingFilesOfTopFolderOnly()
		{
			DirFileFinder finder = new DirFileFinder(_dir, "*.exe");
			// Names are sorted before comparing, since the finder's order is not what this check
			// is about.
			Assert.Equal(new[] { "setup_3.0.0201.exe", "setup_3.0.0202_rc_.exe" }, finder.Find().Select(f => f.Name).OrderBy(n => n));
			finder.SearchOption = SearchOption.AllDirectories;
			// With all folders searched, the exe in "sub" is added, making three.
			Assert.Equal(3, finder.Find().Count());
		}

		[Fact]
		public void CompositeFinderJoinsItsFindersInOrder()
		{
			CompositeFileFinder finder = new CompositeFileFinder(new DirFileFinder(_dir, "*.txt"), new DirFileFinder(Path.Combine(_dir, "sub"), "*.exe"));
			// The text file from the first finder comes before the exe from the second.
			Assert.Equal(new[] { "notes.txt", "setup_3.0.0300.exe" }, finder.Find().Select(f => f.Name));
		}

	}
}
