using System;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder's entry and storage sets as PrinterNode pages them before the hub is initialized, each with
	/// the flag that says whether it is loaded (cleared when the node drops or refreshes its page).
	/// </summary>
	public partial class FolderRecord
	{
		private EntitySet<AppEntryLegacyRecord> legacyEntries = new EntitySet<AppEntryLegacyRecord>();
		private EntitySet<FileEntry17> storageEntries = new EntitySet<FileEntry17>();

		/// <summary>Whether the entry set is loaded.</summary>
		public bool _1430201615 { get; set; }
		/// <summary>Whether the storage set is loaded.</summary>
		public bool __1646724598 { get; set; }
		/// <summary>The entries the folder's entry page lists.</summary>
		public EntitySet<AppEntryLegacyRecord> __974136528 { get { return legacyEntries; } set { legacyEntries.Assign(value); } }
		/// <summary>The storages the folder's storage page lists.</summary>
		public EntitySet<FileEntry17> __140903484 { get { return storageEntries; } set { storageEntries.Assign(value); } }
	}
}
