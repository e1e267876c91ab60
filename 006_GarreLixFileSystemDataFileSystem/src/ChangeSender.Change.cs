namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract partial class ChangeSender
	{
		private ChangeKind change;

		/// <summary>
		/// What was last done to the entity. FileSystemVShellDataContext.SubmitChanges sets it to Added, Modified
		/// or Deleted for each record it writes, before the insert, update and delete events carry the record
		/// (RecordBase's views read it under several names); the data providers' folder watchers (009) set it
		/// on the file entries they make, refresh or mark deleted. Moved here from RecordBase, so that both
		/// reach it through their cast to the entity root and the class chain holds one member of the name.
		/// </summary>
		public ChangeKind Change { get { return change; } set { change = value; } }
	}
}
