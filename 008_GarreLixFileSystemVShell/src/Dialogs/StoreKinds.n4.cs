namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// The kinds of a security store entry. A store record keeps its kind as the member's name (its
    /// KindName), which SecurityStoreEditor and the settings dialog parse back.
    /// </summary>
    public static class StoreKinds
    {
        /// <summary>
        /// The numbers follow 005's EntryKind of the store entry columns (AppEntries 1, SysEntries 2,
        /// CustomEntries 3, CompletePath 4, ServiceProviders 5), the same kinds under the shell's names
        /// (our choice: the shell's code parses names only).
        /// </summary>
        public enum EntryKind : int
        {
            Application_Named_Folders = 1,
            Application_Systemic_Folders = 2,
            Custom_Folder_Storage = 3,
            Full_Path_Folder_Storage = 4,
            Protected_Folder_Storage = 5
        }
    }
}
