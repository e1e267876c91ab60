namespace GarreLix.FileSystem.VShell
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using GarreLix.FileSystem.VShell.Controls;
    using GarreLix.FileSystem.VShell.Models;
    // The node-selection event's arguments (FileSystemNodeTreeView.NodeSelectedEvent) under this generation's name.
    using NodeTransferArgs = GarreLix.FileSystem.VShell.NodeMoveEventArgs;
    
    /// <summary>
    /// Interaction logic for FileSelectionStrip.xaml
    /// </summary>
    public partial class
   FileSelectionStrip
        : UserControl
    {
        #region Public Events
        /// <summary>
        /// Handlers are kept in a private field so each handler below can skip building event args
        /// when nobody is subscribed.
        /// </summary>
        public event
   SelectionChangedHandler
       SelectionChanged
        {
            add { selectionChanged = (
            SelectionChangedHandler)Delegate.Combine(selectionChanged, value); }
            remove { selectionChanged = (
            SelectionChangedHandler)Delegate.Remove(selectionChanged, value); }
        }
        
        #endregion Public Events
        #region Dependency Properties
        /// <summary>
        /// Every change callback calls back into the CLR setter. That way a binding, style or
        /// SetValue change is also pushed to VirtualShellManager, not only a direct property
        /// assignment.
        /// </summary>
        public static readonly DependencyProperty InitialDirectoryProperty =
            DependencyProperty.Register("InitialDirectory", typeof(string), typeof(FileSelectionStrip),
                new UIPropertyMetadata("", (d, e) => (d as FileSelectionStrip).InitialDirectory = e.NewValue as string));

        public static readonly DependencyProperty AllowMultipleProperty =
            DependencyProperty.Register("AllowMultiple", typeof(bool), typeof(FileSelectionStrip),
                new UIPropertyMetadata(false, (d, e) => (d as FileSelectionStrip).AllowMultiple = (bool)e.NewValue));

        /// <summary>
        /// The default is read from VirtualShellManager.DefaultPageSize once, when this static
        /// field is initialized. Later changes to the manager do not change the registered default.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(FileSelectionStrip),
                new UIPropertyMetadata(VirtualShellManager.DefaultPageSize, (d, e) => (d as FileSelectionStrip).SelectedIndex = (int)e.NewValue));

        public static readonly DependencyProperty ShowFoldersProperty =
            DependencyProperty.Register("ShowFolders", typeof(bool), typeof(FileSelectionStrip),
                new UIPropertyMetadata(true, (d, e) => (d as FileSelectionStrip).ShowFolders = (bool)e.NewValue));

        public static readonly DependencyProperty CurrentPathProperty =
            DependencyProperty.Register("CurrentPath", typeof(string), typeof(FileSelectionStrip),
                new UIPropertyMetadata(null, (d, e) => (d as FileSelectionStrip).CurrentPath = e.NewValue as string));

        public static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register("FilterText", typeof(string), typeof(FileSelectionStrip),
                new UIPropertyMetadata(null, (d, e) => (d as FileSelectionStrip).FilterText = e.NewValue as string));

        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(FileSelectionStrip),
                new UIPropertyMetadata(null, (d, e) => (d as FileSelectionStrip).SearchText = e.NewValue as string));
        #endregion Dependency Properties
        #region Public Properties
        /// <summary>
        /// Gets or sets the initial root directory.
        /// </summary>
        /// <value>
        /// The initial root directory.
        /// </value>
        public string InitialDirectory
        {
            get { return (string)GetValue(InitialDirectoryProperty); }
            set 
            {
                // When this runs from the change callback, the value is already stored, so
                // SetValue is skipped and the callback does not loop. The manager is still
                // assigned every time, even when the value is unchanged.
                if (value != InitialDirectory)
                    SetValue(InitialDirectoryProperty, value);
                VirtualShellManager.InitialDirectory = value;
            }
        }
        
        /// <summary>
        /// Mirrored to VirtualShellManager.IsInitialized, not to a manager member of the same name.
        /// </summary>
        public bool AllowMultiple
        {
            get { return (bool)GetValue(AllowMultipleProperty); }
            set 
            { 
                if ( value != AllowMultiple)
                    SetValue(AllowMultipleProperty, value);
                VirtualShellManager.IsInitialized = value;
            }
        }
        
        /// <summary>
        /// Mirrored to VirtualShellManager.DefaultPageSize.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set 
            { 
                if ( value != SelectedIndex)
                    SetValue(SelectedIndexProperty, value);
                VirtualShellManager.DefaultPageSize = value;
            }
        }

        /// <summary>
        /// Mirrored to VirtualShellManager.IsAutoLoadEnabled.
        /// </summary>
        public bool ShowFolders
        {
            get { return (bool)GetValue(ShowFoldersProperty); }
            set 
            { 
                if ( value != ShowFolders)
                    SetValue(ShowFoldersProperty, value);
                VirtualShellManager.IsAutoLoadEnabled = value;
            }
        }
        
        /// <summary>
        /// Mirrored to VirtualShellManager.BackupFilter.
        /// </summary>
        public string CurrentPath
        {
            get { return (string)GetValue(CurrentPathProperty); }
            set 
            {
                if (value != CurrentPath)
                    SetValue(CurrentPathProperty, value);
                VirtualShellManager.BackupFilter = value;
            }
        }
        
        /// <summary>
        /// Mirrored to VirtualShellManager.ShellTitle.
        /// </summary>
        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set
            {
                if (value != FilterText)
                    SetValue(FilterTextProperty, value);
                VirtualShellManager.ShellTitle = value;
            }
        }
        
        /// <summary>
        /// Mirrored to VirtualShellManager.SecondaryTitle.
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set 
            {
                if (value != SearchText)
                    SetValue(SearchTextProperty, value);
                VirtualShellManager.SecondaryTitle = value;
            }
        }
        
        #endregion Public Properties
        #region Private Data Members
        
        private 
   SelectionChangedHandler
       	selectionChanged
    = null;
        /// <summary>
        /// Loaded can fire again whenever the control re-enters the visual tree; this flag limits
        /// VirtualShellManager.Load to the first time.
        /// </summary>
        private bool isLoaded = false;
        #endregion Private Data Members
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FileSelectionStrip"/> class.
        /// </summary>
        public
   FileSelectionStrip()
        {
            InitializeComponent();
            // The dispatcher is stored in a static member, so each new strip overwrites the one
            // set by the previous strip.
            FileSystemContextBase.UIDispatcher = this.Dispatcher;
        }
		#endregion Constructors
        
        #region Public Methods
        public void NavigateTo(string dir)
        {
            Browser.NavigateTo(dir);
        }
        
        public void Refresh()
        {
            // Only raises a flag; this call does no reload itself.
            this.
            Browser.
            NeedsRefresh = true;
        }

        #endregion Public Methods
        #region Event Handlers
        private void OnLoaded
            (object sender, RoutedEventArgs e)
        {
            if (!isLoaded)
            {
                isLoaded = true;
                VirtualShellManager.Load(true);
            }
        }

        private void OnContentLoaded(object sender, RoutedEventArgs e)
        {
            // The pending node is consumed once. Clearing it stops later content loads from
            // selecting it again.
            if (VirtualShellManager.SelectedNode != null)
            {
                Browser.SelectedFolder = VirtualShellManager.SelectedNode;
                VirtualShellManager.SelectedNode = null;
            }
        }

        private void OnNodeChosen(object sender, NodeTransferArgs e)
        {
            // Subscribers are notified before the browser moves, so they still see the previous
            // SelectedFolder.
            if (selectionChanged != null)
            {
                NodePathChangedEventArgs args = new NodePathChangedEventArgs(e);
                selectionChanged(this, args);
            }
            Browser.SelectedFolder = e.ChosenItem as VShellNode;
        }

        private void OnBackupSelected(object sender, ExecutedRoutedEventArgs e)
        {
            // Expects a BackupStore parameter with at least one selected node, because Name and
            // SelectedNodes[0] are read without checks.
            BackupStore store = e.Parameter as BackupStore;
            if (selectionChanged != null)
            {
                // The node comes from the DataContext of the originating ComboBoxItem's visual
                // parent. If that context is not a VShellNode, TargetPath is left unset.
                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent((e.OriginalSource as ComboBoxItem));
                VShellNode node = ((parent as FrameworkElement).DataContext) as VShellNode;
                NodePathChangedEventArgs args = new NodePathChangedEventArgs();
                args.SourcePath = store.Name;
                if (node != null)
                    args.TargetPath = node.FullName;
                selectionChanged(this, args);
            }
            // The browser jumps to the store's first selected node whether or not anyone is
            // subscribed.
            Browser.SelectedFolder = store.SelectedNodes[0];
        }

        private void CanSelectBackup
            (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnOpenListItem(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.OriginalSource is ListBoxItem)
            {
                VShellNode node = (e.OriginalSource as ListBoxItem).DataContext as VShellNode;
                // Opening the folder that is already selected does nothing and raises no event.
                if (node != null && node != Browser.SelectedFolder)
                {
                    if (selectionChanged != null)
                    {
                        NodePathChangedEventArgs args = new NodePathChangedEventArgs();
                        // SourcePath is the folder being opened and TargetPath is the folder being
                        // left. This is the reverse of how OnBackupSelected fills them.
                        args.SourcePath = node.FullName;
                        args.TargetPath = Browser.SelectedFolder.FullName;
                        selectionChanged(this, args);
                    }
                    Browser.SelectedFolder = node;
                }
            }
        }

        private void CanOpenListItem
            (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnNavigateToNode(object sender, ExecutedRoutedEventArgs e)
        {
            VShellNode node = e.Parameter as VShellNode;
            // A parameter that is not a VShellNode is ignored. Unlike list-item opening, picking
            // the current folder still raises the event.
            if (node != null)
            {
                if (selectionChanged != null)
                {
                    NodePathChangedEventArgs args = new NodePathChangedEventArgs();
                    args.SourcePath = node.FullName;
                    args.TargetPath = Browser.SelectedFolder.FullName;
                    selectionChanged(this, args);
                }
                Browser.SelectedFolder = node;
            }
        }

        private void CanNavigateToNode
            (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        
        #endregion Event Handlers

    }
}
