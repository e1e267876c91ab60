namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    /// <summary>
    /// What SortableItemList3 sorts its items by: its eight columns, in the order the item holds its
    /// values after its key (path, folder, owner, extension, created, comment, hash, location), and the
    /// record hooks it calls when an item enters or leaves its list or is refreshed.
    /// </summary>
    public partial class FileChangeRecord {
        public string FKTable { get { return this.FilePath; } }
        public string FKTableId { get { return this.FolderName; } }
        public string FKColumn { get { return this.Owner; } }
        public string RefDB { get { return this.Extension; } }
        public string RefTable { get { return this.Created; } }
        public string RefTableId { get { return this.Comment; } }
        public string RefColumn { get { return this.Hash; } }
        public string RefCardinality { get { return this.Location; } }

        public void Attach() {
            if (this.currentEntity == null) return;
            this.currentEntity.PropertyChanged -= this._delChanged;
            this.currentEntity.PropertyChanged += this._delChanged;
        }

        public void Detach() {
            if (this.currentEntity != null) this.currentEntity.PropertyChanged -= this._delChanged;
        }

        public void Refresh() {
            this.SetEntity(this.currentEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15);
        }
    }
}
