/*
 * Orders FlatFile objects by relative path, name, modification time or size, breaking ties in the
 * last three by relative path.
 */
using System;
using System.Collections.Generic;

namespace SYVANEX.FlatFileList
{
    public enum FlatFileSortMode { Path, Name, Time, Size }

    public class FlatFileComparer : IComparer<FlatFile>
    {
        public FlatFileSortMode Mode { get; set; }
        public bool Reverse { get; set; }
        public bool IgnoreCase { get; set; }

        /// <summary>
        /// Defaults sort by Path, ascending and case-sensitive.
        /// </summary>
        public FlatFileComparer()
        {
        }

        public FlatFileComparer(FlatFileSortMode mode, bool reverse, bool ignoreCase)
        {
            Mode = mode;
            Reverse = reverse;
            IgnoreCase = ignoreCase;
        }

        public virtual int Compare(FlatFile x, FlatFile y)
        {
            int res = 0;

            // For Name, Time and Size a tie jumps to the Path case, so two 10-byte files at a/x
            // and b/x compare negative.
            switch (Mode)
            {
                case FlatFileSortMode.Path:
                    // IgnoreCase is passed straight to string.Compare, which compares using the
                    // current culture.
                    res = string.Compare(x.GetRelativePath(), y.GetRelativePath(),
                      IgnoreCase);
                    break;
                case FlatFileSortMode.Name:
                    res = string.Compare(x.Name, y.Name, IgnoreCase);
                    if (res != 0)
                        break;
                    goto case FlatFileSortMode.Path;
                case FlatFileSortMode.Time:
                    res = DateTime.Compare(x.ModificationTime, y.ModificationTime);
                    if (res != 0)
                        break;
                    goto case FlatFileSortMode.Path;
                case FlatFileSortMode.Size:
                    res = x.Size.CompareTo(y.Size);
                    if (res != 0)
                        break;
                    goto case FlatFileSortMode.Path;
            }

            // Negation also flips the path tie-break, so Reverse gives a fully descending order.
            if (Reverse)
                res = -res;

            return res;
        }
    }
}
