namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

    /// <summary>
    /// The query, the flags and the commit step under the names the file view (FileSystemVShellView)
    /// reads its items by, as FileItemView holds them: the read-through flag IsPinned, the own change flag IsModified, the deleting flag the record's IsDeleted, and the
    /// commit step that marks the record for saving (Commit).
    /// </summary>
    public partial class DirectoryItem {

        /// <summary>The view's query the item was listed through.</summary>
        public FileSystemVShellView.FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12> Source { get; set; }

        public bool IsChanged { get { return IsModified; } set { IsModified = value; } }

        public bool IsDirty {
            get { return Record != null && Record.IsDeleted; }
            set { if (Record != null) Record.IsDeleted = value; }
        }

        /// <summary>
        /// The read-through flag (IsPinned), under which AddItems indexes an item by its caption
        /// rather than listing it again.
        /// </summary>
        public bool IsCommitted { get { return IsPinned; } set { IsPinned = value; } }

        public void PrepareCommit() { Commit(); }
    }
}
