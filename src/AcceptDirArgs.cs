/*
 * Lets acceptance handlers reject a subdirectory by clearing Accept.
 */
using System;

namespace SYVANEX.FlatFileList
{
    public class AcceptDirArgs : EventArgs
    {
        public string Name { get; set; }
        public bool Accept { get; set; }
    }
}
