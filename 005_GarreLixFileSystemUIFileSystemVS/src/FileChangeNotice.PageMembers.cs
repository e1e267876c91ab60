namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// What PagedFileView3 and its pages (SortableItemList11) keep on their notices: the submitted flag
    /// (IsHidden), deleted and updated flags, the state (its Mode), the key the view pairs with the
    /// reference id (the record's Label, its FileID), the three sort columns in the order the notice
    /// holds its values, the record hooks and, shared by all notices, whether any changed since the
    /// last commit.
    /// </summary>
    public partial class FileChangeNotice
    {
        private bool isHidden;

        public static bool HasUpdates { get; set; }

        public bool IsDeleted { get; set; }
        public bool IsUpdated { get; set; }
        public ContentMode Status { get { return Mode; } set { Mode = value; } }
        public string Label { get { return FileId; } }

        public string Name { get { return FileId; } }
        public string TypeName { get { return ReferenceId; } }
        public string SizeText { get { return Title; } }

        /// <summary>
        /// Copies the notice's values into its record before the view inserts the record.
        /// </summary>
        public void Prepare()
        {
            if (entity != null) CopyValuesToEntity();
        }

        /// <summary>
        /// Hooks the notice to its record again (a page calls this when the notice enters its list).
        /// </summary>
        public void OnAttached()
        {
            if (entity == null) return;
            entity.PropertyChanged -= _delChanged;
            entity.PropertyChanged += _delChanged;
        }

        /// <summary>
        /// Unhooks the notice from its record (a page calls this when the notice leaves its list).
        /// </summary>
        public void OnDetached()
        {
            if (entity != null) entity.PropertyChanged -= _delChanged;
        }

        /// <summary>
        /// Copies the record's values into the notice again.
        /// </summary>
        public void Refresh()
        {
            SwitchEntity(entity);
        }
    }
}
