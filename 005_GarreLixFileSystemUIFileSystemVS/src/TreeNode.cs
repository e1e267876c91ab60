/*
 * Holds one level of a browsable list as a WPF dependency object: a main Items collection plus two
 * views, CurrentView and AlternateView, each either the same instance as Items or a separate
 * collection. One collection-changed handler is shared by all three, and ReferenceItems moves it
 * as collections are swapped. PropertyChangedEvent copies additions and removals made in a
 * separate view back into Items, and attaches or detaches hierarchical filters on entries of
 * Items. BuildView points a view back at Items and flips the sort direction stored for the
 * selected index. Each new instance takes the next number from a static counter as its PageCount
 * until Reset restarts the count.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public class TreeNode: DependencyObject, IPageSource {
		/// <summary>
		/// PageCount defaults to 0 and DisplayName to null until they are set.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(TreeNode), new UIPropertyMetadata(0));
		public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(TreeNode), new UIPropertyMetadata(null));
		public enum ExpandState: int {
			Collapsed = 0, Expanded = 1,
			// The pages keep their sort direction per level in the same states (SortDescending reads
			// Expanded as descending).
			Ascending = Collapsed, Descending = Expanded
		}


		private bool IsLoaded_ = false;

		private FileBrowserViewModel Owner_ = null;

		public ShareEntryChangeRecord SelectedItem = null;

		/// <summary>
		/// -1 means no index is selected, and BuildView then leaves both sort-direction arrays
		/// alone.
		/// </summary>
		public int SelectedIndex = -1;
		/// <summary>
		/// Holds the direction the next reversal will record; BuildView reads and flips the entry
		/// at SelectedIndex, so this array and PreviousStates need at least SelectedIndex+1
		/// entries, and both start empty.
		/// </summary>
		private ExpandState[] _DescendingBufferA = new ExpandState[0]; 
		public ExpandState[] PreviousStates = new ExpandState[0];


		public IEnumerable<FileEntry18> SourceRecords = null;

		public ShareInfoB Store = null;

		/// <summary>
		/// Shared by all instances: each constructor call takes the current value and then
		/// increments it.
		/// </summary>
		private static int RowIndexNumber_ = 0;

		public static void Reset() { RowIndexNumber_ = 0; }

		public int PageCount {
			get
			{
				// A DependencyObject may only be read on the thread that owns it, so from any
				// other thread the read is run through the object's Dispatcher.
				System.Windows.Threading.DispatcherOperationCallback dm = delegate(object v) { return (int)GetValue(PageCountProperty); };
				if (!this.Dispatcher.CheckAccess())
					return (Int32)this.Dispatcher.Invoke(dm, new object[] { null });
				else
					return (Int32)dm(null);
			}

			set { SetValue(PageCountProperty, value); }
		}

		public string DisplayNumber {
			// One-based text of PageCount, e.g. PageCount 0 gives "1".
			get { return (this.PageCount + 1).ToString(); }
			// Assigned values are ignored.
			set { }
		}



		public string DisplayName {
			get { return (string)GetValue(DisplayNameProperty); }
			set { SetValue(DisplayNameProperty, value); }
		}



		public ItemResetHandler ItemAdded = null;

		public ShareEntryChangeRecord Anchor = null;
		public ShareEntryChangeRecord Focused = null;

		public bool IsLoaded
		{
			get { return this.IsLoaded_; }
			set { this.IsLoaded_ = value; }
		}

		public FileBrowserViewModel Owner
		{
			get { return this.Owner_; }
			set { this.Owner_ = value; }
		}

		public bool CanSelectIndex(int index)
		{
			// Accepts any index.
			return true;
		}


		/// <summary>
		/// Created once in the constructor; using one instance lets -= remove exactly the delegate
		/// that += added.
		/// </summary>
		private NotifyCollectionChangedEventHandler PropertyChangedEvent_Handler_;



		private ObservableCollection<ShareEntryChangeRecord> _Items = null;
		public ObservableCollection<ShareEntryChangeRecord> Items
		{
			get
			{
				return _Items;
			}
			set
			{
				ReferenceItems(ref _Items, value);
			}
		}

		private ObservableCollection<ShareEntryChangeRecord> _DelegatesItems = null;
		public ObservableCollection<ShareEntryChangeRecord> CurrentView
		{
			get
			{
				return _DelegatesItems;
			}
			set
			{
				ReferenceItems(ref _DelegatesItems, value);
			}
		}

		private ObservableCollection<ShareEntryChangeRecord> _ReportedItems = null;
		public ObservableCollection<ShareEntryChangeRecord> AlternateView
		{
			get
			{
				return _ReportedItems;
			}
			set
			{
				ReferenceItems(ref _ReportedItems, value);
			}
		}

		/// <summary>
		/// Moves the shared collection handler from the old collection to the new one, but leaves it
		/// on the old collection while another of the three fields still holds it. Assigning
		/// the same instance again does nothing, so the handler is never attached twice.
		/// </summary>
		private void ReferenceItems(ref ObservableCollection<ShareEntryChangeRecord> currentItems, ObservableCollection<ShareEntryChangeRecord> newItems)
		{
			bool ItemsIsChanged = !(Object.ReferenceEquals(currentItems, newItems));
			// Counts how many of the three fields reference the collection being replaced, itself
			// included since currentItems aliases one of them; e.g. while CurrentView and Items
			// are one instance the count is 2, so replacing CurrentView keeps the handler for
			// Items.
			bool ItemsIsShared = ((Object.ReferenceEquals(currentItems, _Items) ? 1 : 0) + (Object.ReferenceEquals(currentItems, _DelegatesItems) ? 1 : 0) + (Object.ReferenceEquals(currentItems, _ReportedItems) ? 1 : 0)) > 1;
			if ((currentItems != null) && ItemsIsChanged && !ItemsIsShared)
				currentItems.CollectionChanged -= PropertyChangedEvent_Handler_;
			if (ItemsIsChanged)
			{
				currentItems = newItems;
				if (currentItems != null)
					currentItems.CollectionChanged += PropertyChangedEvent_Handler_;
			}
		}

		private void PropertyChangedEvent(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// When CurrentView (and AlternateView, unless unset) is the same instance as Items, the
			// changes are already in Items and must not be copied back.
			bool ItemsIsChanged = !(Object.ReferenceEquals(_Items, _DelegatesItems)) || (_ReportedItems != null && !Object.ReferenceEquals(_Items, _ReportedItems));
			// True when the change happened in Items itself rather than in a separate view.
			bool SenderIsViewChanged = sender == _Items;
			if(e.NewItems != null)
				foreach(ShareEntryChangeRecord newItem in e.NewItems)
				  {
					// An item added to a separate view is copied into Items, which raises this
					// handler again with Items as sender, so the filter gets attached on that
					// second pass; ItemAdded is told of each copied item.
					if (ItemsIsChanged && !(SenderIsViewChanged))
					{
						_Items.Add(newItem);
						if (ItemAdded != null)
							ItemAdded(this, newItem);
					}
					if(SenderIsViewChanged)
						newItem.AttachHierarchicalEventFilter();
				}
			if(e.OldItems != null)
				foreach(ShareEntryChangeRecord oldItem in e.OldItems)
				{
					if(ItemsIsChanged)
						if (!(SenderIsViewChanged))
							_Items.Remove(oldItem);
					if(SenderIsViewChanged)
						oldItem.DetachHierarchicalEventFilter();
				}
		}

		
		public ObservableCollection<ShareEntryChangeRecord> BuildView(bool ReverseSortOrder)
		{
			return BuildView(ReverseSortOrder, false);
		}
		public ObservableCollection<ShareEntryChangeRecord> BuildView(bool ReverseSortOrder, bool isFolderItems)
		{
			IEnumerable<ShareEntryChangeRecord> eSelectableItems = null;
			
			if (this.SelectedIndex == -1)
			{
				if (!isFolderItems)
					{ if (this._DelegatesItems != this._Items) this.CurrentView = null; this._DelegatesItems = this._Items; }
				else
					{ if (this._ReportedItems != this._Items) this.AlternateView = null; this._ReportedItems = this._Items; }
			}
			else
			{
				TreeNode.ExpandState SortDescending = ReverseSortOrder ? this._DescendingBufferA[this.SelectedIndex] : this.PreviousStates[this.SelectedIndex];
				if (!isFolderItems)
					{ if (this._DelegatesItems != this._Items) this.CurrentView = null; this._DelegatesItems = this._Items; }
				else
					{ if (this._ReportedItems != this._Items) this.AlternateView = null; this._ReportedItems = this._Items; }
			}
			// Example: with SelectedIndex 2 and entry 2 Ascending, PreviousStates[2] becomes
			// Ascending and entry 2 flips to Descending, so the next reversal records Descending.
			if (ReverseSortOrder && this.SelectedIndex != -1)
			{
				this.PreviousStates[this.SelectedIndex] = this._DescendingBufferA[this.SelectedIndex];
				if (this._DescendingBufferA[this.SelectedIndex] == TreeNode.ExpandState.Collapsed)
					this._DescendingBufferA[this.SelectedIndex] = TreeNode.ExpandState.Expanded;
				else
					this._DescendingBufferA[this.SelectedIndex] = TreeNode.ExpandState.Collapsed;
			}
			if (eSelectableItems != null)
			{
				if (!isFolderItems)
				{
					if (this._DelegatesItems == this._Items) this._DelegatesItems = null;
					this.CurrentView = new ObservableCollection<ShareEntryChangeRecord>(eSelectableItems.ToList());
					return this._DelegatesItems;
				}
				else
				{
					if (this._ReportedItems == this._Items) this._ReportedItems = null;
					this.AlternateView = new ObservableCollection<ShareEntryChangeRecord>(eSelectableItems.ToList());
					return this._ReportedItems;
				}
			}
			return null;
		}



		public void ReloadItems()
		{
			// Items must not be null here, since foreach over null throws.
			foreach (ShareEntryChangeRecord TopItem in this._Items)
			{
				TopItem.Refresh();
			}
		}


		public TreeNode()
		{
			// Created before Items is assigned so that ReferenceItems subscribes this handler
			// rather than nothing.
			PropertyChangedEvent_Handler_ = new NotifyCollectionChangedEventHandler(PropertyChangedEvent);
			Items = new ObservableCollection<ShareEntryChangeRecord> ();

			// E.g. the first node after Reset gets PageCount 0 and the next gets 1.
			this.PageCount = RowIndexNumber_++;
		}
		public void LoadPages()
		{
			// Clear raises a Reset notification without OldItems, so PropertyChangedEvent would
			// not detach the filters; they are detached here first.
			foreach (ShareEntryChangeRecord item in Items) item.DetachHierarchicalEventFilter();
			Items.Clear();
		}


		public IDocumentEntity[] GetPages()
		{
			// Copies the current entries into a new array, so later changes to Items do not alter
			// the result.
			return Items.ToArray();
		}
	}

}
