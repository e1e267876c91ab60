/*
 * Defines sort-rule types nested in AudioStreamViewModel and a SortableListControl that keeps a
 * master list of DirectoryItem entries beside an ascending and a descending view. The rule-list
 * builders fill Items with a fixed base set, a longer set when FileSystemSyncView.IsInitialized is
 * true, and one GroupMarker taken from ColumnSource when DisableDefaultSort is false.
 * CurrentTableColumn sorts nothing itself: it hands each Append call to its Next rule after
 * passing down its cached parameter. SortableListControl hooks one shared handler to its three
 * collections through SetCollection, so entries added to a view are copied into Items and entries
 * entering or leaving Items get OnAdded or OnRemoved. GetSortedItems builds a new view only for
 * SortIndex 0 and otherwise points the view back at Items.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AudioStreamViewModel : DependencyObject, IPagedDocument
	{
		public partial class FileCommentSortRule<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
			/// <summary>
			/// Order in the local list is the order in Items. With FileSystemSyncView.IsInitialized
			/// false and no group marker, Items holds the 4 base rules; with it true, 4 + 14 + 1
			/// ExitMenuItem gives 19, plus at most one GroupMarker for 20.
			/// </summary>
			protected override void BuildColumns ()
			{				
				var columns = new List<AppendResult> 
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				};
				
				if(FileSystemSyncView.IsInitialized)
				{
                    columns.AddRange(new AppendResult[]
				    {
					    new FileHashSortRule<ItemType>(false, false, false, true),
					    new FileRules<ItemType>(false, false, false, true),
					    new ArchiveRules<ItemType>(true, false, false, true),
					    new FileSecuritySortRule<ItemType>(true, true, true, false),
					    new FileLocationSortRule<ItemType>(true, false, false, false),
					    new ExtendedShellLayout<ItemType>(true, true, false, true),
					    new FileCompressionSortRule<ItemType>(false, false, true, false),
					    new AccessColumn<ItemType>(false, false, true, false),
					    new AboutMenuItem<ItemType>(false, false, false, false),
					    new DetailShellLayout<ItemType>(true, true, true, false),
					    new CompactDetailShellLayout<ItemType>(true, true, true, false),
					    new AccountMenuItem<ItemType>(true, true, false, false),
					    new FileRatingSortRule<ItemType>(true, true, false, false),
					    new CompactColumnSet<ItemType>(true, true, false, true),
				    });
				}
								
				if(FileSystemSyncView.IsInitialized)
				{
				    columns.AddRange(new AppendResult[]
				    {
					    new ExitMenuItem<ItemType>(false, false, false)
				    });
				}
				// When default sort is enabled here, it is also enabled on every collected rule,
				// and the first GroupMarker found in ColumnSource.Columns is appended after them;
				// the break stops the scan so only one is added.
				if(!DisableDefaultSort)
				{
				    foreach (var column in columns) 
				    {
					    column.DisableDefaultSort = false;
				    }
				    if(ColumnSource != null)
				    {
					    foreach (AppendResult candidate in ColumnSource.Columns)
					    {
						    if(candidate is GroupMarker)
						    {
							    columns.Add(candidate);break;
						    }
					    }
				    }
				}
				    
				// Items receives an array copy, so later changes to the local list would not reach
				// it.
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Builds the same rule list as FileCommentSortRule.BuildColumns, except that its longer
		/// set ends with a FileCommentSortRule where that one ends with a CompactColumnSet.
		/// </summary>
		public class CompactColumnSet<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
			public CompactColumnSet()
            {
			}
			public CompactColumnSet(bool first, bool second, bool last) : base (first, second, last)
            {
			}		
			public CompactColumnSet(bool first, bool second, bool third, bool last) : base (first, second, third, last)
            {
			}					
			/// <summary>
			/// The new instance comes from the parameterless constructor, so the flags this
			/// instance was built with are not carried over.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new AudioStreamViewModel.CompactColumnSet<ItemType>();
			}
			/// <summary>
			/// Fills Items with 4 rules always, 15 more when FileSystemSyncView.IsInitialized is
			/// true, and at most one GroupMarker from ColumnSource when DisableDefaultSort is
			/// false.
			/// </summary>
			protected override void BuildSteps ()
			{				
				var columns = new List<AppendResult> 
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				};
				
				if(FileSystemSyncView.IsInitialized)
				{
                    columns.AddRange(new AppendResult[]
				    {
					    new FileHashSortRule<ItemType>(false, false, false, true),
					    new FileRules<ItemType>(false, false, false, true),
					    new ArchiveRules<ItemType>(true, false, false, true),
					    new FileSecuritySortRule<ItemType>(true, true, true, false),
					    new FileLocationSortRule<ItemType>(true, false, false, false),
					    new ExtendedShellLayout<ItemType>(true, true, false, true),
					    new FileCompressionSortRule<ItemType>(false, false, true, false),
					    new AccessColumn<ItemType>(false, false, true, false),
					    new AboutMenuItem<ItemType>(false, false, false, false),
					    new DetailShellLayout<ItemType>(true, true, true, false),
					    new CompactDetailShellLayout<ItemType>(true, true, true, false),
					    new AccountMenuItem<ItemType>(true, true, false, false),
					    new FileRatingSortRule<ItemType>(true, true, false, false),
					    new FileCommentSortRule<ItemType>(true, true, false, false),
				    });
				}
								
				if(FileSystemSyncView.IsInitialized)
				{
				    columns.AddRange(new AppendResult[]
				    {
					    new ExitMenuItem<ItemType>(false, false, false)
				    });
				}
				if(!DisableDefaultSort)
				{
				    foreach (var column in columns) 
				    {
					    column.DisableDefaultSort = false;
				    }
				    if(ColumnSource != null)
				    {
					    foreach (AppendResult candidate in ColumnSource.Columns)
					    {
						    if(candidate is GroupMarker)
						    {
							    columns.Add(candidate);break;
						    }
					    }
				    }
				}
				    
				Items = columns.ToArray();
			}
		}
		public class ExitMenuItem<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
			public ExitMenuItem()
            {
			}
			public ExitMenuItem(bool first, bool second, bool last) : base (first, second, last)
            {
			}					
			public override AppendResult CreateNew()
			{
				return new AudioStreamViewModel.ExitMenuItem<ItemType>();
			}
			/// <summary>
			/// Copies this instance's set value onto the clone made by the base, so the clone
			/// carries it forward.
			/// </summary>
			public override AppendResult CloneWithSet()
			{
				var clone = base.CloneWithSet();
				
				(clone as ExitMenuItem<ItemType>).set = @set;
				
				return clone;
			}			
		}
		
		/// <summary>
		/// Group-only marker placed in a rule chain: every Append passes straight through to the
		/// rule in Next, and with no Next it returns a null result with proceed true, which ends
		/// the chain at this point.
		/// </summary>
		public class CurrentTableColumn<ItemType> : GroupMarker
        {
            /// <summary>
            /// Backs Next; null until assigned, which makes this marker the end of the chain.
            /// </summary>
            private AppendResult nextColumn = null;
            public override AppendResult Next
            {
                get
                {
                    return nextColumn;
                }
                set
                {
                    nextColumn = value;
                }
            }
            public override String Name
            {
                get
                {
                    return "CurrentTable";
                }
            }
            public override String Property
            {
                get
                {
                    return "__1879299157";
                }
            }
            public override System.String Identifier
            {
                get
                {
                    return "__720656464";
                }
            }

            public CurrentTableColumn()
            {
                IsGroupOnly = true;
            }
			public override AppendResult CreateInstance()
			{
				return new AudioStreamViewModel.CurrentTableColumn<ItemType>();
			}
            /// <summary>
            /// Runs this rule's Append, then continues from the result's NextResult only when a
            /// result exists, it has a NextResult and proceed is still true. Enum is passed by ref,
            /// so each step works on the sequence left by the previous one.
            /// </summary>
            public override void AppendChain<TSource>(ref IEnumerable<TSource> Enum, out bool proceed)
            {
                AppendResult result;
                Append<TSource>(ref Enum, out result, out proceed);
                if (result != null && result.NextResult != null && proceed) result.NextResult.AppendChain<TSource>(ref Enum, out proceed);
            }

            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult result, out bool proceed)
            {
                Append<TSource>(ref Enum, null, out result, out proceed);
            }

            /// <summary>
            /// Next receives this rule's cached parameter and has its cached expression cleared, so
            /// it does not reuse an expression cached from an earlier pass; the ascending flag and
            /// the outputs come straight from Next.
            /// </summary>
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = null;

                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedExpression = null;
                    Next.Append<TSource>(ref Enum, ascending, out result, out proceed);

                }
            }
            /// <summary>
            /// Same pass-through, but Next is given the supplied parameter; body is not used here.
            /// </summary>
            public override void Append<TSource>(ParameterExpression parameter, System.Linq.Expressions.Expression body, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedExpression = null;
                    Next.Append<TSource>(ref Enum, ascending, out result, out proceed);
                }
            }
			/// <summary>
			/// Left empty, so this marker has no rules of its own to build.
			/// </summary>
			protected override void BuildColumns ()
			{
			}			
		}
		
		private delegate SortableItemList10 CreatePageDelegate();
        private delegate int CountProvider();
        private delegate void AppendPagesDelegate(int start, int count);
        private delegate void AddPageDelegate(SortableItemList10 page);
	}

    public class SortableListControl : DependencyObject, IPageSource
	{
	    #region Title
	    public string Title
	    {
	        get
	        {
	            return (string)GetValue(TitleProperty);
	        }
	        set
	        {
	            SetValue(TitleProperty, value);
	        }
	    }
	    #endregion
	    #region PageCount
	    /// <summary>
	    /// GetValue may only be called on the object's owning thread, so from any other thread the
	    /// getter runs through Dispatcher.Invoke, which blocks until the UI thread has run it. The
	    /// setter does not do this and has to be called on the owning thread.
	    /// </summary>
	    public int PageCount
	    {
	        get
	        {
	                System.Func<int> getter = delegate()
	                {
	                    return (int)GetValue(PageCountProperty);
	                };
	                if (!Dispatcher.CheckAccess()) 
	                {
	                    return (int)Dispatcher.Invoke(getter, new object[]{});
	                }
	                return getter();
	        }
	        set
	        {
	            SetValue(PageCountProperty, value);
	        }
	    }
	    #endregion
	    #region DisplayIndex
	    /// <summary>
	    /// Shows PageCount plus one, e.g. PageCount 0 gives "1"; the setter ignores its value.
	    /// </summary>
	    public string DisplayIndex
	    {
	        get
	        {
	            return (PageCount + 1).ToString();
	        }
	        set
	        {
	        }
	    }
	    #endregion
	    /// <summary>
	    /// Kept in a field so that the same delegate instance can be removed with -= in
	    /// SetCollection; it is set in the constructor before Items is first assigned.
	    /// </summary>
	    private NotifyCollectionChangedEventHandler collectionChangedHandler;
	    #region PageCount
	    public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("__181858359", typeof(int), typeof(SortableListControl), new UIPropertyMetadata(0));
	    #endregion
	    #region Title
	    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("__888356998", typeof(string), typeof(SortableListControl), new UIPropertyMetadata(null));
	    #endregion
	    /// <summary>
	    /// Shared by all instances: each constructor takes the current value as its PageCount and
	    /// then increments it. Three controls created in a row get 0, 1 and 2; after Reset the next
	    /// one gets 0 again.
	    /// </summary>
	    private static int instanceCounter = 0;
	    /// <summary>
	    /// One direction per sort index, so SortIndex has to stay within 0 to 30 when it is not -1.
	    /// Entries start as Ascending, the enum's zero value.
	    /// </summary>
	    private SortDirection[] sortDirections = new SortDirection[31];
	    /// <summary>
	    /// Holds each index's direction from before its last toggle; GetSortedItems reads it when
	    /// called with toggle false.
	    /// </summary>
	    public SortDirection[] PreviousSortDirections = new SortDirection[31];
	    #region SortDirection
	    public enum SortDirection : int
	    {
	        Ascending = 0,
	        Descending,
	    }
	    #endregion
	    #region isLoaded
	    private bool isLoaded = false;
	    #endregion
	    public bool IsLoaded
	    {
	        get
	        {
	            return isLoaded;
	        }
	        set
	        {
	            isLoaded = value;
	        }
	    }
	    public SessionEndedHandler ItemAdded = null;
	    public DirectoryItem CurrentItem = null;
	    /// <summary>
	    /// -1 means no sort column; GetSortedItems then aliases the requested view to Items.
	    /// </summary>
	    public int SortIndex = -1;
	    #region parent
	    private FileSystemVShellView parent = null;
	    #endregion	
	    #region Parent
	    public FileSystemVShellView Parent
	    {
	        get
	        {
	            return parent;
	        }
	        set
	        {
	            parent = value;
	        }
	    }
	    #endregion	
	    public IEnumerable<FileEntry12> DataSource = null;
	    public IFileEntry DataContext = null;
	    #region items
	    private ObservableCollection<DirectoryItem> items = null;
	    #endregion		    
	    public ObservableCollection<DirectoryItem> Items
	    {
	        get
	        {
	            return items;
	        }
	        set
	        {
	            SetCollection(ref items, value);
	        }
	    }
	    #region ascendingItems
	    private ObservableCollection<DirectoryItem> ascendingItems = null;
	    #endregion
	    public ObservableCollection<DirectoryItem> AscendingItems
	    {
	        get
	        {
	            return ascendingItems;
	        }
	        set
	        {
	            SetCollection(ref ascendingItems, value);
	        }
	    }
	    #region descendingItems
        private ObservableCollection<DirectoryItem> descendingItems = null;
	    #endregion
	    public ObservableCollection<DirectoryItem> DescendingItems
	    {
	        get
	        {
	            return descendingItems;
	        }
	        set
	        {
	            SetCollection(ref descendingItems, value);
	        }
	    }
		/// <summary>
		/// Compares by reference. It unhooks the handler from the old collection (unless another of the
		/// three lists still holds it) before hooking the
		/// new one, so a replaced collection stops reaching the handler. Passing the same instance
		/// does nothing, and null is accepted and left unhooked.
		/// </summary>
		private void SetCollection(ref ObservableCollection<DirectoryItem> field,ObservableCollection<DirectoryItem> value)
		{
			bool changed = ! (field == value);
            // The sum counts how many of the three fields hold the old collection, including the
            // field being replaced. If items and ascendingItems are the same instance the sum is
            // 2, so replacing ascendingItems leaves the handler on that collection for items.
            if (field != null && changed && (field == items ? 1 : 0) + (field == ascendingItems ? 1 : 0) + (field == descendingItems ? 1 : 0) == 1) field.CollectionChanged -= collectionChangedHandler;
            if (changed)
			{
			     field = value; if (field != null) field.CollectionChanged += collectionChangedHandler;
			}
		}
	    /// <summary>
	    /// Keeps Items as the master list. Entries added to or removed from AscendingItems or
	    /// DescendingItems are copied into Items. When Items and AscendingItems (and DescendingItems,
	    /// unless unset) are the same instance, "changed" is false, so nothing is mirrored; OnAdded
	    /// still runs for every entry that enters Items, as OnRemoved runs for every entry that
	    /// leaves it. Adding to Items from here raises this handler again, this time with sender
	    /// equal to Items.
	    /// </summary>
	    private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // True when either view is a separate instance, e.g. ascendingItems different from
            // items. When ascendingItems is items and descendingItems is null, it is false and no
            // mirroring happens.
            bool changed = !(items == ascendingItems) || (descendingItems != null && items != descendingItems);
            bool fromItems = sender == items;
            if (e.NewItems != null)
            {
                foreach (var entry in e.NewItems)
                {
                    var item = (DirectoryItem)entry;

                    // Only changes raised by a view are copied into Items, and ItemAdded fires
                    // only for these copies. The Add raises this handler again with sender equal
                    // to items, and that nested call makes the OnAdded call.
                    if (changed && !fromItems)
                    {
                        items.Add( item);

                        if (ItemAdded != null) ItemAdded(this, item);
                    }
                    // OnAdded runs here only for events raised by Items, so an entry copied from a
                    // view gets it through the nested call, not in the outer one.
                    if (fromItems) item.OnAdded();
                }
            }
            if (e.OldItems != null)
            {
                foreach (var entry in e.OldItems)
                {
                    var item = (DirectoryItem)entry;

                    // Removing from Items raises this handler again, where OnRemoved is called; an
                    // entry not in Items is not found, so no event is raised.
                    if (changed && !fromItems) items.Remove( item);
                    if (fromItems) item.OnRemoved();
                }
            }
        }
        /// <summary>
        /// Every index is selectable; the index is not checked.
        /// </summary>
        public bool CanSelect(int index)
        {
            return true;
        }

	    public ObservableCollection<DirectoryItem> GetSortedItems(bool toggle)
        {
            return GetSortedItems(toggle, false);
        }
        /// <summary>
        /// The descending flag picks which view is filled, not the order: false fills
        /// AscendingItems and true fills DescendingItems. The order comes from the direction stored
        /// for SortIndex. Only SortIndex 0 yields a new view; for -1 or any other index the view is
        /// aliased to Items and null is returned.
        /// </summary>
        public ObservableCollection<DirectoryItem> GetSortedItems(bool toggle, bool descending)
        {                              
            IEnumerable<DirectoryItem> result = null;
            if (SortIndex == -1)
            {
                // Assigning null through the property unhooks a separate view; the field is then
                // set to items directly, bypassing SetCollection, so the handler is not attached a
                // second time to Items.
                if (!descending) { if (ascendingItems != items) AscendingItems = null; ascendingItems = items; } else { if (descendingItems != items) DescendingItems = null; descendingItems = items; }
            }
            else
            {
                // With toggle true the current direction is used and then flipped. From fresh
                // state, index 0 sorts by Id ascending and the stored direction becomes
                // Descending; the next toggled call sorts descending. A call with toggle false
                // after the first repeats Ascending from PreviousSortDirections.
                SortDirection direction = toggle ?
                    sortDirections[SortIndex] : PreviousSortDirections[SortIndex];
                switch (SortIndex)
                {
                    case 0:
                        {
                            // Filters differ by view: the ascending view keeps entries that are
                            // marked or selected, and the descending view keeps unmarked entries.
                            // An entry that is unmarked and selected lands in both views, and one
                            // that is marked lands only in the ascending view.
                            if (direction == SortDirection.Ascending)
                            result = from d in items where (@descending && !d.IsMarked) || (!@descending && (d.IsMarked || d.IsSelected)) orderby d.Id select d;
                            else
                            result = from d in items where (@descending && !d.IsMarked) || (!@descending && (d.IsMarked || d.IsSelected)) orderby d.Id descending select d;    	
                        } break;
                    default:
                        {
                            if (!descending) { if (ascendingItems != items) AscendingItems = null; ascendingItems = items; } else { if (descendingItems != items) DescendingItems = null; descendingItems = items; }
                        } break;
                }
                if (toggle)
                {
                    PreviousSortDirections[SortIndex] = sortDirections[SortIndex];
                    if (sortDirections[SortIndex] == SortDirection.Ascending)
                    sortDirections[SortIndex] = SortDirection.Descending; else sortDirections[SortIndex] = SortDirection.Ascending;
                }
            }
            if (result != null)
            {
                if (!descending)
				{						
            		// Clearing an alias of Items first means SetCollection starts from null and
            		// only hooks the new list.
            		if (ascendingItems == items) ascendingItems = null;
            		// ToList materialises the query, so the view is a snapshot: later changes to
            		// Items do not reach it, while adds and removes on it are copied into Items by
            		// the handler.
            		AscendingItems = new ObservableCollection<DirectoryItem>(result.ToList());
                	return ascendingItems;
				}
                else
				{
                    if (descendingItems == items) descendingItems = null;
                    DescendingItems = new ObservableCollection<DirectoryItem>(result.ToList());
					return descendingItems;
				}
            } 
            return null;
        }
	    public void RefreshAll()
	    {
	        // Refresh must not add or remove entries in Items, or the enumeration throws.
	        foreach (var item in items)
	        {
	            item.Refresh();
	        }
	    }
	    #region AnchorItem
	    public DirectoryItem AnchorItem = null;
	    #endregion
	    public DirectoryItem PivotItem = null;
	    /// <summary>
	    /// The handler has to be assigned before Items, otherwise SetCollection would hook a null
	    /// delegate and nothing would run on changes.
	    /// </summary>
	    public SortableListControl()
	    {
	        collectionChangedHandler = OnItemsCollectionChanged;
	        Items = new ObservableCollection<DirectoryItem>();
	        PageCount = instanceCounter++;
	    }
	    /// <summary>
	    /// Only controls created after this call restart from 0; existing PageCount values stay as
	    /// they are.
	    /// </summary>
	    public static void Reset()
	    {
	        instanceCounter = 0;
	    }
	    public void LoadPages()
	    {
			// Clear raises a Reset event whose NewItems and OldItems are null, so the handler
			// makes no OnRemoved calls: they are made here before the clear.
			foreach (DirectoryItem item in Items) item.OnRemoved();
			// Only Items is cleared; views that are separate instances keep their entries.
			Items.Clear();
	    }
	    /// <summary>
	    /// Returns an array copy, so later changes to Items do not alter it.
	    /// </summary>
	    public IDocumentEntity[] GetPages()
	    {
	        return Items.ToArray();
	    }
	}
}
