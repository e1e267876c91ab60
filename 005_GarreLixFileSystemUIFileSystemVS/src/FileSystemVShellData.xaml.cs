/*
 * Keeps a page's FileItem16 entries as one base list plus two optional views, and keeps them in
 * step. SortItems builds a view by filtering the base list on two item flags and ordering it by
 * the key that SortColumn picks, or makes the view the base list itself when there is no key;
 * showAll chooses which view and which filter. SetCollection and PointAtItems move one shared
 * change handler between collections. OnCollectionChanged copies additions and removals made on a
 * separate view back into the base list, and only base-list changes get the per-item add and
 * remove calls. Each new instance takes its PageCount from a static counter that Reset restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using GarreLix.FileSystem.Data;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Page number and title are dependency properties, so they can be bound; the item lists, sort
    /// state and related records are plain fields and properties.
    /// </summary>
    public class 	FileListView14 : DependencyObject, 	IPageSource       
    {
        /// <summary>
        /// Defaults to 0, but the constructor always overwrites it with the instance's sequence
        /// number.
        /// </summary>
        public static readonly DependencyProperty	PageCountProperty = 
		DependencyProperty.Register	(
			"PageCount",
			typeof	(int),
			typeof(FileListView14),
			new UIPropertyMetadata	(0)
			);
			
        public static readonly DependencyProperty	TitleProperty = 
		DependencyProperty.Register	(
			"Title",
			typeof	(string),
			typeof(FileListView14),
			new UIPropertyMetadata	(null)
			);
        public int PageCount
        {
            get 
	    {
		// Reads the value on the dispatcher that owns this object.
		DispatcherOperationCallback getter = (
                        (object state) => 
		    {
			    return (int)GetValue(PageCountProperty);
		    }
		    );
		// From another thread, Dispatcher.Invoke blocks until the owning thread has run the getter
		// and hands back its result; on the owning thread the getter runs directly.
		if(!Dispatcher.CheckAccess())
		{
		    DispatcherOperationCallback callback = getter;
		    		// One element, because DispatcherOperationCallback takes a single state
		    		// argument; it stays null and the getter ignores it.
		    		object[] args = new object[1];
		    return (int)Dispatcher.Invoke(
			callback,
			args
			);
		}
		return (int)getter(null);
	    }
            // Unlike the getter this does not marshal, and SetValue throws
            // InvalidOperationException when called from a thread other than the owner.
            set { SetValue(PageCountProperty, value); }
        }
        public string DisplayNumber
        {
            // One-based form of PageCount: the first instance, with PageCount 0, yields "1".
            get { return (PageCount + 1).ToString(); }
            set		    {
             
		}
        }
        
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        
        private Boolean isLoaded = false;
        public Boolean IsLoaded
        {
            get	{	    return isLoaded;    }
            set		{		isLoaded = value;	}
        }
        
        /// <summary>
        /// Shared by all instances and read before it is incremented in the constructor, so
        /// instances get 0, 1, 2 in creation order until Reset sets it back to 0.
        /// </summary>
        private static int instanceCount = 0;//元素在当前类型中的序号

        /// <summary>
        /// Created once in the constructor and used for every += and -=, so each removal names the
        /// delegate that was attached.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

	/// <summary>
	/// Raised only when an item added to a separate view is copied into the base list, and only
	/// after the nested base-list event has made the item's add call; items added straight to the
	/// base list do not raise it.
	/// </summary>
	public ItemUnflaggedHandler ItemAdded = null;
	public FileItem16 SelectedItem = null;
	
	/// <summary>
	/// -1 means no sort key, so SortItems makes the chosen view the base list. 0 to 10 pick a key,
	/// and 11 takes the default branch like -1 but still has its direction flipped on a toggle. Any
	/// other value makes SortItems throw IndexOutOfRangeException when it reads the direction
	/// arrays.
	/// </summary>
	public int SortColumn = -1;
	
	private _1198788709 parentContainer = null;
        public _1198788709 ParentContainer
        {
            get	{	    return parentContainer;    }
            set	{		parentContainer = value;	}
        }
	
	public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord21> Records = null;
	public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord2> Attachments = null;	
        public GarreLix.FileSystem.Data.FileSystemVShellDB.VolumeInfo Volume = null;
        
	/// <summary>
	/// Ascending is 0, so both direction arrays start with every column ascending.
	/// </summary>
	public enum SortDirection : int
	{
	    Ascending,
	    Descending
	}
	/// <summary>
	/// Indexed by SortColumn; SortItems reads it when toggle is true and then flips that entry.
	/// </summary>
	private FileListView14.SortDirection[]
	sortOrders = new FileListView14.SortDirection
	[
	    12
	    ];
	/// <summary>
	/// Indexed by SortColumn; SortItems reads it instead of sortOrders when toggle is false.
	/// </summary>
	public FileListView14.SortDirection[]
	defaultSortOrders = new FileListView14.SortDirection
	[
	    12
	    ];
	
	/// <summary>
	/// Base list: the source that every sort reads, and the only collection whose changes trigger
	/// the per-item add and remove calls.
	/// </summary>
	private ObservableCollection<FileItem16>
	items = null;
	
	/// <summary>
	/// View for showAll false. It holds either a filtered, ordered copy of items or the items
	/// instance itself, and it stays null until SortItems first fills it.
	/// </summary>
	private ObservableCollection<FileItem16>
	sortedItems = null;
	
	/// <summary>
	/// View for showAll true, with the same two forms as sortedItems. It stays null until the first
	/// SortItems call with showAll true.
	/// </summary>
	private ObservableCollection<FileItem16>
	sortedItemsAlt = null;
        
	public ObservableCollection<FileItem16>
	Items
	    {
		get
		{
		    return items;
		}
		
		set
		{
		    // The views are not rebuilt here, so SortItems must be called again to derive them
		    // from a new base list.
		    SetCollection(
			ref items,
			value);		    
		}
	    }
	    
        public ObservableCollection<FileItem16>
        SortedItems
	    {
		get
		{
		    return sortedItems;
		}
		
		set
		{
		    SetCollection(
			ref sortedItems,
			value);		    
		}
	    }
        
        public ObservableCollection<FileItem16>
        SortedItemsAlt
	    {
		get
		{
		    return sortedItemsAlt;
		}
		
		set
		{
		    SetCollection(
			ref sortedItemsAlt,
			value);		    
		}
	    }
		
	/// <summary>
	/// The handler is moved from the old collection to the new one (it stays on the base list), so a view that has been
	/// replaced stops feeding changes back. Passing the same instance again does nothing, so the
	/// handler is never attached twice.
	/// </summary>
	private
	void
	SetCollection(
	    ref ObservableCollection<FileItem16>
	    field,
	    ObservableCollection<FileItem16>
	    newValue)
	{
	    // Compared by reference, so a different collection with equal contents still counts as a
	    // change.
	    Boolean changed = (
		(object)field !=
		(object)newValue
		);
		
	    // Saved before the assignment, because field may be a ref to items itself and the
	    // assignment then changes items too.
	    ObservableCollection<FileItem16> old = field;
		    
	    if(changed)
		{
		    field = newValue;
		    
		    // When field is items, items already holds newValue at this point, so the old base
		    // list fails this test and is unsubscribed. When field is a view, an old view that was
		    // the base list keeps its handler.
		    if(
			old != null &&
			(object)old != (object)items)
			old.CollectionChanged -=
			    collectionChangedHandler;
		    
		    if(
			field != null)
			field.CollectionChanged +=
			    collectionChangedHandler;
		}
	}
	
	/// <summary>
	/// Makes a view the base list instance itself. The view loses its own handler unless it already
	/// is the base list, and none is added because items already carries one; later changes on that
	/// view arrive with sender items and are handled once.
	/// </summary>
	private
	void
	PointAtItems(
	    ref ObservableCollection<FileItem16>
	    field)
	{
	    if(
		field != null &&
		(object)field != (object)items)
		field.CollectionChanged -=
		    collectionChangedHandler;
	    field = items;
	}
	
	public FileItem16 HoveredItem = null;
	public FileItem16 PreviousItem = null;
	
	/// <summary>
	/// Runs for each collection that carries the handler; sender tells whether the change came from
	/// the base list or from a view.
	/// </summary>
	private
	void
	OnCollectionChanged(
	    Object sender,
	    NotifyCollectionChangedEventArgs e)
	{
	    // Items and SortedItems start out as the same collection; only once SortItems swaps in a
	    // separate sorted copy (for SortedItems or the alternate view) do edits on one side need
	    // mirroring to the other.
	    Boolean isSeparate = (
		(object)items !=
		(object)sortedItems
		) || (sortedItemsAlt != null && (object)items != (object)sortedItemsAlt);
	    // Reference test, so a view that aliases items counts as the base list.
	    Boolean fromItems = 
		sender == items;
	    
	    FileItem16 item;
	    
	    // A Replace fills both NewItems and OldItems, so new items go through this loop and
	    // replaced ones through the next; a Reset fills neither and is ignored.
	    if(e.NewItems != null)
	    {
		foreach(Object newItem in e.NewItems)
	        {
		    item = (FileItem16)newItem;

		    if(
			isSeparate &&
			!fromItems
			)
		    {
			// This re-enters the handler with sender items, so the item's add call below runs
			// inside this Add, before ItemAdded fires.
			items.Add(
			    item);
			
			if(
			    ItemAdded !=
			    null)
			    ItemAdded(
				this,
				item);
		    }
			
		    // This call is made once for every new item, when it
		    // reaches the base list directly or through the copy above.
		    if(
		        fromItems)
		        item._1760415547();
		}
	    }
	    
	    if(e.OldItems != null)
	    {
		foreach(Object oldItem in e.OldItems)
	        {
		    item = (FileItem16)oldItem;

		    // Remove matches by equality; when the base list lacks the item it returns false and
		    // raises no event, so the item's remove call is skipped.
		    if(
			isSeparate &&
			!fromItems)
			items.Remove(
		            item);
		            
		    // Changes made straight to the base list are never copied into the views; those see
		    // them only after the next SortItems.
		    if(
			fromItems)
			item._1022521303();
		}
	    }
	}

        /// <summary>
        /// Accepts every column, including 11 and -1, which SortItems handles without a key.
        /// </summary>
        public Boolean CanChangeSort(int column)
        {
            return true;
        }
        
        public ObservableCollection<FileItem16> SortItems(
	    Boolean toggle)
        {
	    // Sorts into SortedItems, the showAll false view.
	    return SortItems(
		toggle,
		false);
	}
        
        /// <summary>
        /// Returns the new sorted copy. When no key applies (SortColumn -1 or 11) it returns null,
        /// and the chosen view has been made the base list instead.
        /// </summary>
        public ObservableCollection<FileItem16> SortItems(
	    Boolean toggle,
	    Boolean showAll)
        {
	    IEnumerable<FileItem16> sorted = null;
	    // The first else binds to the inner if, so the braced block below runs for every
	    // SortColumn other than -1.
	    if(
		SortColumn == -1)
	        if(
		    showAll == false)
	            PointAtItems(ref sortedItems);
	        else
                    PointAtItems(ref sortedItemsAlt);
            else
	    {
	        // Read into a local before the toggle block flips sortOrders, so the flip cannot
	        // change this sort.
	        FileListView14.SortDirection direction = 
	        toggle ?
                sortOrders[SortColumn] :
                defaultSortOrders[SortColumn];
            // Every case uses the same filter and differs only in its key. showAll true keeps
            // items whose __1267499714 is false; showAll false keeps items whose __1267499714 or
            // _1103362735 is true. An item with __1267499714 false and _1103362735 true passes
            // both. OrderBy and OrderByDescending are stable, so equal keys keep base-list order.
            switch(SortColumn)			
            {
                // The query is lazy: it reads items only at ToList below, after the toggle block.
                case 0:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
                        sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d => d.__146044633);
		    else
                        sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d.__146044633);
                        
		    break;
		    
		case 1:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._430396452);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._430396452);
                        
                        break;
                        
		case 2:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d.__136334446);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d.__136334446);
                        
                        break;
                        
		case 3:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._337662738);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._337662738);
                        
                        break;
                        
		case 4:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._45053195);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._45053195);
                        
                        break;
                        
		case 5:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._420817314);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._420817314);
                        
                        break;
                        
		case 6:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d.__1554702445);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d.__1554702445);
                        
                        break;
                        
		case 7:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._1093615574);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._1093615574);
                        
                        break;
                        
		case 8:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._766767337);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._766767337);
                        
                        break;
                        
		case 9:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d.__298866115);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d.__298866115);
                        
                        break;
                        
		case 10:
		    if(
			direction ==
			FileListView14.SortDirection.Ascending)
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderBy(
                                d =>
                                d._1058252998);
		    else
			sorted =
                        items.Where(
                            d =>
                                showAll == true &&
				d.__1267499714 == false
                                ||
                                showAll == false &&
				(
				    d.__1267499714 == true ||
				    d._1103362735 == true
				)
                            ).OrderByDescending(
                                d =>
                                d._1058252998);
                        
                        break;
                        
                // Reached only by column 11, the one array slot with no key, which is treated like
                // -1.
                default:
                        if(
			    showAll == false)
                            PointAtItems(ref sortedItems);
                        else
                            PointAtItems(ref sortedItemsAlt);
                        break;
	    }
	    }
	    
	    // This is skipped when SortColumn is -1, where there is no column to flip. The previous
	    // direction is saved before the flip, so a later call with toggle false repeats the
	    // direction of the last toggled sort. For example, starting from Ascending, a toggled call
	    // sorts ascending and leaves sortOrders at Descending and defaultSortOrders at Ascending.
	    if(toggle == true && SortColumn != -1)
	    {
	        defaultSortOrders[SortColumn] = sortOrders[SortColumn];
	        if(sortOrders[SortColumn] ==
		    FileListView14.SortDirection.Ascending)
	            sortOrders[SortColumn] = FileListView14.SortDirection.Descending;
	        else
	            sortOrders[SortColumn] = FileListView14.SortDirection.Ascending;
	    }

	    // sorted is null exactly when the chosen view was pointed at the base list above.
	    if(
		sorted != null)
	    {
	        if(
		    showAll == false)
	        {
		    // ToList runs the query now, so the copy is a snapshot of items at this moment.
		    // Assigning through the property lets SetCollection unsubscribe the previous copy and
		    // attach the handler to this one, so later edits on the copy flow back into items.
		    SortedItems = 
		    new ObservableCollection<FileItem16>(
			sorted.ToList());
		    
		    return
		    sortedItems;
		}
		else
		{
		    // Same as above, but for the alternate view and the showAll true filter.
		    SortedItemsAlt = 
		    new ObservableCollection<FileItem16>(
			sorted.ToList());
		    
		    return
		    sortedItemsAlt;
		}
	    }
	    else
		return null;
	}
        
	public FileListView14()
        {
	    // Must come before Items is set, since SetCollection attaches this delegate; while it is
	    // still null the += attaches nothing and base-list changes go unhandled.
	    collectionChangedHandler =
		OnCollectionChanged;
		
            Items = new ObservableCollection<FileItem16>();
            
            // Post-increment: this instance gets the count before it rises, so the first instance
            // gets 0 and the next one 1.
            PageCount = 
		instanceCount++;
        }
        
        public static
        void
        Reset()
        {
	    // Affects only instances created afterwards; existing PageCount values stay as they are.
	    instanceCount = 0;
	}
	
        public
        void
        RefreshItems()
        {
            // Walks the base list only, not the views. The item call must not add to or remove
            // from items, because changing a collection during foreach throws.
            foreach(FileItem16 item in items)
            {
                item._2118510386();
            }
        }

        /// <summary>
        /// Clearing the base list raises a Reset change with no item lists, so the handler mirrors
        /// nothing to the sorted views; the per-item removal calls are made here before the clear.
        /// </summary>
        public void LoadPages() { foreach (FileItem16 item in Items) item._1022521303(); Items.Clear(); }

        /// <summary>
        /// Copies the base list in insertion order, not a sorted order. The FileItem16 array
        /// becomes IDocumentEntity[] through array covariance, and later list changes do not reach
        /// it.
        /// </summary>
        public IDocumentEntity[] GetPages() { return Items.ToArray(); }
    }
}
