using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Expression = System.Linq.Expressions.Expression;
using ParameterExpression = System.Linq.Expressions.ParameterExpression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paging of the views that hold no paged-document core of their own (FileQueryView, FileListControl4,
	/// EntryQueryView, FileSystemListView), in the shape of the family's views that hold one (FileListView13,
	/// BackupPageView): the view's records, filtered by its filter and cut into pages of PageSize; the pages,
	/// added PagesPerFetch at a time; and the visible window of VisiblePageCount pages that Shift moves. The
	/// view makes its pages and puts a page's records on it as its items. The collections are changed on the
	/// view's thread.
	/// </summary>
	public class DocumentPageWindow<TPage> where TPage : class, IPageSource
	{
		private readonly DispatcherObject owner;
		private readonly Func<int, TPage> createPage;
		private readonly Action<TPage, List<object>> fillPage;
		private readonly ObservableCollection<TPage> pages = new ObservableCollection<TPage>();
		private readonly ObservableCollection<TPage> visiblePages = new ObservableCollection<TPage>();
		private Func<FilterExpression, int> counter = filter => 0;
		private Func<FilterExpression, int, int, List<object>> slicer = (filter, index, size) => new List<object>();
		private bool allPagesLoaded = false;

		/// <param name="createPage">makes the page of an index (its PageCount), on the view's thread</param>
		/// <param name="fillPage">puts the records of a page on it as the view's items</param>
		public DocumentPageWindow(DispatcherObject owner, Func<int, TPage> createPage, Action<TPage, List<object>> fillPage)
		{
			this.owner = owner;
			this.createPage = createPage;
			this.fillPage = fillPage;
			PageSize = 10;
			VisiblePageCount = 3;
			PagesPerFetch = 3;
		}

		public ObservableCollection<TPage> Pages { get { return pages; } }
		public ObservableCollection<TPage> VisiblePages { get { return visiblePages; } }
		public int PageSize { get; set; }
		public int VisiblePageCount { get; set; }
		public int PagesPerFetch { get; set; }
		public int ItemCount { get; private set; }
		public int PageCount { get; private set; }
		public FilterExpression Filter { get; private set; }

		/// <summary>
		/// The records last handed in, and the type the view's filter is built over.
		/// </summary>
		public object Source { get; private set; }
		public Type RecordType { get; private set; }

		/// <summary>
		/// The records the view pages from the next Reload on; a query source (LINQ to SQL) is filtered,
		/// counted and cut in the database. No source gives no records.
		/// </summary>
		public void SetSource<T>(IEnumerable<T> source)
		{
			Source = source;
			RecordType = typeof(T);
			if (source == null)
			{
				counter = filter => 0;
				slicer = (filter, index, size) => new List<object>();
				return;
			}
			counter = filter => Filtered(source, filter).Count();
			slicer = (filter, index, size) =>
			{
				IEnumerable<T> filtered = Filtered(source, filter);
				IEnumerable<T> slice = filtered is IQueryable<T> ? ((IQueryable<T>)filtered).Skip(index * size).Take(size) : filtered.Skip(index * size).Take(size);
				return slice.Cast<object>().ToList();
			};
		}

		private static IEnumerable<T> Filtered<T>(IEnumerable<T> source, FilterExpression filter)
		{
			if (filter == null) return source;
			ParameterExpression parameter = Expression.Parameter(typeof(T), "d");
			string text;
			Expression body = filter.ToExpression(parameter, out text);
			if (body == null) return source;
			System.Linq.Expressions.Expression<Func<T, bool>> predicate = Expression.Lambda<Func<T, bool>>(body, parameter);
			return source is IQueryable<T> ? ((IQueryable<T>)source).Where(predicate) : source.Where(predicate.Compile());
		}

		/// <summary>
		/// The text the filter gives of itself over the view's records.
		/// </summary>
		public string Describe(FilterExpression filter)
		{
			if (filter == null || RecordType == null) return "";
			string text;
			filter.ToExpression(Expression.Parameter(RecordType, "d"), true, out text);
			return text ?? "";
		}

		private void OnOwnerThread(Action action)
		{
			if (owner == null || owner.Dispatcher.CheckAccess()) action();
			else owner.Dispatcher.Invoke(action);
		}

		/// <summary>
		/// Drops the pages, counts the records the filter lets through and sets the page count from the
		/// page size: 23 records at 10 a page give 3 pages.
		/// </summary>
		public void Reload(FilterExpression filter)
		{
			Clear();
			Filter = filter;
			ItemCount = counter(filter);
			PageCount = PageSize <= 0 ? 0 : ItemCount / PageSize + (ItemCount % PageSize > 0 ? 1 : 0);
		}

		public void Clear()
		{
			OnOwnerThread(() =>
			{
				pages.Clear();
				visiblePages.Clear();
			});
			allPagesLoaded = false;
		}

		/// <summary>
		/// Adds up to PagesPerFetch pages after the last one; with fill their items are read at once,
		/// otherwise Fill reads them when the page is shown. False when no page is left to add.
		/// </summary>
		public bool LoadNext(bool fill)
		{
			if (allPagesLoaded) return false;
			for (int i = 0; i < Math.Max(1, PagesPerFetch); i++)
			{
				if (pages.Count >= PageCount)
				{
					allPagesLoaded = true;
					return i > 0;
				}
				TPage page = null;
				OnOwnerThread(() =>
				{
					page = createPage(pages.Count);
					pages.Add(page);
				});
				if (fill) Fill(page);
			}
			if (pages.Count >= PageCount) allPagesLoaded = true;
			return true;
		}

		/// <summary>
		/// Reads the items of a page that was added unread; a read page is left as it is.
		/// </summary>
		public void Fill(TPage page)
		{
			if (page == null || page.IsLoaded) return;
			page.IsLoaded = true;
			int index = pages.IndexOf(page);
			List<object> records = index < 0 ? new List<object>() : slicer(Filter, index, PageSize);
			OnOwnerThread(() => fillPage(page, records));
		}

		/// <summary>
		/// Every page; with fill their items are read too.
		/// </summary>
		public TPage[] All(bool fill)
		{
			while (LoadNext(fill)) { }
			if (fill) foreach (TPage page in pages.ToArray()) Fill(page);
			return pages.ToArray();
		}

		/// <summary>
		/// The items of every page.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			List<IDocumentEntity> items = new List<IDocumentEntity>();
			foreach (TPage page in All(true)) items.AddRange(page.GetPages());
			return items.ToArray();
		}

		public TPage LastPage
		{
			get { return visiblePages.Count == 0 ? null : visiblePages[visiblePages.Count - 1]; }
		}

		/// <summary>
		/// Moves the visible window by count pages: forward past its last page, adding and reading pages
		/// as needed, or back before its first one, keeping at most VisiblePageCount pages (or count,
		/// when more are asked for). Answers the count moved, negative backwards; loaded is false when
		/// there were records but no page could be added.
		/// </summary>
		public int Shift(int count, out bool loaded)
		{
			loaded = true;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (owner != null && !owner.Dispatcher.CheckAccess())
			{
				bool done = true;
				int moved = (int)owner.Dispatcher.Invoke(new Func<int>(() => Shift(count, out done)));
				loaded = done;
				return moved;
			}
			lock (this)
			{
				if (count == 0) return 0;
				if (count > 0)
				{
					int start = visiblePages.Count == 0 ? 0 : pages.IndexOf(visiblePages[visiblePages.Count - 1]) + 1;
					while (start + count > pages.Count && LoadNext(true)) { }
					if (start >= pages.Count)
					{
						loaded = pages.Count > 0 || PageCount == 0;
						return 0;
					}
					int moved = Math.Min(count, pages.Count - start);
					for (int i = start; i < start + moved; i++) Fill(pages[i]);
					OnOwnerThread(() =>
					{
						for (int i = start; i < start + moved; i++) visiblePages.Add(pages[i]);
						while (visiblePages.Count > Math.Max(moved, VisiblePageCount)) visiblePages.RemoveAt(0);
					});
					return moved;
				}
				if (visiblePages.Count == 0) return 0;
				int first = pages.IndexOf(visiblePages[0]);
				int back = Math.Min(-count, first);
				OnOwnerThread(() =>
				{
					for (int i = first - 1; i >= first - back; i--) visiblePages.Insert(0, pages[i]);
					while (visiblePages.Count > Math.Max(back, VisiblePageCount)) visiblePages.RemoveAt(visiblePages.Count - 1);
				});
				return -back;
			}
		}

		/// <summary>
		/// True while pages past the window's last one may still come.
		/// </summary>
		public bool CanMoveForward
		{
			get
			{
				if (pages.Count == 0) return !allPagesLoaded && PageCount > 0;
				return !allPagesLoaded || (visiblePages.Count != 0 && pages.IndexOf(visiblePages[visiblePages.Count - 1]) != pages.Count - 1);
			}
		}

		/// <summary>
		/// True when the window starts after the first page.
		/// </summary>
		public bool CanMoveBack
		{
			get { return visiblePages.Count > 0 && pages.IndexOf(visiblePages[0]) > 0; }
		}
	}
}
