using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The view model of one security store entry while SecurityStorageSettingsDialog edits it: its kind,
    /// the store and node chosen for it, and the texts the dialog shows (Name, Path, RelativePath, FileName).
    /// A store record keeps an entry as Title and four settings; the four settings are the entry's four
    /// texts in the dialog's order: Name, Path, RelativePath, FileName (our choice: the code gives the
    /// settings no names).
    /// </summary>
    public class CategoryLabels : INotifyPropertyChanged
    {
        /// <summary>The store entry kinds offered for choice, with their texts (filled when the shell loads).</summary>
        public static ObservableCollection<CategoryLabel> Labels { get; set; }

        private StoreKinds.EntryKind entryKind;
        private string title;
        private string name;
        private string path;
        private string relativePath;
        private string fileName;
        private string nodeName;
        private int depth;
        private BackupStore fileSource;
        private VShellNode selectedNode;

        /// <param name="isExisting">True for an entry read from a stored record (the editor's initial entry),
        /// false for a new one that the dialog fills.</param>
        public CategoryLabels(bool isExisting)
        {
            IsExisting = isExisting;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>True when the entry was read from a stored record.</summary>
        public bool IsExisting { get; private set; }

        public StoreKinds.EntryKind EntryKind
        {
            get { return entryKind; }
            set { entryKind = value; OnPropertyChanged("EntryKind"); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>The chosen store's (or node's) name.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>The chosen store's path.</summary>
        public string Path
        {
            get { return path; }
            set { path = value; OnPropertyChanged("Path"); }
        }

        /// <summary>The chosen node's path below the store.</summary>
        public string RelativePath
        {
            get { return relativePath; }
            set { relativePath = value; OnPropertyChanged("RelativePath"); }
        }

        /// <summary>The entry's file name (without ".xdb").</summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; OnPropertyChanged("FileName"); }
        }

        /// <summary>The name of the node last expanded in the dialog's tree.</summary>
        public string NodeName
        {
            get { return nodeName; }
            set { nodeName = value; OnPropertyChanged("NodeName"); }
        }

        /// <summary>The chosen store's index in VirtualShellManager.Stores.</summary>
        public int Depth
        {
            get { return depth; }
            set { depth = value; OnPropertyChanged("Depth"); }
        }

        /// <summary>The stores offered for the kind (named folders).</summary>
        public ObservableCollection<BackupStore> Observers { get; set; }

        /// <summary>The store the entry is in.</summary>
        public BackupStore FileSource
        {
            get { return fileSource; }
            set { fileSource = value; OnPropertyChanged("FileSource"); }
        }

        /// <summary>The nodes chosen in the dialog (the list its templates show).</summary>
        public ObservableCollection<VShellNode> SelectedNodes { get; set; }

        /// <summary>The node the entry points at.</summary>
        public VShellNode SelectedNode
        {
            get { return selectedNode; }
            set { selectedNode = value; OnPropertyChanged("SelectedNode"); }
        }

        public string FirstValue { get { return Name; } set { Name = value; } }
        public string SecondValue { get { return Path; } set { Path = value; } }
        public string ThirdValue { get { return RelativePath; } set { RelativePath = value; } }
        public string FourthValue { get { return FileName; } set { FileName = value; } }

        /// <summary>
        /// What the dialog ends with on Apply: true once the entry names something (a store or a node),
        /// otherwise false, so Apply without a choice ends as a cancel.
        /// </summary>
        public bool? dialogResults
        {
            get { return !string.IsNullOrEmpty(Name) || SelectedNode != null; }
        }

        /// <summary>
        /// The store the entry's settings name (the store whose Name is the entry's Name), found by
        /// BeginPrepare; null when no store of the shell has that name.
        /// </summary>
        public BackupStore Request { get; private set; }

        /// <summary>Copies the entry (kind, texts, store and node choice) into another one.</summary>
        public void CopyTo(CategoryLabels other)
        {
            other.EntryKind = EntryKind;
            other.Title = Title;
            other.Name = Name;
            other.Path = Path;
            other.RelativePath = RelativePath;
            other.FileName = FileName;
            other.NodeName = NodeName;
            other.Depth = Depth;
            other.FileSource = FileSource;
            other.SelectedNode = SelectedNode;
            if (other.SelectedNodes != null && SelectedNodes != null)
            {
                other.SelectedNodes.Clear();
                foreach (VShellNode node in SelectedNodes)
                    other.SelectedNodes.Add(node);
            }
        }

        /// <summary>
        /// Looks up the store the entry's settings name among the shell's stores (Request, its index as
        /// Depth, and FileSource), then calls back on the dispatcher.
        /// </summary>
        public void BeginPrepare(AsyncCallback callback)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(new Action(() =>
            {
                Request = null;
                if (VirtualShellManager.Stores != null && Name != null)
                {
                    for (int idx = 0; idx < VirtualShellManager.Stores.Count; idx++)
                        if (VirtualShellManager.Stores[idx].Name == Name)
                        {
                            Request = VirtualShellManager.Stores[idx];
                            Depth = idx;
                            FileSource = Request;
                            break;
                        }
                }
                if (callback != null) callback(null);
            }));
        }

        /// <summary>
        /// Loads the requested store's FilePath operation and takes its first node as SelectedNode (as the
        /// dialog does when a store is picked); calls back with true when a node was found.
        /// </summary>
        public void LoadRequest(Action<object, bool> callback)
        {
            if (Request == null)
            {
                callback(this, false);
                return;
            }
            Request.Source.Refresh();
            DispatchedOperation operation = Request.Source.Nodes.Where(d => d.Kind == NodeKind.FilePath).SingleOrDefault() as DispatchedOperation;
            if (operation == null)
            {
                callback(this, false);
                return;
            }
            Action done = () =>
            {
                SelectedNode = operation.Children.FirstOrDefault() as VShellNode;
                if (SelectedNodes != null && SelectedNode != null)
                {
                    SelectedNodes.Clear();
                    SelectedNodes.Add(SelectedNode);
                }
                callback(this, SelectedNode != null);
            };
            if (!operation.IsLoaded)
                operation.BeginLoad(Dispatcher.CurrentDispatcher, result => done());
            else
                done();
        }
    }

    /// <summary>
    /// One store entry kind as offered for choice: the kind's name (StoreKinds.EntryKind) and its text.
    /// </summary>
    public class CategoryLabel
    {
        public CategoryLabel(string entryKind, string text)
        {
            StoreKinds.EntryKind kind;
            EntryKind = System.Enum.TryParse(entryKind, out kind) ? StoreKinds.SettingsKindOf(kind).ToString() : entryKind;
            Text = text;
        }

        /// <summary>
        /// The name of the kind as the settings dialog parses it back (a StoreKinds.EntryKind of the dialog's
        /// names: the hub's kinds are handed on under those).
        /// </summary>
        public string EntryKind { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
