/*
 * Holds the state behind a paged, filterable file-system document and serves it to views.
 * FileSystemSyncView.IsInitialized selects the record mode: ColumnDescriptor when set, AuditRecord
 * otherwise. Every data access goes through ApplicationSource or FileSource, which take the query
 * source of the active or first field and bind it to the supplied items or the shared data
 * context. Edits are staged before they are settled: AddItems and MarkForDeletion fill pending
 * lists, and CommitInserts or RollbackChanges resolve them. ApplyRecordStates moves incoming
 * record changes onto the dispatcher thread, matches them to cached entries, and
 * NotifyItemsChanged pushes them to live PageHost listeners.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
    using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;

	public partial class ChainHost : System.Windows.DependencyObject, IPagedDocument
	{
		#region Fields

		/// <summary>
		/// Backs PageSize, with a default of 10 entries.
		/// </summary>
		private int fetchSize = 10;
		/// <summary>
		/// Backs CurrentPageIndex. CanGoPrevious also uses it as a threshold: once reachedEnd is
		/// set and fewer categories than this are loaded, going back is disabled.
		/// </summary>
		private int maxWindowSize = 3;
		private int fetchCount = 3;

		/// <summary>
		/// Listeners are held weakly, so a closed view can still be collected. NotifyItemsChanged
		/// skips dead references and any target that is not a PageHost.
		/// </summary>
		private List<WeakReference> viewListeners = new List<WeakReference>();

		private int totalItemCount = 0;
		/// <summary>
		/// Mirrors the last value passed to the PageCount setter, even when the dependency property
		/// itself was left unchanged.
		/// </summary>
		private int maxTotalPages = 0;

		/// <summary>
		/// Stays null until BuildFields runs; OrderedFields builds it on first read.
		/// </summary>
		private System.Collections.Generic.List<FileNode> fieldList = null;
		private FileNode activeNode = null;
		public ConnectHandler Owner = null;
		private FilterCriterion[] commands = null;
		/// <summary>
		/// When set, FileSource binds to these records instead of the data context's AuditRecords
		/// on each read.
		/// </summary>
		private System.Collections.Generic.IEnumerable<AuditRecord> fileEntries = null;
		/// <summary>
		/// When set, ApplicationSource binds to these descriptors instead of the data context's
		/// ColumnDescriptors on each read.
		/// </summary>
		private System.Collections.Generic.IEnumerable<ColumnDescriptor> folderEntries = null;

		/// <summary>
		/// Holds entries added while no category is current; it is created on the first such add.
		/// CommitInserts resets it to null, while ClearPendingAdds only empties it.
		/// </summary>
		private ObservableCollection<FileEntry3> pendingItems = null;

		/// <summary>
		/// Holds entries recorded by MarkForDeletion. On commit, only the visible ones are sent for
		/// deletion; on rollback, their IsDeleted flags are cleared.
		/// </summary>
		private ObservableCollection<FileEntry3> deletedItems = null;

		public FilterExpression Filter = null;

		/// <summary>
		/// Chooses the name prefix for plain columns in VisibleFields: the query source path when
		/// false, the running group prefix when true.
		/// </summary>
		private Boolean hasMorePages = false;

		private ItemListModel2 currentPage = null;

		private Boolean reachedEnd = false;

		/// <summary>
		/// Created empty in the constructor. HasAnyEntries, CommitInserts, PurgeDeleted,
		/// RollbackChanges and GetAllItems iterate it without a null check, so the Categories
		/// setter must not be given null.
		/// </summary>
		private ObservableCollection<ItemListModel2> categoryList;

		/// <summary>
		/// Starts null and is only assigned through FilteredPages. While it is null, CanGoNext
		/// returns false and CanGoPrevious can only return false.
		/// </summary>
		private ObservableCollection<ItemListModel2> rowIndexList;

		private Action refreshCallback;

		#endregion Fields

		#region Constructors

		public ChainHost()
		{
			this.Prefix = "FileSys";
			this.Name = "FileLibraryHandler " + StringResources.Table;
			this.Caption = "FileLibraryHandler";

			ItemListModel2.Reset();

			this.categoryList = new ObservableCollection<ItemListModel2>();
		}

		#endregion Constructors

		#region Properties

		public int PageSize
		{
			get { return fetchSize; }
			set { fetchSize = value; }
		}

		public int CurrentPageIndex
		{
			get { return maxWindowSize; }
			set { maxWindowSize = value; }
		}

		public int PageSpan
		{
			get { return fetchCount; }
			set { fetchCount = value; }
		}

		public string Prefix
		{
			get { return (string)base.GetValue(PrefixProperty); }
			set { base.SetValue(PrefixProperty, value); }
		}

		public string Name
		{
			get { return (string)base.GetValue(NameProperty); }
			set { base.SetValue(NameProperty, value); }
		}

		/// <summary>
		/// The getter marshals the read through Dispatcher.Invoke when called off the owning
		/// thread. The setter does not, so it must run on the thread that created this object.
		/// </summary>
		public string Caption
		{
			get
			{
				DispatcherOperationCallback procedure = arg => base.GetValue(__1601966735Property);
				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(procedure, new object[] { null });
				return (string)procedure(null);
			}
			set { base.SetValue(__1601966735Property, value); }
		}

		public System.Collections.Generic.List<WeakReference> ViewListeners
		{
			get { return viewListeners; }
			set { }
		}

		public int RowCount
		{
			get { return totalItemCount; }
		}

		public int PageCount
		{
			get
			{
				DispatcherOperationCallback procedure = arg => (int)GetValue(PageCountProperty);
				if (!this.Dispatcher.CheckAccess()) return (int)this.Dispatcher.Invoke(procedure, new object[] { null });
				return (int)procedure(null);
			}
			// SetValue runs only when the value changes, which avoids a redundant property-change
			// notification, but maxTotalPages is updated either way. The comparison reads
			// PageCount through the marshalling getter.
			set
			{
				if (this.PageCount != value) SetValue(PageCountProperty, value);
				maxTotalPages = value;
			}
		}

		public Boolean IsAscending
		{
			get { return (Boolean)base.GetValue(__711777139Property); }
			set { }
		}

		public ObservableCollection<ItemListModel2> Categories
		{
			get { return categoryList; }
			set { categoryList = value; }
		}

		public ObservableCollection<ItemListModel2> FilteredPages
		{
			get { return this.rowIndexList; }
			set { this.rowIndexList = value; }
		}

		/// <summary>
		/// This is false when no categories are loaded, or when the end has been reached with fewer
		/// than maxWindowSize categories. Otherwise it requires a first filtered page whose
		/// PageCount is above 0. Example: 5 categories, reachedEnd false, rowIndexList[0].PageCount
		/// 2 gives true; a PageCount of 0 gives false.
		/// </summary>
		public Boolean CanGoPrevious
		{
			get
			{
				return !(categoryList == null || categoryList.Count == 0 || (reachedEnd && categoryList.Count < maxWindowSize)) ? (this.rowIndexList != null && this.rowIndexList.Count > 0 && this.rowIndexList[0].PageCount > 0) : false;
			}
		}

		/// <summary>
		/// Requires loaded categories and a non-null rowIndexList. Before the end is reached, that
		/// alone gives true. After it, the result is true only if the last filtered page's
		/// PageCount differs from categoryList.Count - 1. Example: 4 categories and a last
		/// PageCount of 3 gives false, 2 gives true; an empty rowIndexList gives false.
		/// </summary>
		public Boolean CanGoNext
		{
			get
			{
				return !(categoryList == null || categoryList.Count == 0) && this.rowIndexList != null && (!reachedEnd || (!(rowIndexList.Count == 0) && !(rowIndexList[rowIndexList.Count - 1].PageCount == categoryList.Count - 1)));
			}
		}

		/// <summary>
		/// Builds the fields without the summary column on first use, then yields them with the
		/// highest SortOrder first.
		/// </summary>
		public IOrderedEnumerable<FileNode> OrderedFields
		{
			get
			{
				if (fieldList == null) BuildFields(false);
				return fieldList.OrderByDescending(field => field.SortOrder);
			}
		}

		public FileNode ActiveField
		{
			get { return activeNode; }
			set { activeNode = value; }
		}

		/// <summary>
		/// Produces fresh FileNode copies named for display and leaves the active node's children
		/// untouched. Group runs are folded into one dotted name, and each name is then rewritten
		/// with MemberAccessFmt. Returns an empty array when there is no active field.
		/// </summary>
		public FileNode[] VisibleFields
		{
			get
			{
				if (activeNode == null) return new FileNode[] { };

				List<FileNode> sortDescriptions = new List<FileNode>();
				List<FileNode> group_columns = new List<FileNode>();
				FileNode lastID = null;
				string group_prefix = "";

				foreach (FileNode column in activeNode.Children)
				{
					// A GroupMarker starts a new empty-named slot and drops any group placeholders
					// still pending from the previous run.
					if (column.Container is GroupMarker)
					{
						lastID = new FileNode();
						lastID.DisplayName = "";

						foreach (FileNode column2 in group_columns)
						{
							sortDescriptions.Remove(column2);
						}
						group_columns.Clear();
						sortDescriptions.Add(lastID);

						group_prefix = "";
					}
					else if (!column.IsGroup
						&& (column.ParentNode == null || !column.ParentNode.IsGroup))
					{
						// A plain column outside any group is copied with either its source path
						// or the current group prefix in front of its name, and it ends any open
						// group run.
						FileNode cloned = new FileNode();

						if (!hasMorePages)
							cloned.DisplayName = column.QuerySource.Path + column.DisplayName;
						else
							cloned.DisplayName = group_prefix + column.DisplayName;
						cloned.Format = column.Format;
						sortDescriptions.Add(cloned);

						lastID = null;
						group_columns.Clear();
					}
					else
					{
						// The first column of a group run creates a placeholder named after
						// itself. Later columns replace that name when their container's parent is
						// a GroupMarker, and otherwise append to it. Example: "Owner" followed by
						// "Id" gives "Owner.Id".
						if (lastID == null)
						{
							lastID = new FileNode();
							lastID.DisplayName = column.DisplayName;
							sortDescriptions.Add(lastID);
							group_columns.Add(lastID);
						}
						else
						{
							if (column.Container.ParentNode is GroupMarker)
								lastID.DisplayName = column.DisplayName;
							else
								lastID.DisplayName = lastID.DisplayName + "." + column.DisplayName;
						}
						lastID.Format = column.Format;

						// A non-group column closes the run. A group column extends the prefix, so
						// "Owner" makes the prefix "Owner." for later plain columns.
						if (!column.IsGroup)
							group_columns.Clear();
						else
							group_prefix = group_prefix + column.DisplayName + ".";
					}
				}

				for (int i = 0; i < sortDescriptions.Count; i++)
				{
					FileNode item = sortDescriptions[i];
					// Folds from the right. Example: "A.B.C" starts as "C", becomes Format(fmt,
					// "B", "C"), then becomes Format(fmt, "A", that result).
					string[] parts = item.DisplayName.Split('.');
					if (parts.Length > 0)
					{
						string str = parts[parts.Length - 1];
						for (int j = 0; j < (parts.Length - 1); j++)
						{
							str = string.Format(StringResources.MemberAccessFmt, parts[(parts.Length - 2) - j], str);
						}
						item.DisplayName = str;
					}

					// Only the final entry is flagged, so a consumer can tell where the list ends.
					if (i == sortDescriptions.Count - 1)
						item.IsLast = true;
				}
				return sortDescriptions.ToArray();
			}
		}

		public int CurrentOffset
		{
			get
			{
				if (activeNode == null) return 0;

				return activeNode.PageCount;
			}
		}

		/// <summary>
		/// Read this only in ColumnDescriptor mode, where BuildFields creates sources of that type.
		/// Otherwise the as cast yields null and the Source assignment throws. Each read rebinds
		/// Source, so a change to AppItems takes effect on the next access.
		/// </summary>
		public FilterableSource<ColumnDescriptor> ApplicationSource
		{
			get
			{
				FilterableSource<ColumnDescriptor> collection = (activeNode != null) ? activeNode.QuerySource as FilterableSource<ColumnDescriptor> : this.OrderedFields.First().QuerySource as FilterableSource<ColumnDescriptor>;
				if (AppItems != null)
					collection.Source = AppItems;
				else
					collection.Source = FileSystemVShellDataContext.Instance.ColumnDescriptors;
				return collection;
			}
		}

		/// <summary>
		/// The AuditRecord counterpart of ApplicationSource, under the same rule: the chosen query
		/// source must be of this record type, or the Source assignment throws. Each read rebinds
		/// Source to FileItems or to the sync view's AuditRecords.
		/// </summary>
		public FilterableSource<AuditRecord> FileSource
		{
			get
			{
				FilterableSource<AuditRecord> collection = (activeNode != null) ? activeNode.QuerySource as FilterableSource<AuditRecord> : this.OrderedFields.First().QuerySource as FilterableSource<AuditRecord>;
				if (FileItems != null)
					collection.Source = FileItems;
				else
					collection.Source = FileSystemSyncView.DataContext.AuditRecords;
				return collection;
			}
		}

		public Boolean IsEditable
		{
			get { return false; }
		}

		public FilterCriterion[] Commands
		{
			get
			{
				if (commands == null) commands = new FilterCriterion[0];
				return commands;
			}
		}

		public Action RefreshRequested
		{
			get => refreshCallback;
			set => refreshCallback = value;
		}

		public IEnumerable<AuditRecord> FileItems
		{
			get
			{
				return fileEntries;
			}

			set
			{
				fileEntries = value;
			}
		}

		public IEnumerable<ColumnDescriptor> AppItems
		{
			get
			{
				return folderEntries;
			}

			set
			{
				folderEntries = value;
			}
		}

		/// <summary>
		/// Counts pending additions and any category whose SecondaryView holds an entry. A
		/// category's Items collection is not considered.
		/// </summary>
		public Boolean HasAnyEntries
		{
			get
			{
				if (pendingItems != null && pendingItems.Count > 0) return true;

				foreach (ItemListModel2 grand in categoryList)
				{
					if (grand.SecondaryView == null || grand.SecondaryView.Count == 0) continue;
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Only staged deletions count here; pending additions do not.
		/// </summary>
		public Boolean HasPendingChanges
		{
			get
			{
				return deletedItems != null && deletedItems.Count > 0;
			}
		}

		public string FolderPath
		{
			// Both directions go through the mode's source property, so each access also rebinds
			// that source's Source.
			get { return !FileSystemSyncView.IsInitialized ? FileSource.ExpressionText : ApplicationSource.ExpressionText; }
			set
			{
				if (!FileSystemSyncView.IsInitialized)
					FileSource.ExpressionText = value;
				else
					ApplicationSource.ExpressionText = value;
			}
		}

		public FilterExpression CurrentNode
		{
			get { return Filter; }
			// Both branches reapply the filter and reset paging. Clearing the filter also empties
			// FolderPath, which writes through the source of the current mode.
			set
			{
				Filter = value;
				if (value != null)
				{
					ApplyFilter(Filter);
				}
				else
				{
					ApplyFilter(null);
					FolderPath = "";
				}
			}
		}

		/// <summary>
		/// Static and shared by all instances. Each assignment turns the filter into criteria text
		/// for the current mode and appends it to SelectionSummary. Example: setting X and then Y
		/// yields Format(AndOperator.Format, X-text, Y-text), so criteria keep accumulating until
		/// SelectionSummary is reset.
		/// </summary>
		public static FilterExpression SelectedNode
		{
			get
			{
				return defaultFilter;
			}
			set
			{
				defaultFilter = value;
				string criteria = null;
				if (!FileSystemSyncView.IsInitialized)
					criteria = FilterableSource<AuditRecord>.AddCriteria(value);
				else
					criteria = FilterableSource<ColumnDescriptor>.AddCriteria(value);
				if (String.IsNullOrEmpty(SelectionSummary))
					SelectionSummary = criteria;
				else
				{
					AndOperator andOperator = new AndOperator();
					SelectionSummary = String.Format(andOperator.Format, SelectionSummary, criteria);
				}
			}
		}

		public static string SelectionSummary { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Replaces the field list. ColumnDescriptor mode gets seven nodes, or eight when
		/// includeSummary is true; AuditRecord mode gets five, and includeSummary has no effect
		/// there. The two single-key nodes are gathered into sortColumns, which feeds the
		/// field-list and summary sources.
		/// </summary>
		public void BuildFields(Boolean includeSummary = false)
		{
			this.fieldList = new List<FileNode>();

			FileNode column;
			List<FileNode> sortColumns = new List<FileNode>();

			if (FileSystemSyncView.IsInitialized)
			{
				column = new FileNode(new ColumnFilteredSource<ColumnDescriptor>(new string[] { "FileID" }), new ApplicationIdSortRule<ColumnDescriptor>(false, false, false), 0);
				fieldList.Add(column);
				sortColumns.Add(column);
				column = new FileNode(new ColumnSourceAppId<ColumnDescriptor>(new string[] { "ApplicationID" }), new FileIdSortRule<ColumnDescriptor>(false, false, false), 1);
				fieldList.Add(column);
				sortColumns.Add(column);
				column = new FileNode(new ColumnSourceCompositeKey<ColumnDescriptor>(new string[] { "ApplicationID", "FileID" }), new AssocWeightSortStep<ColumnDescriptor>(true, true, false), 2);
				fieldList.Add(column);
				column = new FileNode(new ColumnSourceCompositeIndex<ColumnDescriptor>(new string[] { "ApplicationID", "FileID" }), new CmdLineParametersSortStep<ColumnDescriptor>(true, false, false), 3);
				fieldList.Add(column);
				column = new FileNode(new ColumnSourceCompositeOrdered<ColumnDescriptor>(new string[] { "ApplicationID", "FileID" }), new ChainNodeBuilder<ColumnDescriptor>(true, true, false), 4, true);
				fieldList.Add(column);

				fieldList.Add(new FileNode(new ColumnSourceFieldList<ColumnDescriptor>(sortColumns.ToArray()), new ApplicationRefNode<ColumnDescriptor>(false, false, false), 5));
				fieldList.Add(new FileNode(new ColumnSourceFieldListAlt<ColumnDescriptor>(sortColumns.ToArray()), new ColumnRuleFieldListAlt<ColumnDescriptor>(false, false, false), 6));
				if (includeSummary) fieldList.Add(new FileNode(new ColumnSourceSummary(sortColumns.ToArray()), new ColumnRuleSummary<ColumnDescriptor>(), 7));
			}
			else
			{
				column = new FileNode(new ColumnFilteredSource<AuditRecord>(new string[] { "FileID" }), new ApplicationIdSortRule<AuditRecord>(false, false, false), 0);
				fieldList.Add(column);
				sortColumns.Add(column);
				column = new FileNode(new ColumnSourceAppId<AuditRecord>(new string[] { "ApplicationID" }), new FileIdSortRule<AuditRecord>(false, false, false), 1);
				fieldList.Add(column);
				sortColumns.Add(column);
				column = new FileNode(new ColumnSourceCompositeKey<AuditRecord>(new string[] { "ApplicationID", "FileID" }), new AssocWeightSortStep<AuditRecord>(true, true, false), 2);
				fieldList.Add(column);
				column = new FileNode(new ColumnSourceCompositeIndex<AuditRecord>(new string[] { "ApplicationID", "FileID" }), new CmdLineParametersSortStep<AuditRecord>(true, false, false), 3);
				fieldList.Add(column);
				column = new FileNode(new ColumnSourceCompositeOrdered<AuditRecord>(new string[] { "ApplicationID", "FileID" }), new ChainNodeBuilder<AuditRecord>(true, true, false), 4, true);
				fieldList.Add(column);
			}
		}

		private void ParseFilter()
		{
			string user_command = "";
			if (!String.IsNullOrWhiteSpace(user_command))
			{
				user_command = user_command.TrimEnd(" &".ToCharArray());
				ApplicationCriteria tree = new ApplicationCriteria();
				FilterExpression current = tree;

				List<QueryToken> queryExpressions = new List<QueryToken>();
				List<QueryToken> lastExpressions = null;

				QueryToken emptyQuery = new RootToken();

				int split = 0;
				int delta = 0;
				QueryParser.SkipWhitespace(0, user_command, null, true, ref delta);
				split += delta;

				QueryToken.Mode = QueryToken.ParseMode.Strict;

				int end;
				Boolean error = false;

				while (split < user_command.Length && !error && current != null)
				{
					if (current.ParseToken(split, user_command, emptyQuery, out delta, out lastExpressions, out end))
					{
						queryExpressions.AddRange(lastExpressions);
						split = lastExpressions[lastExpressions.Count - 1].Offset + delta;
						current = error ? null : lastExpressions[0].Successor;
					}
					else
					{
						error = true;
						tree = null;
					}
				}

				if (tree != null && current == tree && tree.IsActive)
				{
					if (CurrentNode != null)
					{
						if (!FileSystemSyncView.IsInitialized)
							FileSource.RemoveCriteria(CurrentNode);
						else
							ApplicationSource.RemoveCriteria(CurrentNode);
					}
					CurrentNode = tree;
				}
			}
			else CurrentNode = null;
			RefreshRequested?.Invoke();
		}

		/// <summary>
		/// Clearing CurrentNode reapplies an unfiltered view and empties FolderPath before
		/// listeners are told to refresh.
		/// </summary>
		public void ResetSelection()
		{
			FilterCriterion.SuppressNotifications = true;
			FilterCriterion.SuppressNotifications = false;
			this.CurrentNode = null;
			RefreshRequested?.Invoke();
		}

		public void OnNavigationHook()
		{
		}

		public void OnShutdownHook()
		{
		}

		/// <summary>
		/// Copies the ids onto the record before queuing it. Only entries not yet visible are
		/// queued; they are then marked visible and compact, so a later commit does not insert them
		/// again.
		/// </summary>
		private void QueueInsert(FileEntry3 column)
		{
			column.CopyIdsToEntity();

			if (!column.IsVisible)
			{
				if (!FileSystemSyncView.IsInitialized)
					FileSource.InsertOnSubmit(column.Record);
				else
					ApplicationSource.InsertOnSubmit(column.Record as ColumnDescriptor);
				column.IsVisible = true;
				column.DisplayMode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Returns without any change when the current mode's source cannot be modified. Otherwise
		/// it queues inserts from every category view and then from pending items, queues deletions
		/// of visible marked entries, and finally flags the changes as saved.
		/// </summary>
		public void CommitInserts(bool submitDeletions)
		{
			if ((FileSystemSyncView.IsInitialized && !ApplicationSource.CanModify) || (!FileSystemSyncView.IsInitialized && !FileSource.CanModify)) return;
			foreach (ItemListModel2 _grand in categoryList)
			{
				if (_grand.SecondaryView == null || _grand.SecondaryView.Count == 0) continue;
				foreach (FileEntry3 item in _grand.SecondaryView)
				{
					QueueInsert(item);
				}
			}

			// Pending additions that no category view holds are queued the same way; then the
			// list is dropped, while the entries on page 0 remain in its category view.
			if (pendingItems != null)
			{
				foreach (FileEntry3 column in pendingItems)
				{
					QueueInsert(column);
				}
			}
			pendingItems = null;

			if (deletedItems != null)
			{
				foreach (FileEntry3 item in deletedItems)
				{
					FileEntry3 column = item;
					if (column.IsVisible)
					{
						if (!FileSystemSyncView.IsInitialized)
							FileSource.DeleteOnSubmit15(column.Record);
						else
							ApplicationSource.DeleteOnSubmit15(column.Record as ColumnDescriptor);
					}
				}
				deletedItems = null;
			}

			// Set only after every insert and delete has been queued, so an early return above
			// leaves both flags as they were.
			FileSystemSyncView.ChangesSaved = true;
			FileEntry3.IsGlobalModified = false;
		}

		/// <summary>
		/// Keeps the same collection instance, so anything bound to it sees the items removed.
		/// </summary>
		public void ClearPendingAdds()
		{
			if (pendingItems != null) pendingItems.Clear();
		}

		/// <summary>
		/// Clears pending additions. It then drops, from each category's Items, the entries that
		/// are visible but not loaded, setting IsLoaded first. Matches are copied with ToArray so
		/// the ObservableCollection is not modified while it is being enumerated.
		/// </summary>
		public void PurgeDeleted()
		{
			if (pendingItems != null) pendingItems.Clear();

			foreach (ItemListModel2 grand in categoryList)
			{
				FileEntry3[] widths = (from _width in grand.Items
									   where !_width.IsLoaded && _width.IsVisible
									   select _width).ToArray();

				foreach (FileEntry3 width in widths)
				{
					width.IsLoaded = true;
					grand.Items.Remove(width);
				}
			}
		}

		/// <summary>
		/// Returns without any change under the same CanModify guard as CommitInserts. Marked
		/// entries get IsDeleted reset, and entries never made visible are removed from pending
		/// items and category views. Visible entries stay.
		/// </summary>
		public void RollbackChanges(bool submitDeletions)
		{
			if ((FileSystemSyncView.IsInitialized && !ApplicationSource.CanModify) || (!FileSystemSyncView.IsInitialized && !FileSource.CanModify)) return;
			if (deletedItems != null)
			{
				foreach (FileEntry3 item in deletedItems)
				{
					FileEntry3 width = item;
					width.IsDeleted = false;
				}

				deletedItems = null;
			}

			if (pendingItems != null)
			{
				FileEntry3[] widths = (from _width in pendingItems
									   where !_width.IsVisible
									   select _width).ToArray();

				foreach (FileEntry3 item in widths)
				{
					FileEntry3 width = item;
					pendingItems.Remove(width);
				}
			}

			foreach (ItemListModel2 grand in categoryList)
			{
				if (grand.SecondaryView == null || grand.SecondaryView.Count == 0) continue;
				FileEntry3[] widths = (from _width in grand.SecondaryView
									   where !_width.IsVisible
									   select _width).ToArray();

				foreach (FileEntry3 item in widths)
				{
					FileEntry3 width = item;
					grand.SecondaryView.Remove(width);
				}
			}

			FileEntry3.IsGlobalModified = false;
		}

		/// <summary>
		/// Returns category entries first and pending entries last. An entry held both in a
		/// category view and in pending items is skipped in the first pass, so it appears only
		/// once.
		/// </summary>
		public FileEntry3[] GetAllItems()
		{
			List<FileEntry3> widths = new List<FileEntry3>();

			FileEntry3 width;

			foreach (ItemListModel2 grand in categoryList)
			{
				if (grand.SecondaryView == null) continue;
				foreach (var item in grand.SecondaryView)
				{
					width = item;
					if (pendingItems == null || !pendingItems.Contains(width))
						widths.Add(width);
				}
			}

			if (pendingItems != null)
			{
				foreach (var item in pendingItems)
				{
					width = item;
					widths.Add(width);
				}
			}

			return widths.ToArray();
		}

		/// <summary>
		/// Entries that are not loaded are added once per distinct Record (compared with ==) and
		/// are given the current mode's source as Repository. Loaded entries are cached under
		/// "FileId:ApplicationId", for example "12:3". A repeated key only refreshes the cached
		/// Record.
		/// </summary>
		public void AddItems(FileEntry3[] Items)
		{
			FileEntry3 cached;
			// With no current category, new unloaded entries collect in pendingItems and loaded
			// ones only enter the cache.
			if (CurrentCategory == null)
			{
				foreach (var item in Items)
				{
					if (pendingItems == null) pendingItems = new ObservableCollection<FileEntry3>();
					if (!item.IsLoaded)
					{
						if (pendingItems.Where(entry => entry.Record == item.Record).Count() == 0)
						{
							if (!FileSystemSyncView.IsInitialized)
								item.Repository = FileSource;
							else
								item.Repository = ApplicationSource;
							pendingItems.Add(item);
						}
					}
					else
					{
						if (!itemCache.TryGetValue(item.FileId.ToString() + ":" + item.ApplicationId.ToString(), out cached))
							itemCache.Add(item.FileId.ToString() + ":" + item.ApplicationId.ToString(), item);
						else
						{
							cached.Record = item.Record;
						}
					}
				}
			}
			else
			{
				foreach (var item in Items)
				{
					if (CurrentCategory.Items == null) CurrentCategory.Items = new ObservableCollection<FileEntry3>();
					if (!item.IsLoaded)
					{
						if (CurrentCategory.Items.Where(entry => entry.Record == item.Record).Count() == 0)
						{
							if (!FileSystemSyncView.IsInitialized)
								item.Repository = FileSource;
							else
								item.Repository = ApplicationSource;
							CurrentCategory.Items.Add(item);
						}
					}
					else
					{
						// With a current category, a loaded entry is appended to its Items only
						// the first time its key is seen.
						if (!itemCache.TryGetValue(item.FileId.ToString() + ":" + item.ApplicationId.ToString(), out cached))
						{
							itemCache.Add(item.FileId.ToString() + ":" + item.ApplicationId.ToString(), item);
							CurrentCategory.Items.Add(item);
						}
						else
						{
							cached.Record = item.Record;
						}
					}
				}
			}
		}

		/// <summary>
		/// Upserts each entry in the cache under "Name2:Label" taken from its record, then gives it
		/// the current mode's repository. Added or modified entries go to each live loaded
		/// PageHost's loaded CurrentCategory, and removed entries go to the PageHost itself. Other
		/// kinds only update the cache.
		/// </summary>
		public void NotifyItemsChanged(FileEntry3[] Items)
		{
			foreach (var item in Items)
			{
				FileRecord11 entity = item.Record;
				if (itemCache.ContainsKey(entity.Name2.ToString() + ":" + entity.Label.ToString()))
					itemCache[entity.Name2.ToString() + ":" + entity.Label.ToString()] = item;
				else
					itemCache.Add(entity.Name2.ToString() + ":" + entity.Label.ToString(), item);

				if (!FileSystemSyncView.IsInitialized)
					item.Repository = FileSource;
				else
					item.Repository = ApplicationSource;

				bool added = item.Record.Kind == ChangeKind.Added;
				bool modified = item.Record.Kind == ChangeKind.Modified;
				bool removed = item.Record.Kind == ChangeKind.Removed;

				if (added || modified || removed)
					foreach (WeakReference reference in ViewListeners)
					{
						// Checks IsAlive and Target separately, because the target can be
						// collected between the two reads.
						if (!reference.IsAlive || reference.Target == null) continue;

						PageHost reference_Field = reference.Target as PageHost;
						if (reference_Field != null && reference_Field.IsLoaded)
						{
							if (added || modified)
							{
								if (reference_Field.CurrentCategory != null
								   && reference_Field.CurrentCategory.IsLoaded)
									reference_Field.CurrentCategory.OnEntryChanged(item, added, modified);
							}
							else
								reference_Field.OnEntryRemoved(item);
						}
					}
			}
		}

		/// <summary>
		/// IsDeleted is set only for visible entries, but every entry is recorded. CommitInserts
		/// later deletes only those still visible.
		/// </summary>
		public void MarkForDeletion(FileEntry3 Item)
		{
			if (Item.IsVisible) Item.IsDeleted = true;
			if (deletedItems == null) deletedItems = new ObservableCollection<FileEntry3>();
			deletedItems.Add(Item);
		}

		/// <summary>
		/// Re-invokes itself synchronously on the dispatcher thread when called from another
		/// thread, so the cache and the listeners are only touched on that thread. The foreach
		/// casts each element to AuditRecord, which throws for any other RecordBase.
		/// </summary>
		public void ApplyRecordStates(RecordBase[] status)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action<RecordBase[]>(ApplyRecordStates), new object[] { status });
				return;
			}

			List<FileEntry3> widths = new List<FileEntry3>();

			foreach (AuditRecord entity in status)
			{
				FileEntry3 width;
				if (entity.Kind != ChangeKind.Added)
				{
					// A non-added record missing from the cache is skipped. The rest of the batch
					// is still passed to NotifyItemsChanged.
					if (!itemCache.TryGetValue(String.Concat(entity.Name2.ToString(), ":", entity.Label.ToString()), out width))
						continue;
				}
				else
				{
					// Added records get a fresh entry, which NotifyItemsChanged then caches.
					width = new FileEntry3(entity);
				}
				// Every collected entry is flagged modified, along with the global flag, before
				// notification.
				width.IsModified = true;
				FileEntry3.IsGlobalModified = true;
				widths.Add(width);
			}

			NotifyItemsChanged(widths.ToArray());
		}

		/// <summary>
		/// Because SelectedNode appends to the static summary, the returned text holds every
		/// earlier criterion joined by AND, not only this expression.
		/// </summary>
		public string BuildSelectionSummary(FilterExpression expression)
		{
			SelectedNode = expression;
			return SelectionSummary;
		}

		public FileNode FindField(string fieldName)
		{
			return null;
		}

		/// <summary>
		/// Reapplies the current filter, which may be null, to refresh the view.
		/// </summary>
		public void UpdateNodeView()
		{
			ApplyFilter(Filter);
		}

		#endregion Methods

		#region IPagedDocument

		/// <summary>
		/// The explicit interface members only forward to public members here. The interface names
		/// differ from the targets: CanUndo reads CanGoNext, CanRedo reads CanGoPrevious, Flush
		/// calls ResetSelection, and Mode maps to CurrentNode.
		/// </summary>
		void IPagedDocument.Reload()
		{
			UpdateNodeView();
		}

		FileNode IPagedDocument.CurrentItem
		{
			get { return ActiveField; }
			set { ActiveField = value; }
		}

		void IPagedDocument.Flush()
		{
			ResetSelection();
		}

		FilterExpression IPagedDocument.Mode
		{
			get { return CurrentNode; }
			set { CurrentNode = value; }
		}

		bool IPagedDocument.CanUndo
		{
			get { return CanGoNext; }
		}

		string IPagedDocument.GetKeyFor(FilterExpression expression)
		{
			return BuildSelectionSummary(expression);
		}

		FileNode IPagedDocument.FindItem(string fieldName)
		{
			return FindField(fieldName);
		}

		List<WeakReference> IPagedDocument.Observers
		{
			get { return ViewListeners; }
			set { ViewListeners = value; }
		}

		FilterCriterion[] IPagedDocument.Slots
		{
			get { return Commands; }
		}

		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems
		{
			get { return OrderedFields; }
		}

		bool IPagedDocument.CanRedo
		{
			get { return CanGoPrevious; }
		}

		void IPagedDocument.LoadRecords(RecordBase[] status)
		{
			ApplyRecordStates(status);
		}

		/// <summary>
		/// The interface's CurrentPageIndex reads and writes PageSize, not this class's
		/// CurrentPageIndex property.
		/// </summary>
		int IPagedDocument.CurrentPageIndex
		{
			get { return PageSize; }
			set { PageSize = value; }
		}

		Action IPagedDocument.Changed
		{
			get { return RefreshRequested; }
			set { RefreshRequested = value; }
		}

		bool IPagedDocument.IsDirty
		{
			// Reads IsEditable, so it always returns false.
			get { return IsEditable; }
		}

		int IPagedDocument.ItemCount
		{
			get { return RowCount; }
		}

		/// <summary>
		/// Reads and writes the mode-dependent FolderPath, so each access rebinds the current
		/// source.
		/// </summary>
		string IPagedDocument.Title
		{
			get { return FolderPath; }
			set { FolderPath = value; }
		}

		void IPagedDocument.AddPage(IPageSource page)
		{
			LoadPageItems(page);
		}

		IPageSource[] IPagedDocument.GetAllPages()
		{
			return GetPages();
		}

		IDocumentEntity[] IPagedDocument.GetDocuments()
		{
			return TakeItems();
		}

		IPageSource IPagedDocument.LastPage
		{
			get { return CurrentCategory; }
		}

		/// <summary>
		/// Passes the flag straight to ClearCache.
		/// </summary>
		void IPagedDocument.SetAutoSave(bool enabled)
		{
			ClearCache(enabled);
		}

		#endregion IPagedDocument
	}
}
