namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	/// <summary>
	/// Takes one record that a store set has loaded.
	/// </summary>
	public delegate void RecordLoadedHandler<T>(T entry);

	// The events and announcements of the data providers (009): *Loading hands a store set's bag to the
	// provider that fills it, *Loaded each record it loaded; Submit*/Save* announce records written by the
	// providers (the Saved moment), Attach*/Add* records taken into a set (the Imported moment).
	public partial class FileSystemVShellDataContext
	{
		public static event RecordLoadedHandler<AppEntry> AppEntryLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<ContentTypeEntry> ContentTypeEntryLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<DataItem> DataItemLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<DomainRecord> DomainRecordLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<Folder> FileRecordLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<FolderRecord> FolderRecordLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static event RecordLoadedHandler<FolderItem> FolderItemLoaded { add { Listen(ContextEventKind.Loaded, value); } remove { Unlisten(ContextEventKind.Loaded, value); } }
		public static void SubmitFolders(ScriptibleEntity sender, List<FolderRecord> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void SubmitFileRecords(ScriptibleEntity sender, List<Folder> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Saved, sender as RecordBase, records, setName) > 0; }
		public static void AttachEntities(ScriptibleEntity sender, List<DataItem> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
		public static void AttachSpecialFolders(ScriptibleEntity sender, List<FolderEntity2> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
		public static void AttachFolderTypes(ScriptibleEntity sender, List<FolderEntity> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
		public static void AddRelatedEntities(ScriptibleEntity sender, List<AppEntry> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
		public static void AddDirectoriesToSet(ScriptibleEntity sender, List<DirectoryItem> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
		public static void AddDrivesToSet(ScriptibleEntity sender, List<DriveEntry> records, string setName, out bool handled) { handled = RaiseContextEvent(ContextEventKind.Imported, sender as RecordBase, records, setName) > 0; }
	}
}
