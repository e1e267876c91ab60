/*
 * Pages records from one of two sources into a list of page models and keeps a sliding window of
 * those pages for display. Each call picks its source from FileSystemSyncView.IsInitialized:
 * FileSource when it is false, ApplicationSource when it is true. ApplyFilter resets the pages,
 * sets the criteria and derives PageCount from the match count. The fetch methods then pull one
 * page at a time, starting after the last record of the previous page, and append it to
 * categoryList; MovePages and MovePagesLocked copy a slice of categoryList into rowIndexList.
 * Pinned records get FileEntry3 wrappers shared through a static cache, and methods that touch
 * bound collections run their work on the dispatcher thread.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
	
	public partial class ChainHost : System.Windows.DependencyObject, IPagedDocument {
		
		public static readonly System.Windows.DependencyProperty PrefixProperty = System.Windows.DependencyProperty.Register("Prefix", typeof(string), typeof(ChainHost), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(ChainHost), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty CaptionProperty = System.Windows.DependencyProperty.Register("Caption", typeof(string), typeof(ChainHost), new System.Windows.UIPropertyMetadata(null));
		
		/// <summary>
		/// Defaults to 0. ApplyFilter sets it through SetValue, and both fetch methods stop adding
		/// pages once categoryList.Count equals it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(ChainHost), new System.Windows.UIPropertyMetadata((System.Int32)0, (System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e) => { ((o as ChainHost) as ChainHost).PageCount = (int)e.NewValue; }));
		
		/// <summary>
		/// Defaults to true; AddPage and FetchPagesWithItems store it on each new page as the sort
		/// direction for the CurrentOffset column.
		/// </summary>
		public static readonly System.Windows.DependencyProperty IsAscendingProperty = System.Windows.DependencyProperty.Register("IsAscending", typeof(bool), typeof(ChainHost), new System.Windows.UIPropertyMetadata((System.Boolean)true));
		
		/// <summary>
		/// Routed commands registered with ChainHost as owner type, one each for next, previous,
		/// first and last page and for refresh.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand NextPageCommand = new System.Windows.Input.RoutedCommand("NextPageCommand", typeof(ChainHost));
		
		public static readonly System.Windows.Input.RoutedCommand PreviousPageCommand = new System.Windows.Input.RoutedCommand("PreviousPageCommand", typeof(ChainHost));
		
		public static readonly System.Windows.Input.RoutedCommand FirstPageCommand = new System.Windows.Input.RoutedCommand("FirstPageCommand", typeof(ChainHost));
		
		public static readonly System.Windows.Input.RoutedCommand LastPageCommand = new System.Windows.Input.RoutedCommand("LastPageCommand", typeof(ChainHost));
		
		public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(ChainHost));
		
		private static FilterExpression defaultFilter = null;

		/// <summary>
		/// Static, so every ChainHost instance shares it. Keys are Name2 and Label joined by a
		/// colon, e.g. "a:b". Pinned records from loading or fetching are added, as is any record
		/// FindItem finds; ClearCache empties it.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, FileEntry3> itemCache = new System.Collections.Generic.Dictionary<string, FileEntry3>();

		/// <summary>
		/// Base for the record sources ChainHost reads from; FindEntry returns the record for a
		/// name and label pair, or null when AssignEntry and FindItem should treat it as absent.
		/// </summary>
		public abstract class FilterSourceBase : IQueryCopy
		{
			public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 FindEntry(string name, string label);
			
			public override string Key
			{
				get { return "__1306717922"; }
			}
			
			public override string DisplayKey
			{
				get { return "__1306717922"; }
			}
		}
		
		/// <summary>
		/// Holds an array of FileNode terms and never produces a filter. The overload that takes a
		/// name emits empty text, while the node overloads hand generation to the source of the
		/// node's target.
		/// </summary>
		public class ColumnSourceSummary : IQueryCopy
		{
			private FileNode[] terms = null;
			
			public ColumnSourceSummary(FileNode[] names)
				: base()
			{
				terms = names;
			}
			
			public override string Key
			{
				get { return "__1306717922"; }
			}
			
			public override string DisplayKey
			{
				get { return "__1306717922"; }
			}
	
			public override FilterExpression CreateFilter()
			{
				return null;
			}
			
			public override IQueryCopy Clone()
			{
				// The copy shares the same terms array instance and carries over ParameterExpr.
				return new ColumnSourceSummary(terms) { ParameterExpr = this.ParameterExpr };
			}
			
			public override string ToSqlText(
						GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item,
						string Name,
						ref int index,
						ref bool first,
						out bool handled,
						out bool success)
			{
				// Emits no text but reports the term as handled and successful, and still uses up
				// one index position.
				success = true;
				handled = true;
				index = index + 1;
				return "";
			}
			
			public override string ToSqlText(
						GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item,
						FileNode node,
						ref int index,
						ref bool first,
						out bool handled,
						out bool success)
			{
				// The index is advanced before delegating, so an index of 3 on entry reaches the
				// target source as 4.
				index = index + 1;
				
				return node.Target.Source.ToSqlText(
				   item,
				   node.Target,
				   ref index,
				   ref first,
				   out handled,
				   out success);
			}
			
			public override string ToSqlText(
						GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item,
						FileNode node,
						bool Prefix,
						ref int index,
						ref bool first,
						out bool handled,
						out bool success)
			{
				// Same as the overload without Prefix, with the flag passed through unchanged.
				index = index + 1;
				
				return node.Target.Source.ToSqlText(
				   item,
				   node.Target,
				   Prefix,
				   ref index,
				   ref first,
				   out handled,
				   out success);
			}
		}
		
		public abstract partial class FilterableSource<ItemType> : ChainHost.FilterSourceBase
			   where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
		{
			/// <summary>
			/// CanModify is true only while this holds an IQueryable or a List of ItemType.
			/// </summary>
			public System.Collections.Generic.IEnumerable<ItemType> Source = null;
			
			protected System.Linq.Expressions.ParameterExpression parameter = null;
			
			protected FilterExpression CurrentCriteria = null;
			
			protected FilterExpression LastCriteria = null;
			
			protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpression = null;
			
			protected System.Func<ItemType, bool> FilterDelegate = null;
			
			public string ExpressionText = "";
			
			static System.Func<ItemType, ItemType> selectorOne = default(System.Func<ItemType, ItemType>);
			
			static System.Func<ItemType, ItemType> selectorTwo = default(System.Func<ItemType, ItemType>);
			
			public abstract System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastRecord, out bool success);
			
			public FilterableSource()
				: base()
			{
			}
			
			public bool CanModify
			{
				get
				{
					return (Source is System.Linq.IQueryable<ItemType> || Source is System.Collections.Generic.List<ItemType>);
				}
			}

			public override FilterExpression CreateFilter()
			{
				return new ApplicationCriteriaSecondary();
			}
			
			/// <summary>
			/// With no lastRecord this succeeds with null expression and predicate, so the first
			/// page is unfiltered. Otherwise the key text from GetKeyText forms the cache key;
			/// Name2 "a", Label "b" and key text "x" give "a_b_(x)". NameCache entries are a
			/// three-slot list of expression, compiled predicate and parameter. If ParseCriteria
			/// does not hand back the filter it was given, both outputs stay null while success
			/// stays true.
			/// </summary>
			protected virtual void BuildFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastRecord, string[] Keys, System.Linq.Expressions.ParameterExpression d, out System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool success)
			{
				success = true;
				expression = null;
				predicate = null;
				if ((lastRecord != null))
				{
					string e = GetKeyText(lastRecord, Keys, out success);
					if (!success) return;
					
					string f = lastRecord.Name2 + "_" + lastRecord.Label + "_(" + e + ")";
					System.Collections.ArrayList o = null;
					
					// A cached entry is reused only when it was built against this very
					// ParameterExpression instance, since the lambda is bound to that parameter
					// object; otherwise it is rebuilt and the slots are overwritten in place.
					if (!ChainHost.FilterableSource<ItemType>.NameCache.TryGetValue(f, out o) || (o[2] as System.Linq.Expressions.ParameterExpression) != d)
					{
						FilterExpression p = CreateFilter();
						FilterExpression s = ParseCriteria(p, e);
						
						if ((s != null) && (p == s))
						{
							// The last record is embedded as a constant, so the built expression
							// compares each item against that record's values.
							System.Linq.Expressions.ConstantExpression t = System.Linq.Expressions.Expression.Constant(lastRecord);
							string v;
							System.Linq.Expressions.Expression x = s.ToExpression(d, t, false, out v);
							
							expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(x, d);
							predicate = expression.Compile();
							
							if (o == null)
							{
								o = new System.Collections.ArrayList();
								o.Add(expression);
								o.Add(predicate);
								o.Add(d);
								ChainHost.FilterableSource<ItemType>.NameCache.Add(f, o);
							}
							else
							{
								o[0] = expression;
								o[1] = predicate;
								o[2] = d;
							}
						}
					}
					else
					{
						expression = o[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>;
						predicate = o[1] as System.Func<ItemType, bool>;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns Categories[index] with no range check here.
		/// </summary>
		public IPageSource GetPage(int index)
		{
		   return Categories[index];
		}
		
		/// <summary>
		/// The setter merges pendingItems into the newly assigned page, skipping entries already
		/// present. It then drops the list so the merge happens only once, and points the page's
		/// SortColumn at CurrentOffset.
		/// </summary>
		public ItemListModel2 CurrentCategory
		{
			get
			{
				return currentPage;
			}
			set
			{
				currentPage = value;
				if ((value) != null)
				{
					if (pendingItems != null)
					{
						foreach (FileEntry3 item in pendingItems)
						{
							if (!value.Items.Contains(item)) value.Items.Add(item);
						}
						
						pendingItems = null;
					}
					
					value.SortColumn = CurrentOffset;
				}
			}
		}
		
		/// <summary>
		/// Returns the same page as CurrentCategory, typed as IPageSource.
		/// </summary>
		public IPageSource ActivePage
		{
			get
			{
				return currentPage;
			}
		}
		
		/// <summary>
		/// Pages are reset before the count so no stale page survives a new filter. PageCount is
		/// the count divided by PageSize, rounded up: 45 matches with PageSize 20 give 2 + 1 = 3.
		/// PageSize must be nonzero.
		/// </summary>
		public void ApplyFilter(FilterExpression filter)
		{
			ResetPages();
			
			if (!FileSystemSyncView.IsInitialized)
			{
				FileSource.SetCriteria(filter);
				totalItemCount = FileSource.CountMatches();
			}
			else
			{
				ApplicationSource.SetCriteria(filter);
				totalItemCount = ApplicationSource.CountMatches();
			}
			
			int count = totalItemCount;
			
			// An unfiltered empty result still gets one empty placeholder page, and the count is
			// set to 1 so PageCount becomes 1 rather than 0.
			if ((filter == null) && (totalItemCount == 0))
			{
				ItemListModel2 item = new ItemListModel2();
				item.PageCount = 0;
				categoryList.Add(item);
				item.Items = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
				item.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
				count = 1;
			}
			
			hasMorePages = ((PageSize) >= count);
			SetValue(PageCountProperty, (count / PageSize) + ((count % PageSize) > 0 ? 1 : 0));
		}
		
		/// <summary>
		/// Reapplies Filter to the active source only; pages, counts and the window are left as
		/// they are.
		/// </summary>
		public void Refresh()
		{
			if (!FileSystemSyncView.IsInitialized)
				FileSource.SetCriteria(Filter);
			else
				ApplicationSource.SetCriteria(Filter);
		}
		
		/// <summary>
		/// Clears all pages and the window and resets reachedEnd so fetching starts again from the
		/// first record.
		/// </summary>
		public void ResetPages()
		{
			ItemListModel2.Reset();
			
			// In FileSource mode, entries not yet loaded are gathered into pendingItems so the
			// next first page can take them back.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (pendingItems == null)
					pendingItems = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
				else
					pendingItems.Clear();
				
				foreach (ItemListModel2 page in categoryList)
				{
					// Snapshot taken with ToArray, so pendingItems is not filled while page.Items
					// is being enumerated.
					FileEntry3[] unpinned = page.Items.Where(d => !d.IsLoaded).ToArray();
					foreach (FileEntry3 entry in unpinned)
					{
						if (!pendingItems.Contains(entry)) pendingItems.Add(entry);
					}
					
					foreach (FileEntry3 entry in page.Items)
					{
						// Only entries kept in pendingItems keep their Record; every other entry
						// on the page loses it.
						if (!pendingItems.Contains(entry)) entry.Record = null;
					}
				}
			}
			
			categoryList.Clear();
			reachedEnd = false;
			if (rowIndexList != null) rowIndexList.Clear();
			currentPage = null;
		}
		
		/// <summary>
		/// Always goes to FileSource, whatever IsInitialized says; RemoveItem does the same.
		/// </summary>
		public void AddItem(FileEntry3 entry)
		{
			FileSource.AddToEntitySet(entry.Record);
		}
		
		public void RemoveItem(FileEntry3 entry)
		{
			FileSource.RemoveFromEntitySet(entry.Record);
		}
		
		/// <summary>
		/// Fills a page built by FetchPagesLazy from its stored query. IsLoaded is set before the
		/// null checks, so a page without a stored query is marked loaded and stays empty.
		/// Enumerating the stored query runs it again.
		/// </summary>
		public void LoadPageItems(IPageSource page)
		{
			if (page.IsLoaded) return;
			ItemListModel2 currentpage = page as ItemListModel2;
			currentpage.IsLoaded = true;
			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11> l = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11>();
			
			if (!FileSystemSyncView.IsInitialized)
			{
				if (currentpage.ResultColumns == null) return;
				foreach (AuditRecord v in currentpage.ResultColumns)
				{
					l.Add(v);
				}
			}
			else
			{
				if (currentpage.ResultRows == null) return;
				
				try
				{
					foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor v in currentpage.ResultRows)
					{
						l.Add(v);
					}
				}
				catch
				{
					// Records read before the exception are kept and still wrapped below.
					System.Windows.MessageBox.Show(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
				}
			}
			
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 item in l)
			{
				FileEntry3 entry;
				
				// Pinned records reuse their cached wrapper, which receives the fresh record;
				// unpinned records get a new wrapper on every load. Deleted entries are wrapped
				// (and cached if pinned) but not added to the page.
				if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item).IsPinned)
				{
					if (itemCache.TryGetValue(item.Name2.ToString() + ":" + item.Label.ToString(), out entry))
						entry.Record = item;
					else
					{
						entry = new FileEntry3(item);
						itemCache.Add(item.Name2.ToString() + ":" + item.Label.ToString(), entry);
					}
				}
				else
					entry = new FileEntry3(item);
				
				entry.Page = currentpage;
				
				if (!FileSystemSyncView.IsInitialized)
					entry.Repository = FileSource;
				else
					entry.Repository = ApplicationSource;
				
				if (!entry.IsDeleted)
					currentpage.Items.Add(entry);
			}
			
			// Here FirstItem and LastItem are the very entries in Items, not separate wrappers.
			if (currentpage.Items.Count > 0)
			{
				currentpage.FirstItem = currentpage.Items[0];
				currentpage.LastItem = currentpage.Items[currentpage.Items.Count - 1];
			}
			
			// Only the page at position 0 gets pendingItems, both as SecondaryView and merged
			// after its own entries.
			if ((currentpage.PageCount == 0) && (pendingItems != null))
			{
				currentpage.SecondaryView = pendingItems;
				foreach (FileEntry3 entry in pendingItems)
				{
					if (!entry.IsDeleted && !currentpage.Items.Contains(entry)) currentpage.Items.Add(entry);
				}
			}
		}
		
		/// <summary>
		/// Repository is set even when no record matches, and the item's Record is then left as it
		/// was. Nothing happens when the chosen source is null.
		/// </summary>
		public void AssignEntry(FileEntry3 item, string name, string label)
		{
			ChainHost.FilterSourceBase source = null;
			if (!FileSystemSyncView.IsInitialized) source = FileSource;
			else source = ApplicationSource;
			
			if (source != null)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 st = source.FindEntry(name, label);
				if (st != null)
					item.Record = st;
				
				item.Repository = source;
			}
		}
		
		/// <summary>
		/// Any found record is cached whether or not it is pinned, so repeated lookups return the
		/// same FileEntry3.
		/// </summary>
		public FileEntry3 FindItem(string name, string label)
		{
			ChainHost.FilterSourceBase source = null;
			if (!FileSystemSyncView.IsInitialized) source = FileSource;
			else source = ApplicationSource;
			
			if (source == null)
				return null;
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 dt = source.FindEntry(name, label);
			if (dt != null)
			{
				FileEntry3 entry;
				if (itemCache.TryGetValue(dt.Name2.ToString() + ":" + dt.Label.ToString(), out entry)) entry.Record = dt;
				else
				{
					entry = new FileEntry3(dt);
					itemCache.Add(dt.Name2.ToString() + ":" + dt.Label.ToString(), entry);
				}
				
				entry.Repository = source;
				return entry;
			}
			else
				return null;
		}
		
		/// <summary>
		/// Empties the static itemCache shared by all instances.
		/// </summary>
		public void ClearCache(bool force)
		{
			itemCache.Clear();
		}
		
		/// <summary>
		/// Fetches eagerly until the end is reached and returns the entries of all pages in page
		/// order. Null means a source enumeration failed. Because reachedEnd persists, later calls
		/// return the loaded pages without fetching until ResetPages runs.
		/// </summary>
		public IDocumentEntity[] TakeItems()
		{
			if ((fileEntries == null) && (folderEntries == null))
				return new IDocumentEntity[0];
			else
			{
				System.Collections.Generic.List<FileEntry3> item = new System.Collections.Generic.List<FileEntry3>();
				
				bool success = true;
				
				while (!reachedEnd && success)
				{
					reachedEnd = !FetchPagesWithItems(out success);
				}
				
				if (success)
				{
					foreach (ItemListModel2 page in categoryList)
					{
						item.AddRange(page.Items);
					}
					return item.ToArray();
				}
				else
					return null;
			}
		}
		
		/// <summary>
		/// Lazy iterator over the live collections; pages or items must not be added while it is
		/// being enumerated.
		/// </summary>
		public System.Collections.Generic.IEnumerable<FileEntry3> AllItems
		{
			get
			{
				foreach (ItemListModel2 page in categoryList)
					foreach (FileEntry3 item in page.Items)
						yield return item;
			}
		}
		
		/// <summary>
		/// Like TakeItems, but pages come from FetchPagesLazy, so their Items stay empty until
		/// LoadPageItems runs for each.
		/// </summary>
		public IPageSource[] GetPages()
		{
			if ((fileEntries == null) && (folderEntries == null))
				return new IPageSource[0];
			
			else
			{
				System.Collections.Generic.List<ItemListModel2> item = new System.Collections.Generic.List<ItemListModel2>();

				bool success = true;
				
				while (!reachedEnd && success)
				{
					reachedEnd = !FetchPagesLazy(out success);
				}
				
				if (success)
				{
					foreach (ItemListModel2 _row in categoryList)
					{
						item.Add(_row);
					}
					
					return item.ToArray();
				}
				else
					return null;
			}
		}
		
		public IPageSource[] GetFilteredPages()
		{
			if ((fileEntries == null) && (folderEntries == null))
				return new IPageSource[0];
			
			else
			{
                // The out flag is MovePagesLocked's success flag, so this returns null only when a
                // fetch failed; a CurrentPageIndex of 0 moves nothing but still returns
                // FilteredPages.
                bool added = false;
                MovePagesLocked(CurrentPageIndex, out added);
                if (added)
                {
                    System.Collections.Generic.List<ItemListModel2> item = new System.Collections.Generic.List<ItemListModel2>();
                    foreach (ItemListModel2 page in FilteredPages)
                    {
                        item.Add(page);
                    }

                    return item.ToArray();
                }
                else
                    return null;
			}
		}
		
		/// <summary>
		/// Moves the window by delta pages and returns how many it moved, using FetchPagesWithItems
		/// when more pages are needed.
		/// </summary>
		public int MovePages(int delta, out bool success)
		{
			success = true;
			
			if (delta == 0) return 0;

			else
			{
				if (delta > 0)
				{
					// Example: a window over pages 2 to 4 with delta 3 gives start 5, so 8 pages
					// are needed. If fetching stops at 7, delta is cut to 2, pages 5 and 6 are
					// appended and the window ends up holding just those two.
					int start = GetNextIndex();

					while ((start + delta > categoryList.Count) && !reachedEnd && success)
						reachedEnd = !FetchPagesWithItems(out success);
					
					if (!success) return 0;
					
					if (start + delta > categoryList.Count)
						delta = categoryList.Count - start;
					
					for (int i = start; i < start + delta; i++)
					{
						rowIndexList.Add(categoryList[i]);
					}
					
					// After appending at least one page, the window keeps only the last delta pages.
					while (delta > 0 && rowIndexList.Count > delta)
						rowIndexList.RemoveAt(0);
					
					// An empty result still yields one placeholder page at position 0, present in
					// both lists.
					if (categoryList.Count == 0)
					{
						ItemListModel2 item = new ItemListModel2();
						item.PageCount = 0;
						categoryList.Add(item);
						item.Items = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
						item.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
						rowIndexList.Add(item);
					}
					
					return delta;
				}

				else
				{
					// The step back is capped by the position of the first windowed page, so the
					// window cannot move before page 0. That position is read from
					// rowIndexList[0], so the window must not be empty.
					int i = -delta;

					int start = rowIndexList[0].PageCount;
					if (i > start) i = start;
					
					// Inserting each earlier page at the front keeps the order ascending: first
					// page 5 and delta -2 insert page 4, then page 3, giving 3, 4, 5.
					for (int t = start - 1; t >= start - i; t--)
					{
						rowIndexList.Insert(0, categoryList[t]);
					}
					
					while (rowIndexList.Count > maxWindowSize) rowIndexList.RemoveAt(maxWindowSize);
					
					return -i;
				}
			}
		}
		
		/// <summary>
		/// Same window moves as MovePages, but forward moves fetch with FetchPagesLazy and append
		/// through AppendPages, and the whole change runs under a lock on this instance.
		/// </summary>
		public int MovePagesLocked(int delta, out bool success)
		{
			success = true;
			
			if (delta == 0) return 0;
			
			else
			{
				// Calls from other threads run on the dispatcher thread, so the lock is only
				// taken there and the bound window is changed on the UI thread.
				if (!this.Dispatcher.CheckAccess())
				{
					bool ok = true;
					// An out parameter cannot be captured in a lambda, so the nested call writes a
					// local that is copied into success afterwards.
					int moved = (int)(this.Dispatcher.Invoke(new System.Func<int>(() => MovePagesLocked(delta, out ok))));
					success = ok;
					return moved;
				}
				
				// Inside the lock the thread is already the dispatcher, so GetNextIndex, AddPage
				// and AppendPages run directly instead of invoking again.
				lock (this)
				{
					if (delta > 0)
					{
						int start = GetNextIndex();
						
						while ((start + delta > categoryList.Count) && !reachedEnd && success)
							reachedEnd = !FetchPagesLazy(out success);
						
						if (!success) return 0;
						
						if (start + delta > categoryList.Count)
							delta = categoryList.Count - start;
						
						AppendPages(start, delta);
					
						return delta;
					}

					else
					{
						int i = -delta;
						
						int start = rowIndexList[0].PageCount;
						if (i > start) i = start;
						
						for (int t = start - 1; t >= start - i; t--)
						{
							rowIndexList.Insert(0, categoryList[t]);
						}
						
						while (rowIndexList.Count > maxWindowSize) rowIndexList.RemoveAt(maxWindowSize);
						
						return -i;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the position after the last windowed page, e.g. 5 when that page's PageCount is
		/// 4, or 0 when the window is empty. It creates rowIndexList if missing. This relies on
		/// each page's PageCount matching its index in categoryList.
		/// </summary>
		private int GetNextIndex()
		{
			if (!this.Dispatcher.CheckAccess())
			{
				return (int)(this.Dispatcher.Invoke(new CountProvider(GetNextIndex)));
			}
			else
			{
				int start = 0;
				if (rowIndexList == null)
					rowIndexList = new System.Collections.ObjectModel.ObservableCollection<ItemListModel2>();
				else if (rowIndexList.Count>0)
					start = rowIndexList[rowIndexList.Count - 1].PageCount + 1;
				
				return start;
			}
		}
		
		/// <summary>
		/// Appends pages from through from + delta - 1 to the window, keeps only the last delta of
		/// them, and adds a placeholder page when categoryList is empty; all of this runs on the
		/// dispatcher thread.
		/// </summary>
		private void AppendPages(int from, int delta)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new AppendPagesDelegate(AppendPages), new object[] { from, delta });
			}
			else
			{
				for (int i = from; i < from + delta; i++)
				{
					rowIndexList.Add(categoryList[i]);
				}
				
				while (delta > 0 && rowIndexList.Count > delta)
					rowIndexList.RemoveAt(0);
				
				if (categoryList.Count == 0)
				{
					ItemListModel2 item = new ItemListModel2();
					item.PageCount = 0;
					categoryList.Add(item);
					item.Items = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
					item.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
					rowIndexList.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Constructs the page on the dispatcher thread and hands it back to the calling thread.
		/// </summary>
		private ItemListModel2 CreatePage()
		{
			if (!this.Dispatcher.CheckAccess())
			{
				return (ItemListModel2)(this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage)));
			}
			else
			{
				return new ItemListModel2();
			}
		}
		
		private void AddPage(ItemListModel2 page)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new AddPageDelegate(AddPage), new object[] { page });
			}
			else
			{
				// Taken before the Add, so the page's PageCount equals its index in categoryList.
				page.PageCount = categoryList.Count;
				page.SortColumn = CurrentOffset;
				
				page.PreviousDirections[CurrentOffset] = IsAscending ? ItemListModel2.SortDirection.Ascending : ItemListModel2.SortDirection.Descending;
				page.ItemAdded = this.Owner;
				page.Document = this;
				page.Items = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
				categoryList.Add(page);
			}
		}
		
		/// <summary>
		/// Returns true while more pages may remain. It returns false when no source exists, all
		/// PageCount pages are present, or a page comes back empty or short. On an enumeration
		/// failure it sets success false and returns true, which ends the callers' loops. Each call
		/// adds up to fetchCount pages.
		/// </summary>
		private bool FetchPagesWithItems(out bool success)
		{
			success = true;
			
			if (((FileSystemSyncView.IsInitialized) && (ApplicationSource == null)) ||
				((!FileSystemSyncView.IsInitialized) && (FileSource == null)))
				return false;
			
			else if (categoryList.Count == PageCount)
				return false;
			
			else
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastRecord = null;
				
				if ((categoryList != null) && (categoryList.Count > 0))
					lastRecord = categoryList[categoryList.Count - 1].ViewConfig;
				
				int pagecount;
				for (pagecount = 0; pagecount < fetchCount; pagecount++)
				{
					System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11> item =
						new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11>();
					
					if (!FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.IEnumerable<AuditRecord> records = FileSource.Enumerate(lastRecord, out success);
						if (!success) return true;
						
						// Deleted records are dropped before Take, so a page holds up to PageSize
						// non-deleted records.
						records = records.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsDeleted).Take(PageSize);

						foreach (AuditRecord row in records) item.Add(row as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11);
					}
					else
					{
						System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> records = ApplicationSource.Enumerate(lastRecord, out success);
						if (!success) return true;
						
						records = records.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsDeleted).Take(PageSize);
						
						try
						{
							foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor row in records) item.Add(row as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11);
						}
						catch
						{
							System.Windows.MessageBox.Show(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);
						}
					}
					
					// An empty batch ends fetching without adding a page.
					if (item.Count == 0) return false;
					
					ItemListModel2 page = new ItemListModel2();
					page.IsLoaded = true;
					page.PageCount = categoryList.Count;
					
					// This record becomes the continuation point for the next loop pass and is
					// stored on the page as ViewConfig.
					lastRecord = item.LastOrDefault();
					
					page.SortColumn = CurrentOffset;
					
					page.PreviousDirections[CurrentOffset] = IsAscending ? ItemListModel2.SortDirection.Ascending : ItemListModel2.SortDirection.Descending;
					page.ItemAdded = this.Owner;
					page.Document = this;
					
					// FirstItem and LastItem are new wrappers, separate from the entries placed in
					// Items.
					page.LastItem = new FileEntry3(lastRecord);
					page.FirstItem = new FileEntry3(item.FirstOrDefault());
					
					
					page.Items = new System.Collections.ObjectModel.ObservableCollection<FileEntry3>();
					
					foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 record in item)
					{
						FileEntry3 entry;
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)record).IsPinned)
						{
							if (itemCache.TryGetValue(record.Name2.ToString() + ":" + record.Label.ToString(), out entry))
								entry.Record = record;
							
							else
							{
								entry = new FileEntry3(record);
								itemCache.Add(record.Name2.ToString() + ":" + record.Label.ToString(), entry);
							}
						}
						else
							entry = new FileEntry3(record);
						
						entry.Page = page;
						
						if (!FileSystemSyncView.IsInitialized)
							entry.Repository = FileSource;
						else
							entry.Repository = ApplicationSource;
						
						if (!entry.IsDeleted)
							page.Items.Add(entry);
					}

					// Only the first page takes the pending entries, appended after its fetched
					// ones.
					if ((page.PageCount == 0) && (pendingItems != null))
					{
						page.SecondaryView = pendingItems;
						foreach (FileEntry3 entry in pendingItems)
						{
							if (!entry.IsDeleted && !page.Items.Contains(entry)) page.Items.Add(entry);
						}
					}
					
					categoryList.Add(page);
					page.ViewConfig = lastRecord;
					
					// A batch with fewer than fetchSize records is treated as the last one.
					if (item.Count < fetchSize)
						return false;
				}
				
				// More pages are reported only when all fetchCount passes filled a page and the
				// total is still below maxTotalPages.
				return (pagecount == fetchCount && categoryList.Count < maxTotalPages);
			}
		}
		
		/// <summary>
		/// Same flow as FetchPagesWithItems, but each page stores its filtered query in
		/// ResultColumns or ResultRows instead of wrapped entries, and LoadPageItems fills Items
		/// later. The query is also run here to find the last record and count rows. Pages are
		/// created and added on the dispatcher thread.
		/// </summary>
		private bool FetchPagesLazy(out bool success)
		{
			success = true;
			
			if ((FileSystemSyncView.IsInitialized && ApplicationSource == null) ||
				(!FileSystemSyncView.IsInitialized && FileSource == null))
				return false;
			
			else if (categoryList.Count == PageCount)
				return false;
			
			else
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 lastRecord = null;
				
				if ((categoryList != null) && (categoryList.Count > 0))
					lastRecord = categoryList[categoryList.Count - 1].ViewConfig;
				
				int pagecount;
				for (pagecount = 0; pagecount < fetchCount; pagecount++)
				{
					int rowcount = 0;
					
					ItemListModel2 item = CreatePage();
					
					if (!FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.IEnumerable<AuditRecord> rows = FileSource.Enumerate(lastRecord, out success);
						if (!success) return true;
						
						rows = rows.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsDeleted).Take(PageSize);

						// A query whose first row is null is taken as no rows, and fetching ends.
						if (rows.FirstOrDefault() == null) return false;

						item.ResultColumns = rows;
						
						foreach (AuditRecord f in rows)
						{
							lastRecord = f;
							rowcount++;
						}
					}
					else
					{
						System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> rows = ApplicationSource.Enumerate(lastRecord, out success);
						if (!success) return true;
						
						rows = rows.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsDeleted).Take(PageSize);

						if (rows.FirstOrDefault() == null) return false;

						item.ResultRows = rows;
						
						foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor f in rows)
						{
							lastRecord = f;
							rowcount++;
						}
					}
					
					AddPage(item);
					// Set after AddPage so the next fetch pass or call resumes after this page's
					// last row.
					item.ViewConfig = lastRecord;
					
					if (rowcount < fetchSize)
						return false;
				}
				
				return (pagecount == fetchCount && categoryList.Count < maxTotalPages);
			}
		}

		/// <summary>
		/// Each returns true for a record not marked deleted; the fetch methods apply the same test
		/// inline through RecordBase.
		/// </summary>
		private static bool IsActiveFile(AuditRecord d) { return !d.IsDeleted; }
		private static bool IsActiveFolder(GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor d) { return !d.IsDeleted; }
		private static bool IsActiveFileEntry(AuditRecord d) { return !d.IsDeleted; }
		private static bool IsActiveFolderEntry(GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor d) { return !d.IsDeleted; }
	}
}
#pragma warning restore 1591
