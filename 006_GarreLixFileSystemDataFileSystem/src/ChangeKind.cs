namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What the context last did to a record (RecordBase.Change): the UI layer (005) reads it under several
	/// names (Added/Inserted/Insert/Created, Modified/Updated/Update/Changed, Deleted/Delete/Removed), so each
	/// group is one value and a record marked Added also compares equal to Inserted or Created.
	/// </summary>
	public enum ChangeKind
	{
		None = 0,
		Added = 1,
		Inserted = Added,
		Insert = Added,
		Created = Added,
		Modified = 2,
		Updated = Modified,
		Update = Modified,
		Changed = Modified,
		Deleted = 3,
		Delete = Deleted,
		Removed = Deleted,
		Selected = 4,
		Login = 5
	}
}
