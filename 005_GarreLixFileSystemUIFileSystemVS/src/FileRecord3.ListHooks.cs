namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The hooks the library tree (TreeNode3) calls on its items under the names the pages give them
    /// (ItemHooks.cs): an item entering its list takes its record back (OnAttached), one leaving it lets
    /// the record go (OnDetached), and RefreshAll copies the record's values in again (Refresh).
    /// </summary>
    public partial class FileRecord3
    {
        public void _1760415547() { OnAttached(); }
        public void _1022521303() { OnDetached(); }
        public void _2118510386() { Refresh(); }
    }
}
