/*
 * Brings the database records for one folder into line with the local file system: subfolders from
 * Directory.GetDirectories become DirectoryItem records, files from Directory.GetFiles become
 * DirectoryFile records, and FolderAccess links are kept when the folder's path equals a Windows
 * special folder. The three working Sync methods take the folder, its current record set
 * (existing) and a list (changed) that collects records created or altered, and they set status to
 * Completed when they finish. Disk entries are matched by name. New records get a fresh GUID ID
 * and are queued with InsertOnSubmit only when DataContext.ShouldSubmit is true. The Pending lists
 * on EntryStore hold records that were created but not yet submitted, so the directory and
 * special-folder passes can reuse them instead of making duplicates.
 */
using System.Linq;

namespace GarreLix.FileSystem.VShell.DataProviders
{

    /// <summary>
    /// Overrides the provider hooks of VShellProviderBase and declares no fields of its own. All
    /// shared state is reached through DataContext and the static
    /// FileSystemVShellDataContext.EntryStore.
    /// </summary>
    public class FileSystemVShellProvider : GarreLix.FileSystem.Data.FileSystemVShellDB.VShellProviderBase
    {
        public override void SyncDirectories(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem folder, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem> existing, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem> changed, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
        {
            // A copy of existing. Each record matched on disk is removed from it, so after the
            // listing loop it holds only records with no subdirectory of that name. Working on a
            // copy also lets existing grow inside the loop without changing this list.
            var remaining = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem>(existing);

            string[] paths;
            // A missing folder is treated as an empty one, so every existing record falls through
            // to the refresh loop below. Any other failure while listing, such as a denied folder,
            // ends the sync here: existing records are left untouched, and status is not set to
            // Completed.
            try
            {
                paths = System.IO.Directory.GetDirectories(VirtualFolderExtensions.Path(folder));
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                paths = new string[0];
            }
            catch
            {
                return;
            }

            foreach (var node in paths)
            {
                var dir = new System.IO.DirectoryInfo(node);
                // Keeps the text after the last backslash, e.g. "C:\Data\Photos" gives "Photos".
                // With no backslash, LastIndexOf returns -1, the start index becomes 0, and the
                // whole string is kept.
                var name = node.Substring(node.LastIndexOf('\\') + 1);
                // SingleOrDefault throws if two records in existing share this name, so names must
                // be unique within one folder's set.
                var dirinfo = (from d in existing where d.Name == name select d).SingleOrDefault();

                if (dirinfo == null)
                {
                    // Pending records are matched by name and parent. This lookup lets a
                    // record created earlier in the same pass, but not yet submitted, be reused
                    // instead of duplicated.
                    dirinfo = (from d in GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingDirectories where d.ParentID == folder.DirectoryID && d.Name == name select d).SingleOrDefault();

                    if (dirinfo == null)
                    {
                        // Falls back to the stored table, matched by parent and name. This finds
                        // records for this parent that were not loaded into existing, before a new
                        // one is created.
                        dirinfo = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.Directories.SingleOrDefault(d => d.ParentID == folder.DirectoryID && d.Name == name);

                        if (dirinfo == null)
                        {
                            dirinfo = new GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem();
                            dirinfo.IsDirty = false;
                            // IsPersisted follows ShouldSubmit, the same condition that decides
                            // below whether the record is queued for insertion.
                            dirinfo.IsPersisted = DataContext.ShouldSubmit;
                            dirinfo.ParentID = folder.DirectoryID;
                            dirinfo.ParentDirectory = folder;
                            dirinfo.DirectoryID = System.Guid.NewGuid().ToString();
                            DataContext.FillFileEntry(dirinfo, dir);
                            // A brand-new record goes into changed and into the pending list.
                            // Records reused from the pending list or the store are not added to
                            // changed.
                            changed.Add(dirinfo);
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingDirectories.Add(dirinfo);

                            if (DataContext.ShouldSubmit)
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.Directories.InsertOnSubmit(dirinfo);
                        }
                    }

                    // Added to existing whether it was reused or newly made. It was never in
                    // remaining, so the leftover loop below does not refresh it again.
                    existing.Add(dirinfo);
                }
                else
                {
                    // Removing it marks it as seen, so it is not refreshed a second time in the
                    // leftover loop.
                    remaining.Remove(dirinfo);

                    if (DataContext.RefreshFileEntry(dirinfo, dir))
                        changed.Add(dirinfo);
                }

            }

            foreach (var item in remaining)
            {
                // Rebuilds the expected path of a record not found in the listing, e.g. "C:\Data"
                // + "\" + "Old" gives "C:\Data\Old". The record is added to changed only if
                // RefreshFileEntry reports a change.
                var dir = new System.IO.DirectoryInfo(VirtualFolderExtensions.Path(folder) + "\\" + item.Name);

                if (DataContext.RefreshFileEntry(item, dir))
                    changed.Add(item);
            }

            // Completed is set only when the listing succeeded or the folder is missing.
            status = GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Completed;
        }

        public override void SyncFiles(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem folder, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryFile> existing, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryFile> changed, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
        {
            // Same role as in SyncDirectories: after the loop it holds the file records whose
            // names were not found in the listing.
            var remaining = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryFile>(existing);

            string[] paths;
            // As with folders, a missing folder lists as empty; any other listing failure ends the
            // sync without touching the records or setting Completed.
            try
            {
                paths = System.IO.Directory.GetFiles(VirtualFolderExtensions.Path(folder));
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                paths = new string[0];
            }
            catch
            {
                return;
            }

            foreach (var node in paths)
            {
                var file = new System.IO.FileInfo(node);
                var name = node.Substring(node.LastIndexOf('\\') + 1);
                // Only existing is searched here. Unlike directories, there is no pending or
                // stored lookup, and new file records are not added to existing.
                var info = (from d in existing where d.FileName == name select d).SingleOrDefault();

                if (info == null)
                {
                    info = new GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryFile();
                    info.IsDirty = false;
                    info.IsPersisted = DataContext.ShouldSubmit;
                    info.FileID = System.Guid.NewGuid().ToString();
                    info.FolderID = folder.DirectoryID;
                    info.Folder = folder;
                    DataContext.FillFileRecord(info, file);
                    changed.Add(info);

                    if (DataContext.ShouldSubmit)
                    {
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.Files.InsertOnSubmit(info);
                        info.IsPersisted = true;
                    }

                }
                else
                {
                    remaining.Remove(info);

                    if (DataContext.RefreshFileRecord(info, file))
                        changed.Add(info);
                }
            }

            // Files that were not listed are refreshed against their expected path under the
            // folder.
            foreach (var item in remaining)
            {
                var file = new System.IO.FileInfo(VirtualFolderExtensions.Path(folder) + "\\" + item.FileName);

                DataContext.RefreshFileRecord(item, file);
                // Unlike the directory pass, each leftover file record is added to changed
                // whatever RefreshFileRecord returns.
                changed.Add(item);

            }

            status = GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Completed;
        }
        public override void SyncSpecialFolders(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem folder, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderAccess> existing, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderAccess> changed, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
        {
            // Access records left here after the loop are the ones marked deleted at the end.
            var remaining = new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderAccess>(existing);

            // Load Windows Special folders
            var folderNames = System.Enum.GetNames(typeof(System.Environment.SpecialFolder));

            // Each enum name is handled on its own. Names that share a value, such as Personal and
            // MyDocuments, resolve to the same path, and each one that matches gets its own
            // special-folder record.
            foreach (var name in folderNames)
            {
                var folderpath = System.Environment.GetFolderPath((System.Environment.SpecialFolder)System.Enum.Parse(typeof(System.Environment.SpecialFolder), name));

                // Case-insensitive exact comparison, so "C:\Windows" matches "c:\windows".
                if (folderpath.ToLower() == VirtualFolderExtensions.Path(folder).ToLower())
                {
                    // One shared type record named "Special_Folders" is used for all special
                    // folders. It is searched in the stored table, then in the pending list, and
                    // created only when both searches miss.
                    var folderType = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore._1930385227.SingleOrDefault(d => d.TypeName == "Special_Folders");

                    var isnew = false;
                    var typeMissing = folderType == null;
                    if (typeMissing)
                    {
                        folderType = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingFolders.Where((GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity d) => d.TypeName == "Special_Folders").SingleOrDefault();
                        if (folderType == null)
                        {
                            folderType = new GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity();
                            folderType.IsPersisted = DataContext.ShouldSubmit;
                            folderType.IsDirty = false;
                            folderType.FolderTypeID = System.Guid.NewGuid().ToString();
                            folderType.TypeName = "Special_Folders";

                            if (folderType.IsPersisted)
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore._1930385227.InsertOnSubmit(folderType);

                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingFolders.Add(folderType);
                            // Only a newly created type is attached to the folder; a type found in
                            // the store or the pending list is not.
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AttachFolderTypes(folder, new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity>() { folderType }, null, out isnew);
                        }
                    }

                    // When the type came from the pending list or was just created, the stored
                    // special-folder table is not queried, and only pending entries are searched.
                    var specialFolder = !typeMissing
                        ? GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SpecialFolders.SingleOrDefault(d => d.FolderName == name && d.FolderTypeID == folderType.FolderTypeID)
                        : null;

                    if (specialFolder == null)
                    {
                        specialFolder = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingSpecialFolders.SingleOrDefault(d => d.FolderName == name && d.FolderTypeID == folderType.FolderTypeID);

                        if (specialFolder == null)
                        {
                            specialFolder = new GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2();
                            specialFolder.IsPersisted = DataContext.ShouldSubmit;
                            specialFolder.IsDirty = false;
                            specialFolder.SpecialFolderID = System.Guid.NewGuid().ToString();
                            specialFolder.FolderTypeID = folderType.FolderTypeID;
                            specialFolder.FolderName = name;
                            specialFolder.FolderType = folderType;

                            if (specialFolder.IsPersisted)
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SpecialFolders.InsertOnSubmit(specialFolder);

                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingSpecialFolders.Add(specialFolder);
                            // The new special folder is attached to the current folder here, in
                            // the same way the type was attached above.
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AttachSpecialFolders(folder, new System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntity2>() { specialFolder }, "_1268989865", out isnew);
                        }
                    }

                    // Looks for an existing link between this folder and the special folder in the
                    // folder's current set, then among pending links.
                    var virtitem = existing.SingleOrDefault(o => o.DirectoryID == folder.DirectoryID && o.SpecialFolderID == specialFolder.SpecialFolderID);

                    if (virtitem == null)
                    {
                        virtitem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.PendingFolderAccesses.SingleOrDefault(o => o.DirectoryID == folder.DirectoryID && o.SpecialFolderID == specialFolder.SpecialFolderID);

                        if (virtitem == null)
                        {
                            virtitem = new GarreLix.FileSystem.Data.FileSystemVShellDB.FolderAccess();
                            virtitem.IsPersisted = DataContext.ShouldSubmit;
                            virtitem.IsDirty = false;
                            virtitem.ID = System.Guid.NewGuid().ToString();
                            virtitem.DirectoryID = folder.DirectoryID;
                            virtitem.SpecialFolderID = specialFolder.SpecialFolderID;
                            virtitem.Folder = folder;
                            virtitem.SpecialFolder = specialFolder;
                            // Only a newly created link goes into changed. A link reused from the
                            // pending list is added to existing without being reported as changed.
                            changed.Add(virtitem);

                            if (virtitem.IsPersisted)
                                GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.FolderAccesses.InsertOnSubmit(virtitem);
                        }

                        existing.Add(virtitem);
                    }
                    else
                    {
                        // Matched links are kept and are not marked deleted below.
                        remaining.Remove(virtitem);
                    }
                }
            }

            // Links with no matching special folder in this pass are flagged. If the folder's path
            // matches no special folder at all, every existing link ends up here.
            foreach (var item in remaining)
            {
                var virtitem = item;
                // The record is flagged with IsDeleted and added to changed; it stays in existing.
                virtitem.IsDeleted = true;
                changed.Add(virtitem);
            }

            status = GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Completed;
        }
        /// <summary>
        /// Empty override: existing, changed and status are left as they were.
        /// </summary>
        public override void SyncLinks(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem folder, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord> existing, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord> changed, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
        {
        }
        /// <summary>
        /// Empty override: existing, changed and status are left as they were.
        /// </summary>
        public override void SyncAttributes(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryItem folder, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.AttributeRecord> existing, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AttributeRecord> changed, ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult status)
        {
        }
    }
}
