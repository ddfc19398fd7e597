/*
 * Compresses files one by one on a dedicated worker thread. BeginCompress copies the file list,
 * and the thread zips each file in list order, then signals the returned result and calls the
 * callback. Each archive goes next to its file or, when TargetPath is set, into the matching
 * folder under TargetPath. A failing file is logged and skipped, so the rest of the batch still
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ionic.Zip;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Zips each file into its own FILE.zip (DotNetZip) and deletes the file once zipped. A file
    /// that fails is logged and kept.
    /// </summary>
    internal class ZipFileCompressor : IIndividualFileCmpressor
    {
        /// <summary>
        /// The worker reads BasePath and TargetPath as it reaches each file, so changing them
        /// mid-batch affects only the files not yet compressed.
        /// </summary>
        private string _basePath;
        private string _targetPath;
        private ThreadPriority _threadPriority = ThreadPriority.Normal;

        public string BasePath
        {
            get { return _basePath; }
            set { _basePath = value; }
        }

        public string TargetPath
        {
            get { return _targetPath; }
            set { _targetPath = value; }
        }

        public ThreadPriority ThreadPriority
        {
            get { return _threadPriority; }
            set { _threadPriority = value; }
        }

        public IAsyncResult BeginCompress(AsyncCallback callback, ICollection<string> files, object state)
        {
            CompressResult result = new CompressResult(state);
            // The list is copied so changes the caller makes to the collection after the call do
            // not touch the running batch.
            List<string> toCompress = new List<string>(files);
            Thread thread = new Thread(() =>
            {
                foreach (string file in toCompress)
                {
                    Compress(file);
                }
                // Completion is set before the callback, so the callback sees IsCompleted true and
                // a signalled wait handle.
                result.Complete();
                if (callback != null)
                {
                    // The callback runs on the worker thread, not on the caller's.
                    callback(result);
                }
            });
            thread.Name = "ZipFileCompressor";
            // As a background thread, it does not keep the process alive, so a batch still running
            // at exit is cut short.
            thread.IsBackground = true;
            thread.Priority = _threadPriority;
            thread.Start();
            return result;
        }

        private void Compress(string file)
        {
            try
            {
                string directory = Path.GetDirectoryName(file);
                if (_targetPath != null)
                {
                    // The file keeps its place under BasePath inside TargetPath.
                    string relative = _basePath != null && directory.StartsWith(_basePath)
                        ? directory.Substring(_basePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                        : "";
                    directory = Path.Combine(_targetPath, relative);
                    Directory.CreateDirectory(directory);
                }

                string zipPath = Path.Combine(directory, Path.GetFileName(file) + ".zip");
                using (ZipFile zip = new ZipFile())
                {
                    // The empty archive folder puts the entry at the archive's root, without the
                    // source path.
                    zip.AddFile(file, "");
                    zip.Save(zipPath);
                }
                // Deletion happens only after Save returns. If saving throws, the catch logs the
                // error and the original file stays.
                File.Delete(file);
            }
            catch (Exception ex)
            {
                Log.Exception("Error compressing file '" + file + "'", ex);
            }
        }

        private class CompressResult : IAsyncResult
        {
            private readonly object _state;
            private readonly ManualResetEvent _done = new ManualResetEvent(false);
            /// <summary>
            /// Volatile so IsCompleted, read on other threads, sees the worker thread's write.
            /// </summary>
            private volatile bool _completed;

            public CompressResult(object state)
            {
                _state = state;
            }

            public void Complete()
            {
                _completed = true;
                _done.Set();
            }

            public object AsyncState { get { return _state; } }
            public WaitHandle AsyncWaitHandle { get { return _done; } }
            /// <summary>
            /// Always false, because completion only ever happens on the worker thread.
            /// </summary>
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return _completed; } }
        }
    }
}
