using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The IPagedDocument members that AppInfoGrid.ChangeRecords.cs does not implement, over the members the grid holds
	/// under its own names, as the other views do.
	/// </summary>
	public partial class AppInfoGrid
	{
		List<WeakReference> IPagedDocument.Observers { get { return Listeners; } set { Listeners = value; } }
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		int IPagedDocument.ItemCount { get { return SelectedCount; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return CanNavigateForward; } }
		bool IPagedDocument.CanRedo { get { return CanNavigateBack; } }
		FileNode IPagedDocument.CurrentItem { get { return RootNode; } set { RootNode = value; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return OrderedNodes; } }
		bool IPagedDocument.IsDirty { get { return HasChanges; } }
		FilterCriterion[] IPagedDocument.Slots { get { return QueryFields; } }
		FilterExpression IPagedDocument.Mode { get { return CurrentQuery; } set { CurrentQuery = value; } }
		Action IPagedDocument.Changed { get { return OnChanged; } set { OnChanged = value; } }
		void IPagedDocument.Flush() { ResetFields(); }
	}
}
