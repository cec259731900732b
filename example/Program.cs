using System;
using System.Collections.Generic;
using System.IO;

namespace SYVANEX.FlatFileList.Example
{
    /// <summary>
    /// Lists the files of FOLDER and its subfolders, filtered by extension when any are given
    /// (without a dot), sorted by the given mode.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !Enum.TryParse(args[1], out FlatFileSortMode mode))
            {
                Console.Error.WriteLine("Usage: dotnet run --project example -- FOLDER Path|Name|Time|Size [EXT...]");
                return 2;
            }

            FlatFileListCreator creator = args.Length > 2
                ? new FlatFileListByExtensionsCreator { Extensions = args[2..] }
                : new FlatFileListCreator();
            var list = new List<FlatFile>();
            try
            {
                creator.CreateList(args[0], true, list);
            }
            catch (DirectoryNotFoundException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            list.Sort(new FlatFileComparer(mode, false, false));
            foreach (var f in list)
                Console.WriteLine($"{f.GetRelativePath()}\t{f.Size}\t{f.ModificationTime:yyyy-MM-dd HH:mm:ss}");
            return 0;
        }
    }
}
