/*
 * Snapshots a file's name, last write time and length when built, and derives its paths from the
 * parent FlatDir on each call.
 */
using System;
using System.IO;

namespace SYVANEX.FlatFileList
{
    public class FlatFile
    {
        private string name;
        private readonly DateTime modificationTime;
        private readonly long size;
        private readonly FlatDir? parentDir;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public DateTime ModificationTime
        {
            get { return modificationTime; }
        }

        public long Size
        {
            get { return size; }
        }

        public FlatDir? ParentDir
        {
            get { return parentDir; }
        }

        /// <summary>
        /// Time and length are read from the FileInfo once here, so later changes on disk are not
        /// reflected.
        /// </summary>
        public FlatFile(FileInfo fi, FlatDir? parent)
        {
            name = fi.Name;
            modificationTime = fi.LastWriteTime;
            size = fi.Length;
            parentDir = parent;
        }

        /// <summary>
        /// Needs a non-null parent; paths are combined on every call, so a new Name changes the
        /// result.
        /// </summary>
        public string GetFullPath()
        {
            return Path.Combine(parentDir!.FullPath, name);
        }

        public string GetRelativePath()
        {
            return Path.Combine(parentDir!.RelativePath, name);
        }
    }
}
