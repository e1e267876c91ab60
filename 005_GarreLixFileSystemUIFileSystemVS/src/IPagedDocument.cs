/*
 * Declares a document whose items are split into pages. It holds a current page and a current
 * item, a sorted view of the items and undo and redo flags, and loads its items from records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// A document whose items are organized into pages.
	/// </summary>
	public interface IPagedDocument {
		List<WeakReference> Observers { get; set; }
		int CurrentPageIndex { get; set; }
		int PageCount { get; }
		int ItemCount { get; }
		bool CanUndo { get; }
		bool CanRedo { get; }
		string Title { get; set; }
		FileNode CurrentItem { get; set; }
		IOrderedEnumerable<FileNode> SortedItems { get; }
		bool IsDirty { get; }
		FilterCriterion[] Slots { get; }
		FilterExpression Mode { get; set; }
		string GetKeyFor(FilterExpression expression);
		/// <summary>
		/// Changed is an Action property, not an event, so assigning it replaces any handler set
		/// before instead of adding one.
		/// </summary>
		Action Changed { get; set; }
		FileNode FindItem(string key);
		void Reload();
		void AddPage(IPageSource page);
		void Flush();
		IPageSource GetPage(int index);
		IDocumentEntity[] GetDocuments();
		IPageSource[] GetAllPages();
		IPageSource LastPage { get; }
		void LoadRecords(RecordBase[] records);
		void SetAutoSave(bool enabled);
	}
}
