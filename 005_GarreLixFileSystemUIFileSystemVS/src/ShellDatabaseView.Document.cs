using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// IPagedDocument over the members this view holds under its own names, as DocumentPager and the other
	/// pagers hold them under the interface's. FindItem is explicit because the view's own FindItem(string)
	/// hands back the cached Item2.
	/// </summary>
	public partial class ShellDatabaseView
	{
		List<WeakReference> IPagedDocument.Observers { get { return Listeners; } set { Listeners = value; } }
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return ItemsPerPage; } set { ItemsPerPage = value; } }
		int IPagedDocument.ItemCount { get { return TotalRecords; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return CanGoNext; } }
		bool IPagedDocument.CanRedo { get { return CanGoPrevious; } }
		FileNode IPagedDocument.CurrentItem { get { return RootNode; } set { RootNode = value; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return SortedNodes; } }
		bool IPagedDocument.IsDirty { get { return IsFilterable; } }
		FilterCriterion[] IPagedDocument.Slots { get { return Fields; } }
		FilterExpression IPagedDocument.Mode { get { return CurrentFolder; } set { CurrentFolder = value; } }
		string IPagedDocument.GetKeyFor(FilterExpression expression) { return BuildTitle(expression); }
		Action IPagedDocument.Changed { get { return FilterChangedEvent; } set { FilterChangedEvent = value; } }
		FileNode IPagedDocument.FindItem(string key) { return FindNode(key); }
		void IPagedDocument.Reload() { Refresh(); }
		void IPagedDocument.AddPage(IPageSource page) { FillPage(page); }
		void IPagedDocument.Flush() { ResetFields(); }
		IDocumentEntity[] IPagedDocument.GetDocuments() { return GetAllItems(); }
		IPageSource[] IPagedDocument.GetAllPages() { return GetPages(); }
		IPageSource IPagedDocument.LastPage { get { return SelectedPage; } }
		void IPagedDocument.LoadRecords(RecordBase[] records) { ActivateEntries(records); }
		void IPagedDocument.SetAutoSave(bool enabled) { ClearCache(enabled); }
	}
}
