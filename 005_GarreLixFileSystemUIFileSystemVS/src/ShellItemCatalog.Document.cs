using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The IPagedDocument members that ShellItemCatalog.Paging.cs does not map yet, over the members this view
	/// holds under its own names.
	/// </summary>
	public partial class ShellItemCatalog
	{
		List<WeakReference> IPagedDocument.Observers { get { return Subscribers; } set { Subscribers = value; } }
		/// <summary>
		/// The interface's page index is the page size, as in the other views.
		/// </summary>
		int IPagedDocument.CurrentPageIndex { get { return PageSize; } set { PageSize = value; } }
		int IPagedDocument.ItemCount { get { return ChangeCount; } }
		/// <summary>
		/// The interface's undo and redo are next and previous paging.
		/// </summary>
		bool IPagedDocument.CanUndo { get { return HasNextPage; } }
		bool IPagedDocument.CanRedo { get { return HasPreviousPage; } }
		FileNode IPagedDocument.CurrentItem { get { return RootNode; } set { RootNode = value; } }
		IOrderedEnumerable<FileNode> IPagedDocument.SortedItems { get { return OrderedNodes; } }
		bool IPagedDocument.IsDirty { get { return CanEdit; } }
		FilterCriterion[] IPagedDocument.Slots { get { return AllFields; } }
		void IPagedDocument.Flush() { ResetFields(); }
	}
}
