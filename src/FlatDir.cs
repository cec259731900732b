/*
 * Models one scanned directory as a link to its parent, deriving full and relative paths from that
 * chain and caching them.
 */
using System.IO;

namespace SYVANEX.FlatFileList
{
    public class FlatDir
    {
        private readonly FlatDir? parentDir;
        private readonly string name;
        private string? fullPath;
        private string? relativePath;

        public FlatDir(string name, FlatDir? parent)
        {
            this.name = name;
            parentDir = parent;
        }

        public string FullPath
        {
            get
            {
                if (fullPath == null)
                {
                    // The root keeps its given path, and a child a under root /data caches
                    // /data/a.
                    fullPath = parentDir == null ? name : Path.Combine(parentDir.FullPath, name);
                }
                return fullPath;
            }
        }

        public string RelativePath
        {
            get
            {
                if (relativePath == null)
                {
                    // The root's relative path is empty, so a child a yields just a.
                    relativePath = parentDir == null ? string.Empty : Path.Combine(parentDir.RelativePath, name);
                }
                return relativePath;
            }
        }
    }
}
