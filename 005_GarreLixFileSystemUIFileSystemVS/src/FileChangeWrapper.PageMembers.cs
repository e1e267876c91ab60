namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    /// <summary>
    /// What SortableItemList13 reads on its items: the two flags its views choose items by (the record's
    /// hidden and pinned flags, as the other pages' items carry their visible and live-data flags), the
    /// four columns it sorts by (name, category, version, publisher, in the order the item holds them
    /// after its lazily loaded description) and the record hooks.
    /// </summary>
    public partial class FileChangeWrapper {
        public bool IsMatch { get { return this.IsRecordHidden; } set { this.IsRecordHidden = value; } }
        public bool IsIncluded { get { return this.IsPinned; } set { this.IsPinned = value; } }

        public string Column1 { get { return this.Name; } }
        public string Column2 { get { return this.Category; } }
        public string Column3 { get { return this.Version; } }
        public string Column4 { get { return this.Publisher; } }

        public void Attach() {
            if (this.entity == null) return;
            this.entity.PropertyChanged -= this._delChanged;
            this.entity.PropertyChanged += this._delChanged;
        }

        public void Detach() {
            if (this.entity != null) this.entity.PropertyChanged -= this._delChanged;
        }

        public void Refresh() {
            this.UpdateBindings(this.entity);
        }
    }
}
