namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections;
	using System.Collections.Generic;

	// The context's sets that 005's views read each as a set of the kind of record that view shows (as EntryIndex
	// looks up the kind its caller asks for): enumerated as one kind, a set reads the context's records of that kind.

	/// <summary>Records: the folder records (ActiveRecord) of the file filter catalog, the media stream rows (DataRecord4) of the file grid.</summary>
	public sealed class ContextRecords : IEnumerable<ActiveRecord>, IEnumerable<DataRecord4>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextRecords(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<ActiveRecord> IEnumerable<ActiveRecord>.GetEnumerator() { return context.Source<ActiveRecord>().GetEnumerator(); }
		IEnumerator<DataRecord4> IEnumerable<DataRecord4>.GetEnumerator() { return context.Source<DataRecord4>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return context.Source<ActiveRecord>().GetEnumerator(); }
	}

	/// <summary>FileEntries: the browseable rows (FileEntry18) of the file browser, the web-url handler items (FileEntry6) of the
	/// message view, the image handler rows (FileEntry14) of the second paged file view.</summary>
	public sealed class ContextFileEntries : IEnumerable<FileEntry18>, IEnumerable<FileEntry6>, IEnumerable<FileEntry14>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextFileEntries(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<FileEntry18> IEnumerable<FileEntry18>.GetEnumerator() { return context.Source<FileEntry18>().GetEnumerator(); }
		IEnumerator<FileEntry6> IEnumerable<FileEntry6>.GetEnumerator() { return context.Source<FileEntry6>().GetEnumerator(); }
		IEnumerator<FileEntry14> IEnumerable<FileEntry14>.GetEnumerator() { return context.Source<FileEntry14>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return context.Source<FileEntry18>().GetEnumerator(); }
	}

	/// <summary>Files: the vector-graphics file rows (DataRecord5) of the Visual Studio file view, the files read by their
	/// FileID (FileIdOnlyRecord) of the paged file view.</summary>
	public sealed class ContextFiles : IEnumerable<DataRecord5>, IEnumerable<FileIdOnlyRecord>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextFiles(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<DataRecord5> IEnumerable<DataRecord5>.GetEnumerator() { return context.Source<DataRecord5>().GetEnumerator(); }
		IEnumerator<FileIdOnlyRecord> IEnumerable<FileIdOnlyRecord>.GetEnumerator() { return context.Source<FileIdOnlyRecord>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return context.Source<DataRecord5>().GetEnumerator(); }
	}

	/// <summary>Entries: the records the context holds (loaded on first read) of the backup pages (ItemEntry), the folder link
	/// view (FileSortOption) and the folder pager (FileEntry11), whose lookups read the same stores through EntryIndex.</summary>
	public sealed class ContextEntries : IEnumerable<ItemEntry>, IEnumerable<FileSortOption>, IEnumerable<FileEntry11>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextEntries(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<ItemEntry> IEnumerable<ItemEntry>.GetEnumerator() { return ((IEnumerable<ItemEntry>)context.Store<ItemEntry>().Read(context)).GetEnumerator(); }
		IEnumerator<FileSortOption> IEnumerable<FileSortOption>.GetEnumerator() { return ((IEnumerable<FileSortOption>)context.Store<FileSortOption>().Read(context)).GetEnumerator(); }
		IEnumerator<FileEntry11> IEnumerable<FileEntry11>.GetEnumerator() { return ((IEnumerable<FileEntry11>)context.Store<FileEntry11>().Read(context)).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<ItemEntry>)this).GetEnumerator(); }

		/// <summary>Drops the loaded records of every kind, so that the next read loads them again.</summary>
		internal void Reset()
		{
			context.Store<ItemEntry>().Reset(null);
			context.Store<FileSortOption>().Reset(null);
			context.Store<FileEntry11>().Reset(null);
		}
	}
	/// <summary>FileRecords: the executable handler rows (FileRecord16) of the data view and the hub, the application rows
	/// (FileRecord28) of the search queries, the message file rows (FileRecord3) of the shell database view.</summary>
	public sealed class ContextFileRecords : IEnumerable<FileRecord16>, IEnumerable<FileRecord28>, IEnumerable<FileRecord3>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextFileRecords(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<FileRecord16> IEnumerable<FileRecord16>.GetEnumerator() { return context.Source<FileRecord16>().GetEnumerator(); }
		IEnumerator<FileRecord28> IEnumerable<FileRecord28>.GetEnumerator() { return context.Source<FileRecord28>().GetEnumerator(); }
		IEnumerator<FileRecord3> IEnumerable<FileRecord3>.GetEnumerator() { return context.Source<FileRecord3>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return context.Source<FileRecord16>().GetEnumerator(); }

		/// <summary>The handler rows (FileRecord16) that match, as the hub looks a row up among them.</summary>
		public IEnumerable<FileRecord16> Where(System.Func<FileRecord16, bool> predicate) { return System.Linq.Enumerable.Where(context.Source<FileRecord16>(), predicate); }
	}
}
