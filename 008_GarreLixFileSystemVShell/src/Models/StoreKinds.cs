using System;
using System.Collections.Generic;
using SecurityStoreRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The record of the shell's SecurityStore set (the set operation's Record): the security store entries
    /// it holds, and the kinds an entry may be of. An entry keeps its kind as the kind's name (KindName),
    /// which the shell, SecurityStoreEditor and the settings dialog parse back.
    /// </summary>
    public class StoreKinds : ISetRecord
    {
        public StoreKinds()
        {
            Entries = new List<SecurityStoreRecord>();
        }

        /// <summary>
        /// The record of set, whose entries are read from source (SecurityNodeSets makes the SecurityStore set so).
        /// </summary>
        public StoreKinds(Func<IEnumerable<SecurityStoreRecord>> source, DispatchedOperation set)
        {
            Source = source;
            Set = set;
            Entries = new List<SecurityStoreRecord>(source());
        }

        /// <summary>The security store entries of the set.</summary>
        public IList<SecurityStoreRecord> Entries { get; set; }

        /// <summary>Where the entries are read from, and the set that lists them.</summary>
        public Func<IEnumerable<SecurityStoreRecord>> Source { get; set; }

        public DispatchedOperation Set { get; set; }

        /// <summary>
        /// Reads the entries again from Source, and has the set list them: read now (loaded) or on its next read.
        /// </summary>
        public void SetLoaded(bool loaded)
        {
            if (Source != null)
                Entries = new List<SecurityStoreRecord>(Source());
            if (Set != null)
            {
                Set.Clear();
                if (loaded) Set.Populate(null);
            }
        }

        /// <summary>
        /// The kinds of a security store entry. Two generations name the same five kinds: the shell's hub and
        /// its labels (ApplicationFolder, SpecialFolder, VirtualFolder, DiskPath, Unassigned), the settings
        /// dialog, the store editor and the records (Application_Named_Folders ...); CategoryLabel hands the
        /// hub's kinds to the dialog under the dialog's names (SettingsKindOf).
        /// </summary>
        public enum EntryKind
        {
            ApplicationFolder,
            SpecialFolder,
            VirtualFolder,
            DiskPath,
            Unassigned,
            Application_Named_Folders,
            Application_Systemic_Folders,
            Custom_Folder_Storage,
            Full_Path_Folder_Storage,
            Protected_Folder_Storage
        }

        /// <summary>
        /// The settings dialog's name of a kind: the hub's five kinds pair with the dialog's five in the order
        /// both lists give them (our choice: the code pairs them nowhere); the dialog's own kinds stay.
        /// </summary>
        public static EntryKind SettingsKindOf(EntryKind kind)
        {
            switch (kind)
            {
                case EntryKind.ApplicationFolder: return EntryKind.Application_Named_Folders;
                case EntryKind.SpecialFolder: return EntryKind.Application_Systemic_Folders;
                case EntryKind.VirtualFolder: return EntryKind.Custom_Folder_Storage;
                case EntryKind.DiskPath: return EntryKind.Full_Path_Folder_Storage;
                case EntryKind.Unassigned: return EntryKind.Protected_Folder_Storage;
                default: return kind;
            }
        }
    }
}
