using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
	public partial class DataSourceView
	{
		/// <summary>The dispatcher calls of the page window (NextIndex, AddVisiblePages, CreatePage, AddPage).</summary>
		private delegate int CountDelegate();
		private delegate void InsertDelegate(int start, int count);
		private delegate SortableItemList19 CreatePageDelegate();
		private delegate void AddPageDelegate(SortableItemList19 page);

		/// <summary>The node of a file id, as the file view models ask for it: found in the loader and kept in the shared item index.</summary>
		public FileItem12 GetNode(string id)
		{
			return FindOrAddItem(id);
		}

		/// <summary>
		/// Folder changes of the view's set (the designer hooks them up beside the file handlers). A folder added or
		/// removed changes which records the ids resolve to, so the shared item index is emptied and the next
		/// FindOrAddItem reads the records again; an update is only checked for its set, as OnSelectionChanged does.
		/// </summary>
		private void OnFolderInserted(RecordBase sender, List<Folder2> items, string setName)
		{
			if (setName != "__1465997938") return;
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(new FolderInsertedHandler(OnFolderInserted), sender, items, setName);
			else if (items.Count > 0)
				itemIndex.Clear();
		}

		private void OnFolderUpdated(RecordBase sender, ref List<Folder2> items, string setName)
		{
			if (setName != "__1465997938") return;
		}

		private void OnFolderDeleted(RecordBase sender, List<Folder2> items, string setName)
		{
			if (setName != "__1465997938") return;
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(new FolderDeletedHandler(OnFolderDeleted), sender, items, setName);
			else if (items.Count > 0)
				itemIndex.Clear();
		}

		/// <summary>The registered Url and Descending properties under the names the designer's accessors read.</summary>
		public static System.Windows.DependencyProperty __1601966735Property { get { return UrlProperty; } }
		public static System.Windows.DependencyProperty __711777139Property { get { return DescendingProperty; } }

		/// <summary>
		/// The source's key filter parts under the names its sorted sources (DataSourceView.OrderedSources.cs) and its key
		/// filter (BuildKeyFilter) call them by: the lambda parameter the filters are built over when there is
		/// no filter to take it from, the key filter itself, and the key text and its parse (IQueryCopy's).
		/// </summary>
		public abstract partial class EntitySource<ItemType>
		{
			protected ParameterExpression _1860837233 { get { return parameter; } set { parameter = value; } }

			protected void _147161953(DataItem entity, string[] keys, ParameterExpression param, out Expression<Func<ItemType, bool>> lambda, out Func<ItemType, bool> predicate, out bool success)
			{
				BuildKeyFilter(entity, keys, param, out lambda, out predicate, out success);
			}

			protected string GetKeyExpression(object entity, string[] keys, out bool success) { return GetKeyText(entity, keys, out success); }
			protected FilterExpression ParseExpression(FilterExpression root, string text) { return ParseCriteria(root, text); }
		}
	}
}
