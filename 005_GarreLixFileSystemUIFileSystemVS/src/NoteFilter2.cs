// FolderEntryNotePage's filter root over its note records is NoteFilter (the note fields NoteID,
// CreateTime, LastModified ... over DataRecord6, or CredentialEntry before the sync view is on), which
// it names NoteFilter2.
global using NoteFilter2 = GarreLix.FileSystem.UI.FileSystemVShellDB.NoteFilter;
