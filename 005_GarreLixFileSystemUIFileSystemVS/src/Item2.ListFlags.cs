namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The record, its resolver, its page and its flags under the names the mail list
    /// (ShellDatabaseView) reads, as the family's other items (StoreItem, TreeItem) give them: the
    /// stored flag is IsVisible (the record's IsHidden), the pinned flag UseDatabaseValues (the
    /// record's IsPinned), the change flags IsDirty and the shared HasPendingChanges, the deleting
    /// flag the record's IsDeleted.
    /// </summary>
    public partial class Item2
    {
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 Data { get { return Entity; } set { Entity = value; } }
        public ShellDatabaseView.EntryResolver Source { get { return ParentView; } set { ParentView = value; } }
        internal SortableItemList4 page { get { return currentPage; } set { currentPage = value; } }
        public bool IsPersisted { get { return IsVisible; } set { IsVisible = value; } }
        public bool IsPinned { get { return UseDatabaseValues; } set { UseDatabaseValues = value; } }
        public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }
        public static bool HasChanges { get { return HasPendingChanges; } set { HasPendingChanges = value; } }
        public static bool IsModified { get { return HasPendingChanges; } set { HasPendingChanges = value; } }
        public ContentMode State { get { return DisplayMode; } set { DisplayMode = value; } }

        public bool IsDeleted
        {
            get { return Record != null && Record.IsDeleted; }
            set { if (Record != null) Record.IsDeleted = value; }
        }

        /// <summary>
        /// The pinned flag, under which the list takes a persisted item off its page, as the other
        /// lists do (FileSystemVShellView's IsCommitted, FileListControl2's IsAccepted).
        /// </summary>
        public bool IsRemoved { get { return IsPinned; } set { IsPinned = value; } }

        public void AcceptChanges() { SyncFileIdToEntity(); }
    }
}
