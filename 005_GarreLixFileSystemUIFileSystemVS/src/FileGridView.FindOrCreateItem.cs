using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileGridView
	{
		/// <summary>
		/// The item over the record of fileId, as ListItem's Streams asks the hub's PolicySink for it: the
		/// record is looked up through DataTable; the cached item of that record takes it, or a new item is
		/// made and cached. Null when there is no such record.
		/// </summary>
		public DeclinedItemArgs FindOrCreateItem(string fileId)
		{
			QueryProvider provider = DataTable;
			if (provider == null) return null;
			FileRecord record = provider.FindDataEntry(fileId);
			if (record == null) return null;
			DeclinedItemArgs item;
			if (itemCache.TryGetValue(record.FileId.ToString(), out item)) item.Record = record;
			else
			{
				item = new DeclinedItemArgs(record);
				itemCache.Add(record.FileId.ToString(), item);
			}
			item.Provider = provider;
			return item;
		}
	}
}
