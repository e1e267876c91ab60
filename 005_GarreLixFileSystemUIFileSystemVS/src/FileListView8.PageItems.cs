/*
 * Builds pages of file entries for a paged list view and supplies the query classes that produce
 * sorted, filtered record sequences for those pages. TryFillPages asks the DataSource query to
 * Sort records that follow the previous page's last entry. It creates and registers each page
 * through CreatePage and InitializePage, which move onto the dispatcher thread when called from
 * elsewhere. AddPage later turns a page's stored records into listing items, reusing items for
 * pinned entries through a static cache that every FileListView8 shares. Each query class orders
 * Source by a key, applies parent chains and extra column orderings, then adds a filter built from
 * the last entry.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Input;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	public partial class FileListView8 : DependencyObject, IPagedDocument {

		/// <summary>
		/// Returns whether another fill pass is worthwhile, while succeeded reports a Sort failure.
		/// With no DataSource, or with the page count already reached, it returns false at once. A
		/// failed Sort returns true with succeeded false, so callers must check succeeded as well
		/// as the return value.
		/// </summary>
		private bool TryFillPages(out bool succeeded) {
			succeeded = true;
			bool canLoad = DataSource != null;
			if (!canLoad || pages.Count == PageCount)
				return false;

			// Paging is keyed on the last entry of the final existing page. With no pages,
			// lastEntry stays null and Sort starts from the beginning.
			IFileEntry lastEntry = null;
			if (pages != null && pages.Count > 0)
				lastEntry = pages[pages.Count - 1].LastEntry;

			int loaded = 0;
			// Each pass adds at most one page. For example, with pageLimit 3 and three full pages,
			// loaded reaches 3 and the result depends only on the maxPages2 check.
			while (loaded < pageLimit) {
				int count = 0;
				// The page is created before Sort runs, so a pass that ends early leaves this page
				// unused and never added to pages.
				DocumentPage page = CreatePage();
				// Passing lastEntry makes Sort continue after the previous page rather than
				// restart.
				IEnumerable<FileRecord13> records = DataSource.Sort(lastEntry, out succeeded);
				if (!succeeded)
					return true;

				records = records.Take(CurrentPageIndex);
				// An empty sequence ends filling with false, and this page is not added. Both this
				// call and the loop below enumerate the sequence, so a deferred query runs again
				// on each enumeration.
				if (records.FirstOrDefault() == null)
					return false;

				page.PageData = records;
				foreach (FileRecord13 record in records) {
					// After the loop, lastEntry holds the final record. It becomes this page's
					// LastEntry and the starting point for the next pass.
					lastEntry = record;
					count++;
				}
				// InitializePage appends the page to pages, so pages.Count has already grown by
				// the time the final check runs.
				InitializePage(page);
				page.LastEntry = lastEntry;
				loaded++;

				// A short page is taken as the end of the data. For example, with minItemsPerPage
				// 10 and only 7 records, the page is kept and filling stops with false.
				if (count < minItemsPerPage)
					return false;
			}

			// True only when a full batch was loaded and pages is still below maxPages2, which
			// tells the caller that it can call again.
			return loaded == pageLimit && pages.Count < maxPages2;
		}

		/// <summary>
		/// When called off the dispatcher thread, this re-invokes itself synchronously on the
		/// dispatcher. Every page is therefore constructed on the dispatcher's thread.
		/// </summary>
		private DocumentPage CreatePage() {
			if (!Dispatcher.CheckAccess())
				return (DocumentPage)Dispatcher.Invoke(new CreatePageHandler(CreatePage));
			else
				return new DocumentPage();
		}

		/// <summary>
		/// Uses the same dispatcher marshalling, so the pages list is only modified on the
		/// dispatcher thread.
		/// </summary>
		private void InitializePage(DocumentPage page) {
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.Invoke(new AddPageHandler(InitializePage), page);
			} else {
				// PageCount is read before the Add, so it holds the page's zero-based position.
				// The first page gets 0, and AddPage relies on that to attach filter items.
				page.PageCount = pages.Count;
				page.SortIndex = CurrentIndex;
				// Only the direction slot for the current sort index is set; other slots keep
				// whatever the new page holds.
				page.SortDirections[CurrentIndex] = IsDescending ? DocumentPage.PageFlag.Descending : DocumentPage.PageFlag.Ascending;
				page.Format = Format;
				page.Owner = this;
				// Items starts empty and is filled later by AddPage.
				page.Items = new ObservableCollection<FolderListingItem>();
				pages.Add(page);
			}
		}

		/// <summary>
		/// Does nothing for pages already loaded. IsLoaded is set before the PageData check, so a
		/// page without data is marked loaded and keeps an empty Items collection.
		/// </summary>
		public void AddPage(IPageSource page) {
			if (page.IsLoaded)
				return;

			DocumentPage documentPage = page as DocumentPage;
			documentPage.IsLoaded = true;
			List<IFileEntry> entries = new List<IFileEntry>();
			if (documentPage.PageData == null)
				return;

			foreach (FileRecord13 record in documentPage.PageData)
				entries.Add(record);

			FolderListingItem item;
			foreach (IFileEntry entry in entries) {
				// Pinned entries are cached by their key string, so one FolderListingItem instance
				// is reused and only its Entry is refreshed. Unpinned entries get a new item on
				// every call.
				if (((RecordBase)entry).IsPinned) {
					if (pageCache.TryGetValue(entry.__390303800.ToString(), out item))
						item.Entry = entry;
					else {
						item = new FolderListingItem(entry);
						pageCache.Add(entry.__390303800.ToString(), item);
					}
				} else
					item = new FolderListingItem(entry);

				item.page = documentPage;
				item.Query = DataSource;
				// Hidden items still get their page and query set, but they are left out of Items.
				if (!item.IsHidden)
					documentPage.Items.Add(item);
			}

			// FirstPageItem and LastPageItem are updated only when at least one item is visible;
			// otherwise they keep their earlier values.
			if (documentPage.Items.Count > 0) {
				documentPage.FirstPageItem = documentPage.Items[0];
				documentPage.LastPageItem = documentPage.Items[documentPage.Items.Count - 1];
			}

			// Only the first page, the one with PageCount 0, receives filterPages. Those items are
			// appended after the page's own items, skipping hidden ones and ones already present.
			if (documentPage.PageCount == 0 && filterPages != null) {
				documentPage.FilterItems = filterPages;
				foreach (FolderListingItem filterItem in filterPages) {
					item = filterItem;
					if (!item.IsHidden && !documentPage.Items.Contains(item))
						documentPage.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Refreshes the item's Entry from a DataSource lookup. If the record is missing, the old
		/// Entry stays but Query is still set; without a DataSource the item is left untouched.
		/// </summary>
		public void BindItemRecord(FolderListingItem item, string fileId) {
			FileQueryBase<FileRecord13> filter = DataSource;
			if (filter != null) {
				IFileEntry entry = filter.FindRecord(fileId);
				if (entry != null)
					item.Entry = entry;
				item.Query = filter;
			}
		}

		/// <summary>
		/// Returns null when there is no DataSource or no matching record. Otherwise it returns the
		/// cached item for the entry's key, creating and caching one if needed, so repeated calls
		/// return the same instance.
		/// </summary>
		public FolderListingItem FindItem9(string fileId) {
			FileQueryBase<FileRecord13> filter = DataSource;
			if (filter == null)
				return null;

			IFileEntry entry = filter.FindRecord(fileId);
			if (entry == null)
				return null;

			FolderListingItem item;
			if (pageCache.TryGetValue(entry.__390303800.ToString(), out item))
				item.Entry = entry;
			else {
				item = new FolderListingItem(entry);
				pageCache.Add(entry.__390303800.ToString(), item);
			}
			item.Query = filter;
			return item;
		}

		/// <summary>
		/// The flag is not read; the call only empties the shared cache, so later lookups build new
		/// items.
		/// </summary>
		public void SetAutoSave(bool autoSave) {
			pageCache.Clear();
		}

		#region Dependency properties
		/// <summary>
		/// Identifies the <see cref="Caption"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty =
				DependencyProperty.Register("Caption", typeof(string), typeof(FileListView8),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="Name"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NameProperty =
				DependencyProperty.Register("Name", typeof(string), typeof(FileListView8),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="Description"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DescriptionProperty =
				DependencyProperty.Register("Description", typeof(string), typeof(FileListView8),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="PageCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
				DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView8),
				new UIPropertyMetadata(0,
				delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) {
					(o as FileListView8).PageCount = (int)e.NewValue;
				}));

		/// <summary>
		/// Identifies the <see cref="IsDescending"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDescendingProperty =
				DependencyProperty.Register("IsDescending", typeof(bool), typeof(FileListView8),
				new UIPropertyMetadata(true));

		#endregion

		#region Routed Commands
		/// <summary>
		/// These commands carry only a name and an owner type; what they do depends on the command
		/// bindings attached to them.
		/// </summary>
		public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListView8));

		public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListView8));

		public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileListView8));

		public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileListView8));

		public static readonly RoutedCommand SelectPageCommand = new RoutedCommand("SelectPageCommand", typeof(FileListView8));

		#endregion

		private static FilterExpression sharedContext = null;
		/// <summary>
		/// Static, so every FileListView8 shares it. It is filled by AddPage and FindItem9 and
		/// emptied only by SetAutoSave in this code.
		/// </summary>
		private static Dictionary<string, FolderListingItem> pageCache = new Dictionary<string, FolderListingItem>(); 
		
		/// <summary>
		/// Provides type for flat row querying.
		/// </summary>
		public class FlatRowsQuery : QueryState {

			public override string Key {
				get {
					return "_1706555312";
				}
			}

			public override string DisplayName { 
				get {
					return "_1706555312";
				}
			}
			
			/// <summary>
			/// Returns no sort key.
			/// </summary>
			public override FilterExpression CreateSortKey() { return null; }

			private FileNode[] columns = null;

			public FlatRowsQuery(FileNode[] columns) {
				this.columns = columns;
			}

			/// <summary>
			/// The clone gets the same columns array reference and the same ParameterExpr.
			/// </summary>
			public override QueryState Clone() {
				return new FlatRowsQuery(columns) { ParameterExpr = ParameterExpr };
			}


			/// <summary>
			/// Formatting by name always yields an empty string that is marked valid and
			/// successful.
			/// </summary>
			public override string Format(RecordBase item, string Name, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
				succeeded = true;
				isValid = true;
				callDepth += 1;
				return "";
			}

			/// <summary>
			/// Delegates to the parent node's data source, adding one to callDepth at each step.
			/// callDepth therefore counts the steps taken up the node chain.
			/// </summary>
			public override string Format(RecordBase item, FileNode node, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
				callDepth += 1;
				return node.ParentNode.DataSource.Format(item, node.ParentNode, ref callDepth, ref isKeyMember, out isValid, out succeeded);
			}

			public override string FormatField(RecordBase item, FileNode node, bool Prefix, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
				callDepth += 1;
				return node.ParentNode.DataSource.FormatField(item, node.ParentNode, Prefix, ref callDepth, ref isKeyMember, out isValid, out succeeded);
			}

		}

		#region FileListView8 Logic and Data
		/// <summary>
		/// Provides base type for file entry querying.
		/// </summary>
		public abstract partial class FileQueryBase<TItem> : FileListControl.QueryBase<TItem>
				where TItem : IFileEntry {

			public override string Key {
				get {
					return "_1706555312";
				}
			}

			public override string DisplayName { 
				get {
					return "_1706555312";
				}
			}

			public FileQueryBase() {
			}

			/// <summary>
			/// Builds a new ExpressionBuilder on every call.
			/// </summary>
			public override FilterExpression CreateTemplate() {
				return new ExpressionBuilder();
			}

            /// <summary>
            /// Only "FileID" is handled here; it marks the key member and returns the prefixed path
            /// form. Every other name goes to the base class.
            /// </summary>
            public override string Format(RecordBase item, string Name, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
                isValid = true;
                succeeded = true;

				TItem typedItem = ResolveItem(item, false);

				switch (Name)
				{
					case "FileID":
					   isKeyMember = true;
					   return "_2049591891." + Path + "__390303800";
						
				}
				
				return base.Format(item, Name, ref callDepth, ref isKeyMember, out isValid, out succeeded);
			}

			/// <summary>
			/// Always formats with the prefix turned on.
			/// </summary>
			public override string Format(RecordBase item, FileNode node, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
                return FormatField(item, node, true, ref callDepth, ref isKeyMember, out isValid, out succeeded);
			}

			/// <summary>
			/// For "FileID", Prefix selects whether the leading qualifier string is included. Other
			/// node names fall through to the base class.
			/// </summary>
			public override string FormatField(RecordBase item, FileNode node, bool Prefix, ref int callDepth, ref bool isKeyMember, out bool isValid, out bool succeeded) {
                isValid = true;
                succeeded = true;

				// The second argument is true only when the node references an excluded node.
				TItem typedItem = ResolveItem(item, node.Reference != null && node.Reference.IsExcluded);
				
				switch (node.Name)
				{
					case "FileID":
					   isKeyMember = true;
					   if (Prefix)
					   return "_2049591891." + Path + "__390303800";
					   return Path + "__390303800";
						
				}
				
				return base.FormatField(item, node, Prefix, ref callDepth, ref isKeyMember, out isValid, out succeeded);
			}

		}

		#endregion		

		#region FileListView8 Logic and Data
		/// <summary>
		/// Provides type for file id ordered object querying.
		/// </summary>
		public class EmptyColumnQuery<TItem> : FileQueryBase<TItem>
			where TItem : IFileEntry {

			protected string[] Columns = null;

			public EmptyColumnQuery(string[] columns)
			: base() {
				
				Columns = columns;

			}

			
			/// <summary>
			/// The clone shares the Columns array and ParameterExpr with this instance.
			/// </summary>
			public override IQueryCopy Clone() {
				return new EmptyColumnQuery<TItem>(Columns) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Runs in order: primary ordering by the entry key, the parent node's chain, extra
			/// orderings for requested columns, then the keyset filter from lastEntry combined with
			/// ExtraFilter. Any failing step returns null with succeeded false.
			/// </summary>
			public override IEnumerable<TItem> Sort(IFileEntry
				lastEntry, out bool succeeded) {

				succeeded = true;
				IEnumerable<TItem> result;

				if (Context.IsAscending)
				{
					// For an IQueryable source the ordering stays an expression tree for its
					// provider; otherwise in-memory LINQ runs it.
					if (Source is IQueryable<TItem>) {
						result = ((IQueryable<TItem>)Source).OrderBy(d => ((IFileEntry)(d as FileRecord13)).__390303800);
					} else result = Source.OrderBy(d => ((IFileEntry)(d as FileRecord13)).__390303800);
				}
				else
				{
					if (Source is IQueryable<TItem>) {
						result = ((IQueryable<TItem>)Source).OrderByDescending(d => ((IFileEntry)(d as FileRecord13)).__390303800);
					} else result = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord13)).__390303800);
				}

				if (Context.ParentNode != null)
				{		
					Context.ParentNode.Handler.ApplyChain<TItem>(ref result, out succeeded);
								
					if (!succeeded)
						return null;
				}
				
				if (Columns != null && Columns.Length > 0) {
					
					// Requested columns are matched by name and come in AllColumns order, not in
					// the order of Columns.
					IEnumerable<FileNode> requested = Context.AllColumns.Where(d => Columns.Contains(d.Name));
					FileNode[] sortedColumns = Context.SortedColumns;

					foreach (FileNode node in requested) {
						if (node.IsExcluded || node.Reference != null && node.Reference.IsExcluded)
							continue;

						bool found = false;
						
						// Columns already in SortedColumns are skipped, so Append never adds a
						// second ordering for them.
						foreach (FileNode sortedNode in sortedColumns)
						{
							if (sortedNode.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						
						if (!found) {
							AppendResult appendResult;
							node.Handler.Append<TItem>(ref result, Context.IsAscending, out appendResult, out succeeded);

							if (!succeeded)
								return null;
						}
					}
				}
				
				Expression<Func<TItem, bool>> filter = null;
				Func<TItem, bool> predicate = null;
				Func<TItem, bool> combined = null;
				// When ExtraFilter exists, its parameter is reused so that both bodies share one
				// parameter. Otherwise one parameter is created and then kept in the field.
				ParameterExpression p = ExtraFilter != null ? ExtraFilter.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d")));

				// BuildFilter receives p, which lets its body be joined with ExtraFilter.Body by
				// AndAlso below.
				BuildFilter(lastEntry, Columns, p, out filter, out predicate, out succeeded);

				if (!succeeded)
					return null;

				if (ExtraFilter != null)
				{
					if (filter != null) {
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, ExtraFilter.Body);
						filter = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(body, p);
						// The in-memory path uses this delegate, while an IQueryable result gets
						// the combined expression.
						combined = d => predicate(d) && ExtraPredicate(d);	
					} else {
						filter = ExtraFilter;
						predicate = ExtraPredicate;
					}
				}
				
				// When neither BuildFilter nor ExtraFilter produced a filter, the ordered result
				// is returned unfiltered.
				if (filter != null) {
					if (result is IQueryable<TItem>)
						result = result.AsQueryable().Where(filter);
					else result = result.Where(combined ?? predicate);		
				}

				return result;
			}


		}
		#endregion
	
	
		#region FileListView8 Logic and Data
		/// <summary>
		/// Provides type for date ordered object querying.
		/// </summary>
		public class DateKeyQuery<TItem> : FileQueryBase<TItem>
			where TItem : IFileEntry {

			protected string[] Columns = null;

			public DateKeyQuery(string[] columns)
			: base() {
				
				Columns = columns;

			}
			
			public override IQueryCopy Clone() {
				return new DateKeyQuery<TItem>(Columns) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Follows the same pipeline as EmptyColumnQuery.Sort, except that the primary ordering
			/// is by LastModified.
			/// </summary>
			public override IEnumerable<TItem> Sort(IFileEntry
				lastEntry, out bool succeeded) {
	
				succeeded = true;
				IEnumerable<TItem> result;

				if (Context.IsAscending)
				{
					if (Source is IQueryable<TItem>) {
						// Each item is viewed as FileRecord13 and then FileRecord7 to reach
						// LastModified.
						result = ((IQueryable<TItem>)Source).OrderBy(d => ((FileRecord7)(d as FileRecord13)).LastModified);
					} else result = Source.OrderBy(d => ((FileRecord7)(d as FileRecord13)).LastModified);
				}
				else
				{
					if (Source is IQueryable<TItem>) {
						result = ((IQueryable<TItem>)Source).OrderByDescending(d => ((FileRecord7)(d as FileRecord13)).LastModified);
					} else result = Source.OrderByDescending(d => ((FileRecord7)(d as FileRecord13)).LastModified);
				}

				if (Context.ParentNode != null)
				{		
					Context.ParentNode.Handler.ApplyChain<TItem>(ref result, out succeeded);
								
					if (!succeeded)
						return null;
				}
				
				if (Columns != null && Columns.Length > 0) {
					
					IEnumerable<FileNode> requested = Context.AllColumns.Where(d => Columns.Contains(d.Name));
					FileNode[] sortedColumns = Context.SortedColumns;

					foreach (FileNode node in requested) {
						if (node.IsExcluded || node.Reference != null && node.Reference.IsExcluded)
							continue;

						bool found = false;
						
						foreach (FileNode sortedNode in sortedColumns)
						{
							if (sortedNode.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						
						if (!found) {
							AppendResult appendResult;
							// Append receives the current direction, so added column orderings
							// follow the primary ordering's direction.
							node.Handler.Append<TItem>(ref result, Context.IsAscending, out appendResult, out succeeded);

							if (!succeeded)
								return null;
						}
					}
				}
				
				Expression<Func<TItem, bool>> filter = null;
				Func<TItem, bool> predicate = null;
				Func<TItem, bool> combined = null;
				ParameterExpression p = ExtraFilter != null ? ExtraFilter.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d")));

				// As in the other query, the filter built from lastEntry is what makes each page
				// continue after the previous one.
				BuildFilter(lastEntry, Columns, p, out filter, out predicate, out succeeded);

				if (!succeeded)
					return null;

				if (ExtraFilter != null)
				{
					if (filter != null) {
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, ExtraFilter.Body);
						filter = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(body, p);
						combined = d => predicate(d) && ExtraPredicate(d);	
					} else {
						filter = ExtraFilter;
						predicate = ExtraPredicate;
					}
				}
				
				if (filter != null) {
					if (result is IQueryable<TItem>)
						result = result.AsQueryable().Where(filter);
					else result = result.Where(combined ?? predicate);		
				}

				return result;
			}


		}
		#endregion

		#region FileListView8 Logic and Data
		/// <summary>
		/// Provides type for file id filtered object querying.
		/// </summary>
		public partial class FileIdFilterQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry {

			protected string[] Columns = null;

			public FileIdFilterQuery(string[] columns)
			: base() {

				Columns = columns;

			}
			/// <summary>
			/// The clone shares the Columns array and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {
				return new FileIdFilterQuery<ItemType>(Columns) { ParameterExpr = ParameterExpr };
			}
		}
		#endregion	
	}
}
#pragma warning restore 1591
