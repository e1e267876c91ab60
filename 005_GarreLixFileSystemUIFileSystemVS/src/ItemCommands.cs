/*
 * Defines six routed commands for entries and a paged list model that keeps a master Items
 * collection alongside two views built from it. The model is a WPF DependencyObject whose
 * PageCount comes from a static counter shared by every instance, so instances created after Reset
 * are numbered 0, 1, 2 and displayed as 1, 2, 3. One change handler is attached to each collection
 * assigned through Items, PrimaryView or SecondaryView. It copies additions and removals made in a
 * separate view into Items, and it sets up or releases entry layout only when Items itself
 * changes. GetSortedItems filters and orders Items into a fresh primary or secondary view, or
 * points that view back at Items when no sortable column is chosen.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    using System.Windows.Threading;
    using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    
    
    /// <summary>
    /// The constructors are private, so instances can be built only from within this type; they
    /// pass the handler, filter and optional matchers straight to CommandBase.
    /// </summary>
    public class ItemCommands : CommandBase<EntryWrapper> {

		/// <summary>
		/// Each command is named after its field and registered with ItemCommands as the owner
		/// type; nothing in this class binds the commands to handlers.
		/// </summary>
		public static readonly RoutedCommand ItemCommandOne = new RoutedCommand("ItemCommandOne", typeof(ItemCommands));

		public static readonly RoutedCommand ItemCommandTwo = new RoutedCommand("ItemCommandTwo", typeof(ItemCommands));

		public static readonly RoutedCommand ItemCommandThree = new RoutedCommand("ItemCommandThree", typeof(ItemCommands));

		public static readonly RoutedCommand ItemCommandFour = new RoutedCommand("ItemCommandFour", typeof(ItemCommands));

		public static readonly RoutedCommand ItemCommandFive = new RoutedCommand("ItemCommandFive", typeof(ItemCommands));

		public static readonly RoutedCommand ItemCommandSix = new RoutedCommand("ItemCommandSix", typeof(ItemCommands));

        private ItemCommands(EntityHandler<EntryWrapper> exe, EntityFilter<EntryWrapper> prob) : 
                base(exe, prob) {
        }
        
        private ItemCommands(EntityHandler<EntryWrapper> exe, EntityFilter<EntryWrapper> prob, EntityMatcher<EntryWrapper>[] validators) : 
                base(exe, prob, validators) {
        }
    }
    
    public partial class ItemListModel2 : DependencyObject, IPageSource {
        
        /// <summary>
        /// The default of 0 is always overwritten, because the constructor assigns PageCount from
        /// instanceCounter.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ItemListModel2), new UIPropertyMetadata(0));
        
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ItemListModel2), new UIPropertyMetadata(null));
        
        private bool isLoaded = false;
        
        /// <summary>
        /// Static, so it is shared by every instance; the constructor post-increments it and Reset
        /// sets it back to 0.
        /// </summary>
        private static int instanceCounter = 0;
		
		/// <summary>
		/// Invoked only when an entry added to a separate view is copied into Items, and it
		/// receives this model and the entry; entries added to Items directly don't invoke it.
		/// </summary>
		public ConnectHandler ItemAdded = null;
		
		public FileEntry3 CurrentItem = null;
        
        /// <summary>
        /// Column that GetSortedItems orders by. -1 means no sort, and 0 to 4 select Label, Code,
        /// Size, Title and IsActive. Values 5 and 6 behave like -1, and any other value indexes
        /// outside the direction arrays and throws IndexOutOfRangeException.
        /// </summary>
        public int SortColumn = -1;
        
        /// <summary>
        /// Created once in the constructor and reused everywhere, so SetCollection can later remove
        /// the same delegate instance it added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;
        
        private ChainHost document = null;

		public IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> ResultRows = null;
		
		public IEnumerable<AuditRecord> ResultColumns = null;
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 ViewConfig = null;
		
		/// <summary>
		/// Direction that the next toggling sort of each column will use, with one slot for each
		/// column index from 0 to 6; it flips after every toggling call.
		/// </summary>
		private SortDirection[] nextDirections = new SortDirection[] {
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending};
        
        /// <summary>
        /// Direction that the last toggling sort applied to each column; non-toggling calls reuse
        /// it, so a refresh keeps the current order.
        /// </summary>
        public SortDirection[] PreviousDirections = new SortDirection[] {
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending};

		private ObservableCollection<FileEntry3> items = null;

		private ObservableCollection<FileEntry3> primaryView = null;
		
		private ObservableCollection<FileEntry3> secondaryView = null;

		public FileEntry3 FirstItem = null;

		public FileEntry3 LastItem = null;
        
        public int PageCount {
            get {
                // When called from another thread, the read blocks on Dispatcher.Invoke until the
                // owning thread returns the value. The setter calls SetValue directly, so writes
                // must come from the owning thread.
                DispatcherOperationCallback read = new DispatcherOperationCallback(delegate(object arg) {
                    return ((int)(this.GetValue(PageCountProperty)));
                });
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((int)(this.Dispatcher.Invoke(read, new object[1])));
                }
                else {
                    return ((int)(read(null)));
                }
            }
            set {
                this.SetValue(PageCountProperty, value);
            }
        }
        
        /// <summary>
        /// Shows PageCount counted from one, so an instance with PageCount 2 displays "3".
        /// </summary>
        public string DisplayNumber {
            get {
                return ((this.PageCount + 1).ToString());
            }
            set {
            }
        }
        
        public string Title {
            get {
                return ((string)(this.GetValue(TitleProperty)));
            }
            set {
                this.SetValue(TitleProperty, value);
            }
        }
        
        public bool IsLoaded {
            get {
                return this.isLoaded;
            }
            set {
                this.isLoaded = value;
            }
        }
        
        public ChainHost Document {
            get {
                return this.document;
            }
            set {
                this.document = value;
            }
        }

		public ObservableCollection<FileEntry3> Items {
			get {
				return items;
			}
			set {
				this.SetCollection(ref items, value);
			}
		}
		
		public ObservableCollection<FileEntry3> PrimaryView {
			get {
				return primaryView;
			}
			set {
				this.SetCollection(ref primaryView, value);
			}
		}
		
		public ObservableCollection<FileEntry3> SecondaryView {
			get {
				return secondaryView;
			}
			set {
				this.SetCollection(ref secondaryView, value);
			}
		}
        
        /// <summary>
        /// Moves the handler from the old collection to the new one only when the two differ, so
        /// assigning the same collection again leaves exactly one subscription. A null value just
        /// detaches the old collection. Because the old target is always unhooked, a field that
        /// still refers to Items must be cleared before assigning, or Items would lose its handler.
        /// </summary>
        private void SetCollection(ref ObservableCollection<FileEntry3> target, ObservableCollection<FileEntry3> value) {

			bool d = (target != value);
			if (((target != null) 
						&& d)) {
				target.CollectionChanged -= this.collectionChangedHandler;
			}
			if (d) {
				target = value;
				if ((target != null)) {
					target.CollectionChanged += this.collectionChangedHandler;
				}
			}
		}

		/// <summary>
		/// Keeps Items and the main view in step: an item added to or removed from a view that is
		/// not Items is applied to Items too. When each view is Items itself (the secondary one may be
		/// unset), d is false and nothing is mirrored.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// d is true when at least one view is a separate collection, for example after
			// GetSortedItems has built a sorted primary view.
			bool d = (items != this.primaryView) || (this.secondaryView != null && items != this.secondaryView);
			bool f = (sender == items);
			FileEntry3 o;
			if ((e.NewItems != null)) {
				foreach (object ar in e.NewItems) {
					o = ((FileEntry3)(ar));
					if ((d 
								&& !f)) {
						// Copies are appended at the end of Items, whatever their position in the
						// view.
						items.Add(o);
						if ((this.ItemAdded != null)) {
							this.ItemAdded(this, o);
						}
					}
					// InitializeLayout runs for new items once, when Items raises (for an item
					// copied from a view, through the copy).
					if (f) {
						o.InitializeLayout();
					}
				}
			}
			if ((e.OldItems != null)) {
				foreach (object p in e.OldItems) {
					o = ((FileEntry3)(p));
					if ((d 
								&& !f)) {
						// Remove takes out the first matching entry. If Items doesn't contain the
						// entry, Remove returns false and raises no event, so no release follows.
						items.Remove(o);
					}
					// ReleaseLayout runs only for removals raised by Items, so an item removed from a
					// view is detached once, when its removal reaches Items.
					if (f) {
						o.ReleaseLayout();
					}
				}
			}
		}
        
        /// <summary>
        /// Accepts every index, including indexes outside the collection.
        /// </summary>
        public bool CanSelect(int index) {
            return true;
        }
        
        /// <summary>
        /// Sorts into the primary view, which holds entries that are visible or loaded.
        /// </summary>
        public ObservableCollection<FileEntry3> GetSortedItems(bool toggleDirection) {
            return this.GetSortedItems(toggleDirection, false);
        }
        
        /// <summary>
        /// Builds a filtered, ordered copy of Items for the chosen SortColumn and stores it as the
        /// primary view, or as the secondary view when includeHidden is true. It then advances the
        /// column's direction if toggleDirection is set.
        /// </summary>
        public ObservableCollection<FileEntry3> GetSortedItems(bool toggleDirection, bool includeHidden) {
            IEnumerable<FileEntry3> e = null;
            SortDirection f;
            if ((this.SortColumn == -1)) {
                // Points the view back at Items. The property setter first detaches any separate
                // view, then the field is assigned directly so that SetCollection doesn't
                // subscribe the handler to Items a second time.
                if ((includeHidden == false)) {
                    { if (this.primaryView != this.items) this.PrimaryView = null; this.primaryView = this.items; }
                }
                else {
                    { if (this.secondaryView != this.items) this.SecondaryView = null; this.secondaryView = this.items; }
                }
            }
            else {
                // Toggling uses the upcoming direction, and not toggling repeats the last
                // direction applied to this column.
                if (toggleDirection) {
                    f = this.nextDirections[this.SortColumn];
                }
                else {
                    f = this.PreviousDirections[this.SortColumn];
                }
                switch (this.SortColumn) {
                    case 0:
                        if ((f == SortDirection.Ascending)) {
                            // With includeHidden false, an entry passes if it is visible or
                            // loaded; with true, only entries that are not visible pass. So an
                            // entry that is hidden but loaded appears in both views. OrderBy is
                            // stable, so entries with equal keys keep their order in Items.
                            e = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Label);
                        }
                        else {
                            e = System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Label);
                        }
                        break;
                    case 1:
                        if ((f == SortDirection.Ascending)) {
                            e = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Code);
                        }
                        else {
                            e = System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Code);
                        }
                        break;
                    case 2:
                        if ((f == SortDirection.Ascending)) {
                            e = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Size);
                        }
                        else {
                            e = System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Size);
                        }
                        break;
                    case 3:
                        if ((f == SortDirection.Ascending)) {
                            e = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Title);
                        }
                        else {
                            e = System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.Title);
                        }
                        break;
                    case 4:
                        if ((f == SortDirection.Ascending)) {
                            // Booleans sort false before true, so in ascending order the inactive
                            // entries come first.
                            e = System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.IsActive);
                        }
                        else {
                            e = System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(this.items, d => 
                                        (((includeHidden == true) 
                                                    && (d.IsVisible == false)) 
                                                    || ((includeHidden == false) 
                                                    && (d.IsVisible || d.IsLoaded)))), d => d.IsActive);
                        }
                        break;
                    // Columns 5 and 6 have direction slots but no sort key, so they reset the view
                    // the same way -1 does, and the call returns null.
                    default:
                        if ((includeHidden == false)) {
                            { if (this.primaryView != this.items) this.PrimaryView = null; this.primaryView = this.items; }
                        }
                        else {
                            { if (this.secondaryView != this.items) this.SecondaryView = null; this.secondaryView = this.items; }
                        }
                        break;
                }
            }
            // Starting from the defaults, a first toggle of column 2 sorts ascending, then stores
            // Ascending as previous and Descending as next. The second toggle sorts descending and
            // flips back. Columns 5 and 6 flip as well, even though nothing was sorted.
            if ((toggleDirection && (this.SortColumn >= 0))) {
                this.PreviousDirections[this.SortColumn] = this.nextDirections[this.SortColumn];
                if ((this.nextDirections[this.SortColumn] == SortDirection.Ascending)) {
                    this.nextDirections[this.SortColumn] = SortDirection.Descending;
                }
                else {
                    this.nextDirections[this.SortColumn] = SortDirection.Ascending;
                }
            }
            if ((e != null)) {
                if ((includeHidden == false)) {
                    // The field is cleared first so the PrimaryView setter doesn't unhook the
                    // handler from Items, which this view shared until now.
                    if (this.primaryView == this.items)
                        this.primaryView = null;
                    // ToList runs the query once, so the view is a snapshot. Later changes to
                    // Items don't reach it, while additions and removals made in the view are
                    // copied back into Items.
                    this.PrimaryView = new ObservableCollection<FileEntry3>(e.ToList());
                    return this.primaryView;
                }
                else {
                    if (this.secondaryView == this.items)
                        this.secondaryView = null;
                    this.SecondaryView = new ObservableCollection<FileEntry3>(e.ToList());
                    return this.secondaryView;
                }
            }
            else {
                // null tells the caller that no sorted copy was made, either because the view is
                // now Items itself or because the key was unrecognised and no view was set.
                return null;
            }
        }
        
        /// <summary>
        /// Calls Refresh on every entry in Items, including entries that the views filter out.
        /// </summary>
        public void RefreshAll() {
            foreach (FileEntry3 d in items) {
                d.Refresh();
            }
        }
        
        /// <summary>
        /// Affects only instances created afterwards; existing instances keep their PageCount
        /// values.
        /// </summary>
        public static void Reset() {
            ItemListModel2.instanceCounter = 0;
        }

        public ItemListModel2() {

			// The handler must exist before Items is assigned, because SetCollection subscribes
			// this delegate and a null delegate would leave Items untracked.
			this.collectionChangedHandler = new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
			this.Items = new ObservableCollection<FileEntry3>();
			// Post-increment, so the first instance after Reset gets 0 and the next gets 1.
			this.PageCount = ItemListModel2.instanceCounter++;
		}
        
        /// <summary>
        /// Clearing raises a Reset change whose NewItems and OldItems are null, so the items are
        /// detached here before the clear.
        /// </summary>
        public void LoadPages() {
            foreach (FileEntry3 o in this.Items) o.ReleaseLayout();
            // OnCollectionChanged skips this Reset event. Separate views are not cleared and still
            // hold the old entries.
            this.Items.Clear();
        }
        
        public IDocumentEntity[] GetPages() {
            // Returns a new array, so later changes to Items don't alter it. The array's runtime
            // type is FileEntry3[], so storing any other IDocumentEntity type in it throws
            // ArrayTypeMismatchException.
            return System.Linq.Enumerable.ToArray(this.Items);
        }
        
        /// <summary>
        /// GetSortedItems compares only against Ascending and treats any other value as Descending,
        /// both when sorting and when flipping direction.
        /// </summary>
        public enum SortDirection {
            
            Ascending = 0,
            
            Descending = 1,
        }
    }
}

#pragma warning restore 1591
