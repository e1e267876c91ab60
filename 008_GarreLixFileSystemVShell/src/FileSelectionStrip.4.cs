namespace GarreLix.FileSystem.VShell {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Annotations;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Resources;
    using System.Windows.Media.Animation;

    public partial class FileSelectionStrip : UserControl {
        #region designer

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        /// <summary>
        /// Each property's changed callback routes through the CLR setter, so values set by binding
        /// or style also reach PluginPaths, not just direct assignments.
        /// </summary>
        public static readonly DependencyProperty InitialDirectoryProperty = DependencyProperty
            .Register("InitialDirectory", typeof(string), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata("", new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).InitialDirectory = e.NewValue as string;
        })));
#endif

        public static readonly DependencyProperty ShowFilesProperty = DependencyProperty
            .Register("ShowFiles", typeof(bool), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(false, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).ShowFiles = (bool)e.NewValue;
        })));

        /// <summary>
        /// The default is read from PluginPaths.ViewMode once, when the type is initialised, so
        /// later changes to PluginPaths do not alter this default.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty
            .Register("ViewMode", typeof(int), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(PluginPaths.ViewMode, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).ViewMode = (int)e.NewValue;
        })));

        public static readonly DependencyProperty AllowNavigationProperty = DependencyProperty
            .Register("AllowNavigation", typeof(bool), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(true, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).AllowNavigation = (bool)e.NewValue;
        })));

        public static readonly DependencyProperty SelectedPathProperty = DependencyProperty
            .Register("SelectedPath", typeof(string), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(null, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).SelectedPath = e.NewValue as string;
        })));

        public static readonly DependencyProperty FilterPatternProperty = DependencyProperty
            .Register("FilterPattern", typeof(string), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(null, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).FilterPattern = e.NewValue as string;
        })));

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty
            .Register("SearchText", typeof(string), typeof(GarreLix.FileSystem.VShell.FileSelectionStrip), new UIPropertyMetadata(null, new PropertyChangedCallback((d, e) => {
            (d as GarreLix.FileSystem.VShell.FileSelectionStrip).SearchText = e.NewValue as string;
        })));
#endif

        private SelectionChangedHandler folderChanged = null;

        public event SelectionChangedHandler FolderChanged {
            add {
                SelectionChangedHandler old;
                SelectionChangedHandler current;
                do {
                    old = this.folderChanged;
                    SelectionChangedHandler value2 = (SelectionChangedHandler)System.Delegate.Combine(old, value);
                    // Lock-free add: if another thread changed the field between the read and the
                    // swap, CompareExchange returns that newer value, the loop retries, and no
                    // subscriber is lost.
                    current = System.Threading.Interlocked.CompareExchange<SelectionChangedHandler>(ref this.folderChanged, value2, old);
                } while (old != current);
            }
            remove {
                SelectionChangedHandler old;
                SelectionChangedHandler current;
                do {
                    old = this.folderChanged;
                    SelectionChangedHandler value2 = (SelectionChangedHandler)System.Delegate.Remove(old, value);
                    // Same retry as in add; removing a handler that was never added leaves the
                    // list as it was, and the loop still ends.
                    current = System.Threading.Interlocked.CompareExchange<SelectionChangedHandler>(ref this.folderChanged, value2, old);
                } while (old != current);
            }
        }

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        public string InitialDirectory {
            get {
                return (string)this.GetValue(InitialDirectoryProperty);
            }
            set {
                // The guard stops the property callback, which calls this setter again, from
                // setting the same value a second time; PluginPaths is still updated on every
                // call, including the one from the callback.
                if (value != this.InitialDirectory) this.SetValue(InitialDirectoryProperty, value);
                PluginPaths.InitialDirectory = value;
            }
        }
#endif

        public bool ShowFiles {
            get {
                return (bool)this.GetValue(ShowFilesProperty);
            }
            set {
                if (value != this.ShowFiles) this.SetValue(ShowFilesProperty, value);
                PluginPaths.ShowFiles = value;
            }
        }

        public int ViewMode {
            get {
                return (int)this.GetValue(ViewModeProperty);
            }
            set {
                if (value != this.ViewMode) this.SetValue(ViewModeProperty, value);
                PluginPaths.ViewMode = value;
            }
        }

        public bool AllowNavigation {
            get {
                return (bool)this.GetValue(AllowNavigationProperty);
            }
            set {
                if (value != this.AllowNavigation) this.SetValue(AllowNavigationProperty, value);
                PluginPaths.AllowNavigation = value;
            }
        }

        public string SelectedPath {
            get {
                return (string)this.GetValue(SelectedPathProperty);
            }
            set {
                if (value != this.SelectedPath) this.SetValue(SelectedPathProperty, value);
                PluginPaths.SelectedPath = value;
            }
        }

        public string FilterPattern {
            get {
                return (string)this.GetValue(FilterPatternProperty);
            }
            set {
                if (value != this.FilterPattern) this.SetValue(FilterPatternProperty, value);
                PluginPaths.FilterPattern = value;
            }
        }

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        public string SearchText {
            get {
                return (string)this.GetValue(SearchTextProperty);
            }
            set {
                if (value != this.SearchText) this.SetValue(SearchTextProperty, value);
                PluginPaths.SearchText = value;
            }
        }
