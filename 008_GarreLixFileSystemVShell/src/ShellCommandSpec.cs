using System.Collections.Generic;
using System.IO;

namespace GarreLix.FileSystem.VShell
{
    // The shell's level-0 item specs and query conditions, written from their caller (012's EmailFileBrowser, which
    // hands them to ShellBrowser). None of them touches a WPF type, so the listing runs without PresentationCore.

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
        /// </summary>
        public static List<ShellFolderItem> Load(string rootDir, IEnumerable<ShellCommandSpec> level0, bool allLevels)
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
                        items.Add(FromFolder(full, allLevels));
                }
            }
            return items;
        }

        static ShellFolderItem FromFolder(string path, bool allLevels)
        {
            // "D:\Mail\" is named "Mail"; a drive root keeps its whole path.
            string name = Path.GetFileName(path.TrimEnd('\\', '/'));
            var item = new ShellFolderItem { Name = name == "" ? path : name, FullPath = path,
                Folders = new List<ShellFolderItem>(), Files = new List<ShellFolderItem>() };
            if (allLevels)
                foreach (var dir in Directory.GetDirectories(path))
                    item.Folders.Add(FromFolder(dir, true));
            foreach (var file in Directory.GetFiles(path))
                item.Files.Add(new ShellFolderItem { Name = Path.GetFileName(file), FullPath = file });
            return item;
        }
    }
}
