/*
 * Keeps a list of BookmarkArgs entries on a WPF DependencyObject, with Items as the master
 * collection and ViewItems or AltViewItems either sharing it or holding sorted, filtered copies
 * built by SortItems. One collection-changed handler is attached to whichever of the three
 * collections are distinct objects. Entries added to or removed from a separate view copy are
 * mirrored into Items, while entries added to or removed from Items are marked indexed or reset.
 * SortIndex picks the column to sort by, and two per-column arrays track the current and
 * previously used directions so that repeated toggles flip the order. Each new instance takes the
 * next value of a static counter as its PageCount.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Threading;
//
using DataLayer = global::GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public class SortableItemList12
    :
      global::System.Windows.DependencyObject,
      IPageSource
  {
    //
    //
    #region "Nested types"
    //
    public enum SortDirection : int
    {
      Ascending = 0,
      Descending = 1,
    }
    //
    #endregion
    //
    //
    #region "Static DependencyProperty"
    //
    public static readonly DependencyProperty PageCountProperty =
        DependencyProperty.Register
        (
          "PageCount",
          typeof(int),
          typeof(SortableItemList12),
          new UIPropertyMetadata(default(int))
        );
    //
    public static readonly DependencyProperty KeyProperty =
        DependencyProperty.Register
        (
          "Key",
          typeof(string),
          typeof(SortableItemList12),
          new UIPropertyMetadata(default(string))
        );
    //
    #endregion
    //
    //
    #region "Private static field"
    //
    private static int _nextID = 0; // as indentifier
    //
    #endregion
    //
    //
    #region "Private instance field"
    //
    private NotifyCollectionChangedEventHandler _itemsCollectionChanged = null;
    //
    private ObservableCollection<BookmarkArgs> _items = null;
    /// <summary>
    /// Each of these either holds its own sorted copy or points to the same object as _items; the
    /// change handler and SortItems tell the two cases apart by reference.
    /// </summary>
    private ObservableCollection<BookmarkArgs> _viewItems = null;
    private ObservableCollection<BookmarkArgs> _altViewItems = null;
    //
    private SortDirection[] _sortStates = new SortDirection[11];
    //
    #endregion
    //
    //
    #region "Public instance field"
    //
    public FigureHandler ItemAdded = null;
    public BookmarkArgs SelectedItem = null;
    /// <summary>
    /// -1 means no sort column, and SortItems then makes the view share Items; any value other than
    /// -1 must be 0 to 10, or the 11-slot direction arrays throw.
    /// </summary>
    public int SortIndex = -1;
    public IEnumerable<DataLayer.FileEntry8> shellEntries = null;
    public DataLayer.ShareEntity shellFolder = null;
    /// <summary>
    /// Holds the direction that was used by the last toggling sort of each column, so that
    /// SortItems(false) rebuilds the view in that same order without flipping it.
    /// </summary>
    public SortDirection[] previousSortStates = new SortDirection[11];
    public BookmarkArgs HoveredItem = null;
    public BookmarkArgs ActiveItem = null;
    //
    #endregion
    //
    public SortableItemList12()
    {
      // Created once and stored, so that SetItemsCollection can remove this exact delegate with -=
      // when a collection is replaced.
      this._itemsCollectionChanged = new NotifyCollectionChangedEventHandler(this.IndexCollectionChangedHandler);
      this.Items = new ObservableCollection<BookmarkArgs>();
      // The counter is shared by all instances: the first list gets 0, the next gets 1, and so on,
      // until Reset is called.
      this.PageCount = _nextID++;
    }
    //
    public static void Reset()
    {
      // Affects only instances created afterwards; lists that already exist keep their PageCount.
      _nextID = 0;
    }
    //
    public int PageCount
    //
    {
      get
      {
        DispatcherOperationCallback getter =
            delegate(object arg)
            {
              return (int)this.GetValue(PageCountProperty);
            };
        //
        if (!this.Dispatcher.CheckAccess())
        {
          // When read off the owning thread, the value is fetched synchronously through the
          // Dispatcher instead of being read directly.
          return (int)this.Dispatcher.Invoke(getter, new object[1]);
        }
        //
        return (int)getter(null);
      }
      //
      set
      {
        this.SetValue(PageCountProperty, value);
        //
      }
      //
    }
    //
    public string DisplayIndex
    //
    {
      get
      {
        // One-based form of PageCount: a PageCount of 0 is shown as "1".
        return (PageCount + 1).ToString();
      }
      //
      set
      {
      }
      //
    }
    //
    public string Key
    //
    {
      get
      {
        var result = (string)this.GetValue(KeyProperty);
        //
        return result;
      }
      //
      set
      {
        this.SetValue(KeyProperty, value);
        //
      }
      //
    }
    //
    public bool IsLoaded
    //
    {
      get;
      //
      set;
      //
    }
    //
    public ImageSortColumns Filter
    //
    {
      get;
      //
      set;
      //
    }
    //
    //
    #region "Public ObservableCollection Items"
    //
    public ObservableCollection<BookmarkArgs> Items
    //
    {
      get
      {
        return
          this._items;
        //
      }
      //
      set
      {
        // Going through SetItemsCollection moves the change handler from the old collection to the
        // new one.
        this.SetItemsCollection(ref this._items, value);
        //
      }
    }
    //
    public ObservableCollection<BookmarkArgs> ViewItems
    //
    {
      get
      {
        return
          this._viewItems;
        //
      }
      //
      set
      {
        this.SetItemsCollection(ref this._viewItems, value);
        //
      }
    }
    //
    public ObservableCollection<BookmarkArgs> AltViewItems
    //
    {
      get
      {
        return
          this._altViewItems;
        //
      }
      //
      set
      {
        this.SetItemsCollection(ref this._altViewItems, value);
        //
      }
    }
    //
    #endregion
    //
    //
    #region "Public ObservableCollection Index properties"
    //  
    private void SetItemsCollection(ref ObservableCollection<BookmarkArgs> fieldItemsCollection, ObservableCollection<BookmarkArgs> value)
    {
      // member is true only when a different collection is assigned; assigning the same object
      // again changes nothing, so the handler is never attached twice to one collection.
      var member =
          !(object.ReferenceEquals((fieldItemsCollection), value));
      //
      if (fieldItemsCollection != null)
      {
        if (member)
        {
          fieldItemsCollection.CollectionChanged -= this._itemsCollectionChanged;
          //
        }
      }
      //
      if (member)
      {
        fieldItemsCollection = value;
        //
        if (fieldItemsCollection != null)
        {
          fieldItemsCollection.CollectionChanged += this._itemsCollectionChanged;
          //
        }
        //
      }
      //
    }
    //
    //
    //
    private void IndexCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
    {
        // False while ViewItems (and AltViewItems, unless unset) is the same object as Items, as
        // after unsorted SortItems calls. Then changes are not mirrored.
        var separate =
            !(object.ReferenceEquals(this._items, this._viewItems)) || (this._altViewItems != null && !object.ReferenceEquals(this._items, this._altViewItems));
        //
        var source1 =
            sender == this._items;
        //
        if (e.NewItems != null)
        {
            foreach (object item in e.NewItems)
            {
                var obj = (BookmarkArgs)item;
                //
                if (separate && !(source1))
                {
                    // Adding to Items re-enters this handler with Items as the sender, which calls
                    // SetIndexed; so an entry added to ViewItems ends up in Items, indexed and
                    // reported through ItemAdded.
                    this._items.Add(obj);
                    //
                    if (this.ItemAdded != null)
                    {
                        this.ItemAdded(this, obj);
                    }
                }
                //
                if (source1)
                {
                    obj.SetIndexed();
                }
            }
        }
        //
        if (e.OldItems != null)
        {
            foreach (object item in e.OldItems)
            {
                var obj = (BookmarkArgs)item;
                //
                if (separate && !(source1))
                {
                    // Removing from Items likewise re-enters the handler, which then calls Reset
                    // on the entry.
                    this._items.Remove(obj);
                }
                //
                if (source1)
                {
                    obj.Reset();
                }
            }
        }
        //
    }
    //
    public bool IsActiveState(int columnIndex)
    //
    {
      // Columns 5, 7 and 9 return false, and SortItems has no sort case for them either; every
      // other index returns true.
      if
      (
          columnIndex == 5 || columnIndex == 7 || columnIndex == 9
      )
      {
        return false;
      }
      //
      return true;
      //
    }
    //
    #endregion
    //
    //
    #region "Sorting"
    //
    public ObservableCollection<BookmarkArgs> SortItems(bool toggle)
    {
      // Builds the main view, which leaves out hidden entries.
      return this.SortItems(toggle, false);
    }
    //
    public ObservableCollection<BookmarkArgs> SortItems(bool toggle, bool includeHidden)
    {
      IEnumerable<BookmarkArgs> result = null;
      //
      Func<BookmarkArgs, bool> filter =
          d => (includeHidden && !d.InMainView) || (!includeHidden && (d.InMainView || d.IsPinned));
      //
      if (this.SortIndex == -1)
      {
        if (!includeHidden)
        {
          // The previous view's handler is released, then the field shares Items, so no handler is added.
          // result stays null, so the method returns null.
          { if (this._viewItems != this._items) this.ViewItems = null; this._viewItems = this._items; }
        }
        else
        {
          { if (this._altViewItems != this._items) this.AltViewItems = null; this._altViewItems = this._items; }
        }
      }
      else
      {
        // Example for column 3, which starts Ascending: SortItems(true) sorts ascending, then
        // stores Descending and records Ascending as previous; SortItems(false) sorts ascending
        // again; the next SortItems(true) sorts descending.
        var direction =
            toggle
            //
            ? this._sortStates[this.SortIndex]
            //
            : this.previousSortStates[this.SortIndex];
        //
        var ascending = direction == SortDirection.Ascending;
        //
        var filtered = this._items.Where(filter);
        //
        switch (this.SortIndex)
        {
          // Only these eight indexes build a sorted result; indexes 5, 7 and 9 fall to the default
          // case, which makes the view share Items and returns null.
          case 0:
            result = ascending ? filtered.OrderBy(d => d.Name) : filtered.OrderByDescending(d => d.Name);
            break;
            //
          case 1:
            result = ascending ? filtered.OrderBy(d => d.Label) : filtered.OrderByDescending(d => d.Label);
            break;
            //
          case 2:
            result = ascending ? filtered.OrderBy(d => d.Code) : filtered.OrderByDescending(d => d.Code);
            break;
            //
          case 3:
            result = ascending ? filtered.OrderBy(d => d.Size) : filtered.OrderByDescending(d => d.Size);
            break;
            //
          case 4:
            result = ascending ? filtered.OrderBy(d => d.Owner) : filtered.OrderByDescending(d => d.Owner);
            break;
            //
          case 6:
            result = ascending ? filtered.OrderBy(d => d.Date) : filtered.OrderByDescending(d => d.Date);
            break;
            //
          case 8:
            result = ascending ? filtered.OrderBy(d => d.Weight) : filtered.OrderByDescending(d => d.Weight);
            break;
            //
          case 10:
            result = ascending ? filtered.OrderBy(d => d.Score) : filtered.OrderByDescending(d => d.Score);
            break;
            //
          default:
            if (!includeHidden)
            {
              { if (this._viewItems != this._items) this.ViewItems = null; this._viewItems = this._items; }
            }
            else
            {
              { if (this._altViewItems != this._items) this.AltViewItems = null; this._altViewItems = this._items; }
            }
            break;
        }
      }
      //
      if (toggle && this.SortIndex >= 0)
      {
        this.previousSortStates[this.SortIndex] = this._sortStates[this.SortIndex];
        //
        this._sortStates[this.SortIndex] =
            (this._sortStates[this.SortIndex] == SortDirection.Ascending)
            //
            ? SortDirection.Descending
            //
            : SortDirection.Ascending;
      }
      //
      if (result != null)
      {
        if (!includeHidden)
        {
          // The field is cleared directly so that the setter doesn't see Items as the old value
          // and detach the handler from Items.
          if (this._viewItems == this._items) this._viewItems = null;
          this.ViewItems = new ObservableCollection<BookmarkArgs>(result.ToList());
          //
          return this._viewItems;
        }
        //
        if (this._altViewItems == this._items) this._altViewItems = null;
        this.AltViewItems = new ObservableCollection<BookmarkArgs>(result.ToList());
        //
        return this._altViewItems;
      }
      //
      return null;
    }
    //
    #endregion
    //
    //
    public void RefreshAll()
    {
      // Walks only Items; ViewItems and AltViewItems are not walked.
      foreach (var item in this._items)
      {
        item.Refresh();
      }
      //
    }
    //
    public void LoadPages()
    {
      // Clear raises a Reset change with no NewItems or OldItems, so the handler does nothing per
      // entry: each entry is reset here before the clear.
      foreach (BookmarkArgs obj in this.Items) obj.Reset();
      // A separate view copy is not cleared by this and keeps its entries.
      this.Items.Clear();
    }
    //
    public IDocumentEntity[] GetPages()
    {
      // Returns a snapshot array, so later changes to Items don't change it.
      return this.Items.ToArray();
    }
    //
  }
  
}
