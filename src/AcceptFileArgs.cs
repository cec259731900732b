/*
 * Lets acceptance handlers reject a file by clearing Accept.
 */
using System;
using System.IO;

namespace SYVANEX.FlatFileList
{
    public class AcceptFileArgs : EventArgs
    {
        public FileInfo FileInfo { get; set; }
        public bool Accept { get; set; }
  }
}
