using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The shell's host window, written from its caller (012's EmailFileBrowser, and through it 014's BrowserAgent).
    /// When the shell's database can be reached, its content is the shell's top control (FileSelectionStrip over
    /// VirtualShellManager: stores, node tree, the chosen folder's folders and files); the window starts the shell
    /// and the strip opens ROOTDIR once the shell has loaded. Otherwise the shell's model has no source, and the window lists the disk itself: the
    /// level-0 folders (USERLEVEL0ITEMS, under ROOTDIR) in a tree, the files of the chosen folder in a list. Either
    /// way DBSQLWHR filters the files through the shell's filter language.
    /// A close by the user only hides the window, so that the caller's next Open shows it again (EditDone and
    /// closefinal tell the caller); Closex closes it for good, stops the shell it started and ends its thread's
    /// dispatcher.
    /// </summary>
    public partial class ShellBrowser : Window
    {
        public ShellBrowser()
        {
            InitializeComponent();
        }

        /// <summary>Raised when the window is closed, by the user (hidden) or by Closex.</summary>
        public Action closefinal;
        /// <summary>Raised when the user is done with the window and it is hidden.</summary>
        public Action EditDone;

        /// <summary>What the items are, shown above the list (e.g. "Messages").</summary>
        public string DISPLAYTYPECONTROLSIN
        {
            get { return HeaderText.Text; }
            set { HeaderText.Text = value; }
        }
        public string ROOTDIR { get; set; }
        /// <summary>
        /// The filter-language text of the catalogue query (e.g. FileExt == ".eml"). Only the files whose records pass
        /// it are listed (ShellFileFilter: 005's QueryParser over the file filter root FileFilterGroup, ToExpression
        /// over the records ShellFolderItem.RecordOf makes for the files), read afresh each time the window is shown:
        /// over the disk by ShellFolderItem.Load, in the shell's strip by its folders' File sets
        /// (DispatchedOperation.FileFilter).
        /// </summary>
        public string DBSQLWHR { get; set; }
        /// <summary>
        /// Kept for the catalogue query: its name ties it to the query's SQL, and no code says what it does, to a
        /// listing of the disk or in the shell's model (no member there takes a step level), so nothing reads it.
        /// </summary>
        public bool SQLGLOBALNEStepLvl { get; set; }
        /// <summary>
        /// Kept for the shell's navigation: the path that it stops at (a drive root). The disk listing goes only down
        /// from the level-0 folders, never up towards this path, and the shell's model has no path to stop at, so
        /// nothing reads the path.
        /// </summary>
        public string SHUTPATH { get; set; }
        public string WINDOWTITLE
        {
            get { return Title; }
            set { Title = value; }
        }
        /// <summary>True: the level-0 folders with every folder below them; false: their own files alone.</summary>
        public bool MAXLEVELS { get; set; }
        public bool MULTIITEMSELECT
        {
            get { return FileList.SelectionMode != SelectionMode.Single; }
            set { FileList.SelectionMode = value ? SelectionMode.Extended : SelectionMode.Single; }
        }
        private int windowState = 1;
        /// <summary>A show command as Win32 counts it: 2 minimized, 3 maximized, any other (1) normal.</summary>
        public int WINDOWSTATE
        {
            get { return windowState; }
            set
            {
                windowState = value;
                WindowState = value == 2 ? WindowState.Minimized : value == 3 ? WindowState.Maximized : WindowState.Normal;
            }
        }
        public int INITWDTH
        {
            get { return (int)Width; }
            set { Width = value; }
        }
        public int INITHGHT
        {
            get { return (int)Height; }
            set { Height = value; }
        }
        /// <summary>Kept for the caller; this window keeps no saved grid layout to clear.</summary>
        public bool ClearGridLayout { get; set; }
        public ShellCommandSpec[] USERLEVEL0ITEMS { get; set; }

        private readonly Dictionary<ShellOperation, ShellCommand> prerequisites = new Dictionary<ShellOperation, ShellCommand>();
        /// <summary>
        /// Keeps the condition for the catalogue query of one operation's items (ESTLevel, ExpandMirror). Neither name
        /// nor code says what they select among files read from the disk, and the shell's model has no member they
        /// lead to, so nothing reads them.
        /// </summary>
        public void SetPrerequisiteFileCond(ShellOperation operation, ShellCommand command)
        {
            prerequisites[operation] = command;
        }

        private bool closing = false;
        /// <summary>Closes the window for good.</summary>
        public void Closex()
        {
            closing = true;
            Close();
        }

        private FileSelectionStrip strip;
        private bool sourceChosen = false;

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
                return;
            // The source is chosen once, at the first show, so that the window keeps one view (our choice).
            if (!sourceChosen)
            {
                sourceChosen = true;
                if (ShellDatabaseReachable())
                    HostShell();
            }
            // Read afresh each time the window is shown, so that mail fetched meanwhile is listed: the strip reloads
            // its folder; either lists only the files that DBSQLWHR selects.
            if (strip != null)
            {
                Models.DispatchedOperation.FileFilter = ShellFileFilter.Of(DBSQLWHR);
                strip.Refresh();
            }
            else
                FolderTree.ItemsSource = ShellFolderItem.Load(ROOTDIR, USERLEVEL0ITEMS, MAXLEVELS, ShellFileFilter.Of(DBSQLWHR));
        }

        /// <summary>
        /// Whether the shell's model has its source: the database of the context that the shell gives its hub
        /// (FileSystemVShellDataContext.Default, on the connection string of the application settings) exists and
        /// answers. Our choice: no code of the shell tells this; a context that can't be made or a server that does
        /// not answer counts as no database.
        /// It runs on the window's thread at the first show: with no server, the window waits for the connection's timeout.
        /// </summary>
        private static bool ShellDatabaseReachable()
        {
            try
            {
                return GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Default.DatabaseExists();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the shell's top control in place of the disk listing and starts the whole shell before it is shown
        /// (VirtualShellManager.Load: root set, categories, plug-ins; the strip's first Loaded, a reload only, then
        /// finds it started). The shell reads what the host sets first: this window as its owner, ROOTDIR as its
        /// InitialDirectory, MULTIITEMSELECT as the strip's AllowMultiple, DBSQLWHR as the File sets' filter (the
        /// first navigation reads the File sets of the folders on ROOTDIR's way), the connection settings the data
        /// providers hold (the program has no others: the database is reached through the application settings'
        /// connection string). When the shell reports its load complete, the strip opens ROOTDIR (once: the shell
        /// reports it again whenever it reads its categories anew). The strip shows the chosen folder's items
        /// itself (its folders and the files of its File set, which DBSQLWHR filters: see OnIsVisibleChanged); the
        /// caller reads no selection, so its SelectionChanged has nothing to hand on here.
        /// </summary>
        private void HostShell()
        {
            VirtualShellManager.OwnerWindow = this;
            strip = new FileSelectionStrip();
            strip.InitialDirectory = ROOTDIR;
            strip.AllowMultiple = MULTIITEMSELECT;
            VirtualShellManager.ConnectionSettings = DataProviders.DataContext.ConnectionSettings;
            VirtualShellManager.LoadCompleted += OnShellLoaded;
            Models.DispatchedOperation.FileFilter = ShellFileFilter.Of(DBSQLWHR);
            VirtualShellManager.Load();
            Body.Children.Remove(DiskListing);
            Body.Children.Add(strip);
        }

        private void OnShellLoaded(LoadCompleteKinds kind)
        {
            if (kind != LoadCompleteKinds.ApplicationKeyGroups)
                return;
            VirtualShellManager.LoadCompleted -= OnShellLoaded;
            strip.NavigateTo(ROOTDIR);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!closing)
            {
                e.Cancel = true;
                Hide();
                if (EditDone != null)
                    EditDone();
                if (closefinal != null)
                    closefinal();
            }
            else if (strip != null)
            {
                // Closed for good: the shell that HostShell started is stopped (settings and the providers'
                // config saved, plug-ins unloaded), so that a later window can start it again.
                VirtualShellManager.LoadCompleted -= OnShellLoaded;
                VirtualShellManager.Shutdown();
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Closex is reached through the caller's Dispatcher.Invoke, whose thread waits for it: closefinal (which
            // calls back into the caller's thread) runs after that call returns, and then the dispatcher that the
            // first Open started with Dispatcher.Run is ended.
            if (closefinal != null)
                Dispatcher.BeginInvoke(closefinal);
            Dispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }
    }
}
