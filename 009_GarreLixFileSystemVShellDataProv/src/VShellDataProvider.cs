/*
 * Keeps the in-memory entity sets of a folder tree in step with XML elements, and writes two
 * folder property edits back to that XML. Each Load method reconciles the same way. It copies the
 * current set into a missing list and walks the XML elements (or the paths resolved from them).
 * For each one it reuses an entity already in the set, or takes one from the shared EntryStore by
 * id or key, or creates a new one, and strikes every match from missing. Leftovers are flagged
 * IsDeleted and reported in added alongside new entities, and result is then set to Completed.
 * OnItemPropertyChanged works in the opposite direction: it copies changed values into the
 * folder's primary XML node and raises a dirty flag on DataProviderStore. State shared across
 * calls includes the loadingFolders guard, the cached virtual_folders element and the
 * DataContext.SyncRoot lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using ChangeAction = GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeAction;
using FolderGroup = GarreLix.FileSystem.Data.FileSystemVShellDB.FolderGroup;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// Data provider for VShell user and application data sources
    /// </summary>
    public class VShellDataProvider : DataProviderBase
    {
        private XmlNode virtualFoldersNode = null;
        /// <summary>
        /// Set when that lookup found nothing, so later LoadVirtualFolders calls return at once
        /// without searching again; nothing in this class resets it.
        /// </summary>
        private bool virtualFoldersMissing = false;

        /// <summary>
        /// DataContext PropertyChanged event handler
        /// </summary>
        public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is cast to FolderRecord. Changes raised while the folder IsInitializing
            // are ignored, so values assigned during loading neither rewrite the XML nor set a
            // dirty flag.
            var folder = sender as FolderRecord;

            if (folder.IsInitializing)
            {
                return;
            }

            // Only two property names do any work; the other listed names just break, and unlisted
            // names fall through the switch with no effect.
            switch (e.PropertyName)
            {
                case "_860114865":
                    {
                        var element = ProviderExtensions.GetPrimaryNode(folder);

                        // The attribute is created on demand and only written when it is absent or
                        // its text differs from _860114865, so an unchanged value leaves the XML
                        // untouched.
                        var att = element.Attributes["name"];
                        if (att == null || att.Value != ((FolderRecordBase)folder)._860114865)
                        {
                            if (att == null)
                            {
                                att = element.OwnerDocument.CreateAttribute("name");
                                element.Attributes.Append(att);
                            }

                            att.Value = ((FolderRecordBase)folder)._860114865;
                        }

                        // Climbs Parent until a folder with a NodeKind is found, starting at the
                        // changed folder itself; that ancestor's kind decides the dirty flag. The
                        // loop has no null check, so some ancestor must carry a NodeKind.
                        var root = folder;
                        while (root.NodeKind == null)
                        {
                            root = root.Parent;
                        }

                        // These three kinds set SettingsDirty; every other kind sets
                        // VirtualFoldersDirty instead.
                        if ((root.NodeKind.KindName == "Remote_Domains" ||
                            root.NodeKind.KindName == "access_security" ||
                            root.NodeKind.KindName == "AccessToken_Folders"))
                        {
                            if (root.NodeKind.KindName == "Remote_Domains")
                            {
                                // For Remote_Domains, each drive in the root's LookupRoot is
                                // checked, and those whose owner container belongs to a folder
                                // with the changed folder's FolderId are passed to
                                // DataContext.RefreshDrive.
                                var lookup = root.LookupRoot;
                                foreach (DriveEntry drive in lookup.Drives)
                                {
                                    var owner = VirtualFolderExtensions.GetOwnerFolder(drive).Container.Folder;

                                    // Ownership is compared by FolderId, not by object reference.
                                    if (((FolderRecordBase)owner).FolderId == ((FolderRecordBase)folder).FolderId)
                                    {
                                        DataContext.RefreshDrive(drive);
                                    }
                                }
                            }

                            DataProviderStore.SettingsDirty = true;
                        }
                        else
                        {
                            DataProviderStore.VirtualFoldersDirty = true;
                        }
                    }
                    break;
                // Same steps as the case above, but mirroring _1537474387 into the "display_name"
                // attribute, with the same ancestor walk and dirty-flag choice.
                case "_1537474387":
                    {
                        var element = ProviderExtensions.GetPrimaryNode(folder);

                        var att = element.Attributes["display_name"];
                        if (att == null || att.Value != ((FolderRecordBase)folder)._1537474387)
                        {
                            if (att == null)
                            {
                                att = element.OwnerDocument.CreateAttribute("display_name");
                                element.Attributes.Append(att);
                            }

                            att.Value = ((FolderRecordBase)folder)._1537474387;
                        }

                        var root = folder;
                        while (root.NodeKind == null)
                        {
                            root = root.Parent;
                        }

                        if ((root.NodeKind.KindName == "Remote_Domains" ||
                            root.NodeKind.KindName == "access_security" ||
                            root.NodeKind.KindName == "AccessToken_Folders"))
                        {
                            if (root.NodeKind.KindName == "Remote_Domains")
                            {
                                var lookup = root.LookupRoot;
                                foreach (DriveEntry drive in lookup.Drives)
                                {
                                    var owner = VirtualFolderExtensions.GetOwnerFolder(drive).Container.Folder;

                                    if (((FolderRecordBase)owner).FolderId == ((FolderRecordBase)folder).FolderId)
                                    {
                                        DataContext.RefreshDrive(drive);
                                    }
                                }
                            }

                            DataProviderStore.SettingsDirty = true;
                        }
                        else
                        {
                            DataProviderStore.VirtualFoldersDirty = true;
                        }
                    }
                    break;
                // These names are recognised but need no write-back.
                case "_380215588":
                    break;
                case "_1800041906":
                    break;
                case "Score":
                    break;
                case "_2055796050":
                    break;
                case "__2045281002":
                    break;
            }
        }

        /// <summary>
        /// Rebuilds node's child folder set from the XML children of its primary node. The element
        /// name comes from the nearest kind: "site_zone" under Remote_Domains, "folder" otherwise.
        /// </summary>
        public override void LoadChildFolders(FolderRecord node, EntitySet<FolderRecord> entities, List<FolderRecord> added, ref HandlingResult result)
        {
            Action syncZones = () =>
                {
                    // Starts as every current child; each child matched to an XML element is
                    // struck off, and whatever remains at the end is flagged deleted.
                    List<FolderRecord> missing = new List<FolderRecord>(entities);

                    // Kind comes from node itself or the nearest ancestor with a NodeKind; as in
                    // the property handler, such an ancestor must exist or the walk fails on a
                    // null Parent.
                    var kind = node.NodeKind;
                    var kindOwner = node;
                    while (kind == null)
                    {
                        kindOwner = kindOwner.Parent;
                        kind = kindOwner.NodeKind;
                    }

                    XmlNode element = ProviderExtensions.GetPrimaryNode(node);

                    // With no primary node nothing changes, not even the flagging of missing
                    // children, yet result is still set to Completed below.
                    if (element != null)
                    {
                        XmlNodeList folderNodes = element.SelectNodes(kind.KindName == "Remote_Domains" ? "site_zone" : "folder");
                        foreach (XmlNode folderNode in folderNodes)
                        {
                            // The id and name attributes are read without null checks, so every
                            // matched element must carry both.
                            string id = folderNode.Attributes["id"].Value;

                            string name = folderNode.Attributes["name"].Value;

                            // SingleOrDefault throws if two children in the set share a FolderId,
                            // so ids must be unique within one parent.
                            FolderRecord child = entities.Where(f => ((FolderRecordBase)f).FolderId == id).SingleOrDefault();

                            // A child that is absent or flagged deleted is replaced. A deleted one
                            // is first taken out of both entities and missing.
                            if (child == null || child.IsDeleted)
                            {
                                bool isAttached = child != null;
                                if (isAttached)
                                {
                                    entities.Remove(child);
                                    missing.Remove(child);
                                }

                                // Order matters: a deleted child that was in the set always gets a
                                // fresh instance. Otherwise the global FoldersById cache is tried
                                // and its entry reused only if not deleted. Only fresh instances
                                // are reported in added; a reused cached child is just put into
                                // entities.
                                if (isAttached ||
                                    !FileSystemVShellDataContext.EntryStore.FoldersById.TryGetValue(id, out child) ||
                                    child.IsDeleted)
                                {
                                    //Create new instance
                                    child = new FolderRecord();
                                    // Both _860114865 and _1537474387 of the new child start from
                                    // the same name attribute, and ParentFolderId copies node's
                                    // FolderId.
                                    child.IsAttached = true;

                                    ((FolderRecordBase)child).FolderId = id;
                                    ((FolderRecordBase)child).ParentFolderId = ((FolderRecordBase)node).FolderId;

                                    ((FolderRecordBase)child)._860114865 = name;
                                    ((FolderRecordBase)child)._1537474387 = name;
                                    child.Parent = node;

                                    // Links the child to its XML element, so GetPrimaryNode on it
                                    // returns folderNode for later loads and for
                                    // OnItemPropertyChanged.
                                    ProviderExtensions.SetPrimaryNode(child, folderNode);

                                    added.Add(child);
                                }

                                entities.Add(child);
                            }
                            else
                            {
                                missing.Remove(child);
                            }

                            // Clears the flag on whichever instance ended up in the set, so a
                            // listed child never stays marked deleted.
                            if (child.IsDeleted)
                            {
                                child.IsDeleted = false;
                            }
                        }

                        //remove non-exist items
                        foreach (FolderRecord item in missing)
                        {
                            // Leftovers are not removed from entities. They are only flagged and
                            // reported through added, so callers see additions and removals in one
                            // list.
                            item.IsDeleted = true;
                            added.Add(item);
                        }
                    }
                };

            // On the UI dispatcher thread the sync runs without the lock; from any other thread it
            // runs under DataContext.SyncRoot.
            if (FileSystemContextBase.UIDispatcher.CheckAccess())
            {
                syncZones();
            }
            else
            {
                lock (DataContext.SyncRoot)
                {
                    syncZones();
                }
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Guard for LoadRootFolders. Once a node is recorded here, later calls for it return
        /// Completed at once; nothing in this class removes entries, so each node's containers load
        /// once per provider instance.
        /// </summary>
        private Dictionary<FolderRecord, bool> loadingFolders = new Dictionary<FolderRecord, bool>();

        /// <summary>
        /// Rebuilds node's ChangeCategory set from "sources/ref" elements whose container attribute
        /// is 'false'. Matching is by file key and FolderId.
        /// </summary>
        public override void LoadSourceFiles(FolderRecord node,
            EntitySet<ChangeCategory> entities,
            List<ChangeCategory> added,
            ref HandlingResult result)
        {
            // Every current entry starts as missing and is struck off when its file is found
            // again.
            var missing = new List<ChangeCategory>(entities);

            string[] paths;
            var element = ProviderExtensions.GetPrimaryNode(node);
            if (element != null)
            {
                var refNodes = element.SelectNodes("sources/ref[@container='false']");
                var found = new List<string>();
                foreach (XmlNode refNode in refNodes)
                {
                    try
                    {
                        var uri = new Uri(refNode.Attributes["url"].Value);
                        if (uri.IsFile) found.Add(uri.LocalPath);
                    }
                    catch
                    {
                        Debug.WriteLine(refNode.Attributes["url"].Value + " is not a valid uri. Ignored.");
                    }

                }
                paths = found.ToArray();
            }
            else
            {
                paths = new string[] { };
            }

            foreach (var path in paths)
            {
                // Blank or whitespace-only paths are skipped.
                if (string.IsNullOrEmpty(path) || path.Trim() == "")
                    continue;

                var isNew = false;

                // ResolveFile returns null when the file cannot be resolved. If it also set isNew,
                // the method returns at once: result is not assigned, later paths are not
                // processed and no missing entries are flagged. Otherwise only this path is
                // skipped.
                var source = DataContext.ResolveFile(node, path, ref isNew);

                if (source == null)
                {
                    if (isNew)
                        return;

                    continue;
                }

                // Same file key and FolderId identify one entry; SingleOrDefault throws on
                // duplicates.
                var entry =
                    entities.Where(c => c.FileKey == ((FileFields)source).FileKey &&
                            c.FolderId == ((FolderRecordBase)node).FolderId).SingleOrDefault();

                // An attached deleted entry is removed and, because the cache lookup in the else
                // branch is skipped, is always replaced by a new one below. An entry not in the
                // set is first looked for among non-deleted EntryStore.SourceFiles.
                if (entry == null || entry.IsDeleted)
                {
                    var isAttached = entry != null;
                    if (isAttached)
                    {
                        entities.Remove(entry);
                        missing.Remove(entry);
                    }
                    else
                    {
                        entry =
                            FileSystemVShellDataContext.EntryStore.SourceFiles.Where(c => c.FileKey == ((FileFields)source).FileKey &&
                                    c.FolderId == ((FolderRecordBase)node).FolderId && !c.IsDeleted).SingleOrDefault();
                    }

                    if (entry == null || entry.IsDeleted)
                    {
                        //Create new instance
                        entry = new ChangeCategory();

                        entry.IsLoaded = true;
                        entry.IsAttached = true;

                        // Each new entry gets a fresh GUID, so its id never depends on the file
                        // path.
                        entry.EntryId = Guid.NewGuid().ToString();

                        entry.FileKey = ((FileFields)source).FileKey;

                        entry.FolderId = ((FolderRecordBase)node).FolderId;

                        entry.SourceFile = source;

                        entry.Folder = node;

                        added.Add(entry);
                    }

                    entities.Add(entry);
                }
                else
                {
                    missing.Remove(entry);
                }
            }

            //remove non-exist items
            foreach (ChangeCategory item in missing)
            {
                item.IsDeleted = true;
                added.Add(item);
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Rebuilds node's ContainerEntry set. Paths come from one of four sources chosen by
        /// NodeKind. Special_Folders gives one special folder path. Remote_Domains gives domain
        /// ids. Application_Named_Folders gives one application data path. Any other kind gives
        /// "sources/ref" elements with container='true'.
        /// </summary>
        public override void LoadRootFolders(FolderRecord node,
            EntitySet<ContainerEntry> entities,
            List<ContainerEntry> added,
            ref HandlingResult result)
        {
            //to avoid recursion because of file system watcher changes
            lock (DataContext.SyncRoot)
            {
                // Checking and recording the node under the same lock means a second call that
                // arrives during or after the first, from any thread, returns at once.
                if (loadingFolders.ContainsKey(node))
                {
                    result = HandlingResult.Completed;
                    return;
                }

                loadingFolders[node] = true;
            }

            var missing = new List<ContainerEntry>(entities);

            string[] paths;
            // Maps a domain id to its element. It is filled only for Remote_Domains, and a path
            // found in it is later treated as a domain id rather than as a file system path.
            Dictionary<string, XmlNode> domainNodes = new Dictionary<string, XmlNode>();

            if (node.NodeKind != null && node.NodeKind.KindName == "Special_Folders")
            {
                // _860114865 must be an Environment.SpecialFolder member name; Enum.Parse is
                // case-sensitive here and throws otherwise. A folder that does not exist on the
                // machine yields a blank path, which the loop below skips.
                paths = new string[] { Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), ((FolderRecordBase)node)._860114865)) };
            }
            else if (node.NodeKind != null && node.NodeKind.KindName == "Remote_Domains")
            {
                XmlNodeList domainList = ProviderExtensions.GetPrimaryNode(node).SelectNodes("domain");
                List<string> ids = new List<string>();
                foreach (XmlNode domainNode in domainList)
                {
                    var id = domainNode.Attributes["id"].Value;
                    domainNodes[id] = domainNode;
                    ids.Add(id);
                }
                paths = ids.ToArray();
            }
            else if (node.NodeKind != null && node.NodeKind.KindName == "Application_Named_Folders")
            {
                FolderKind kind;
                // Unparseable names and kinds other than the two handled give no paths, so every
                // existing container of the node ends flagged deleted.
                if (!Enum.TryParse<FolderKind>(((FolderRecordBase)node)._860114865, out kind))
                {
                    paths = new string[] { };
                }
                else
                {
                    switch (kind)
                    {
                        case FolderKind.MobileAppDataPath:
                            paths = new string[] { FileSystemContextBase.MobileAppDataPath };
                            break;
                        case FolderKind.LocalAppDataPath:
                            paths = new string[] { FileSystemContextBase.LocalAppDataPath };
                            break;
                        default:
                            paths = new string[] { };
                            break;
                    }
                }
            }
            else
            {
                var element = ProviderExtensions.GetPrimaryNode(node);
                if (element != null)
                {
                    XmlNodeList refNodes = element.SelectNodes("sources/ref[@container='true']");
                    List<string> found = new List<string>();
                    foreach (XmlNode refNode in refNodes)
                    {
                        try
                        {
                            var url = refNode.Attributes["url"].Value;

                            // With a LookupRoot, the url is treated as relative. It is joined to
                            // every container path of every child folder of LookupRoot, through
                            // each domain's SubPath. Example: Path "/srv/a", SubPath "x", url
                            // "/logs" gives "/srv/a/x/logs"; an empty SubPath gives "/srv/a/logs".
                            // One ref can therefore yield many paths.
                            if (node.LookupRoot != null)
                            {
                                foreach (FolderRecord childFolder in node.LookupRoot.ChildFolders)
                                {
                                    foreach (ContainerEntry container in childFolder.Containers)
                                    {
                                        var basePath = container.Path;

                                        foreach (DomainInfo domain in container.Domains)
                                        {
                                            if (!string.IsNullOrEmpty(domain.SubPath))
                                            {
                                                found.Add(basePath + "/" + domain.SubPath + "/" + url.TrimStart('/'));
                                            }
                                            else
                                            {
                                                found.Add(basePath + "/" + url.TrimStart('/'));
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a LookupRoot, the url must be an absolute file URI;
                                // anything else is logged or dropped as in LoadSourceFiles.
                                var uri = new Uri(url);
                                if (uri.IsFile) found.Add(uri.LocalPath);
                            }
                        }
                        catch
                        {
                            Debug.WriteLine(refNode.Attributes["url"].Value + " is not a valid uri. Ignored.");
                        }

                    }
                    paths = found.ToArray();
                }
                else
                {
                    paths = new string[] { };
                }
            }

            foreach (var path in paths)
            {
                if (string.IsNullOrEmpty(path) || path.Trim() == "")
                    continue;

                Folder folder = null;
                XmlNode domainNode;

                // Paths not in domainNodes are resolved to a Folder under SyncRoot. An unresolved
                // path is skipped, unless ResolveFolder set abort, which ends the whole load
                // without assigning result.
                if (!domainNodes.TryGetValue(path, out domainNode))
                {
                    domainNode = null;

                    bool abort = false;
                    lock (DataContext.SyncRoot)
                    {
                        folder = DataContext.ResolveFolder(node, path, ref abort);
                    }

                    if (folder == null && domainNode == null)
                    {
                        if (abort)
                            return;

                        continue;
                    }
                }

                // Domain entries are identified by the domain id as EntryId; other entries by the
                // folder's PathKey together with node's FolderId.
                string id = domainNode == null ? null : path;

                var entry = domainNode == null ?
                    entities.Where(c => (folder == null && c.PathKey == null || folder != null && c.PathKey == ((EntryDetails)folder).PathKey)
                        && c.FolderId == ((FolderRecordBase)node).FolderId).SingleOrDefault() : entities.Where(c => c.EntryId == id).SingleOrDefault();

                if (entry == null || entry.IsDeleted)
                {
                    var isAttached = entry != null;
                    if (isAttached)
                    {
                        entities.Remove(entry);
                        missing.Remove(entry);
                    }
                    else
                    {
                        // For a non-domain entry the lookup is among non-deleted
                        // EntryStore.Containers by PathKey and FolderId. For a domain entry it is
                        // ContainersById, whose result may still be deleted and is then replaced
                        // below.
                        if (domainNode == null)
                        {
                            entry =
                                FileSystemVShellDataContext.EntryStore.Containers.Where(c => (folder == null && c.PathKey == null || folder != null && c.PathKey == ((EntryDetails)folder).PathKey)
                                    && c.FolderId == ((FolderRecordBase)node).FolderId && !c.IsDeleted).SingleOrDefault();
                        }
                        else if (!FileSystemVShellDataContext.EntryStore.ContainersById.TryGetValue(id, out entry))
                        {
                            entry = null;
                        }
                    }

                    if (entry == null || entry.IsDeleted)
                    {
                        //Create new instance
                        entry = new ContainerEntry();

                        entry.IsLoaded = true;
                        entry.IsAttached = true;

                        // A domain entry keeps the domain id as EntryId and takes its name and
                        // path attributes, which must be present; other entries get a fresh GUID.
                        if (domainNode != null)
                        {
                            entry.EntryId = id;
                            entry.Name = domainNode.Attributes["name"].Value;
                            entry.Path = domainNode.Attributes["path"].Value;
                        }
                        else
                        {
                            entry.EntryId = Guid.NewGuid().ToString();
                        }

                        if (folder != null)
                        {
                            entry.PathKey = ((EntryDetails)folder).PathKey;

                            entry.Directory = folder;
                        }

                        entry.FolderId = ((FolderRecordBase)node).FolderId;

                        entry.Folder = node;

                        // Only domain entries are linked to their XML element.
                        if (domainNode != null)
                            VirtualFolderExtensions.SetPrimaryNode(entry, domainNode);

                        added.Add(entry);
                    }

                    entities.Add(entry);
                }
                else
                {
                    missing.Remove(entry);
                }
            }

            //remove non-exist items
            foreach (ContainerEntry item in missing)
            {
                item.IsDeleted = true;
                added.Add(item);
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Rebuilds node's FolderGroup set from "backup_stores/domain" elements, matched by
        /// DomainId and FolderId. Without a primary node it returns before assigning result.
        /// </summary>
        public override void LoadBackupStores(FolderRecord node,
            EntitySet<FolderGroup> entities,
            List<FolderGroup> added,
            ref HandlingResult result)
        {
            if (ProviderExtensions.GetPrimaryNode(node) == null)
                return;

            var missing = new List<FolderGroup>(entities);

            XmlNodeList domainList = ProviderExtensions.GetPrimaryNode(node).SelectNodes(@"backup_stores/domain");
            foreach (XmlNode domainNode in domainList)
            {
                var id = domainNode.Attributes["id"].Value;

                var store =
                    entities.Where(g => ((HostRecordBase)g).DomainId == id &&
                            ((HostRecordBase)g).FolderId == ((FolderRecordBase)node).FolderId).SingleOrDefault();

                if (store == null || store.IsDeleted)
                {
                    var isAttached = store != null;
                    if (isAttached)
                    {
                        entities.Remove(store);
                        missing.Remove(store);
                    }
                    else
                    {
                        // The fallback lookup is among non-deleted EntryStore.FolderGroups with
                        // the same DomainId and FolderId.
                        store =
                            FileSystemVShellDataContext.EntryStore.FolderGroups.Where(g => ((HostRecordBase)g).DomainId == id &&
                                    ((HostRecordBase)g).FolderId == ((FolderRecordBase)node).FolderId && !g.IsDeleted).SingleOrDefault();
                    }

                    if (store == null)
                    {
                        //Create new instance
                        store = new FolderGroup();

                        store.IsLoaded = true;
                        store.IsAttached = true;

                        ((HostRecordBase)store).DomainId = id;

                        ((HostRecordBase)store).FolderId = ((FolderRecordBase)node).FolderId;

                        store.Folder = node;

                        ((HostRecordBase)store).HostName = domainNode.Attributes["name"] != null ?
                            domainNode.Attributes["name"].Value : Environment.MachineName;

                        ((HostRecordBase)store).StoreType = ReservedNames.BackupStoreTypes.Where(d =>
                            d == domainNode.Attributes["type"].Value).SingleOrDefault();

                        // Links the new store to its domain element.
                        ProviderExtensions.SetPrimaryNode(store, domainNode);

                        added.Add(store);
                    }

                    entities.Add(store);
                }
                else
                {
                    missing.Remove(store);
                }
            }

            //remove non-exist items
            foreach (FolderGroup item in missing)
            {
                item.IsDeleted = true;
                added.Add(item);
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Loads the notes owned by node: the first "notes" element under the virtual_folders
        /// category whose ownerId equals node's FolderId, with one note per "item" child, keyed by
        /// id.
        /// </summary>
        public override void LoadVirtualFolders(FolderRecord node,
            EntitySet<ChecklistNoteBase>
            entities, List<ChecklistNoteBase> added, ref HandlingResult result)
        {
            // Returns without assigning result when FoldersXml is absent or the category was found
            // missing earlier.
            if (DataContext.FoldersXml == null || virtualFoldersMissing)
                return;

            if (virtualFoldersNode == null)
            {
                virtualFoldersNode =
                    DataContext.FoldersXml.DocumentElement.SelectSingleNode("category[@id='virtual_folders']");
                virtualFoldersMissing = (virtualFoldersNode == null);
            }

            if (!virtualFoldersMissing)
            {
                var missing = new List<ChecklistNoteBase>(entities);

                var notesNode = FindByAttribute(virtualFoldersNode, "notes", "ownerId", ((FolderRecordBase)node).FolderId);

                // Attached as node's secondary node even when null, so a node whose notes element
                // is gone is left with none.
                ProviderExtensions.SetSecondaryNode(node, notesNode);

                if (notesNode != null)
                {
                    XmlNodeList itemNodes = notesNode.SelectNodes("item");
                    foreach (XmlNode itemNode in itemNodes)
                    {
                        var id = itemNode.Attributes["id"].Value;

                        var note =
                            entities.Where(n => n.ItemId == id)
                            .SingleOrDefault();

                        if (note == null || note.IsDeleted)
                        {
                            var itemRemoved = note != null;
                            if (itemRemoved)
                            {
                                entities.Remove(note);
                                missing.Remove(note);
                            }

                            // As with child folders: a deleted note that was in the set always
                            // gets a fresh instance; otherwise a live note from NotesById is
                            // reused and is not reported in added.
                            if (itemRemoved ||
                                !FileSystemVShellDataContext.EntryStore.NotesById.TryGetValue(id, out note) ||
                                note.IsDeleted)
                            {
                                //Create new instance
                                note =
                                    new ChecklistNoteBase();

                                note.IsAttached = true;
                                note.IsLoaded = true;

                                // ReadNoteFromXml fills the note from its item element, including
                                // the OwnerName used to resolve the owner below.
                                NoteXmlMapper.ReadNoteFromXml(itemNode, note);

                                note.FolderId = ((FolderRecordBase)node).FolderId;

                                note.Folder = node;

                                // The owner is looked up first in AccountDomains by OwnerName;
                                // only when absent is DataContext.GetAccountByName asked.
                                DomainEntity account;
                                if (!FileSystemVShellDataContext.EntryStore.AccountDomains.
                                    TryGetValue(note.OwnerName,
                                    out account))
                                {
                                    account = DataContext.GetAccountByName((ScriptibleEntity)node, note.OwnerName);
                                }

                                note.Owner = account;

                                // Links the note to its item element.
                                FolderNodeExtensions.SetNode(note, itemNode);

                                added.Add(note);
                            }

                            entities.Add(note);
                        }
                        else
                        {
                            missing.Remove(note);
                            if (note.IsDeleted)
                            {
                                note.IsDeleted = false;
                            }
                        }
                    }

                    //remove non-exist items
                    foreach (ChecklistNoteBase item in missing)
                    {
                        item.IsDeleted = true;
                        added.Add(item);
                    }

                    // Result is set only when the virtual_folders category exists.
                    result = HandlingResult.Completed;
                }
            }
        }

        /// <summary>
        /// Rebuilds node's RefItem set from "access" elements. Each element names an access token
        /// by refId, and entries are matched by FolderId and the token's TokenId.
        /// </summary>
        public override void LoadAccesses(FolderRecord node,
            EntitySet<RefItem> entities,
            List<RefItem> added,
            ref HandlingResult result)
        {
            var element = ProviderExtensions.GetPrimaryNode(node);
            if (element != null)
            {
                var missing = new List<RefItem>(entities);

                XmlNodeList accessNodes = element.SelectNodes(@"access");
                foreach (XmlNode accessNode in accessNodes)
                {
                    var refId = accessNode.Attributes["refId"].Value;

                    AssociatedEntity token;

                    // A live cached token is used when present. Otherwise the token element is
                    // searched by id among all access_token descendants of access_security in
                    // RootDocument, and handed to GetOrCreateFile.
                    if (!FileSystemVShellDataContext.EntryStore.AccessTokensById.TryGetValue(refId, out token) || token.IsDeleted)
                    {
                        var securityNode = DataContext.RootDocument.DocumentElement.SelectSingleNode("access_security");
                        var tokenNode = FindByAttribute(securityNode, ".//access_token", "id", refId);
                        token = DataContext.GetOrCreateFile(node, tokenNode);
                    }

                    RefItem access
                    = entities.Where(r => r.FolderId == ((FolderRecordBase)node).FolderId &&
                            r.TokenId == token.TokenId).SingleOrDefault();

                    if (access == null || access.IsDeleted)
                    {
                        var isAttached = access != null;
                        if (isAttached)
                        {
                            entities.Remove(access);
                            missing.Remove(access);
                        }
                        else
                        {
                            // The fallback lookup is among non-deleted EntryStore.Accesses for the
                            // same folder and token.
                            access =
                            FileSystemVShellDataContext.EntryStore.Accesses.
                            Where(r => r.FolderId == ((FolderRecordBase)node).FolderId &&
                                    r.TokenId == token.TokenId &&
                                    !r.IsDeleted).SingleOrDefault();
                        }

                        if (access == null)
                        {
                            // The role is matched case-insensitively by lowercasing both names.
                            // With no match, RoleId and Role stay unset on the new access.
                            IRole role =
                                FileSystemVShellDataContext.EntryStore.Roles.
                                    Where(d => d.RoleName.ToLower() ==
                                    accessNode.Attributes["role"].Value.ToLower()).SingleOrDefault();

                            //Create new instance
                            access =
                                new RefItem();

                            access.AccessId = Guid.NewGuid().ToString();
                            access.IsLoaded = true;
                            access.IsAttached = true;
                            access.FolderId = ((FolderRecordBase)node).FolderId;
                            access.Folder = node;

                            // TokenId is taken from the element's refId, while matching above used
                            // token.TokenId.
                            access.TokenId = refId;
                            access.Token = token;
                            access.IsEnabled = true;

                            if (role != null)
                            {
                                access.RoleId = role.RoleId;
                                access.Role = role;
                            }

                            // Links the new access to its access element.
                            ProviderExtensions.SetPrimaryNode(access, accessNode);

                            added.Add(access);
                        }

                        entities.Add(access);
                    }
                    else
                    {
                        missing.Remove(access);
                    }
                }
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Normal per-folder token load; tokens no longer in the XML are flagged deleted.
        /// </summary>
        public override void LoadAccessTokens(FolderRecord node,
            EntitySet<AssociatedEntity>
            entities, List<AssociatedEntity> added, ref HandlingResult result)
        {
            LoadAccessTokensCore(node, entities, added,
                true, ref result);
        }

        /// <summary>
        /// Rebuilds access tokens from node's "access_token" elements, keyed by id. removeMissing
        /// decides whether unmatched tokens already in entities are flagged deleted.
        /// </summary>
        private void LoadAccessTokensCore(FolderRecord node,
            EntitySet<AssociatedEntity>
            entities, List<AssociatedEntity> added,
            bool removeMissing, ref HandlingResult result)
        {
            var element = ProviderExtensions.GetPrimaryNode(node);
            if (element != null)
            {
                XmlNodeList tokenNodes = element.SelectNodes("access_token");
                var missing = new List<AssociatedEntity>(entities);

                // Every token created below gets the first ChangeAction and the current account.
                // Both are read once before the loop, even when no token ends up created.
                ChangeAction action = FileSystemVShellDataContext.EntryStore.ChangeActions.First();
                DomainEntity account = FileSystemVShellDataContext.EntryStore.AccountDomains[DataContext.CurrentAccountId];

                foreach (XmlNode tokenNode in tokenNodes)
                {
                    var id = tokenNode.Attributes["id"].Value;

                    var token =
                        entities.Where(t => t.TokenId == id)
                        .SingleOrDefault();

                    if (token == null || token.IsDeleted)
                    {
                        var itemRemoved = token != null;
                        if (itemRemoved)
                        {
                            entities.Remove(token);
                            missing.Remove(token);
                        }

                        // A deleted token that was in the set always gets a fresh instance;
                        // otherwise a live token from AccessTokensById is reused without being
                        // reported in added.
                        if (itemRemoved ||
                            !FileSystemVShellDataContext.EntryStore.AccessTokensById.TryGetValue(id, out token) ||
                            token.IsDeleted)
                        {
                            //Create new instance
                            token =
                                new AssociatedEntity();

                            // ReadGroup fills the new token from its XML element before owner,
                            // action and folder are assigned.
                            DataContext.ReadGroup(tokenNode, token);

                            token.OwnerAccountId = account.AccountId;
                            token.Owner = account;

                            token.ActionId = action.ActionId;
                            token.Action = action;

                            token.OwnerFolderId = ((FolderRecordBase)node).FolderId;
                            token.Folder = node;

                            added.Add(token);
                        }

                        entities.Add(token);
                    }
                    else
                    {
                        missing.Remove(token);
                    }
                }

                // The recursive load passes false. Tokens gathered from many folders share one
                // set, so a token absent from one folder's XML must not be flagged deleted.
                if (removeMissing)
                {
                    //remove non-exist items
                    foreach (AssociatedEntity item in missing)
                    {
                        item.IsDeleted = true;
                        added.Add(item);
                    }
                }
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Gathers the access tokens of node and all its descendants into one set.
        /// </summary>
        public override void LoadAccessTokensForNode(FolderRecord node,
            EntitySet<AssociatedEntity> entities, List<AssociatedEntity> added, ref HandlingResult result)
        {
            LoadAccessTokensRecursive(node, node, entities, added,
                ref result);
        }

        /// <summary>
        /// Depth-first walk. It first loads node's own tokens without flagging missing ones, then
        /// syncs node.ChildFolders from XML, then recurses into every child. root is passed down
        /// unchanged, and result is overwritten by each call, ending Completed.
        /// </summary>
        private void LoadAccessTokensRecursive(FolderRecord root,
            FolderRecord node,
            EntitySet<AssociatedEntity> entities,
            List<AssociatedEntity> added,
            ref HandlingResult result)
        {
            LoadAccessTokensCore(node, entities, added,
                false, ref result);

            List<FolderRecord> childrenAdded =
                new List<FolderRecord>();

            // Syncing children first makes ChildFolders match the XML before recursion. Children
            // flagged deleted by that sync stay in ChildFolders and are still visited.
            LoadChildFolders(node, node.ChildFolders, childrenAdded,
                ref result);

            foreach (var child in node.ChildFolders)
            {
                LoadAccessTokensRecursive(root, child, entities, added, ref result);
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Loads contents by the nearest kind, climbing Parent until a NodeKind is found or the
        /// chain ends. Virtual_Folders loads linked folders in parallel;
        /// Data_Proc_ApplicationSet_Folders loads application files listed in ConfigDocument. Any
        /// other kind only sets result.
        /// </summary>
        public override void LoadVirtualFolderContents(FolderRecord node,
            EntitySet<ChangeSourceContext> entities,
            List<ChangeSourceContext> added,
            ref HandlingResult result)
        {
            var kindOwner = node;
            var kind = node.NodeKind;
            while (kind == null)
            {
                kindOwner = kindOwner.Parent;
                if (kindOwner == null)
                    break;

                kind = kindOwner.NodeKind;
            }

            if (kind != null && kind.KindName == "Virtual_Folders")
            {
                long totalBytes = 0;
                int completedCount = 0;
                // A new event is created on each Virtual_Folders load and signalled from the merge
                // step.
                exitEvent = new AutoResetEvent(false);
                var syncRoot = new object();
                var files = new List<Folder>();

                // Duplicates and folders nested inside another linked folder are dropped, so only
                // the outermost of nested folders is loaded.
                CollectTopLevelFiles(node.LinkedFiles, files);

                // Each worker fills its own thread-local LoadBatch without locking. The merge step
                // then adds each batch's items to added and its bytes to totalBytes under
                // syncRoot. Parallel.ForEach returns only after every merge, so TotalSize below
                // sees the full sum.
                Parallel.ForEach<Folder, LoadBatch>(files, () => new LoadBatch(),
                    (file, loopState, batch) =>
                        {
                            HandlingResult loadResult = HandlingResult.None;
                            file.Provider.LoadContents(file, entities, batch.Folders,
                                ref loadResult);

                            // TotalSize is nullable and read with Value. Example: top-level
                            // folders of 100 and 250 bytes make TotalSize 350.
                            batch.TotalBytes += ((EntryDetails)file).TotalSize.Value;
                            return batch;

                        },
                        (batch) =>
                        {
                            lock (syncRoot)
                            {
                                foreach (var item in batch.Folders)
                                    added.Add(item);

                                totalBytes += batch.TotalBytes;

                                completedCount++;
                                if (completedCount == files.Count)
                                    exitEvent.Set();
                            }
                        });

                ((FolderRecordBase)node).TotalSize = totalBytes;
            }
            else if (kind != null && kind.KindName == "Data_Proc_ApplicationSet_Folders")
            {
                // Nothing changes when ConfigDocument is absent, not even the flagging of missing
                // entries.
                if (DataContext.ConfigDocument != null)
                {
                    List<ChangeSourceContext> missing =
                        new List<ChangeSourceContext>(entities);

                    XmlNodeList appNodes =
                        DataContext.ConfigDocument.DocumentElement.SelectNodes(@"data_proc_applications/application");

                    long totalBytes = 0;

                    foreach (XmlNode appNode in appNodes)
                    {
                        // Each application element must contain an app_path child. The text is
                        // trimmed, and paths to files that do not exist are skipped, so their
                        // entries remain in missing and are flagged deleted.
                        var appPath = appNode.SelectSingleNode(@"app_path").InnerText.Trim();
                        if (!File.Exists(appPath))
                            continue;

                        bool isNew = false;
                        var entry = DataContext.ResolveFile(node, appPath, ref isNew);
                        // Only entries ResolveFile reports as already known are added to the set
                        // and counted in the size. Example: two known apps of 10 and 20 bytes give
                        // TotalSize 30.
                        if (!isNew)
                        {
                            if (!(entities.Contains(entry)))
                                entities.Add(entry);

                            totalBytes = totalBytes + ((FileFields)entry).Length;
                        }

                        missing.Remove(entry);
                    }

                    //size data
                    ((FolderRecordBase)node).TotalSize = totalBytes;

                    //remove non-exist items
                    foreach (ChangeSourceContext item in missing)
                    {
                        item.IsDeleted = true;
                        added.Add(item);
                    }
                }
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Two passes over the linked folders. The first keeps the first folder seen for each
        /// PathKey. The second keeps only folders whose ContainingFolder chain contains no other
        /// kept folder. Example: A, A/B, C, A gives distinct A, A/B, C and top level A, C.
        /// </summary>
        private void CollectTopLevelFiles(List<Folder> source, List<Folder> topLevel)
        {
            List<Folder> distinct =
                new List<Folder>();

            foreach (var file in source)
            {
                var current = file;
                // current is a fresh variable per iteration for the lambda to capture; folders are
                // compared by PathKey, not by reference.
                if (!distinct.Where(f => ((EntryDetails)f).PathKey == ((EntryDetails)current).PathKey).Any())
                {
                    distinct.Add(file);
                }
            }

            // Compares every kept folder with every other, so the work grows with the square of
            // the count.
            for (int i = 0; i < distinct.Count; i++)
            {
                var hasAncestor = false;

                for (int j = 0; j < distinct.Count; j++)
                {
                    if (i == j)
                        continue;

                    if (IsAncestorOf(distinct[j], distinct[i]))
                    {
                        hasAncestor = true;
                        break;
                    }
                }

                if (!hasAncestor)
                {
                    topLevel.Add(distinct[i]);
                }
            }
        }

        /// <summary>
        /// Walks up from the folder's ContainingFolder, so the folder never counts as its own
        /// ancestor; ancestry is decided by PathKey equality, not by reference.
        /// </summary>
        private bool IsAncestorOf(Folder ancestor, Folder file)
        {
            Folder parent = file.ContainingFolder;
            while (parent != null)
            {
                if (((EntryDetails)parent).PathKey == ((EntryDetails)ancestor).PathKey)
                {
                    return true;
                }

                parent = parent.ContainingFolder;
            }

            return false;
        }

        /// <summary>
        /// Returns the first node under the xpath whose attribute exactly equals value, or null.
        /// Nodes without attributes, such as text nodes, are skipped. parent must not be null.
        /// </summary>
        private static XmlNode FindByAttribute(XmlNode parent, string xpath, string attributeName, string value)
        {
            foreach (XmlNode candidate in parent.SelectNodes(xpath))
            {
                var attribute = candidate.Attributes == null ? null : candidate.Attributes[attributeName];
                if (attribute != null && attribute.Value == value)
                    return candidate;
            }

            return null;
        }

        /// <summary>
        /// Unsupported entries are never loaded; the set is left unchanged and reported Completed.
        /// </summary>
        public override void LoadUnsupported(FolderRecord node,
            EntitySet<UnsupportedEntry> entities, List<UnsupportedEntry> added, ref HandlingResult result)
        {
            result = HandlingResult.Completed;
        }

        private AutoResetEvent exitEvent = null;

        /// <summary>
        /// Per-worker accumulator for Parallel.ForEach in LoadVirtualFolderContents; a batch is
        /// touched by one worker until it is merged under the lock.
        /// </summary>
        internal class LoadBatch
        {
            public List<ChangeSourceContext> Folders = new List<ChangeSourceContext>();
            /// <summary>
            /// Sum of the TotalSize values of the folders this batch loaded.
            /// </summary>
            public long TotalBytes = 0L;
        }
    }
}
