namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The query, the record and the flags under the names the library list (FileListControl2) reads
    /// its items by, as the other lists' items (DirectoryItem) give them: the read-through flag
    /// IsPinned, the own change flag IsModified, the deleting flag (the record's IsDeleted) that keeps
    /// an item off its page, and the commit step that marks the record for saving (Commit).
    /// </summary>
    public partial class FileRecord3
    {
        /// <summary>The list's query the item was listed through.</summary>
        public FileListControl2.QueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> Query { get; set; }
        public FileListControl2.QueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23> Filter { get { return Query; } set { Query = value; } }

        public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Entry { get { return DataContext; } set { DataContext = value; } }

        public bool IsAccepted { get { return IsPinned; } set { IsPinned = value; } }
        public bool IsUpdated { get { return IsModified; } set { IsModified = value; } }

        public bool IsDirty
        {
            get { return Record != null && Record.IsDeleted; }
            set { if (Record != null) Record.IsDeleted = value; }
        }
        public bool IsExcluded { get { return IsDirty; } }

        public void CommitEdit() { Commit(); }
    }
}
