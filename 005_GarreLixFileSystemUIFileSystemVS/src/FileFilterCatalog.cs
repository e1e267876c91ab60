/*
 * Builds and serves a catalog of filter and sort entries over folder or file rows for a paged,
 * WPF-bound view. LoadEntries fills a cached list of FileNode entries. Each entry pairs a query or
 * source object with a column or rule object and a numeric index, using ItemContainer rows when
 * FileSystemSyncView.IsInitialized is true and ActiveRecord rows otherwise. SortedItems loads that
 * list on first use and orders it by SortKey, highest first. The current entry (CurrentItem)
 * drives PageIndex, FlattenedEntries (which turns its path nodes into formatted labels), and
 * FolderSource and FileSource (which rebind the entry's data source on every read). Paging state
 * lives in PageItems and PageIndexes, which CanRedo and CanUndo inspect; ApplyFilterQuery and
 * Flush update Mode and then invoke the Changed callback.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Data;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml.Linq;
	using System.IO;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.ObjectModel;
	using System.Windows.Threading;
	using System.Windows.Controls;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
    
    
	public partial class FileFilterCatalog : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Page entries that CanRedo and CanUndo count; the constructor starts it as an empty
		/// collection, so it is non-null unless a caller assigns null through PageItems.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<PageContext> pageItems;
		
		/// <summary>
		/// Page positions whose first and last Index values are compared against positions in
		/// pageItems; the constructor leaves it null, so CanRedo and CanUndo return false until it
		/// is assigned.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<PageContext> pageIndexes;

		/// <summary>
		/// Each store field from here on is created in the constructor with one of this class's
		/// change handlers, so every store reports back through the handler it was given there.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FolderStore folderDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileStore fileDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.ShareStore2 shareDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionStore permissionDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.AuditStore auditDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.TagStore tagDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.VersionStore versionDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.LockStore lockDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.SearchStore searchDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.CommentStore commentDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.HistoryStore historyDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.LinkStore linkDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.UserStore userDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.GroupStore groupDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.QuotaStore quotaDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.TrashStore trashDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.SyncStore syncDataSource;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.BackupStore backupDataSource;
		
		/// <summary>
		/// Backing field for Changed; ApplyFilterQuery and Flush call it last, and only when it is
		/// non-null.
		/// </summary>
		private System.Action refreshHandler;
		
		private static string defaultLabel;
		
		/// <summary>
		/// Key selector for SortedItems, created on the first read and then reused; being static,
		/// one instance serves every catalog.
		/// </summary>
		private static Func<FileNode, long> sortKeySelector;
		
		private static Func<FileSystemDataSource, bool> isFileNode;
		
		private static Func<FileSystemDataSource, bool> isFolderNode;
		
		private static Func<FileSystemDataSource, bool> isHiddenNode;
		
		private static Func<FileSystemDataSource, bool> isPinnedNode;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord, bool> isActiveRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer, bool> isArchivedRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord, bool> isDeletedRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer, bool> isExpiredRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail, bool> isOwnerEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail, bool> isGuestEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole, bool> isAdminEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole, bool> isReadOnlyEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry, bool> isLinkedItem;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry, bool> isStaleItem;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry, bool> isPendingItem;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry, bool> isQueuedItem;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord, bool> isVisibleRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord, bool> isMarkedRecord;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FileSortOption, bool> isLocalEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FileSortOption, bool> isRemoteEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderData, bool> isSelectedEntry;
		
		private static Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderData, bool> isLoadedEntry;
		
		private static PropertyChangedCallback onPropertyChanged;
		
		private int pageSize = 10;
		
		/// <summary>
		/// Lower bound used by CanRedo when hasPaging is true: with minPages 3 and only 2 page
		/// items, CanRedo is false whatever the page indexes hold.
		/// </summary>
		private int minPages = 3;
		
		private int maxVisiblePages = 3;
		
		public int CurrentPageIndex
		{
			get
			{
				return pageSize;
			}
			set
			{
				pageSize = value;
			}
		}
		public int MinPages
		{
			get
			{
				return minPages;
			}
			set
			{
				minPages = value;
			}
		}
		public int MaxVisiblePages
		{
			get
			{
				return maxVisiblePages;
			}
			set
			{
				maxVisiblePages = value;
			}
		}
		public string Caption { 
			get
			{
				return ((string)(GetValue(CaptionProperty)));
			}
			set
			{
				SetValue(CaptionProperty, value);
			}
		}
		public string Name { 
			get
			{
				return ((string)(GetValue(NameProperty)));
			}
			set
			{
				SetValue(NameProperty, value);
			}
		}
		/// <summary>
		/// Read from any thread: the getter runs the GetValue call through the object's Dispatcher,
		/// because a DependencyObject's values may only be read on the thread that owns it.
		/// </summary>
		public string NodeKind { 
			get
			{
				DispatcherOperationCallback d = new DispatcherOperationCallback((object v) =>
				{
					return ((string)(GetValue(NodeKindProperty)));
				}
);
				// CheckAccess is false off the owning thread; Dispatcher.Invoke then runs the read
				// synchronously on that thread and blocks until it returns, and the single null
				// argument is ignored by the callback.
				if (!Dispatcher.CheckAccess())
				{
					Dispatcher o = Dispatcher;

					DispatcherOperationCallback p = d;

					object[] f = new object[1];

					return ((string)(o.Invoke(p, f)));
				}
				// Already on the owning thread, so the callback is called directly without going
				// through the dispatcher queue.
				return ((string)(d(null)));
			}
			set
			{
				SetValue(NodeKindProperty, value);
			}
		}

		   /// <summary>
		   /// Holds weak references, so listeners kept here do not keep their targets alive;
		   /// entries whose targets were collected stay in the list until something removes them.
		   /// </summary>
		   private System.Collections.Generic.List<System.WeakReference> weakListeners = new System.Collections.Generic.List<System.WeakReference>();

		public System.Collections.Generic.List<System.WeakReference> Observers
		{
			get
			{
				return weakListeners;
			}
			set
			{
			}
		}
		
		private int itemCount = 0;
		
		public int ItemCount
		{
			get
			{
				return itemCount;
			}
		}

		/// <summary>
		/// Last value given to the PageCount setter, recorded whether or not the dependency
		/// property itself changed.
		/// </summary>
		private int lastPageCount = 0;
		
		/// <summary>
		/// Same dispatcher marshaling as NodeKind, so the page count can be read from a worker
		/// thread.
		/// </summary>
		public int PageCount { 
			get
			{
	
				DispatcherOperationCallback d = new DispatcherOperationCallback((object v) =>
				{
					return ((int)(GetValue(PageCountProperty)));
				}
);
				if (!Dispatcher.CheckAccess())
				{
					Dispatcher o = Dispatcher;

					DispatcherOperationCallback p = d;

					object[] f = new object[1];

					return ((int)(o.Invoke(p, f)));
				}
                return ((int)(d(null)));
            }
			set
			{
				// Reads the current value first, through the getter and its dispatcher hop, and
				// writes the dependency property only when the value differs; lastPageCount below
				// is updated in both cases.
				if ((PageCount != value))
				{
	
                    SetValue(PageCountProperty, value);
                }
                lastPageCount = value;
            }
        }

		public bool IsDescending
		{
			get
			{
				return ((bool)(GetValue(IsDescendingProperty)));
			}
			set
			{
			}
		}
		
		/// <summary>
		/// Null means not yet loaded; SortedItems calls LoadEntries on first read, and each
		/// LoadEntries call replaces the list with a new one.
		/// </summary>
		private System.Collections.Generic.List<FileNode> entryCache = null;
		
		/// <summary>
		/// The selected entry; PageIndex, FlattenedEntries, FolderSource and FileSource all read
		/// it, and when it is null the last two fall back to the top sorted entry.
		/// </summary>
		private FileNode rootEntry = null;
		
		public ItemSyncedHandler ActiveSession = null;
		
		/// <summary>
		/// Created lazily by Slots as an empty array, and the same array is returned on every later
		/// read.
		/// </summary>
		private FilterCriterion[] commandCache = null;
		
		private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord> recordCache = null;
		
		private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer> itemCache = null;
		
		private System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource> extraItems = null;
		
		private System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource> pendingItems = null;
		
		public FilterExpression SelectionSnapshot = null;
		
		/// <summary>
		/// Chooses the label prefix for standalone entries in FlattenedEntries: false prefixes the
		/// node source's Path, true prefixes the dotted labels of the group nodes seen since the
		/// last group marker.
		/// </summary>
		private bool useParentPath = false;
		
		private PageContext activeItem = null;
		
		public System.Collections.ObjectModel.ObservableCollection<PageContext> PageItems
		{
			get { return pageItems; } 
			set { pageItems = value; }
		}

		public System.Collections.ObjectModel.ObservableCollection<PageContext> PageIndexes
		{
			get { return pageIndexes; } 
			set { pageIndexes = value; }
		}

		/// <summary>
		/// False when there are no page items, when paging is on and there are fewer than minPages
		/// items, or when there are no page indexes. Otherwise it is true only if the first page
		/// index is past position 0; for example, indexes starting at 2 give true and indexes
		/// starting at 0 give false.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				if (((pageItems == null) || ((pageItems.Count == 0) 
							|| (hasPaging
							&& (pageItems.Count < minPages)))))
				{
					return false;
				}
				if (((pageIndexes == null) || (pageIndexes.Count == 0)))
				{
					return false;
				}
				return ((pageIndexes[0].Index) > 0);
			}
		}
		
		/// <summary>
		/// Defaults to false; while false, CanRedo skips the minPages check and CanUndo needs only
		/// non-empty page items and a non-null index list.
		/// </summary>
		private bool hasPaging = false;
		
		/// <summary>
		/// Needs non-null, non-empty pageItems and non-null pageIndexes. With paging off that is
		/// enough; with paging on, the index list must be non-empty and its last Index must not be
		/// the last item position. For example, with 10 items a last Index of 9 gives false and 7
		/// gives true.
		/// </summary>
		public bool CanUndo
		{
			get
			{
	
				return ((((pageItems != null) 
							&& ((pageItems.Count != 0) 
							&& ((pageIndexes != null) 
							&& ((hasPaging == false)

                || !((pageIndexes.Count == 0) 
							|| (pageIndexes[(pageIndexes.Count - 1)].Index == (pageItems.Count - 1)))))))));
			}
		}
		
		/// <summary>
		/// OrderByDescending is deferred, so sorting happens when the result is enumerated; the
		/// sequence stays tied to the list that existed at the time of the read, and a later
		/// LoadEntries call is not seen by it.
		/// </summary>
		public System.Linq.IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if ((entryCache == null))
				{
					LoadEntries();
				}
				return System.Linq.Enumerable.OrderByDescending(entryCache, sortKeySelector ?? (sortKeySelector = (FileNode d) =>
				{
					return d.SortKey;
				}
)
) ;
			}
		}
		
		/// <summary>
		/// Setting this changes what PageIndex, FlattenedEntries, FolderSource and FileSource
		/// return; there is no change notification.
		/// </summary>
		public FileNode CurrentItem
		{
			get
			{
				return rootEntry;
			}
			set
			{
				rootEntry = value;
			}
		}
		
		/// <summary>
		/// Builds a new array of new FileNode objects on every read, so callers can change the
		/// returned labels and IsLast flags without touching the current entry's path nodes.
		/// </summary>
		public FileNode[] FlattenedEntries
		{
			get
			{
				// With no current entry the result is an empty array, not null.
				if ((rootEntry == null))
				{
					return new FileNode[0];
				}
				else
				{
					System.Collections.Generic.List<FileNode> d = new System.Collections.Generic.List<FileNode>();
					
					System.Collections.Generic.List<FileNode> e = new System.Collections.Generic.List<FileNode>();
					
					FileNode f = null;
					
					string o = "";
					
					FileNode p;
					FileNode t;
					int v;
					string[] x;
					string ar;
					int @as;
					// One pass over the path nodes. Group markers open a blank node; standalone
					// nodes become their own entries; runs of group nodes, and of nodes whose
					// parent is a group, collapse into one combined node f with a dotted label.
					foreach (FileNode cb in rootEntry.PathNodes)
					{
						p = cb;
						// A group marker starts a new blank-labelled node and drops the combined
						// nodes in e that were never closed by a non-group node, then resets the
						// group prefix o.
						if ((p.Item is GroupMarker))
						{
							f = new FileNode();
							
							f.Label = "";
							// e holds only combined nodes opened since the last non-group node;
							// removing them here keeps an unfinished group run out of the result.
							foreach (FileNode s in e)
							{
								d.Remove(s);
							}
							e.Clear();
							d.Add(f);
							o = "";
						}
						else
						{
							// Neither a group nor inside one, so the node becomes its own entry,
							// and any open combined node is closed by clearing f and e.
							if (((p.IsGroup == false) 
										&& ((p.Parent == null) || (p.Parent.IsGroup == false))))
							{
								t = new FileNode();
								// Example with useParentPath true: after group nodes "a" and "b",
								// o is "a.b." and a following standalone node "c" gets the label
								// "a.b.c", which the second pass then formats.
								if ((useParentPath == false))
								{
									t.Label = (p.Source.Path + p.Label);
								}
								else
								{
									t.Label = (o + p.Label);
								}
								t.Value = p.Value;
								d.Add(t);
								f = null;
								e.Clear();
							}
							else
							{
								// The first node of a run creates the combined node and records it
								// in e, so a following group marker can still remove it.
								if ((f == null))
								{
									f = new FileNode();
									f.Label = p.Label;
									d.Add(f);
									e.Add(f);
								}
								else
								{
									// A node whose item sits directly under a group marker
									// replaces the label; any other node appends to it, so "a"
									// then "b" becomes "a.b".
									if ((p.Item.Parent is GroupMarker))
									{
										f.Label = p.Label;
									}
									else
									{
										f.Label = (f.Label + ("." + p.Label));
									}
								}
								// The combined node takes the Value of the most recent node folded
								// into it.
								f.Value = p.Value;
								// A non-group node closes the run, so a later marker keeps the
								// combined node; a group node instead adds its label to the prefix
								// o.
								if ((p.IsGroup == false))
								{
									e.Clear();
								}
								else
								{
									o = (o + (p.Label + "."));
								}
							}
						}
					}
					// Second pass: each label is split on '.' and rebuilt from right to left with
					// the MemberAccessFmt resource format, and the final entry is flagged IsLast.
					for (v = 0; (v < d.Count); v = (v + 1))
					{
						p = d[v];
						x = p.Label.Split('.');
						if ((x.Length > 0))
						{
							ar = x[(x.Length - 1)];
							// Trace for "a.b.c": ar starts as "c", then becomes Format(fmt, "b",
							// "c"), then Format(fmt, "a", that result). A label with no dot,
							// including the blank marker label, is left unchanged.
							for (@as = 0; (@as < (x.Length - 1)); @as = (@as + 1))
							{
								ar = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, x[((x.Length - 2) - @as)], ar);
							}
							p.Label = ar;
						}
						if ((v == (d.Count - 1)))
						{
							p.IsLast = true;
						}
					}
					return d.ToArray();
				}
			}
		}
		
		/// <summary>
		/// Returns 0 both when no entry is selected and when the selected entry's own Index is 0.
		/// </summary>
		public int PageIndex
		{
			get
			{
				if ((rootEntry == null))
				{
					return 0;
				}
				else
				{
					return rootEntry.Index;
				}
			}
		}
		

		/// <summary>
		/// The entry's Source must be a DataSource over ItemContainer, as LoadEntries builds it
		/// when FileSystemSyncView.IsInitialized is true. Otherwise the as-cast yields null and the
		/// Source assignment below throws NullReferenceException.
		/// </summary>
		public FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer> FolderSource
		{
			get
			{
				FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer> d;
				if ((rootEntry == null))
				{
					// With no current entry, the entry with the highest SortKey is used; this read
					// also loads entries on first use.
					d = (System.Linq.Enumerable.First(SortedItems).Source as FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>);
				}
				else
				{
					d = (rootEntry.Source as FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>);
				}
				// The data source is rebound on every read. An assigned ItemSource wins; otherwise
				// the shared data context's folder containers (FolderSets) are used.
				if ((ItemSource != null))
				{
					d.Source = ItemSource;
				}
				else
				{
					d.Source = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Instance.FolderSets;
				}
				return d;
			}
		}
		/// <summary>
		/// Mirror of FolderSource for ActiveRecord rows: the entry's source must have been built
		/// for ActiveRecord, and RecordSource, when set, takes priority over the sync view's
		/// Records.
		/// </summary>
		public FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord> FileSource
		{
			get
			{
				FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord> d;
				if ((rootEntry == null))
				{
					d = (System.Linq.Enumerable.First(SortedItems).Source as FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>);
				}
				else
				{
					d = (rootEntry.Source as FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>);
				}
				if ((RecordSource != null))
				{
					d.Source = RecordSource;
				}
				else
				{
					d.Source = FileSystemSyncView.DataContext.Records;
				}
				return d;
			}
		}
		/// <summary>
		/// Sets the three dependency properties directly, which works because a DependencyObject
		/// belongs to the thread that creates it. It then pairs each store with its handler, calls
		/// PageContext.Reset, and creates an empty pageItems; pageIndexes is left null.
		/// </summary>
		public FileFilterCatalog()
		{
			Caption = "FileSys";
			Name = ("Folder " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table);
			NodeKind = "Folder";
			folderDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.FolderStore(OnRecordsChanged);
			fileDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.FileStore(OnFilesChanged);
			shareDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.ShareStore2(OnFoldersChanged);
			permissionDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionStore(OnLinksChanged);
			auditDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.AuditStore(OnLinksChanging);
			tagDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.TagStore(OnLinkEntriesChanged);
			versionDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.VersionStore(OnEntriesChanged);
			lockDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.LockStore(OnEntriesChanging);
			searchDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.SearchStore(OnEntryItemsChanged);
			commentDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.CommentStore(OnFolderItemsChanged);
			historyDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.HistoryStore(OnFolderItemsChanging);
			linkDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.LinkStore(OnFileItemsChanged);
			userDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.UserStore(OnFilePermissionsChanged);
			groupDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.GroupStore(OnFilePermissionsChanging);
			quotaDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.QuotaStore(OnPagesChanged);
			trashDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.TrashStore(OnFolderItemsAdded);
			syncDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.SyncStore(OnFolderItemsReset);
			backupDataSource = new GarreLix.FileSystem.Data.FileSystemVShellDB.BackupStore(OnFolderDataChanged);
			PageContext.Reset();
			pageItems = new System.Collections.ObjectModel.ObservableCollection<PageContext>();
		}
		
		/// <summary>
		/// Rebuilds entryCache from scratch on every call. The row type argument is ItemContainer
		/// when FileSystemSyncView.IsInitialized is true and ActiveRecord otherwise. Entries get
		/// indexes 2 to 13, plus 14 and 15 only in the first branch, and 16 only when
		/// includeCurrentTable is also true.
		/// </summary>
		public void LoadEntries(bool includeCurrentTable = false)
		{
			entryCache = new System.Collections.Generic.List<FileNode>();

		 	System.Collections.Generic.List<FileNode> d = new System.Collections.Generic.List<FileNode>();

		 	FileNode e;

		 	string[] o;
			
			if (FileSystemSyncView.IsInitialized)
			{
				// Index 0 goes into the local list d rather than the cache, with an empty key
				// array; it is used only as the child content of entries 14 to 16.
				e = new FileNode(new FileFilterCatalog.AscendingNameQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(((string[])(new string[] {}))), new FileFilterCatalog.DefaultRowRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(false, false, false), 0);
				d.Add(e);
				// A fresh one-element key array is made for each entry, so no two entries share
				// the same "FolderID" key array.
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AscendingCodeQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.DisplayNameColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(false, false, false), 2);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				// The trailing true is passed only for indexes 3, 6 and 9; the other entries use
				// the constructor without it.
				e = new FileNode(new FileFilterCatalog.FlagOrderQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.BackupRootColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 3, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdGroupSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.BytesUnderColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 4);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AltSizeSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdFilterRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 5);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FlagSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderExistsColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(false, false, false), 6, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.DateSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.CreateTimeColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 7);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdLinkSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdLinkRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(false, false, false), 8);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdMarkSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdMarkRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 9, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdStatusSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdStatusRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 10);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdPinSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdPinRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 11);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AltDateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.CompositeSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 12);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.DateSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(o), new FileFilterCatalog.FolderIdHideRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, true, false), 13);
				entryCache.Add(e);
				// Each ToArray call takes a separate snapshot of d, which at this point holds only
				// the index 0 node, so entries 14, 15 and 16 each get their own array.
				entryCache.Add(new FileNode(new FileFilterCatalog.ChildListSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(d.ToArray()), new FileFilterCatalog.ChildListRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, false, false), 14));
				entryCache.Add(new FileNode(new FileFilterCatalog.ChildTreeSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(d.ToArray()), new FileFilterCatalog.ChildTreeRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(true, false, false), 15));
				// The optional entry 16 uses a non-generic PassThroughFilter and a parameterless
				// column object, unlike the other entries.
				if (includeCurrentTable)
				{
					entryCache.Add(new FileNode(new FileFilterCatalog.PassThroughFilter(d.ToArray()), new FileFilterCatalog.CurrentTableSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>(), 16));
				}
			}
			else
			{
				// Same sequence for ActiveRecord rows, but only indexes 0 and 2 to 13 are built,
				// so includeCurrentTable has no effect in this branch.
				e = new FileNode(new FileFilterCatalog.AscendingNameQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(((string[])(new string[] {}))), new FileFilterCatalog.DefaultRowRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(false, false, false), 0);
				d.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AscendingCodeQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.DisplayNameColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(false, false, false), 2);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FlagOrderQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.BackupRootColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 3, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdGroupSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.BytesUnderColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 4);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AltSizeSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdFilterRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 5);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FlagSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderExistsColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(false, false, false), 6, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.DateSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.CreateTimeColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 7);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdLinkSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdLinkRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(false, false, false), 8);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdMarkSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdMarkRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 9, true);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdStatusSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdStatusRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 10);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.FolderIdPinSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdPinRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 11);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.AltDateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.CompositeSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 12);
				entryCache.Add(e);
				o = new string[1];

				o[0] = "FolderID";
				e = new FileNode(new FileFilterCatalog.DateSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(o), new FileFilterCatalog.FolderIdHideRule<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>(true, true, false), 13);
				entryCache.Add(e);
            }
        }
		public bool IsDirty
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Never null: an empty array is created the first time and then reused.
		/// </summary>
		public FilterCriterion[] Slots
		{
			get
			{
				if ((commandCache == null))
				{
					commandCache = (new FilterCriterion[0]);
				}
				return commandCache;
			}
		}
		
		public Action Changed
		{
			get => refreshHandler;set => refreshHandler = value;
		}
					
		/// <summary>
		/// Parses the filter text into a FolderRefNode and installs it as Mode if parsing succeeds;
		/// blank text clears Mode instead. In both cases the Changed callback runs afterwards.
		/// </summary>
		private void ApplyFilterQuery()
		{
			string d = "";
			// Blank or whitespace-only text goes to the else branch and simply clears Mode.
			if ((string.IsNullOrWhiteSpace(d) == false))
			{
				// Trailing spaces and '&' characters are trimmed, so text such as "x & " parses as
				// "x".
				d = d.TrimEnd(" &".ToCharArray());
				
				FolderRefNode e = new FolderRefNode();
				
				FilterExpression f = e;
				
				System.Collections.Generic.List<QueryToken> o = new System.Collections.Generic.List<QueryToken>();
				
				System.Collections.Generic.List<QueryToken> p = null;
				
				QueryToken s = new RootToken();
				
				int t = 0;
				
				int v = 0;
				
				// v returns the width of the leading whitespace, and t advances past it before
				// token parsing starts.
				QueryParser.SkipWhitespace(0, d, null, true, ref v);
				t = (t + v);
				// The parse mode is a static on QueryToken, so this setting applies to QueryToken
				// parsing everywhere, not only inside this catalog.
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				
				int x;
			
				bool ar = false;
				// Runs until the text is used up, a parse step fails, or there is no next node to
				// parse with.
				while (((t < d.Length) 
							&& ((ar == false) 
							&& (f != null))))
				{
					// On success, the new tokens are kept and the position moves to the last
					// token's Offset plus the consumed length v; the next parse step uses the
					// first token's Successor node.
					if (f.ParseToken(t, d, s, out v, out p, out x))
					{
						o.AddRange(p);
						t = ((p[(p.Count - 1)].Offset) + v);
						f = (ar ? null : p[0].Successor);
					}
					else
					{
						// A failed step stops the loop and clears e, so nothing from this text is
						// installed as Mode.
						ar = true;
						e = null;
					}
				}
				// The result is installed only if parsing ended back on the root node and that
				// node reports IsActive.
				if (((e != null) 
							&& ((f == e) 
							&& (e.IsActive))))
				{
					if ((Mode != null))
					{
						// Before replacing it, the previous Mode filter is removed from whichever
						// source matches the current mode: FileSource when the sync view is not
						// initialized, otherwise FolderSource.
						if ((!FileSystemSyncView.IsInitialized)) FileSource.RemoveFilter(Mode); else FolderSource.RemoveFilter(Mode);
					}
					Mode = e;
				}
			}
			else
			{
				Mode = null;
			}
			if ((Changed != null))
			{
				Changed();
			}
		}
		
        /// <summary>
        /// Clears Mode and calls the Changed callback when one is set, with no parsing involved.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;

            Mode = null;
            if ((Changed != null))
            {
                Changed();
            }
        }
	}
}

#pragma warning restore 1591
