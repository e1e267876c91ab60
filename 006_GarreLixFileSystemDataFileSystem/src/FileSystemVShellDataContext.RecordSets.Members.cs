namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The record sets of the context under the names the UI layer (005) reads them by (RecordSets.cs: how a
	// set loads, what it raises).
	public partial class FileSystemVShellDataContext
	{
		/// <summary>The FolderEntry records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<FolderEntry> FolderEntries { get { return Source<FolderEntry>(); } }

		/// <summary>The FileNode records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<FileNode> FileNodes { get { return Store<FileNode>().Read(this); } set { Store<FileNode>().Reset(value); } }

		/// <summary>The AuditRecord records as a query source: their table (the store's set when no table maps them).</summary>
		public System.Collections.Generic.IEnumerable<AuditRecord> AuditRecords { get { return Source<AuditRecord>(); } }

		/// <summary>The FileNode records the context holds, by EntityKey.</summary>
		public ConcurrentDictionary<string, FileNode> __1794977451 { get { return Store<FileNode>().Index; } }

		/// <summary>The AuditRecord records the context holds (loaded on first read); null drops them, so that the next read loads them again.</summary>
		public ConcurrentBag<AuditRecord> _1661449052 { get { return Store<AuditRecord>().Read(this); } set { Store<AuditRecord>().Reset(value); } }
	}
}
