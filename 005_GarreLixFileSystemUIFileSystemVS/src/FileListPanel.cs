/*
 * Presents application or file records as a list of query nodes with paging flags, a collapsed
 * dotted-name view, and a filter that hands its parsed expression to the active table query.
 * BuildNodes fills the node list that SortedItems orders, and FolderTable or FileTable fall back
 * to that list's first node when no CurrentItem is set. FileSystemSyncView.IsInitialized chooses
 * ApplicationRecord or FileRecord8 nodes in BuildNodes, and FolderTable or FileTable in
 * ParseFilter. The constructor creates one delegate per data-context event, and SubscribeToContext
 * and UnsubscribeFromContext attach and detach those same instances on the static
 * FileSystemVShellDataContext events. ParseFilter and Flush both end by invoking the Changed
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;




using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListPanel : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Each handler field keeps the delegate built in the constructor, so
		/// UnsubscribeFromContext removes exactly what SubscribeToContext added. Several events
		/// share one target method; for example, ContextInserted and ContextDeleted both route to
		/// OnItemsAdded.
		/// </summary>
		private ContextInsertHandler fileHandler;
		private ContextDeleteHandler folderHandler;
		private ContextRefreshHandler directoryHandler;
		private ShareChangedHandler shareHandler;
		private UserChangedHandler userHandler;
		private RoleChangedHandler roleHandler;
		private FileImageLoader groupHandler;
		private FileImageSorter lockHandler;
		private DeleteHandler sessionHandler;
		private AuditChangedHandler auditHandler;
		private QuotaChangedHandler quotaHandler;
		private BackupChangedHandler backupHandler;
		private FileInsertedHandler restoreHandler;
		private FileUpdatedHandler syncHandler;
		private FileDeletedHandler logHandler;
		private AlertChangedHandler alertHandler;
		private DataInsertedHandler tagHandler;
		private DataUpdatedHandler searchHandler;
		private FileLoader indexHandler;
		private ExportChangedHandler exportHandler;
		private ImportChangedHandler importHandler;

		private static String joinedTitle;

		/// <summary>
		/// CurrentPageIndex reads and writes maxVisiblePages, which starts at 10.
		/// </summary>
		public int CurrentPageIndex { get { return maxVisiblePages; } set { maxVisiblePages = value; } } int maxVisiblePages = 10;
		/// <summary>
		/// keepBehindCount is the threshold that CanRedo compares the record count against when
		/// paging is on. With 2 records and paging on, CanRedo is false.
		/// </summary>
		public int MinPageSpan { get { return keepBehindCount; } set { keepBehindCount = value; } } int keepBehindCount = 3;
		public int PagePadding { get { return pagePadding; } set { pagePadding = value; } } int pagePadding = 3;

		/// <summary>
		/// Title4 and Name wrap dependency properties, so they must be used on the thread that owns
		/// this DependencyObject.
		/// </summary>
		public String Title4 { get { return (String)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
		public String Name { get { return (String)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }
		/// <summary>
		/// The getter marshals through Dispatcher.Invoke when called off the owning thread, so a
		/// worker thread can read it. The setter does not marshal.
		/// </summary>
		public String ApplicationName { get { if (!Dispatcher.CheckAccess()) return (String)Dispatcher.Invoke(new DispatcherOperationCallback(delegate(Object o) { return (String)GetValue(__1601966735Property); }), new Object[] { null }); else return (String)GetValue(__1601966735Property); } set { SetValue(__1601966735Property, value); } }

		/// <summary>
		/// Weak references list observers without keeping them alive. The Observers setter discards
		/// its argument, so the list instance never changes.
		/// </summary>
		List<WeakReference> subscribers = new List<WeakReference>();
		public List<WeakReference> Observers { get { return subscribers; } set { } }

		int totalPages = 0;
		public int ItemCount { get { return totalPages; } }
		int maxPageCount = 0;
		/// <summary>
		/// The getter marshals across threads in the same way as ApplicationName. The setter writes
		/// the dependency property only when the value differs, so equal values raise no change,
		/// and it always copies the value into maxPageCount.
		/// </summary>
		public int PageCount { get { if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new DispatcherOperationCallback(delegate(Object o) { return (int)GetValue(PageCountProperty); }), new Object[] { null }); else return (int)GetValue(PageCountProperty); } set { if (PageCount != value) SetValue(PageCountProperty, value); maxPageCount = value; } }

		/// <summary>
		/// The setter discards its value; Descending only reflects its dependency property.
		/// </summary>
		public Boolean Descending { get { return (Boolean)GetValue(__711777139Property); } set { } }

		/// <summary>
		/// pageRecords is created empty in the constructor, so Pages starts non-null. cachedPages
		/// stays null until PageIndexes is assigned, and while it is null CanRedo and CanUndo both
		/// return false.
		/// </summary>
		ObservableCollection<SortableItemView> pageRecords;
		public ObservableCollection<SortableItemView> Pages { get { return pageRecords; } set { pageRecords = value; } }
		ObservableCollection<SortableItemView> cachedPages;
		public ObservableCollection<SortableItemView> PageIndexes { get { return cachedPages; } set { cachedPages = value; } }

		/// <summary>
		/// Redo is off with no records or no cached page, or when paging is on and fewer records
		/// exist than MinPageSpan. Otherwise it reads cachedPages[0].
		/// </summary>
		public Boolean CanRedo
		{ get { if (pageRecords == null || pageRecords.Count == 0 || cachedPages == null || cachedPages.Count == 0 || (allowPaging && pageRecords.Count < keepBehindCount)) return false; else return cachedPages[0].PageCount > 0; } }
		/// <summary>
		/// CanUndo needs records and a non-null cache, and with paging off that is enough. With
		/// paging on, the cache must also be non-empty and its last entry's PageCount must not
		/// equal the record count minus one; 5 records with a last PageCount of 4 gives false.
		/// </summary>
		public Boolean CanUndo
		{ get { return pageRecords != null && pageRecords.Count != 0 && cachedPages != null && (!allowPaging || (cachedPages.Count != 0 && !(cachedPages[cachedPages.Count - 1].PageCount == pageRecords.Count - 1))); } }

		/// <summary>
		/// nodeList is built lazily: the first read of SortedItems calls BuildNodes(false), and any
		/// later BuildNodes call replaces the list.
		/// </summary>
		List<FileNode> nodeList = null;
		public IOrderedEnumerable<FileNode> SortedItems { get { if (nodeList == null) { BuildNodes(false); }
				// The ordering is lazy and is applied again on each read, highest SortOrder first.
				return nodeList.OrderByDescending(d => d.SortOrder); } }

		FileNode rootNode = null;
		public FileNode CurrentItem { get { return rootNode; } set { rootNode = value; } }
		/// <summary>
		/// Flattens rootNode.AllNodes into display entries in two passes. The first pass joins
		/// chains of entity-parent nodes into dotted names, and the second rewrites each dotted
		/// name through MemberAccessFmt. Every entry is a new FileNode, so the nodes under rootNode
		/// are not renamed.
		/// </summary>
		public FileNode[] CollapsedNodes
		{ get { if (rootNode == null) return new FileNode[0]; else
				{ List<FileNode> list = new List<FileNode>();
					// localList holds the chain entries created since the last group marker or
					// completed chain. A group marker removes them from the result, which drops
					// any chain that never reached a non-parent node.
					List<FileNode> localList = new List<FileNode>();
					// previous accumulates "Name." prefixes of entity parents, and it prefixes
					// leaf names when hasMorePages is true.
					FileNode preEntityD = null; String previous = "";
					foreach (FileNode d in rootNode.AllNodes)
					{ FileNode accessor = d;
						// A group marker starts a fresh empty-named entry and resets the prefix.
						if (accessor.Field is GroupMarker) { preEntityD = new FileNode(); preEntityD.Name = ""; foreach (FileNode d_ in localList) list.Remove(d_); localList.Clear(); list.Add(preEntityD); previous = ""; }
						else if (!accessor.IsEntityParent && (accessor.Parent == null || !accessor.Parent.IsEntityParent))
						{ FileNode sortAccessor = new FileNode(); if (!hasMorePages) sortAccessor.Name = accessor.Source.Path + accessor.Name; else sortAccessor.Name = previous + accessor.Name;
							sortAccessor.SortIndex = accessor.SortIndex; list.Add(sortAccessor); preEntityD = null; localList.Clear(); }
						else
						{ if (preEntityD == null) { preEntityD = new FileNode(); preEntityD.Name = accessor.Name; list.Add(preEntityD); localList.Add(preEntityD); }
							else if (accessor.Field.Parent is GroupMarker) preEntityD.Name = accessor.Name;
							else preEntityD.Name = preEntityD.Name + "." + accessor.Name;
							// Entity parents and their children extend one chain entry. The first
							// node names it, a node whose field sits directly under a group marker
							// renames it, and any other node appends ".Name", so a then b gives
							// "a.b". The entry keeps the SortIndex of the last node it absorbed.
							preEntityD.SortIndex = accessor.SortIndex;
							// A non-parent closes the chain, so a later group marker keeps it; a
							// parent extends the prefix instead.
							if (!accessor.IsEntityParent) localList.Clear(); else previous = previous + accessor.Name + "."; } }
					for (int i = 0; i < list.Count; i++)
					{ FileNode accessor = list[i]; String[] names = accessor.Name.Split('.'); if (names.Length > 0) { String nameD = names[names.Length - 1]; for (int i__1 = 0; i__1 < names.Length - 1; i__1++) nameD = String.Format(Resources.StringResources.MemberAccessFmt, names[names.Length - 2 - i__1], nameD); accessor.Name = nameD; }
						// Only the final entry is flagged IsLast.
						if (i == list.Count - 1) accessor.IsLast = true; }
					return list.ToArray(); } }
		}
		public int RootCount { get { if (rootNode == null) return 0; else return rootNode.PageCount; } }

		/// <summary>
		/// Takes CurrentItem's source or, without one, the first SortedItems node's source. That
		/// read builds the nodes if needed, and Enumerable.First throws if the list is empty. Each
		/// read reassigns Source on that shared query object: PrimaryItems when set, otherwise the
		/// default context's ApplicationRecord source.
		/// </summary>
		public CachedQueryBase<ApplicationRecord> FolderTable
		{ get { CachedQueryBase<ApplicationRecord> selectField = rootNode != null ? rootNode.Source as CachedQueryBase<ApplicationRecord> : SortedItems.First().Source as CachedQueryBase<ApplicationRecord>; if (PrimaryItems != null) selectField.Source = PrimaryItems; else selectField.Source = FileSystemVShellDataContext.DefaultContext.Source<ApplicationRecord>(); return selectField; } }
		/// <summary>
		/// Mirrors FolderTable for file records: SecondaryItems, when set, replaces the context's
		/// FileRecord8 records as the source.
		/// </summary>
		public CachedQueryBase<FileRecord8> FileTable
		{ get { CachedQueryBase<FileRecord8> selectField = rootNode != null ? rootNode.Source as CachedQueryBase<FileRecord8> : SortedItems.First().Source as CachedQueryBase<FileRecord8>; if (SecondaryItems != null) selectField.Source = SecondaryItems; else selectField.Source = FileSystemSyncView.DataContext.Source<FileRecord8>(); return selectField; } }

		public AttributeChangedHandler ActiveOptions = null;
		IEnumerable<FileRecord8> fileSource = null;
		IEnumerable<ApplicationRecord> folderSource = null;
		ObservableCollection<FileItem13> pendingItems = null;
		ObservableCollection<FileItem13> changedItems = null;
		public FilterExpression PendingFilter = null;
		/// <summary>
		/// hasMorePages switches CollapsedNodes from path-based to prefix-based leaf names.
		/// </summary>
		Boolean hasMorePages = false;
		SortableItemView currentPage = null;
		/// <summary>
		/// allowPaging gates the page-count checks in CanRedo and CanUndo.
		/// </summary>
		Boolean allowPaging = false;

		/// <summary>
		/// Builds every event delegate once, resets SortableItemView's shared state, and creates an
		/// empty page collection. It subscribes to nothing, so SubscribeToContext must be called
		/// separately.
		/// </summary>
		public FileListPanel()
		{ Title4 = "FileSys";
			Name = "DataProcApplication " + Resources.StringResources.Table;
			ApplicationName = "DataProcApplication";
			fileHandler = new ContextInsertHandler(OnItemsAdded);
			folderHandler = new ContextDeleteHandler(OnItemsAdded);
			directoryHandler = new ContextRefreshHandler(OnItemsChanged2);
			shareHandler = new ShareChangedHandler(OnRecordsAdded);
			userHandler = new UserChangedHandler(OnRecordsAdded);
			roleHandler = new RoleChangedHandler(OnRecordsChanged);
			groupHandler = new FileImageLoader(OnTagsAdded);
			lockHandler = new FileImageSorter(OnTagsAdded);
			sessionHandler = new DeleteHandler(OnTagsChanged);
			auditHandler = new AuditChangedHandler(OnNotesAdded);
			quotaHandler = new QuotaChangedHandler(OnNotesAdded);
			backupHandler = new BackupChangedHandler(OnNotesChanged);
			restoreHandler = new FileInsertedHandler(OnLinksAdded);
			syncHandler = new FileUpdatedHandler(OnLinksAdded);
			logHandler = new FileDeletedHandler(OnLinksChanged);
			alertHandler = new AlertChangedHandler(OnLocksAdded);
			tagHandler = new DataInsertedHandler(OnLocksAdded);
			searchHandler = new DataUpdatedHandler(OnLocksChanged);
			indexHandler = new FileLoader(OnShareAdded);
			exportHandler = new ExportChangedHandler(OnShareAdded);
			importHandler = new ImportChangedHandler(OnItemsChanged);
			SortableItemView.Reset(); pageRecords = new ObservableCollection<SortableItemView>(); }

		/// <summary>
		/// Recreates nodeList on every call. With IsInitialized set, it adds four ApplicationRecord
		/// nodes built with 1 through 4 as their third argument, then a pass-through node over
		/// applIDAccessors with 5. It adds a node with 6 only when loadApplDescriptions is true.
		/// Otherwise it adds the same four nodes over FileRecord8 and ignores loadApplDescriptions.
		/// The node built with 0 goes only into applIDAccessors.
		/// </summary>
		public void BuildNodes(Boolean loadApplDescriptions = false)
		{ nodeList = new List<FileNode>(); List<FileNode> applIDAccessors = new List<FileNode>();
			FileNode accessorInfoD;
			if (FileSystemSyncView.IsInitialized)
			{ accessorInfoD = new FileNode(new EmptyNodeQuery<ApplicationRecord>(new String[] { }), new ApplIdSort<ApplicationRecord>(false, false, false), 0);
				applIDAccessors.Add(accessorInfoD);
				accessorInfoD = new FileNode(new FieldQuery<ApplicationRecord>(new String[] { "ApplID" }), new DataAppNameSort<ApplicationRecord>(false, false, false), 1);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new PathQuery<ApplicationRecord>(new String[] { "ApplID" }), new FileExtensionSortStep<ApplicationRecord>(false, false, false), 2);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new FourthQuery<ApplicationRecord>(new String[] { "ApplID" }), new AppEditionSortStep<ApplicationRecord>(true, false, false), 3);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new ExpandQuery<ApplicationRecord>(new String[] { "ApplID" }), new AppVersionSortStep<ApplicationRecord>(true, false, false), 4);
				nodeList.Add(accessorInfoD);
				nodeList.Add(new FileNode(new PassThroughQuery<ApplicationRecord>(applIDAccessors.ToArray()), new ExecutableRefFilter<ApplicationRecord>(false, false, false), 5));
				if (loadApplDescriptions) nodeList.Add(new FileNode(new FilterArray(applIDAccessors.ToArray()), new CurrentTableFilter<ApplicationRecord>(), 6)); }
			else
			{ accessorInfoD = new FileNode(new EmptyNodeQuery<FileRecord8>(new String[] { }), new ApplIdSort<FileRecord8>(false, false, false), 0);
				applIDAccessors.Add(accessorInfoD);
				accessorInfoD = new FileNode(new FieldQuery<FileRecord8>(new String[] { "ApplID" }), new DataAppNameSort<FileRecord8>(false, false, false), 1);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new PathQuery<FileRecord8>(new String[] { "ApplID" }), new FileExtensionSortStep<FileRecord8>(false, false, false), 2);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new FourthQuery<FileRecord8>(new String[] { "ApplID" }), new AppEditionSortStep<FileRecord8>(true, false, false), 3);
				nodeList.Add(accessorInfoD);
				accessorInfoD = new FileNode(new ExpandQuery<FileRecord8>(new String[] { "ApplID" }), new AppVersionSortStep<FileRecord8>(true, false, false), 4);
				nodeList.Add(accessorInfoD); } }

		public Boolean IsDirty { get { return false; } }
		/// <summary>
		/// Slots lazily becomes an empty array, so callers never receive null.
		/// </summary>
		FilterCriterion[] filterSlots = null; public FilterCriterion[] Slots
		{ get { if (filterSlots == null) filterSlots = new FilterCriterion[0]; return filterSlots; } }

		Action filterChanged; public Action Changed { get {return filterChanged; } set { filterChanged = value; } }

		void ParseFilter()
		{ String text = ""; if (!String.IsNullOrWhiteSpace(text)) { text = text.TrimEnd(" &".ToCharArray());
				// Parsing starts at the first non-whitespace character, after trailing spaces and
				// ampersands are trimmed. QueryToken.Mode is static, so switching it to Strict
				// affects every parser.
				ApplicationNode prevReparseLast = new ApplicationNode(); FilterExpression Report = prevReparseLast; var groups = new List<QueryToken>(); List<QueryToken> preT = null; QueryToken write = new RootToken(); Int32 position = 0; int deltaPosition = 0; QueryParser.SkipWhitespace(0, text, null, true, ref deltaPosition);
				position += deltaPosition; QueryToken.Mode = QueryToken.ParseMode.Strict; Boolean noRestart = false; int deltaP;
				// Each successful token run appends its tokens, moves position past the last
				// token's offset plus the reported delta, and continues with the first token's
				// successor. A failed parse stops the loop and clears prevReparseLast, so no
				// expression is installed.
				while (position < text.Length && !noRestart && Report != null) { if (Report.ParseToken(position, text, write, out deltaPosition, out preT, out deltaP)) { groups.AddRange(preT); position = preT[preT.Count - 1].Offset + deltaPosition; Report = noRestart ? null : preT[0].Successor; } else { noRestart = true; prevReparseLast = null; } }
				// The expression is installed only if Report again refers to the root expression
				// and that expression is active. Before that, the previous Mode key is removed
				// from FileTable or FolderTable, chosen by FileSystemSyncView.IsInitialized.
				if (prevReparseLast != null && Report == prevReparseLast && prevReparseLast.IsActive) { if (Mode != null) { if (!FileSystemSyncView.IsInitialized) FileTable.RemoveKey(Mode); else FolderTable.RemoveKey(Mode); } Mode = prevReparseLast; } }
			else Mode = null; if (Changed != null) Changed(); }

		/// <summary>
		/// Clears Mode and notifies Changed without removing Mode's key from either table, unlike
		/// ParseFilter.
		/// </summary>
		public void Flush()
		{ FilterCriterion.SuppressNotifications = true; FilterCriterion.SuppressNotifications = false; Mode = null; if (Changed != null) Changed(); }

		#region sharedData
		/// <summary>
		/// These events are static, so a subscribed panel stays reachable from
		/// FileSystemVShellDataContext until UnsubscribeFromContext runs. Subscribing twice
		/// attaches each handler twice, and each event then calls it twice.
		/// </summary>
		public void SubscribeToContext()
		{ FileSystemVShellDataContext.ContextInserted += fileHandler; FileSystemVShellDataContext.ContextDeleted += folderHandler;
		FileSystemVShellDataContext.ContextRefreshed += directoryHandler; FileSystemVShellDataContext.ShareChanged += shareHandler;
		FileSystemVShellDataContext.UserChanged += userHandler; FileSystemVShellDataContext.RoleChanged += roleHandler;
		FileSystemVShellDataContext.FileImageLoading += groupHandler; FileSystemVShellDataContext.FileImageSorting += lockHandler;
		FileSystemVShellDataContext.Deleting += sessionHandler; FileSystemVShellDataContext.AuditChanged += auditHandler;
		FileSystemVShellDataContext.QuotaChanged += quotaHandler; FileSystemVShellDataContext.BackupChanged += backupHandler;
		FileSystemVShellDataContext.FileInserted += restoreHandler; FileSystemVShellDataContext.FileUpdated += syncHandler;
		FileSystemVShellDataContext.FileDeleted += logHandler; FileSystemVShellDataContext.AlertChanged += alertHandler;
		FileSystemVShellDataContext.DataInserted += tagHandler; FileSystemVShellDataContext.DataUpdated += searchHandler;
		FileSystemVShellDataContext.FileLoading += indexHandler; FileSystemVShellDataContext.ExportChanged += exportHandler;
		FileSystemVShellDataContext.ImportChanged += importHandler; }

		/// <summary>
		/// Removes the same delegate instances. One call removes one attachment per event.
		/// </summary>
		public void UnsubscribeFromContext()
		{ FileSystemVShellDataContext.ContextInserted -= fileHandler; FileSystemVShellDataContext.ContextDeleted -= folderHandler;
		FileSystemVShellDataContext.ContextRefreshed -= directoryHandler; FileSystemVShellDataContext.ShareChanged -= shareHandler;
		FileSystemVShellDataContext.UserChanged -= userHandler; FileSystemVShellDataContext.RoleChanged -= roleHandler;
		FileSystemVShellDataContext.FileImageLoading -= groupHandler; FileSystemVShellDataContext.FileImageSorting -= lockHandler;
		FileSystemVShellDataContext.Deleting -= sessionHandler; FileSystemVShellDataContext.AuditChanged -= auditHandler;
		FileSystemVShellDataContext.QuotaChanged -= quotaHandler; FileSystemVShellDataContext.BackupChanged -= backupHandler;
		FileSystemVShellDataContext.FileInserted -= restoreHandler; FileSystemVShellDataContext.FileUpdated -= syncHandler;
		FileSystemVShellDataContext.FileDeleted -= logHandler; FileSystemVShellDataContext.AlertChanged -= alertHandler;
		FileSystemVShellDataContext.DataInserted -= tagHandler; FileSystemVShellDataContext.DataUpdated -= searchHandler;
		FileSystemVShellDataContext.FileLoading -= indexHandler; FileSystemVShellDataContext.ExportChanged -= exportHandler;
		FileSystemVShellDataContext.ImportChanged -= importHandler; }
		#endregion

		/// <summary>
		/// SecondaryItems and PrimaryItems are the override sources for FileTable and FolderTable;
		/// when they are null, those getters fall back to the data context.
		/// </summary>
		public IEnumerable<FileRecord8> SecondaryItems { get { return fileSource; } set { fileSource = value; } }
		public IEnumerable<ApplicationRecord> PrimaryItems { get { return folderSource; } set { folderSource = value; } }
	}
}
