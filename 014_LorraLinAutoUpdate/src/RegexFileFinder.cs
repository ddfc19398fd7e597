/*
 * Implements the file-finder contract around a directory path and a Regex, both stored by the
 * two-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace LorraLin.AutoUpdate
{
    public class RegexFileFinder : IFileFinder
    {
        Regex _regex;
        string _dirFullname;

        public RegexFileFinder(string dirFullname, params string[] extensions)
        {
            throw new NotImplementedException("RegexFileFinder.RegexFileFinder() is not yet tested.");
        }

        /// <summary>
        /// Both arguments are stored as given, with no check for null or for whether the directory
        /// exists.
        /// </summary>
        public RegexFileFinder(string dirFullname, Regex regex)
        {
            _dirFullname = dirFullname;
            _regex = regex;
        }

        public IEnumerable<FileInfo> Find()
        {
            throw new NotImplementedException("RegexFileFinder.Find() is not implemented.");
        }
    }
}
