namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

    /// <summary>
    /// What the tree page (TreeViewModel) does with an item that joins or leaves it: a joining item shows
    /// its entry's values (ReadProperties); a leaving or disposed item lets its entry go (no longer driven
    /// by it) and keeps the entry's last label, by which Entity finds the entry again when it is read.
    /// </summary>
    public partial class TreeItem : System.IDisposable {

        public void ReadProperties() {
            if ((this.folderEntry != null)) this.SetEntity(this.folderEntry);
        }

        public void UnloadProperties() {
            if ((this.folderEntry != null)) {
                this.folderEntry.PropertyChanged -= this._delChanged;
                this.folderEntry = null;
            }
        }

        public void Dispose() {
            this.UnloadProperties();
        }
    }
}
