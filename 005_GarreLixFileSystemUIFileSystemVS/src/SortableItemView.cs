/*
 * Keeps a page of file items in a root collection plus up to two sorted, filtered copies, and
 * declares a set of routed commands. SortableItemView subscribes one shared handler to Items and
 * to each attached view collection. Items added to or removed from a separate view are mirrored
 * into Items, and items entering or leaving Items get per-item calls. Sort builds a new view from
 * Items for columns 1 to 4 and keeps per-column direction state; column -1 and every other index
 * make the view the same instance as Items. A static counter numbers instances in creation order
 * until Reset is called.
 */
#pragma warning disable 0169, 1634, 1591
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

  /// <summary>
  /// Both constructors are private, so only the class itself can create instances; the routed
  /// commands below are static and reachable without one.
  /// </summary>
  public class CommandSet3 : CommandBase<FileChangeWrapper> {
    private CommandSet3(EntityHandler<FileChangeWrapper> exe, EntityFilter<FileChangeWrapper> prob) : base(exe, prob) { }
    private CommandSet3(EntityHandler<FileChangeWrapper> exe, EntityFilter<FileChangeWrapper> prob, EntityMatcher<FileChangeWrapper>[] validators) : base(exe, prob, validators) { }

    public static readonly RoutedCommand RunCommand = new RoutedCommand("RunCommand", typeof(CommandSet3));
    public static readonly RoutedCommand StopCommand = new RoutedCommand("StopCommand", typeof(CommandSet3));
    public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(CommandSet3));
    public static readonly RoutedCommand ValidateCommand = new RoutedCommand("ValidateCommand", typeof(CommandSet3));
    public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(CommandSet3));
    public static readonly RoutedCommand AddCommand = new RoutedCommand("AddCommand", typeof(CommandSet3));
    public static readonly RoutedCommand RemoveCommand = new RoutedCommand("RemoveCommand", typeof(CommandSet3));
    public static readonly RoutedCommand MoveUpCommand = new RoutedCommand("MoveUpCommand", typeof(CommandSet3));
    public static readonly RoutedCommand MoveDownCommand = new RoutedCommand("MoveDownCommand", typeof(CommandSet3));
    public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(CommandSet3));
    public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(CommandSet3));
    public static readonly RoutedCommand PasteCommand = new RoutedCommand("PasteCommand", typeof(CommandSet3));
    public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(CommandSet3));
    public static readonly RoutedCommand EditCommand = new RoutedCommand("EditCommand", typeof(CommandSet3));
  }

  public class SortableItemView : DependencyObject, IPageSource {
    /// <summary>
    /// The handler is created before Items is assigned because the Items setter subscribes it;
    /// adding a null delegate with += attaches nothing, so swapping these lines would leave Items
    /// unobserved.
    /// </summary>
    public SortableItemView() {
      collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
      Items = new ObservableCollection<FileItem13>();
      // After Reset, the first view created gets PageCount 0 and the second gets 1, shown as
      // DisplayIndex 1 and 2.
      PageCount = pageCounter++;
    }

    /// <summary>
    /// Views created earlier keep their PageCount.
    /// </summary>
    public static void Reset() { pageCounter = 0; }
    private static int pageCounter = 0;
    private bool isLoaded = false;
    public AttributeChangedHandler ItemAdded = null;
    public FileItem13 SelectedItem = null;
    public int SortColumn = -1;
    private FileListPanel filter = null;
    public System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord> Files = null;
    public System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8> Folders = null;
    public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem State = null;
    /// <summary>
    /// There is one slot for each column index from 0 to 5, and each starts as Ascending, the
    /// enum's zero value; a SortColumn below -1 or above 5 makes Sort throw when it indexes these
    /// arrays.
    /// </summary>
    private SortDirection[] nextSortDirections = new SortDirection[6];
    /// <summary>
    /// Holds the direction used by the latest toggled sort of each column, so an untoggled Sort
    /// repeats it.
    /// </summary>
    public SortDirection[] LastSortDirections = new SortDirection[6];
    public enum SortDirection {
      Ascending, Descending
    }

    public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemView), new UIPropertyMetadata(0));
    /// <summary>
    /// A read from a thread other than the owner's is marshalled synchronously onto the dispatcher;
    /// the setter does no marshalling, and WPF rejects SetValue from a foreign thread.
    /// </summary>
    public int PageCount { get { return Dispatcher.CheckAccess() ? (int)GetValue(PageCountProperty) : (int)Dispatcher.Invoke(new DispatcherOperationCallback((v) => {return (int)GetValue(PageCountProperty);}),new object[]{ null }); } set { SetValue(PageCountProperty, value); } }
    /// <summary>
    /// The setter discards its value; the index is always PageCount plus one.
    /// </summary>
    public string DisplayIndex { get { return (PageCount + 1).ToString(); } set { } }
    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableItemView), new UIPropertyMetadata(null));
    public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
    private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;
    public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
    public FileListPanel Filter { get { return filter; } set { filter = value; } }
    private System.Collections.ObjectModel.ObservableCollection<FileItem13> items = null;
    public System.Collections.ObjectModel.ObservableCollection<FileItem13> Items { get { return items; } set { AttachCollection(ref items, value); } }
    private System.Collections.ObjectModel.ObservableCollection<FileItem13> primaryView = null;
    public System.Collections.ObjectModel.ObservableCollection<FileItem13> PrimaryView { get { return primaryView; } set { AttachCollection(ref primaryView, value); } }
    private System.Collections.ObjectModel.ObservableCollection<FileItem13> secondaryView = null;
    public System.Collections.ObjectModel.ObservableCollection<FileItem13> SecondaryView { get { return secondaryView; } set { AttachCollection(ref secondaryView, value); } }
    public FileItem13 FocusedItem = null;
    public FileItem13 AnchorItem = null;
    /// <summary>
    /// Moves the shared handler from the old collection to the new one. Assigning the instance
    /// already held, or null to a null field, does nothing. Sort writes the fields directly when a
    /// view should be Items itself, which avoids a second subscription on Items.
    /// </summary>
    private void AttachCollection(ref System.Collections.ObjectModel.ObservableCollection<FileItem13> field, System.Collections.ObjectModel.ObservableCollection<FileItem13> value) {
      var any_change = !(field == value);
      if (field != null && any_change) field.CollectionChanged -= collectionChangedHandler;
      if (any_change) {
        field = value;
        if (field != null) field.CollectionChanged += collectionChangedHandler;
      }
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      // When Items and primaryView (and secondaryView, unless unset) are the same instance, changes
      // are not mirrored, so an unsorted primary view is left alone; the per-item calls still run
      // for items entering or leaving Items.
      var any_change = !(Items == primaryView) || (secondaryView != null && Items != secondaryView);
      // Only events raised by Items count as root changes; any other sender is a separate view.
      var is_root_change = sender == Items;
      if (e.NewItems != null) foreach (FileItem13 item in e.NewItems) {
        if (any_change && !is_root_change) {
          // This add raises a nested event from Items itself, so the item still gets its
          // root-change call below through that event.
          Items.Add(item);
          if (ItemAdded != null) ItemAdded(this, item);
        }
        if (is_root_change) item._1760415547();
      }
      if (e.OldItems != null) foreach (FileItem13 item in e.OldItems) {
        // Remove ignores items that are not in Items; a real removal re-enters with Items as
        // sender, and that nested call makes the removal call.
        if (any_change && !is_root_change) Items.Remove(item);
        if (is_root_change) item._1022521303();
      }
    }

    /// <summary>
    /// Zero maps to false, and any other value, negative included, maps to true.
    /// </summary>
    public bool ToBool(int value) { return !(value == 0); }
    public System.Collections.ObjectModel.ObservableCollection<FileItem13> Sort(bool toggle) { return Sort(toggle, false); }
    public System.Collections.ObjectModel.ObservableCollection<FileItem13> Sort(bool toggle, bool useSecondary) {
      var sorted = (System.Collections.Generic.IEnumerable<FileItem13>)null;
      // The view becomes Items itself and null is returned. A different view is first detached
      // through the property, then the field is written directly so Items does not get the handler
      // twice.
      if (SortColumn == -1) {
        if (!useSecondary) { if (primaryView != Items) PrimaryView = null; primaryView = Items; }
        else { if (secondaryView != Items) SecondaryView = null; secondaryView = Items; }
      }
      else {
        // A toggled call uses the column's next direction, and an untoggled call repeats the last
        // one. Example: on column 2, the first toggle sorts ascending, the second descending, and
        // a later Sort(false) stays descending.
        var direction = toggle ? nextSortDirections[SortColumn] : LastSortDirections[SortColumn];
        switch (SortColumn) {
        case 1: {
          // The primary view keeps items where __1267499714 or _1103362735 is true, and the
          // secondary keeps items where __1267499714 is false. The query is deferred and runs at
          // ToList below.
          if (direction == SortDirection.Ascending) sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._247287060
            select d;
          else sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._247287060 descending
            select d;
          }
          break;
        case 2: {
          if (direction == SortDirection.Ascending) sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._421478588
            select d;
          else sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._421478588 descending
            select d;
          }
          break;
        case 3: {
          if (direction == SortDirection.Ascending) sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._611387507
            select d;
          else sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d._611387507 descending
            select d;
          }
          break;
        case 4: {
          if (direction == SortDirection.Ascending) sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d.__1507389540
            select d;
          else sorted = 
            from d in Items
            where useSecondary && !d.__1267499714 || !useSecondary && (d.__1267499714 || d._1103362735)
            orderby d.__1507389540 descending
            select d;
          }
          break;
        // Column 0, column 5 and any index without a case are handled like SortColumn -1.
        default: {
          if (!useSecondary) { if (primaryView != Items) PrimaryView = null; primaryView = Items; }
           else { if (secondaryView != Items) SecondaryView = null; secondaryView = Items; }
          }
          break;
        }
      }
      // This runs for every column from 0 up, including those that fall to the default case, so a
      // toggle there still flips the stored direction.
      if (toggle && SortColumn >= 0) {
        LastSortDirections[SortColumn] = nextSortDirections[SortColumn];
        if (nextSortDirections[SortColumn] == SortDirection.Ascending) nextSortDirections[SortColumn] = SortDirection.Descending;
        else nextSortDirections[SortColumn] = SortDirection.Ascending;
      }
      if (sorted != null) {
        if (!useSecondary) {
          // Clearing the field first stops the setter from unsubscribing the handler from Items
          // when the view was Items itself.
          if (primaryView == Items) primaryView = null;
          // Each sort yields a new collection that the setter subscribes, so edits to the returned
          // view are mirrored into Items.
          PrimaryView = new ObservableCollection<FileItem13>(sorted.ToList<FileItem13>());
          return primaryView;
        }
        else {
          if (secondaryView == Items) secondaryView = null;
          SecondaryView = new ObservableCollection<FileItem13>(sorted.ToList<FileItem13>());
          return secondaryView;
        }
      }
      else return null;
    }

    /// <summary>
    /// Makes the refresh call on each item in Items order; the views are not rebuilt.
    /// </summary>
    public void RefreshItems() { foreach (var item in Items) item._2118510386(); }
    /// <summary>
    /// The per-item calls run before Clear because Clear raises a Reset event without OldItems, so
    /// OnCollectionChanged makes no removal calls for it. Separate views keep their items.
    /// </summary>
    public void LoadPages() { foreach (FileItem13 item in Items) item._1022521303(); Items.Clear(); }
    /// <summary>
    /// Returns a snapshot array that later changes to Items do not alter.
    /// </summary>
    public IDocumentEntity[] GetPages() { return Items.ToArray<FileItem13>(); }
  }

}
