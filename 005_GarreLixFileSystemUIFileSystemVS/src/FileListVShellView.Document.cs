using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// IPagedDocument over the members this view holds under its own names, as FileListView9 maps its own.
	/// </summary>
	public partial class FileListVShellView
	{
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		/// <summary>
		/// ApplyQuery stores the record count of the query in loadedPageCount.
		/// </summary>
		int IPagedDocument.ItemCount { get { return LoadedPageCount; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return CanGoToNextPage; } }
		bool IPagedDocument.CanRedo { get { return CanGoToPreviousPage; } }
		string IPagedDocument.Title { get { return SearchText; } set { SearchText = value; } }
		FileNode IPagedDocument.CurrentItem { get { return RootNode; } set { RootNode = value; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return SortedNodes; } }
		bool IPagedDocument.IsDirty { get { return SupportsEditing; } }
		FilterCriterion[] IPagedDocument.Slots { get { return FileActions; } }
		FilterExpression IPagedDocument.Mode { get { return CurrentQuery; } set { CurrentQuery = value; } }
		string IPagedDocument.GetKeyFor(FilterExpression expression) { return FormatStatus(expression); }
		Action IPagedDocument.Changed { get { return RefreshCallback; } set { RefreshCallback = value; } }
		FileNode IPagedDocument.FindItem(string key) { return FindNode(key); }
		void IPagedDocument.Reload() { ShowQuery(); }
		void IPagedDocument.AddPage(IPageSource page) { LoadPageItems(page); }
		void IPagedDocument.Flush() { ResetQuery(); }
		IDocumentEntity[] IPagedDocument.GetDocuments() { return GetItems(); }
		IPageSource[] IPagedDocument.GetAllPages() { return GetPages(); }
		IPageSource IPagedDocument.LastPage { get { return ActivePage; } }
		void IPagedDocument.LoadRecords(RecordBase[] records) { ApplyStatuses(records); }
		/// <summary>
		/// As in the other views, the flag is not read: the shared entry cache is emptied, so entries made
		/// afterwards are new.
		/// </summary>
		void IPagedDocument.SetAutoSave(bool enabled) { entriesByKey.Clear(); }

		/// <summary>
		/// The member a source's copy carries over (the copy's lambda parameter, ParameterExpr), under the
		/// hidden name its key columns' copies set it by.
		/// </summary>
		public abstract partial class TableSource<ItemType>
		{
			public System.Linq.Expressions.ParameterExpression __1768156952 { get { return ParameterExpr; } set { ParameterExpr = value; } }
		}
	}
}