#endif

        public void Navigate(string dir) {
            // Navigation goes straight to the list and raises no FolderChanged event here.
            this.fileList.Navigate(dir);
        }

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        public void Refresh() {
            // This only sets a flag; the list does the reload itself.
            this.fileList.NeedsRefresh = true;
        }
#endif

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        private bool isLoaded = false;
#endif

        #endregion
#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        public FileSelectionStrip() {
            this.InitializeComponent();
            // The dispatcher is stored in a static, so with more than one strip the last one built
            // owns it.
            FileSystemContextBase.UIDispatcher = this.Dispatcher;
        }
#endif

#if false // repeat: __1035915911.cs holds the strip's copy (over VirtualShellManager)
        private void OnLoaded(object sender, RoutedEventArgs e) {
            // Loaded can fire again when the control is re-parented; the flag makes
            // PluginPaths.Load run once per instance.
            if (isLoaded == false) {
                isLoaded = true;
                PluginPaths.Load(true);
            }
        }
#endif

        private void ApplyPendingItem(object sender, RoutedEventArgs e) {
            // The pending item is cleared after use so it is applied once, not again on later
            // events.
            if (PluginPaths.PendingItem != null) {
                fileList.CurrentItem = PluginPaths.PendingItem;
                PluginPaths.PendingItem = null;
            }
        }

        private void OnItemSelected(object sender, SelectionEventArgs e) {
            // Host handlers run before CurrentItem changes, so they see the old current item in
            // the list.
            if (this.folderChanged != null) {
                FolderChangedEventArgs cse = new FolderChangedEventArgs(e);
                folderChanged(this, cse);
            }
            // If OriginElement is not a TreeItem, CurrentItem is set to null.
            fileList.CurrentItem = e.OriginElement as GarreLix.FileSystem.VShell.Models.TreeItem;
        }

        private void OnOpenFolderExecuted(object sender, ExecutedRoutedEventArgs e) {
            GarreLix.FileSystem.VShell.Models.FolderNode ri = e.Parameter as GarreLix.FileSystem.VShell.Models.FolderNode;

            if (this.folderChanged != null) {
                // The parent of the originating combo box item supplies the DataContext for the
                // old path; this assumes the source is a ComboBoxItem and that its parent is a
                // FrameworkElement.
                DependencyObject obj = VisualTreeHelper.GetParent(e.OriginalSource as System.Windows.Controls.ComboBoxItem);
                GarreLix.FileSystem.VShell.Models.TreeItem ef = (obj as FrameworkElement).DataContext as GarreLix.FileSystem.VShell.Models.TreeItem;

                FolderChangedEventArgs cse = new FolderChangedEventArgs();
                // NewPath takes the folder node's Name, while the other handlers use FullName.
                cse.NewPath = ri.Name;

                // OldPath stays unset when the parent carries no TreeItem.
                if (ef != null) cse.OldPath = ef.FullName;

                this.folderChanged(this, cse);
            }
            // The folder's first child becomes current; an empty folder leaves the current item as it is.
            if (ri.Items.Count > 0) fileList.CurrentItem = ri.Items[0];
        }

        private void CanOpenFolder(object sender, CanExecuteRoutedEventArgs e) {
            // Open folder is always enabled; a null parameter is not screened here.
            e.CanExecute = true;
        }

        private void OnOpenItemExecuted(object sender, ExecutedRoutedEventArgs e) {
            if (e.OriginalSource is System.Windows.Controls.ListBoxItem) {
                GarreLix.FileSystem.VShell.Models.TreeItem fi = (e.OriginalSource as ListBoxItem).DataContext as GarreLix.FileSystem.VShell.Models.TreeItem;
                // Opening the item that is already current does nothing and raises no event.
                if (fi != null && fi != fileList.CurrentItem) {
                    if (this.folderChanged != null) {
                        FolderChangedEventArgs cse = new FolderChangedEventArgs();
                        cse.NewPath = fi.FullName;
                        // This reads CurrentItem.FullName, so CurrentItem must be set before the
                        // first open is raised.
                        cse.OldPath = fileList.CurrentItem.FullName;
                        this.folderChanged(this, cse);
                    }

                    fileList.CurrentItem = fi;
                }
            }
        }

        private void CanOpenItem(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void OnSelectItemExecuted(object sender, ExecutedRoutedEventArgs e) {
            // A parameter that is not a TreeItem, or is null, is ignored with no event.
            GarreLix.FileSystem.VShell.Models.TreeItem fi = e.Parameter as GarreLix.FileSystem.VShell.Models.TreeItem;
            if (fi != null) {
                if (this.folderChanged != null) {
                    FolderChangedEventArgs cse = new FolderChangedEventArgs();
                    cse.NewPath = fi.FullName;
                    // As in open-item, CurrentItem must not be null when a handler is attached.
                    cse.OldPath = fileList.CurrentItem.FullName;
                    this.folderChanged(this, cse);
                }

                fileList.CurrentItem = fi;
            }
        }

        private void CanSelectItem(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }
    }
}
