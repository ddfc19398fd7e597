/*
 * Checks how FileHandler archives dated log files. A file dated more than a day back is zipped and
 * removed by EraseOldDatedFiles, and today's file stays. UnZipDatedFileName restores the zipped
 * file. Archiving the same day's file twice keeps the earlier content. Each test works in its own
 * new temporary folder.
 */
using System;
using System.IO;
using IxnoZa.Util;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class FileHandlerTests
	{
		/// <summary>Runs the test on a log file name in a new temporary folder, deleted afterwards.</summary>
		static void InNewFolder(Action<string> test)
		{
			// A GUID in the folder name keeps parallel or repeated runs apart. The recursive
			// delete removes logs, archives and extracted files alike.
			string dir = Path.Combine(Path.GetTempPath(), "ixnoza-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				test(Path.Combine(dir, "app.log"));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void DatedLogsOlderThanADayAreZippedAndUnzipBack()
		{
			InNewFolder(baseFile =>
			{
				// Dated three days back, so it is older than one day and gets archived. The file
				// for today must stay as it is.
				string old = FileHandler.DatedFileName(baseFile, ".log", DateTime.Today.AddDays(-3));
				string today = FileHandler.DatedFileName(baseFile, ".log");
				File.WriteAllText(old, "linha antiga");
				File.WriteAllText(today, "linha de hoje");

				FileHandler.EraseOldDatedFiles(baseFile, ".log");

				// The archive takes the dated file's name with a .zip extension, which is where
				// UnZipDatedFileName looks.
				string zip = Path.ChangeExtension(old, ".zip");
				Assert.False(File.Exists(old));
				Assert.True(File.Exists(zip));
				Assert.True(File.Exists(today));
				Assert.True(FileHandler.UnZipDatedFileName(zip));
				Assert.Equal("linha antiga", File.ReadAllText(old));
			});
		}

		[Fact]
		public void ASecondArchiveOfTheSameDayKeepsTheFirst()
		{
			InNewFolder(baseFile =>
			{
				string old = FileHandler.DatedFileName(baseFile, ".log", DateTime.Today.AddDays(-3));
				File.WriteAllText(old, "primeira ");
				FileHandler.EraseOldDatedFiles(baseFile, ".log");
				// The same dated file is written again and archived a second time. The trailing
				// space in the first text makes the joined result "primeira segunda" show that the
				// old content was kept ahead of the new.
				File.WriteAllText(old, "segunda");
				FileHandler.EraseOldDatedFiles(baseFile, ".log");

				Assert.False(File.Exists(old));
				Assert.True(FileHandler.UnZipDatedFileName(Path.ChangeExtension(old, ".zip")));
				Assert.Equal("primeira segunda", File.ReadAllText(old));
			});
		}
	}
}
