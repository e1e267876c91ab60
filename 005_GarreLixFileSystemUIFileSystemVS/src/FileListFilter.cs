/*
 * Loads file entries from a query source into pages of RemoteItem wrappers for a WPF view, and
 * supplies the query classes that order and filter those entries. LoadPages fills each page at
 * once. TryLoadPages creates empty pages on the dispatcher thread and stores their entry query in
 * Entries, which AddPage later turns into items. Both resume from the PageKey of the last page, so
 * successive calls append pages after the entries already paged. Pinned entries and GetEntry
 * results share one static cache of wrappers keyed by label, so every instance reuses the same
 * wrapper for a label until SetAutoSave clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Security.Permissions;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;

using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region DataSource classes declaration
	public partial class FileListFilter : DependencyObject, IPagedDocument
	{
		#region Dependency properties
		public static readonly DependencyProperty SortFieldProperty = DependencyProperty.Register("SortField", typeof(string), typeof(FileListFilter), new UIPropertyMetadata(null));
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileListFilter), new UIPropertyMetadata(null));
		public static readonly DependencyProperty Title11Property = DependencyProperty.Register("Title11", typeof(string), typeof(FileListFilter), new UIPropertyMetadata(null));
		/// <summary>
		/// The change callback copies each new value of the dependency property into the PageCount
		/// member, which LoadPages and TryLoadPages compare with pages.Count to stop loading.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = 
			DependencyProperty.Register("PageCount", typeof(int), typeof(FileListFilter), new UIPropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { (o as FileListFilter).PageCount = (int)e.NewValue; }));
		/// <summary>
		/// Defaults to true, which makes newly built pages start with their PageIndex slot Hidden
		/// rather than Visible.
		/// </summary>
		public static readonly DependencyProperty DescendingProperty = DependencyProperty.Register("Descending", typeof(bool), typeof(FileListFilter), new UIPropertyMetadata(true));
		#endregion Dependency properties

		#region Commands
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListFilter));
		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListFilter));
		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileListFilter));
		public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileListFilter));
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListFilter));
		#endregion Commands

		private static FilterExpression sharedFilter = null;
		/// <summary>
		/// Static, so one cache serves every FileListFilter instance; keys are Label.ToString() of
		/// the entry, and the shown code empties it only in SetAutoSave.
		/// </summary>
		private static Dictionary<string, RemoteItem> entryCache = new Dictionary<string, RemoteItem>();

		#region Pageing structures properties

		/// <summary>
		/// Returns false when there is no usable source, when enough pages exist, or when the
		/// source runs out; returns true when access is denied or when a full run of __76946864
		/// pages was built and pages.Count is still below __1359961684.
		/// </summary>
		private bool LoadPages(out bool _AccessGranted)
		{
			_AccessGranted = true;
			bool _validdata = (FileSystemSyncView.IsInitialized || (DataSource != null));
			if (!_validdata || (pages.Count == PageCount)) return false;
			EMailItem page;
			IFileEntry prevItem = null;
			List<IFileEntry> li;
			IEnumerable<FileEntry2> qe;
			RemoteItem vitem;

			// PageKey holds the last entry of a page (set below), so the next Enumerate call is
			// made relative to the last entry already paged rather than from the start.
			if ((pages != null) && (pages.Count > 0)) prevItem = pages[pages.Count - 1].PageKey;

			int d;
			// Builds at most __76946864 pages per call; each pass asks the source for a fresh
			// batch starting after prevItem.
			for (d = 0; d < __76946864; d++)
			{
				li = new List<IFileEntry>();
				qe = DataSource.Enumerate(prevItem, out _AccessGranted);
				// Access denial returns true at once, leaving any pages built in earlier passes in
				// place.
				if (!_AccessGranted) return true;
				// CurrentPageIndex is used as the batch size here, so a page never holds more than
				// that many entries.
				qe = qe.Take(CurrentPageIndex);
				foreach (FileEntry2 p in qe) li.Add(p);
				if (li.Count == 0) return false;

				page = new EMailItem();
				page.IsLoaded = true;
				// Set before pages.Add, so this is the page's zero-based position: the first page
				// gets 0, which is what the merge of items below tests for.
				page.PageCount = pages.Count;
				prevItem = li[li.Count - 1];
				page.PageVisibleIndex = PageIndex;
				// Only the slot for PageIndex is set; Descending true gives Hidden, false gives
				// Visible.
				page.PageVisibility[PageIndex] = Descending ? EMailItem.VisibilityState.Hidden : EMailItem.VisibilityState.Visible;
				page.Folder = Folder;
				page.DataSource = this;
				// FirstItem and LastItem are new wrappers built from the raw batch, not the cached
				// ones, and they include entries that are later left out as deleted offline.
				page.LastItem = new RemoteItem(prevItem);
				page.FirstItem = new RemoteItem(li[0]);
				page.Items = new ObservableCollection<RemoteItem>();

				foreach (IFileEntry _item in li)
				{
					// Pinned entries reuse the cached wrapper for their label and only swap in the
					// fresh entry, so a view bound to that wrapper keeps the same object across
					// reloads; unpinned entries get a new wrapper each time.
					if (((RecordBase)_item).IsPinned)
					{
						if (entryCache.TryGetValue(_item.Label.ToString(), out vitem))
							vitem.Item = _item;
						else
						{
							vitem = new RemoteItem(_item);
							entryCache.Add(_item.Label.ToString(), vitem);
						}
					}
					else
						vitem = new RemoteItem(_item);

					vitem.page = page;
					vitem._Tag = DataSource;
					// Entries flagged deleted offline are still wrapped, and cached if pinned, but
					// are not shown on the page.
					if (!vitem.ItemDeletedOffline)
						page.Items.Add(vitem);
				}

				// Only the first page receives the extra items; Contains keeps a wrapper already
				// added from the batch, such as a cached pinned one, from appearing twice.
				if ((page.PageCount == 0) && (items != null))
				{
					page.ChildItems = items;
					foreach (RemoteItem cp in items)
					{
						vitem = cp;
						if (!vitem.ItemDeletedOffline && !page.Items.Contains(vitem))
							page.Items.Add(vitem);
					}
				}
				pages.Add(page);
				page.PageKey = prevItem;
				// A batch shorter than __867230143 means the source has no more entries, so
				// loading stops and reports false.
				if (li.Count < __867230143) return false;
			}
			return (d == __76946864) && (pages.Count < __1359961684);
		}

		/// <summary>
		/// Same paging rules and return values as LoadPages, but no RemoteItem wrappers are built
		/// here; each page keeps the lazy query in Entries for AddPage.
		/// </summary>
		private bool TryLoadPages(out bool _AccessGranted)
		{
			_AccessGranted = true;
			bool _validdata = (FileSystemSyncView.IsInitialized || (DataSource != null));
			if (!_validdata || (pages.Count == PageCount)) return false;
			IFileEntry prevItem = null;
			IEnumerable<FileEntry2> qe;
			EMailItem page_item;

			// Like LoadPages this resumes from PageKey, since pages built here get their items
			// only later, in AddPage.
			if ((pages != null) && (pages.Count > 0)) prevItem = pages[pages.Count - 1].PageKey;
			int d;
			for (d = 0; d < __76946864; d++)
			{
				int c = 0;
				// Page creation and insertion go through the dispatcher helpers, so this method
				// can run off the UI thread while pages stays UI-owned.
				page_item = CreatePageOnUi();
				qe = DataSource.Enumerate(prevItem, out _AccessGranted);
				if (!_AccessGranted) return true;
				qe = qe.Take(CurrentPageIndex);
				// An empty first result ends loading with false; the page just created is then not
				// added to pages.
				if (qe.FirstOrDefault() == null) return false;
				page_item.Entries = qe;
				// This pass only counts the batch and finds its last entry for PageKey; the items
				// themselves are built when AddPage enumerates Entries again.
				foreach (FileEntry2 p in qe)
				{
					prevItem = p;
					c++;
				}

				// The page enters pages with an empty Items collection, so the view sees it before
				// its entries are loaded.
				AddPageOnUi(page_item);

				page_item.PageKey = prevItem;
				if (c < __867230143) return false;
			}
			return (d == __76946864) && (pages.Count < __1359961684);
		}

		private EMailItem CreatePageOnUi()
		{
			// Off the owning thread, Invoke runs this same method synchronously on the dispatcher
			// thread and returns the page it built there.
			if (!this.Dispatcher.CheckAccess()) return (EMailItem)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePageOnUi));
			else
				return new EMailItem();
		}

		private void AddPageOnUi(EMailItem page)
		{
			// Marshals to the dispatcher thread the same way, so pages and the page's properties
			// are only changed on that thread.
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(new AddPageDelegate(AddPageOnUi), page);
			else
			{
				// Taken before pages.Add, giving the page its zero-based position, as in
				// LoadPages.
				page.PageCount = pages.Count;
				page.PageVisibleIndex = PageIndex;
				page.PageVisibility[PageIndex] = Descending ? EMailItem.VisibilityState.Hidden : EMailItem.VisibilityState.Visible;
				page.Folder = Folder;
				page.DataSource = this;
				page.Items = new ObservableCollection<RemoteItem>();
				pages.Add(page);
			}
		}

		/// <summary>
		/// Fills a page built by TryLoadPages; IsLoaded makes repeat calls return at once, and it
		/// is set before the Entries check, so a page with no Entries stays marked loaded and
		/// empty.
		/// </summary>
		public void AddPage(IPageSource page)
		{
			if (page.IsLoaded)
				return;
			EMailItem pageItem = page as EMailItem;
			pageItem.IsLoaded = true;
			List<IFileEntry> lst = new List<IFileEntry>();

			if (pageItem.Entries == null)
				return;

			// Enumerating Entries runs the stored query again; the wrapping rules below match
			// those in LoadPages.
			foreach (FileEntry2 p in pageItem.Entries)
				lst.Add(p);
			RemoteItem vitem;
			foreach (IFileEntry d in lst)
			{
				if (((RecordBase)d).IsPinned)
				{
					if (entryCache.TryGetValue(d.Label.ToString(), out vitem))
						vitem.Item = d;
					else
					{
						vitem = new RemoteItem(d);
						entryCache.Add(d.Label.ToString(), vitem);
					}
				}
				else
					vitem = new RemoteItem(d);

				vitem.page = pageItem;
				vitem._Tag = DataSource;
				if (!vitem.ItemDeletedOffline)
					pageItem.Items.Add(vitem);
			}

			// Unlike LoadPages, FirstItem and LastItem come from the shown wrappers, so they are
			// skipped when every entry was deleted offline or the batch was empty.
			if (pageItem.Items.Count > 0)
			{
				pageItem.FirstItem = pageItem.Items[0];
				pageItem.LastItem = pageItem.Items[pageItem.Items.Count - 1];
			}
			// The first page (PageCount 0) also gets the extra items, each added only once.
			if ((pageItem.PageCount == 0) && (items != null))
			{
				pageItem.ChildItems = items;
				foreach (RemoteItem cp in items)
				{
					vitem = cp;
					if (!vitem.ItemDeletedOffline)
						if (!pageItem.Items.Contains(vitem))
							pageItem.Items.Add(vitem);
				}
			}
		}

		/// <summary>
		/// Rebinds an existing wrapper to the current record for label; if no record is found the
		/// old entry stays, but _Tag still points at the current filter.
		/// </summary>
		public void AssignEntry(RemoteItem item, string label)
		{
			FileListView10.ColumnFilter filter = DataSource;
			if (filter != null)
			{
				IFileEntry entry = filter.FindRecord(label);
				if (entry != null)
					item.Item = entry;
				item._Tag = filter;
			}
		}

		/// <summary>
		/// Returns null when there is no data source or no record for label; otherwise returns the
		/// cached wrapper for that label, creating and caching one even for entries that are not
		/// pinned.
		/// </summary>
		public RemoteItem GetEntry(string label)
		{
			FileListView10.ColumnFilter filter = DataSource;
			if (filter == null)
				return null;
			IFileEntry entry = filter.FindRecord(label);
			if (entry == null)
				return null;
			RemoteItem vitem;
			if (entryCache.TryGetValue(entry.Label.ToString(), out vitem))
				vitem.Item = entry;
			else
			{
				vitem = new RemoteItem(entry);
				entryCache.Add(entry.Label.ToString(), vitem);
			}
			vitem._Tag = filter;
			return vitem;
		}

		/// <summary>
		/// Clears the static cache for every instance, so later pinned-entry and GetEntry lookups
		/// build new wrappers.
		/// </summary>
		public void SetAutoSave(bool autoSave)
		{
			entryCache.Clear();
		}
		#endregion Pageing structures properties

		/// <summary>
		/// Query that adds no constraints of its own: name matches are always valid and empty, and
		/// node matches are handed to the parent node's data source.
		/// </summary>
		public class DefaultFilter : IQueryCopy
		{
			public override string FilterKey
			{
				get { return "_449372298"; }
			}

			public override string FilterLabel
			{
				get { return "_449372298"; }
			}

			public override FilterExpression CreateNode()
			{
				return null;
			}

			private FileNode[] columns = null;

			public DefaultFilter(FileNode[] Properties)
			{
				columns = Properties;
			}

			public override IQueryCopy Clone()
			{
				return new DefaultFilter(columns) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Reports valid and granted and advances CurrentIndex by one; the empty string adds
			/// nothing to the clause being built.
			/// </summary>
			public override string Match(RecordBase item, string Name, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				_AccessGranted = true;
				_IsValid = true;
				CurrentIndex = CurrentIndex + 1;

				return "";
			}

			public override string Match(RecordBase item, FileNode linqitem, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				CurrentIndex = CurrentIndex + 1;
				// Advances CurrentIndex before delegating, so the index also counts this node when
				// the parent continues the walk.
				return linqitem.Parent.DataSource.Match(item, linqitem.Parent, ref CurrentIndex, ref _WithConstraints, out _IsValid, out _AccessGranted);
			}

			public override string BuildClause(RecordBase item, FileNode linqitem, bool Prefix, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				CurrentIndex = CurrentIndex + 1;
				return linqitem.Parent.DataSource.BuildClause(item, linqitem.Parent, Prefix, ref CurrentIndex, ref _WithConstraints, out _IsValid, out _AccessGranted);
			}
		}

		/// <summary>
		/// Adds clause building for five message properties; any other name falls through to the
		/// base query.
		/// </summary>
		public abstract class FileQueryBase<ItemType> : FileListView16.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			public override string FilterKey
			{
				get { return "_449372298"; }
			}

			public override string FilterLabel
			{
				get { return "_449372298"; }
			}

			public FileQueryBase()
			{
			}

			public override FilterExpression CreateNode()
			{
				return new MessageCriteria2();
			}

			/// <summary>
			/// For the mapped names the clause is the qualifier literal, then Path, then the field
			/// name; a null field instead sets _IsValid false and returns "null". Example: Name
			/// "MsgCc" with the field unset gives _IsValid false and "null", with _WithConstraints
			/// already set true.
			/// </summary>
			public override string Match(RecordBase item, string Name, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				_IsValid = true;
				_AccessGranted = true;
				ItemType t_item = ResolveItem(item, false);

				switch (Name)
				{
					// FileID has no null check, so it is always reported valid.
					case "FileID":
						_WithConstraints = true;
						return "_2049591891." + Path + "__390303800";
					case "MsgTo":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1894252926 == null)
						{
							_IsValid = false;
							return "null";
						}
						return "_2049591891." + Path + "_1894252926";
					case "MsgCc":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1198777124 == null)
						{
							_IsValid = false;
							return "null";
						}
						return "_2049591891." + Path + "_1198777124";
					case "MsgBcc":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1593787413 == null)
						{
							_IsValid = false;
							return "null";
						}
						return "_2049591891." + Path + "_1593787413";
					case "MsgPriority":
						_WithConstraints = true;
						if (!(t_item as FileEntry2).__1340673056.HasValue)
						{
							_IsValid = false;
							return "null";
						}
						return "_2049591891." + Path + "__1340673056";
				}
				return base.Match(item, Name, ref CurrentIndex, ref _WithConstraints, out _IsValid, out _AccessGranted);
			}

			public override string Match(RecordBase item, FileNode PropertyNode, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				// The node form of Match is BuildClause with the qualifier prefix always included.
				return BuildClause(item, PropertyNode, true, ref CurrentIndex, ref _WithConstraints, out _IsValid, out _AccessGranted);
			}

			/// <summary>
			/// Same mapping as Match by name, but Prefix decides whether the qualifier literal
			/// precedes Path; for example Prefix false on "FileID" yields Path followed by the
			/// field name alone.
			/// </summary>
			public override string BuildClause(RecordBase item, FileNode PropertyNode, bool Prefix, ref int CurrentIndex, ref bool _WithConstraints, out bool _IsValid, out bool _AccessGranted)
			{
				_IsValid = true;
				_AccessGranted = true;
				// The entry is resolved in associated mode only when the node has a navigation
				// property marked associated; Match by name always passes false.
				ItemType t_item = ResolveItem(item, (PropertyNode.NavigationProperty != null) && PropertyNode.NavigationProperty.IsAssociated);
				switch (PropertyNode.Name)
				{
					case "FileID":
						_WithConstraints = true;
						if (Prefix) return "_2049591891." + Path + "__390303800";
						else return Path + "__390303800";
					case "MsgTo":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1894252926 == null)
						{
							_IsValid = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1894252926";
						else return Path + "_1894252926";
					case "MsgCc":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1198777124 == null)
						{
							_IsValid = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1198777124";
						else return Path + "_1198777124";
					case "MsgBcc":
						_WithConstraints = true;
						if ((t_item as FileEntry2)._1593787413 == null)
						{
							_IsValid = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1593787413";
						else return Path + "_1593787413";
					case "MsgPriority":
						_WithConstraints = true;
						if (!(t_item as FileEntry2).__1340673056.HasValue)
						{
							_IsValid = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__1340673056";
						else return Path + "__1340673056";
				}
				return base.BuildClause(item, PropertyNode, Prefix, ref CurrentIndex, ref _WithConstraints, out _IsValid, out _AccessGranted);
			}
		}

		public class SortedQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			#region Constructors
			protected string[] columns = null;

			public SortedQuery(string[] Properties)
			{
				columns = Properties;
			}
			#endregion Constructors

			#region Methods

			/// <summary>
			/// The clone shares the same columns array and carries over ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SortedQuery<ItemType>(columns) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Builds the query in four steps: order by Label, apply the parent handler, append
			/// orderings for the selected columns, then add the paging predicate and
			/// FilterExpression. Any step that denies access makes it return null.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry prevItem, out bool _AccessGranted)
			{
				IEnumerable<ItemType> enumeration;
				IEnumerable<FileNode> filteredProperties;
				FileNode[] filterarray;

				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> fltDel;
				Func<ItemType, bool> compileFilterExpr;
				ParameterExpression BaseExpression;

				_AccessGranted = true;

				{
					Expression<Func<ItemType, string>> label_Sort;
					if (QueryContext.Ascending)
					{
						// An IQueryable source gets an expression tree so a LINQ provider can
						// translate the ordering; other sources are sorted in memory with a
						// delegate.
						if (Source is IQueryable<ItemType>)
						{
							label_Sort = d => ((IFileEntry)(d as FileEntry2)).Label;
							enumeration = Source.AsQueryable().OrderBy(label_Sort);
						}
						else
							enumeration = Source.OrderBy(d => ((IFileEntry)(d as FileEntry2)).Label);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							label_Sort = d => ((IFileEntry)(d as FileEntry2)).Label;
							enumeration = Source.AsQueryable().OrderByDescending(label_Sort);
						}
						else
							enumeration = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry2)).Label);
					}
				}

				if (QueryContext.Parent != null)
				{
					// The parent handler may rewrite the whole sequence, for example by adding its
					// own constraints, before the column orderings are appended.
					QueryContext.Parent.Handler.Apply<ItemType>(ref enumeration, out _AccessGranted);
					if (_AccessGranted == false)
						return null;
				}
				if ((columns != null) && (columns.Length > 0))
				{
					// Only properties named in columns are considered; with a null or empty
					// columns array no extra orderings are added.
					filteredProperties = QueryContext.Properties.Where(d => columns.Contains(d.Name));
					filterarray = QueryContext.PropertyPath;
					foreach (FileNode d in filteredProperties)
					{
						// Associated properties, and those reached through an associated
						// navigation property, are skipped and add no ordering.
						if ((d.IsAssociated) || ((d.NavigationProperty != null) && (d.NavigationProperty.IsAssociated)))
							continue;
						bool exists = false;
						// Properties already on PropertyPath are skipped, so each column gets at
						// most one ordering.
						foreach (FileNode t in filterarray)
							if (t.Name == d.Name)
							{
								exists = true;
								break;
							}
						if (!exists)
						{
							AppendResult result;
							// The extra ordering follows the same direction as the Label ordering.
							d.Handler.Append<ItemType>(ref enumeration, QueryContext.Ascending, out result, out _AccessGranted);
							if (_AccessGranted == false)
								return null;
						}
					}
				}

				filterExpression = null;
				fltDel = null;
				compileFilterExpr = null;

				// When FilterExpression exists its own parameter is reused, because the two bodies
				// combined by AndAlso below must refer to the same ParameterExpression.
				if (FilterExpression != null)
					BaseExpression = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					BaseExpression = parameter;
				}

				BuildPredicate(prevItem, columns, BaseExpression, out filterExpression, out fltDel, out _AccessGranted);
				if (_AccessGranted == false)
					return null;

				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						// Both the expression form and the delegate form are combined, so
						// queryable and in-memory sources apply the same two conditions.
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), BaseExpression);
						compileFilterExpr = d => fltDel(d) && FilterPredicate(d);
					}
					else
					{
						// With no paging predicate, the stored filter is used alone, in both its
						// expression and delegate forms.
						filterExpression = FilterExpression;
						fltDel = FilterPredicate;
					}
				}

				if (filterExpression != null)
				{
					// Queryable sequences take the expression tree; in-memory ones take the
					// combined delegate if there is one, else fltDel.
					if (enumeration is IQueryable<ItemType>)
						enumeration = enumeration.AsQueryable().Where(filterExpression);
					else
						enumeration = enumeration.Where(compileFilterExpr != null ? compileFilterExpr : fltDel);
				}

				// The query is returned unexecuted; callers such as LoadPages apply Take and run
				// it.
				return enumeration;
			}

			#endregion Methods
		}

		public partial class AlternateQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			#region Constructors
			protected string[] FilterNames = null;

			/// <summary>
			/// The given property names are kept as FilterNames and passed on unchanged by Clone.
			/// </summary>
			public AlternateQuery(string[] Properties)
			{
				FilterNames = Properties;
			}
			#endregion Constructors

			#region Methods

			public override IQueryCopy Clone()
			{
				return new AlternateQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			#endregion Methods
		}
	}
	#endregion DataSource classes declaration
}
