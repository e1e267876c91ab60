using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The shell's host window in its plainest form, written from its caller (012's EmailFileBrowser, and through it
    /// 014's BrowserAgent): the level-0 folders (USERLEVEL0ITEMS, under ROOTDIR) in a tree, the files of the chosen
    /// folder in a list. The folders and files are read from the disk (the shell's catalogue views, over the LINQ to
    /// SQL database, are not this window's source); DBSQLWHR filters the files through the shell's filter language.
    /// A close by the user only hides the window, so that the caller's next Open shows it again (EditDone and
    /// closefinal tell the caller); Closex closes it for good and ends its thread's dispatcher.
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
        /// The filter-language text of the catalogue query (e.g. FileExt == ".eml"): only the files whose records pass
        /// it are listed (ShellFileFilter: 005's QueryParser over the file filter root FileFilterGroup, ToExpression
        /// over the records ShellFolderItem.RecordOf makes for the files). Read afresh each time the window is shown.
        /// </summary>
        public string DBSQLWHR { get; set; }
        /// <summary>
        /// Kept for the catalogue query: its name ties it to the query's SQL, and no code says what it does to a
        /// listing of the disk, so the listing does not read it.
        /// </summary>
        public bool SQLGLOBALNEStepLvl { get; set; }
        /// <summary>
        /// Kept for the shell's navigation: the path that it stops at (a drive root). The disk listing goes only down
        /// from the level-0 folders, never up towards this path, so nothing in it reads the path.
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
        /// nor code says what they select among files read from the disk, so the listing does not read them.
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

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Read afresh each time the window is shown, so that mail fetched meanwhile is listed; only the files that
            // DBSQLWHR selects.
            if (IsVisible)
                FolderTree.ItemsSource = ShellFolderItem.Load(ROOTDIR, USERLEVEL0ITEMS, MAXLEVELS, ShellFileFilter.Of(DBSQLWHR));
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
