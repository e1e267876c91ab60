/*
 * Holds the state behind a paged file grid as a WPF DependencyObject: the five column filter
 * criteria, the node for the current page, queues of items waiting to be inserted or removed, and
 * weak references to the page hosts showing it. A change to a criterion goes to OnFilterChanged,
 * which validates the value and calls BuildFilterExpression. That method joins the active criteria
 * into one query string, parses it, and assigns the result to Mode, whose setter calls Load. Edits
 * are queued by AttachItems and MarkForRemoval and then pushed to DataTable by CommitChanges or
 * undone by DiscardChanges. LoadRecords moves incoming records onto the dispatcher thread, and
 * NotifyItemsChanged updates itemCache and the visible hosts.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Linq;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

    public partial class FileGridView : DependencyObject, IPagedDocument
    {
		#region " Properties "

		#region " CurrentPageIndex "
		private int batchSize = 10;
		public int CurrentPageIndex { get { return batchSize; } set { batchSize = value; } }
		#endregion // CurrentPageIndex

		#region " PageWindow "
		private int pageWindow = 3;
		public int PageWindow { get { return pageWindow; } set { pageWindow = value; } }
		#endregion // PageWindow

		#region " PageStep "
		private int maxPageLoads = 3;
		public int PageStep { get { return maxPageLoads; } set { maxPageLoads = value; } }
		#endregion // PageStep

		#region " Title9 "
		public string Title9 { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
		#endregion // Title9

		#region " Name "
		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }
		#endregion // Name

		#region " Caption "
		public string Caption
		{
			get
			{
				// GetValue must run on the object's owning thread, so a call from another thread
				// is marshalled with a blocking Dispatcher.Invoke. The setter below does not
				// marshal, so it must be called on the owning thread.
				if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(new Func<object>(() => { return (string)GetValue(CaptionProperty); }));
				else return (string)GetValue(CaptionProperty);
			}
			set { SetValue(CaptionProperty, value); }
		}
		#endregion // Caption

		#region " Observers "
		/// <summary>
		/// Weak references to the page hosts that display this view.
		/// </summary>
		private List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// Assigning to this property has no effect, so the list created here stays the only
		/// observer list.
		/// </summary>
		public List<WeakReference> Observers { get { return observers; } set { } }
		#endregion // Observers

		#region " PageCount "
		private int recordCount = 0;
		public int ItemCount { get { return recordCount; } }

		#region " maxPages "
		/// <summary>
		/// It is used to assign the value of PageCount.
		/// </summary>
		private int maxPages = 0;
		#endregion // maxPages

		/// <summary>
		/// The getter marshals to the dispatcher the same way Caption does. The setter writes the
		/// dependency property only when the value differs, which avoids a change notification for
		/// an unchanged count. It updates maxPages on every assignment.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new Func<object>(() => { return (int)GetValue(PageCountProperty); }));
				else return (int)GetValue(PageCountProperty);
			}
			set
			{
				if (PageCount != value) SetValue(PageCountProperty, value);
				maxPages = value;
			}
		}
		#endregion // PageCount

		#region " IsLoaded "
		/// <summary>
		/// Assignments are ignored, and the value comes only from the IsLoadedProperty dependency
		/// property.
		/// </summary>
		public bool IsLoaded { get { return (bool)GetValue(IsLoadedProperty); } set { } }
		#endregion // IsLoaded

		#region " hasMorePages2 "
		private bool hasMorePages2 = false;
		#endregion // hasMorePages2

		#region " currentGroup "
		private SortableItemViewModel currentGroup = null;
		#endregion // currentGroup

		#region " hasMorePages "
		private bool hasMorePages = false;
		#endregion // hasMorePages

		#region " Groups "
		private ObservableCollection<SortableItemViewModel> groups = null;
		public ObservableCollection<SortableItemViewModel> Groups { get { return groups; } set { groups = value; } }
		#endregion // Groups

		#region " SecondaryGroups "
		private ObservableCollection<SortableItemViewModel> secondaryGroups = null;
		public ObservableCollection<SortableItemViewModel> SecondaryGroups { get { return secondaryGroups; } set { secondaryGroups = value; } }
		#endregion // SecondaryGroups

		#region " CanUndo and CanRedo "
		/// <summary>
		/// The value is true if it is not the last page; otherwise, false.
		/// </summary>
		public bool CanUndo { get { return !(groups == null || groups.Count == 0 || secondaryGroups == null || (hasMorePages && (secondaryGroups.Count == 0 || secondaryGroups[secondaryGroups.Count - 1].PageCount == groups.Count - 1))); } }

		/// <summary>
		/// The value is true if it is not the first page; otherwise, false.
		/// </summary>
		public bool CanRedo { get { if (groups == null || groups.Count == 0 || secondaryGroups == null || secondaryGroups.Count == 0 || (hasMorePages && groups.Count < pageWindow)) return false; else return secondaryGroups[0].PageCount > 0; } }
		#endregion // CanUndo, CanRedo

		#region " columns and rootNode "
		private List<FileNode> columns = null;
		/// <summary>
		/// The cache of the current page.
		/// </summary>
		private FileNode rootNode = null;
		#endregion // columns and rootNode

		#region " Query "
		public ItemFlushedHandler Query = null;
		#endregion // Query

		#region " SortedItems "
		public IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (columns == null)
					InitializeColumns(false);
				// When no columns exist yet, they are built on first use. The query is deferred,
				// so it reads whatever list columns holds when it is enumerated. Nodes with Order
				// 0, 2 and 1 come out in the order 2, 1, 0.
				return from d in columns orderby d.Order descending select d;
			}
		}
		#endregion // SortedItems

		#region " CurrentItem "
		public FileNode CurrentItem
		{
			get { return rootNode; }
			set
			{
				rootNode = value;
			}
		}
		#endregion // CurrentItem

		#region " DisplayFields "
		/// <summary>
		/// Data of the current page to be displayed.
		/// </summary>
		public FileNode[] DisplayFields
		{
			get
			{
				// When no page node is set, an empty array is returned instead of null, so callers
				// can always enumerate the result.
				if (rootNode == null) return new FileNode[0];
				else
				{
					List<FileNode> fss = new List<FileNode>();
					List<FileNode> laesp = new List<FileNode>();
					FileNode fsMe = null;
					// fieldPath collects the dotted names of object nodes seen since the last
					// group marker, for example "a.b.". It is used as a name prefix only when
					// hasMorePages2 is true.
					string fieldPath = "";
					foreach (FileNode afs in rootNode.Children)
					{
						FileNode fs = afs;
						// A group marker starts a new entry with an empty name. It also removes
						// the object-chain entries listed in laesp, so a chain that never reached
						// a non-object member is dropped from the output.
						if (fs.Expression is GroupMarker)
						{
							fsMe = new FileNode();
							fsMe.DisplayName = "";
							foreach (FileNode lfs in laesp)
								fss.Remove(lfs);
							laesp.Clear();
							fss.Add(fsMe);
							fieldPath = "";
						}
						else if ((!fs.IsObject && (fs.Previous == null || !fs.Previous.IsObject)))
						{
							FileNode nfs = new FileNode();
							// When hasMorePages2 is false, the prefix comes from the node's own
							// DataQuery.Path instead of the collected fieldPath.
							if (!hasMorePages2)
								nfs.DisplayName = fs.DataQuery.Path + fs.DisplayName;
							else nfs.DisplayName = fieldPath + fs.DisplayName;
							nfs.Value = fs.Value;
							fss.Add(nfs);
							fsMe = null;
							laesp.Clear();
						}
						else
						{
							// Consecutive object nodes are merged into a single entry, fsMe, with
							// a dotted name. The first node in the chain creates the entry and
							// records it in laesp, so a later group marker can remove it.
							if (fsMe == null)
							{
								fsMe = new FileNode();
								fsMe.DisplayName = fs.DisplayName;
								fss.Add(fsMe);
								laesp.Add(fsMe);
							}
							else
							{
								// Right after a group marker, the name is replaced rather than
								// extended, so the names of different groups are not joined.
								if (fs.Expression.Previous is GroupMarker)
									fsMe.DisplayName = fs.DisplayName;
								else fsMe.DisplayName = fsMe.DisplayName + "." + fs.DisplayName;
							}
							fsMe.Value = fs.Value;
							// An object node extends the path. A non-object node ends the chain,
							// and clearing laesp keeps the merged entry when the next group marker
							// arrives.
							if (fs.IsObject)
								fieldPath = fieldPath + fs.DisplayName + ".";
							else laesp.Clear();
						}
					}
					for (int i = 0; i < fss.Count; i++)
					{
						var fts = fss[i];
						// Split always returns at least one element, so a name without dots stays
						// as it is. For "a.b.c" the loop builds Format(a, Format(b, c)) from right
						// to left, using StringResources.MemberAccessFmt.
						var aea = fts.DisplayName.Split('.');
						if (aea.Length > 0)
						{
							string c2 = aea[aea.Length - 1];
							for (int k = 0; k < aea.Length - 1; k++)
								c2 = string.Format(StringResources.MemberAccessFmt, aea[aea.Length - 2 - k], c2);
							fts.DisplayName = c2;
						}
						// Only the final entry of the flat list is flagged IsLast.
						if (i == fss.Count - 1)
							fts.IsLast = true;
					}
					return fss.ToArray();
				}
			}
		}
		#endregion // DisplayFields

		#region " RootCount "
		/// <summary>
		/// The number of records of the current page.
		/// </summary>
		public int RootCount { get { if (rootNode == null) return 0; else return rootNode.PageCount; } }
		#endregion // RootCount

		#region " DataTable "
		/// <summary>
		/// The underlying datasource.
		/// </summary>
		public FileGridView.ExpressionQueryProvider<DataRecord4> DataTable
		{
			get
			{
				// The provider comes from the current page node, or from the first sorted column
				// when no page is loaded. Every read assigns Source again, so a new SourceRecords
				// value takes effect on the next access. When SourceRecords is null,
				// FileSystemSyncView.DataContext.Records is used.
				var c = rootNode != null ? rootNode.DataQuery as FileGridView.ExpressionQueryProvider<DataRecord4> : SortedItems.First().DataQuery as FileGridView.ExpressionQueryProvider<DataRecord4>;
				if (SourceRecords != null)
					c.Source = SourceRecords;
				else c.Source = FileSystemSyncView.DataContext.Records;
				return c;
			}
		}
		#endregion // DataTable

		#region " SourceRecords "
		private IEnumerable<DataRecord4> dataSource = null;
		public IEnumerable<DataRecord4> SourceRecords { get { return dataSource; } set { dataSource = value; } }
		#endregion // SourceRecords

		#region " SourceEntries "
		private IEnumerable<FileEntry7> extraSource = null;
		public IEnumerable<FileEntry7> SourceEntries { get { return extraSource; } set { extraSource = value; } }
		#endregion // SourceEntries

		#region " ActiveItems "
		ObservableCollection<DeclinedItemArgs> pendingItems = null;
		ObservableCollection<DeclinedItemArgs> removedItems = null;
		#endregion // ActiveItems

		#region " SelectedFilter "
		public FilterExpression SelectedFilter = null;
		#endregion // SelectedFilter
		#endregion // Properties

		#region " Constructors "
		/// <summary>
		/// Class constructor
		/// </summary>
		public FileGridView()
		{
			// These assignments set dependency properties, so they run on the constructing thread.
			// SortableItemViewModel.Reset is a static call made before this instance creates its
			// own group collection.
			Title9 = "FileSys";
			Name = "FileMediaStream " + StringResources.Table;
			Caption = "FileMediaStream";

			SortableItemViewModel.Reset();
			groups = new ObservableCollection<SortableItemViewModel>();
		}
		#endregion // Constructors

		#region " Methods "
		#region " Others "
		public void InitializeColumns(bool force = false)
		{
			// Each call replaces columns with a new list, so column nodes from earlier calls are
			// no longer referenced here.
			columns = new List<FileNode>();

			FileNode cfs;

			List<FileNode> fsl1 = new List<FileNode>();
			cfs = new FileNode(
				new ColumnFilteredQuery<DataRecord4>(new string[] { }),
				new FileIdSortStep<DataRecord4>(false, false, false),
				0
			);
			fsl1.Add(cfs);

			cfs = new FileNode(
				new AscendingSecondStringQuery<DataRecord4>(new string[] { "FileID" }),
				new FileIdFlags<DataRecord4>(true, false, false),
				0
			);
			columns.Add(cfs);

			cfs = new FileNode(
				new AscendingThirdStringQuery<DataRecord4>(new string[] { "FileID" }),
				new MediaDescriptionSortStep<DataRecord4>(true, false, false),
				1
			);
			columns.Add(cfs);

			cfs = new FileNode(
				new NullableDoubleSortQuery<DataRecord4>(new string[] { "FileID" }),
				new MediaRatingSortRule<DataRecord4>(true, true, false),
				2
			);
			columns.Add(cfs);
		}

		#region " NameOfFile "
		FilterCriterion nameFilter = null;
		public FilterCriterion NameFilter
		{
			get
			{
				// The criterion is created once, on first read, and reads columns, so columns must
				// be populated before this property is first used. Its ValueChanged callback sends
				// every edit to OnFilterChanged, and it uses the text operator set.
				if (nameFilter == null)
				{
					nameFilter = new FilterCriterion(
						this,
						"NameOfFile",
						QueryParser.GetResourceString("__1325259344", "NameOfFile"),
						columns[3]
					);
					nameFilter.DataType = "String";
					nameFilter.ValueChanged = (param) => { OnFilterChanged(param); };
					nameFilter.Rules = QueryParser.textOperators;
				}
				return nameFilter;
			}
		}
		#endregion // NameOfFile

		#region " FileSize "
		FilterCriterion sizeFilter = null;
		public FilterCriterion SizeFilter
		{
			get
			{
				if (sizeFilter == null)
				{
					// The size criterion is numeric and uses range operators. OnFilterChanged
					// checks its values as long integers.
					sizeFilter = new FilterCriterion(
						this,
						"FileSize",
						QueryParser.GetResourceString("__446967716", "FileSize"),
						columns[4]
					);
					sizeFilter.DataType = "Numeric";
					sizeFilter.ValueChanged = (param) => { OnFilterChanged(param); };
					sizeFilter.Rules = QueryParser.rangeOperators;
				}
				return sizeFilter;
			}
		}
		#endregion // FileSize

		#region " FileExt "
		FilterCriterion extFilter = null;
		public FilterCriterion ExtFilter
		{
			get
			{
				if (extFilter == null)
				{
					extFilter = new FilterCriterion(
						this,
						"FileExt",
						QueryParser.GetResourceString("__1301504490", "FileExt"),
						columns[5]
					);
					extFilter.DataType = "String";
					extFilter.ValueChanged = (param) => { OnFilterChanged(param); };
					extFilter.Rules = QueryParser.textOperators;
				}
				return extFilter;
			}
		}
		#endregion // FileExt

		#region " CreateTime "
		FilterCriterion createFilter = null;
		public FilterCriterion CreateFilter
		{
			get
			{
				if (createFilter == null)
				{
					// Both date criteria use range operators. OnFilterChanged checks their values
					// with DateTime.TryParse.
					createFilter = new FilterCriterion(
						this,
						"CreateTime",
						QueryParser.GetResourceString("__1124629653", "CreateTime"),
						columns[8]
					);
					createFilter.DataType = "DateTime";
					createFilter.ValueChanged = (param) => { OnFilterChanged(param); };
					createFilter.Rules = QueryParser.rangeOperators;
				}
				return createFilter;
			}
		}
		#endregion // CreateTime

		#region " LastWrite "
		FilterCriterion lastWriteFilter = null;
		public FilterCriterion LastWriteFilter
		{
			get
			{
				if (lastWriteFilter == null)
				{
					lastWriteFilter = new FilterCriterion(
						this,
						"LastWrite",
						QueryParser.GetResourceString("_1879829469", "LastWrite"),
						columns[17]
					);
					lastWriteFilter.DataType = "DateTime";
					lastWriteFilter.ValueChanged = (param) => { OnFilterChanged(param); };
					lastWriteFilter.Rules = QueryParser.rangeOperators;
				}
				return lastWriteFilter;
			}
		}
		#endregion // LastWrite

		#region " IsDirty "
		/// <summary>
		/// Returns true on every read.
		/// </summary>
		public bool IsDirty { get { return true; } }
		#endregion // IsDirty

		FilterCriterion[] filters = null;
		public FilterCriterion[] Slots
		{
			get
			{
				// The array is built once, in a fixed order. Reading it creates all five criteria,
				// if they do not exist yet.
				if (filters == null)
					filters = new FilterCriterion[]
					{
						NameFilter,
						SizeFilter,
						ExtFilter,
						CreateFilter,
						LastWriteFilter,
					};
				return filters;
			}
		}

		#region " BuildFilterExpression "
		public Action Changed { get; set; }
		/// <summary>
		/// Builds the filter expression from the active column criteria.
		/// </summary>
		private void BuildFilterExpression()
		{
			// Each criterion is first read through its property, which creates it if needed, and
			// then through its field. Only criteria that are active and not empty add their
			// expression, each followed by " && ".
			string filter = "";
			if (NameFilter.IsActive && !nameFilter.IsEmpty)
				filter += nameFilter.FilterExpression + " && ";
			if (SizeFilter.IsActive && !sizeFilter.IsEmpty)
				filter += sizeFilter.FilterExpression + " && ";
			if (ExtFilter.IsActive && !extFilter.IsEmpty)
				filter += extFilter.FilterExpression + " && ";
			if (CreateFilter.IsActive && !createFilter.IsEmpty)
				filter += createFilter.FilterExpression + " && ";
			if (LastWriteFilter.IsActive && !lastWriteFilter.IsEmpty)
				filter += lastWriteFilter.FilterExpression + " && ";

			if (!string.IsNullOrWhiteSpace(filter))
			{
				// TrimEnd removes trailing spaces and ampersands, so "A && B && " becomes "A &&
				// B".
				filter = filter.TrimEnd(" &".ToCharArray());
				MediaCriteria2 s = new MediaCriteria2();
				FilterExpression item = s;
				List<QueryToken> symbols = new List<QueryToken>();
				List<QueryToken> children = null;
				QueryToken tl = new RootToken();
				int count = 0;
				int tokenLength = 0;
				int node;
				bool error = false;
				// SkipWhitespace reports the length of the leading whitespace through tokenLength,
				// so parsing starts after it.
				QueryParser.SkipWhitespace(0, filter, null, true, ref tokenLength);

				count += tokenLength;
				// QueryToken.Mode is static, so strict mode applies to all parsing from this point
				// on, not just to this call.
				QueryToken.Mode = QueryToken.ParseMode.Strict;
				// Each successful ParseToken appends its tokens, moves count to the last token's
				// Offset plus tokenLength, and moves item to the first token's Successor. A failed
				// parse sets error and nulls s, which ends the loop. The loop also ends once item
				// becomes null or the text is used up.
				while (count < filter.Length && error == false && item != null)
				{
					if (item.ParseToken(count, filter, tl, out tokenLength, out children, out node))
					{
						symbols.AddRange(children);
						count = children[children.Count - 1].Offset + tokenLength;
						item = (error == true) ? null : children[0].Successor;
					}
					else
					{
						error = true;
						s = null;
					}
				}
				// The new expression is adopted only if parsing did not fail, item ends back at s,
				// and s is active. The old expression's cache entry is removed before Mode is
				// replaced, and the Mode setter then reloads. When the check fails, Mode keeps its
				// previous value.
				if (s != null && item == s && s.IsActive)
				{
					if (Mode != null)
						DataTable.RemoveCacheEntry(Mode);
					Mode = s;
				}
			}
			else Mode = null;

			// Changed fires on every path, including a failed parse that leaves Mode unchanged.
			Changed?.Invoke();
		}
		#endregion // BuildFilterExpression
		public void Flush()
		{
			// All five criteria return to an empty value, no selected rule, active and empty. The
			// resets run while FilterCriterion.SuppressNotifications is set, and the flag is
			// cleared before Mode is reset.
			FilterCriterion.SuppressNotifications = true;
			NameFilter.FilterValue = "";
			nameFilter.SelectedRule = null;
			nameFilter.IsActive = true;
			nameFilter.IsEmpty = true;
			SizeFilter.FilterValue = "";
			sizeFilter.SelectedRule = null;
			sizeFilter.IsActive = true;
			sizeFilter.IsEmpty = true;
			ExtFilter.FilterValue = "";
			extFilter.SelectedRule = null;
			extFilter.IsActive = true;
			extFilter.IsEmpty = true;
			CreateFilter.FilterValue = "";
			createFilter.SelectedRule = null;
			createFilter.IsActive = true;
			createFilter.IsEmpty = true;
			LastWriteFilter.FilterValue = "";
			lastWriteFilter.SelectedRule = null;
			lastWriteFilter.IsActive = true;
			lastWriteFilter.IsEmpty = true;
			FilterCriterion.SuppressNotifications = false;

			// Setting Mode to null runs Load(null) and clears Title, so the view reloads with no
			// filter.
			Mode = null;

			Changed?.Invoke();
		}
		#region " OnFilterChanged "
		/// <summary>
		/// The event handler of the column items.
		/// </summary>
		/// <param name="criterion"></param>
		private void OnFilterChanged(FilterCriterion criterion)
		{
			// The name and extension criteria need no value check, so their changes rebuild the
			// expression directly.
			if (criterion == nameFilter)
			{
				BuildFilterExpression();
			}
			else if (criterion == sizeFilter)
			{
				// The size check depends on the rule. Without a rule whose name contains "range",
				// the value must be blank or parse as a long. With a range rule, it must be
				// exactly two comma-separated longs: "10,20" is valid, while "10" and "10,x" are
				// not. A blank value is always valid.
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range"))
				{
					long l;
					sizeFilter.IsActive = (string.IsNullOrWhiteSpace(sizeFilter.FilterValue) || long.TryParse(sizeFilter.FilterValue, out l));
				}
				else if (!string.IsNullOrWhiteSpace(sizeFilter.FilterValue))
				{
					var t = sizeFilter.FilterValue.Split(',');
					if (t.Length != 2) sizeFilter.IsActive = false;
					else
					{
						var error = false;
						long l;
						foreach (var arg in t)
						{
							error = !long.TryParse(arg, out l);
							if (error) break;
						}
						sizeFilter.IsActive = !error;
					}
				}
				else sizeFilter.IsActive = true;
				// Display carries the error word only while the value is invalid.
				sizeFilter.Display = sizeFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;

				// Invalid input does not rebuild the expression, so the previously applied Mode
				// stays in effect until the value becomes valid or empty.
				if (criterion.IsActive || criterion.IsEmpty)
				{
					BuildFilterExpression();
				}
			}
			else if (criterion == extFilter)
			{
				BuildFilterExpression();
			}
			else if (criterion == createFilter)
			{
				// Uses the same rules as the size check, with DateTime.TryParse in place of
				// long.TryParse, so the accepted date formats follow the current culture.
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range"))
				{
					DateTime t;
					createFilter.IsActive = (string.IsNullOrWhiteSpace(createFilter.FilterValue) || DateTime.TryParse(createFilter.FilterValue, out t));
				}
				else if (!string.IsNullOrWhiteSpace(createFilter.FilterValue))
				{
					var t = createFilter.FilterValue.Split(',');
					if (t.Length != 2) createFilter.IsActive = false;
					else
					{
						var error = false;
						DateTime dt;
						foreach (var arg in t)
						{
							error = !DateTime.TryParse(arg, out dt);
							if (error) break;
						}
						createFilter.IsActive = !error;
					}
				}
				else createFilter.IsActive = true;
				createFilter.Display = createFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;

				if (criterion.IsActive || criterion.IsEmpty)
				{
					BuildFilterExpression();
				}
			}
			else if (criterion == lastWriteFilter)
			{
				// Applies the same date and range validation to the last-write criterion.
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range"))
				{
					DateTime t;
					lastWriteFilter.IsActive = (string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue) || DateTime.TryParse(lastWriteFilter.FilterValue, out t));
				}
				else if (!string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue))
				{
					var t = lastWriteFilter.FilterValue.Split(',');
					if (t.Length != 2) lastWriteFilter.IsActive = false;
					else
					{
						var error = false;
						DateTime dt;
						foreach (var arg in t)
						{
							error = !DateTime.TryParse(arg, out dt);
							if (error) break;
						}
						lastWriteFilter.IsActive = !error;
					}
				}
				else lastWriteFilter.IsActive = true;
				lastWriteFilter.Display = lastWriteFilter.IsActive ? null : StringResources.QueryValueErrorMsgWord;

				if (criterion.IsActive || criterion.IsEmpty)
				{
					BuildFilterExpression();
				}
			}
		}
		#endregion // OnFilterChanged
		public void Reload3()
		{
		}

		public void Unload()
		{
		}

		#endregion // Others

		#region " Data manipulation "

		#region " CommitChanges "
		/// <summary>
		/// Commit is called on every item. Only items that are not yet persisted are queued with
		/// InsertOnSubmit, and each is then marked persisted, so committing the same item again
		/// does not insert it twice.
		/// </summary>
		void QueueInsert(DeclinedItemArgs pending)
		{
			pending.Commit();
			if (!pending.IsPersisted)
			{
				DataTable.InsertOnSubmit(pending.Record as DataRecord4);
				pending.IsPersisted = true;
				pending.State = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Inserts the modifications in the cache into the database.
		/// </summary>
		public void CommitChanges(bool silent)
		{
			// When the sync view is initialized and the table cannot be written, nothing is
			// committed and the change flags stay set. The foreach casts each sorted item to
			// DeclinedItemArgs.
			if (FileSystemSyncView.IsInitialized && !DataTable.CanWrite) return;
			foreach (var fs in groups)
			{
				if (fs.SortedItems == null || fs.SortedItems.Count == 0) continue;

				foreach (DeclinedItemArgs item in fs.SortedItems)
				{
					QueueInsert(item);
				}
			}
			if (pendingItems != null)
			{
				foreach (DeclinedItemArgs item in pendingItems)
				{
					QueueInsert(item);
				}
			}
			// The pending queue is dropped after its items are queued. A later AttachItems creates
			// a new collection.
			pendingItems = null;

			if (removedItems != null)
			{
				// Only persisted items are queued for removal. Items that were never persisted are
				// dropped with the list and never reach the table.
				foreach (var pending in removedItems)
				{
					if (pending.IsPersisted)
						DataTable.RemoveOnSubmit(pending.Record as DataRecord4);
				}
				removedItems = null;
			}

			FileSystemSyncView.ChangesSaved = true;

			DeclinedItemArgs.HasChanges = false;
		}

		#endregion // CommitChanges

		#region " ClearPending "
		/// <summary>
		/// Cancels all pending modifications.
		/// </summary>
		public void ClearPending()
		{
			// Empties the collection but keeps the instance, unlike CommitChanges, which sets the
			// field to null.
			if (pendingItems != null)
				pendingItems.Clear();
		}
		#endregion // ClearPending

		#region " PurgeAddedItems "
		public void PurgeAddedItems()
		{
			// This method works on each group's Items, whereas commit and discard work on
			// SortedItems.
			if (pendingItems != null)
				pendingItems.Clear();
			foreach (var fs in groups)
			{
				// Unsaved items that are not removed are flagged removed and taken off each
				// group. The query is materialised first because the collection is changed inside
				// the loop.
				DeclinedItemArgs[] purgedItems = (from d in fs.Items
											 where d.IsRemoved == false && d.IsPersisted == false
											 select d).ToArray();
				foreach (var ri in purgedItems)
				{
					ri.IsRemoved = true;
					fs.Items.Remove(ri);
				}
			}
		}
		#endregion // PurgeAddedItems

		#region " DiscardChanges "
		/// <summary>
		/// Give up the pending operations on the local cache.
		/// </summary>
		public void DiscardChanges(bool silent)
		{
			// Uses the same write guard as CommitChanges, so nothing is undone on a read-only
			// table.
			if (FileSystemSyncView.IsInitialized && !DataTable.CanWrite) return;
			if (removedItems != null)
			{
				foreach (var item in removedItems)
				{
					item.IsMarkedForDeletion = false;
				}
				removedItems = null;
			}

			// Remove all insert-queued items.
			if (pendingItems != null)
			{
				// The query is copied to an array first because the collection is changed inside
				// the loop. Persisted items stay in the pending queue.
				var laeci = (from d in pendingItems
							 where d.IsPersisted == false
							 select d).ToArray();
				foreach (var ci in laeci)
				{
					var insertedItem = ci;
					pendingItems.Remove(insertedItem);
				}
			}

			foreach (var fs in groups)
			{
				if (fs.SortedItems == null || fs.SortedItems.Count == 0) continue;

				var laeci = (from d in fs.SortedItems
							 where d.IsPersisted == false
							 select d).ToArray();
				foreach (var ci in laeci)
				{
					var insertedItem = ci;
					fs.SortedItems.Remove(insertedItem);
				}
			}
			DeclinedItemArgs.HasChanges = false;
		}
		#endregion // DiscardChanges

		#region " HasPendingItems "
		/// <summary>
		/// Whether there are pending insertions of the new items.
		/// </summary>
		public bool HasPendingItems
		{
			get
			{
				// True as soon as the pending queue has an item or any group has a non-empty
				// SortedItems. The loop returns at the first such group.
				if (pendingItems != null && pendingItems.Count > 0) return true;
				else
					foreach (var fs in groups)
					{
						if (fs.SortedItems == null || fs.SortedItems.Count == 0) continue;

						return true;
					}
				return false;
			}
		}
		#endregion // HasPendingItems

		#region " GetAllItems "
		/// <summary>
		/// Returns all pending items.
		/// </summary>
		/// <returns></returns>
		public DeclinedItemArgs[] GetAllItems()
		{
			List<DeclinedItemArgs> lami = new List<DeclinedItemArgs>();
			// Group items come first and skip any item also held in pendingItems, and the pending
			// items follow. An item held in both places therefore appears once.
			foreach (var fs in groups)
			{
				if (fs.SortedItems != null)
				{
					foreach (DeclinedItemArgs item in fs.SortedItems)
					{
						var pending = item;
						if (pendingItems == null || !pendingItems.Contains(pending)) lami.Add(pending);
					}
				}
			}
			if (pendingItems != null)
			{
				foreach (DeclinedItemArgs item in pendingItems)
				{
					var pending = item;
					lami.Add(pending);
				}
			}
			return lami.ToArray();
		}
		#endregion // GetAllItems

		#region " AttachItems "
		/// <summary>
		/// Inserts the items in the cache.
		/// </summary>
		/// <param name="items"></param>
		public void AttachItems(DeclinedItemArgs[] items)
		{
			// With no active page, items go to the pending queue. Otherwise they go to the active
			// page's Items. A non-removed item is added only when no item with the same FileId is
			// already there, and it is given DataTable as its provider.
			if (ActivePage == null)
			{
				foreach (var item in items)
				{
					if (pendingItems == null)
						pendingItems = new ObservableCollection<DeclinedItemArgs>();
					if (!item.IsRemoved)
					{
						if (pendingItems.Where((d) => d.FileId == item.FileId).Count() == 0)
						{
							item.Provider = DataTable;
							pendingItems.Add(item);
						}
					}
					else
					{
						// Removed items are cached by their FileId as a string. When the key
						// already exists, only the cached item's Record is replaced.
						DeclinedItemArgs sc;
						if (!itemCache.TryGetValue(item.FileId.ToString(), out sc))
							itemCache.Add(item.FileId.ToString(), item);
						else sc.Record = item.Record;
					}
				}
			}
			else
			{
				foreach (var item in items)
				{
					if (ActivePage.Items == null)
						ActivePage.Items = new ObservableCollection<DeclinedItemArgs>();
					if (!item.IsRemoved)
					{
						if (ActivePage.Items.Where((d) => d.FileId == item.FileId).Count() == 0)
						{
							item.Provider = DataTable;
							ActivePage.Items.Add(item);
						}
					}
					else
					{
						DeclinedItemArgs sc;
						// In the page branch, a removed item that is cached for the first time is
						// also added to the page's items.
						if (!itemCache.TryGetValue(item.FileId.ToString(), out sc))
						{
							itemCache.Add(item.FileId.ToString(), item);
							ActivePage.Items.Add(item);
						}
						else sc.Record = item.Record;
					}
				}
			}
		}
		#endregion // AttachItems

		#region " NotifyItemsChanged "
		/// <summary>
		/// Updates the cache wherever the items is inserted, updated, or deleted.
		/// </summary>
		/// <param name="items"></param>
		public void NotifyItemsChanged(DeclinedItemArgs[] items)
		{
			foreach (var item in items)
			{
				var record = item.Record;
				// Upserts itemCache by the record's FileId string, so a later notification for the
				// same id replaces the earlier item.
				if (itemCache.ContainsKey(record.FileId.ToString()))
					itemCache[record.FileId.ToString()] = item;
				else itemCache.Add(record.FileId.ToString(), item);
				item.Provider = DataTable;

				var uc = item.Record.ChangeType == ChangeKind.Added;
				var dc = item.Record.ChangeType == ChangeKind.Deleted;
				var ic = item.Record.ChangeType == ChangeKind.Modified;
				// Only Added, Deleted and Modified changes reach the hosts. Any other change type
				// updates only the cache and the provider.
				if (uc || dc || ic)
				{
					foreach (var wr in Observers)
					{
						// Collected weak references are skipped but stay in the list. Hosts that
						// are not visible receive nothing.
						if (!wr.IsAlive || wr.Target == null) continue;

						var dt = wr.Target as PageHost;
						if (dt != null && dt.IsVisible)
						{
							// Added and Deleted changes go to the host's visible active page
							// through ApplyChange. Modified changes go to the host through
							// AddItem.
							if (uc || dc)
							{
								if (dt.ActivePage != null && dt.ActivePage.IsVisible)
									dt.ActivePage.ApplyChange(item, uc, dc);
							}
							else dt.AddItem(item);
						}
					}
				}
			}
		}
		#endregion // NotifyItemsChanged

		#region " HasRemovedItems "
		/// <summary>
		/// Whether the item set contains any removed item.
		/// </summary>
		public bool HasRemovedItems { get { return removedItems != null && removedItems.Count > 0; } }
		#endregion // HasRemovedItems

		#region " MarkForRemoval "
		/// <summary>
		/// It adds a new item to be removed.
		/// </summary>
		/// <param name="Item"></param>
		public void MarkForRemoval(DeclinedItemArgs Item)
		{
			// Only persisted items are flagged for deletion, but every item is queued.
			// CommitChanges later removes only the persisted ones.
			if (Item.IsPersisted) Item.IsMarkedForDeletion = true;
			if (removedItems == null) removedItems = new ObservableCollection<DeclinedItemArgs>();
			removedItems.Add(Item);
		}
		#endregion // MarkForRemoval
		#region " LoadRecords "
		public void LoadRecords(RecordBase[] records)
		{
			// A call from another thread re-invokes this method on the dispatcher and blocks until
			// it finishes. Every record is cast to DataRecord4, so any other record type throws
			// InvalidCastException.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
			}
			else
			{
				List<DeclinedItemArgs> lar = new List<DeclinedItemArgs>();
				foreach (var d in records)
				{
					var record = (DataRecord4)d;
					DeclinedItemArgs item;
					if (record.ChangeType == ChangeKind.Added)
						item = CreatePageItem(record);
					else
					{
						// A record that is not added and whose FileId is not cached is skipped.
						// The other records are still collected and notified.
						if (!itemCache.TryGetValue(record.FileId.ToString(), out item))
							continue;
					}
					// Each collected item is flagged as changed, and the static HasChanges flag is
					// set for the whole view.
					item.IsChanged = true;
					DeclinedItemArgs.HasChanges = true;
					lar.Add(item);
				}
				NotifyItemsChanged(lar.ToArray());
			}
		}
		#endregion // LoadRecords
		#endregion // Data manipulation

		#region " Condition-based Query "
		#region " Title "
		/// <summary>
		/// The condition-based query text.
		/// </summary>
		public string Title
		{
			get
			{
				// Both accessors go through DataTable, so each read or write also resets the
				// provider's Source.
				return DataTable.FilterText;
			}
			set
			{
				DataTable.FilterText = value;
			}
		}
		#endregion // Title

		#region " Mode "
		/// <summary>
		/// Quick search criteria.
		/// </summary>
		public FilterExpression Mode
		{
			get { return SelectedFilter; }
			set
			{
				// The value is stored in the public SelectedFilter field, and a load runs on every
				// assignment. When the value is null, Load(null) runs before Title is cleared.
				SelectedFilter = value;
				if (value != null)
				{
					Load(SelectedFilter);
				}
				else
				{
					Load(null);
					Title = "";
				}
			}
		}
		#endregion // Mode
		#endregion // Condition-based Query
		#endregion // Methods
	}


}
