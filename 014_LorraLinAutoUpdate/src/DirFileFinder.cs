/*
 * Lists files in one directory that match any of several wildcard patterns, appending each
 * pattern's matches in pattern order.
 */
using System.Collections.Generic;
using System.IO;

namespace LorraLin.AutoUpdate
{
    public class DirFileFinder : IFileFinder
    {
        string _dirFullname;
        List<string> _searchPatterns;
        /// <summary>
        /// Defaults to searching only the named directory; set SearchOption to include
        /// subdirectories.
        /// </summary>
        SearchOption _searchOption = SearchOption.TopDirectoryOnly;

        public DirFileFinder(string dirFullname, params string[] searchPatterns)
        {
            _dirFullname = dirFullname;
            _searchPatterns = new List<string>(searchPatterns);
        }

        public SearchOption SearchOption
        {
            get { return _searchOption; }
            set { _searchOption = value; }
        }

        public IEnumerable<FileInfo> Find()
        {
            // The path is resolved on each call, so the directory's current contents are read
            // every time.
            DirectoryInfo searchTarget = new DirectoryInfo(_dirFullname);
            List<FileInfo> rslt = new List<FileInfo>();
            // No patterns yields an empty list. A file matching two patterns is added twice; for
            // example, "*.dll" and "*.*" both return a.dll.
            foreach (var searchPattern in _searchPatterns)
            {
                var files = searchTarget.GetFiles(searchPattern, _searchOption);
                foreach (var fileInfo in files)
                    rslt.Add(fileInfo);
            }
            return rslt;
        }
    }
}
