using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The record, the query it came from, its key and its deleted flag under the names FileListFilter's
	/// pages load, find and compare their items by.
	/// </summary>
	public partial class RemoteItem
	{
		public IFileEntry Item { get { return DataContext; } set { DataContext = value; } }
		public FileListView10.ColumnFilter _Tag { get { return Repository; } set { Repository = value; } }

		/// <summary>The label under which the query finds the record again (the pages' cache key).</summary>
		public string ItemId { get { return EntryId; } set { EntryId = value; } }

		/// <summary>The record's deleted flag; such items stay off the pages' visible lists.</summary>
		public bool ItemDeletedOffline { get { return Record != null && Record.IsDeleted; } }
	}
}
