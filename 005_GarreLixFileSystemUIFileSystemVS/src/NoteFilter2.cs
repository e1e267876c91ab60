namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The filter root over the folder entries' notes (ItemOptions: ItemSummary2 and ItemDetail2, the records
	/// FolderEntryNotePage's query providers take), which its filter text is parsed into.
	/// </summary>
	public class NoteFilter2 : __1613773853
	{
		public NoteFilter2() : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemOptions)) { }
	}
}
