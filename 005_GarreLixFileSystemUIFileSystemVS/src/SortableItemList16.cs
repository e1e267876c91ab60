/*
 * Holds a WPF page of FileEntry8 items, with up to two filtered, sorted copies built by
 * GetSortedItems. Items is the master collection. PrimaryItems and SecondaryItems either share its
 * instance or hold separate snapshots, and AttachCollection keeps one CollectionChanged handler on
 * each distinct instance. OnItemsChanged copies additions and removals in a separate view into
 * Items, and changes in Items trigger per-entry calls. Each new instance takes the next number
 * from a static counter as its PageCount.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Linq;



public class SortableItemList16 : DependencyObject, IPageSource {
  public int PageCount {
    // Off the dispatcher thread the read is sent through Dispatcher.Invoke and waits for it; on
    // that thread the delegate runs directly.
    get{System.Windows.Threading.DispatcherOperationCallback callback=new 
System.Windows.Threading.DispatcherOperationCallback(delegate{ return (int)
GetValue(PageCountProperty); });if(!Dispatcher.CheckAccess())return(int)
Dispatcher.Invoke(callback, new object[1]);else return(int)callback(null);
    }
    set {
      SetValue(PageCountProperty, value);
    }
  }

  public string DisplayNumber {
    get {
        // Counts from one, so the first instance, numbered 0, shows "1". The setter ignores its
        // value.
        return (PageCount +1).ToString();
      }
    set {
    }
  }

  public string Caption {
    get {
      return (string)GetValue(CaptionProperty);
    }
    set {
      SetValue(CaptionProperty, value);
    }
  }

  public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList16), new UIPropertyMetadata(0));

  public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableItemList16), new UIPropertyMetadata((string)null));
  
  static int instanceCount = 0;
    public bool IsLoaded { get{ return isLoaded; } set{ isLoaded = value; }}
    bool isLoaded = false;
        #region Collection View
  /// <summary>
  /// -1 means no sort column. Other values index the seven-slot sort-order arrays, so they must
  /// stay below 7.
  /// </summary>
  public int SortColumn = -1;
  public PagedDataSource2 Context { get{ return context;} set{ context = value; }}
  PagedDataSource2 context = null;
  public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord> Records = null;
  public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem> Groups = null;

  public LoadFailedHandler ItemAdded = null;
  public FileEntry8 SelectedEntry = null;
  
  public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord9 Source = null;
  	private NotifyCollectionChangedEventHandler itemsChangedHandler;

  public ObservableCollection<FileEntry8> Items { get { return items; } set { AttachCollection(ref  items, value); } }
  public ObservableCollection<FileEntry8> PrimaryItems { get { return primaryItems; } set { AttachCollection(ref  primaryItems, value); } } 
  public ObservableCollection<FileEntry8> SecondaryItems {get { return secondaryItems; } set { AttachCollection(ref  secondaryItems, value); } }

  private ObservableCollection<FileEntry8> items = null;
  private ObservableCollection<FileEntry8> primaryItems = null;
  private ObservableCollection<FileEntry8> secondaryItems = null;


  /// <summary>
  /// The old collection loses the handler only when no other view field still refers to it. For
  /// example, with primaryItems sharing the items instance, setting PrimaryItems to null counts two
  /// references and leaves items subscribed.
  /// </summary>
  void AttachCollection(ref ObservableCollection<FileEntry8> field, ObservableCollection<FileEntry8> value) { bool changed = !(field == value); if(field != null && changed && (field == items ? 1 : 0) + (field == primaryItems ? 1 : 0) + (field == secondaryItems ? 1 : 0) == 1) field.CollectionChanged -=  itemsChangedHandler; if(changed) {  field = value; if(field != null) field.CollectionChanged +=  itemsChangedHandler; } }
    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) {
      // When no sort view has been built, primaryItems (and secondaryItems, unless unset) is the
      // same instance as items; adding back would duplicate entries, so mirroring is only done
      // while the views are separate.
      bool isSeparate = !(items == primaryItems) || (secondaryItems != null && items != secondaryItems);
      bool fromItems = sender == items;
      FileEntry8 entry;
      if(e.NewItems != null){
        foreach(object newItem in e.NewItems){ 
          entry = (FileEntry8)newItem;
          if(isSeparate && !fromItems) {
            items.Add(entry); 
            if(ItemAdded != null) { ItemAdded(this, entry); }
          }
          // A view's Add above raises Items' own event and lands here with fromItems true, so this
          // call runs once per entry.
          if(fromItems)entry._1760415547(); 
        }
      }
      if(e.OldItems != null){
        foreach(object oldItem in e.OldItems){ 
          entry = (FileEntry8)oldItem; 
          if(isSeparate && !fromItems) items.Remove(entry); 
          if(fromItems)entry._1022521303(); 
        }
      }
    }

    /// <summary>
    /// Direction the next toggling sort uses per column; slots start Ascending, the enum's zero
    /// value.
    /// </summary>
    private SortOrder[] sortOrders = new SortOrder[7];
    public SortOrder[] DefaultSortOrders = new SortOrder[7];

  /// <summary>
  /// Column 3 has no case in GetSortedItems, which falls back to the unsorted items.
  /// </summary>
  public bool CanSortColumn(int column) { return !( column== 3); }

  public ObservableCollection<FileEntry8> GetSortedItems(bool toggle) { return GetSortedItems(toggle, false); }
  public enum SortOrder { Ascending = 0, Descending = 1 }
  public ObservableCollection<FileEntry8> GetSortedItems(bool toggle, bool useSecondary) { 
    IEnumerable<FileEntry8> e = null;
    SortOrder order;
    // A separate snapshot is detached through the setter so its handler is removed. The field is
    // then set directly so items is not subscribed twice.
    if(SortColumn == -1) { if(!useSecondary) { if (primaryItems != items) PrimaryItems = null; primaryItems = items; } else { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; } return null; }
    order = toggle?sortOrders[SortColumn]:DefaultSortOrders[SortColumn];
    switch(SortColumn){ 
      // The primary view keeps entries with __1267499714 or _1103362735 true, and the secondary
      // view keeps those with __1267499714 false. An entry with only _1103362735 set appears in
      // both.
      case 0:      if(order ==SortOrder.Ascending){e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))  orderby d._1903819935 select d);}else{e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735)) orderby d._1903819935 descending  select d); } break; 
      case 1:      if(order ==SortOrder.Ascending){e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))  orderby d._865653210 select d);}else{e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735)) orderby d._865653210 descending  select d); } break; 
      case 2:      if(order ==SortOrder.Ascending){e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))  orderby d.__1970626025 select d);}else{e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735)) orderby d.__1970626025 descending  select d); } break; 
      case 4:      if(order ==SortOrder.Ascending){e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))  orderby d._1499394777 select d);}else{e = (from d in items where (useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735)) orderby d._1499394777 descending  select d); } break; 
      default: if(!useSecondary) { if (primaryItems != items) PrimaryItems = null; primaryItems = items; } else { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; } break;
    }
    // Example, both arrays Ascending: the first toggle sorts ascending, records Ascending as
    // default and arms Descending. The second sorts descending and records Descending, and a later
    // call without toggle repeats Descending.
    if(toggle){ DefaultSortOrders[SortColumn] = sortOrders[SortColumn]; if(sortOrders[SortColumn] ==SortOrder.Ascending) sortOrders[SortColumn] = SortOrder.Descending; else sortOrders[SortColumn] =SortOrder.Ascending; }
    if(e != null){ 
      if(!useSecondary) {
        // Clearing the field directly skips the shared-instance check, so items keeps its handler
        // and the new snapshot gets one. The snapshot is a copy, so later additions to items do
        // not appear in it.
        if (primaryItems == items) primaryItems = null;
        PrimaryItems = new ObservableCollection<FileEntry8>(e.ToList()); 
        return primaryItems;
      }else{
        if (secondaryItems == items) secondaryItems = null;
        SecondaryItems = new ObservableCollection<FileEntry8>(e.ToList()); 
        return secondaryItems;
      }
    } return null;
  }
  #endregion  
  
  public FileEntry8 HeadEntry = null;
  public FileEntry8 PendingEntry = null;
  
  public SortableItemList16() { 
    // Must exist before Items is assigned, because AttachCollection subscribes it.
    itemsChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsChanged);
    Items = new ObservableCollection<FileEntry8>();
     
    PageCount = instanceCount++;
    }


    public static void Reset() {instanceCount = 0; }

    public void RefreshEntries() { 
      foreach(FileEntry8 entry in items){  entry._2118510386(); }
    }
    /// <summary>
    /// Clear raises a Reset event with no OldItems, so OnItemsChanged makes no per-entry calls for
    /// it. That is why _1022521303 is called on each entry first.
    /// </summary>
    public void LoadPages() {  foreach (FileEntry8 item in Items) item._1022521303(); Items.Clear();} 
    /// <summary>
    /// Returns a new array, which later changes to Items do not affect.
    /// </summary>
    public IDocumentEntity[] GetPages() { return Items.ToArray(); }
  }
}
