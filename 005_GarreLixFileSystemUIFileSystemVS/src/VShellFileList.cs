/*
 * Keeps file entry view models in a main Items collection plus two derived views that SortItems
 * rebuilds as filtered, sorted copies. One shared handler listens to whichever collections are
 * attached. Entries added to or removed from a derived view are mirrored into Items, and entries
 * entering or leaving Items get per-item callbacks. SortItems filters entries by flags, orders
 * them by one of three keys and keeps a per-column direction that flips on each toggling call.
 * Each instance also takes a sequence number from a static counter as its PageCount, which Reset
 * restarts.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class VShellFileList : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource
	{
		/// <summary>
		/// Shared by all instances: each constructor takes its current value and increments it, and
		/// Reset sets it back to zero.
		/// </summary>
		static int instanceCounter = 0;

		public int PageCount
		{
			// Reads the dependency property directly on the dispatcher thread and otherwise
			// marshals the read through a synchronous Dispatcher.Invoke, because a
			// DependencyObject's values can only be read on its owning thread.
			get
			{
				return (int)(this.Dispatcher.CheckAccess() ?
					((System.Windows.Threading.DispatcherOperationCallback)delegate
					{
						return GetValue(PageCountProperty);
					})(null) :
					this.Dispatcher.Invoke((System.Windows.Threading.DispatcherOperationCallback)delegate
					{
						return GetValue(PageCountProperty);
					}, new object[] { null }));
			}

			set { SetValue(PageCountProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty PageCountProperty =
			System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList),
									   new System.Windows.UIPropertyMetadata(0));

		/// <summary>
		/// One-based text form of PageCount, so the instance constructed with PageCount 0 shows
		/// "1"; assignments are ignored.
		/// </summary>
		public string DisplayIndex
		{
			get { return (PageCount + 1).ToString(); }
			set { }
		}

		public string PageLabel
		{
			get { return (string)GetValue(PageLabelProperty); }
			set { SetValue(PageLabelProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty PageLabelProperty =
			System.Windows.DependencyProperty.Register("PageLabel", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList),
									   new System.Windows.UIPropertyMetadata(null));

		private bool isLoaded = false;
		public bool IsLoaded
		{
			set
			{
				isLoaded = value;
			}

			get { return isLoaded; }
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.FileTreePager ViewState
		{
			set
			{
				viewState = value;
			}

			get { return viewState; }
		}

		public System.Collections.Generic.IEnumerable<GarreLix.
		FileSystem.Data.FileSystemVShellDB.FileChange> ItemRecords = null;

		public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange> ItemSummaries = null;

		/// <summary>
		/// Called from OnCollectionChanged for each entry added to a derived view and mirrored into
		/// Items, not for entries added to Items directly.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.MarkupParsedHandler ItemAdded = null;

		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource Options = null;

		private GarreLix.FileSystem.UI.FileSystemVShellDB.FileTreePager viewState = null;

		public FileEntryViewModel2 CurrentItem = null;

		/// <summary>
		/// Column used by SortItems: -1 means no sort, 0 to 2 sort by a key, and 3 or 4 fall to the
		/// unsorted default; other values make the direction arrays throw IndexOutOfRangeException.
		/// </summary>
		public int sortColumn = -1;

		public enum SortDirection
		{
			Ascending,
			Descending,
		}

		/// <summary>
		/// Direction the next toggling SortItems call uses for each column; all start as Ascending,
		/// the enum's default value.
		/// </summary>
		private GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection[] sortDirections = new GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection[5];

		/// <summary>
		/// Direction the last toggling call used for each column, which non-toggling calls reapply
		/// so that a re-sort keeps the current order.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection[] PreviousSortDirections = new GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection[5];
		/// <summary>
		/// A single delegate instance, so the handler that was added to a collection can later be
		/// removed from it.
		/// </summary>
		private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;
		public System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> Items
		{
			set
			{
				AttachCollection(ref items, value);
			}

			get { return items; }
		}
		public System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> FilteredItems
		{
			set
			{
				AttachCollection(ref filteredItems, value);
			}

			get { return filteredItems; }
		}
		public System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> AlternateFilteredItems
		{
			set
			{
				AttachCollection(ref alternateFilteredItems, value);
			}

			get { return alternateFilteredItems; }
		}

		/// <summary>
		/// Moves the shared handler from the old collection to the new one. Assigning the reference
		/// already held does nothing, so this path never subscribes the handler twice to one
		/// collection. A caller that must keep the handler on the old collection clears the field
		/// first, as SortItems does.
		/// </summary>
		private void AttachCollection(ref System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> field,
							  System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> newValue)
		{
			bool diff = !(object.ReferenceEquals(
				field, newValue));
			if (field != null && diff) field.CollectionChanged -= collectionChangedHandler;
			if (diff)
			{
				field = newValue;
				if (field != null) field.CollectionChanged += collectionChangedHandler;
			}
		}

		private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// When filteredItems (and alternateFilteredItems, unless unset) is the very same
			// collection as items, nothing is mirrored; the per-item calls still run for items that
			// enter or leave items.
			bool diff = !(object.ReferenceEquals(
				items, filteredItems)) || (alternateFilteredItems != null && !object.ReferenceEquals(items, alternateFilteredItems));
			// Changes raised by a derived view are mirrored into Items. Adding to Items raises
			// this handler again with Items as the sender, so mirrored entries get the per-item
			// add call through that second call.
			bool sourceChanged = object.ReferenceEquals(
sender, items);
			if (e.NewItems != null)
			{
				foreach (object newItem in e.NewItems)
				{
					FileEntryViewModel2 item = (FileEntryViewModel2)newItem;
					if (diff && !sourceChanged)
					{
						items.Add(item);
						if (ItemAdded != null)
							ItemAdded(this, item);
					}
					if (sourceChanged)
						item._1760415547();
				}
			}
			// Removals from a derived view are mirrored the same way; when the entry is found in
			// Items, Remove raises the handler again, which runs the removal call.
			if (e.OldItems != null)
			{
				foreach (object oldItem in e.OldItems)
				{
					FileEntryViewModel2 removedItem = (FileEntryViewModel2)oldItem;
					if (diff && !sourceChanged)
						items.Remove(removedItem);
					if (sourceChanged)
						removedItem._1022521303();
				}
			}
		}

        /// <summary>
        /// Every index can be activated.
        /// </summary>
        public bool CanActivate(int index)
        {
            return true;
        }

		private System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> items = null;

		private System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> filteredItems = null;

		private System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> alternateFilteredItems = null;

		public FileEntryViewModel2 AnchorItem = null;
		public FileEntryViewModel2 FocusedItem = null;

        public VShellFileList()
        {
            // The handler must exist before Items is assigned, because AttachCollection subscribes
            // it to the new collection.
            collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2>();
            PageCount = instanceCounter++;
        }

        /// <summary>
        /// Restarts numbering, so the next instance constructed gets PageCount 0.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }

        public void LoadPages()
        {
            // Clear raises a Reset notification with no NewItems or OldItems, so the per-item
            // removal callback runs here before the clear.
            foreach (FileEntryViewModel2 removedItem in this.Items) removedItem._1022521303();
            this.Items.Clear();
        }

        /// <summary>
        /// Returns a snapshot array, so later changes to Items do not change it.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] GetPages()
        {
            return this.Items.ToArray();
        }

		/// <summary>
		/// Sorts into FilteredItems rather than into the alternate view.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<FileEntryViewModel2> SortItems(bool toggle)
		{
			return
SortItems(toggle, false);
		}

		/// <summary>
		/// With toggle, the column's stored direction is used and then flipped; without it, the
		/// direction of the last toggle is reused. For example, with column 1 at Ascending, a
		/// toggling call sorts ascending and stores Descending as the next direction; a following
		/// non-toggling call sorts ascending again, and a second toggle sorts descending. Returns
		/// the new view, or null when no sort applies.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection
		<FileEntryViewModel2> SortItems(
		bool toggle, bool useAlternate)
		{
			System.Collections.Generic.IEnumerable<FileEntryViewModel2> result = null;
			if (sortColumn == -1)
			{
				// Without a sort the view becomes Items itself. Setting the property to null first
				// detaches the handler from a separate old view; the field is then set directly,
				// so the handler is not added to Items a second time.
				if (!useAlternate) { if (filteredItems != items) this.FilteredItems = null; filteredItems = items; }
				else { if (alternateFilteredItems != items) this.AlternateFilteredItems = null; alternateFilteredItems = items; }
			}
			else
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection direction = toggle ? sortDirections[sortColumn] : PreviousSortDirections[sortColumn];
				switch (sortColumn)
				{
					// The main view keeps entries with either flag set, and the alternate view
					// keeps entries whose first flag is clear. The query is deferred and runs only
					// at ToList below.
					case 0: if (direction == GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Ascending) result = from d in items where 
                                      (useAlternate && !d.__1267499714 || !useAlternate && (
                                      d.__1267499714 || d._1103362735))
                                      orderby d.__390303800 select d; else result = 
                                  from d in items where (
                                  useAlternate && !d.__1267499714 || !useAlternate && (
                                  d.__1267499714 || d._1103362735)
                                  ) orderby d.__390303800 descending select d; break;
					case 1: if (direction == GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Ascending) result = from d in items where (
                                                  useAlternate && !d.__1267499714 || !useAlternate && (
                                                  d.__1267499714 || d._1103362735)) orderby d._926144126 select d; else result = 
                                              from d in items where (
                                              useAlternate && !d.__1267499714 || !useAlternate && (
                                              d.__1267499714 || d._1103362735)
                                              ) orderby d._926144126 descending select d; break;
					case 2: if (direction == GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Ascending) result = from d in items where (
                                                  useAlternate && !d.__1267499714 || !useAlternate && (
                                                  d.__1267499714 || d._1103362735)) orderby d._2047283598 select d; else result = 
                                              from d in items where (
                                              useAlternate && !d.__1267499714 || !useAlternate && (
                                              d.__1267499714 || d._1103362735)) orderby d._2047283598 descending 
                                              select d; break;
					// Columns 3 and 4 leave the view unsorted like -1, but a toggling call still
					// flips their stored direction below.
					default:
						if (!useAlternate)
							{ if (filteredItems != items) this.FilteredItems = null; filteredItems = items; }
						else
							{ if (alternateFilteredItems != items) this.AlternateFilteredItems = null; alternateFilteredItems = items; }
						break;
				}
			}
			if (toggle && sortColumn != -1)
			{
				PreviousSortDirections[sortColumn] = sortDirections[sortColumn];
				if (sortDirections[sortColumn] == GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Ascending)
					sortDirections[sortColumn] = GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Descending;
				else
					sortDirections[sortColumn] = GarreLix.FileSystem.UI.FileSystemVShellDB.VShellFileList.SortDirection.Ascending;
			}
			if (result != null)
			{
				if (!useAlternate)
				{
					// When the view is Items itself, the field is cleared directly so that the
					// setter does not unsubscribe the handler from Items.
					if (filteredItems == items)
						filteredItems = null;
					// A query that matches nothing still yields a new empty collection, not null.
					this.FilteredItems = new System.Collections.ObjectModel.ObservableCollection
					<FileEntryViewModel2>(result.ToList());
					return filteredItems;
				}
				else
				{
					if (alternateFilteredItems == items)
						alternateFilteredItems = null;
					this.AlternateFilteredItems = new System.Collections.ObjectModel.ObservableCollection
					<FileEntryViewModel2>(result.ToList());
					return alternateFilteredItems;
				}
			}
			else
				return null;
		}

		/// <summary>
		/// Runs the per-item refresh call on each entry in Items; entries that are only in a
		/// derived view are not visited.
		/// </summary>
		public void RefreshItems()
		{
			foreach (FileEntryViewModel2 item in this.Items) item._2118510386();
		}
	}
}
#pragma warning restore 1591
