using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A node of the shell's folder tree over the disk, the model of the PluginPaths generation (the
    /// file selection strip, the path line editor and VShellTextParser walk it): a folder, or an
    /// entry of a folder's set. An entry's Kind is the set it belongs to and its Data tells its name
    /// (PathContext for a file, NodeRecord for a folder). A dependency object, as the strip's
    /// selection events carry it as their element.
    /// </summary>
    public partial class TreeItem : DependencyObject
    {
        private ObservableCollection<TreeItem> containers = null;

        public string Name { get; set; }
        public string FullName { get; set; }
        public ElementKind Kind { get; set; }
        public TreeItem Parent { get; set; }
        public object Data { get; set; }
        public bool IsExpanded { get; set; }

        /// <summary>
        /// The folder's sets, made when first asked for: its files (FileSet) and its folders
        /// (FolderSet); each is read when loaded.
        /// </summary>
        public ObservableCollection<TreeItem> Containers
        {
            get
            {
                if (containers == null)
                    containers = new ObservableCollection<TreeItem> { new FileNode(this, ElementKind.FileSet), new FileNode(this, ElementKind.FolderSet) };
                return containers;
            }
        }
    }

    /// <summary>
    /// One set of a folder: its files (FileSet) or its folders (FolderSet), read from the disk by
    /// BeginLoad.
    /// </summary>
    public class FileNode : TreeItem
    {
        private readonly ObservableCollection<TreeItem> entries = new ObservableCollection<TreeItem>();

        public FileNode(TreeItem folder, ElementKind kind)
        {
            Parent = folder;
            Kind = kind;
            Name = folder.Name;
            FullName = folder.FullName;
        }

        public ObservableCollection<TreeItem> Entries
        {
            get { return entries; }
        }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Reads the set's entries, sorted by name, on the calling thread, so the load has completed
        /// (and the callback has run) when BeginLoad returns.
        /// </summary>
        public IAsyncResult BeginLoad(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            entries.Clear();
            string[] paths = Kind == ElementKind.FileSet ? Directory.GetFiles(FullName) : Directory.GetDirectories(FullName);
            foreach (string path in paths.OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
            {
                string name = Path.GetFileName(path);
                object data;
                if (Kind == ElementKind.FileSet)
                    data = new PathContext { Path = name };
                else
                {
                    string suffix = Path.GetExtension(name);
                    data = new NodeRecord { BaseName = Path.GetFileNameWithoutExtension(name), Suffix = suffix == "" ? null : suffix };
                }
                entries.Add(new TreeItem { Name = name, FullName = path, Kind = Kind, Parent = Parent, Data = data });
            }
            IsLoaded = true;
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = state;
            if (callback != null)
                callback(result);
            return result;
        }
    }

    /// <summary>
    /// A root of the folder tree: a named folder of the disk, its folder item (Items[0]) and its head,
    /// whose ParentToken gives the separator the root's paths are written with (the disk's).
    /// </summary>
    public class FolderNode
    {
        public FolderNode(string name, string directory)
        {
            Name = name;
            Items = new ObservableCollection<TreeItem> { new TreeItem { Name = name, FullName = directory, Kind = ElementKind.FolderSet } };
            Header = new TreeItem { Name = name, Data = new ParentToken { Separator = Path.DirectorySeparatorChar.ToString() } };
        }

        public string Name { get; set; }
        public ObservableCollection<TreeItem> Items { get; private set; }
        public TreeItem Header { get; private set; }
    }

    /// <summary>The name of a file entry.</summary>
    public class PathContext
    {
        public string Path { get; set; }
    }

    /// <summary>The name of a folder entry: its base and its suffix (the extension, null when none).</summary>
    public class NodeRecord
    {
        public string BaseName { get; set; }
        public string Suffix { get; set; }
    }
}
