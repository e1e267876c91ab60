namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// A file node's backup rows (FileBackup, the first commit's record of FileSys.FileBackup, in the node's
	/// FileBackup_FileID and FileBackup_SavedFileID sets) as the backup pages (005's BackupPageView) list them: one
	/// ItemEntry per row, holding the row's columns (BackupID = RecordKey, VersionInfo = Comment, BackupDate =
	/// Timestamp, SavedFileID = Summary) and the saved copy's file (Target). The two records are of unrelated bases,
	/// so the list is not NumberedRows' subtype list; as there, an entry added to or removed from the list adds or
	/// removes its row in the node's set (an entry not made from a row gets a row of its columns), so that clearing
	/// the list clears the set. Each read makes its entries anew from the rows; the rows keep their identity (our
	/// choice: the rows hold no ItemEntry of their own).
	/// </summary>
	public partial class ItemEntry
	{
		private FileBackup backupRow;

		internal static EntitySet<ItemEntry> Of(EntitySet<FileBackup> rows)
		{
			if (rows == null) return null;
			EntitySet<ItemEntry> list = new EntitySet<ItemEntry>(added => { FileBackup row = RowOf(added); if (!rows.Contains(row)) rows.Add(row); }, removed => rows.Remove(RowOf(removed)));
			foreach (FileBackup row in rows)
				list.Add(new ItemEntry { backupRow = row, _266192267 = row.RecordKey, _932990359 = row.Comment, __197663716 = row.Timestamp, _310014389 = row.Summary, __926991476 = row.Target });
			return list;
		}

		/// <summary>
		/// The row the entry was made from, or a new row of the entry's columns.
		/// </summary>
		internal static FileBackup RowOf(ItemEntry entry)
		{
			if (entry.backupRow == null)
				entry.backupRow = new FileBackup { RecordKey = entry._266192267, Comment = entry._932990359, Timestamp = entry.__197663716, Summary = entry._310014389, Target = entry.__926991476 as FileNode };
			return entry.backupRow;
		}
	}
}
