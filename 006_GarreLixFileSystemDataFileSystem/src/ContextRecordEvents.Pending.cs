namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	// The record events of the context, as the UI layer (005) subscribes to them: each hands a listener the
	// records of its list's type (sender: the record whose set it is, null for SubmitChanges; setName: the
	// table of the records). A listener that takes the list by ref may change it. When each one is raised:
	// FileSystemVShellDataContext.Events.cs (SubmitChanges) and .RecordSets.cs (loads, refreshes, adds, removes).
	public delegate void TrashStore(RecordBase sender, List<FolderItem3> items, string setName);
	public delegate void SyncStore(RecordBase sender, ref List<FolderItem3> items, string setName);

	public partial class FileSystemVShellDataContext
	{
		/// <summary>Raised with the FolderItem3 records when a record set of the context is first read and has loaded them.</summary>
		public static event TrashStore TrashSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }

		/// <summary>Raised with the FolderItem3 records when a record set of the context is first read and has loaded them.</summary>
		public static event SyncStore SyncSourceRequested { add { Listen(ContextEventKind.Requested, value); } remove { Unlisten(ContextEventKind.Requested, value); } }
	}
}
