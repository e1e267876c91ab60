using System.Collections.Generic;

namespace GarreLix.FileSystem.VShell.Models.Interfaces
{
    /// <summary>
    /// What the shell reads of a node's record, by the role the record plays (the shell casts a node's
    /// Record to the role it needs): the record of the shell's root node.
    /// </summary>
    public interface ShellRootData
    {
        /// <summary>
        /// The root's id; the shell's root node is the root whose id is the data context's RootId.
        /// </summary>
        string RootId { get; }

        /// <summary>
        /// The root allows the extended shell (with IsRestricted false, on an OS above major version 5).
        /// </summary>
        bool SupportsExtendedShell { get; }

        bool IsRestricted { get; }

        /// <summary>
        /// The root's entries.
        /// </summary>
        RecordEntrySet<RootEntry> RootEntrySet { get; }
    }

    /// <summary>
    /// One entry of the root record's RootEntrySet.
    /// </summary>
    public interface RootEntry
    {
    }

    /// <summary>
    /// The record of the first root item, which holds the volumes (drives) the shell lists.
    /// </summary>
    public interface VolumeRootData
    {
        RecordEntrySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry> Volumes { get; }
    }

    /// <summary>
    /// A record's list of entries of one kind.
    /// </summary>
    public interface RecordEntrySet<T>
    {
        IEnumerable<T> Entries { get; }
    }
}

namespace GarreLix.FileSystem.VShell.Models.Interfaces
{
    /// <summary>
    /// The record of a category folder: TypeKey tells the kind of category ("Special_Folders",
    /// "Backup_Folders", "Remote_Domains", "Virtual_Folders", "AccessToken_Folders" ...); TypeName is the
    /// name the settings dialog matches ("Application_Named_Folders").
    /// </summary>
    public interface FolderTypeInfo
    {
        string TypeKey { get; }
        string TypeName { get; }
    }

    /// <summary>
    /// A record that has a place in its parent's order (domains are listed by SortKey).
    /// </summary>
    public interface OrderedRecord
    {
        int SortKey { get; }
    }

    /// <summary>
    /// The record of a security item node of a security store.
    /// </summary>
    public interface SecurityItemRecord
    {
        string SecurityId { get; }
    }

    /// <summary>
    /// The record of a security domain node under a security item.
    /// </summary>
    public interface DomainItemRecord
    {
        string SecurityId { get; }
        string DomainId { get; }
    }

    /// <summary>
    /// The record of an account domain node under a security item.
    /// </summary>
    public interface AccountItemRecord
    {
        string SecurityId { get; }
        string AccountId { get; }
    }
}
