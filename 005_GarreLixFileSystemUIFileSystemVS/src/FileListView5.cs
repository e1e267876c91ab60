using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

using System.Windows.Threading;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class FileListView5:DependencyObject,IPageSource
	{
		#region Properties
		public bool IsLoaded{get{return _isLoaded;}set {_isLoaded=value;}} //Used to set xaml if view was not loaded //
        public ItemSharedHandler ItemAdded=null; //Event handler when new item were created
    
		public static readonly DependencyProperty PageCountProperty=
					DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView5),
						new UIPropertyMetadata(0)); //Has to be used because int can not be changed using binding in WPF cell//
  
        public int PageCount
        {
            get 
            {
                DispatcherOperationCallback callback =delegate(object arg)
												{
													return (int)GetValue(PageCountProperty);
												};

				// Read through the dispatcher when called off the UI thread, because a
				// DependencyObject value may only be read on the thread that owns it.
				if(!CheckAccess()){return (int)Dispatcher.Invoke(callback, new object[] { null });}
				else return (int)callback(null);

            }
            set 
            {
				SetValue(PageCountProperty,value);
            }
        }

        public string DisplayIndex //Property used to show row number in row header// 
        {
			// Row header is one-based: PageCount 0 shows "1".
			get {return (PageCount+1).ToString();}
			set {}
        }

		public static readonly DependencyProperty HeaderTextProperty=
					DependencyProperty.Register("HeaderText", typeof(string), typeof(FileListView5), new UIPropertyMetadata(null));
  
        public string HeaderText {get {return (string)GetValue(HeaderTextProperty);} set {SetValue(HeaderTextProperty,value);}}

		public FolderPager Host {get{return _host;}set {_host=value;}} 
        public FileItem14 SelectedItem=null;

		public int SortIndex=-1; //Represents column that is used for current order used to make ordering list visible in ui//
        private bool _isLoaded=false;
        
        private FolderPager _host=null;
    
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11> Filters=null;
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord> Columns = null;
        
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 Options=null;
        
        /// <summary> //Used to represent ordering of collection columns//
        /// arrays of ascending containes ordering of the collection columns and arrays of settingsAscending//
        /// containes settings of the collection columns//
        /// </summary>
        public enum SortDirection{Ascending,Descending}
        private SortDirection[] _sortStates=new SortDirection[5];
        public SortDirection[] SavedSortStates=new SortDirection[5];

		private ObservableCollection<FileItem14> _items=null;
        private ObservableCollection<FileItem14> _sortedItems=null;
		private ObservableCollection<FileItem14> _secondarySortedItems=null;
        
        public FileItem14 PreviousItem=null;
        public FileItem14 AnchorItem=null;
		#endregion

		#region Events handlers
        private static int _instanceCount=0; //Represents static count of the added items//
		#endregion

		public FileListView5()
		{
			_collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);

			Items = new ObservableCollection<FileItem14>();
			// Each new instance takes the next number from the shared counter, so rows are
			// numbered in creation order: the third view created gets PageCount 2 and shows "3".
			PageCount=_instanceCount++;
		}
		public static void Reset()
		{
			// Call before building a fresh list so numbering starts again from 0; it does not
			// renumber existing instances.
			_instanceCount=0;
		}

        /// <summary>
        /// Clears all items in current collection// 
        /// </summary>
		public void LoadPages()
		{
			foreach (FileItem14 item in Items) item._1022521303();
			Items.Clear();
		}
		public IDocumentEntity[] GetPages() //represantation function of the collection items
		{
			return Items.ToArray();
		}

        /// <summary>
        /// Checks the given index
        /// </summary>
        /// <param name="index">index to check</param>
        /// <returns>always true</returns>
        public System.Boolean IsValidIndex(System.Int32 index)
        {
            return true;
        }

        #region Filters and order
        /// <summary>
        /// Representation and Filtering of current view 
        /// toggle - true when the user changes the column ordering, switches the stored order state
        /// </summary>
        /// <returns>Sorted view for representing items/// </returns>
        public ObservableCollection<FileItem14> GetSortedItems(bool toggle) //Method used to view and search items//
		{
            return GetSortedItems(toggle, false);
        }

        public ObservableCollection<FileItem14> GetSortedItems(bool toggle, bool secondary)
        {

            IEnumerable<FileItem14> sorted = null;

            if (SortIndex == -1)
            {
                if (!secondary)
                    { if (_sortedItems != _items) SortedItems = null; _sortedItems = _items; }
                else
                    { if (_secondarySortedItems != _items) SecondarySortedItems = null; _secondarySortedItems = _items; }
            }
            else
            {
                // A toggle reads the live direction, a plain refresh reads the one saved by the
                // last toggle, so re-sorting after a data change keeps the order the user last
                // saw.
                SortDirection direction = (toggle) ? (_sortStates[SortIndex]) : (SavedSortStates[SortIndex]);

                switch (SortIndex)
                {
                    // The main list keeps entries where either flag holds, the second list only
                    // entries where the first flag is false, so one entry can appear in both.
                    case 0: if (direction == SortDirection.Ascending) sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d.__167441585 select d)); else sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d.__167441585 descending select d));
						break;
                    case 1: if (direction == SortDirection.Ascending) sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d._1416302395 select d)); else sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d._1416302395 descending select d));
						break;
                    case 2: if (direction == SortDirection.Ascending) sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d._462153490 select d)); else sorted = ((from d in _items where ((secondary && !d.__1267499714) || (!secondary && (d.__1267499714 || d._1103362735))) orderby d._462153490 descending select d));
						break;
                    // Columns 3 and 4 have state slots but no sort, so they fall back to the
                    // unsorted main list like SortIndex -1.
                    default: 
						if (!secondary) 
							{ if (_sortedItems != _items) SortedItems = null; _sortedItems = _items; } 
						else 
							{ if (_secondarySortedItems != _items) SecondarySortedItems = null; _secondarySortedItems = _items; }
						break;
                };
            }


            //Store current ordering in a separate field//

            if (toggle && SortIndex != -1)
            {
                // The direction used for this sort is saved before it is flipped, so the next
                // toggle sorts the other way: Ascending now, Descending on the next click.
                SavedSortStates[SortIndex] = _sortStates[SortIndex];
                if (_sortStates[SortIndex] == SortDirection.Ascending)
                    _sortStates[SortIndex] = SortDirection.Descending;
                else
                    _sortStates[SortIndex] = SortDirection.Ascending;
            }

            //Store current collection//

            if (sorted != null)
            {
                if (!secondary)
                {
                    // Going through the property setter moves the change handler onto the new list
                    // and off the previous sorted one.
                    SortedItems = new ObservableCollection<FileItem14>(sorted.ToList());
                    return _sortedItems;
                }
                else
                {
                    SecondarySortedItems = new ObservableCollection<FileItem14>(sorted.ToList());
                    return _secondarySortedItems;
                }
            }

            // With no sort applied the shared main list is stored but null is returned, so callers
            // must read SortedItems or SecondarySortedItems instead.
            return null;
        }
        #endregion

        #region Check and Refreshes objects functions
        public void RefreshAll() //Update method to check for new items in collections//
		{
			foreach (FileItem14 item in _items)
			{
				item._2118510386();
			}
		}

		#endregion

        #region Collections
		public ObservableCollection<FileItem14> Items
		{
			get
			{
                return _items;
			}
			set
			{
				AttachCollection(ref _items,value);
			}
		}
		public ObservableCollection<FileItem14> SortedItems
		{
			get
			{
				return _sortedItems;
			}
			set
			{
				AttachCollection(ref _sortedItems,value);
			}
		}
		public ObservableCollection<FileItem14> SecondarySortedItems
		{
			get
			{
				return _secondarySortedItems;
			}
			set
			{
				AttachCollection(ref _secondarySortedItems,value);
			}
		}

        private NotifyCollectionChangedEventHandler _collectionChangedHandler;

		private void AttachCollection(ref ObservableCollection<FileItem14> target,ObservableCollection<FileItem14> value) //Handles binding changes with the collection//
		{
			// Assigning the same collection again is a no-op, so the handler is never attached
			// twice to one list.
			bool changed = target != value;

			// Only one shared handler instance is used, so it must be removed from the old
			// collection before swapping, or a replaced list would keep pushing changes into this
			// view model.
			int holders = (_items == target ? 1 : 0) + (_sortedItems == target ? 1 : 0) + (_secondarySortedItems == target ? 1 : 0);
			if (target != null && changed && holders <= 1)             target.CollectionChanged -= _collectionChangedHandler;

			if (changed)
			{
				target = value;
				if (target != null)
					target.CollectionChanged += _collectionChangedHandler;
			}
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Re-entrancy guard by identity: when no sort is active the sorted lists (the secondary
			// one may be unset) are the same instance as _items, so new items are not copied back
			// into _items, which would otherwise add each item to the list it came from.
			bool isSeparate = _items != _sortedItems || (_secondarySortedItems != null && _items != _secondarySortedItems);
			bool fromItems = sender == _items;

			if (e.NewItems != null)
			{
				foreach (FileItem14 item in e.NewItems)
				{
					// Items added to a sorted list are mirrored into the main list and reported
					// through ItemAdded; items added straight to the main list are not reported
					// here.
					if (isSeparate && fromItems == false)
					{
						_items.Add(item);
						if (ItemAdded != null)
							ItemAdded(this, item);
					}
					if (fromItems)
						item._1760415547();
				}
			}
			if (e.OldItems != null)
			{
				foreach (FileItem14 item in e.OldItems)
				{
					if (isSeparate && fromItems == false)
						_items.Remove(item);
					// Only items leaving the main list get this call, so removal from a sorted
					// list alone leaves the item untouched here.
					if (fromItems)
						item._1022521303();
				}
			}
        }
		#endregion

    }
}
