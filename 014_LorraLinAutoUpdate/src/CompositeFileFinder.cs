/*
 * Collects files from several IFileFinder instances into one list and is itself a finder, so
 * composites can nest. Finders can be supplied at construction or added later through Finders.
 */
using System.Collections.Generic;
using System.IO;

namespace LorraLin.AutoUpdate
{
    public class CompositeFileFinder : IFileFinder
    {
        List<IFileFinder> _finders;
        
        public CompositeFileFinder()
        {
            _finders = new List<IFileFinder>();
        }

        /// <summary>
        /// The params array is copied into a new list, so later changes to the caller's array do
        /// not affect this finder.
        /// </summary>
        public CompositeFileFinder(params IFileFinder[] finders)
        {
            _finders = new List<IFileFinder>(finders);
        }

        /// <summary>
        /// Returns the backing list itself, so items added or removed here change what the next
        /// Find searches.
        /// </summary>
        public IList<IFileFinder> Finders
        {
            get { return _finders; }
        }

        /// <summary>
        /// Finders are queried in list order and their results appended; a finder returning null is
        /// skipped, and duplicates are kept.
        /// </summary>
        public IEnumerable<FileInfo> Find()
        {
            List<FileInfo> rslt = new List<FileInfo>();
            foreach (var finder in _finders)
            {
                IEnumerable<FileInfo> files = finder.Find();
                if (files != null)
                    rslt.AddRange(files);
            }
            return rslt;
        }
    }
}
