using System;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The record side of the folder item that FileSystemDataSource.Designer.cs, .7.cs and the binders read
	/// under other names than FileSystemDataSource.cs holds it: the record (itemData is dataEntity), its
	/// lookup key (recordKey, RecordKey: entityKey), and the query that finds a record by that key
	/// (entityStore, Store, RecordSource: Context); whether the item reads through to its record
	/// (IsPinned, IsDataAvailable); the parent and linked items and the extra children its Children list;
	/// the hooks that may map the paging values a relation is loaded with; and the fields of the folder
	/// load's state.
	/// </summary>
	public partial class FileSystemDataSource
	{
		private FileRecord18 itemData { get { return dataEntity; } }
		private string recordKey { get { return entityKey; } }
		public string RecordKey { get { return entityKey; } }
		private FileFilterCatalog.ColumnFilterBase entityStore { get { return Context; } }
		public FileFilterCatalog.ColumnFilterBase Store { get { return Context; } }
		public FileFilterCatalog.ColumnFilterBase RecordSource { get { return Context; } }

		/// <summary>
		/// While set, the values are read from the record, which is found again by its key when it was let
		/// go; a new item starts unpinned.
		/// </summary>
		public bool IsPinned { get; set; }
		public bool IsDataAvailable { get { return IsPinned; } }

		/// <summary>
		/// The record's stored flag and the item's change flag under the names CreateNew sets them by, as the
		/// family's other items' CreateNew do (the stored flag and the pin cleared, the change flag raised).
		/// </summary>
		public bool IsDirty { get { return IsPublished; } set { IsPublished = value; } }
		public bool IsNewEntity { get { return IsModified; } set { IsModified = value; } }

		/// <summary>The item's name as GetFullPath joins it (FormatDisplayName).</summary>
		private string GetDisplayName(bool full) { return FormatDisplayName(full); }

		private FileSystemDataSource parent = null;
		private FileItem16 linkedItem = null;

		/// <summary>
		/// Documents Children lists after the parent and the linked item; none unless set.
		/// </summary>
		private IDocumentEntity[] extraChildren = null;

		/// <summary>
		/// When set, map the page index and size a relation of the database kind is loaded with.
		/// </summary>
		public Func<int, int> PageIndexMapper = null;
		public Func<int, int> PageSizeMapper = null;

		private sealed partial class FolderLoadState2
		{
			public FileSystemDataSource acah;
			public int PageIndex;
			public int PageSize;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object State;
		}
	}
}
