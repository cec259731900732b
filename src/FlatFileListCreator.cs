/*
 * Walks a directory tree depth-first, asking overridable hooks and events whether to keep each
 * file and subdirectory. Kept files become FlatFile objects sharing a chain of FlatDir parents;
 * they are added to an optional caller list and announced through FlatFileAdded. Within each
 * directory all files are handled before its subdirectories are entered. One args object per kind
 * is reused for every test and overwritten on the next.
 */
using System.Collections.Generic;
using System.IO;

namespace SYVANEX.FlatFileList
{
  // Delegates for events.
  public delegate void AcceptFileHandler(object sender, AcceptFileArgs e);
  public delegate void AcceptDirHandler(object sender, AcceptDirArgs e);
  public delegate void FlatFileEventHandler(object sender, FlatFile flatFile);
  public delegate void FlatDirEventHandler(object sender, FlatDir flatDir);

  /// <summary>
  /// Creates a flat file list from all files and sub directories of a root.
  /// </summary>
  public class FlatFileListCreator
  {
    private string rootDirectory;
    private bool scanSubdirectories;
    private IList<FlatFile>? fileList = new List<FlatFile>();
    /// <summary>
    /// ScanDir overwrites FileInfo and Accept on this shared object before each file test.
    /// </summary>
    private readonly AcceptFileArgs acceptFileArgs = new AcceptFileArgs();
    private readonly AcceptDirArgs acceptDirArgs = new AcceptDirArgs();

    #region Constructors

    public FlatFileListCreator()
    {
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Runs the walk with no list, so results arrive only through FlatFileAdded and FlatDirAdded.
    /// </summary>
    public void Scan(string rootDirectory, bool scanSubdirectories)
    {
      Traverse(rootDirectory, scanSubdirectories, null);
    }

    /// <summary>
    /// Clears the given list before filling it; a null list behaves like Scan.
    /// </summary>
    public void CreateList(string rootDirectory, bool scanSubdirectories, IList<FlatFile>? flatfileList)
    {
      Traverse(rootDirectory, scanSubdirectories, flatfileList);
    }

    #endregion Public Methods

    #region Virtual methods

    private void Traverse(string rootDirectory, bool scanSubdirectories, IList<FlatFile>? flatfileList)
    {
      fileList = flatfileList;
      this.rootDirectory = rootDirectory;
      this.scanSubdirectories = scanSubdirectories;
      // The caller's list is cleared even if the root then turns out to be missing.
      fileList?.Clear();

      // The root FlatDir has no parent, so files directly in it get their bare names as relative
      // paths.
      FlatDir rootDir = CreateFlatDir(this.rootDirectory, null!);

      DirectoryInfo root = new DirectoryInfo(rootDirectory);

      if (!root.Exists)
        throw new DirectoryNotFoundException("Directory not found: " + rootDirectory);

      ScanDir(root, rootDir);
    }

    /// <summary>
    /// Override to return a FlatDir subclass; the root is built here too, with a null parent.
    /// </summary>
    protected virtual FlatDir CreateFlatDir(string name, FlatDir parent)
    {
      return new FlatDir(name, parent);
    }

    protected virtual FlatFile CreateFlatFile(FileInfo fi, FlatDir parent)
    {
      return new FlatFile(fi, parent);
    }

    private void ScanDir(DirectoryInfo parentDirInfo, FlatDir parentDir)
    {
      foreach (var f in parentDirInfo.GetFiles())
      {
        acceptFileArgs.FileInfo = f;
        // Reset to true first so a rejection of the previous file does not carry over.
        acceptFileArgs.Accept = true;
        DoAcceptFile(this, acceptFileArgs);

        if (acceptFileArgs.Accept)
        {
          FlatFile flatFile = CreateFlatFile(f, parentDir);
          fileList?.Add(flatFile);
          OnFlatFileAdded(flatFile);
        }
      }
      if (scanSubdirectories)
      {
        foreach (var d in parentDirInfo.GetDirectories())
        {
          acceptDirArgs.Name = d.Name;
          acceptDirArgs.Accept = true;
          DoAcceptDir(this, acceptDirArgs);
          if (acceptDirArgs.Accept)
          {
            FlatDir flatDir = CreateFlatDir(d.Name, parentDir);
            // FlatDirAdded fires before this directory's own files are scanned.
            OnFlatDirAdded(flatDir);
            ScanDir(d, flatDir);
          }
        }
      }
    }

    #endregion Virtual methods

    #region OnXXX methods

    /// <summary>
    /// Raises the <see cref="E:FlatFileAdded" /> event after a flat file was added.
    /// </summary>
    /// <param name="flatFile">The flat file.</param>
    public event FlatFileEventHandler? FlatFileAdded;
    protected virtual void OnFlatFileAdded(FlatFile flatFile)
    {
      FlatFileAdded?.Invoke(this, flatFile);
    }

    /// <summary>
    /// Raises the <see cref="E:FlatDirAdded" /> event after a flat dir has been added.
    /// </summary>
    /// <param name="flatDir">The flat dir.</param>
    public event FlatDirEventHandler? FlatDirAdded;
    protected virtual void OnFlatDirAdded(FlatDir flatDir)
    {
      FlatDirAdded?.Invoke(this, flatDir);
    }

    /// <summary>
    /// Occurs when a file is ready for file acceptance test
    /// </summary>
    public event AcceptFileHandler? AcceptFile;
    protected virtual void DoAcceptFile(object sender, AcceptFileArgs e)
    {
      // Handlers get the shared field, the same object ScanDir passes as e, so they see and may
      // change a verdict an override set before calling base.
      AcceptFile?.Invoke(this, acceptFileArgs);
    }

    /// <summary>
    /// Occurs when a directory is ready for directory acceptance test
    /// </summary>
    public event AcceptDirHandler? AcceptDir;
    protected virtual void DoAcceptDir(object sender, AcceptDirArgs e)
    {
      AcceptDir?.Invoke(this, acceptDirArgs);
    }

    #endregion OnXXX methods
  }
}
