using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The members the catalog's files do not hold: two of IPagedDocument, the window size under the names
	/// its folder items (FileSystemDataSource) read it by, the brackets they put around a load, and the
	/// page load of the locked window move.
	/// </summary>
	public partial class FileFilterCatalog
	{
		/// <summary>
		/// A page handed in joins the catalog's pages as the pages FetchMoreRecords makes do: numbered after
		/// the last one, sorted by the catalog's column and bound to this catalog and its session. A page of
		/// another kind, or one the catalog holds already, is left alone.
		/// </summary>
		void IPagedDocument.AddPage(IPageSource page)
		{
			PageContext context = page as PageContext;
			if (context == null) return;
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(((IPagedDocument)this).AddPage, page);
				return;
			}
			if (pageItems == null) pageItems = new ObservableCollection<PageContext>();
			if (pageItems.Contains(context)) return;
			context.PageCount = pageItems.Count;
			context.SortKey = PageIndex;
			context.SortFlags[PageIndex] = IsDescending ? PageContext.PageFlag.Descending : PageContext.PageFlag.Ascending;
			context.ActiveSession = ActiveSession;
			context.Document = this;
			if (context.Items == null) context.Items = new ObservableCollection<FileSystemDataSource>();
			pageItems.Add(context);
		}

		/// <summary>
		/// Empties the shared cache of pinned items, as the other views do; the flag does not change that.
		/// </summary>
		void IPagedDocument.SetAutoSave(bool enabled)
		{
			itemCache2.Clear();
		}
			/// <summary>
		/// The number of pages the window shows (MinPages): a folder item hands it on to the catalogs
		/// it loads as their window and fetch size.
		/// </summary>
		public int PageWindowSize { get { return minPages; } set { minPages = value; } }
		public int Offset { get { return minPages; } set { minPages = value; } }

		/// <summary>
		/// A folder item subscribes its page's catalog for the span of a load and bind, so that the
		/// records the load brings in reach the catalog's stores; the static events would keep the
		/// catalog alive, so the count makes the last unsubscribe detach the handlers.
		/// </summary>
		private int subscriptions = 0;

		public void SubscribeEvents()
		{
			if (subscriptions++ == 0) AttachDataContextHandlers();
		}

		public void UnsubscribeEvents()
		{
			if (subscriptions == 0) return;
			if (--subscriptions == 0) DetachDataContextHandlers();
		}

		/// <summary>
		/// The other brackets the folder items' copies put around a load; as in the family's other
		/// views (FileListView8, FileLibraryViewModel, DocumentPager), the catalog has nothing to hold
		/// back or show in between.
		/// </summary>
		public void BeginUpdate() { }
		public void EndUpdate() { }
		public void Activate() { }
		public void Deactivate() { }
		public void BeginLoading() { }
		public void EndLoading() { }
		public void StartLoading() { }
		public void StopLoading() { }

		/// <summary>
		/// FetchMoreRecords for the locked window move (MovePagesSynchronized) and GetAllPages, which
		/// may run off the interface thread: each page is made and added on the dispatcher thread.
		/// True while every page of the fetch came full and the page count is not reached.
		/// </summary>
		private bool TryLoadNextPage(out bool success)
		{
			success = true;
			if (!FileSystemSyncView.IsInitialized && FileSource == null || FileSystemSyncView.IsInitialized && FolderSource == null)
				return false;
			if (pageItems.Count == PageCount)
				return false;
			FileRecord18 lastRecord = null;
			if (pageItems.Count > 0)
				lastRecord = pageItems[pageItems.Count - 1].LastRecord;
			int fetchedPages = 0;
			while (fetchedPages < maxVisiblePages)
			{
				List<FileRecord18> records = new List<FileRecord18>();
				if (!FileSystemSyncView.IsInitialized)
				{
					IEnumerable<ActiveRecord> query = FileSource.EnumerateSource(lastRecord, out success);
					if (!success) return true;
					foreach (ActiveRecord item in query.Where(m => !m.IsEnabled).Take(CurrentPageIndex))
						records.Add(item);
				}
				else
				{
					IEnumerable<ItemContainer> query = FolderSource.EnumerateSource(lastRecord, out success);
					if (!success) return true;
					foreach (ItemContainer item in query.Where(m => !m.IsEnabled).Take(CurrentPageIndex))
						records.Add(item);
				}
				if (records.Count == 0) return false;
				PageContext page = CreatePage();
				page.IsLoaded = true;
				lastRecord = records[records.Count - 1];
				page.LastItem = new FileSystemDataSource(lastRecord);
				page.FirstItem = new FileSystemDataSource(records[0]);
				page.Items = new ObservableCollection<FileSystemDataSource>();
				foreach (FileRecord18 record in records)
				{
					FileSystemDataSource entry;
					if (record.IsPinned == true)
					{
						if (itemCache2.TryGetValue(record.Title.ToString(), out entry)) entry.Data = record;
						else itemCache2.Add(record.Title.ToString(), entry = new FileSystemDataSource(record));
					}
					else
						entry = new FileSystemDataSource(record);
					entry.page = page;
					if (!FileSystemSyncView.IsInitialized) entry.Source = FileSource;
					else entry.Source = FolderSource;
					if (!entry.IsEnabled) page.Items.Add(entry);
				}
				AppendPage(page);
				page.LastRecord = lastRecord;
				fetchedPages++;
				if (records.Count < pageSize) return false;
			}
			return maxVisiblePages == fetchedPages && pageItems.Count < lastPageCount;
		}

		private PageContext CreatePage()
		{
			if (!this.Dispatcher.CheckAccess()) return (PageContext)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage));
			return new PageContext();
		}

		/// <summary>
		/// Numbers the page after the last one and binds it as FetchMoreRecords does; page 0 takes the
		/// pending additions.
		/// </summary>
		private void AppendPage(PageContext page)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new AppendPageDelegate(AppendPage), page);
				return;
			}
			page.PageCount = pageItems.Count;
			page.SortKey = PageIndex;
			page.SortFlags[PageIndex] = IsDescending ? PageContext.PageFlag.Descending : PageContext.PageFlag.Ascending;
			page.ActiveSession = ActiveSession;
			page.Document = this;
			if (page.PageCount == 0 && extraItems != null)
			{
				page.AddedItems = extraItems;
				foreach (FileSystemDataSource extra in extraItems)
					if (!extra.IsEnabled && !page.Items.Contains(extra)) page.Items.Add(extra);
			}
			pageItems.Add(page);
		}
	}
}
