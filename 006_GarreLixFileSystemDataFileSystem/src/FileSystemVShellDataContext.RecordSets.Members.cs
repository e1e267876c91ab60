namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The record sets of the context under the names the UI layer (005) reads them by (RecordSets.cs: how a
	// set loads, what it raises).
	public partial class FileSystemVShellDataContext
	{
		/// <summary>The FileRecord16 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileRecord16> FileRecords { get { return Source<FileRecord16>(); } }

		/// <summary>Takes a FileRecord16 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileRecord(FileRecord16 record) { Store<FileRecord16>().Add(record); }

		/// <summary>The FileRecord16 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord16> ArchivedRecords { get { return Store<FileRecord16>().Read(this); } set { Store<FileRecord16>().Reset(value); } }

		/// <summary>The FolderEntry records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FolderEntry> FolderEntries { get { return Source<FolderEntry>(); } }

		/// <summary>The FileEntry18 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileEntry18> FileEntries { get { return Source<FileEntry18>(); } }

		/// <summary>The FileNode records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileNode> FileNodes { get { return Store<FileNode>().Read(this); } set { Store<FileNode>().Reset(value); } }

		/// <summary>The ActiveRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<ActiveRecord> Records { get { return Source<ActiveRecord>(); } }

		/// <summary>The AuditRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AuditRecord> AuditRecords { get { return Source<AuditRecord>(); } }

		/// <summary>The FileItem2 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileItem2> FileItems { get { return Source<FileItem2>(); } }

		/// <summary>The FolderRecord3 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FolderRecord3> SecurityStorageLogs { get { return Source<FolderRecord3>(); } }

		/// <summary>The FileRecord24 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileRecord24> FileRecord24Set { get { return Source<FileRecord24>(); } }

		/// <summary>Takes a FileRecord24 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileRecord24(FileRecord24 record) { Store<FileRecord24>().Add(record); }

		/// <summary>The FileEntry14 records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FileEntry14> FileEntry14Set { get { return Source<FileEntry14>(); } }

		/// <summary>Takes a FileEntry14 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AddFileEntry14(FileEntry14 record) { Store<FileEntry14>().Add(record); }

		/// <summary>The FileEntry14 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileEntry14> PendingRecords { get { return Store<FileEntry14>().Read(this); } set { Store<FileEntry14>().Reset(value); } }

		/// <summary>The FileRecord19 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord19> PrinterEntries { get { return Store<FileRecord19>().Read(this); } set { Store<FileRecord19>().Reset(value); } }

		/// <summary>The FileRecord19 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileRecord19> PrinterEntryIndex { get { return Store<FileRecord19>().Index; } }

		/// <summary>Takes a FileRecord19 record into the context's set and index, unless a live record with its key is there; raises ImportChanged.</summary>
		public void AttachPrinterEntry(FileRecord19 record) { Store<FileRecord19>().Add(record); }

		/// <summary>The FileFilterOption records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileFilterOption> Links { get { return Store<FileFilterOption>().Read(this); } set { Store<FileFilterOption>().Reset(value); } }

		/// <summary>The FileFilterOption records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileFilterOption> LinkIndex { get { return Store<FileFilterOption>().Index; } }

		/// <summary>The FileRecord5 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileRecord5> LogCache { get { return Store<FileRecord5>().Read(this); } set { Store<FileRecord5>().Reset(value); } }

		/// <summary>The FileRecord5 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileRecord5> LogIndex { get { return Store<FileRecord5>().Index; } }

		/// <summary>The FileInfoItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileInfoItem> FileStreams { get { return Store<FileInfoItem>().Read(this); } set { Store<FileInfoItem>().Reset(value); } }

		/// <summary>The CacheItem records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, CacheItem> ItemCache { get { return Store<CacheItem>().Index; } }

		/// <summary>The FolderItem2 records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FolderItem2> ItemIndex { get { return Store<FolderItem2>().Index; } }

		/// <summary>The FolderItem2 records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FolderItem2> FolderItems { get { return Store<FolderItem2>().Read(this); } set { Store<FolderItem2>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> AllItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> Items { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> FileSystemItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> LoadedItems { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileSystemItem records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileSystemItem> _477664875 { get { return Store<FileSystemItem>().Read(this); } set { Store<FileSystemItem>().Reset(value); } }

		/// <summary>The FileNode records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileNode> __1794977451 { get { return Store<FileNode>().Index; } }

		/// <summary>The AuditRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<AuditRecord> _1661449052 { get { return Store<AuditRecord>().Read(this); } set { Store<AuditRecord>().Reset(value); } }

		/// <summary>The ItemContainer records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, ItemContainer> _329788840 { get { return Store<ItemContainer>().Index; } }
	}
}
