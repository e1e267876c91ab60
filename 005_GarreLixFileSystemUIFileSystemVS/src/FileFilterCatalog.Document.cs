using System;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The two IPagedDocument members the catalog's files do not hold.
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
				this.Dispatcher.Invoke((Action<IPageSource>)((IPagedDocument)this).AddPage, page);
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
	}
}
