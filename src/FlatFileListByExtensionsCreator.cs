using System.IO;
using System.Linq;

namespace SYVANEX.FlatFileList
{
  /// <summary>
  /// Creates a flat file list from all files which have an extension from a given list.
  /// </summary>
  public class FlatFileListByExtensionsCreator : FlatFileListCreator
  {
    public string[] Extensions { get; set; }
    public bool CaseSensitive { get; set; }

    /// <summary>
    /// Sets Accept from the extension first, so AcceptFile handlers run after it and can override
    /// the result.
    /// </summary>
    protected override void DoAcceptFile(object sender, AcceptFileArgs e)
    {
      e.Accept = AcceptFileByExtension(e.FileInfo.Name);
      base.DoAcceptFile(sender, e);
    }

    /// <summary>
    /// Compares the extension without its dot against each entry, so entries must be given without
    /// a dot, e.g. "txt".
    /// </summary>
    public bool AcceptFileByExtension(string fileName)
    {
      // An empty list accepts no file at all; a null list throws.
      if (Extensions.Length > 0)
      {
        string ext = Path.GetExtension(fileName);
        // A name ending in a bare dot or with no extension gets an empty extension, which only an
        // empty entry matches.
        ext = ext.Length < 2 ? string.Empty : ext.Substring(1);

        foreach (var str in Extensions)
        {
          if (string.Compare(ext, str, !CaseSensitive) == 0)
          {
            return true;
          }
        }
      }
      return false;
    }
  }
}
