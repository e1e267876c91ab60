using System.Collections.Generic;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The record of the shell's SecurityStore set (the set operation's Record): the security store entries
    /// it holds, and the kinds an entry may be of. An entry keeps its kind as the kind's name (KindName),
    /// which the shell, SecurityStoreEditor and the settings dialog parse back.
    /// </summary>
    public class StoreKinds
    {
        public StoreKinds()
        {
            Entries = new List<SecurityStoreRecord>();
        }

        /// <summary>The security store entries of the set.</summary>
        public IList<SecurityStoreRecord> Entries { get; set; }

        /// <summary>
        /// Two generations name the same five kinds: the shell's hub and its labels (ApplicationFolder,
        /// SpecialFolder, VirtualFolder, DiskPath, Unassigned), the settings dialog and the store editor
        /// (Application_Named_Folders ...). The names are joined by value, in the order both lists give them,
        /// so a kind parsed under either name is the same kind (our choice: the code pairs them nowhere).
        /// The numbers follow 005's EntryKind of the store entry columns (AppEntries 1 ... ServiceProviders 5).
        /// </summary>
        public enum EntryKind : int
        {
            ApplicationFolder = 1,
            SpecialFolder = 2,
            VirtualFolder = 3,
            DiskPath = 4,
            Unassigned = 5,
            Application_Named_Folders = ApplicationFolder,
            Application_Systemic_Folders = SpecialFolder,
            Custom_Folder_Storage = VirtualFolder,
            Full_Path_Folder_Storage = DiskPath,
            Protected_Folder_Storage = Unassigned
        }
    }
}
