namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// What SortableItemList7 reads on its items: the five columns it sorts by in the order the item
    /// holds them (ApplicationID, FileID, the weight, the command line, the default flag), the two flags
    /// its views choose items by (the item's IsSelectable and IsBound, as the other pages' items carry
    /// their visible and live-data flags), the record hooks on insert and delete and the
    /// rebind from its record.
    /// </summary>
    public partial class FileItem2
    {
        public string AppKey { get { return ApplicationId; } }
        public string FileKey { get { return FileId; } }
        public double? Weight { get { return NumericValue; } }
        public string CmdLineParameters { get { return Caption; } }
        public bool? IsDefault { get { return OptionalFlag; } }

        public bool IsPrimary { get { return IsSelectable; } set { IsSelectable = value; } }
        public bool IsCommon { get { return IsBound; } set { IsBound = value; } }

        /// <summary>
        /// Hooks the item to its record again (the page calls this when the item enters its list).
        /// </summary>
        public void _ItemInsertEvents()
        {
            if (currentEntity == null) return;
            currentEntity.PropertyChanged -= _delChanged;
            currentEntity.PropertyChanged += _delChanged;
        }

        /// <summary>
        /// Unhooks the item from its record (the page calls this when the item leaves its list).
        /// </summary>
        public void _ItemDeleteEvents()
        {
            if (currentEntity != null) currentEntity.PropertyChanged -= _delChanged;
        }

        /// <summary>
        /// Copies the record's values into the item again.
        /// </summary>
        public void Refresh()
        {
            SyncFromEntity(currentEntity);
        }
    }
}
