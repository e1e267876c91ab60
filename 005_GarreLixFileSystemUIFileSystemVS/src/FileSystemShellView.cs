/*
 * Keeps the paged file-system document behind a WPF view. It picks archive records or data records
 * as its data source depending on FileSystemSyncView.IsInitialized. Edits arrive through AddItems
 * and LoadRecords and are matched on an "ApplicationID:FileID" key in itemsByKey. NotifyChanged
 * then pushes each change to PageHost observers that are held only by weak references. Pending
 * inserts live in the page items and orphanItems, pending deletes in deletedItems, and Commit or
 * Rollback hand them to the active provider or discard them. Setting Mode reloads the pages with a
 * new filter.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Globalization;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileSystemShellView: DependencyObject, IPagedDocument
{
	/// <summary>
	/// Pages walked by Commit, Rollback, HasPendingChanges, GetAllItems and RemoveDeleted. The
	/// constructor creates it empty, and Groups can replace it.
	/// </summary>
	private ObservableCollection<SortableListModel> loadedPages;
	/// <summary>
	/// Stays null until AllPages is assigned; while it is null or empty, CanRedo is false.
	/// </summary>
	private ObservableCollection<SortableListModel> windowPages;
	/// <summary>
	/// Static, so one header text is shared by every instance; SelectedTable keeps appending to it
	/// through HeaderText.
	/// </summary>
	private static string headerFormat;

	/// <summary>
	/// Read and written only through CurrentPageIndex.
	/// </summary>
	private int batchSize = 10;
	/// <summary>
	/// Exposed as PageWindowSize; CanRedo compares the loaded page count against it.
	/// </summary>
	private int windowSize = 3;
	/// <summary>
	/// Exposed as PageStep.
	/// </summary>
	private int prefetchPasses = 3;
	/// <summary>
	/// Weak references, so observers can be collected; NotifyChanged skips dead entries but never
	/// removes them from the list.
	/// </summary>
	private List<WeakReference> observers = new List<WeakReference>();
	private int itemTotal = 0;
	/// <summary>
	/// Mirrors every value written to PageCount, even when the dependency property is left
	/// unchanged.
	/// </summary>
	private int maxPageLimit = 0;
	/// <summary>
	/// Built lazily by the first SortedItems read; BuildNodes replaces the whole list.
	/// </summary>
	private List<FileNode> nodes = null;
	private FileNode selectedNode = null;
	public ItemApprovedHandler ItemSource = null;
	private FilterCriterion[] criteria = null;
	private IEnumerable<DataRecord3> recordSource = null;
	private IEnumerable<ArchiveRecord> archiveSource = null;
	/// <summary>
	/// Items added while there is no CurrentPage. AddItems creates it on demand, and Commit sets it
	/// back to null.
	/// </summary>
	private ObservableCollection<ChangeItem2> orphanItems = null;
	/// <summary>
	/// Created by MarkForDeletion; both Commit and Rollback drop it by setting it to null.
	/// </summary>
	private ObservableCollection<ChangeItem2> deletedItems = null;
	public FilterExpression Filter = null;
	private bool hasFullPage = false;
	private SortableListModel currentPage = null;
	/// <summary>
	/// Read by CanRedo and CanUndo to tell whether the last page has been reached.
	/// </summary>
	private bool isEndReached = false;

	public FileSystemShellView()
	{
		this.SourceCode = "FileSys";
		this.Name = "FileCustomAudioHandler " + Resources.StringResources.Table;
		this.Description = "FileCustomAudioHandler";
		SortableListModel.Reset();
		this.loadedPages = new ObservableCollection<SortableListModel>();
	}

	public int CurrentPageIndex
	{
		set	{	batchSize = value;	}
		get
		{
			return batchSize;
		}
	}

	public int PageWindowSize
	{
		set	{	windowSize = value;	}
		get
		{
			return windowSize;
		}
	}

	public int PageStep
	{
		set	{	prefetchPasses = value;	}
		get
		{
			return prefetchPasses;
		}
	}

	public string SourceCode
	{
		set	{	SetValue(SourceCodeProperty, value);	}
		get	{	return (string)GetValue(SourceCodeProperty);	}
	}

	public string Name
	{
		set	{	SetValue(NameProperty, value);	}
		get	{	return (string)GetValue(NameProperty);	}
	}

	public string Description
	{
		set	{	SetValue(DescriptionProperty, value);	}
		get
		{
			// GetValue may only run on the owning dispatcher thread, so a call from any other
			// thread is marshalled synchronously through Dispatcher.Invoke.
			DispatcherOperationCallback a = delegate(object v)
			{
				return (string)GetValue(DescriptionProperty);
			};

			// On the dispatcher thread the delegate runs directly, which avoids a re-entrant
			// Invoke.
			if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(a, new object[]{ null });
			else	return (string)a(null);
		}
	}

	public List<WeakReference> Observers
	{
		set
		{
		}
		get
		{
			return observers;
		}
	}

	public int ItemCount
	{
		get
		{
			return itemTotal;
		}
	}

	public int PageCount
	{
		set
		{
			// Compares against the current value (read through the dispatcher-safe getter) so
			// SetValue runs only when the value actually changes.
			if (PageCount != value) SetValue(PageCountProperty, value);
			maxPageLimit = value;
		}
		get
		{
			DispatcherOperationCallback a = delegate(object v)
			{
				return (int)GetValue(PageCountProperty);
			};

			if (!this.Dispatcher.CheckAccess()) return (int)this.Dispatcher.Invoke(a, new object[]{ null });
			else	return (int)a(null);
		}
	}

	public bool IsAscending
	{
		set
		{
		}
		get
		{
			return (bool)GetValue(IsAscendingProperty);
		}
	}

	public ObservableCollection<SortableListModel> Groups
	{
		set	{	loadedPages = value;	}
		get
		{
			return loadedPages;
		}
	}

	public ObservableCollection<SortableListModel> AllPages
	{
		set	{	windowPages = value;	}
		get
		{
			return windowPages;
		}
	}

	public bool CanRedo
	{
		get
		{
			// False when no pages are loaded, when the end is reached with fewer pages than the
			// window (e.g. window 3, end reached, 2 loaded), or when there are no window pages.
			// Otherwise it depends on the first window page's PageCount being positive.
			if (loadedPages == null || loadedPages.Count == 0 || isEndReached && loadedPages.Count < this.windowSize || windowPages == null || windowPages.Count == 0) return false;
			else	return windowPages[0].PageCount > 0;
		}
	}

	public bool CanUndo
	{
		get
		{
			// While the end is not reached, this is true whenever pages are loaded and windowPages
			// is non-null. After the end it needs a last window page whose PageCount differs from
			// the final loaded index: with 5 loaded pages and a last PageCount of 4, the result is
			// false.
			return loadedPages != null && loadedPages.Count != 0 && windowPages != null && (!isEndReached || (windowPages.Count != 0 && windowPages[windowPages.Count - 1].PageCount != loadedPages.Count - 1));
		}
	}

	public IOrderedEnumerable<FileNode> SortedItems
	{
		get
		{
			// The first read builds the node list without the current-table node.
			if (nodes == null) BuildNodes(false);

			// Sorted afresh on each enumeration, with the highest SortKey first; the providers use
			// that first node when nothing is selected.
			return nodes.OrderByDescending(d => d.SortKey);
		}
	}

	public FileNode CurrentItem
	{
		set
		{
			selectedNode = value;
		}
		get
		{
			return selectedNode;
		}
	}

	/// <summary>
	/// Flattens the selected node's members into new display entries, joining composite chains into
	/// dotted names. It then rewrites each dotted name with MemberAccessFmt and flags the final
	/// entry.
	/// </summary>
	public FileNode[] DisplayNodes
	{
		get
		{
			// With no selection the result is an empty array, never null.
			if (selectedNode == null) return new FileNode[0];

			List<FileNode> targetMembers = new List<FileNode>();
			List<FileNode> grouped = new List<FileNode>();
			FileNode parent = null;
			string parentPath = "";

			// Three cases follow: a member inside a GroupMarker starts a new group, a plain leaf
			// stands alone, and anything else extends the current composite chain.
			foreach (FileNode member in selectedNode.Members)
			{
				FileNode sub = member;

				// Any chain entry still listed in grouped never reached a leaf, so it is dropped
				// before the empty-named group entry is added.
				if (sub.Container is GroupMarker)
				{
					parent = new FileNode();
					parent.DisplayName = "";

					foreach (FileNode member1 in grouped) targetMembers.Remove(member1);

					grouped.Clear();
					targetMembers.Add(parent);
					parentPath = "";
				}
				else if (!sub.IsComposite && (sub.Parent == null || !sub.Parent.IsComposite))
				{
					//	standalone
					FileNode target = new FileNode();
					// Before a full page exists the name is prefixed with the member's query path;
					// after that, the composite path gathered so far is used instead.
					if (!hasFullPage) target.DisplayName = sub.Query.Path + sub.DisplayName;
					else	target.DisplayName = parentPath + sub.DisplayName;

					target.DataType = sub.DataType;
					targetMembers.Add(target);
					parent = null;
					grouped.Clear();
				}
				else
				{
					// The first composite member opens the chain entry. Later members append
					// ".name", or replace the name when their container sits directly under a
					// GroupMarker.
					if (parent == null)
					{
						parent = new FileNode();
						parent.DisplayName = sub.DisplayName;
						targetMembers.Add(parent);
						grouped.Add(parent);
					}
					else if (sub.Container.Parent is GroupMarker) parent.DisplayName = sub.DisplayName;
					else	parent.DisplayName = parent.DisplayName + "." + sub.DisplayName;

					parent.DataType = sub.DataType;
					// A leaf closes the chain, so the entry survives the next GroupMarker. A
					// composite member extends parentPath for later standalone names.
					if (!sub.IsComposite) grouped.Clear();
					else	parentPath = parentPath + sub.DisplayName + ".";
				}
			}

			for (int i = 0; i < targetMembers.Count; i++)
			{
				FileNode m = targetMembers[i];
				// Each dotted name is rebuilt from right to left through MemberAccessFmt.
				string[] parts = m.DisplayName.Split(new char[]{ '.' });

				if (parts.Length > 0)
				{
					string name = parts[parts.Length - 1];
					// For "a.b.c", name starts as "c", then becomes Format(fmt, "b", "c"), then
					// Format(fmt, "a", that result).
					for (int j = 0; j < parts.Length - 1; j++) name = string.Format(Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], name);

					m.DisplayName = name;
				}

				// Only the final entry gets IsLast.
				if (i == targetMembers.Count - 1) m.IsLast = true;
			}

			return targetMembers.ToArray();
		}
	}

	public int CurrentIndex
	{
		get
		{
			if (selectedNode == null) return 0;
			else	return selectedNode.Index;
		}
	}

	/// <summary>
	/// Takes the query from the selected node, or otherwise from the highest-SortKey node. Each
	/// read re-points its Source to FileLinks when that is set, or else to the default context's
	/// ArchiveRecords.
	/// </summary>
	public FileQueryBase<ArchiveRecord> ArchiveProvider
	{
		get
		{
			FileQueryBase<ArchiveRecord> source = null;

			if (selectedNode != null) source = selectedNode.Query as FileQueryBase<ArchiveRecord>;
			else	source = SortedItems.First().Query as FileQueryBase<ArchiveRecord>;

			// Because Source is reassigned on every read, a new FileLinks value takes effect on
			// the next access.
			if (FileLinks != null) source.Source = FileLinks;
			else
			{
				source.Source = FileSystemVShellDataContext.Default.ArchiveRecords;
			}

			return source;
		}
	}

	/// <summary>
	/// Same as ArchiveProvider for data records: the Source is FileRecords when set, otherwise
	/// FileSystemSyncView.DataContext.DataRecords.
	/// </summary>
	public FileQueryBase<DataRecord3> RecordProvider
	{
		get
		{
			FileQueryBase<DataRecord3> source = null;

			if (selectedNode != null) source = selectedNode.Query as FileQueryBase<DataRecord3>;
			else	source = SortedItems.First().Query as FileQueryBase<DataRecord3>;

			if (FileRecords != null) source.Source = FileRecords;
			else	source.Source = FileSystemSyncView.DataContext.DataRecords;

			return source;
		}
	}

	/// <summary>
	/// Rebuilds the node list for whichever record type is active. The archive branch yields 7
	/// nodes, or 8 with includeCurrentTable. The record branch yields 5 and ignores that flag.
	/// </summary>
	public void BuildNodes(bool includeCurrentTable = false)
	{
		nodes = new List<FileNode>();
		List<FileNode> keyNodes = new List<FileNode>();
		FileNode node;

		if (FileSystemSyncView.IsInitialized)
		{
			// Nodes 0 and 1 are the key nodes; they are gathered into keyNodes so that later nodes
			// can be built from them.
			node = new FileNode(new NameSortedQuery<ArchiveRecord>(new string[]{ "FileID" }), new ApplicationIdSortStep<ArchiveRecord>(false, false, false), 0);
			nodes.Add(node);
			keyNodes.Add(node);

			node = new FileNode(new TitleSortedQuery<ArchiveRecord>(new string[]{ "ApplicationID" }), new FileIdSortStep<ArchiveRecord>(false, false, false), 1);
			nodes.Add(node);
			keyNodes.Add(node);

			nodes.Add(new FileNode(new SizeSortedQuery<ArchiveRecord>(new string[]{ "ApplicationID", "FileID" }), new AssocWeightColumn<ArchiveRecord>(true, true, false), 2));
			nodes.Add(new FileNode(new DateSortedQuery<ArchiveRecord>(new string[]{ "ApplicationID", "FileID" }), new CmdLineParametersColumn<ArchiveRecord>(true, false, false), 3));
			nodes.Add(new FileNode(new OrderByQuery<ArchiveRecord>(new string[]{ "ApplicationID", "FileID" }), new PipelineBuilder<ArchiveRecord>(true, true, false), 4, true));
			// The projection and column-list nodes receive a snapshot array of the two key nodes.
			nodes.Add(new FileNode(new ColumnProjectionQuery<ArchiveRecord>(keyNodes.ToArray()), new DataProcApplicationRefNode<ArchiveRecord>(false, false, false), 5));
			nodes.Add(new FileNode(new ColumnListQuery<ArchiveRecord>(keyNodes.ToArray()), new FileCustomAudioStreamRefNode<ArchiveRecord>(false, false, false), 6));

			if (includeCurrentTable) nodes.Add(new FileNode(new ArrayProvider(keyNodes.ToArray()), new CurrentTableNode<ArchiveRecord>(), 7));
		}
		else
		{
			// Record branch: the same first five nodes, typed for DataRecord3.
			node = new FileNode(new NameSortedQuery<DataRecord3>(new string[]{ "FileID" }), new ApplicationIdSortStep<DataRecord3>(false, false, false), 0);
			nodes.Add(node);
			keyNodes.Add(node);

			node = new FileNode(new TitleSortedQuery<DataRecord3>(new string[]{ "ApplicationID" }), new FileIdSortStep<DataRecord3>(false, false, false), 1);
			nodes.Add(node);
			keyNodes.Add(node);

			nodes.Add(new FileNode(new SizeSortedQuery<DataRecord3>(new string[]{ "ApplicationID", "FileID" }), new AssocWeightColumn<DataRecord3>(true, true, false), 2));
			nodes.Add(new FileNode(new DateSortedQuery<DataRecord3>(new string[]{ "ApplicationID", "FileID" }), new CmdLineParametersColumn<DataRecord3>(true, false, false), 3));
			nodes.Add(new FileNode(new OrderByQuery<DataRecord3>(new string[]{ "ApplicationID", "FileID" }), new PipelineBuilder<DataRecord3>(true, true, false), 4, true));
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
	/// Creates an empty array on first read and returns that same instance from then on.
	/// </summary>
	public FilterCriterion[] Slots
	{
		get
		{
			if (criteria == null) criteria = new FilterCriterion[0];

				return criteria;
		}
	}

	public Action Changed { get; set; }

	private void ParseFilter()
	{
		string expression = "";
		if (string.IsNullOrWhiteSpace(expression))
		{
			Mode = null;
		}
		else
		{
			expression = expression.TrimEnd(" &".ToCharArray());

			VShellDbRootFilter cfs = new VShellDbRootFilter();
			FilterExpression root = cfs;

			List<QueryToken> atoms = new List<QueryToken>();
			List<QueryToken>
			partialMatchComparisons = null;
			QueryToken previousNode = new RootToken();

			int i = 0;
			int skip = 0;

			QueryParser.SkipWhitespace(0, expression,
			null, true, ref skip);

			i += skip;
			QueryToken.Mode = QueryToken.ParseMode.Strict;

			int hasNextSegment;
			bool shouldThrow = false;
			while (i < expression.Length && !shouldThrow && root != null)
			{
				if (root.ParseToken(i, expression, previousNode, out skip, out partialMatchComparisons, out hasNextSegment))
				{
					atoms.AddRange(partialMatchComparisons);
					i = partialMatchComparisons[partialMatchComparisons.Count - 1].Offset + skip;
					root = shouldThrow ? null : partialMatchComparisons[0].Successor;
				}
				else
				{
					shouldThrow = true;
					cfs = null;
				}
			}

			bool verified = cfs != null && root == cfs && cfs.IsActive;

			if (verified)
			{
				if (Mode != null)
				{
					if (!FileSystemSyncView.IsInitialized)
					{
						RecordProvider.RemoveCriteria(Mode);
					}
					else
					{
						ArchiveProvider.RemoveCriteria(Mode);
					}
				}

				Mode = cfs;
			}
		}

		if ((object)Changed != null) Changed();
	}

	public void Flush()
	{
		FilterCriterion.SuppressNotifications = true;
		FilterCriterion.SuppressNotifications = false;

		// Clearing Mode reloads with no filter and empties Title before the Changed listeners run.
		Mode = null;

		if ((object)Changed != null) Changed();
	}

	public void Initialize()
	{
	}

	public void Shutdown()
	{
	}

	public IEnumerable<DataRecord3> FileRecords
	{
		set	{	recordSource = value;	}
		get
		{
			return recordSource;
		}
	}

	public IEnumerable<ArchiveRecord> FileLinks
	{
		set	{	archiveSource = value;	}
		get
		{
			return archiveSource;
		}
	}

	/// <summary>
	/// Applies pending edits, then queues an insert only for an item that is not yet persisted.
	/// Marking it persisted keeps a second call on the same item from queueing it again.
	/// </summary>
	private void QueueInsert(ChangeItem2 entity)
	{
		entity.ApplyEdits();

		// The provider matches the active record type, and the record is cast to that type with
		// as.
		if (!entity.IsPersisted)
		{
			if (!FileSystemSyncView.IsInitialized) RecordProvider.InsertOnSubmit(entity.Record as DataRecord3);
			else	ArchiveProvider.InsertOnSubmit(entity.Record as ArchiveRecord);

			entity.IsPersisted = true;
			entity.State = ContentMode.Compact;
		}
	}

	/// <summary>
	/// Does nothing when the active provider cannot modify. Otherwise it queues inserts for page
	/// items and orphans, then deletes for marked items, and finally flags the changes as saved.
	/// </summary>
	public void Commit(bool shouldSubmitIfInheritAsFileLayer)
	{
		if (FileSystemSyncView.IsInitialized && !ArchiveProvider.CanModify
		|| !FileSystemSyncView.IsInitialized && !RecordProvider.CanModify) return;

		ChangeItem2 entity;

		// Pages whose DescendingItems is null or empty are skipped.
		foreach(SortableListModel tbl in loadedPages)
		{
			if (tbl.DescendingItems == null || tbl.DescendingItems.Count == 0) continue;

			foreach(ChangeItem2 m in tbl.DescendingItems)
			{
				QueueInsert(m);
			}
		}

		// Orphan items are queued for insert the same way before the list is dropped.
		if (this.orphanItems != null)
		{
			foreach (ChangeItem2 m in this.orphanItems)
			{
				QueueInsert(m);
			}
		}

		// Dropped after queueing, so the next AddItems without a page starts a fresh collection.
		this.orphanItems = null;

		// Only persisted items get a delete; items that were never stored are simply discarded
		// along with the list.
		if (deletedItems != null)
		{
			foreach (ChangeItem2 m in deletedItems)
			{
				entity = m;
				if (entity.IsPersisted)
				{
					if (!FileSystemSyncView.IsInitialized) RecordProvider.DeleteOnSubmit20(entity.Record as DataRecord3);
					else	ArchiveProvider.DeleteOnSubmit20(entity.Record as ArchiveRecord);
				}
			}

			deletedItems = null;
		}

		FileSystemSyncView.ChangesSaved = true;
		ChangeItem2.HasChanges = false;
	}

	/// <summary>
	/// Empties the orphan list without queueing anything for the provider.
	/// </summary>
	public void ClearPending()
	{
		if (this.orphanItems != null) this.orphanItems.Clear();
	}

	/// <summary>
	/// Clears the orphans, then detaches and removes every persisted, still-attached item from each
	/// page's Items.
	/// </summary>
	public void RemoveDeleted()
	{
		if (this.orphanItems != null) this.orphanItems.Clear();

		foreach(SortableListModel tbl in loadedPages)
		{
			// The array snapshot is needed because removing items from an ObservableCollection
			// while enumerating it throws.
			ChangeItem2[] newTables = tbl.Items.Where((d) => !d.IsDetached && d.IsPersisted).ToArray();

			foreach (ChangeItem2 m in newTables)
			{
				m.IsDetached = true;
				tbl.Items.Remove(m);
			}
		}
	}

	/// <summary>
	/// Uses the same guard as Commit. It unmarks pending deletions, then removes unpersisted items
	/// from the orphans and the pages; persisted items stay where they are.
	/// </summary>
	public void Rollback(bool shouldSubmitIfInheritAsFileLayer)
	{
		if (FileSystemSyncView.IsInitialized && !ArchiveProvider.CanModify
		|| !FileSystemSyncView.IsInitialized && !RecordProvider.CanModify) return;

		if (deletedItems != null)
		{
			foreach (ChangeItem2 m in deletedItems)
			{
				m.IsMarkedForDeletion = false;
			}

			deletedItems = null;
		}

		if (this.orphanItems != null)
		{
			// A snapshot is taken before removal, again so the collection is not changed during
			// enumeration.
			ChangeItem2[] newTables = this.orphanItems.Where((d) => !d.IsPersisted).ToArray();
			foreach (ChangeItem2 m in newTables)
			{
				this.orphanItems.Remove(m);
			}
		}

		foreach(SortableListModel tbl in loadedPages)
		{
			if (tbl.DescendingItems == null || tbl.DescendingItems.Count == 0) continue;

			ChangeItem2[] newTables = tbl.DescendingItems.Where((d) => !d.IsPersisted).ToArray();
			foreach (ChangeItem2 m in newTables)
			{
				tbl.DescendingItems.Remove(m);
			}
		}

		// Resets the shared static flag, which affects every instance.
		ChangeItem2.HasChanges = false;
	}

	/// <summary>
	/// True when any orphan exists or any page has a non-empty DescendingItems, whether or not
	/// those items are persisted.
	/// </summary>
	public bool HasPendingChanges
	{
		get
		{
			if (orphanItems != null && orphanItems.Count > 0) return true;

			foreach (SortableListModel tbl in loadedPages)
			{
				if (tbl.DescendingItems == null || tbl.DescendingItems.Count == 0) continue;

				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Page items come first, skipping any that are also orphans; the orphans are appended at the
	/// end, so each orphan appears once.
	/// </summary>
	public ChangeItem2[] GetAllItems()
	{
		List<ChangeItem2> tableList = new List<ChangeItem2>();

		foreach (SortableListModel tbl in loadedPages)
		{
			if (tbl.DescendingItems == null) continue;

			foreach (ChangeItem2 table in tbl.DescendingItems)
			{
				if (orphanItems == null || !orphanItems.Contains(table)) tableList.Add(table);
			}
		}

		// Orphans are appended last.
		if (orphanItems != null) foreach (ChangeItem2 table in orphanItems) tableList.Add(table);

		return tableList.ToArray();
	}

	/// <summary>
	/// Adds items to CurrentPage, or to orphanItems when there is no page. Attached items are
	/// de-duplicated with a key filter and bound to the active provider. Detached items are merged
	/// through itemsByKey.
	/// </summary>
	public void AddItems(ChangeItem2[] items)
	{
		ChangeItem2 handler;

		if (CurrentPage == null)
		{
			// The predicate is bound once to filter.Matches; updating filter.Reference on each
			// pass makes it compare against the current item.
			System.Func<ChangeItem2, bool> predicate = null;
			PrimaryKeyFilter filter = new PrimaryKeyFilter();

			foreach(ChangeItem2 dataMember in items)
			{
				filter.Reference = dataMember;

				// Created even when only detached items arrive, which never land in this list.
				if (this.orphanItems == null) this.orphanItems = new ObservableCollection<ChangeItem2>();

				if (!dataMember.IsDetached)
				{
					if (predicate == null) predicate = filter.Matches;

					if (this.orphanItems.Where(predicate).Count() == 0)
					{
						if (!FileSystemSyncView.IsInitialized) dataMember.Provider = RecordProvider;
						else	dataMember.Provider = ArchiveProvider;
						this.orphanItems.Add(dataMember);
					}
				}
				else
				{
					// The key is "ApplicationID:FileID", e.g. "7:42". A new key is registered; for
					// a known key, the existing item takes the incoming Record.
					if (!itemsByKey.TryGetValue(dataMember.ApplicationID.ToString() + ":" + dataMember.FileID.ToString(), out handler))
					{
						itemsByKey.Add(dataMember.ApplicationID.ToString() + ":" + dataMember.FileID.ToString(), dataMember);
					}
					else handler.Record = dataMember.Record;
				}
			}
		}
		else
		{
			System.Func<ChangeItem2, bool> predicate1 = null;
			AlternateKeyFilter filter1 = new AlternateKeyFilter();

			foreach(ChangeItem2 dataMember in items)
			{
				filter1.Reference = dataMember;

				if (CurrentPage.Items == null) CurrentPage.Items = new ObservableCollection<ChangeItem2>();

				if (!dataMember.IsDetached)
				{
					if (predicate1 == null) predicate1 = filter1.Matches;

					if (this.CurrentPage.Items.Where(predicate1).Count() == 0)
					{
						if (!FileSystemSyncView.IsInitialized) dataMember.Provider = RecordProvider;
						else	dataMember.Provider = ArchiveProvider;
						CurrentPage.Items.Add(dataMember);
					}
				}
				else
				{
					// Unlike the orphan branch, a detached item with a new key is also added to
					// the page.
					if (!itemsByKey.TryGetValue(dataMember.ApplicationID.ToString() + ":" + dataMember.FileID.ToString(), out handler))
					{
						itemsByKey.Add(dataMember.ApplicationID.ToString() + ":" + dataMember.FileID.ToString(), dataMember);
						CurrentPage.Items.Add(dataMember);
					}
					else handler.Record = dataMember.Record;
				}
			}
		}
	}

	/// <summary>
	/// For each item it registers or replaces the itemsByKey entry and binds it to the active
	/// provider. Only Insert, Update and Delete kinds are forwarded to observers.
	/// </summary>
	public void NotifyChanged(ChangeItem2[] tables)
	{
		foreach (ChangeItem2 tm in tables)
		{
			DataRecord table = tm.Record;

			// The key format matches AddItems and LoadRecords, so all three share entries.
			if (itemsByKey.ContainsKey(table.ApplicationID.ToString() + ":" + table.FileID.ToString()))
			{
				itemsByKey[table.ApplicationID.ToString() + ":" + table.FileID.ToString()] = tm;
			}
			else
			{
				itemsByKey.Add(table.ApplicationID.ToString() + ":" + table.FileID.ToString(), tm);
			}

			if (!FileSystemSyncView.IsInitialized) tm.Provider = RecordProvider;
			else	tm.Provider = ArchiveProvider;

			bool inserted = tm.Record.Kind == ChangeKind.Insert;
			bool updated = tm.Record.Kind == ChangeKind.Update;
			bool deleted = tm.Record.Kind == ChangeKind.Delete;

			// Records of any other kind only update the map and the provider.
			if (inserted || updated || deleted)
			{
				foreach(WeakReference reference in Observers)
				{
					// Only live references whose target is a live PageHost get the change.
					if (!reference.IsAlive || reference.Target == null) continue;

					PageHost
					view = reference.Target as PageHost;

					if (view != null && view.IsAlive)
					{
						// An insert or update goes to the view's live current page; a delete is
						// removed through the view itself.
						if (inserted || updated)
						{
							if (view.CurrentPage != null && view.CurrentPage.IsAlive) view.CurrentPage.UpdateItem(tm, inserted, updated);
						}
						else view.RemoveItem(tm);
					}
				}
			}
		}
	}

	public bool HasPendingDeletes
	{
		get
		{
			return deletedItems != null && deletedItems.Count > 0;
		}
	}

	/// <summary>
	/// Every item is queued, but only persisted ones are flagged. Commit issues deletes only for
	/// persisted items, and an item marked twice is queued twice.
	/// </summary>
	public void MarkForDeletion(ChangeItem2 Item)
	{
		// Rollback clears this flag again.
		if (Item.IsPersisted) Item.IsMarkedForDeletion = true;

		if (deletedItems == null) deletedItems = new ObservableCollection<ChangeItem2>();
		deletedItems.Add(Item);
	}

	/// <summary>
	/// Turns incoming records into change items and forwards them to NotifyChanged on the
	/// dispatcher thread.
	/// </summary>
	public void LoadRecords(RecordBase[] records)
	{
		if (!this.Dispatcher.CheckAccess())
		{
			// Synchronous marshal: the call returns only after the dispatcher thread has processed
			// the records.
			this.Dispatcher.Invoke(new System.Action<RecordBase[]>(LoadRecords), new object[] { records });
		}
		else
		{
			List<ChangeItem2> td = new List<ChangeItem2>();

			// The foreach casts each element to ArchiveRecord, so every element must be of that
			// type or an InvalidCastException is thrown.
			foreach (ArchiveRecord fd in records)
			{
				ChangeItem2 _td;

				if (fd.Kind == ChangeKind.Insert)
				{
					_td = new ChangeItem2(fd);
				}
				else
				{
					// Records that are not inserts must match an existing item by
					// "ApplicationID:FileID"; inserts always get a fresh item.
					if (!itemsByKey.TryGetValue
					(string.Concat(fd.ApplicationID.ToString(), ":", fd.FileID.ToString()), out _td))
					{
						// A record with an unknown key is skipped; the other items in this batch
						// still reach NotifyChanged.
						continue;
					}
				}

				// Each accepted item is flagged as external and sets the shared HasChanges flag.
				_td.IsExternal = true;
				ChangeItem2.HasChanges = true;

				td.Add(_td);
			}

			this.NotifyChanged(td.ToArray());
		}
	}

	public string Title
	{
		set { if (!FileSystemSyncView.IsInitialized) this.RecordProvider.FilterText = value; else this.ArchiveProvider.FilterText = value; }
		get { return !FileSystemSyncView.IsInitialized ? this.RecordProvider.FilterText : this.ArchiveProvider.FilterText; }
	}

	/// <summary>
	/// Writing the public Filter field directly changes the filter without a reload; setting Mode
	/// always reloads.
	/// </summary>
	public FilterExpression Mode
	{
		set
		{
			// Stored before Reload so the reload sees the new filter.
			Filter = value;

			if (value != null)
			{
				// The reload clears the pages first, in both branches.
				Reload(Filter);
			}
			else
			{
				Reload(null);
				Title = "";
			}
		}
		get
		{
			return Filter;
		}
	}

	/// <summary>
	/// Static: it stores the shared filter, builds criteria text for the active record type, and
	/// appends that text to HeaderText.
	/// </summary>
	public static FilterExpression SelectedTable
	{
		set
		{
			sharedFilter = value;
			string crit = null;

			if (!FileSystemSyncView.IsInitialized) crit
			= FileQueryBase<DataRecord3>.BuildCriteriaCache(value);
			else	crit
			= FileQueryBase<ArchiveRecord>.BuildCriteriaCache(value);

			// The first call sets the header. Later calls join the old header and the new text
			// with the AND operator's format, e.g. Format(fmt, "A", "B").
			if (string.IsNullOrEmpty(HeaderText)) HeaderText = crit;
			else
			{
				AndOperator kwd = new AndOperator();
				HeaderText = string.Format(kwd.Format, HeaderText, crit);
			}
		}
		get
		{
			return sharedFilter;
		}
	}

	public static string HeaderText
	{
		get	{ return headerFormat; }
		set { headerFormat = value; }
	}

	/// <summary>
	/// Returns the accumulated header, which includes text from earlier calls and not only this
	/// filter's.
	/// </summary>
	public string GetKeyFor(FilterExpression _2074243409)
	{
		SelectedTable = _2074243409;
		return HeaderText;
	}

	public FileNode FindItem(string _1410994629)
	{
		return null;
	}

	/// <summary>
	/// Reloads with the current filter unchanged.
	/// </summary>
	public void Reload()
	{
		Reload(Filter);
	}
}
}
