// The path sources the shell's nodes hand to the data providers (VShellNode, the security-storage dialogs, the
// plug-in callback server name them unqualified) are the providers' own records under this generation's names:
// a file's source is its change-source context (the record 009's ItemPathExtensions read a file's path, lock and
// primary node from), an identity's source its security domain (FileSystemVShellHelpers.Path), a named item's
// (a backup or virtual folder) its folder record (with its kind, e.g. Backup_Folders, and primary node), and a
// folder's its folder record (as the hub aliases it; 009's VirtualFolderExtensions read its path, lock and primary
// node, FilePathProvider hands on to them).
global using FilePathSource = GarreLix.FileSystem.Data.FileSystemVShellDB.Folder;
global using FolderPathSource = GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext;
global using IdentitySource = GarreLix.FileSystem.Data.FileSystemVShellDB.Domain;
global using NamedItemSource = GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord;
