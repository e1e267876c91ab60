namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// What SortableItemList4 sorts its items by (name, type, date, size: the item's values after its
    /// key, in the order it holds them) and the record hooks it calls when an item enters or
    /// leaves its list or is refreshed.
    /// </summary>
    public partial class Item2
    {
        public string Name { get { return FileName; } }
        public string TypeName { get { return FileExtension; } }
        public string Date { get { return FileDescription; } }
        public int? Size { get { return FileRevision; } }

        public void Attach()
        {
            if (loadedEntity == null) return;
            loadedEntity.PropertyChanged -= _delChanged;
            loadedEntity.PropertyChanged += _delChanged;
        }

        public void Detach()
        {
            if (loadedEntity != null) loadedEntity.PropertyChanged -= _delChanged;
        }

        public void Refresh()
        {
            UpdateFromEntity(loadedEntity);
        }
    }
}
