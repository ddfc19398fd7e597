/*
 * Builds file paths as strings. RelativePathTo matches leading directory segments
 * case-insensitively and climbs with ".." from the start directory. Merge and AppendEndSlash add
 * "/" only when the path does not already end in a slash.
 */
using System;
using System.IO;
using System.Collections.Specialized;

namespace LorraLin.Interface.Core
{
    internal class PathUtil
    {
        public static string RelativePathTo(string fromDirectory, string toPath)
        {
            if (fromDirectory == null)
                throw new ArgumentNullException("fromDirectory");

            if (toPath == null)
                throw new ArgumentNullException("toPath");

            bool isRooted = Path.IsPathRooted(fromDirectory) && Path.IsPathRooted(toPath);

            if (isRooted)
            {
                // Different roots, such as C:\ and D:\, allow no relative path, so toPath is
                // returned unchanged.
                bool isDifferentRoot = string.Compare(Path.GetPathRoot(fromDirectory), Path.GetPathRoot(toPath), true) != 0;

                if (isDifferentRoot)
                    return toPath;
            }

            StringCollection relativePath = new StringCollection();
            // Splits only on Path.DirectorySeparatorChar. On Windows, '/' stays inside a segment.
            string[] fromDirectories = fromDirectory.Split(Path.DirectorySeparatorChar);

            string[] toDirectories = toPath.Split(Path.DirectorySeparatorChar);

            int length = Math.Min(fromDirectories.Length, toDirectories.Length);
            // Stays -1 when even the first segments differ, and toPath is then returned as is.
            int lastCommonRoot = -1;

            // find common root
            for (int x = 0; x < length; x++)
            {
                if (string.Compare(fromDirectories[x], toDirectories[x], true) != 0)
                    break;

                lastCommonRoot = x;
            }

            if (lastCommonRoot == -1)
                return toPath;

            // add relative folders in from path
            for (int x = lastCommonRoot + 1; x < fromDirectories.Length; x++)
                if (fromDirectories[x].Length > 0)
                    relativePath.Add("..");

            // add to folders to path
            for (int x = lastCommonRoot + 1; x < toDirectories.Length; x++)
                relativePath.Add(toDirectories[x]);

            // create relative path
            string[] relativeParts = new string[relativePath.Count];
            relativePath.CopyTo(relativeParts, 0);

            string newPath = string.Join(Path.DirectorySeparatorChar.ToString(), relativeParts);

            return newPath;
        }

        internal static string Merge(string a, string b)
        {
            // Merge("dir", "x") gives "dir/x", and Merge("dir\", "x") gives "dir\x". A leading
            // slash on b is not removed.
            if (a.EndsWith(@"\") || a.EndsWith("/")) return a + b;
            return a + "/" + b;
        }

        internal static string AppendEndSlash(string path)
        {
            if (path.EndsWith(@"\") || path.EndsWith("/")) return path;
            return path + "/";
        }
    }
}
