namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Linq;

	/// <summary>
	/// A numbered record's child list as the UI layer (005) reads it: the rows of the record's set that are of
	/// the numbered child type (FileSortOption of NoteRecord, ActiveRecord of Folder2 ...), the form in which
	/// 005 makes and adds them. A row added to or removed from the list is added to or removed from the
	/// record's set, so that clearing the list, as the views do to load it again, clears the set. A record
	/// without the set has no list.
	/// </summary>
	internal static class NumberedRows
	{
		public static EntitySet<TNumbered> Of<TRow, TNumbered>(EntitySet<TRow> rows) where TRow : class where TNumbered : class, TRow
		{
			if (rows == null) return null;
			EntitySet<TNumbered> list = new EntitySet<TNumbered>(added => { if (!rows.Contains(added)) rows.Add(added); }, removed => rows.Remove(removed));
			foreach (TNumbered row in rows.OfType<TNumbered>())
				list.Add(row);
			return list;
		}
	}
}
