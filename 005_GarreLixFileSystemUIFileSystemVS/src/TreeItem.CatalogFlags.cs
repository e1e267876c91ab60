namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

    /// <summary>
    /// The entry, its key, its source and its flags under the names the shell item catalog
    /// (ShellItemCatalog) reads, as the family's other items (StoreItem) give them: the stored flag
    /// is IsEnabled (the entry's IsHidden), the pinned flag IsAttached (the entry's IsPinned), the
    /// change flags IsDirty and the shared IsGlobalDirty, the deleting flag the record's IsDeleted.
    /// </summary>
    public partial class TreeItem {

        public string Key { get { return Entity.Key; } }
        public GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity Data { get { return Entity; } set { Entity = value; } }
        public ShellItemCatalog.DataSource Source { get { return EntityProvider; } set { EntityProvider = value; } }
        public bool IsPersisted { get { return IsEnabled; } set { IsEnabled = value; } }
        public bool IsPinned { get { return IsAttached; } set { IsAttached = value; } }
        public bool IsModified { get { return IsDirty; } set { IsDirty = value; } }
        public static bool AnyModified { get { return IsGlobalDirty; } set { IsGlobalDirty = value; } }
        public static bool HasPendingEdits { get { return IsGlobalDirty; } set { IsGlobalDirty = value; } }
        public ContentMode UpdateResult { get { return ViewMode; } set { ViewMode = value; } }

        public bool IsDeleted {
            get { return Record != null && Record.IsDeleted; }
            set { if (Record != null) Record.IsDeleted = value; }
        }
        /// <summary>The deleting mark that keeps a queued item off its page (IsHidden).</summary>
        public bool IsDeleting { get { return IsHidden; } set { IsHidden = value; } }

        /// <summary>
        /// The pinned flag, under which the catalog takes a persisted item off its page, as the other
        /// lists do (FileSystemVShellView's IsCommitted, FileListControl2's IsAccepted).
        /// </summary>
        public bool IsRemoved { get { return IsPinned; } set { IsPinned = value; } }

        public void EndEdit() { PushFileIdToEntity(); }
    }
}
