using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// IPagedDocument over the members this view holds under its own names, as DocumentPager and the other
	/// pagers hold them under the interface's. FindItem is explicit because the view's own FindItem takes the
	/// application and file ids.
	/// </summary>
	public partial class FileSystemDataView
	{
		List<WeakReference> IPagedDocument.Observers { get { return Listeners; } set { Listeners = value; } }
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		int IPagedDocument.ItemCount { get { return CurrentPage2; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return CanGoToNextPage; } }
		bool IPagedDocument.CanRedo { get { return CanGoToPreviousPage; } }
		FileNode IPagedDocument.CurrentItem { get { return SelectedItem; } set { SelectedItem = value; } }
		bool IPagedDocument.IsDirty { get { return IsReadOnly; } }
		FilterCriterion[] IPagedDocument.Slots { get { return Actions; } }
		FilterExpression IPagedDocument.Mode { get { return CurrentSelection; } set { CurrentSelection = value; } }
		string IPagedDocument.GetKeyFor(FilterExpression expression) { return SelectAndGetLabel(expression); }
		Action IPagedDocument.Changed { get { return ChangeNotifier; } set { ChangeNotifier = value; } }
		FileNode IPagedDocument.FindItem(string key) { return FindItemByPath(key); }
		void IPagedDocument.Reload() { RefreshSelection(); }
		void IPagedDocument.AddPage(IPageSource page) { LoadItems(page); }
		void IPagedDocument.Flush() { ResetSelection(); }
		IDocumentEntity[] IPagedDocument.GetDocuments() { return GetItems(); }
		IPageSource[] IPagedDocument.GetAllPages() { return GetPages(); }
		IPageSource IPagedDocument.LastPage { get { return CurrentPage; } }
		void IPagedDocument.LoadRecords(RecordBase[] records) { RemoveItems(records); }
		void IPagedDocument.SetAutoSave(bool enabled) { ReloadSource(enabled); }
	}
}
