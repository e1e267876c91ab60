namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;

	// The context as the UI layer (005) reaches it without one at hand, and the state flags its views set.
	public partial class FileSystemVShellDataContext
	{
		private bool autoSave;
		private bool hasChanges;
		private bool isBuffering;
		private bool isDirty;
		private bool isTracking;
		private bool linksLoaded;
		private bool trackChanges;
		private bool isModified;
		private bool isSynchronized;
		private bool _1826042461Flag;
		private bool _1217211577Flag;

		/// <summary>
		/// The context the program works on: the current one, else a new one on the connection string of the
		/// application settings (which becomes the current one).
		/// </summary>
		public static FileSystemVShellDataContext Default
		{
			get { return Current ?? new FileSystemVShellDataContext(); }
		}

		public static FileSystemVShellDataContext DefaultContext { get { return Default; } }

		public static FileSystemVShellDataContext DefaultDataContext { get { return Default; } }

		public static FileSystemVShellDataContext SettingContext { get { return Default; } }

		public static FileSystemVShellDataContext __399426139 { get { return Default; } }

		/// <summary>
		/// The folder set under the name of its bag: null drops it, like Folders = null.
		/// </summary>
		public ConcurrentBag<RemoteSite> FolderBag { get { return Folders; } set { Folders = value; } }

		/// <summary>
		/// True while the context holds loaded record sets; false drops them all (each is read again from its
		/// table on its next read).
		/// </summary>
		public bool IsCached
		{
			get { foreach (object store in recordStores.Values) if ((bool)store.GetType().GetProperty("IsLoaded").GetValue(store, null)) return true; return false; }
			set { if (!value) ResetRecordStores(); }
		}

		/// <summary>
		/// The views' marks of the context's state: whether their changes are pending (set false once they
		/// have committed them), written back automatically, buffered or tracked.
		/// </summary>
		public bool HasChanges { get { return hasChanges; } set { hasChanges = value; } }

		public bool HasPendingChanges { get { return hasChanges; } set { hasChanges = value; } }

		public bool IsDirty { get { return isDirty; } set { isDirty = value; } }

		public bool IsModified { get { return isModified; } set { isModified = value; } }

		public bool AutoSave { get { return autoSave; } set { autoSave = value; } }

		public bool IsBuffering { get { return isBuffering; } set { isBuffering = value; } }

		public bool IsTracking { get { return isTracking; } set { isTracking = value; } }

		public bool TrackChanges { get { return trackChanges; } set { trackChanges = value; } }

		public bool LinksLoaded { get { return linksLoaded; } set { linksLoaded = value; } }

		public bool IsSynchronized { get { return isSynchronized; } set { isSynchronized = value; } }

		/// <summary>
		/// The changes-pending marks of the library and shell views' record sets (_1661449052, __935952786).
		/// </summary>
		public bool _1826042461 { get { return _1826042461Flag; } set { _1826042461Flag = value; } }

		public bool _1217211577 { get { return _1217211577Flag; } set { _1217211577Flag = value; } }
	}
}
