namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	// The record events of the context, as the UI layer (005) subscribes to them: each hands a listener the
	// records of its list's type (sender: the record whose set it is, null for SubmitChanges; setName: the
	// table of the records). A listener that takes the list by ref may change it. When each one is raised:
	// FileSystemVShellDataContext.Events.cs (SubmitChanges) and .RecordSets.cs (loads, refreshes, adds, removes).
	public delegate void ImportChangedHandler(RecordBase sender, List<AuditRecord> items, string setName);
	public delegate void DeleteHandler(RecordBase sender, List<FolderEntry> items, string setName);
	public delegate void FileNodesLoadedHandler(RecordBase sender, List<FileNode> items, string setName);
	public delegate void FileNodesLoadingHandler(RecordBase sender, ref List<FileNode> items, string setName);
	public delegate void FolderInsertedHandler(RecordBase sender, List<Folder2> items, string setName);
	public delegate void FolderUpdatedHandler(RecordBase sender, ref List<Folder2> items, string setName);
	public delegate void FolderDeletedHandler(RecordBase sender, List<Folder2> items, string setName);
	public delegate void FolderStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void FileStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void ShareStore2(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void PermissionStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void AuditStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void TagStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void VersionStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void LockStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void SearchStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void CommentStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void HistoryStore(RecordBase sender, ref List<RecordBase> items, string setName);
	public delegate void LinkStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void UserStore(RecordBase sender, List<RecordBase> items, string setName);
	public delegate void GroupStore(RecordBase sender, ref List<RecordBase> items, string setName);

	public partial class FileSystemVShellDataContext
	{
		/// <summary>Raised with the FolderEntry records before SubmitChanges deletes them.</summary>
		public static event DeleteHandler Deleting { add { Listen(ContextEventKind.Deleting, value); } remove { Unlisten(ContextEventKind.Deleting, value); } }

		/// <summary>Raised with the FolderEntry records before SubmitChanges deletes them.</summary>
		public static event DeleteHandler EntryDeleting { add { Listen(ContextEventKind.Deleting, value); } remove { Unlisten(ContextEventKind.Deleting, value); } }

		/// <summary>Raised with the FileNode records once a record set of the context has loaded them.</summary>
		public static event FileNodesLoadedHandler FileNodesLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }

		/// <summary>Raised with the FileNode records while a record set of the context loads them from their table, before it holds them.</summary>
		public static event FileNodesLoadingHandler FileNodesLoading { add { Listen(ContextEventKind.Loading, value); } remove { Unlisten(ContextEventKind.Loading, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has deleted them.</summary>
		public static event FolderDeletedHandler FolderDeleted { add { Listen(ContextEventKind.Deleted, value); } remove { Unlisten(ContextEventKind.Deleted, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has inserted them.</summary>
		public static event FolderInsertedHandler FolderInserted { add { Listen(ContextEventKind.Inserted, value); } remove { Unlisten(ContextEventKind.Inserted, value); } }

		/// <summary>Raised with the Folder2 records after SubmitChanges has updated them.</summary>
		public static event FolderUpdatedHandler FolderUpdated { add { Listen(ContextEventKind.Updated, value); } remove { Unlisten(ContextEventKind.Updated, value); } }

		/// <summary>Raised with the AuditRecord records when they are taken into a record set of the context.</summary>
		public static event ImportChangedHandler ImportChanged { add { Listen(ContextEventKind.Imported, value); } remove { Unlisten(ContextEventKind.Imported, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event FolderStore FolderSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event FileStore FileSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event ShareStore2 ShareSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event PermissionStore PermissionSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event AuditStore AuditSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event TagStore TagSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event VersionStore VersionSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event LockStore LockSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event SearchStore SearchSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event CommentStore CommentSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event HistoryStore HistorySourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event LinkStore LinkSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event UserStore UserSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the RecordBase records when a record set of the context is first read and has loaded them.</summary>
		public static event GroupStore GroupSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }
	}
}
