/*
 * Holds the state behind one paged, filterable view of file records for a WPF UI. It works on one
 * of two record types, ForeignRecord or FileRecord28, and FileSystemSyncView.IsEnabled picks which
 * one at each call. BuildNodes creates the query nodes, and the two data source properties take
 * the selected node's data source, or the highest-weight node's, and bind it to a record source.
 * Edits collect in pending and removed lists until SubmitChanges or RollbackChanges runs.
 * LoadRecords moves to the dispatcher thread, and NotifyItemsChanged then keeps the shared
 * "AppKey:FileKey" item map current and notifies weakly held PageHost observers. Filters go
 * through Mode, and the static CurrentNode/Header pair builds a combined filter string.
 */
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemQuery : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Runs on the thread that will own this DependencyObject. The FilterText setter calls
		/// SetValue directly, and WPF rejects that from any other thread.
		/// SortableItemSource.Reset() runs before the page collection is created.
		/// </summary>
		public FileSystemQuery()
		{
			SortOrder = "FileSys";
			Name = "FileCustomVideoHandler " + StringResources.Table;
			FilterText = "FileCustomVideoHandler";
			SortableItemSource.Reset();
			LoadedPages = new ObservableCollection<SortableItemSource>();
		}

		#region Paging

		/// <summary>
		/// Backs CurrentPageIndex, which both reads and writes this field; it starts at 10.
		/// </summary>
		private int MinBatchSize = 10;
		public int CurrentPageIndex
		{
			get { return MinBatchSize; }
			set { MinBatchSize = value; }
		}

		/// <summary>
		/// Backs MinimumPages. CanRedo also reads it: once IsExhausted is set, fewer loaded pages
		/// than this value turns redo off.
		/// </summary>
		private int WindowSize = 3;
		public int MinimumPages
		{
			get { return WindowSize; }
			set { WindowSize = value; }
		}

		/// <summary>
		/// Backs MaximumPages; it starts at 3.
		/// </summary>
		private int BatchCount = 3;
		public int MaximumPages
		{
			get { return BatchCount; }
			set { BatchCount = value; }
		}

		public string SortOrder
		{
			get { return (string)GetValue(SortOrderProperty); }
			set { SetValue(SortOrderProperty, value); }
		}

		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// The getter reads the dependency property through the Dispatcher when called from another
		/// thread, because GetValue must run on the owning thread. The setter does no such
		/// marshaling, so it must be called on that thread.
		/// </summary>
		public string FilterText
		{
			get
			{
				DispatcherOperationCallback callback = delegate(object v)
				{
					return GetValue(__1601966735Property);
				};

				if (!Dispatcher.CheckAccess())
				{
					return (string)Dispatcher.Invoke(callback, new object[] { null });
				}
				else return (string)callback(null);
			}
			set
			{
                SetValue(__1601966735Property, value);
			}
		}


        /// <summary>
        /// Weak references let registered hosts be garbage-collected while still listed.
        /// NotifyItemsChanged skips entries whose target is gone.
        /// </summary>
        private List<WeakReference> listeners = new List<WeakReference>();
		public List<WeakReference> Observers
		{
			get { return listeners; }
			// Assignments are ignored, so the list instance never changes; observers are added to
			// the list this property returns.
			set { }
		}

		private int TotalRecords = 0;
		public int ItemCount { get { return TotalRecords; } }

		private int MaxPageLimit = 0;
		/// <summary>
		/// Reads marshal to the dispatcher the same way FilterText does.
		/// </summary>
		public int PageCount
		{
            get
			{
				DispatcherOperationCallback callback = delegate(object v)
				{
					return GetValue(PageCountProperty);
				};

				if (!Dispatcher.CheckAccess())
				{
					return (int)Dispatcher.Invoke(callback, new object[] { null });
				}
				else return (int)callback(null);
			}
			// The comparison goes through the getter, which may marshal. SetValue then runs on the
			// calling thread, and MaxPageLimit is updated even when the value is unchanged.
			set
            {
                if (PageCount != value)
                    SetValue(PageCountProperty, value);

                MaxPageLimit = value;
            }
		}

		public bool Ascending {
			get
			{
				return (bool)GetValue(__711777139Property);
			}
			set
			{
			}
		}

		private ObservableCollection<SortableItemSource> LoadedPages;
		public ObservableCollection<SortableItemSource> Pages
		{
			get
			{
				return LoadedPages;
			}
			set
			{
				LoadedPages = value;
			}
		}

        private ObservableCollection<SortableItemSource> VisiblePages;
        public ObservableCollection<SortableItemSource> PendingPages {
            get
            {
                return VisiblePages;
            }
            set
            {
                VisiblePages = value;
            }
        }

        /// <summary>
        /// Redo is unavailable when either page collection is null or empty, or when the source is
        /// exhausted with fewer loaded pages than WindowSize. For example, IsExhausted with 2
        /// loaded pages and WindowSize 3 gives false. Otherwise redo depends on the first pending
        /// page having a positive PageCount.
        /// </summary>
        public bool CanRedo
		{
			get
			{
				if (LoadedPages == null || LoadedPages.Count == 0 ||
					VisiblePages == null || VisiblePages.Count == 0 ||
					(IsExhausted && LoadedPages.Count < WindowSize))
					return false;
				return VisiblePages[0].PageCount > 0;
			}
		}

		/// <summary>
		/// Needs loaded pages and a non-null pending collection. Before exhaustion that is enough.
		/// After it, undo also needs a non-empty pending collection whose last page is not the last
		/// loaded index: with 4 loaded pages, a last pending PageCount of 3 gives false.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return LoadedPages != null && LoadedPages.Count != 0 &&
					VisiblePages != null &&
					(!IsExhausted || (VisiblePages.Count != 0 &&
						!(VisiblePages[VisiblePages.Count - 1].PageCount == LoadedPages.Count - 1)));
			}
		}

		#endregion

		private List<FileNode> allItems = null;
		/// <summary>
		/// Builds the nodes on first use without the table node. Each read returns a new ordering
		/// by Weight, highest first. OrderByDescending is stable, so nodes with equal weight keep
		/// their build order.
		/// </summary>
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (allItems == null)
					BuildNodes();
				return allItems.OrderByDescending(d => d.Weight);
			}
		}

		/// <summary>
		/// Replaces allItems on every call. Only the two single-key nodes (FileID and
		/// ApplicationID) go into columns, and the Distinct, List and ListBuilder nodes wrap those
		/// two.
		/// </summary>
		public void BuildNodes(bool includeTable = false)
		{
			allItems = new List<FileNode>();
			List<FileNode> columns = new List<FileNode>();
			FileNode node;

			// Sync mode builds nodes over ForeignRecord and adds the two column-wrapping nodes,
			// plus the table node when includeTable is set.
			if (FileSystemSyncView.IsEnabled)
			{
				node = new FileNode(new FileIdColumn<ForeignRecord>(new string[] { "FileID" }),
					new ApplicationIdSort<ForeignRecord>(false, false, false), 0);
				allItems.Add(node);
				columns.Add(node);

				node = new FileNode(new AppIdColumn<ForeignRecord>(new string[] { "ApplicationID" }),
					new AppIdRule<ForeignRecord>(false, false, false), 1);
				allItems.Add(node);
				columns.Add(node);

				node = new FileNode(new CompositeKeyColumn<ForeignRecord>(new string[] { "ApplicationID", "FileID" }),
					new AssocWeightSortRule<ForeignRecord>(true, true, false), 2);
				allItems.Add(node);

				node = new FileNode(new CompositeKeyLookup<ForeignRecord>(new string[] { "ApplicationID", "FileID" }),
					new CmdLineParametersSortRule<ForeignRecord>(true, false, false), 3);
				allItems.Add(node);

				node = new FileNode(new CompositeKeySort<ForeignRecord>(new string[] { "ApplicationID", "FileID" }),
					new CompositeKeySortRule<ForeignRecord>(true, true, false), 4, true);
				allItems.Add(node);

				allItems.Add(new FileNode(new DistinctColumn<ForeignRecord>(columns.ToArray()),
					new DataProcApplicationRefNode<ForeignRecord>(false, false, false), 5));
				allItems.Add(new FileNode(new ListColumn<ForeignRecord>(columns.ToArray()),
					new FileCustomVideoStreamRefNode<ForeignRecord>(false, false, false), 6));

				if (includeTable)
					allItems.Add(new FileNode(new ListBuilder(columns.ToArray()),
						new CurrentTableNode<ForeignRecord>(), 7));
			}
			else
			{
				// Non-sync mode builds only the five key nodes over FileRecord28, so includeTable
				// has no effect here.
				node = new FileNode(new FileIdColumn<FileRecord28>(new string[] { "FileID" }),
					new ApplicationIdSort<FileRecord28>(false, false, false), 0);
				allItems.Add(node);
				columns.Add(node);

				node = new FileNode(new AppIdColumn<FileRecord28>(new string[] { "ApplicationID" }),
					new AppIdRule<FileRecord28>(false, false, false), 1);
				allItems.Add(node);
				columns.Add(node);

				node = new FileNode(new CompositeKeyColumn<FileRecord28>(new string[] { "ApplicationID", "FileID" }),
					new AssocWeightSortRule<FileRecord28>(true, true, false), 2);
				allItems.Add(node);

				node = new FileNode(new CompositeKeyLookup<FileRecord28>(new string[] { "ApplicationID", "FileID" }),
					new CmdLineParametersSortRule<FileRecord28>(true, false, false), 3);
				allItems.Add(node);

				node = new FileNode(new CompositeKeySort<FileRecord28>(new string[] { "ApplicationID", "FileID" }),
					new CompositeKeySortRule<FileRecord28>(true, true, false), 4, true);
				allItems.Add(node);
			}
		}

		private FileNode selectedItem = null;
		public FileNode CurrentItem
		{
			get { return selectedItem; }
			set { selectedItem = value; }
		}

		/// <summary>
		/// Flattens the selected node's PathNodes into display entries. A first pass merges runs of
		/// group members into one dotted name per group, and a second pass rewrites each dotted
		/// name into nested MemberAccessFmt form and marks the last entry. With no selection the
		/// result is empty.
		/// </summary>
		public FileNode[] DisplayItems
		{
			get
			{
				if (selectedItem == null)
					return new FileNode[0];

				List<FileNode> result = new List<FileNode>();
				List<FileNode> openGroups = new List<FileNode>();
				FileNode group = null;
				string prefix = "";

				foreach (var item in selectedItem.PathNodes)
				{
					var node = item;
					// A GroupMarker starts a fresh group with an empty name. Groups still open
					// from the previous run are taken back out of the result, and the prefix
					// resets.
					if (node.Query is GroupMarker)
					{
						group = new FileNode();
						group.DisplayName = "";
						foreach (var openGroup in openGroups)
							result.Remove(openGroup);
						openGroups.Clear();
						result.Add(group);
						prefix = "";
						continue;
					}

					// A non-group node whose parent is not a group becomes its own entry, and any
					// group in progress is closed. Without CanPage its name is prefixed by the
					// data source Path, and otherwise by the accumulated group prefix.
					if (!node.IsGroup &&
						(node.Parent == null ||
                        !node.Parent.IsGroup))
					{
						var entry = new FileNode();
						if (!CanPage)
							entry.DisplayName = node.DataSource.Path + node.DisplayName;
						else
							entry.DisplayName = prefix + node.DisplayName;
						entry.Position = node.Position;
						result.Add(entry);
						group = null;
						openGroups.Clear();
						continue;
					}

					// The first group member opens a group named after itself and marks it open,
					// so a later GroupMarker can still remove it.
					if (group == null)
					{
                        group = new FileNode();
                        group.DisplayName = node.DisplayName;
						result.Add(group);
						openGroups.Add(group);
					}
					else
					{
                        // A member directly under a GroupMarker replaces the group's name; any
                        // other member extends it, for example "a" becomes "a.b".
                        if (node.Query.Parent is GroupMarker)
                            group.DisplayName = node.DisplayName;
                        else
                            group.DisplayName = group.DisplayName + "." +
                                node.DisplayName;
					}
					group.Position = node.Position;

					// A group node extends the prefix used by later standalone entries. A
					// non-group member closes the open groups so they stay in the result.
					if (node.IsGroup)
						prefix = prefix + node.DisplayName + ".";
					else
						openGroups.Clear();
				}
				// Rebuilds names from right to left. For "a.b.c" the text starts as "c", becomes
				// Format(fmt, "b", "c"), then Format(fmt, "a", that result).
				for (int i = 0; i < result.Count; i++)
				{
                    var fileNode = result[i];

					string[] parts = fileNode.DisplayName.Split('.');
					if (parts.Length > 0)
					{
						string text = parts[parts.Length - 1];
						for (int j = 0; j < parts.Length - 1; j++)
							text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                        fileNode.DisplayName = text;
					}
					if (i == result.Count - 1)
                        fileNode.IsLast = true;
				}
				return result.ToArray();
			}
		}

		public int Depth
		{
			get
			{
				if (selectedItem == null)
					return 0;
				return selectedItem.Level;
			}
		}

		public ItemAcceptedHandler Schema = null;

		/// <summary>
		/// Uses the selected node's data source, or the first node of SortedItems, which may build
		/// the nodes. Every read reassigns Source, to FileSource when set and to the context's
		/// ForeignRecords otherwise. The "as" cast needs a ForeignRecord data source, so callers in
		/// this class read it only when FileSystemSyncView.IsEnabled.
		/// </summary>
		public DataSourceBase<ForeignRecord> FileDataSource
		{
			get
			{
                var table = selectedItem != null ?
					selectedItem.DataSource as DataSourceBase<ForeignRecord> :
                    SortedItems.First().DataSource as DataSourceBase<ForeignRecord>;

				if (FileSource != null)
					table.Source = FileSource;
				else
					table.Source = FileSystemVShellDataContext.Instance.ForeignRecords;

				return table;
			}
		}

		/// <summary>
		/// The FileRecord28 counterpart, read only when sync mode is off. It falls back to the
		/// context's Source&lt;FileRecord28&gt;() when CustomSource is null.
		/// </summary>
		public DataSourceBase<FileRecord28> CustomDataSource
		{
			get
			{
                var table = selectedItem != null ?
					selectedItem.DataSource as DataSourceBase<FileRecord28> :
                    SortedItems.First().DataSource as DataSourceBase<FileRecord28>;

				if (CustomSource != null)
					table.Source = CustomSource;
				else
					table.Source = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Instance.Source<FileRecord28>();

				return table;
			}
		}

		public bool IsDirty { get { return false; } }

		private FilterCriterion[] handlers = null;
		/// <summary>
		/// Created empty on first read, so callers never see null.
		/// </summary>
		public FilterCriterion[] Slots
		{
			get
			{
                if(handlers == null)
                    handlers = new FilterCriterion[0];

                return handlers;
			}
		}

		/// <summary>
		/// Raised after a filter is applied or cleared.
		/// </summary>
		public Action Changed { get; set; }

		#region Data for query

		/// <summary>
		/// Decides how DisplayItems prefixes standalone entries.
		/// </summary>
		private bool CanPage = false;

		private SortableItemSource currentPage = null;


		/// <summary>
		/// Read by CanRedo and CanUndo to limit paging once no further pages exist.
		/// </summary>
		private bool IsExhausted = false;

		#endregion

		/// <summary>
		/// Parses the filter text into a FilterExpression tree and makes it the active filter, then
		/// raises Changed. Blank text clears the filter instead.
		/// </summary>
		private void ApplyFilter() //DPFilterPred
		{
			string filterText = "";

			if (!string.IsNullOrWhiteSpace(filterText))
			{
				// Trailing spaces and '&' are dropped, so "a & " becomes "a".
				filterText = filterText.TrimEnd(" &".ToCharArray());

                DefaultFilterKey root = new DefaultFilterKey();
                FilterExpression current = root;

                var tokens = new List<QueryToken>();
                var parsed = null as List<QueryToken>;

                QueryToken start = new RootToken();
                int position = 0;
                int consumed = 0;
                QueryParser.SkipWhitespace(0, filterText, null, true, ref consumed);
                position += consumed;

                QueryToken.Mode = QueryToken.ParseMode.Strict;

                int lastIndex;
                bool failed = false;
                // Each step parses one token in strict mode. The position moves to the last parsed
                // token's Offset plus the consumed length, and the expression moves to the first
                // token's Successor. The loop ends at the end of the text, on a parse failure, or
                // when no successor remains.
                while (position < filterText.Length && !failed &&
                    current != null)
                {
                    if (current.ParseToken(position, filterText, start,
                            out consumed, out parsed, out lastIndex))
                    {
                        tokens.AddRange(parsed);
                        position = parsed[parsed.Count - 1].Offset + consumed;

                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        failed = true;
                        root = null;
                    }
                }

                // The tree is adopted only when parsing ended back on an active root. The previous
                // filter is first removed from the active data source so two filters are not left
                // on it.
                if (root != null && current == root && root.IsActive)
                {
                    if (Mode != null)
                    {
                        if (!FileSystemSyncView.IsEnabled)
                            CustomDataSource.RemoveFilter(Mode);
                        else
                        FileDataSource.RemoveFilter(Mode);
                    }

                    Mode = root;
                }
            }
            else
                Mode = null;

            if (Changed != null)
                Changed();
        }
        /// <summary>
        /// Setting Mode to null reapplies with no filter and empties Title. Changed is raised
        /// afterwards.
        /// </summary>
        public void Flush() //DPFilterClear
        {
			FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
			Mode = null;

			if (Changed != null)
				Changed();
		}

        public void Initialize() { }
        public void Shutdown() { }

		/// <summary>
		/// When set, CustomDataSource binds to this sequence instead of the data context.
		/// </summary>
		public IEnumerable<FileRecord28> CustomSource
		{
			get { return EntrySource; }
			set { EntrySource = value; }
		}
		private IEnumerable<FileRecord28> EntrySource = null;

		/// <summary>
		/// When set, FileDataSource binds to this sequence instead of the context's ForeignRecords.
		/// </summary>
		public IEnumerable<ForeignRecord> FileSource
		{
			get { return SecondaryEntrySource; }
			set { SecondaryEntrySource = value; }
		}
		private IEnumerable<ForeignRecord> SecondaryEntrySource = null;

		/// <summary>
		/// PendingItems is created lazily by AddItems and reset to null by SubmitChanges.
		/// removedItems collects RemoveItem calls until a submit or rollback.
		/// </summary>
		private ObservableCollection<FileItem15> PendingItems = null;
		private ObservableCollection<FileItem15> removedItems = null;

		/// <summary>
		/// Ends the edit first, then hands the record to the active data source only if it is not
		/// yet persisted. Setting IsPersisted keeps a second call on the same item from inserting
		/// it twice.
		/// </summary>
		private void QueueInsert(FileItem15 fileItem)
		{
			fileItem.EndEdit();
			if (!fileItem.IsPersisted)
			{
				if (!FileSystemSyncView.IsEnabled)
					CustomDataSource.InsertOnSubmit(fileItem.Record as FileRecord28);
				else
					FileDataSource.InsertOnSubmit(fileItem.Record as ForeignRecord);

				fileItem.IsPersisted = true;
				fileItem.State = ContentMode.Inserted;
			}
		}

		/// <summary>
		/// Returns without touching any pending state when the active data source is not queryable.
		/// Otherwise it queues inserts for each page's SecondarySortedItems and for the pending
		/// items, then deletes the removed items that were persisted. Items removed before being
		/// persisted are simply dropped.
		/// </summary>
		public void SubmitChanges(bool notify) //SaveChanges
		{
			if ((FileSystemSyncView.IsEnabled && !FileDataSource.IsQueryable) ||
				(!FileSystemSyncView.IsEnabled && !CustomDataSource.IsQueryable))
				return;

            foreach (var item in LoadedPages)
            {
                if (item.SecondarySortedItems == null ||
                    item.SecondarySortedItems.Count == 0)
                    continue;
                foreach (var sortedItem in item.SecondarySortedItems)
                {
                    QueueInsert(sortedItem);
                }
            }

			if (PendingItems != null)
			{
				foreach (var fileItem in PendingItems)
				{
					QueueInsert(fileItem);
				}
			}

			PendingItems = null;

			if (removedItems != null)
			{
				foreach (var item in removedItems)
				{
					var fileItem = item;
					if (fileItem.IsPersisted)
					{
						if (!FileSystemSyncView.IsEnabled)
							CustomDataSource.DeleteItem(fileItem.Record as FileRecord28);
						else
							FileDataSource.DeleteItem(fileItem.Record as ForeignRecord);
					}
				}
				removedItems = null;
			}

			// Marks the save in the static flags shared with FileSystemSyncView and FileItem15.
			FileSystemSyncView.ChangesSaved = true;
			FileItem15.IsUpdated = false;
		}

		/// <summary>
		/// Empties the pending collection but keeps the instance; the removed list is left alone.
		/// </summary>
		public void ClearPending() //RejectChanges
		{
			if (PendingItems != null)
				PendingItems.Clear();
		}

		/// <summary>
		/// ToArray snapshots the matches before removing them, because removing from Items while
		/// the Where query enumerates it would throw. Only persisted items not already discarded
		/// are marked and taken off each page.
		/// </summary>
		public void DiscardRemoved()
		{
			if (PendingItems != null)
				PendingItems.Clear();
			foreach (var item in LoadedPages)
			{
                var discarded = item.Items.Where(d =>
					!d.IsDiscarded && d.IsPersisted).ToArray();
				foreach (var fileItem in discarded)
				{
					fileItem.IsDiscarded = true;
					item.Items.Remove(fileItem);
				}
			}
		}

		/// <summary>
		/// Returns early under the same queryable check as SubmitChanges. It clears the delete flag
		/// on removed items and drops the removal list. Unpersisted pending and page items are
		/// removed, while persisted ones stay.
		/// </summary>
		public void RollbackChanges(bool notify) //DiscardPendingChanges
		{
			if ((FileSystemSyncView.IsEnabled && !FileDataSource.IsQueryable) ||
					(!FileSystemSyncView.IsEnabled && !CustomDataSource.IsQueryable))
				return;

			if (removedItems != null)
			{
				foreach (var removed in removedItems)
				{
					var fileItem = removed;
					fileItem.IsDeleted = false;
				}
				removedItems = null;
			}
			if (PendingItems != null)
			{
				var discarded = PendingItems.Where(d => !d.IsPersisted).ToArray();
				foreach (var item in discarded)
				{
					var fileItem = item;
					PendingItems.Remove(fileItem);
				}
			}

            foreach (var item in LoadedPages)
            {
                if (item.SecondarySortedItems == null ||
                    item.SecondarySortedItems.Count == 0)
                    continue;
                var discarded = item.SecondarySortedItems.Where(d =>
                    !d.IsPersisted).ToArray();
                foreach (var item2 in discarded)
                {
                    var fileItem = item2;
                    item.SecondarySortedItems.Remove(fileItem);
                }
            }

            FileItem15.IsUpdated = false;
		}

        /// <summary>
        /// Counts pending items and any page with SecondarySortedItems. Removed items are not
        /// counted here; HasRemovedItems reports them.
        /// </summary>
        public bool HasChanges {
            get
            {
				if (PendingItems != null && PendingItems.Count > 0)
					return true;

                foreach (var item in LoadedPages)
                {
                    if (item.SecondarySortedItems == null ||
                        item.SecondarySortedItems.Count == 0)
                        continue;
                    return true;
                }
				
				return false;
            }
        }

		/// <summary>
		/// Page items come first, skipping any also in PendingItems so nothing is listed twice. If
		/// a page holds A and B and PendingItems holds B and C, the result is A, B, C.
		/// </summary>
		public FileItem15[] GetAllItems() //__GetChangeSet
		{
			List<FileItem15> changes = new List<FileItem15>();

            foreach (var page in LoadedPages)
            {
                if (page.SecondarySortedItems == null)
                    continue;
                foreach (var sortedItem in page.SecondarySortedItems)
                {
                    var fileItem = sortedItem;
                    if (PendingItems == null ||
                        !PendingItems.Contains(fileItem))
						changes.Add(fileItem);
                }
            }

			if (PendingItems != null)
			{
				foreach (var item in PendingItems)
				{
					var fileItem = item;
					changes.Add(fileItem);
				}
			}

			return changes.ToArray();
		}

        /// <summary>
        /// New items go to PendingItems, or to ParentGroup.Items when a parent group is set. A
        /// non-discarded item is added only if no item with the same AppKey is already there, so a
        /// second item sharing an AppKey but with a different FileKey is dropped. A discarded item
        /// is tracked in entryItems under "AppKey:FileKey", and an existing entry only receives the
        /// new Record.
        /// </summary>
        public void AddItems(FileItem15[] items) //AddItems
		{
            if (ParentGroup == null)
            {
                foreach (var entry in items)
                {
                    // Created inside the loop, so an empty array leaves PendingItems null.
                    if (PendingItems == null)
                        PendingItems = new ObservableCollection<FileItem15>();

                    var fileItem = entry;
                    if (!fileItem.IsDiscarded)
                    {
                        var pending = PendingItems;
                        if (pending.Where(d =>
                            d.AppKey == fileItem.AppKey).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsEnabled)
                                fileItem.Source = CustomDataSource;
                            else
                                fileItem.Source = FileDataSource;
                            PendingItems.Add(fileItem);
                        }
                    }
                    else
                    {
                        FileItem15 existing;
                        if (!entryItems.TryGetValue(fileItem.AppKey.ToString() + ":" + fileItem.FileKey.ToString(),
                                out existing))
							entryItems.Add(fileItem.AppKey.ToString() + ":" + fileItem.FileKey.ToString(), fileItem);
						else
							existing.Record = fileItem.Record;
                    }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    var fileItem = item;
                    if (ParentGroup.Items == null)
                        ParentGroup.Items = new ObservableCollection<FileItem15>();

                    if (!fileItem.IsDiscarded)
                    {
                        var groupItems = ParentGroup.Items;
                        if (groupItems.Where(d =>
                            d.AppKey == fileItem.AppKey).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsEnabled)
                                fileItem.Source = CustomDataSource;
                            else
                                fileItem.Source = FileDataSource;
                            ParentGroup.Items.Add(fileItem);
                        }
                    }
                    else
                    {
                        // Unlike the branch without a group, a newly tracked discarded item is
                        // also added to the group's items.
                        FileItem15 existing;
                        if (!entryItems.TryGetValue(fileItem.AppKey.ToString() + ":" + fileItem.FileKey.ToString(), out existing))
                        {
                            entryItems.Add(fileItem.AppKey.ToString() + ":" + fileItem.FileKey.ToString(), fileItem);
                            ParentGroup.Items.Add(fileItem);
                        }
                        else
                            existing.Record = fileItem.Record;
                    }
                }
            }
		}

		/// <summary>
		/// Adds or replaces the tracked item under its record's "AppKey:FileKey" and binds it to
		/// the active data source. Added and Updated records go to each attached host's current
		/// page, if that page is attached, and Deleted records go to the host itself. Items of
		/// other kinds only update the tracking.
		/// </summary>
		public void NotifyItemsChanged(FileItem15[] items)
		{
            foreach (var item in items)
            {
                var entry = item.Record;
                if (entryItems.ContainsKey(entry.AppKey.ToString() + ":" + entry.FileKey.ToString()))
                    entryItems[entry.AppKey.ToString() + ":" + entry.FileKey.ToString()] = item;
                else
                    entryItems.Add(entry.AppKey.ToString() + ":" + entry.FileKey.ToString(), item);

                if (!FileSystemSyncView.IsEnabled)
                    item.Source = CustomDataSource;
                else
                    item.Source = FileDataSource;

                bool added = item.Record.Kind == ChangeKind.Added;
                bool updated = item.Record.Kind == ChangeKind.Updated;
                bool deleted = item.Record.Kind == ChangeKind.Deleted;

                if (added || updated || deleted)
                {
                    foreach (WeakReference reference in Observers)
                    {
                        // Target is checked for null too, since the object can be collected
                        // between the IsAlive check and the read.
                        if (!reference.IsAlive || reference.Target == null)
                            continue;
                        var host = reference.Target as PageHost;
                        if (host != null && host.IsAttached)
                        {
                            if (added || updated)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsAttached)
                                    host.CurrentPage.OnItemChanged(item, added, updated);
                            }
                            else
                                host.OnItemRemoved(item);
                        }
                    }
                }
            }
        }

        public bool HasRemovedItems {
            get
            {
                return removedItems != null && removedItems.Count > 0;
            }
        }

        /// <summary>
        /// Every item is queued for removal, but only persisted ones are flagged IsDeleted.
        /// SubmitChanges later deletes only persisted items, and queuing the same item twice lists
        /// it twice.
        /// </summary>
        public void RemoveItem(FileItem15 Item)
        {
            if (Item.IsPersisted)
                Item.IsDeleted = true;

            if (removedItems == null)
                removedItems = new ObservableCollection<FileItem15>();
            removedItems.Add(Item);
        }

        /// <summary>
        /// Calls from other threads are re-run synchronously on the dispatcher thread. The cast
        /// through object requires every record to be a FileRecord28, or it throws
        /// InvalidCastException.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>
                            (LoadRecords), new object[] { records });
                return;
            }

            var loaded = new List<FileItem15>();

            foreach (var item in records)
            {
                var fileRecord = (FileRecord28)(object)item;
                FileItem15 fileItem;
                // Added records get a new wrapper, and other kinds reuse the tracked item.
                if (fileRecord.Kind == ChangeKind.Added)
                    fileItem = new FileItem15(fileRecord);
                else
                {
                    // A record that is not Added must already be tracked under its
                    // "AppKey:FileKey" key. One that is not tracked is skipped, and the other
                    // items from this batch are still notified.
                    if (!entryItems.TryGetValue(fileRecord.AppKey.ToString() + ":" +
                            fileRecord.FileKey.ToString(), out fileItem))
                        continue;
                }

                fileItem.IsLoaded = true;
                // Each loaded item sets the static IsUpdated flag, and the batch is then notified
                // in a single call.
                FileItem15.IsUpdated = true;
                loaded.Add(fileItem);
            }

            NotifyItemsChanged(loaded.ToArray());
        }

        public string Title {
            // Title is the active data source's FilterSql, and each access also rebinds that data
            // source's Source.
            get { return FileSystemSyncView.IsEnabled ? FileDataSource.FilterSql : CustomDataSource.FilterSql; }
            set { if (FileSystemSyncView.IsEnabled) FileDataSource.FilterSql = value; else CustomDataSource.FilterSql = value; }
        }

        /// <summary>
        /// Writing this field directly skips the reapply and Title reset that the Mode setter
        /// performs.
        /// </summary>
        public FilterExpression ActiveFilter = null;

        public FilterExpression Mode
        {
            get { return ActiveFilter; }
            // Every assignment, including null, clears the loaded pages and reapplies the filter.
            // Clearing the filter also empties Title, which is the data source's FilterSql.
            set
            {
                ActiveFilter = value;
                if (value != null)
                {
                    ApplyFilter(ActiveFilter);
                }
                else
                {
                    ApplyFilter(null);
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. Each assignment turns the filter into SQL for
        /// the record type in use and appends it to Header. If Header is "x" and the new SQL is
        /// "y", Header becomes Format(andFormat, "x", "y"). Nothing here resets Header.
        /// </summary>
        public static FilterExpression CurrentNode
        {
            get { return currentNode; }
            set
            {
                currentNode = value;

                string filter = null;
                if (!FileSystemSyncView.IsEnabled)
                    filter = DataSourceBase<FileRecord28>.AppendFilter(value);
                else
                    filter = DataSourceBase<ForeignRecord>.AppendFilter(value);

                if (string.IsNullOrEmpty(Header))
                    Header = filter;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    Header = string.Format(andOperator.Format,
                                    Header, filter);
                }
            }
        }

        public static string Header { get; set; }

        /// <summary>
        /// Returns the whole accumulated Header, including earlier filters. After GetKeyFor(f1)
        /// then GetKeyFor(f2), the second call returns the combination of both.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            CurrentNode = filter;
            return Header;
        }

        public FileNode FindItem(string key)
        {
            // Returns null for every key.
            return null;
        }

        /// <summary>
        /// Reapplies the current filter without reassigning Mode. When ActiveFilter is null, Title
        /// is left as it is, unlike the Mode setter.
        /// </summary>
        public void Reload()
        {
            ApplyFilter(ActiveFilter);
        }
    }
}
