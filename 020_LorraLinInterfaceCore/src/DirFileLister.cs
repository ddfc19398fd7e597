/*
 * Collects matching files from one or more directories into two parallel lists, with the full path
 * and the bare name at the same index. Each AddFilesFromDirectory call appends, so adding a
 * directory twice lists its files twice.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Lists the files of directories last written before MaxLastWriteTime, leaving out those
    /// already compressed (.zip). A missing directory adds nothing.
    /// </summary>
    internal class DirFileLister
    {
        private readonly List<string> _fullpathFilenames = new List<string>();
        private readonly List<string> _filenamesOnly = new List<string>();
        /// <summary>
        /// MaxValue lets every file through. Set the limit before adding, since it is checked only
        /// when a directory is added.
        /// </summary>
        private DateTime _maxLastWriteTime = DateTime.MaxValue;

        public DateTime MaxLastWriteTime
        {
            get { return _maxLastWriteTime; }
            set { _maxLastWriteTime = value; }
        }

        public int Count
        {
            get { return _fullpathFilenames.Count; }
        }

        public ICollection<string> FullpathFilenames
        {
            get { return _fullpathFilenames; }
        }

        public ICollection<string> FilenamesOnly
        {
            get { return _filenamesOnly; }
        }

        public void AddFilesFromDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            // Top-level files only; subdirectories are not searched.
            foreach (string file in Directory.GetFiles(directory))
            {
                if (file.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // Strictly earlier: a file written exactly at the limit is left out.
                if (File.GetLastWriteTime(file) < _maxLastWriteTime)
                {
                    _fullpathFilenames.Add(Path.GetFullPath(file));
                    _filenamesOnly.Add(Path.GetFileName(file));
                }
            }
        }
    }
}
