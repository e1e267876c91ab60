/*
 * A WPF user control that shows a node's entries in a list, choosing the list's data template from
 * the node's kind. It also handles commands that change, toggle or mark nodes on
 * VirtualShellManager.CurrentListItem. Setting Node may load the node asynchronously; a callback
 * then applies the template and makes sure one entry is selected. The selection commands all
 * funnel into OnExecuted_sortingSelect2, which updates the current list item and raises the
 * ItemsChanged routed event with the affected node's observers. A VirtualFolderContent view model
 * is created in the constructor and is used by ShowNode, ToggleContent and SetCallback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.RoutedEvents;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.UIControls;

namespace GarreLix.FileSystem.VShell.Controls
{
  public partial class FileSystemNodeListView : UserControl
  {
    /// <summary>
    /// Bubbling routed event raised by OnFileSysNodeListViewClick; its payload is the Data of the
    /// ListItemData found in the clicked column header.
    /// </summary>
    public static readonly RoutedEvent ColumnHeaderClickEvent =
      EventManager.RegisterRoutedEvent("ColumnHeaderClick", RoutingStrategy.Bubble, typeof(NodeListEvents), typeof(FileSystemNodeListView));

    public event NodeChangedHandler NodeChanged;

    public DataTemplate ItemTemplate { get; set; }

    /// <summary>
    /// Flipped on each run of the sorting command; when true and the node has more than two
    /// entries, the page-details templates are picked.
    /// </summary>
    private bool _bDetails = true;
    private DispatchedOperation _node = null;
    private VirtualFolderContent _folderContent = null;
    /// <summary>
    /// Index in CurrentListItem.Nodes of the node marked by the IsMarked command, or -1 when none
    /// is marked.
    /// </summary>
    private int _markedIndex = -1;

    /// <summary>
    /// On assignment, a template already in place is cleared together with the content, so stale
    /// items are not shown while the new node loads.
    /// </summary>
    public DispatchedOperation Node
    {
      get { return _node; }
      set
      {
        _node = value;
        if (List.ContentTemplate != null)
        {
          List.ContentTemplate = null;
          List.Content = null;
        }
        if (_node != null)
        {
          DispatchedOperation current = _node;
          // The callback captures current rather than reading _node, so the template and entry
          // selection follow the node that was loaded; a callback for a node that has since been
          // replaced does nothing.
          AsyncCallback onLoaded = (ar) =>
          {
            if (current != _node)
              return;
            int count = current.Entries.Count;
            DataTemplate dataTemplate = null;
            // Folders, the three file-set kinds, backup sets and data streams each get a named
            // resource template; any other kind falls back to ItemTemplate, which may itself be
            // null.
            if (current.Kind == NodeKind.ClassShellFolder)
              dataTemplate = this.FindResource("FolderSetPageListDetails") as DataTemplate;
            else if (current.Kind == NodeKind.ClassShellFileSet || current.Kind == NodeKind.ClassShellFileSetPage || current.Kind == NodeKind.ClassShellFileSetView)
              dataTemplate = this.FindResource("FileSetPageListDetails") as DataTemplate;
            else if (current.Kind == NodeKind.ClassShellBackupSet)
              dataTemplate = this.FindResource("FileBackupSetPageListDetails") as DataTemplate;
            else if (current.Kind == NodeKind.ClassShellDataStream)
              dataTemplate = this.FindResource("FileDataStreamPageListDetails") as DataTemplate;
            else if (ItemTemplate != null)
              dataTemplate = ItemTemplate;
            List.ContentTemplate = dataTemplate;
            List.Content = current;
            // A node with entries but no selected entry gets its first entry selected, so a filled
            // list always opens with a selection; an empty node is left without one.
            if (count > 0)
            {
              bool bSelected = false;
              foreach (FolderEntry entry in current.Entries)
              {
                if (entry.IsSelected)
                {
                  bSelected = true;
                  break;
                }
              }
              if (!bSelected)
                current.Entries[0].IsSelected = true;
            }
            this.Cursor = Cursors.Arrow;
          };
          // An unloaded node shows a wait cursor until the load callback sets it back to the
          // arrow; an already loaded node runs the same callback at once, with a null result.
          if (!current.IsLoaded)
          {
            this.Cursor = Cursors.Wait;
            current.BeginLoad(onLoaded);
          }
          else
            onLoaded(null);
        }
        else
        {
          // A null node leaves the list with no template and restores the normal cursor.
          List.ContentTemplate = null;
          this.Cursor = Cursors.Arrow;
        }
      }
    }

    /// <summary>
    /// Reflects the shared view controller's state, not whether this control has content.
    /// </summary>
    public bool IsReady
    {
      get { return VirtualShellManager.ViewController.IsActive; }
    }

    public void ClearContent()
    {
      List.Content = null;
    }

    /// <summary>
    /// Flips tab mode on the view model, but the view model is only put back into the list while
    /// the view controller is active.
    /// </summary>
    public void ToggleContent()
    {
      _folderContent.IsTabMode = !_folderContent.IsTabMode;
      if (VirtualShellManager.ViewController.IsActive)
        List.Content = _folderContent;
    }

    internal bool HasViewModel
    {
      get { return _folderContent != null; }
    }

    /// <summary>
    /// Drops any node template, shows the view model as the list content, then has it display the
    /// folder for the given store and operation.
    /// </summary>
    public void ShowNode(BackupStore store, DispatchedOperation operation)
    {
      List.ContentTemplate = null;
      List.Content = _folderContent;
      _folderContent.ShowFolder(store, operation);
    }

    public void SetCallback(Action<DispatchedOperation> callback)
    {
      _folderContent.PageRequested = callback;
    }

    /// <summary>
    /// The view model is created here, so the members that use _folderContent depend on
    /// construction having finished; the click handler sees every ButtonBase click, including
    /// GridViewColumnHeader clicks.
    /// </summary>
    public FileSystemNodeListView()
    {
      this.InitializeComponent();
      this.AddHandler(NodeChosenEventSource.NodeChosenEvent, new NodeChosenHandler(OnNodeChosen));
      this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnFileSysNodeListViewClick));
      _folderContent = new VirtualFolderContent();
    }

    private void OnListDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }

    void OnFileSysNodeListViewClick(object sender, RoutedEventArgs e)
    {
      // Column header clicks are raised as a routed event for the shell to handle.
      GridViewColumnHeader ch = e.OriginalSource as GridViewColumnHeader;
      if (ch != null)
      {
        RegistrationRoutedEventArgs evargs = null;
        ListItemData n = null;
        // Header content is either a ContentControl holding ListItemData or a Grid scanned for
        // ContentPresenter children; the loop does not stop early, so the last presenter found
        // supplies the payload.
        if (ch.Content is ContentControl)
        {
          n = (ch.Content as ContentControl).Content as ListItemData;
          evargs = new RegistrationRoutedEventArgs(ColumnHeaderClickEvent, this);
          evargs.Payload = n.Data;
        }
        else if (ch.Content is Grid)
        {
          Grid g = ch.Content as Grid;
          foreach (UIElement child in g.Children)
          {
            if (child is ContentPresenter)
            {
              n = (child as ContentPresenter).Content as ListItemData;
              evargs = new RegistrationRoutedEventArgs(ColumnHeaderClickEvent, this);
              evargs.Payload = n.Data;
            }
          }
        }
        // The click is marked handled only when event args were built, so other button clicks keep
        // routing.
        if (evargs != null)
        {
          this.RaiseEvent(evargs);
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Example: a folder node with 5 entries and _bDetails true gets FolderSetPageListDetails; with
    /// 2 entries it gets FolderSetListDetails whatever _bDetails is. All non-folder kinds use the
    /// FileSet templates.
    /// </summary>
    void OnExecuted_sortingSelect(object sender, ExecutedRoutedEventArgs e)
    {
      _bDetails = !_bDetails;
      if (_node != null)
      {
        DispatchedOperation model = _node;
        // The entry count is read after Refresh, so the template choice follows the refreshed
        // entries.
        _node.Refresh();
        int colCount = model.Entries.Count;
        System.Windows.DataTemplate dataTemplate;
        if (model.Kind == NodeKind.ClassShellFolder)
        {
          if (colCount > 2 && _bDetails)
            dataTemplate = this.FindResource("FolderSetPageListDetails") as DataTemplate;
          else
            dataTemplate = this.FindResource("FolderSetListDetails") as DataTemplate;
        }
        else
        {
          if (colCount > 2 && _bDetails)
            dataTemplate = this.FindResource("FileSetPageListDetails") as DataTemplate;
          else
            dataTemplate = this.FindResource("FileSetListDetails") as DataTemplate;
        }
        List.ContentTemplate = dataTemplate;
        List.Content = _node;
      }
    }

    /// <summary>
    /// Reports the sorting command as unavailable and stops the query from routing further.
    /// </summary>
    void OnCanExecute_sortingSelect(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      e.Handled = true;
    }

    /// <summary>
    /// Shared path for the selection commands. It returns early when there is no current list item
    /// or both nodes are the same; otherwise it applies the change, resets the item, marks primary
    /// dirty and raises ItemsChanged for primary's observers.
    /// </summary>
    private void OnExecuted_sortingSelect2(VShellNode primary, VShellNode secondary)
    {
      if (VirtualShellManager.CurrentListItem == null || primary == secondary)
        return;
      VirtualShellManager.CurrentListItem.ChangeSelection(primary, secondary);
      bool bExpanded = VirtualShellManager.CurrentListItem.IsExpanded;
      VirtualShellManager.CurrentListItem.Reset(false);
      // Expansion is forced on after Reset and then set back when it differed, so an item that was
      // collapsed ends collapsed again.
      VirtualShellManager.CurrentListItem.IsExpanded = true;
      if (!(bExpanded == VirtualShellManager.CurrentListItem.IsExpanded))
        VirtualShellManager.CurrentListItem.IsExpanded = bExpanded;
      primary.IsDirty = true;

      ItemListEventArgs eargs = new ItemListEventArgs(EntryEventSource.ItemsChangedEvent, this);
      eargs.Items = primary.Observers;
      this.RaiseEvent(eargs);
    }

    /// <summary>
    /// Only notifications from the source named "VirtualFolderContent" are acted on; OldItem
    /// becomes the primary node and NewItem the secondary.
    /// </summary>
    private void OnNodeChosen(object sender, NodeChosenArgs e)
    {
      switch (e.SourceName)
      {
        case "VirtualFolderContent":
          OnExecuted_sortingSelect2(e.OldItem as VShellNode, e.NewItem as VShellNode);
          break;
      }
    }

    /// <summary>
    /// Handles only picks made from a ComboBoxItem; the item's visual parent supplies the incoming
    /// node through its DataContext, and the chosen store's first node is the primary.
    /// </summary>
    void OnExecuted_storeSelect(object sender, ExecutedRoutedEventArgs e)
    {
      if (e.OriginalSource is ComboBoxItem)
      {
        DependencyObject p = VisualTreeHelper.GetParent(e.OriginalSource as ComboBoxItem);
        BackupStore store = e.Parameter as BackupStore;
        if (store != null)
        {
          VShellNode selectionIncoming = (p as FrameworkElement).DataContext as VShellNode;
          OnExecuted_sortingSelect2(store.Nodes[0], selectionIncoming);
          e.Handled = true;
        }
      }
    }

    void OnCanExecute_storeSelect(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    void OnExecuted_sortingSelect3(object sender, ExecutedRoutedEventArgs e)
    {
      if (e.OriginalSource is ListBoxItem)
      {
        // The DataContext of the item is the scrolled context with ContentControl then look up the visual tree to get 
        // the correct DataContext
        DependencyObject p = VisualTreeHelper.GetParent(e.OriginalSource as DependencyObject);
        // Walks up the visual tree until it reaches the enclosing ListBox, whose DataContext is
        // the list's node.
        for (; p != null && !(p is ListBox); p = VisualTreeHelper.GetParent(p)) ;
        VShellNode listContext = (p as FrameworkElement).DataContext as VShellNode;
        // The incoming node is the first added item of the selection change carried in the command
        // parameter.
        VShellNode selectionIncoming = (e.Parameter as SelectionSource).Args.AddedItems[0] as VShellNode;

        OnExecuted_sortingSelect2(selectionIncoming, listContext);

        e.Handled = true;
      }
    }

    void OnCanExecute_sortingSelect3(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    void OnExecuteMoveToParent_sortingShell(object sender, ExecutedRoutedEventArgs e)
    {
      if (VirtualShellManager.CurrentListItem == null)
        return;
      VShellNode node = null;
      VShellNode leastChild = e.Parameter as VShellNode;
      // The parent is the second-to-last element of the node's Path; for a path [root, a, b] it is
      // a.
      node = leastChild.Path[leastChild.Path.Count - 2] as VShellNode;
      if (node != null)
      {
        OnExecuted_sortingSelect2(leastChild, node);
        e.Handled = true;
      }
    }

    void OnCanExecuteMoveToParent_sortingShell(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    void OnExecuted_copyToBackup(object sender, ExecutedRoutedEventArgs e)
    {
      if (VirtualShellManager.CurrentListItem == null)
        return;
      // The first store's first node is the source prepared on the current list item.
      VShellNode theSource = VirtualShellManager.Stores[0].Nodes[0];
      VirtualShellManager.CurrentListItem.Prepare(theSource);

      bool oldExpanded = VirtualShellManager.CurrentListItem.IsExpanded;
      VirtualShellManager.CurrentListItem.Reset(false);

      // After the asynchronous update, the earlier expansion state is restored, the source is
      // marked dirty and ItemsChanged is raised for its observers.
      VirtualShellManager.CurrentListItem.BeginUpdate((ar) =>
      {
        VirtualShellManager.CurrentListItem.IsExpanded = oldExpanded;
        theSource.IsDirty = true;
        ItemListEventArgs eargs = new ItemListEventArgs(EntryEventSource.ItemsChangedEvent, this);
        eargs.Items = theSource.Observers;
        this.RaiseEvent(eargs);
        e.Handled = true;
      }, true);
    }

    void OnCanExecute_copyToBackup(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    void OnExecuted_open(object sender, ExecutedRoutedEventArgs e)
    {
    }

    void OnCanExecute_open(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    /// IsDirty serves as the mark. Marking a node records its index and clears the mark on every
    /// other node, so at most one stays marked; for example, with b marked in [a, b, c], marking c
    /// clears b and sets _markedIndex to 2. Unmarking resets the index to -1.
    /// </summary>
    void OnExecute___IsMarked_sortingShell(object sender, ExecutedRoutedEventArgs e)
    {
      if (VirtualShellManager.CurrentListItem == null)
        return;
      VShellNode node = e.Parameter as VShellNode;

      node.IsDirty = !node.IsDirty;

      if (node.IsDirty == true)
      {
        for (int i = 0; i < VirtualShellManager.CurrentListItem.Nodes.Count; i++)
        {
          if (VirtualShellManager.CurrentListItem.Nodes[i] == node)
            _markedIndex = i;
          else if (VirtualShellManager.CurrentListItem.Nodes[i].IsDirty == true)
            VirtualShellManager.CurrentListItem.Nodes[i].IsDirty = false;
        }
      }
      else
        _markedIndex = -1;
    }

    void OnCanExecute_isMarked(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    /// Toggles the node on the current list item, resets it, and after the asynchronous update
    /// restores expansion and raises ItemsChanged for the node's observers.
    /// </summary>
    void OnExecuted_toggleItem(object sender, ExecutedRoutedEventArgs e)
    {
      if (VirtualShellManager.CurrentListItem == null)
        return;
      VShellNode node = e.Parameter as VShellNode;
      VirtualShellManager.CurrentListItem.Toggle(node);

      bool oldExpanded = VirtualShellManager.CurrentListItem.IsExpanded;
      VirtualShellManager.CurrentListItem.Reset(false);

      VirtualShellManager.CurrentListItem.BeginUpdate((ar) =>
      {
        VirtualShellManager.CurrentListItem.IsExpanded = oldExpanded;
        ItemListEventArgs eargs = new ItemListEventArgs(EntryEventSource.ItemsChangedEvent, this);
        eargs.Items = node.Observers;
        this.RaiseEvent(eargs);
        e.Handled = true;
      }, true);
    }

    void OnCanExecute_toggleItem(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }
  }
}
