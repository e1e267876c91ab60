namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// What SortableItemList reads on its items under hidden names: its four sort columns (the key, the
    /// caption, the pinned flag and the note, the item's values in the order it holds them, by type) and
    /// the record hooks it calls when an item enters or leaves its list.
    /// </summary>
    public partial class FileItem8
    {
        public string __1649851302 { get { return Key; } }
        public string _935924381 { get { return Caption; } }
        public bool _975546977 { get { return IsPinned; } }
        public string __1554702445 { get { return Note; } }

        public void _1760415547()
        {
            if (_EntityColumns == null) return;
            _EntityColumns.PropertyChanged -= _delChanged;
            _EntityColumns.PropertyChanged += _delChanged;
        }

        public void _1022521303()
        {
            if (_EntityColumns != null) _EntityColumns.PropertyChanged -= _delChanged;
        }
    }
}
