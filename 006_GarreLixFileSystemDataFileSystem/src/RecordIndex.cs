namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The context's records by EntityKey as the pagers look them up through EntryIndex: each lookup reads the
	/// index of the kind of record its caller asks for (the backup pages an ItemEntry, the folder pager a
	/// FileEntry11, the access domain pages an EntryRecord).
	/// </summary>
	public sealed class RecordIndex
	{
		private readonly FileSystemVShellDataContext context;

		public RecordIndex(FileSystemVShellDataContext context)
		{
			this.context = context;
		}

		public bool TryGetValue(string key, out ItemEntry value) { return context.Store<ItemEntry>().Index.TryGetValue(key, out value); }

		public bool TryGetValue(string key, out FileEntry11 value) { return context.Store<FileEntry11>().Index.TryGetValue(key, out value); }

		public bool TryGetValue(string key, out EntryRecord value) { return context.Store<EntryRecord>().Index.TryGetValue(key, out value); }
	}
}
