/*
 * Holds a paged set of file or folder records for a WPF view and tracks inserts and deletions that
 * are not yet committed to a query table. The static FileSystemSyncView.IsInitialized flag picks,
 * in most members, between FileEntry14 rows reached through FileRecords and FolderEntry rows
 * reached through AppRecords. AddItems puts items on the current page, or in a pending list when
 * there is no current page, and MarkDeleted collects deletions. CommitChanges queues all of these
 * on the chosen table, and RollbackChanges drops the unattached ones. LoadRecords passes incoming
 * records to NotifyItemsChanged, which keys items as "FirstKey:SecondKey" and forwards each change
 * to the live views held by weak reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
	public partial class PagedFileView2: DependencyObject, IPagedDocument {
		/// <summary>
		/// Pages walked by commit, rollback, HasChanges, GetAllItems and PurgeCleanItems; the
		/// constructor creates this collection.
		/// </summary>
		ObservableCollection<ItemCollectionModel> loadedPages;
		/// <summary>
		/// Compared against loadedPages by CanRedo and CanUndo; it stays null until Pages' sibling
		/// SecondaryGroups is assigned, so both report false until then.
		/// </summary>
		ObservableCollection<ItemCollectionModel> cachePages;

		int batchSize = 10;
		/// <summary>
		/// Also read by CanRedo as the minimum count of loaded pages once isExhausted is set.
		/// </summary>
		int keepCount = 3;
		int maxBatches = 3;
		/// <summary>
		/// NotifyItemsChanged skips dead references and targets that are not a ready PageHost; the
		/// Observers setter ignores assignment, so this list instance lasts as long as the object.
		/// </summary>
		List<WeakReference> viewReferences = new List<WeakReference>();
		int changeCount = 0;
		/// <summary>
		/// Records the last value given to PageCount, even when the dependency property was left
		/// unchanged.
		/// </summary>
		int lastPageCount = 0;
		/// <summary>
		/// Filled lazily by BuildDescriptors the first time SortedItems is read.
		/// </summary>
		List<FileNode> allItems = null;
		FileNode rootItem = null;
		public ItemArchivedHandler Context = null;
		FilterCriterion[] columnDefinitions = null;
		IEnumerable<FolderEntry> localRecords = null;
		IEnumerable<FileEntry14> fileRowSource = null;
		/// <summary>
		/// Items added while there is no current page; it stays null until the first such AddItems
		/// call.
		/// </summary>
		ObservableCollection<FileItem9> pendingItems = null;
		ObservableCollection<FileItem9> deletedItems = null;
		public FilterExpression CurrentNode = null;
		bool isFullPage = false;
		ItemCollectionModel currentPage = null;
		/// <summary>
		/// Once set, CanRedo and CanUndo compare page counts instead of answering from emptiness
		/// alone.
		/// </summary>
		bool isExhausted = false;

		public int CurrentPageIndex {
			get { return batchSize; }
			set { batchSize = value; }
		}
		public int PageIndex {
			get { return keepCount; }
			set { keepCount = value; }
		}
		public int PrefetchPages {
			get { return maxBatches; }
			set { maxBatches = value; }
		}

		public string Prefix {
			get { return (string)GetValue( PrefixProperty ); }
			set { SetValue( PrefixProperty, value ); }
		}

		public string Name {
			get { return (string)GetValue( NameProperty ); }
			set { SetValue( NameProperty, value ); }
		}

		/// <summary>
		/// GetValue must run on the object's dispatcher thread, so the getter marshals the read
		/// through Dispatcher.Invoke when called from another thread. The setter does not marshal
		/// and must be called on the owning thread.
		/// </summary>
		public string Title16 {
			get {
				DispatcherOperationCallback read = delegate( object v ) {
					return (string)GetValue( __1601966735Property );
				};
				return Dispatcher.CheckAccess() ? (string)read( null ) : (string)Dispatcher.Invoke( read, new object[1] );
			}
			set {
				SetValue( __1601966735Property, value );
			}
		}

		public List<WeakReference> Observers {
			get { return viewReferences; }
			set { }
		}

		public int ItemCount {
			get { return changeCount; }
		}

		/// <summary>
		/// The setter skips SetValue when the value is unchanged, which avoids a property-changed
		/// notification, but it still updates lastPageCount.
		/// </summary>
		public int PageCount {
			get {
				DispatcherOperationCallback read = delegate( object v ) {
					return (int)GetValue( PageCountProperty );
				};
				return Dispatcher.CheckAccess() ? (int)read( null ) : (int)Dispatcher.Invoke( read, new object[1] );
			}
			set {
				if( PageCount != value )
					SetValue( PageCountProperty, value );
				lastPageCount = value;
			}
		}

		/// <summary>
		/// The setter ignores its value; the getter reads the dependency property on the calling
		/// thread.
		/// </summary>
		public bool IsRefreshing {
			get { return (bool)GetValue( __711777139Property ); }
			set { }
		}

		public ObservableCollection<ItemCollectionModel> Pages {
			get { return loadedPages; }
			set { loadedPages = value; }
		}
		public ObservableCollection<ItemCollectionModel> SecondaryGroups {
			get { return cachePages; }
			set { cachePages = value; }
		}

		/// <summary>
		/// False when either page list is empty, or when isExhausted is set and fewer than
		/// keepCount pages are loaded (for example isExhausted, keepCount 3, two loaded pages gives
		/// false). Otherwise the first cached page must have a positive PageCount.
		/// </summary>
		public bool CanRedo {
			get {
				if( loadedPages == null || loadedPages.Count == 0 || cachePages == null || cachePages.Count == 0 || ( isExhausted && loadedPages.Count < keepCount ) )
					return false;
				return cachePages[0].PageCount > 0;
			}
		}
		/// <summary>
		/// While not exhausted, any loaded page is enough. Once exhausted, the answer is false when
		/// the last cached page's PageCount equals loadedPages.Count - 1; for example, four loaded
		/// pages and a last PageCount of 3 gives false.
		/// </summary>
		public bool CanUndo {
			get {
				if( loadedPages == null || loadedPages.Count == 0 )
					return false;
				if( cachePages == null )
					return false;
				if( !isExhausted )
					return true;
				if( cachePages.Count == 0 )
					return false;
				return !( cachePages[cachePages.Count - 1].PageCount == ( loadedPages.Count - 1 ) );
			}
		}

		/// <summary>
		/// Builds the descriptors without the child map on first use. The LINQ ordering is
		/// deferred, so it reflects allItems as it is when enumerated, highest VisiblePriority
		/// first.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems {
			get {
				if( allItems == null )
					BuildDescriptors( false );
				return allItems.OrderByDescending<FileNode, long>( d => d.VisiblePriority );
			}
		}

		public FileNode CurrentItem {
			get { return rootItem; }
			set { rootItem = value; }
		}

		/// <summary>
		/// Flattens rootItem's children into one node per displayable member. constantPrefix
		/// accumulates the dotted path of the current chain of complex members. excluded holds
		/// prefix nodes that have not yet been followed by a simple member.
		/// </summary>
		public FileNode[] FlattenedItems {
			get {
				if( rootItem == null )
					return new FileNode[0];
				List<FileNode> desc1 = new List<FileNode>();
				List<FileNode> excluded = new List<FileNode>();
				FileNode constantPrefix = null;
				string path = "";
				foreach( var item in rootItem.Children ) {
					FileNode desc = item;
					// A GroupMarker starts a new group: prefix nodes that never reached a simple
					// member are removed, and an empty-path placeholder is added in their place.
					if( desc.FieldInfo is GroupMarker ) {
						constantPrefix = new FileNode();
						constantPrefix.Path = "";
						foreach( var ex in excluded )
							desc1.Remove( ex );
						excluded.Clear();
						desc1.Add( constantPrefix );
						path = "";
					} else if( !desc.IsComplexType && ( desc.Parent == null || !desc.Parent.IsComplexType ) ) {
						FileNode newDesc = new FileNode();
						if( !isFullPage )
							newDesc.Path = desc.Query.Path + desc.Path;
						else
							newDesc.Path = path + desc.Path;
						newDesc.Order = desc.Order;
						desc1.Add( newDesc );
						constantPrefix = null;
						excluded.Clear();
					} else {
						if( constantPrefix == null ) {
							constantPrefix = new FileNode();
							constantPrefix.Path = desc.Path;
							desc1.Add( constantPrefix );
							excluded.Add( constantPrefix );
						} else if( desc.FieldInfo.Parent is GroupMarker )
							constantPrefix.Path = desc.Path;
						else
							constantPrefix.Path = constantPrefix.Path + "." + desc.Path;
						constantPrefix.Order = desc.Order;
						// A simple member completes the chain, so its prefix node is kept; a
						// complex one extends the path used under isFullPage.
						if( !desc.IsComplexType )
							excluded.Clear();
						else
							path = path + desc.Path + ".";
					}
				}
				// Rewrites each dotted path from the right using MemberAccessFmt. For "a.b.c" it
				// starts with "c", then formats ("b", "c"), then formats ("a", that result). Only
				// the final node gets IsLast.
				for( int i = 0; i < desc1.Count; i++ ) {
					FileNode descriptor = desc1[i];
					string[] split = descriptor.Path.Split( '.' );
					if( split.Length > 0 ) {
						string pathValue = split[split.Length - 1];
						for( int i1 = 0; i1 < split.Length - 1; i1++ )
							pathValue = string.Format( Resources.StringResources.MemberAccessFmt, split[split.Length - 2 - i1], pathValue );
						descriptor.Path = pathValue;
					}
					if( i == desc1.Count - 1 )
						descriptor.IsLast = true;
				}
				return desc1.ToArray();
			}
		}

		public int Level {
			get {
				if( rootItem == null )
					return 0;
				return rootItem.Level;
			}
		}

		/// <summary>
		/// Takes the query table from the current item, or from the highest-priority descriptor,
		/// which may trigger BuildDescriptors. Every read resets Source to FileRowSource when set,
		/// or else to the default data context's FileEntries.
		/// </summary>
		public QueryTable<FileEntry14> FileRecords {
			get {
				QueryTable<FileEntry14> table = rootItem != null
					? rootItem.Query as QueryTable<FileEntry14>
					: SortedItems.First().Query as QueryTable<FileEntry14>;
				if( FileRowSource != null )
					table.Source = FileRowSource;
				else
					table.Source = FileSystemVShellDataContext.DefaultDataContext.FileEntries;
				return table;
			}
		}

		/// <summary>
		/// Same as FileRecords for FolderEntry rows, falling back to the sync view's FolderEntries.
		/// </summary>
		public QueryTable<FolderEntry> AppRecords {
			get {
				QueryTable<FolderEntry> table = rootItem != null
					? rootItem.Query as QueryTable<FolderEntry>
					: SortedItems.First().Query as QueryTable<FolderEntry>;
				if( AppRowSource != null )
					table.Source = AppRowSource;
				else
					table.Source = FileSystemSyncView.DataContext.FolderEntries;
				return table;
			}
		}

		public PagedFileView2() {
			Prefix = "FileSys";

			Name = "FileCustomImageHandler " + Resources.StringResources.Table;
			Title16 = "FileCustomImageHandler";

			// Resets ItemCollectionModel's shared state before this instance creates its own page
			// list.
			ItemCollectionModel.Reset();

			loadedPages = new ObservableCollection<ItemCollectionModel>();
		}

		/// <summary>
		/// Generates the descriptors for the selected record type
		/// </summary>
		/// <param name="generateMap">True to also add the descriptor of the child references</param>
		public void BuildDescriptors( bool generateMap = false ) {
			// Each call replaces the whole descriptor list. The third constructor argument runs 0
			// to 7 in the order the descriptors are added.
			allItems = new List<FileNode>();
			// Only the FileID and ApplicationID descriptors are collected here; the later group,
			// path and children descriptors are built over them.
			List<FileNode> PrimaryKeys = new List<FileNode>();
			FileNode PrimaryKey;

			if( FileSystemSyncView.IsInitialized ) {
				PrimaryKey = new FileNode( new FileIdSource<FileEntry14>(
						new string[] { "FileID" }
						), new ApplicationIdSortOrder<FileEntry14>( false, false, false ), 0 );
				allItems.Add( PrimaryKey );
				PrimaryKeys.Add( PrimaryKey );

				PrimaryKey = new FileNode( new ApplicationIdSource<FileEntry14>(
						new string[] { "ApplicationID" }
						), new ApplicationIdBehavior<FileEntry14>( false, false, false ), 1 );
				allItems.Add( PrimaryKey );
				PrimaryKeys.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeySource<FileEntry14>(
						new string[] { "ApplicationID", "FileID" }
						), new AssocWeightSortCriterion<FileEntry14>( true, true, false ), 2 );
				allItems.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeyFilterSource<FileEntry14>(
						new string[] { "ApplicationID", "FileID" }
						), new CmdLineParametersSortCriterion<FileEntry14>( true, false, false ), 3 );
				allItems.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeyOrderSource<FileEntry14>(
						new string[] { "ApplicationID", "FileID" }
						), new CompositeKeyOrderBehavior<FileEntry14>( true, true, false ), 4, true );
				allItems.Add( PrimaryKey );

				// The group-key and path descriptors, and the optional children map, exist only in
				// the FileEntry14 branch; the FolderEntry branch stops after five descriptors.
				allItems.Add( new FileNode( new GroupKeySource<FileEntry14>( PrimaryKeys.ToArray() ), new ApplicationRefNode<FileEntry14>( false, false, false ), 5 ) );
				allItems.Add( new FileNode( new GroupPathSource<FileEntry14>( PrimaryKeys.ToArray() ), new FileImageRefNode<FileEntry14>( false, false, false ), 6 ) );
				if( generateMap )
					allItems.Add( new FileNode( new ChildrenSource( PrimaryKeys.ToArray() ), new ChildrenBehavior<FileEntry14>(), 7 ) );
			} else {
				PrimaryKey = new FileNode( new FileIdSource<FolderEntry>(
						new string[] { "FileID" }
						), new ApplicationIdSortOrder<FolderEntry>( false, false, false ), 0 );
				allItems.Add( PrimaryKey );
				PrimaryKeys.Add( PrimaryKey );

				PrimaryKey = new FileNode( new ApplicationIdSource<FolderEntry>(
						new string[] { "ApplicationID" }
						), new ApplicationIdBehavior<FolderEntry>( false, false, false ), 1 );
				allItems.Add( PrimaryKey );
				PrimaryKeys.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeySource<FolderEntry>(
						new string[] { "ApplicationID", "FileID" }
						), new AssocWeightSortCriterion<FolderEntry>( true, true, false ), 2 );
				allItems.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeyFilterSource<FolderEntry>(
						new string[] { "ApplicationID", "FileID" }
						), new CmdLineParametersSortCriterion<FolderEntry>( true, false, false ), 3 );
				allItems.Add( PrimaryKey );

				PrimaryKey = new FileNode( new CompositeKeyOrderSource<FolderEntry>(
						new string[] { "ApplicationID", "FileID" }
						), new CompositeKeyOrderBehavior<FolderEntry>( true, true, false ), 4, true );
				allItems.Add( PrimaryKey );
			}
		}

		/// <summary>
		/// Always false; HasChanges and HasDeletedItems report the pending work.
		/// </summary>
		public bool IsDirty { get { return false; } }

		public FilterCriterion[] Slots {
			get {
				// Lazily replaced by an empty array, so callers never see null.
				if( columnDefinitions == null )
					columnDefinitions = new FilterCriterion[0];
				return columnDefinitions;
			}
		}

		public Action Changed { get; set; }

		/// <summary>
		/// Clearing Mode runs ApplyFilter(null) and empties Title before the Changed callback
		/// fires.
		/// </summary>
		void ParseFilter() {
			Mode = null;
			if( Changed != null )
				Changed();
		}

		public void Flush() {
			// Turns notification suppression on and back off before the same reset that
			// ParseFilter performs.
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;
			Mode = null;
			if( Changed != null )
				Changed();
		}

		public void NotifyLoaded() {
		}

		public void NotifyUnloaded() {
		}

		public IEnumerable<FolderEntry> AppRowSource {
			get { return localRecords; }
			set { localRecords = value; }
		}

		public IEnumerable<FileEntry14> FileRowSource {
			get { return fileRowSource; }
			set { fileRowSource = value; }
		}

		/// <summary>
		/// Prepare runs for every item, but only unattached items are queued. Setting IsAttached
		/// keeps a later commit from queuing the same record twice.
		/// </summary>
		private void QueueInsert( FileItem9 mod ) {
			mod.Prepare();
			if( !mod.IsAttached ) {
				if( !FileSystemSyncView.IsInitialized )
					AppRecords.InsertOnSubmit( mod.Record as FolderEntry );
				else
					FileRecords.InsertOnSubmit( mod.Record as FileEntry14 );
				mod.IsAttached = true;
				mod.State = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Returns without doing anything when the table chosen by IsInitialized is not queryable.
		/// Otherwise it queues the page AlternateItems, then the pending items, then the deletions.
		/// </summary>
		public void CommitChanges( bool preSubmitValidation ) {
			if( ( FileSystemSyncView.IsInitialized && !FileRecords.IsQueryable ) || ( !FileSystemSyncView.IsInitialized && !AppRecords.IsQueryable ) )
				return;

			foreach( ItemCollectionModel page in loadedPages ) {
				if( page.AlternateItems == null || page.AlternateItems.Count == 0 )
					continue;
				foreach( FileItem9 item in page.AlternateItems ) {
					QueueInsert( item );
				}
			}
			if (pendingItems != null) {
				foreach( FileItem9 item in pendingItems) {
					QueueInsert( item );
				}
			}

			// Pending items, inserted the same way above, are dropped on commit.
			pendingItems = null;
			if( deletedItems != null ) {
				foreach( var item in deletedItems ) {
					var mod = item;
					// Deleted items that were never attached are dropped without a delete being
					// queued.
					if( mod.IsAttached ) {
						if( !FileSystemSyncView.IsInitialized )
							AppRecords.DeleteOnSubmit14( mod.Record as FolderEntry );
						else
							FileRecords.DeleteOnSubmit14( mod.Record as FileEntry14 );
					}
				}
				deletedItems = null;
			}

			// These static flags are set even when nothing was queued.
			FileSystemSyncView.ChangesSaved = true;
			FileItem9.HasPending = false;
		}

		public void ClearPending() {
			if( pendingItems != null )
				pendingItems.Clear();
		}

		/// <summary>
		/// Removes attached, non-removed items from every page. ToArray takes a snapshot first,
		/// because removing from an ObservableCollection while enumerating it throws.
		/// </summary>
		public void PurgeCleanItems() {
			if( pendingItems != null )
				pendingItems.Clear();
			foreach( var page in loadedPages ) {
				var r = from d in page.Items
						where !d.IsRemoved && d.IsAttached
						select d;
				foreach( var item in r.ToArray() ) {
					item.IsRemoved = true;
					page.Items.Remove( item );
				}
			}
		}

		/// <summary>
		/// Clears the deletion marks and removes unattached items from the pending list and the
		/// page alternates. Attached items stay where they are.
		/// </summary>
		public void RollbackChanges( bool preSubmitValidation ) {
			if( ( FileSystemSyncView.IsInitialized && !FileRecords.IsQueryable ) || ( !FileSystemSyncView.IsInitialized && !AppRecords.IsQueryable ) )
				return;

			if( deletedItems != null ) {
				foreach( var item in deletedItems ) {
					item.IsMarkedDeleted = false;
				}
				deletedItems = null;
			}

			if( pendingItems != null ) {
				var items = from d in pendingItems
							 where !d.IsAttached
							 select d;
				foreach( var item in items.ToArray() ) {
					pendingItems.Remove( item );
				}
			}
			foreach( var page in loadedPages ) {
				if( page.AlternateItems == null || page.AlternateItems.Count == 0 )
					continue;
				var items = from d in page.AlternateItems
							where !d.IsAttached
							select d;
				foreach( var item in items.ToArray() ) {
					page.AlternateItems.Remove( item );
				}
			}
			FileItem9.HasPending = false;
		}

		/// <summary>
		/// True on the first page that has any AlternateItems; queued deletions are not counted
		/// here.
		/// </summary>
		public bool HasChanges {
			get {
				if( pendingItems != null && pendingItems.Count > 0 )
					return true;
				foreach( var page in loadedPages ) {
					if( page.AlternateItems == null || page.AlternateItems.Count == 0 )
						continue;
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Page alternates that are also pending are skipped in the first loop, so each pending
		/// item appears once, at the end of the array.
		/// </summary>
		public FileItem9[] GetAllItems() {
			List<FileItem9> gc = new List<FileItem9>();

			foreach( var page in loadedPages ) {
				if( page.AlternateItems == null )
					continue;
				foreach( var item in page.AlternateItems ) {
					FileItem9 c = item;
					if( pendingItems == null || !pendingItems.Contains( c ) )
						gc.Add( c );
				}
			}
			if( pendingItems != null ) {
				foreach( var item in pendingItems ) {
					FileItem9 c = item;
					gc.Add( c );
				}
			}
			return gc.ToArray();
		}

		/// <summary>
		/// Non-removed items are deduplicated by ItemKey with a linear scan and get the owning
		/// table chosen by IsInitialized. Removed items are tracked in itemsByKey under
		/// "FirstKey:SecondKey" (FirstKey 5 and SecondKey 12 give "5:12"), and a known key only has
		/// its Record replaced.
		/// </summary>
		public void AddItems( FileItem9[] items ) {
			FileItem9 existing;
			if( CurrentPage == null ) {
				foreach( var item in items ) {
					var c = item;
					if( pendingItems == null )
						pendingItems = new ObservableCollection<FileItem9>();
					if( !c.IsRemoved ) {
						if( pendingItems.Where( ( FileItem9 cc ) => cc.ItemKey == c.ItemKey ).Count() == 0 ) {
							if( !FileSystemSyncView.IsInitialized )
								c.Owner = AppRecords;
							else
								c.Owner = FileRecords;
							pendingItems.Add( c );
						}
					} else {
						if( !itemsByKey.TryGetValue( c.FirstKey.ToString() + ":" + c.SecondKey.ToString(), out existing ) )
							itemsByKey.Add( c.FirstKey.ToString() + ":" + c.SecondKey.ToString(), c );
						else
							existing.Record = c.Record;
					}
				}
			} else {
				foreach( var item in items ) {
					var c = item;
					if( CurrentPage.Items == null )
						CurrentPage.Items = new ObservableCollection<FileItem9>();
					if( !c.IsRemoved ) {
						if( CurrentPage.Items.Where( ( FileItem9 cc ) => cc.ItemKey == c.ItemKey ).Count() == 0 ) {
							if( !FileSystemSyncView.IsInitialized )
								c.Owner = AppRecords;
							else
								c.Owner = FileRecords;
							CurrentPage.Items.Add( c );
						}
					} else {
						// Unlike the pending branch, a removed item with a new key is also placed
						// on the current page.
						if( !itemsByKey.TryGetValue( c.FirstKey.ToString() + ":" + c.SecondKey.ToString(), out existing ) ) {
							itemsByKey.Add( c.FirstKey.ToString() + ":" + c.SecondKey.ToString(), c );
							CurrentPage.Items.Add( c );
						} else
							existing.Record = c.Record;
					}
				}
			}
		}

		/// <summary>
		/// Registers the changed items and passes them on to the open views
		/// </summary>
		/// <param name="items">The changed items</param>
		public void NotifyItemsChanged( FileItem9[] items ) {
			// A later item with the same key overwrites the earlier one in itemsByKey. Records
			// that are neither inserted, updated nor deleted are keyed but not forwarded.
			foreach( var item in items ) {
				FileRecord2 record = item.Entity;
				string key = record.FirstKey.ToString() + ":" + record.SecondKey.ToString();
				if( itemsByKey.ContainsKey( key ) )
					itemsByKey[key] = item;
				else
					itemsByKey.Add( key, item );
				if( !FileSystemSyncView.IsInitialized )
					item.Owner = AppRecords;
				else
					item.Owner = FileRecords;
				ChangeKind change = item.Record.Change;
				bool addedRow = change == ChangeKind.Inserted;
				bool modified = change == ChangeKind.Updated;
				bool deletedRow = change == ChangeKind.Deleted;
				if( !( addedRow || modified || deletedRow ) )
					continue;
				foreach( WeakReference reference in Observers ) {
					if( !reference.IsAlive || reference.Target == null )
						continue;
					PageHost host = reference.Target as PageHost;
					if( host == null || !host.IsReady )
						continue;
					// Inserts and updates reach only a ready current page; deletions go to the
					// host even when it has no current page.
					if( addedRow || modified ) {
						if( host.CurrentPage != null && host.CurrentPage.IsReady )
							host.CurrentPage.ApplyChange( item, addedRow, modified );
					} else
						host.RemoveItem( item );
				}
			}
		}

		public bool HasDeletedItems {
			get { return deletedItems != null && deletedItems.Count > 0; }
		}

		/// <summary>
		/// Unattached items are recorded too but not flagged, and CommitChanges queues deletes only
		/// for attached ones. Adding the same item twice records it twice.
		/// </summary>
		public void MarkDeleted( FileItem9 Item ) {
			if( Item.IsAttached )
				Item.IsMarkedDeleted = true;
			if( deletedItems == null )
				deletedItems = new ObservableCollection<FileItem9>();
			deletedItems.Add( Item );
		}

		public void LoadRecords( RecordBase[] records ) {
			// Re-enters itself synchronously on the dispatcher thread, so the body always runs on
			// the owning thread.
			if( !Dispatcher.CheckAccess() ) {
				Dispatcher.Invoke( new Action<RecordBase[]>( LoadRecords ), new object[] { records } );
				return;
			}
			List<FileItem9> items = new List<FileItem9>();
			foreach( RecordBase record in records ) {
				// Every record must be a FolderEntry, whatever IsInitialized says, because the
				// direct cast throws otherwise.
				FolderEntry entry = (FolderEntry)(object)record;
				FileRecord2 fileRecord = entry;
				FileItem9 item;
				// Inserted records get a new item; any other record must already be in itemsByKey,
				// or it is skipped.
				if( record.Change == ChangeKind.Inserted )
					item = new FileItem9( fileRecord );
				else if( !itemsByKey.TryGetValue( fileRecord.FirstKey.ToString() + ":" + fileRecord.SecondKey.ToString(), out item ) )
					continue;
				item.IsSynced = true;
				FileItem9.HasPending = true;
				items.Add( item );
			}
			NotifyItemsChanged( items.ToArray() );
		}

		/// <summary>
		/// Each access goes through FileRecords or AppRecords, so it also resets that table's
		/// Source.
		/// </summary>
		public string Title {
			get { return !FileSystemSyncView.IsInitialized ? AppRecords.SourceKey : FileRecords.SourceKey; }
			set {
				if( !FileSystemSyncView.IsInitialized )
					AppRecords.SourceKey = value;
				else
					FileRecords.SourceKey = value;
			}
		}

		public FilterExpression Mode {
			get { return CurrentNode; }
			set {
				CurrentNode = value;
				if( value != null ) {
					// ApplyFilter resets the state before it applies the filter, in both branches.
					ApplyFilter( CurrentNode );
				} else {
					// Clearing the filter also writes an empty SourceKey through Title.
					ApplyFilter( null );
					Title = "";
				}
			}
		}

		/// <summary>
		/// Each assignment appends to the static TitleText rather than replacing it. A first filter
		/// "A" gives "A", and a second "B" gives and.Format applied to ("A", "B").
		/// </summary>
		public static FilterExpression SelectedTarget {
			get { return defaultFilter; }
			set {
				defaultFilter = value;
				string filterText;
				if( !FileSystemSyncView.IsInitialized )
					filterText = QueryTable<FolderEntry>.AppendFilter( value );
				else
					filterText = QueryTable<FileEntry14>.AppendFilter( value );
				if( string.IsNullOrEmpty( TitleText ) )
					TitleText = filterText;
				else {
					AndOperator and = new AndOperator();
					TitleText = string.Format( and.Format, TitleText, filterText );
				}
			}
		}

		public static string TitleText { get; set; }

		/// <summary>
		/// Returns the accumulated text, which includes every filter set before this one.
		/// </summary>
		public string GetKeyFor( FilterExpression filter ) {
			SelectedTarget = filter;
			return TitleText;
		}

		/// <summary>
		/// Always returns null, whatever name is given.
		/// </summary>
		public FileNode FindItem( string name ) {
			return null;
		}

		/// <summary>
		/// Reapplies the current filter directly, so unlike Mode = null it leaves Title unchanged.
		/// </summary>
		public void Reload() {
			ApplyFilter( CurrentNode );
		}
	}
}
