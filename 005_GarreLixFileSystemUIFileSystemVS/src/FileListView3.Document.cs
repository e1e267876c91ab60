using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// IPagedDocument over the members this view holds under its own names, as FileListView9 maps its own.
	/// FindItem is explicit because the view's own FindItem(string) hands back the cached ArchiveItem.
	/// </summary>
	public partial class FileListView3
	{
		List<WeakReference> IPagedDocument.Observers { get { return ObservedViews; } set { ObservedViews = value; } }
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		int IPagedDocument.ItemCount { get { return LoadedCount; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return HasNextPage; } }
		bool IPagedDocument.CanRedo { get { return HasPreviousPage; } }
		string IPagedDocument.Title { get { return Caption2; } set { Caption2 = value; } }
		FileNode IPagedDocument.CurrentItem { get { return RootNode; } set { RootNode = value; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return OrderedRows; } }
		bool IPagedDocument.IsDirty { get { return IsFixed; } }
		FilterCriterion[] IPagedDocument.Slots { get { return Columns; } }
		FilterExpression IPagedDocument.Mode { get { return CurrentSettings; } set { CurrentSettings = value; } }
		string IPagedDocument.GetKeyFor(FilterExpression expression) { return ApplyLabel(expression); }
		Action IPagedDocument.Changed { get { return Cleared; } set { Cleared = value; } }
		FileNode IPagedDocument.FindItem(string key) { return LookupEntry(key); }
		void IPagedDocument.Reload() { Refresh(); }
		void IPagedDocument.AddPage(IPageSource page) { FillPage(page); }
		void IPagedDocument.Flush() { ResetState(); }
		IDocumentEntity[] IPagedDocument.GetDocuments() { return GetChangedRecords(); }
		IPageSource[] IPagedDocument.GetAllPages() { return GetPages(); }
		IPageSource IPagedDocument.LastPage { get { return CurrentPage; } }
		void IPagedDocument.LoadRecords(RecordBase[] records) { RefreshRecords(records); }
		void IPagedDocument.SetAutoSave(bool enabled) { ClearCache(enabled); }

		/// <summary>
		/// The sixth of the record handlers the constructor makes (the data context's updated-records event,
		/// DataUpdatedHandler): the one the view holds for that event's list kind is OnFoldersRemoved.
		/// </summary>
		private void __288064511(RecordBase sender, List<ApplicationEntry> items, string tableName)
		{
			OnFoldersRemoved(sender, items, tableName);
		}
	}
}
