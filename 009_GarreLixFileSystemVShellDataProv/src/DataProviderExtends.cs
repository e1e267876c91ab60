/*
 * Extension methods that attach XML nodes and other values to file-system model objects through
 * their CustomData property, build text paths for files and folders, and find backup folders under
 * a shared lock. Types that hold several values keep an object[] in CustomData with fixed slot
 * meanings per type, and XML nodes in those slots are wrapped in WeakReference. Types that hold
 * one value keep the XmlNode in CustomData directly. A file path is built by taking its container
 * folder's path and appending the name and extension, using the nearest drive's separator or a
 * backslash when that separator is empty. RunLocked on files and folders runs the backup-folder
 * search under one static monitor and caches each folder's answer in backupFlags, which
 * SetBackupFlag can overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.IO.Compression;
using System.Threading;
using CG = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// CustomData on a ChangeSourceContext is a three-slot array: [0] primary XmlNode and [1]
    /// secondary XmlNode, both held through WeakReference, and [2] a tag held directly.
    /// </summary>
    public static class ItemPathExtensions
    {
        public static XmlNode GetPrimaryNode(this CG.ChangeSourceContext context)
        {
            var dumbyObj = context.CustomData as object[];
            // Returns null when no array is attached yet, or when the node has been collected,
            // since the WeakReference does not keep it alive; once the array exists, slot 0 is
            // read as a WeakReference, so its setter should have run first.
            return dumbyObj == null ? null : (dumbyObj[0] as WeakReference).Target as XmlNode;
        }

        public static void SetPrimaryNode(this CG.ChangeSourceContext context, XmlNode value)
        {
            var dumbyObj = context.CustomData as object[];
            if (dumbyObj == null)
            {
                // Whichever setter runs first creates the array, sized for all three slots so the
                // other setters can fill theirs later.
                dumbyObj = new object[3];
                context.CustomData = dumbyObj;
            }
            dumbyObj[0] = new WeakReference(value);
        }

        public static XmlNode GetSecondaryNode(this CG.ChangeSourceContext context)
        {
            var dumbyObj = context.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[1] as WeakReference).Target as XmlNode;
        }

        public static void SetSecondaryNode(this CG.ChangeSourceContext context, XmlNode value)
        {
            var dumbyObj = context.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[3];
                context.CustomData = dumbyObj;
            }
            dumbyObj[1] = new WeakReference(value);
        }

        public static object GetTag(this CG.ChangeSourceContext context)
        {
            var dumbyObj = context.CustomData as object[];
            return dumbyObj == null ? null : dumbyObj[2];
        }

        public static void SetTag(this CG.ChangeSourceContext context, object tag)
        {
            var dumbyObj = context.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[3];
                context.CustomData = dumbyObj;
            }
            // Stored without a WeakReference, so the tag lives as long as the context holds it.
            dumbyObj[2] = tag;
        }

        public static string Path(this CG.ChangeSourceContext context)
        {
            string separator;
            return Path(context, out separator);
        }

        public static string Path(this CG.ChangeSourceContext context, out string separator)
        {
            CG.Folder folder = context.Container;
            // Climbs from the container to the nearest folder that has a Drive, and takes the
            // separator from that drive; the container's own path below picks its separator from
            // the topmost folder instead.
            while (folder.Drive == null)
                folder = folder.ContainingFolder;
            separator =
                string.IsNullOrEmpty(folder.Drive.PathSeparator) ? "\\"
                : folder.Drive.PathSeparator;
            // Trimming first avoids a doubled separator at a drive root: container path "C:\" with
            // file "a" and ".txt" gives "C:" + "\" + "a.txt" = "C:\a.txt", and "C:\Docs" gives
            // "C:\Docs\a.txt".
            return VirtualFolderExtensions.Path(context.Container).TrimEnd(separator.ToCharArray()) + separator +
                ((CG.FileFields)context).FileName + ((CG.FileFields)context).FileExtension;
        }

        /// <summary>
        /// The path of an application lookup's file: every LookupResult is a file entry
        /// (ChangeSourceContext derives from it).
        /// </summary>
        public static string Path(this CG.LookupResult scope)
        {
            // Precondition: scope must be a ChangeSourceContext instance, since the downcast
            // throws InvalidCastException for any other LookupResult.
            return Path((CG.ChangeSourceContext)scope);
        }

        public static string Path(this CG.DirectoryFile item)
        {
            string separator;
            return Path(item, out separator);
        }

        /// <summary>
        /// Same construction as the ChangeSourceContext overload, but it climbs
        /// DirectoryItem.ParentFolder and uses the DirectoryItem overload of Path for the
        /// container.
        /// </summary>
        public static string Path(this CG.DirectoryFile item, out string separator)
        {
            CG.DirectoryItem folder = item.Container;
            while (folder.Drive == null)
                folder = folder.ParentFolder;
            separator =
                string.IsNullOrEmpty(folder.Drive.PathSeparator) ? "\\"
                : folder.Drive.PathSeparator;
            return VirtualFolderExtensions.Path(item.Container).TrimEnd(separator.ToCharArray()) + separator +
                ((CG.FileFields)item).FileName + ((CG.FileFields)item).FileExtension;
        }

        /// <summary>
        /// Delegates to the container folder, so a file gets its folder's cached backup answer and
        /// shares the same lock.
        /// </summary>
        public static bool RunLocked(this CG.ChangeSourceContext context, Action waitAction, bool useTimeout = false)
        {
            return VirtualFolderExtensions.RunLocked(context.Container, waitAction, useTimeout);
        }

        public static void SetBackupFlag(this CG.ChangeSourceContext context, bool value)
        {
        }
    }

    /// <summary>
    /// These note types keep the XmlNode itself in CustomData, strongly referenced; GetNode yields
    /// null when CustomData is empty or holds another type.
    /// </summary>
    public static class FolderNodeExtensions
    {
        public static XmlNode GetNode(this CG.ChecklistNoteBase note)
        {
            return note.CustomData == null ? null : note.CustomData as XmlNode;
        }

        public static void SetNode(this CG.ChecklistNoteBase note, XmlNode value)
        {
            note.CustomData = value;
        }
    }

    /// <summary>
    /// Same direct-storage scheme as the checklist note extensions, for NoteItem.
    /// </summary>
    public static class LinkNodeExtensions
    {
        public static XmlNode GetNode(this CG.NoteItem note)
        {
            return note.CustomData == null ? null : note.CustomData as XmlNode;
        }

        public static void SetNode(this CG.NoteItem note, XmlNode value)
        {
            note.CustomData = value;
        }
    }

    /// <summary>
    /// Same direct-storage scheme, for NoteDataItem.
    /// </summary>
    public static class FileNodeExtensions
    {
        public static XmlNode GetNode(this CG.NoteDataItem note)
        {
            return note.CustomData == null ? null : note.CustomData as XmlNode;
        }

        public static void SetNode(this CG.NoteDataItem note, XmlNode value)
        {
            note.CustomData = value;
        }
    }

    /// <summary>
    /// DriveEntry and Folder keep a two-slot array of WeakReferences in CustomData: a drive has [0]
    /// primary node and [1] owner DomainInfo, and a folder has [0] primary and [1] secondary node.
    /// </summary>
    public static class VirtualFolderExtensions
    {
        public static CG.DomainInfo GetOwnerFolder(this CG.DriveEntry drive)
        {
            var dumbyObj = drive.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[1] as WeakReference).Target as CG.DomainInfo;
        }

        public static void SetOwnerFolder(this CG.DriveEntry drive, CG.DomainInfo value)
        {
            // Only RemoteVirtual drives are grouped and linked to an owner domain; for any other
            // drive type the call stores nothing.
            if (drive.DriveType != "RemoteVirtual")
                return;

            List<CG.DriveEntry> driveList;
            // Registers the drive under the domain's GroupKey in GroupsByNode, creating the list
            // the first time and skipping a drive that is already listed, so repeated calls add no
            // duplicates.
            if (!FileSystemVShellHelpers.GroupsByNode.TryGetValue(value.GroupKey, out driveList))
            {
                driveList = new List<CG.DriveEntry>();
                FileSystemVShellHelpers.GroupsByNode.Add(value.GroupKey, driveList);
                driveList.Add(drive);
            }
            else if (!driveList.Contains(drive))
                driveList.Add(drive);

            var dumbyObj = drive.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                drive.CustomData = dumbyObj;
            }
            // Held weakly, so linking a drive to its domain does not by itself keep the domain
            // alive.
            dumbyObj[1] = new WeakReference(value);
        }

        public static XmlNode GetPrimaryNode(this CG.DriveEntry drive)
        {
            var dumbyObj = drive.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[0] as WeakReference).Target as XmlNode;
        }

        public static void SetPrimaryNode(this CG.DriveEntry drive, XmlNode value)
        {
            var dumbyObj = drive.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                drive.CustomData = dumbyObj;
            }
            dumbyObj[0] = new WeakReference(value);
        }

        public static string GetLocation(this CG.DriveEntry drive, bool asUri)
        {
            string location;
            if (drive.NetworkShare == null)
            {
                if (asUri)
                    location = "file:///" + drive.RootPath.Replace('\\', '/');
                else
                    location = drive.RootPath;
            }
            else
            {
                location = drive.NetworkPath;
            }
            return location;
        }

        public static XmlNode GetPrimaryNode(this CG.Folder folder)
        {
            var dumbyObj = folder.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[0] as WeakReference).Target as XmlNode;
        }

        public static void SetPrimaryNode(this CG.Folder folder, XmlNode value)
        {
            var dumbyObj = folder.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                folder.CustomData = dumbyObj;
            }
            dumbyObj[0] = new WeakReference(value);
        }

        public static XmlNode GetSecondaryNode(this CG.Folder folder)
        {
            var dumbyObj = folder.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[1] as WeakReference).Target as XmlNode;
        }

        public static void SetSecondaryNode(this CG.Folder folder, XmlNode value)
        {
            var dumbyObj = folder.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                folder.CustomData = dumbyObj;
            }
            dumbyObj[1] = new WeakReference(value);
        }

        public static string Path(this CG.Folder folder, bool useLocation)
        {
            // The separator comes from the topmost folder's drive, so that folder must carry a
            // Drive.
            CG.Folder rootFolder = folder;
            while (rootFolder.ContainingFolder != null)
                rootFolder = rootFolder.ContainingFolder;
            var separator =
                string.IsNullOrEmpty(rootFolder.Drive.PathSeparator) ? "\\"
                : rootFolder.Drive.PathSeparator;
            var parentFolder = folder.ContainingFolder;

            string value;
            // A folder with no parent is a drive root and is represented by its drive's RootPath
            // alone.
            if (parentFolder == null)
            {
                value = folder.Drive.RootPath;
            }
            else
            {
                value = ((CG.EntryDetails)folder).Name;
                while (parentFolder != null)
                {
                    // A blank-named ancestor stands for a drive root: its root path is prepended
                    // instead of a name, adding a separator only if the root lacks one. Example:
                    // root "" on "C:\", then "Docs", then "Work" builds "Work", "Docs\Work", then
                    // "C:\Docs\Work".
                    if (((CG.EntryDetails)parentFolder).Name.Trim() != "")
                    {
                        value = ((CG.EntryDetails)parentFolder).Name + separator + value;
                    }
                    else
                    {
                        // With useLocation a networked drive contributes its NetworkPath through
                        // GetLocation, never the URI form.
                        var rootPath = useLocation ? GetLocation(parentFolder.Drive, false) :
                            parentFolder.Drive.RootPath;
                        if (rootPath.EndsWith(separator))
                            value = rootPath + value;
                        else
                            value = rootPath + separator + value;
                    }
                    parentFolder = parentFolder.ContainingFolder;
                }
            }
            return value;
        }

        public static string Path(this CG.Folder folder)
        {
            return Path(folder, false);
        }

        /// <summary>
        /// Returns the PathSeparator of the nearest drive up the chain as stored, without the
        /// backslash default the Path methods apply, so it may be null or empty.
        /// </summary>
        public static string GetRootName(this CG.Folder folder)
        {
            var current = folder;
            var fileSystem = current.Drive;
            while (fileSystem == null)
            {
                current = current.ContainingFolder;
                fileSystem = current.Drive;
            }
            return fileSystem.PathSeparator;
        }

        /// <summary>
        /// ContainerEntry keeps the node directly in CustomData rather than in a slot array.
        /// </summary>
        public static XmlNode GetPrimaryNode(this CG.ContainerEntry entry)
        {
            return entry.CustomData == null ? null : entry.CustomData as XmlNode;
        }

        public static void SetPrimaryNode(this CG.ContainerEntry entry, XmlNode value)
        {
            entry.CustomData = value;
        }

        /// <summary>
        /// Mirrors Path(Folder) over DirectoryItem.ParentFolder, without the useLocation option:
        /// blank-named ancestors always contribute their drive's RootPath.
        /// </summary>
        public static string Path(this CG.DirectoryItem folder)
        {
            CG.DirectoryItem rootFolder = folder;
            while (rootFolder.ParentFolder != null)
                rootFolder = rootFolder.ParentFolder;
            var separator =
                string.IsNullOrEmpty(rootFolder.Drive.PathSeparator) ? "\\"
                : rootFolder.Drive.PathSeparator;
            var parentFolder = folder.ParentFolder;

            string value;
            if (parentFolder == null)
            {
                value = folder.Drive.RootPath;
            }
            else
            {
                value = ((CG.EntryDetails)folder).Name;
                while (parentFolder != null)
                {
                    if (((CG.EntryDetails)parentFolder).Name.Trim() != "")
                    {
                        value = ((CG.EntryDetails)parentFolder).Name + separator + value;
                    }
                    else
                    {
                        if (parentFolder.Drive.RootPath.EndsWith(separator))
                            value = parentFolder.Drive.RootPath + value;
                        else
                            value = parentFolder.Drive.RootPath + separator + value;
                    }
                    parentFolder = parentFolder.ParentFolder;
                }
            }
            return value;
        }

        /// <summary>
        /// One monitor for all folders, guarding backupFlags in every RunLocked and SetBackupFlag
        /// call.
        /// </summary>
        static object syncRoot = new object();
        /// <summary>
        /// Caches, per folder, whether the folder or one of its ancestors has a direct subfolder of
        /// kind Backup_Folders; in this code entries are only added by RunLocked or overwritten by
        /// SetBackupFlag.
        /// </summary>
        public static Dictionary<CG.EntryDetails, bool>
            backupFlags = new Dictionary<CG.EntryDetails, bool>();

        /// <summary>
        /// Returns whether the folder lies in a backup tree, computing and caching the answer on
        /// first use, and sets IsBackupFolder on the level where a Backup_Folders child is found.
        /// </summary>
        public static bool RunLocked(this CG.Folder folder, Action waitAction, bool useTimeout = false)
        {
            Func<bool> validate = () =>
            {
                bool isExist;
                // On a cache miss, the search walks from the folder up through ContainingFolder
                // and checks each level's direct subfolders; the first match flags that level and
                // caches true for the starting folder. Example: folder X under P, where P has a
                // Backup_Folders child, flags P and stores backupFlags[X] = true.
                if (!backupFlags.TryGetValue(folder, out isExist))
                {
                    var isFound = false;
                    for (var ancestor = folder; ancestor != null; ancestor = ancestor.ContainingFolder)
                    {
                        // A level without a subfolder list is skipped and the walk goes on upward.
                        if (ancestor.Folders == null) continue;

                        foreach (var item in ancestor.Folders)
                        {
                            // Each subfolder entry is expected to be a FolderRecord with a Kind.
                            var child = item as CG.FolderRecord;
                            if (child.Kind.KindName == "Backup_Folders")
                            {
                                ((CG.EntryDetails)ancestor).IsBackupFolder = true;
                                backupFlags.Add(folder, true);
                                isFound = true; isExist = true;
                                break;
                            }
                        }
                        if (isFound) break;
                    }

                    // A negative result is cached too, so later calls for the same folder skip the
                    // walk.
                    if (!isFound)
                    {
                        backupFlags.Add(folder, false);
                        isExist = false;
                    }
                }
                else if (isExist && folder.Folders != null)
                {
                    // On a cached true, only the folder's own direct children are checked, so
                    // IsBackupFolder is set on the folder itself only if it directly holds a
                    // Backup_Folders child.
                    foreach (var item in folder.Folders)
                    {
                        var child = item as CG.FolderRecord;
                        if (child.Kind.KindName == "Backup_Folders")
                        {
                            ((CG.EntryDetails)folder).IsBackupFolder = true;
                            break;
                        }
                    }
                }
                return isExist;
            };
            bool isResult;

            // Three locking modes: without useTimeout the call blocks until the monitor is free;
            // with a waitAction it retries every 50 ms and runs waitAction between attempts; with
            // no waitAction it waits at most 500 ms.
            if (useTimeout)
            {
                if (waitAction == null)
                {
                    // The finally releases the monitor only when TryEnter acquired it.
                    var lockTaken = Monitor.TryEnter(syncRoot, 500);
                    try { isResult = validate(); }
                    finally { if (lockTaken) Monitor.Exit(syncRoot); }
                }
                else
                {
                    while (!Monitor.TryEnter(syncRoot, 50))
                        waitAction();

                    try { isResult = validate(); }
                    finally { Monitor.Exit(syncRoot); }
                }
            }
            else
            {
                Monitor.Enter(syncRoot);
                try { isResult = validate(); }
                finally { Monitor.Exit(syncRoot); }
            }

            return isResult;
        }

        /// <summary>
        /// Adds or overwrites a folder's cached answer under the same monitor, so the next
        /// RunLocked returns value without searching.
        /// </summary>
        public static void SetBackupFlag(this CG.Folder folder, bool value)
        {
            lock (syncRoot)
            {
                backupFlags[folder] = value;
            }
        }
    }

    public static class ProviderExtensions
    {
        /// <summary>
        /// Lists are keyed by FolderId, so distinct FolderRecord objects with the same id share one
        /// entry.
        /// </summary>
        static Dictionary<string, List<string>> folderLists = new Dictionary<string, List<string>>();
        /// <summary>
        /// A non-null list is stored only when the id has none yet, so the first list stays until a
        /// call with null removes it.
        /// </summary>
        public static void SetFolderList(this CG.FolderRecord folder, List<string> folderList)
        {
            lock (folder)
            {
                if (folderList != null)
                {
                    if (!folderLists.ContainsKey(folder.FolderId))
                        folderLists[folder.FolderId] = folderList;
                }
                else
                {
                    folderLists.Remove(folder.FolderId);
                }
            }
        }

        /// <summary>
        /// Returns the stored list instance itself, so changes made through it are seen by every
        /// later caller; null when none is stored.
        /// </summary>
        public static List<string> GetFolderList(this CG.FolderRecord folder)
        {
            List<string> dataList = null;
            if (folderLists.TryGetValue(folder.FolderId, out dataList))
                return dataList;
            return null;
        }

        public static bool HasFolderList(this CG.FolderRecord folder)
        {
            lock (folder)
            {
                return folderLists.ContainsKey(folder.FolderId);
            }
        }

        /// <summary>
        /// FolderRecord uses the same two-slot weak array as Folder: [0] primary node, [1]
        /// secondary node.
        /// </summary>
        public static XmlNode GetPrimaryNode(this CG.FolderRecord folder)
        {
            var dumbyObj = folder.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[0] as WeakReference).Target as XmlNode;
        }

        public static void SetPrimaryNode(this CG.FolderRecord folder, XmlNode value)
        {
            var dumbyObj = folder.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                folder.CustomData = dumbyObj;
            }
            dumbyObj[0] = new WeakReference(value);
        }

        public static XmlNode GetSecondaryNode(this CG.FolderRecord folder)
        {
            var dumbyObj = folder.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[1] as WeakReference).Target as XmlNode;
        }

        public static void SetSecondaryNode(this CG.FolderRecord folder, XmlNode value)
        {
            var dumbyObj = folder.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                folder.CustomData = dumbyObj;
            }
            dumbyObj[1] = new WeakReference(value);
        }

        /// <summary>
        /// RefItem, FolderGroup and FolderItem keep the node directly in CustomData, strongly
        /// referenced.
        /// </summary>
        public static XmlNode GetPrimaryNode(this CG.RefItem item)
        {
            return item.CustomData == null ? null : item.CustomData as XmlNode;
        }

        public static void SetPrimaryNode(this CG.RefItem item, XmlNode value)
        {
            item.CustomData = value;
        }

        public static XmlNode GetPrimaryNode(this CG.FolderGroup group)
        {
            return group.CustomData == null ? null : group.CustomData as XmlNode;
        }

        public static void SetPrimaryNode(this CG.FolderGroup group, XmlNode value)
        {
            group.CustomData = value;
        }

        public static XmlNode GetPrimaryNode(this CG.FolderItem item)
        {
            return item.CustomData == null ? null : item.CustomData as XmlNode;
        }

        public static void SetPrimaryNode(this CG.FolderItem item, XmlNode value)
        {
            item.CustomData = value;
        }

        /// <summary>
        /// A DomainInfo's two weak slots are [0] primary node and [1] a DriveEntry; this slot is
        /// separate from the drive's owner slot set by SetOwnerFolder, and setting one does not set
        /// the other.
        /// </summary>
        public static XmlNode GetPrimaryNode(this CG.DomainInfo domain)
        {
            var dumbyObj = domain.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[0] as WeakReference).Target as XmlNode;
        }

        public static void SetPrimaryNode(this CG.DomainInfo domain, XmlNode value)
        {
            var dumbyObj = domain.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                domain.CustomData = dumbyObj;
            }
            dumbyObj[0] = new WeakReference(value);
        }

        public static CG.DriveEntry GetSecondaryFolder(this CG.DomainInfo domain)
        {
            var dumbyObj = domain.CustomData as object[];
            return dumbyObj == null ? null : (dumbyObj[1] as WeakReference).Target as CG.DriveEntry;
        }

        public static void SetSecondaryFolder(this CG.DomainInfo domain, CG.DriveEntry value)
        {
            var dumbyObj = domain.CustomData as object[];
            if (dumbyObj == null)
            {
                dumbyObj = new object[2];
                domain.CustomData = dumbyObj;
            }
            dumbyObj[1] = new WeakReference(value);
        }
    }
}
