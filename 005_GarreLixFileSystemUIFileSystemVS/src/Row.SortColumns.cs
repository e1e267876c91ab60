namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The four columns ItemListViewModel sorts its notes by (columns 0 to 3; column 4, the note's text, it
	/// does not sort): the note's columns after its key in table order, EntryID, AuthorID, CreateTime and
	/// LastModified (our reading of the names Name, Label, Date and Modified).
	/// </summary>
	public partial class Row
	{
		public string Name { get { return EntryId; } }
		public string Label { get { return IdentityId; } }
		public System.DateTime Date { get { return CreatedOn; } }
		public System.DateTime? Modified { get { return LastModified; } }
	}
}
