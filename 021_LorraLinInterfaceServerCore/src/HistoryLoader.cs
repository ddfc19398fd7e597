/*
 * Replays a text history file of EF messages into two abstract callbacks. Reading is ASCII, one
 * message per line. Leading lines first go through the ReadFirstLines hook, which may skip a line,
 * accept it as the first data line, or abort the whole load. Each data line is then parsed as an
 * EFMsg: EF10 lines go to OnVirtualOrderRead, EF12 lines go to OnVirtualExecReportRead, and other
 * types are logged. Reading stops at a line equal to "End". Load(string) resets the line counter,
 * opens the file, and hands off to Load(Stream), which closes the stream and calls OnLoadFinished.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.InterfaceServer.Core
{
	public abstract class HistoryLoader
	{
		protected enum ReadFirstLineStatus
		{
			Ignore,
			Read,
			Abort
		}

		protected const string SERVER_NAME = "ServerName=";

		protected const string LOGIN = "Login=";

		public const string FILE_END = "End";

		protected int _lineNum;

		protected string _filename;

		/// <summary>
		/// When set, a file without the "End" line makes Load return false, although every message
		/// read before that point has already been dispatched.
		/// </summary>
		protected bool _requireFileEnd;

		
		/// <summary>
		/// 16 MiB, used as the buffer size for both the FileStream and the StreamReader.
		/// </summary>
		private int _bufferSize = 16777216;

		public abstract void OnVirtualOrderRead(EFVirtualOrderMsg msg);

		public abstract void OnVirtualExecReportRead(EFVirtualExecReportMsg msg);

		public virtual bool Load(Stream stream, string filename, DateTime day)
		{
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			string line = null;
			bool endFound = false;
			int errorCount = 0;
			StreamReader streamReader = new StreamReader(stream, Encoding.ASCII, false, _bufferSize);
			bool firstLineRead = false;
			// The line that ReadFirstLines accepts is not consumed here; the loop below processes
			// it first. Returning Abort leaves the method before OnLoadFinished runs.
			while (!firstLineRead && !streamReader.EndOfStream)
			{
				line = streamReader.ReadLine();
				if (line == null)
				{
					break;
				}
				switch (ReadFirstLines(line))
				{
				case ReadFirstLineStatus.Abort:
					return false;
				case ReadFirstLineStatus.Read:
					firstLineRead = true;
					break;
				}
			}
			while (line != null)
			{
				// Counted before the empty-line check, so blank lines still advance the line
				// number used in log messages.
				Interlocked.Increment(ref _lineNum);
				if (!(line == ""))
				{
					if (line.StartsWith("\0"))
					{
						line = line.TrimStart('\0');
					}
					try
					{
						if (string.Compare(FILE_END, line, StringComparison.InvariantCulture) == 0)
						{
							endFound = true;
							break;
						}
						EFMsg eFMsg = new EFMsg(line);
						switch (eFMsg.MsgType)
						{
						case "EF10":
						{
							EFVirtualOrderMsg voMsg = new EFVirtualOrderMsg(eFMsg);
							OnVirtualOrderRead(voMsg);
							break;
						}
						case "EF12":
						{
							EFVirtualExecReportMsg veMsg = new EFVirtualExecReportMsg(eFMsg);
							OnVirtualExecReportRead(veMsg);
							break;
						}
						default:
							Log.Warning("History - Hist - Erro carregando o histórico. Tipo de mensagem não reconhecida na linha {2} de {1}: {0}", eFMsg.MsgType, _filename, _lineNum);
							break;
						}
						if (streamReader.EndOfStream)
						{
							break;
						}
						line = streamReader.ReadLine();
					}
					catch (OutOfMemoryException)
					{
						// Memory exhaustion is rethrown rather than counted as a bad line.
						throw;
					}
					catch (Exception e)
					{
						// Only the first bad line is logged with details; the total is reported
						// after the loop when there was more than one.
						if (errorCount == 0)
						{
							Log.Warning("Erro processando arquivo de histórico na linha {0} de '{1}': ({2}) - ({3})", _lineNum, _filename, Common.Print.PrintException(e), line);
						}
						errorCount++;
						line = streamReader.ReadLine();
					}
				}
				else
				{
					line = streamReader.ReadLine();
				}
			}
			OnLoadFinished();
			stream.Close();
			if (errorCount > 1)
			{
				Log.Error("History - Hist - History file ({0}) had {1:N0} read errors.", new object[2] { filename, errorCount });
			}
			Log.Trace("History - Hist - History file ({0}) loaded in {1} s", filename, stopwatch.Elapsed.TotalSeconds);
			if (!_requireFileEnd || endFound)
			{
				return true;
			}
			Log.Warning("History - Hist - History file 'End' was not found for {0}", day.ToShortDateString());
			return false;
		}

		/// <summary>
		/// Returns false without calling any callback when the file does not exist.
		/// </summary>
		public virtual bool Load(string filename, DateTime day)
		{
			_filename = filename;
			FileInfo fileInfo = new FileInfo(filename);
			if (!fileInfo.Exists)
			{
				Log.Trace("History - Hist - HistoryMapper.OpenToLoad( {0} ): file not found", new object[1] { filename });
				return false;
			}
			_lineNum = 0;
			using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, _bufferSize, FileOptions.Asynchronous | FileOptions.SequentialScan))
			{
				Log.Trace("History - Hist - HistoryMapper.OpenToLoad( {0} ): file opened", new object[1] { filename });
				return Load(stream, filename, day);
			}
		}

		public virtual void OnLoadFinished()
		{
		}

		protected virtual ReadFirstLineStatus ReadFirstLines(string line)
		{
			return ReadFirstLineStatus.Read;
		}

		protected virtual ReadFirstLineStatus CheckLastLines(string line)
		{
			return ReadFirstLineStatus.Read;
		}
	}
}
