/*
 * Holds ListEntry2 entries in Items and derives a sorted view and an unchecked view from it,
 * keeping attach and detach callbacks and view edits in step with Items. Each instance takes a
 * sequential PageCount from a shared counter, exposed as a dependency property beside Caption. One
 * handler is moved between collections by SwapCollection, and OnItemsChanged copies edits made in
 * a separate view back into Items. SortItems filters and orders Items by SortColumn into a new
 * view, or makes the view Items itself when no column applies, and tracks the sort direction per
 * column.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
  public partial class SortableItemList14: DependencyObject,IPageSource {
    public static readonly DependencyProperty PageCountProperty
      = DependencyProperty.Register ("PageCount", typeof(int), typeof(SortableItemList14)
      , new UIPropertyMetadata (0));
    public int PageCount {
      get { 
        // GetValue must run on the thread that owns this object, so a call from another thread
        // goes through Dispatcher.Invoke and waits for the value.
        DispatcherOperationCallback defaultVal = delegate {
            return GetValue (PageCountProperty);
          };
        if(!Dispatcher.CheckAccess ())
          return (int)Dispatcher.Invoke (defaultVal, new object[] { null });
        else
          return (int)defaultVal (null);
      }
      set { SetValue (PageCountProperty, value); }
    }

    public string DisplayNumber {
      // For the third instance created since Reset, PageCount is 2 and this returns "3".
      get { return (PageCount + 1).ToString (); }
      set { }
    }

    public static readonly DependencyProperty CaptionProperty
      = DependencyProperty.Register ("Caption", typeof(string), typeof(SortableItemList14)
      , new UIPropertyMetadata (null));
    public string Caption {
      get { return (string) GetValue (CaptionProperty); }
      set { SetValue (CaptionProperty, value); }
    }

    private bool isLoaded = false;
    public bool IsLoaded {
      get { 
        return isLoaded;
      }
      set { isLoaded = value; }
    }

    public FileListQueryHost QueryHost {
      get { 
        return queryHost;
      }
      set { queryHost = value; }
    }

    public ItemHiddenHandler ItemAdded = null;
    public ListEntry2 CurrentItem = null;
    /// <summary>
    /// -1 means no sort column; SortItems then makes each view Items itself.
    /// </summary>
    public int SortColumn = -1;

    public enum SortDirection {
      DefaultAscending,
      Descending,
    };

    private NotifyCollectionChangedEventHandler 
      collectionChangedHandler;

    private FileListQueryHost queryHost = null;
    private static int instanceCounter = 0;

    /// <summary>
    /// Indexed by SortColumn, so SortColumn must be -1 or 0 to 6. nextDirections holds the
    /// direction the next toggling sort uses and LastDirections the one last applied; both start at
    /// DefaultAscending, the enum's zero value.
    /// </summary>
    private SortDirection[] nextDirections = new SortDirection[7];
    public SortDirection[] LastDirections = new SortDirection[7];

    private ObservableCollection<ListEntry2> items = null;
    private ObservableCollection<ListEntry2> sortedItems = null;
    private ObservableCollection<ListEntry2> uncheckedItems = null;

    public ObservableCollection<ListEntry2> Items {
      get {
        return items;
      }
      set {
        SwapCollection (ref items, value);
      }
    }

    public ObservableCollection<ListEntry2> SortedItems {
      get {
        return sortedItems;
      }
      set {
        SwapCollection (ref sortedItems, value);
      }
    }

    public ObservableCollection<ListEntry2> UncheckedItems {
      get {
        return uncheckedItems;
      }
      set {
        SwapCollection (ref uncheckedItems, value);
      }
    }

    /// <summary>
    /// Moves the single shared handler from the old collection to the new one. Assigning the same
    /// instance does nothing, so this method never subscribes one collection twice.
    /// </summary>
    private void SwapCollection (ref ObservableCollection<ListEntry2> field
      , ObservableCollection<ListEntry2> newValue) {
      bool changed = (field != newValue);
      if((field != null) && (changed))
        field.CollectionChanged -= collectionChangedHandler;
      if(changed) {
        field = newValue;
        if(field != null)  
          field.CollectionChanged +=  
            collectionChangedHandler
            ;
      }
    }

    /// <summary>
    /// A view is separate when Items and SortedItems (or UncheckedItems, unless unset) are
    /// different instances. Entries added to a separate view are copied into Items and reported
    /// through ItemAdded. Entries removed from it are also removed from Items, and that removal
    /// raises this handler again with Items as sender, which is when OnDetached runs.
    /// </summary>
    private void OnItemsChanged (object sender, NotifyCollectionChangedEventArgs e) {
      // Before any SortItems call sortedItems is null and this is true, but Items is then the only
      // subscribed collection, so fromItems stops any copying.
      bool isSeparateView = (Items != sortedItems) || (uncheckedItems != null && Items != uncheckedItems);
      bool fromItems = (sender == Items);
      ListEntry2 newItem ;
      if(e.NewItems != null)
        foreach(object newItem_ in e.NewItems) {
        newItem = (ListEntry2)newItem_;
        if ((isSeparateView) && (!fromItems)) {  
          Items.Add(newItem);
          if(ItemAdded != null)
            ItemAdded (this, newItem);
        }
        // An entry added to a view is attached once, by the nested event that Items.Add raises,
        // not by the view's own event.
        if(fromItems) 
          newItem.OnAttached ();
      }
      if(e.OldItems != null)
        foreach(object oldItem_ in e.OldItems) {
        ListEntry2 oldItem = (ListEntry2)oldItem_;
        if(isSeparateView && !fromItems)
          Items.Remove (oldItem);
        if(fromItems)
          oldItem.OnDetached ();
      }
    }

    public SortableItemList14 () {
      // Created before Items is set, because SwapCollection subscribes this field and would
      // otherwise subscribe nothing.
      collectionChangedHandler = new NotifyCollectionChangedEventHandler (OnItemsChanged);
      // Each instance takes the next counter value, starting at 0 after Reset.
      PageCount = instanceCounter ++;
      Items = new ObservableCollection<ListEntry2>();
    }

    /// <summary>
    /// The next instance gets PageCount 0; existing instances keep their numbers.
    /// </summary>
    public static void Reset () {
      instanceCounter = 0;
    }

    public bool CanLoadPage (int pageIndex) {
      return true;
    }

    public void LoadPages () {
      // Clear raises a Reset event whose OldItems is null, so OnItemsChanged cannot detach these
      // entries; they are detached first.
      foreach (ListEntry2 item in Items) item.OnDetached();
      Items.Clear ();
    }

    public ObservableCollection<ListEntry2> SortItems (bool toggleDirection) {
      return SortItems (toggleDirection, false);
    }

    public ObservableCollection<ListEntry2> SortItems (bool toggleDirection
      , bool uncheckedOnly) {
      IEnumerable<ListEntry2> e = null; ;
      // The setter unsubscribes an earlier separate view, then the field is set directly so Items,
      // already subscribed, is not subscribed again.
      if(SortColumn == -1) {
        if(!uncheckedOnly)
          { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }
        else
          { if (uncheckedItems != Items) UncheckedItems = null; uncheckedItems = Items; }
      } else {
        // Example for column 0 from the start: the first toggling call sorts ascending and sets
        // the next direction to Descending, the second sorts descending, and a later non-toggling
        // call repeats descending.
        SortDirection direction = toggleDirection
          ? nextDirections[SortColumn]
          : LastDirections[SortColumn]
          ;

        switch(this.SortColumn) {
        case 0:
          if(direction == SortDirection.DefaultAscending) 
            e = Items.Where(
              d => {
              // uncheckedOnly keeps unchecked entries, otherwise checked or selected ones are
              // kept, so an unchecked but selected entry is in both views. OrderBy is stable, so
              // equal keys keep their order in Items.
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderBy(  
              d => d.Name  
            );
          else
            e = Items.Where(  
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderByDescending(  
              d => d.Name  
            );
          break;

        case 1:
          if(direction == SortDirection.DefaultAscending) 
            e = Items.Where(
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderBy(  
              d => d.Kind  
            );
          else
            e = Items.Where(  
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderByDescending(  
              d => d.Kind  
            );
          break;

        case 2:
          if(direction == SortDirection.DefaultAscending) 
            e = Items.Where(
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderBy(  
              d => d.Size  
            );
          else
            e = Items.Where(  
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderByDescending(  
              d => d.Size  
            );
          break;

        case 3:
          if(direction == SortDirection.DefaultAscending) 
            e = Items.Where(
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderBy(  
              d => d.LastModified  
            );
          else
            e = Items.Where(  
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderByDescending(  
              d => d.LastModified  
            );
          break;

        // Ascending puts entries whose IsHidden is false before those whose IsHidden is true.
        case 4:
          if(direction == SortDirection.DefaultAscending) 
            e = Items.Where(
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderBy(  
              d => d.IsHidden  
            );
          else
            e = Items.Where(  
              d => {
              return (uncheckedOnly && !d.IsChecked 
                || !uncheckedOnly && (d.IsChecked || d.IsSelected));
            }
            ).OrderByDescending(  
              d => d.IsHidden  
            );
          break;

        // Columns 5 and 6 fit the direction arrays but have no sort key, so they act like -1.
        default: if(!uncheckedOnly)
            { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }
          else
            { if (uncheckedItems != Items) UncheckedItems = null; uncheckedItems = Items; }
          break;

        }
      }

      // The flip also runs for columns 5 and 6, where nothing is sorted.
      if(toggleDirection && SortColumn >= 0) {
        LastDirections[SortColumn]
          = nextDirections[SortColumn];
        if(nextDirections[SortColumn] == SortDirection.DefaultAscending)
          nextDirections[SortColumn]
            = SortDirection.Descending;
        else
          nextDirections[SortColumn]
            = SortDirection.DefaultAscending;
      }

      // ToList makes the view a snapshot: later changes to Items do not reach it, while edits to
      // it are copied into Items by OnItemsChanged. Null is returned when no query was built and
      // the view was left equal to Items.
      if(e != null) {
        if(!uncheckedOnly) {
          // When the view is Items, the field is cleared directly so that the setter does not
          // unsubscribe the handler from Items.
          if (sortedItems == Items) sortedItems = null;
          SortedItems
            = new ObservableCollection<ListEntry2>(e.ToList ())
            ;
          return sortedItems;
        } else {
          if (uncheckedItems == Items) uncheckedItems = null;
          UncheckedItems
            = new ObservableCollection<ListEntry2>(e.ToList ())
            ;
          return uncheckedItems;
        }

      } else
        return null;
    }

    public ListEntry2 StartItem = null;
    public ListEntry2 EndItem = null;

    public IDocumentEntity[] GetPages () {
      // Returns the entries copied into an array, so later changes to Items do not alter it.
      return Items.ToArray ();
    }

    public IEnumerable<ApplicationRecord2> Applications = null;
    public IEnumerable<DirectoryRecord> Directories = null;
    public FileRecord10 CurrentFile = null;

    public void RefreshItems () {
      // The views hold these same entry objects, so they show the refreshed entries too.
      foreach(ListEntry2 itm in Items)
        itm.Refresh ();
    }
  }
}
