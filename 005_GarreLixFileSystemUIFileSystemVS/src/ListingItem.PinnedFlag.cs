namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The item's read-through flag under the name the hyperlink list (FileListControl) picks the items
    /// it keeps between loads by, as the item views name it (IsEditable is IsPinned).
    /// </summary>
    public partial class ListingItem
    {
        public bool IsPinned { get { return IsEditable; } set { IsEditable = value; } }
    }
}
