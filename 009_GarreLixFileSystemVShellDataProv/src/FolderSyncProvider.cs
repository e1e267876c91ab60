/*
 * Reconciles stored records with what currently exists: folder access entries for a folder entity,
 * and view entries for the application folder names. Each method copies the incoming collection
 * into a deletion list and walks the wanted items. For each item it reuses a match from the
 * collection, then from the store's changed-entry lists, and only then creates a new record.
 * Matched items come off the deletion list, and whatever is left at the end is flagged IsDeleted
 * and appended to pendingInserts, so that list carries both new and deleted records back to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.ComponentModel.Composition;
using System.IO;
using System.Security.AccessControl;
using System.Collections.Concurrent;
using GarreLix.FileSystem.VShell.DataProviders.Properties;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using DirectoryItem = GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class FolderSyncProvider : FolderProviderBase
    {
        public override void LoadFolders(FolderEntity2 User, EntitySet<FolderAccess> AccessControlEntryCollection, List<FolderAccess> pendingInserts, ref HandlingResult status)
        {
            // Every existing entry starts as a deletion candidate, and each path that resolves to
            // an entry takes it off again. With no paths, which is the case for any kind other
            // than Special_Folders, every entry ends up flagged as deleted.
            List<FolderAccess> deletedList = new List<FolderAccess>(AccessControlEntryCollection);
            String[] children;
            switch (User.Kind.Name)
            {
                case "Special_Folders":
                    // Only the Special_Folders kind yields a path: the SpecialFolder text is
                    // parsed as an Environment.SpecialFolder name and resolved to one path.
                    // Enum.Parse sits outside any try, so an unknown name throws out of the
                    // method.
                    children = new String[] { Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), User.SpecialFolder)) };
                    break;
                default:
                    children = new String[0];
                    break;
            }
            bool added;
            foreach (String s in children)
            {
                // GetFolderPath returns an empty string for a special folder that does not exist
                // on this machine, and such paths are skipped.
                if (String.IsNullOrEmpty(s) || s.Trim() == "")
                    continue;
                // For example, C:\Users\Public splits into C:, Users and Public. The first part
                // plus a backslash, C:\, is the drive root key, and the remaining two parts are
                // walked as folder levels below it.
                String[] PathParts = s.Split('\\');
                // Looks in the persisted drives first, then in drives created earlier but not yet
                // submitted, so an unsubmitted drive is reused instead of duplicated;
                // SingleOrDefault throws if two drives share a root path.
                DriveEntry drive = FileSystemVShellDataContext.EntryStore.Drives.Where(d => d.RootPath == PathParts[0] + "\\").SingleOrDefault();
                if (drive == null)
                {
                    drive = FileSystemVShellDataContext.EntryStore.ChangedDrives.Where(d => d.RootPath == PathParts[0] + "\\").SingleOrDefault();
                    if (drive == null)
                    {
                        try
                        {
                            // Builds a new drive record and its root directory from DriveInfo. Any
                            // failure here skips this path entirely, which leaves its access
                            // entry, if any, on the deletion list.
                            DriveInfo di = new DriveInfo(PathParts[0] + "\\");
                            drive = new DriveEntry();
                            drive.ID = System.Guid.NewGuid().ToString();
                            drive.IsModified = false;
                            drive.IsPendingInsert = DataContext.ShouldSubmit;
                            DataContext.RefreshDriveRecord(drive, di);
                            FileSystemVShellDataContext.EntryStore.ChangedDrives.Add(drive);
                            if (DataContext.ShouldSubmit)
                                FileSystemVShellDataContext.EntryStore.Drives.InsertOnSubmit(drive);
                            FileSystemVShellDataContext.AddDrivesToSet(User, new List<DriveEntry> { drive }, null, out added);
                            DirectoryItem root = new DirectoryItem();
                            root.IsModified = false;
                            root.IsPendingInsert = DataContext.ShouldSubmit;
                            root.DriveID = drive.ID;
                            root.Drive = drive;
                            root.FolderID = System.Guid.NewGuid().ToString();
                            DataContext.FillFileEntry(root, di.RootDirectory);
                            // After FillFileEntry has filled the root from its DirectoryInfo, the
                            // name is overwritten with an empty string.
                            root.Name = "";
                            FileSystemVShellDataContext.EntryStore.ChangedDirectories.Add(root);
                            if (DataContext.ShouldSubmit)
                                FileSystemVShellDataContext.EntryStore.Directories.InsertOnSubmit(root);
                            FileSystemVShellDataContext.AddDirectoriesToSet(User, new List<DirectoryItem> { root }, "__963080342", out added);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                // The walk starts at the drive's first folder, taken as its root. Each loop step
                // finds or creates the child named by the next path part under the current folder.
                DirectoryItem folder = drive.Folders[0];
                for (int Index = 1; Index < PathParts.Length; Index++)
                {
                    // Uses the same two-stage lookup as for drives: persisted directories by
                    // parent ID and name first, then directories created but not yet submitted.
                    DirectoryItem child = FileSystemVShellDataContext.EntryStore.Directories.Where(d => d.ParentID == folder.FolderID && d.Name == PathParts[Index]).SingleOrDefault();
                    if (child == null)
                    {
                        child = FileSystemVShellDataContext.EntryStore.ChangedDirectories.Where(d => d.ParentID == folder.FolderID && d.Name == PathParts[Index]).SingleOrDefault();
                        if (child == null)
                        {
                            try
                            {
                                // The child's full path is the parent's path, a backslash and the
                                // part name, and its attributes are read from this DirectoryInfo.
                                DirectoryInfo di = new DirectoryInfo(VirtualFolderExtensions.Path(folder) + "\\" + PathParts[Index]);
                                child = new DirectoryItem();
                                child.IsModified = false;
                                child.IsPendingInsert = DataContext.ShouldSubmit;
                                child.ParentID = folder.FolderID;
                                child.Parent = folder;
                                child.FolderID = System.Guid.NewGuid().ToString();
                                DataContext.FillFileEntry(child, di);
                                FileSystemVShellDataContext.EntryStore.ChangedDirectories.Add(child);
                                if (DataContext.ShouldSubmit)
                                    FileSystemVShellDataContext.EntryStore.Directories.InsertOnSubmit(child);
                                FileSystemVShellDataContext.AddDirectoriesToSet(User, new List<DirectoryItem> { child }, "__963080342", out added);
                            }
                            catch
                            {
                                // A failed level leaves child null, so the check below ends the
                                // method.
                                child = null;
                            }
                        }
                    }
                    // Returning here ends the whole method: later paths are not processed, no
                    // entries are flagged deleted, and status keeps the value the caller passed
                    // in.
                    if (child == null)
                        return;
                    folder = child;
                }
                // An access entry is matched on both the final folder's ID and the entity's
                // NodeKindID; more than one match makes SingleOrDefault throw.
                FolderAccess LocalAccessControlEntryDB = AccessControlEntryCollection.Where(d => d.FolderID == folder.FolderID && d.NodeKindID == User.NodeKindID).SingleOrDefault();
                if (LocalAccessControlEntryDB == null)
                {
                    LocalAccessControlEntryDB = FileSystemVShellDataContext.EntryStore.ChangedFolderAccesses.Where(d => d.FolderID == folder.FolderID && d.NodeKindID == User.NodeKindID).SingleOrDefault();
                    if (LocalAccessControlEntryDB == null)
                    {
                        // A brand-new entry always goes into pendingInserts, and when ShouldSubmit
                        // is set it is also queued for insert on the store. It is flagged modified
                        // only when ShouldSubmit is set, and is never flagged as a pending insert.
                        LocalAccessControlEntryDB = new FolderAccess();
                        LocalAccessControlEntryDB.IsPendingInsert = false;
                        LocalAccessControlEntryDB.IsModified = DataContext.ShouldSubmit;
                        LocalAccessControlEntryDB.ID = System.Guid.NewGuid().ToString();
                        LocalAccessControlEntryDB.FolderID = folder.FolderID;
                        LocalAccessControlEntryDB.NodeKindID = User.NodeKindID;
                        LocalAccessControlEntryDB.Folder = folder;
                        LocalAccessControlEntryDB.FolderEntity = User;
                        pendingInserts.Add(LocalAccessControlEntryDB);
                        if (DataContext.ShouldSubmit)
                            FileSystemVShellDataContext.EntryStore.FolderAccesses.InsertOnSubmit(LocalAccessControlEntryDB);
                    }
                    // Both a reused changed entry and a new one are added to the collection, so
                    // after the call the collection holds an entry for every resolved folder.
                    AccessControlEntryCollection.Add(LocalAccessControlEntryDB);
                }
                else
                    deletedList.Remove(LocalAccessControlEntryDB);
            }
            // Entries that no path matched are flagged deleted and handed back through
            // pendingInserts, alongside any newly created entries.
            foreach (FolderAccess deletedEntry in deletedList)
            {
                deletedEntry.IsDeleted = true;
                pendingInserts.Add(deletedEntry);
            }

            status = HandlingResult.Succesfull;
        }
    }
}
namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class ViewModeProvider : ViewProviderBase
    {
        public override void LoadViewModes(ContentTypeEntry User, EntitySet<ViewEntry> PersistedEnFileSystemCollection, List<ViewEntry> pendingInserts, ref HandlingResult status)
        {
            List<ViewEntry> deletedList = new List<ViewEntry>(PersistedEnFileSystemCollection);
            // Every new view entry uses the first content type in the store. Creating one needs
            // the store to hold at least one content type, because its UID is read below.
            ContentTypeEntry persistedFileSystemOperationType = FileSystemVShellDataContext.EntryStore.ContentTypes.Select(d => d).FirstOrDefault();

            // Each application folder name should end up with one live view entry whose Value
            // equals that name; duplicates in the collection make SingleOrDefault throw.
            foreach (String Name in ApplicationFolderNames.Names)
            {
                ViewEntry PersistedEnFileSystemEntry = PersistedEnFileSystemCollection.Where(d => d.Value == Name).SingleOrDefault();
                // A soft-deleted entry is treated the same as a missing one.
                if (PersistedEnFileSystemEntry == null || PersistedEnFileSystemEntry.IsDeleted)
                {
                    // A soft-deleted entry is taken out of the collection and off the deletion
                    // list, and the changed-entry lookup is skipped. The check below therefore
                    // still sees it as deleted, so a fresh entry replaces it instead of reviving
                    // it.
                    bool remove = PersistedEnFileSystemEntry != null;
                    if (remove)
                    {
                        PersistedEnFileSystemCollection.Remove(PersistedEnFileSystemEntry);
                        deletedList.Remove(PersistedEnFileSystemEntry);
                    }
                    else
                        PersistedEnFileSystemEntry = FileSystemVShellDataContext.EntryStore.ChangedViewEntries.Where(d => d.Value == Name).SingleOrDefault();
                    if (PersistedEnFileSystemEntry == null || PersistedEnFileSystemEntry.IsDeleted)
                    {
                        PersistedEnFileSystemEntry = new ViewEntry();
                        PersistedEnFileSystemEntry.IsPendingInsert = true;
                        PersistedEnFileSystemEntry.IsModified = true;
                        PersistedEnFileSystemEntry.ID = System.Guid.NewGuid().ToString();
                        PersistedEnFileSystemEntry.Value = Name;
                        RootLocations.FolderKind resKey;
                        // TryParse without an ignoreCase argument is case-sensitive. A name
                        // matching Personal or Shared gets its display text from resources, and
                        // any other name, parsable or not, displays its own Value.
                        if (Enum.TryParse<RootLocations.FolderKind>(Name, out resKey))
                        {
                            switch (resKey)
                            {
                                case RootLocations.FolderKind.Personal:
                                    PersistedEnFileSystemEntry.Display = Properties.Resources.ResourceString06;
                                    break;
                                case RootLocations.FolderKind.Shared:
                                    PersistedEnFileSystemEntry.Display = Properties.Resources.ResourceString05;
                                    break;
                                default:
                                    PersistedEnFileSystemEntry.Display = PersistedEnFileSystemEntry.Value;
                                    break;
                            }
                        }
                        else
                            PersistedEnFileSystemEntry.Display = PersistedEnFileSystemEntry.Value;
                        PersistedEnFileSystemEntry.ContentTypeUID = persistedFileSystemOperationType.UID;
                        PersistedEnFileSystemEntry.ContentType = persistedFileSystemOperationType;
                        pendingInserts.Add(PersistedEnFileSystemEntry);
                    }
                    // Adds to the collection either the entry found in the changed list or the
                    // newly built one.
                    PersistedEnFileSystemCollection.Add(PersistedEnFileSystemEntry);
                }
                else
                    deletedList.Remove(PersistedEnFileSystemEntry);
            }
            // Entries whose Value is not among the names, including ones already soft-deleted, are
            // flagged deleted and returned through pendingInserts.
            foreach (ViewEntry deletedEntry in deletedList)
            {
                deletedEntry.IsDeleted = true;
                pendingInserts.Add(deletedEntry);
            }
            status = HandlingResult.Succesfull;
        }
    }
}
