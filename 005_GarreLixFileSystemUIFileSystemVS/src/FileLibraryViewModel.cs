/*
 * A WPF view model that keeps groups of entry wrappers and the edits pending on them. Each call
 * picks one of two record kinds: ColumnDescriptor when FileSystemSyncView.IsInitialized is true,
 * the audit record type otherwise. BuildEntries makes weighted FileNode descriptors, and
 * FileSource or ApplicationSource take their query from CurrentItem or from the top of
 * SortedItems. New rows sit in addQueue or in each group's SecondaryResults, and deletions sit in
 * removeQueue, until CommitAdds submits them or CancelChanges drops them. LoadRecords and
 * NotifyChanged keep itemIndex current and pass inserts, updates and deletes on to the live
 * PageHost observers.
 */
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
	public partial class FileLibraryViewModel : DependencyObject, IPagedDocument
	{
		private ObservableCollection<SortableItemCollection> groups;
		private ObservableCollection<SortableItemCollection> pathGroups;

		private int minPageItems2 = 10;			// Default to showing 10
		private int minPageItems = 3;
		private int maxPageItems = 3;

		/// <summary>
		/// Held as weak references so that registering here does not keep a PageHost alive.
		/// NotifyChanged skips any reference whose target has been collected.
		/// </summary>
		private List<WeakReference> subscribers = new List<WeakReference>();

		private int currentPage = 0;
		private int maxPages = 0;

		/// <summary>
		/// Stays null until SortedItems first reads it; that read fills it through
		/// BuildEntries(false).
		/// </summary>
		private List<FileNode> flatEntries = null;
		private FileNode rootNode = null;

		public PropertyHandler Sort = null;

		private FilterCriterion[] filterList = null;

		private IEnumerable<AuditRecord> fileSource = null;
		private IEnumerable<ColumnDescriptor> appSourceRows = null;

		private ObservableCollection<EntryWrapper> addQueue = null;
		private ObservableCollection<EntryWrapper> removeQueue = null;

		public FilterExpression Filter = null;

		/// <summary>
		/// FlatItems reads this flag. When it is false, a plain leaf is named with its source Path
		/// in front; when it is true, the leaf gets the dotted prefix of the composite nodes before
		/// it.
		/// </summary>
		private bool fitsOnePage = false;
		private SortableItemCollection currentPage2 = null;
		/// <summary>
		/// When set, CanRedo also needs at least minPageItems groups, and CanUndo also checks the
		/// last page's PageCount.
		/// </summary>
		private bool hasPageLimit = false;

		public static string FolderTitleText { get; set;}

		public int CurrentPageIndex { get { return minPageItems2; } set { minPageItems2 = value; } }
		public int MinPageItems { get { return minPageItems; } set { minPageItems = value; } }
		public int MaxPageItems { get { return maxPageItems; } set { maxPageItems = value; } }

		public string SourceName { get { return (string)GetValue(SourceNameProperty); } set { SetValue(SourceNameProperty, value); } }

		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }

		public string Title8
		{
			get
			{
				// DependencyObject.GetValue must run on the object's own thread, so a read from
				// another thread is marshalled through Dispatcher.Invoke.
				DispatcherOperationCallback getter = arg => GetValue(__1601966735Property);
				if (!Dispatcher.CheckAccess())
					return (string)Dispatcher.Invoke(getter, new object[] { null });
				return (string)getter(null);
			}
			set { SetValue(__1601966735Property, value); }
		}

		public List<WeakReference> Observers
		{
			get { return subscribers; }
			set { }
		}

		public int ItemCount { get { return currentPage; } }

		public int PageCount
		{
			get
			{
				DispatcherOperationCallback getter = arg => GetValue(PageCountProperty);
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(getter, new object[] { null });
				return (int)getter(null);
			}
			// The dependency property is written only when the value differs, but maxPages is
			// updated on every set.
			set { if (PageCount != value) SetValue(PageCountProperty, value); maxPages = value; }
		}

		public bool IsBusy
		{
			get { return (bool)GetValue(__711777139Property); }
			set { }
		}

		public ObservableCollection<SortableItemCollection> Groups { get { return groups; } set { groups = value; } }

		public ObservableCollection<SortableItemCollection> AllPages { get { return pathGroups; } set { pathGroups = value; } }

		public bool CanRedo
		{
			get
			{
				// Redo needs at least one group, and at least minPageItems groups when a page
				// limit applies. It then depends on AllPages having a first entry with a positive
				// PageCount.
				if ((null == groups) || (0 == groups.Count) || (null == pathGroups) || (0 == pathGroups.Count) || (hasPageLimit && groups.Count < minPageItems))
					return false;
				return pathGroups[0].PageCount > 0;
			}
		}

		public bool CanUndo
		{
			get
			{
				// With a page limit, the last AllPages entry must not have PageCount equal to
				// groups.Count - 1. For example, with 4 groups and a last PageCount of 3 this
				// returns false.
				return groups != null && groups.Count != 0 && pathGroups != null
					&& (!hasPageLimit || (pathGroups.Count != 0 && pathGroups[pathGroups.Count - 1].PageCount != groups.Count - 1));
			}
		}

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				// The lazy build passes false, so the optional folder node is never part of this
				// sequence.
				if (null == flatEntries)
					BuildEntries(false);
				// OrderByDescending is a stable sort, so nodes with equal Weight keep the order
				// BuildEntries added them in.
				return flatEntries.OrderByDescending(node => node.Weight);
			}
		}

		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }

		public FileNode[] FlatItems
		{
			get
			{
				if (null == rootNode)
					return new FileNode[0];

				List<FileNode> result = new List<FileNode>();
				List<FileNode> openNodes = new List<FileNode>();
				FileNode current = null;
				string prefix = "";

				// Each child is sorted into one of three cases. A child under a GroupMarker starts
				// a blank separator entry. A plain leaf gets its own entry. Any other node extends
				// the current dotted composite entry.
				foreach (FileNode node in rootNode.Children)
				{
					if (node.Parent is GroupMarker)
					{
						current = new FileNode();
						current.DisplayName = "";
						// Composite entries that no non-composite node has closed yet are dropped
						// from the result when a new group starts.
						foreach (FileNode open in openNodes)
							result.Remove(open);
						openNodes.Clear();
						result.Add(current);
						prefix = "";
					}
					else if (!node.IsComposite && (null == node.Container || !node.Container.IsComposite))
					{
						FileNode leaf = new FileNode();
						if (!fitsOnePage)
							leaf.DisplayName = node.FileSource.Path + node.DisplayName;
						else
							leaf.DisplayName = prefix + node.DisplayName;
						leaf.Value = node.Value;
						result.Add(leaf);
						current = null;
						openNodes.Clear();
					}
					else
					{
						if (null == current)
						{
							current = new FileNode();
							current.DisplayName = node.DisplayName;
							result.Add(current);
							openNodes.Add(current);
						}
						else if (node.Parent.Container is GroupMarker)
							current.DisplayName = node.DisplayName;
						else
							current.DisplayName = current.DisplayName + "." + node.DisplayName;

						current.Value = node.Value;

						// A non-composite node closes the current chain. A composite node adds its
						// name to the prefix that later leaves use when fitsOnePage is set.
						if (!node.IsComposite)
							openNodes.Clear();
						else
							prefix = prefix + node.DisplayName + ".";
					}
				}

				// Rewrites each dotted name from the inside out. For "a.b.c", text starts as "c",
				// then becomes Format(fmt, "b", "c"), then Format(fmt, "a", that result).
				for (int i = 0; i < result.Count; i++)
				{
					FileNode node = result[i];
					string[] parts = node.DisplayName.Split('.');
					if (parts.Length > 0)
					{
						string text = parts[parts.Length - 1];
						for (int j = 0; j < parts.Length - 1; j++)
							text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
						node.DisplayName = text;
					}
					// Only the final entry is marked IsLast.
					if (i == result.Count - 1)
						node.IsLast = true;
				}
				return result.ToArray();
			}
		}

		public int ItemCount2
		{
			get
			{
				if (null == rootNode)
					return 0;
				return rootNode.PageCount;
			}
		}

		public CachedQuery<ColumnDescriptor> FileSource
		{
			get
			{
				// The query object comes from CurrentItem or, if there is none, from the
				// highest-weighted sorted node. Setting Source below therefore changes that node's
				// own query object on every read.
				CachedQuery<ColumnDescriptor> query = rootNode != null
					? rootNode.FileSource as CachedQuery<ColumnDescriptor>
					: SortedItems.First().FileSource as CachedQuery<ColumnDescriptor>;
				// A non-null AccountSource takes precedence over the shared data context's
				// ColumnDescriptors.
				if (AccountSource != null)
					query.Source = AccountSource;
				else
					query.Source = FileSystemVShellDataContext.Instance.ColumnDescriptors;
				return query;
			}
		}

		public CachedQuery<AuditRecord> ApplicationSource
		{
			get
			{
				CachedQuery<AuditRecord> query = rootNode != null
					? rootNode.FileSource as CachedQuery<AuditRecord>
					: SortedItems.First().FileSource as CachedQuery<AuditRecord>;
				// The same rule as FileSource: a non-null EntrySource wins, otherwise the sync
				// view's AuditRecords is used.
				if (EntrySource != null)
					query.Source = EntrySource;
				else
					query.Source = FileSystemSyncView.DataContext.AuditRecords;
				return query;
			}
		}

		public FileLibraryViewModel()
		{
			SourceName = "FileSys";
			Name = "FileLibraryHandler " + StringResources.Table;
			__1601966735Title();

			// Reset is called before the groups collection is made. pathGroups stays null, so
			// CanRedo and CanUndo return false until AllPages is assigned.
			SortableItemCollection.Reset();
			groups = new ObservableCollection<SortableItemCollection>();
		}

		private void __1601966735Title()
		{
			Title8 = "FileLibraryHandler";
		}

		/// <summary>
		/// Every call replaces flatEntries. The initialized branch adds nodes with the arguments 0
		/// to 6, plus 7 when includeFolders is true. The other branch adds five audit record nodes,
		/// 0 to 4.
		/// </summary>
		public void BuildEntries(bool includeFolders = false)
		{
			flatEntries = new List<FileNode>();

			// Collects only the FileID and ApplicationID nodes, which the array and folder nodes
			// are built from.
			List<FileNode> keyNodes = new List<FileNode>();

			FileNode node;
			var initialized = FileSystemSyncView.IsInitialized;
			if (initialized)
			{
				node = new FileNode(new FileIdFieldSource<ColumnDescriptor>("FileID"), new ApplicationIdSorter<ColumnDescriptor>(false, false, false), 0);
				flatEntries.Add(node);
				keyNodes.Add(node);

				node = new FileNode(new ApplicationIdFieldSource<ColumnDescriptor>("ApplicationID"), new ApplicationIdFieldRule<ColumnDescriptor>(false, false, false), 1);
				flatEntries.Add(node);
				keyNodes.Add(node);

				node = new FileNode(new CompositeKeySource<ColumnDescriptor>("ApplicationID", "FileID"), new AssocWeightSort<ColumnDescriptor>(true, true, false), 2);
				flatEntries.Add(node);

				node = new FileNode(new AndFilter<ColumnDescriptor>("ApplicationID", "FileID"), new CmdLineParametersSort<ColumnDescriptor>(true, false, false), 3);
				flatEntries.Add(node);

				node = new FileNode(new CompositeKeyIndexSource<ColumnDescriptor>("ApplicationID", "FileID"), new CompositeIndexRule<ColumnDescriptor>(true, true, false), 4, true);
				flatEntries.Add(node);

				// Each ToArray call gives the node its own snapshot of the two key nodes.
				flatEntries.Add(new FileNode(new ArrayFieldSource<ColumnDescriptor>(keyNodes.ToArray()), new ApplicationRefNode<ColumnDescriptor>(false, false, false), 5));

				flatEntries.Add(new FileNode(new ArrayRowSource<ColumnDescriptor>(keyNodes.ToArray()), new ArrayRowRule<ColumnDescriptor>(false, false, false), 6));

				if (includeFolders)
					flatEntries.Add(new FileNode(new FolderFieldSource(keyNodes.ToArray()), new CurrentTableNode<ColumnDescriptor>(), 7));
			}
			else
			{
				node = new FileNode(new FileIdFieldSource<AuditRecord>("FileID"), new ApplicationIdSorter<AuditRecord>(false, false, false), 0);
				flatEntries.Add(node);
				keyNodes.Add(node);

				node = new FileNode(new ApplicationIdFieldSource<AuditRecord>("ApplicationID"), new ApplicationIdFieldRule<AuditRecord>(false, false, false), 1);
				flatEntries.Add(node);
				keyNodes.Add(node);

				node = new FileNode(new CompositeKeySource<AuditRecord>("ApplicationID", "FileID"), new AssocWeightSort<AuditRecord>(true, true, false), 2);
				flatEntries.Add(node);

				node = new FileNode(new AndFilter<AuditRecord>("ApplicationID", "FileID"), new CmdLineParametersSort<AuditRecord>(true, false, false), 3);
				flatEntries.Add(node);

				node = new FileNode(new CompositeKeyIndexSource<AuditRecord>("ApplicationID", "FileID"), new CompositeIndexRule<AuditRecord>(true, true, false), 4, true);
				flatEntries.Add(node);
			}
		}

		public bool IsDirty { get { return false; } }

		public FilterCriterion[] Slots
		{
			get
			{
				// Made lazily so that callers always get an array, possibly empty, and never null.
				if (null == filterList)
					filterList = new FilterCriterion[0];
				return filterList;
			}
		}

		public Action Changed { get; set; }

		private void ApplyFolderFilter()
		{
			string criteriaText = "";

			if (!String.IsNullOrWhiteSpace(criteriaText))
			{
				// Removes trailing spaces and ampersands, so "x & y & " becomes "x & y".
				criteriaText = criteriaText.TrimEnd(" &".ToCharArray());

				var criteria = new ApplicationCriteria();

				FilterExpression parser = criteria;

				List<QueryToken> tokens = new List<QueryToken>();
				List<QueryToken> parsed = null;

				QueryToken root = new RootToken();

				int position = 0;

				int length = 0;

				// Skips leading whitespace; length receives how many characters were skipped,
				// which moves the start position.
				QueryParser.SkipWhitespace(0, criteriaText, null, true, ref length);

				position += length;

				QueryToken.Mode = QueryToken.ParseMode.Strict;

				bool done = false;
				int consumed;

				// Each step parses from position, collects the tokens it returns, and hands
				// control to the Successor parser of the first returned token. A null successor
				// ends the loop.
				while ((position < criteriaText.Length)
						&& !done
						&& (null != parser))
				{
					if (!parser.ParseToken(
							position,
							criteriaText,
							root,
							out length,
							out parsed,
							out consumed))
					{
						done = true;
						// One failed token clears criteria, so no filter is applied after a failed
						// parse.
						criteria = null;
					}
					else
					{
						tokens.AddRange(parsed);
						// The next parse starts right after the last token returned, at its Offset
						// plus the length parsed.
						position = parsed[parsed.Count - 1].Offset + length;

						parser = done
									? null
									: parsed[0].Successor;
					}
				}

				// Parsing must have ended back on the criteria parser itself, and the criteria
				// must be active, before the new filter is applied.
				if (null != criteria
						&& parser == criteria
						&& criteria.IsActive)
				{
					if (null != Mode)
					{
						// Before the filter is replaced, the old filter's key is removed from
						// whichever query is in use.
						if (!FileSystemSyncView.IsInitialized)
							ApplicationSource.ForgetKey(Mode);
						else
							FileSource.ForgetKey(Mode);
					}
					Mode = criteria;
				}
			}
			else
				Mode = null;

			// Listeners are notified whether or not the filter changed.
			if (Changed != null)
				Changed();
		}

		public void Flush()
		{
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;

			// Going through Mode refreshes with no filter and clears Title, and therefore the
			// query's FilterPath.
			Mode = null;

			if (Changed != null)
				Changed();
		}

		public void Activate()
		{
		}

		public void Deactivate()
		{
		}

		public IEnumerable<AuditRecord> EntrySource { get { return fileSource; } set { fileSource = value; } }

		public IEnumerable<ColumnDescriptor> AccountSource { get { return appSourceRows; } set { appSourceRows = value; } }

		private void QueueInsert(EntryWrapper item)
		{
			// Keys are pushed onto the record before submission. The IsActive check stops an item
			// from being queued for insert twice.
			item.PushKeysToEntity();
			if (!item.IsActive)
			{
				if (!FileSystemSyncView.IsInitialized)
					ApplicationSource.InsertOnSubmit(item.Record);
				else
					FileSource.InsertOnSubmit(item.Record as ColumnDescriptor);
				item.IsActive = true;
				item.Mode = ContentMode.Compact;
			}
		}

		public void CommitAdds(bool force)
		{
			// Returns early if the query now in use cannot be modified, leaving all queues as they
			// are.
			if (FileSystemSyncView.IsInitialized && !FileSource.CanModify || !FileSystemSyncView.IsInitialized && !ApplicationSource.CanModify) return;
			// Inserts are queued from group SecondaryResults first, then from addQueue. Removals
			// follow.
			foreach (SortableItemCollection group in groups)
			{
				if ((null == group.SecondaryResults) || (0 == group.SecondaryResults.Count))
					continue;
				foreach (EntryWrapper item in group.SecondaryResults)
				{
					QueueInsert(item);
				}
			}
			if (addQueue != null)
			{
				foreach (EntryWrapper item in addQueue)
				{
					QueueInsert(item);
				}
			}

			addQueue = null;

			if (removeQueue != null)
			{
				foreach (EntryWrapper item in removeQueue)
				{
					// Only active items, the ones already inserted, are sent for removal; other
					// removed items are just dropped.
					if (item.IsActive)
					{
						if (!FileSystemSyncView.IsInitialized)
							ApplicationSource.RemoveOnSubmit(item.Record);
						else
							FileSource.RemoveOnSubmit(item.Record as ColumnDescriptor);
					}
				}
				removeQueue = null;
			}

			// The shared saved and pending flags are set together once everything has been handed
			// to the query.
			FileSystemSyncView.ChangesSaved = true;
			EntryWrapper.HasPendingChanges = false;
		}

		public void ClearAddQueue()
		{
			if (addQueue != null)
				addQueue.Clear();
		}

		public void RemoveHiddenItems()
		{
			if (addQueue != null)
				addQueue.Clear();
			foreach (var group in groups)
			{
				// ToArray takes a snapshot so that items can be removed from the live collection
				// while looping. Each item that is not hidden and is active is marked hidden and
				// removed.
				var visible = group.Items.Where(item => !item.IsHidden && item.IsActive).ToArray();
				foreach (var item in visible)
				{
					item.IsHidden = true;
					group.Items.Remove(item);
				}
			}
		}

		public void CancelChanges(bool force)
		{
			if (FileSystemSyncView.IsInitialized && !FileSource.CanModify || !FileSystemSyncView.IsInitialized && !ApplicationSource.CanModify) return;

			if (removeQueue != null)
			{
				// Clears the deleted mark on every queued removal before the queue is discarded.
				foreach (EntryWrapper item in removeQueue)
					item.IsDeleted = false;
				removeQueue = null;
			}

			EntryWrapper[] pending;
			if (addQueue != null)
			{
				// Only items that were never inserted are removed from the queues. Active items
				// stay where they are.
				pending = addQueue.Where(item => !item.IsActive).ToArray();
				foreach (EntryWrapper item in pending)
					addQueue.Remove(item);
			}

			foreach (SortableItemCollection group in groups)
			{
				if ((null == group.SecondaryResults) || (0 == group.SecondaryResults.Count))
					continue;
				pending = group.SecondaryResults.Where(item => !item.IsActive).ToArray();
				foreach (EntryWrapper item in pending)
					group.SecondaryResults.Remove(item);
			}

			EntryWrapper.HasPendingChanges = false;
		}

		public bool HasItems
		{
			get
			{
				// True if anything is waiting in addQueue or in any group's SecondaryResults.
				if (addQueue != null && addQueue.Count > 0)
					return true;
				foreach (var group in groups)
				{
					if ((null == group.SecondaryResults) || (0 == group.SecondaryResults.Count))
						continue;

					return true;
				}
				return false;
			}
		}

		public EntryWrapper[] GetAllEntries()
		{
			List<EntryWrapper> entries = new List<EntryWrapper>();

			foreach (var group in groups)
			{
				if (null == group.SecondaryResults)
					continue;

				// An item found both in a group and in addQueue appears once, in the addQueue part
				// at the end.
				foreach (var item in group.SecondaryResults)
					if (null == addQueue || !addQueue.Contains(item))
						entries.Add(item);
			}
			if (addQueue != null)
				foreach (var item in addQueue)
					entries.Add(item);
			return entries.ToArray();
		}

		public void AddItems(EntryWrapper[] items)
		{
			EntryWrapper existing;
			// Without a current page, items go to addQueue. Otherwise they go straight into
			// CurrentPage.Items.
			if (CurrentPage == null)
			{
				foreach (var item in items)
				{
					if (null == addQueue) addQueue = new ObservableCollection<EntryWrapper>();
					if (!item.IsHidden)
					{
						// Visible items are de-duplicated with Key.Matches by scanning the whole
						// queue for each item.
						if (0 == addQueue.Where(queued => queued.Record.Key.Matches(item.Record.Key)).Count())
						{
							if (!FileSystemSyncView.IsInitialized)
								item.EntryProvider = ApplicationSource;
							else
								item.EntryProvider = FileSource;
							addQueue.Add(item);
						}
					}
					else
					{
						// Hidden items are indexed under "FileId:ApplicationId", for example
						// "7:3". An existing entry keeps its wrapper and takes on the new Record.
						if (!itemIndex.TryGetValue(item.FileId + ":" + item.ApplicationId, out existing))
							itemIndex.Add(item.FileId + ":" + item.ApplicationId, item);
						else
							existing.Record = item.Record;
					}
				}
			}
			else
			{
				foreach (var item in items)
				{
					if (null == CurrentPage.Items) CurrentPage.Items = new ObservableCollection<EntryWrapper>();
					if (!item.IsHidden)
					{
						if (0 == CurrentPage.Items.Where(queued => queued.Record.Key.Matches(item.Record.Key)).Count())
						{
							if (!FileSystemSyncView.IsInitialized)
								item.EntryProvider = ApplicationSource;
							else
								item.EntryProvider = FileSource;
							CurrentPage.Items.Add(item);
						}
					}
					else
					{
						// On the page path, a newly indexed hidden item is also added to the
						// page's Items.
						if (!itemIndex.TryGetValue(item.FileId + ":" + item.ApplicationId, out existing))
						{
							itemIndex.Add(item.FileId + ":" + item.ApplicationId, item);
							CurrentPage.Items.Add(item);
						}
						else
							existing.Record = item.Record;
					}
				}
			}
		}

		public void NotifyChanged(EntryWrapper[] items)
		{
			foreach (var item in items)
			{
				FileRecord11 record = item.Record;

				// Index entries here are keyed by Name2 and Label. A later item with the same key
				// replaces the earlier one.
				if (itemIndex.ContainsKey(record.Name2 + ":" + record.Label))
					itemIndex[record.Name2 + ":" + record.Label] = item;
				else
					itemIndex.Add(record.Name2 + ":" + record.Label, item);

				if (!FileSystemSyncView.IsInitialized)
					item.EntryProvider = ApplicationSource;
				else
					item.EntryProvider = FileSource;

				bool inserted = item.Record.Kind == ChangeKind.Inserted;
				bool updated = item.Record.Kind == ChangeKind.Updated;
				bool deleted = item.Record.Kind == ChangeKind.Deleted;

				// Only inserted, updated or deleted records are passed to observers.
				if (inserted || updated || deleted)
					foreach (var reference in Observers)
					{
						if (!reference.IsAlive || (reference.Target == null))
							continue;
						var host = reference.Target as PageHost;

						if ((null == host) || !host.IsLoaded)
							continue;

						// Inserts and updates go to the host's current page when it is loaded.
						// Deletes go to host.RemoveEntry.
						if (inserted || updated)
						{
							if (null != host.CurrentPage && host.CurrentPage.IsLoaded)
								host.CurrentPage.ApplyChange(item, inserted, updated);
						}
						else
							host.RemoveEntry(item);
					}
			}
		}

		public bool HasPendingChanges
		{
			// Only queued removals count here. Items waiting to be added do not.
			get { return removeQueue != null && removeQueue.Count > 0; }
		}

		public void QueueRemoval(EntryWrapper Item)
		{
			// Every item is queued, but only active ones are marked deleted; CommitAdds submits
			// removals only for active items.
			if (Item.IsActive)
				Item.IsDeleted = true;
			if (null == removeQueue)
				removeQueue = new ObservableCollection<EntryWrapper>();
			removeQueue.Add(Item);
		}

		public void LoadRecords(RecordBase[] records)
		{
			if (!Dispatcher.CheckAccess())
			{
				// Re-enters on the dispatcher thread and returns, so the body below always runs on
				// the UI thread.
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}

			List<EntryWrapper> changed = new List<EntryWrapper>();
			foreach (RecordBase entry in records)
			{
				// The cast throws InvalidCastException for any record that is not a
				// ColumnDescriptor.
				ColumnDescriptor record = (ColumnDescriptor)entry;
				EntryWrapper item;
				// Inserted records get a new wrapper. Other records are handled only if itemIndex
				// already has their Name2:Label key and are skipped otherwise.
				if (record.Kind == ChangeKind.Inserted)
					item = new EntryWrapper(record);
				else if (!itemIndex.TryGetValue(record.Name2 + ":" + record.Label, out item))
					continue;

				item.IsModified = true;
				EntryWrapper.HasPendingChanges = true;
				changed.Add(item);
			}
			NotifyChanged(changed.ToArray());
		}

		public string Title
		{
			// Reads and writes FilterPath on whichever query the current mode selects.
			get { return !FileSystemSyncView.IsInitialized ? ApplicationSource.FilterPath : FileSource.FilterPath; }
			set
			{
				if (!FileSystemSyncView.IsInitialized)
					ApplicationSource.FilterPath = value;
				else
					FileSource.FilterPath = value;
			}
		}

		public FilterExpression Mode
		{
			get { return Filter; }
			set
			{
				// The field is set before Refresh so that anything reading Filter during the
				// refresh sees the new value.
				Filter = value;
				if (value != null)
				{
					Refresh(Filter);
				}
				else
				{
					Refresh(null);
					Title = "";
				}
			}
		}

		public static FilterExpression CurrentFolderTitle
		{
			get
			{
				 return defaultFilter;
			}
			set
			{
				defaultFilter = value;
				string text = null;

				// The criteria text is built with the query type that matches the current mode.
				if (!FileSystemSyncView.IsInitialized)
					text = FileLibraryViewModel.CachedQuery<AuditRecord>.BuildCriteria(value);
				else
					text = FileLibraryViewModel.CachedQuery<ColumnDescriptor>.BuildCriteria(value);

				// The static FolderTitleText builds up across calls. For example, "A" followed by
				// "B" becomes AndOperator's Format applied to "A" and "B".
				if (string.IsNullOrEmpty(FolderTitleText))
					FolderTitleText = text;
				else
				{
					AndOperator andOperator = new AndOperator();
					FolderTitleText = string.Format(andOperator.Format, FolderTitleText, text);
				}
			}
		}

		public string GetKeyFor(FilterExpression filter)
		{
			// Each call adds the filter's text to the shared title, so repeated calls return an
			// ever longer string.
			CurrentFolderTitle = filter;
			return FolderTitleText;
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		public void Reload()
		{
			// Re-runs Refresh with the current filter, which may be null.
			Refresh(Filter);
		}
	}
}
