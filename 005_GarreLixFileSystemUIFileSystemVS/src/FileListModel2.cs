/*
 * Holds one page of a file list for a WPF view: a master Items collection plus two subset lists,
 * PrimaryItems and AlternateItems, which GetSortedItems fills with sorted snapshots of Items. One
 * change handler is subscribed once per distinct collection. It copies additions and removals made
 * in a subset list back into Items, and calls Attach or Detach on entries entering or leaving
 * Items. Sort direction per column is kept in two arrays, one for the next toggle and one for the
 * last direction used. Each new instance takes its page number from a static counter that Reset
 * sets back to zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileListModel2 : DependencyObject, IPageSource {

		/// <summary>
		/// Shared by all instances; the constructor reads it and then increments it, so pages are
		/// numbered 0, 1, 2 in creation order until Reset is called.
		/// </summary>
		private static int _instanceCounter=0;

        /// <summary>Identifies the <see cref="PageCount"/> dependency property.</summary>
        public static readonly DependencyProperty PageCountProperty=DependencyProperty.Register("PageCount",typeof(int),typeof(FileListModel2), new UIPropertyMetadata(0));public int PageCount
        {
            get
            {
                // GetValue on a DependencyObject must run on its owning dispatcher thread, so
                // calls from other threads are marshalled through a synchronous Invoke. The
                // one-element array supplies the callback's single null argument. The setter has
                // no such branch, so it must be called on the owning thread.
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)delegate { return (int)GetValue(PageCountProperty); }, new object[1]);
                else return (int)GetValue(PageCountProperty);
            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }
        public string DisplayNumber
        {
            // Counts the zero-based page number from one, so the first instance created after
            // Reset shows "1".
            get {return (PageCount+1).ToString();}set{}
        }

        /// <summary>Identifies the <see cref="PageTitle"/> dependency property.</summary>
        public static readonly DependencyProperty PageTitleProperty=DependencyProperty.Register("PageTitle",typeof(string),typeof(FileListModel2), new UIPropertyMetadata(null));public string PageTitle
        {
            get
            {
                return (string)GetValue(PageTitleProperty);
            }
            set
            {
                SetValue(PageTitleProperty, value);
            }
        }
		bool _isLoaded=false;public bool IsLoaded {get{return _isLoaded;}set{_isLoaded=value;}}
        /// <summary>
        /// Raised only when an entry added to PrimaryItems or AlternateItems is copied into Items,
        /// not for entries added to Items directly.
        /// </summary>
        public ItemSelectedHandler ItemAdded=null;
        public BindingArgs SelectedItem=null;
        /// <summary>
        /// -1 means unsorted, and 0 to 3 sort by file name, type, modified date and size;
        /// GetSortedItems handles any other value like -1. Also indexes the two six-slot direction
        /// arrays.
        /// </summary>
        public int SortColumn=-1;
        FolderLinkView _settings=null;public FolderLinkView Settings 
        {
            get
                {
					return _settings;
                }
            set
                {
					_settings=value;
                }
        }
        public IEnumerable<FileFilterOption> FilterOptions=null;
        public IEnumerable<FileSortOption> SortOptions=null;
        public FileSelection Selection=null;
		public enum SortDirection
        {
            Ascending,Descending
        }
        /// <summary>
        /// Direction the next toggling sort of each column will use; every slot starts as
        /// Ascending, the enum's default.
        /// </summary>
        SortDirection[] _nextSortDirections=new SortDirection[6];
        /// <summary>
        /// Direction last applied to each column, reused when GetSortedItems is called without
        /// toggling so a re-sort keeps the current order.
        /// </summary>
        public SortDirection[] PreviousSortDirections=new SortDirection[6];
        ObservableCollection<BindingArgs> _items=null;public ObservableCollection<BindingArgs> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetCollection(ref _items,value);
            }
        }
        ObservableCollection<BindingArgs> _primaryItems=null;public ObservableCollection<BindingArgs> PrimaryItems
        {
            get
            {
                return _primaryItems;
            }
            set
            {
                SetCollection(ref _primaryItems,value);
            }
        }
        ObservableCollection<BindingArgs> _alternateItems=null;public ObservableCollection<BindingArgs> AlternateItems
        {
            get
            {
                return _alternateItems;
            }
            set
            {
                SetCollection(ref _alternateItems,value);
            }
        }
        /// <summary>
        /// The old collection is unsubscribed before the field changes, unless another of the three
        /// properties still holds it. Assigning the instance already held does nothing, so the
        /// handler is never attached twice to one collection.
        /// </summary>
        private void SetCollection(ref ObservableCollection<BindingArgs> field,ObservableCollection<BindingArgs> value)
        {
            var changed=field!=value;
            // Because field refers to one of the three backing fields, UseCount still counts the
            // slot being replaced, so a count of 1 means no other property holds the old
            // collection. Example: with Items and PrimaryItems both on A, setting PrimaryItems to
            // B counts A twice, so A keeps its handler for Items.
            if(field!=null && changed && UseCount(field)==1)field.CollectionChanged-=collectionChangedHandler;
            if(changed)
            {
                var shared=value!=null && UseCount(value)>0;
                field=value;
                if(field!=null && !shared)field.CollectionChanged+=collectionChangedHandler;
            }
        }
        private int UseCount(ObservableCollection<BindingArgs> collection)
        {
            return (_items==collection?1:0)+(_primaryItems==collection?1:0)+(_alternateItems==collection?1:0);
        }

        public FileListModel2()
        {
			// Must exist before Items is assigned below, because SetCollection subscribes this
			// delegate; adding a null delegate would attach nothing.
			collectionChangedHandler=new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items=new ObservableCollection<BindingArgs>();
            PageCount=_instanceCounter++;
        }
        static public void Reset ()
        {
            _instanceCounter=0;
        }
        public void LoadPages()
        {
             // Clear raises a Reset notification whose OldItems is null, so OnCollectionChanged
             // would detach nothing; entries are detached here first.
             foreach (BindingArgs item in Items) item.Detach();
             Items.Clear();
        }
        public IDocumentEntity[] GetPages()
        {
            // Returns a new array, so later changes to Items do not alter what the caller holds.
            return Items.ToArray();
        }
		NotifyCollectionChangedEventHandler collectionChangedHandler;
        /// <summary>
        /// The handler is attached to Items, PrimaryItems and AlternateItems, so sender tells them
        /// apart. It only mirrors when Items and PrimaryItems (or AlternateItems, unless unset) are
        /// different instances. Additions to a subset list are mirrored into _items and raise
        /// ItemAdded. Removals from a subset list are mirrored too. Attach runs for every entry
        /// added to _items itself, as Detach runs only for entries removed from _items itself.
        /// </summary>
        void OnCollectionChanged (
            object sender,NotifyCollectionChangedEventArgs e)
        {
            // When the subset properties point at Items itself (or AlternateItems is unset), there
            // is nothing to copy and only Attach and Detach apply.
            var isSeparate=_items!=_primaryItems || (_alternateItems!=null && _items!=_alternateItems);
            var fromItems=sender==_items;
            if(e.NewItems!=null)foreach(BindingArgs item in e.NewItems)
                {
                    if(isSeparate && !fromItems)
                    {
                        // While Items is subscribed, this Add raises its own CollectionChanged and
                        // re-enters the handler with sender equal to _items, so the copied entry
                        // gets Attach in that nested call.
                        _items.Add(item);
                        if(ItemAdded!=null)ItemAdded(this,item);
                    }
                    if(fromItems)item.Attach();
                }
            if(e.OldItems!=null)foreach(BindingArgs item in e.OldItems)
                {
                    if(isSeparate && !fromItems)
                    _items.Remove(item);
                    if(fromItems)item.Detach();
                }
        }
        public bool IsValidIndex(int index)
        {
            return true;
        }
        public ObservableCollection<BindingArgs> GetSortedItems(bool toggleDirection)
        {
            return GetSortedItems(toggleDirection,false);
        }
        public ObservableCollection<BindingArgs> GetSortedItems(
            bool toggleDirection,bool includeHidden)
        {
            IEnumerable<BindingArgs> sorted = null;
            switch(SortColumn)
            {
                case -1:
                // With no sort column, the subset property is pointed at _items, and the setter
                // keeps one subscription per collection. The method then returns null, because
                // sorted stays null.
                if(!includeHidden)PrimaryItems=_items;
                else AlternateItems=_items;
                 break;

                case 0:
                // Toggling calls use the column's next direction and other calls reuse the last
                // one applied; cases 1 to 3 below follow the same pattern with a different key.
                switch(toggleDirection?_nextSortDirections[SortColumn]
                :PreviousSortDirections[SortColumn])
                {
                    case SortDirection.Ascending:
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden) 

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileName

					ascending
					select item;
                     break;
                    default :
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden)

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileName
					descending
					select item;
                     break;
                }
                 break;

                case 1:
                switch(toggleDirection?_nextSortDirections[SortColumn]
                :PreviousSortDirections[SortColumn])
                {
                    case SortDirection.Ascending:
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden) 

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileType

					ascending
					select item;
                     break;
                    default :
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden)

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileType
					descending
					select item;
                     break;
                }
                 break;

                case 2:
                switch(toggleDirection?_nextSortDirections[SortColumn]
                :PreviousSortDirections[SortColumn])
                {
                    case SortDirection.Ascending:
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden) 

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.ModifiedDate

					ascending
					select item;
                     break;
                    default :
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden)

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.ModifiedDate
					descending
					select item;
                     break;
                }
                 break;

                case 3:
                switch(toggleDirection?_nextSortDirections[SortColumn]
                :PreviousSortDirections[SortColumn])
                {
                    case SortDirection.Ascending:
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden) 

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileSize

					ascending
					select item;
                     break;
                    default :
					sorted=from item in _items

					where !(!includeHidden || item.IsHidden)

					|| !includeHidden && (item.IsHidden 
						|| item.IsVisible)
					orderby 
					item.FileSize
					descending
					select item;
                     break;
                }
                 break;

                // Leaves sorted null, so the method returns null, as in case -1.
                default :
                if(!includeHidden)PrimaryItems=_items;
                else AlternateItems=_items;
                 break;
            }
            // Records the direction just used and flips the next one. Example for column 0 on a
            // fresh instance: the first toggling call sorts ascending, stores Ascending as
            // previous and Descending as next. The second sorts descending and sets next back to
            // Ascending. A non-toggling call after that repeats descending.
            if(toggleDirection && SortColumn!=-1)
            {
                PreviousSortDirections[SortColumn]=_nextSortDirections[SortColumn];
                if(_nextSortDirections[SortColumn]==SortDirection.Ascending)
                _nextSortDirections[SortColumn]=SortDirection.Descending;
                else _nextSortDirections[SortColumn]=SortDirection.Ascending;
            }
            // ToList takes a snapshot of _items into a new collection. Assigning it through the
            // property unsubscribes the old list unless another property still holds it, and
            // subscribes the new one, so later edits to the returned list are copied into Items.
            if(sorted!=null)
            {
                if(!includeHidden){PrimaryItems=new ObservableCollection<BindingArgs>
                (sorted.ToList());return _primaryItems;}
                else 
                {AlternateItems=new ObservableCollection<BindingArgs>
                (sorted.ToList());return _alternateItems;}
            }
            else return null;
        }
        /// <summary>
        /// Calls Refresh on each entry of _items only; the subset lists are not walked.
        /// </summary>
        public void RefreshItems()
        {foreach(var item in _items)
        {
            item.Refresh();
        }}
        public BindingArgs AnchorItem=null;
        public BindingArgs FocusedItem=null;
    }
}
