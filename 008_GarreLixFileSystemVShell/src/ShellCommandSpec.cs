using System;
using System.Collections.Generic;
using System.IO;
using AccessKeyEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;

namespace GarreLix.FileSystem.VShell
{
    // The shell's level-0 item specs and query conditions, written from their caller (012's EmailFileBrowser, which
    // hands them to ShellBrowser). None of them touches a WPF type, so the listing runs without PresentationCore; the
    // filter that DBSQLWHR gives the listing (ShellFileFilter, over 005's WPF filter nodes) is handed in already compiled.

    /// <summary>
    /// What a level-0 item of the shell stands for: a plain text value, or the folders (paths) that the catalogue
    /// query reads over the shell's connection.
    /// </summary>
    public enum ShellOperation
    {
        stringval,
        connectionstringId
    }

    /// <summary>
    /// The folders that a level-0 item carries.
    /// </summary>
    public class ShellPathArgs
    {
        public ShellPathArgs(string[] paths)
        {
            Paths = paths;
        }
        public string[] Paths { get; private set; }
    }

    /// <summary>
    /// One level-0 item of the shell: its operation and, for the folders, their paths (null for none).
    /// </summary>
    public class ShellCommandSpec
    {
        public ShellCommandSpec(ShellOperation operation, ShellPathArgs args)
        {
            Operation = operation;
            Args = args;
        }
        public ShellOperation Operation { get; private set; }
        public ShellPathArgs Args { get; private set; }
    }

    /// <summary>
    /// A condition that the shell keeps for the catalogue query of one operation's items (ShellBrowser.SetPrerequisiteFileCond).
    /// Not 005's GarreLix.FileSystem.UI.FileSystemVShellDB.ShellCommand, which is a routed command holder.
    /// </summary>
    public class ShellCommand
    {
        public int ESTLevel { get; set; }
        public bool ExpandMirror { get; set; }
    }

    /// <summary>
    /// A folder or file that ShellBrowser lists: a level-0 folder, a folder below it, or a file.
    /// </summary>
    public class ShellFolderItem
    {
        public string Name { get; private set; }
        public string FullPath { get; private set; }
        public List<ShellFolderItem> Folders { get; private set; }
        public List<ShellFolderItem> Files { get; private set; }

        /// <summary>
        /// The level-0 folders that the specs carry (a relative path is taken under rootDir; a folder that does not
        /// exist is left out), each with its files, and with its folders below it, to every level, when allLevels.
        /// With a fileFilter, a file is listed only when the record made for it (RecordOf) passes the filter.
        /// </summary>
        public static List<ShellFolderItem> Load(string rootDir, IEnumerable<ShellCommandSpec> level0, bool allLevels,
            Func<AccessKeyEntry, bool> fileFilter = null)
        {
            var items = new List<ShellFolderItem>();
            if (level0 == null)
                return items;
            foreach (var spec in level0)
            {
                if (spec == null || spec.Args == null || spec.Args.Paths == null)
                    continue;
                foreach (var path in spec.Args.Paths)
                {
                    string full = Path.Combine(rootDir ?? "", path);
                    if (Directory.Exists(full))
                        items.Add(FromFolder(full, allLevels, fileFilter));
                }
            }
            return items;
        }

        static ShellFolderItem FromFolder(string path, bool allLevels, Func<AccessKeyEntry, bool> fileFilter)
        {
            // "D:\Mail\" is named "Mail"; a drive root keeps its whole path.
            string name = Path.GetFileName(path.TrimEnd('\\', '/'));
            var item = new ShellFolderItem { Name = name == "" ? path : name, FullPath = path,
                Folders = new List<ShellFolderItem>(), Files = new List<ShellFolderItem>() };
            if (allLevels)
                foreach (var dir in Directory.GetDirectories(path))
                    item.Folders.Add(FromFolder(dir, true, fileFilter));
            foreach (var file in Directory.GetFiles(path))
                if (fileFilter == null || fileFilter(RecordOf(new FileInfo(file))))
                    item.Files.Add(new ShellFolderItem { Name = Path.GetFileName(file), FullPath = file });
            return item;
        }

        /// <summary>
        /// The catalogue record (FileSys.FileNode, under the column names of 005's file filter root FileFilterGroup)
        /// of a file on the disk: its name, size, extension (with the dot, as Path gives it), times (UTC, as the
        /// filter's time fields read them) and attributes. FileID and the columns that only the catalogue keeps
        /// (HasBackup, IsUptodate, MimeType, VisitPriority, LastStay, LastVisit) stay empty (our choice: the disk has
        /// no value for them).
        /// </summary>
        public static AccessKeyEntry RecordOf(FileInfo file)
        {
            FileAttributes a = file.Attributes;
            return new AccessKeyEntry
            {
                __1325259344 = file.Name,                  // NameOfFile
                __446967716 = file.Length,                 // FileSize
                __1301504490 = file.Extension,             // FileExt
                __1124629653 = file.CreationTimeUtc,       // CreateTime
                __2089201813 = file.LastAccessTimeUtc,     // LastAccess
                _1879829469 = file.LastWriteTimeUtc,       // LastWrite
                __1539410377 = false,                      // IsDirectory
                _1278711427 = true,                        // FileExists
                IsReadOnly = (a & FileAttributes.ReadOnly) != 0,
                __834638788 = (a & FileAttributes.Archive) != 0,             // IsArchive
                __1149270320 = (a & FileAttributes.Compressed) != 0,         // IsCompressed
                _1906627346 = (a & FileAttributes.Device) != 0,              // IsDevice
                __1455719150 = (a & FileAttributes.Encrypted) != 0,          // IsEncrypted
                _226531243 = (a & FileAttributes.Hidden) != 0,               // IsHidden
                __1947635438 = (a & FileAttributes.Normal) != 0,             // IsNormal
                __208263238 = (a & FileAttributes.NotContentIndexed) != 0,   // IsNotContentIndexed
                _575200213 = (a & FileAttributes.Offline) != 0,              // IsOffline
                _685334087 = (a & FileAttributes.ReparsePoint) != 0,         // IsReparsePoint
                _258222084 = (a & FileAttributes.SparseFile) != 0,           // IsSparseFile
                _1349288798 = (a & FileAttributes.System) != 0,              // IsSystem
                _1614066864 = (a & FileAttributes.Temporary) != 0,           // IsTemporary
            };
        }
    }
}
