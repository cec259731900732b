/*
 * Tests for the recursive file lister, its extension-filtering variant and the sort comparer, each
 * run against a fresh temporary tree. The constructor creates the tree and Dispose deletes it.
 * Write builds files of known size and modification time, and Paths runs a creator and returns its
 * relative paths in ordinal order, so the assertions do not depend on enumeration order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SYVANEX.FlatFileList.Tests
{
    public class FlatFileListTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp folder gives every test instance its own tree, since xUnit
        /// creates one instance per test and disposes it afterwards.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public FlatFileListTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private void Write(string relativePath, int size = 1, int minutes = 0)
        {
            string path = Path.Combine(root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllBytes(path, new byte[size]);
            // A fixed base time plus whole minutes makes time ordering deterministic, independent
            // of when the test runs.
            File.SetLastWriteTime(path, new DateTime(2026, 1, 1).AddMinutes(minutes));
        }

        private List<string> Paths(FlatFileListCreator creator, bool scanSubdirectories = true, List<FlatFile>? list = null)
        {
            list ??= new List<FlatFile>();
            creator.CreateList(root, scanSubdirectories, list);
            return list.Select(f => f.GetRelativePath()).OrderBy(p => p, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void CreateListListsTheTreeAndRaisesFlatFileAdded()
        {
            Write("a.txt");
            Write(Path.Combine("sub", "b.txt"));
            var creator = new FlatFileListCreator();
            int added = 0;
            creator.FlatFileAdded += (s, f) => added++;
            // The list starts with a stale entry, yet the assertion expects exactly the two
            // scanned files, so CreateList must not leave earlier contents in place.
            var list = new List<FlatFile> { new FlatFile(new FileInfo(Path.Combine(root, "a.txt")), null) };

            Assert.Equal(new[] { "a.txt", Path.Combine("sub", "b.txt") }, Paths(creator, true, list));
            Assert.All(list, f => Assert.StartsWith(root, f.GetFullPath()));
            Assert.Equal(2, added);
            Assert.Equal(new[] { "a.txt" }, Paths(creator, false));

            // Scan, and CreateList with a null list, still raise FlatFileAdded.
            added = 0;
            creator.Scan(root, true);
            creator.CreateList(root, true, null);
            // Scan raises two events and CreateList with a null list raises two more, for four in
            // total.
            Assert.Equal(4, added);
        }

        [Fact]
        public void AcceptHandlersDropFilesAndSkipSubtrees()
        {
            Write("a.txt");
            Write("b.txt");
            Write(Path.Combine("sub", "c.txt"));
            Write(Path.Combine("sub", "deeper", "d.txt"));
            var creator = new FlatFileListCreator();
            creator.AcceptFile += (s, e) => e.Accept = e.FileInfo.Name != "a.txt";
            // Rejecting "sub" also drops sub/deeper/d.txt, because a rejected folder is not
            // descended into.
            creator.AcceptDir += (s, e) => e.Accept = e.Name != "sub";

            Assert.Equal(new[] { "b.txt" }, Paths(creator));
        }

        [Fact]
        public void FlatDirAddedReportsEachAcceptedSubfolder()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
            Directory.CreateDirectory(Path.Combine(root, "skip"));
            var creator = new FlatFileListCreator();
            creator.AcceptDir += (s, e) => e.Accept = e.Name != "skip";
            var dirs = new List<string>();
            creator.FlatDirAdded += (s, d) => dirs.Add(d.RelativePath);

            creator.Scan(root, true);

            // The skipped folder is not reported, and the nested folder's relative path includes
            // its parent.
            Assert.Equal(new[] { "sub", Path.Combine("sub", "deeper") }, dirs);
        }

        [Fact]
        public void ExtensionsCreatorFiltersByExtension()
        {
            Write("a.TXT");
            Write("b.txt");
            Write("c");
            Write("d.log");
            var creator = new FlatFileListByExtensionsCreator { Extensions = new[] { "txt" } };
            Assert.Equal(new[] { "a.TXT", "b.txt" }, Paths(creator));

            creator.CaseSensitive = true;
            Assert.Equal(new[] { "b.txt" }, Paths(creator));

            // An empty extension matches only files without an extension, here "c".
            creator.Extensions = new[] { "" };
            Assert.Equal(new[] { "c" }, Paths(creator));

            // An empty extension array matches no file at all.
            creator.Extensions = new string[0];
            Assert.Empty(Paths(creator));

            creator.Extensions = new[] { "log" };
            // The handler inverts e.Accept, so it receives the extension filter's verdict already
            // set. With "log" and case sensitivity on, the inversion keeps every file except
            // d.log.
            creator.AcceptFile += (s, e) => e.Accept = !e.Accept;
            Assert.Equal(new[] { "a.TXT", "b.txt", "c" }, Paths(creator));
        }

        [Theory]
        [InlineData(FlatFileSortMode.Path, false, "a.txt", "b.txt", "sub/a.txt")]
        [InlineData(FlatFileSortMode.Name, false, "a.txt", "sub/a.txt", "b.txt")]
        [InlineData(FlatFileSortMode.Time, false, "b.txt", "sub/a.txt", "a.txt")]
        [InlineData(FlatFileSortMode.Size, false, "sub/a.txt", "a.txt", "b.txt")]
        [InlineData(FlatFileSortMode.Time, true, "a.txt", "sub/a.txt", "b.txt")]
        public void ComparerSortsByModeWithPathTieBreak(FlatFileSortMode mode, bool reverse, params string[] expected)
        {
            // b.txt has size 2 and minute 1, a.txt size 2 and minute 2, and sub/a.txt size 1 and
            // minute 1. Ties fall back to the path. For Time, b.txt and sub/a.txt tie at minute 1,
            // and "b.txt" sorts before "sub/a.txt". With reverse, that tie order flips as well.
            Write("b.txt", 2, 1);
            Write("a.txt", 2, 2);
            Write(Path.Combine("sub", "a.txt"), 1, 1);
            var list = new List<FlatFile>();
            new FlatFileListCreator().CreateList(root, true, list);

            list.Sort(new FlatFileComparer(mode, reverse, false));

            Assert.Equal(expected.Select(p => p.Replace('/', Path.DirectorySeparatorChar)),
                list.Select(f => f.GetRelativePath()));
        }

        [Fact]
        public void ComparerIgnoreCase()
        {
            Write("a.txt");
            Write("A.txt");
            var list = new List<FlatFile>();
            new FlatFileListCreator().CreateList(root, false, list);

            Assert.NotEqual(0, new FlatFileComparer(FlatFileSortMode.Name, false, false).Compare(list[0], list[1]));
            // The third constructor argument makes the Name comparison ignore case.
            Assert.Equal(0, new FlatFileComparer(FlatFileSortMode.Name, false, true).Compare(list[0], list[1]));
        }

        [Fact]
        public void MissingRootThrowsBeforeAnyEvent()
        {
            var creator = new FlatFileListCreator();
            int events = 0;
            creator.AcceptFile += (s, e) => events++;
            creator.AcceptDir += (s, e) => events++;

            Assert.Throws<DirectoryNotFoundException>(() => creator.Scan(Path.Combine(root, "none"), true));
            // The missing root is reported before any accept handler runs.
            Assert.Equal(0, events);
        }
    }
}
