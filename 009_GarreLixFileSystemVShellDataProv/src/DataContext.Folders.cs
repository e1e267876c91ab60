/*
 * Maps paths and XML configuration nodes to records in the shared
 * FileSystemVShellDataContext.EntryStore, creating and submitting any record that is missing or
 * marked deleted. ResolveFolder walks a path one component at a time from the volume root, and
 * ResolveFile resolves the parent folder through it before matching the file itself; both hold
 * SyncRoot while reading and changing the store. BuildFolderChain climbs XML folder ancestors to
 * the nearest stored one and recreates the rest top-down, and the GetOrCreate methods call it when
 * a parent folder record is absent. Each new record is added to the store, then submitted to db on
 * its own.
 */
namespace GarreLix.FileSystem.VShell.DataProviders
{
    using System.Linq;
    using System.Xml;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    using System.IO;
    using System;
    using System.Collections.Generic;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using FolderGroup = GarreLix.FileSystem.Data.FileSystemVShellDB.FolderGroup;

    public partial class DataContext
    {
        #region DBq

        /// <summary>
        /// Returns the folder record for path, or null when the volume is unknown, a component
        /// equals DatabaseFileExtension, or creating a missing record throws. Each component is
        /// looked up under the folder reached so far. A miss or a deleted match produces a new
        /// Folder built from the directory on disk, so walking "root\a\b" with only "a" stored
        /// creates and submits a record for "b" alone.
        /// </summary>
        public static Folder ResolveFolder(FolderRecord db, string path, ref bool @readonly)
        {
            lock (SyncRoot)
            {
                var state = new FolderSearchState();
                DriveEntry volume;
                state.Paths = ResolveVolumePath(path, out volume);
                if (volume == null) return null;

                var sepChar = volume.dirSeparator;

                // The walk starts at the volume's first component; Paths[0] is never matched,
                // which is why the loop below begins at index 1.
                state.folder = volume.components[0];

                var matcher = new FolderPathMatcher();
                matcher.searchState = state;
                byte[] hash = null;

                // The matcher shares state and the loop index, and state.folder is moved to the
                // resolved folder at the end of each pass, so each lookup runs against the folder
                // reached so far.
                for (matcher.index = 1; matcher.index < state.Paths.Length; matcher.index++)
                {
                    var comp = state.Paths[matcher.index];
                    // Empty or whitespace-only components, such as those from a doubled separator,
                    // are skipped without changing the current folder.
                    if (comp.Trim() == "")
                    {
                        continue;
                    }
                    else if (comp.Trim() == DatabaseFileExtension)
                    {
                        return null;
                    }

                    // SingleOrDefault throws if more than one record matches. That happens outside
                    // the try, so the exception leaves the method instead of turning into null.
                    Folder fldNext = FileSystemVShellDataContext.EntryStore.fileRecords.Where(matcher.MatchesPath).SingleOrDefault();
                    // A deleted match is not revived; a fresh record is built and added alongside
                    // it.
                    if (fldNext == null || fldNext.deleted)
                    {
                        try
                        {
                            var dsVFS = new Dictionary<string, FileEntryDataProvider.FileIdRecord>();
                            var initFolderPath = VirtualFolderExtensions.Path(state.folder);
                            // The manifest is read from the parent folder's directory into dsVFS.
                            // The returned flag marks the new record read-only and decides whether
                            // a stored id is looked up below.
                            var existFolderPath = DataProviderStore.LoadFolderFilterFile(initFolderPath, PrimaryManifestName, dsVFS);

                            var isRemote = VirtualFolderExtensions.RunLocked(state.folder, null, false);
                            // The separator is added only when the parent path does not already
                            // end with it, so a root such as "C:\" plus "docs" gives "C:\docs"
                            // rather than a doubled separator.
                            var dirNext = new System.IO.DirectoryInfo(initFolderPath + (initFolderPath.EndsWith(sepChar) ? "" : sepChar) + comp);

                            fldNext = new Folder();
                            fldNext.readOnly = existFolderPath;
                            fldNext.deviceIndependent = true;
                            fldNext.parent_id = state.folder.id;
                            fldNext.parent = state.folder;

                            FillFileEntry(fldNext, dirNext);
                            FileEntryDataProvider.FileIdRecord existFolder = null;
                            var autoID = true;
                            if (existFolderPath)
                            {
                                // When the manifest holds an entry keyed by the new folder's
                                // virtualPath, its stored id is reused instead of a computed one,
                                // and the entry is marked Visited.
                                autoID = !dsVFS.TryGetValue(fldNext.virtualPath, out existFolder);
                                if (!autoID) existFolder.Visited = true;
                            }
                            if (!autoID)
                                fldNext.id = existFolder.id;
                            else
                            {
                                // Otherwise the id is a Guid made from a hash of the lowercased
                                // full path, so paths differing only in case get the same id. new
                                // Guid(byte[]) needs exactly 16 bytes; any other length throws and
                                // the catch returns null. hash is carried across loop passes
                                // through ref.
                                HashUtil.ComputeHash(dirNext.FullName.ToLower(), ref hash);
                                var g = new Guid(hash);
                                fldNext.id = g.ToString();
                            }

                            if (isRemote)
                                VirtualFolderExtensions.SetBackupFlag(fldNext, true);

                            // A newly computed id is recorded in dsVFS only when a manifest was
                            // found or the parent is remote.
                            if (autoID && (existFolderPath || isRemote))
                            {
                                var entry = new FileEntryDataProvider.FileIdRecord();
                                entry.name = fldNext.virtualPath;
                                entry.id = fldNext.id;
                                entry.LastWriteTicks = dirNext.LastWriteTimeUtc.Ticks;
                                entry.Visited = true;
                                dsVFS.Add(entry.name, entry);
                            }

                            // The record joins EntryStore.fileRecords, so later lookups through
                            // MatchesPath find it instead of creating it again. The submitted flag
                            // is not read.
                            FileSystemVShellDataContext.EntryStore.AddFileRecord(fldNext);

                            bool submitted;
                            FileSystemVShellDataContext.SubmitFileRecords(db, new List<Folder>(new[] { fldNext }), "__963080342", out submitted);
                        }
                        catch
                        {
                            // Any exception while reading the disk, loading the manifest or
                            // submitting ends the walk with null; records already added for
                            // earlier components stay in the store.
                            return null;
                        }
                    }

                    if (fldNext == null) return null;
                    state.folder = fldNext;
                }

                return state.folder;
            }
        }

        /// <summary>
        /// Returns the change-source record for a file path, creating one from the file on disk
        /// when missing or deleted, or null on failure. The parent folder comes from ResolveFolder,
        /// which takes SyncRoot itself before this method does. path must contain the volume
        /// separator, or Substring(0, -1) throws.
        /// </summary>
        public static ChangeSourceContext ResolveFile(FolderRecord db, string path, ref bool @readonly)
        {
            DriveEntry volume;
            // Only volume is used from this call; ResolveFolder splits the path again on its own.
            ResolveVolumePath(path, out volume);
            if (volume == null) return null;

            var sepChar = volume.dirSeparator;

            var scan = new FileScanState();
            scan.folder = ResolveFolder(db, path.Substring(0, path.LastIndexOf(sepChar)), ref @readonly);
            if (scan.folder == null) return null;

            lock (SyncRoot)
            {
                var match = new FileMatchState();
                match.folderState = scan;
                match.name = path.Substring(path.LastIndexOf(sepChar) + 1);
                match.owner = "";
                // The last dot splits the file name: "report.tar.gz" gives name "report.tar" and
                // owner ".gz", "readme" keeps owner "", and ".profile" gives an empty name with
                // owner ".profile". The disk path and manifest key join the two again.
                int dot = match.name.LastIndexOf('.');
                if (dot != -1)
                {
                    match.owner = match.name.Substring(dot);
                    match.name = match.name.Substring(0, dot);
                }

                ChangeSourceContext file = FileSystemVShellDataContext.EntryStore.changeSources.Where(match.MatchesItem).SingleOrDefault();

                if (file == null || file.deleted)
                {
                    try
                    {
                        var dsVFS = new Dictionary<string, FileEntryDataProvider.FileIdRecord>();
                        var initFolderPath = VirtualFolderExtensions.Path(scan.folder);
                        var existFolderPath = DataProviderStore.LoadFolderFilterFile(initFolderPath, SecondaryManifestName, dsVFS);

                        var isRemote = VirtualFolderExtensions.RunLocked(scan.folder, null, false);
                        var fileInfo = new System.IO.FileInfo(initFolderPath + (initFolderPath.EndsWith(sepChar) ? "" : sepChar) + match.name + match.owner);

                        file = new ChangeSourceContext();
                        file.readOnly = existFolderPath;
                        file.deviceIndependent = true;
                        file.folder_id = scan.folder.id;
                        file.folder = scan.folder;

                        if (isRemote)
                            ItemPathExtensions.SetBackupFlag(file, true);

                        // FillFileRecord runs before Attach. Attach's returned object replaces
                        // file, so the id and exists values below are set on that returned object.
                        FillFileRecord(file, fileInfo);

                        file = new FileEntryDataProvider().Attach(file, existFolderPath);

                        FileEntryDataProvider.FileIdRecord existFolder = null;
                        var autoID = true;
                        if (existFolderPath)
                        {
                            // Files are keyed in the manifest by their plain file name, whereas
                            // folders are keyed by virtualPath.
                            autoID = !dsVFS.TryGetValue(match.name + match.owner, out existFolder);
                            if (!autoID) existFolder.Visited = true;
                        }

                        if (!autoID)
                            file.id = existFolder.id;
                        else
                        {
                            byte[] hash = null;
                            HashUtil.ComputeHash(fileInfo.FullName.ToLower(), ref hash);
                            var g = new Guid(hash);
                            file.id = g.ToString();
                        }

                        // exists is set only when the manifest had an entry: for a remote parent
                        // it is true when the file's last-write ticks equal the stored ones,
                        // otherwise it is null. Without a manifest entry it keeps whatever
                        // FillFileRecord and Attach left.
                        if (existFolderPath && !autoID)
                            file.exists = (isRemote ? (fileInfo.LastWriteTimeUtc.Ticks == existFolder.LastWriteTicks) : (bool?)null);

                        FolderFilterCache.Register(file);

                        FileSystemVShellDataContext.EntryStore.AddChangeSource(file);

                        bool submitted;
                        FileSystemVShellDataContext.SubmitChangeSources(db, new List<ChangeSourceContext>(new[] { file }), "_934740415", out submitted);
                    }
                    catch
                    {
                        return null;
                    }
                }

                return file;
            }
        }

        /// <summary>
        /// Returns a FolderRecord for node, creating records for node and every unstored XML folder
        /// ancestor, top-down. node itself is pushed without a store check, so callers check first.
        /// Example: node F3 under F2 under F1 under a site, with only F1 stored: F3 and F2 are
        /// pushed, F2 is created under F1, F3 under F2, and F3 is returned.
        /// </summary>
        public static FolderRecord BuildFolderChain(ScriptibleEntity db, XmlNode node)
        {
            Stack<XmlNode> st = new Stack<XmlNode>();
            st.Push(node);
            XmlNode current = node.ParentNode;
            XmlNode siteNode = null;
            FolderRecord prec = null;
            while (current != null && current.LocalName == "folder")
            {
                string id = current.Attributes["id"].Value;
                // TryGetValue can leave a deleted record in prec while the climb continues; the
                // block below clears it.
                if (FileSystemVShellDataContext.EntryStore.folderDict.TryGetValue(id, out prec) && !prec.deleted)
                {
                    break;
                }
                st.Push(current);
                current = current.ParentNode;
            }
            // The climb left the folder nodes without finding a stored ancestor; siteNode becomes the
            // node whose id is used as the site id. In the root document a "site" node is skipped
            // in favour of its parent.
            if (current == null || current.LocalName != "folder")
            {
                // Clearing prec drops any deleted record left by the climb, so the first created
                // folder takes the site branch.
                prec = null;
                if (current != null)
                {
                    if (current.OwnerDocument != DataContext.RootDocument)
                        siteNode = current;
                    else
                    {
                        if (current.LocalName == "site")
                            siteNode = current.ParentNode;
                        else siteNode = current;
                    }
                }
            }

            // Popping yields the topmost missing folder first, so each record's parent already
            // exists when it is created.
            while (st.Count > 0)
            {
                var build = new FolderBuildState();
                current = st.Pop();
                string id = current.Attributes["id"].Value;

                build.owner = new FolderRecord();
                build.owner.folderId = id;
                build.owner.name = current.Attributes["name"].Value;
                build.owner.displayName = build.owner.name;
                if (prec != null)
                {
                    build.owner.parent_id = prec.folderId;
                    build.owner.parent = prec;
                }
                else
                {
                    // Only the topmost new folder reaches here. It relies on siteNode having been set
                    // above, and on a site record matching it; otherwise this throws.
                    build.owner.siteId = siteNode.Attributes["id"].Value;
                    build.owner.site = FileSystemVShellDataContext.EntryStore.childRecords.Where(build.MatchesOwner).SingleOrDefault();
                    // For the "Remote_Domains" site the XML parent of the topmost folder supplies
                    // the domain id; remoteDomainDict's indexer throws if that id is not stored.
                    if (build.owner.site.name == "Remote_Domains")
                    {
                        build.owner.domainId = current.ParentNode.Attributes["id"].Value;
                        build.owner.domain = FileSystemVShellDataContext.EntryStore.remoteDomainDict[build.owner.domainId];
                    }
                }
                ProviderExtensions.SetPrimaryNode(build.owner, current);
                FileSystemVShellDataContext.EntryStore.AddFolder(build.owner);
                bool submitted;
                FileSystemVShellDataContext.SubmitFolders(db, new List<FolderRecord>(new[] { build.owner }), "_1268989865", out submitted);
                // prec moves down the chain, so after the last pop it holds the record for node
                // itself.
                prec = build.owner;
            }

            return prec;
        }

        /// <summary>
        /// Returns the FolderGroup for a type node, creating it when missing or deleted. The folder
        /// node is the type node's grandparent. Its record is ensured first, even when the host
        /// already exists, so a folder chain may be built as a side effect.
        /// </summary>
        public static FolderGroup GetOrCreateHost(ScriptibleEntity db, XmlNode node)
        {
            var build = new NodeBuildState();
            build.typeNode = node;
            XmlNode folderNode = build.typeNode.ParentNode.ParentNode;
            FolderRecord folder;
            if (!FileSystemVShellDataContext.EntryStore.folderDict.TryGetValue(folderNode.Attributes["id"].Value, out folder) || folder.deleted)
                folder = BuildFolderChain(db, folderNode);
            string id = build.typeNode.Attributes["id"].Value;
            FolderGroup rec;
            if (!FileSystemVShellDataContext.EntryStore.hostDict.TryGetValue(id, out rec) || rec.deleted)
            {
                rec = new FolderGroup();
                rec.deviceIndependent = true;
                rec.readOnly = true;
                rec.id = id;
                rec.folderId = folder.folderId;
                rec.folder = folder;
                // Without a name attribute the host is named after the local machine.
                rec.hostName = build.typeNode.Attributes["name"] != null ? build.typeNode.Attributes["name"].Value : Environment.MachineName;
                // typeName is the single entry of ReservedNames.TypeNames that MatchesType
                // accepts: null when none does, and an exception when several do.
                rec.typeName = ReservedNames.TypeNames.Where(build.MatchesType).SingleOrDefault();
                ProviderExtensions.SetPrimaryNode(rec, build.typeNode);
                FileSystemVShellDataContext.EntryStore.AddHost(rec);
                bool submitted;
                FileSystemVShellDataContext.SubmitHosts(db, new List<FolderGroup>(new[] { rec }), "_1603896808", out submitted);
            }
            return rec;
        }

        /// <summary>
        /// Returns the FolderRecord for a folder node whose parent is a remote-domain node and
        /// whose grandparent is the site. The domain is fetched with the indexer before the
        /// existence check, so an unknown parent id throws even when the folder is already stored.
        /// Unlike BuildFolderChain, the record gets a site and domain but no parent folder, and
        /// like the other GetOrCreate methods this runs without taking SyncRoot.
        /// </summary>
        public static FolderRecord GetOrCreateFolder(ScriptibleEntity db, XmlNode node)
        {
            var id = node.Attributes["id"].Value;
            var parentId = node.ParentNode.Attributes["id"].Value;
            ParentLookup domain = FileSystemVShellDataContext.EntryStore.remoteDomainDict[parentId];

            FolderRecord rec;
            if (!FileSystemVShellDataContext.EntryStore.folderDict.TryGetValue(id, out rec) || rec.deleted)
            {
                rec = new FolderRecord();
                rec.deviceIndependent = true;
                rec.readOnly = true;
                rec.folderId = id;
                rec.name = node.Attributes["name"].Value;
                rec.displayName = rec.name;
                rec.siteId = node.ParentNode.ParentNode.Attributes["id"].Value;
                // siteDict's indexer throws if the grandparent's id is not stored.
                rec.site = FileSystemVShellDataContext.EntryStore.siteDict[rec.siteId];
                rec.domainId = parentId;
                rec.domain = domain;
                ProviderExtensions.SetPrimaryNode(rec, node);
                FileSystemVShellDataContext.EntryStore.AddFolder(rec);
                bool submitted;
                FileSystemVShellDataContext.SubmitFolders(db, new List<FolderRecord>(new[] { rec }), "_1268989865", out submitted);
            }
            return rec;
        }

        /// <summary>
        /// Returns the ContainerEntry for a leaf node, creating it under the folder record of its
        /// XML parent when missing or deleted. The parent folder is looked up, and its chain built,
        /// only when the container must be created. The id, name and path attributes are required;
        /// a missing one throws on .Value.
        /// </summary>
        public static ContainerEntry GetOrCreateLeaf(ScriptibleEntity db, XmlNode node)
        {
            var id = node.Attributes["id"].Value;
            ContainerEntry rec;
            if (!FileSystemVShellDataContext.EntryStore.containerDict.TryGetValue(id, out rec) || rec.deleted)
            {
                FolderRecord parentFolder;
                if (!FileSystemVShellDataContext.EntryStore.folderDict.TryGetValue(node.ParentNode.Attributes["id"].Value, out parentFolder) || parentFolder.deleted)
                    parentFolder = BuildFolderChain(db, node.ParentNode);
                rec = new ContainerEntry();
                rec.deviceIndependent = true;
                rec.readOnly = true;
                rec.id = node.Attributes["id"].Value;
                rec.name = node.Attributes["name"].Value;
                rec.path = node.Attributes["path"].Value;
                rec.folderId = parentFolder.folderId;
                rec.folder = parentFolder;
                VirtualFolderExtensions.SetPrimaryNode(rec, node);
                FileSystemVShellDataContext.EntryStore.AddContainer(rec);
                bool submitted;
                FileSystemVShellDataContext.SubmitContainers(db, new List<ContainerEntry>(new[] { rec }), "__485461617", out submitted);
            }
            return rec;
        }

        #endregion DBq

        #region Dict
        /// <summary>
        /// The four GetChildren overloads differ only in selector type, picked by the argument's
        /// compile-time type. Each lowercases the path with the current culture before calling
        /// FindDefaultApplications, so matching sees case-folded paths, and a null path throws.
        /// </summary>
        public static AppEntry[] GetChildren(FileNodeSelector pArgs)
        {
            string path = pArgs.path.ToLower();
            return FindDefaultApplications(pArgs, path);
        }

        public static AppEntry[] GetChildren(FolderNodeSelector pArgs)
        {
            string path = pArgs.path.ToLower();
            return FindDefaultApplications(pArgs, path);
        }

        public static AppEntry[] GetChildren(ItemNodeSelector pArgs)
        {
            string path = pArgs.path.ToLower();
            return FindDefaultApplications(pArgs, path);
        }

        public static AppEntry[] GetChildren(NodeSelector pArgs)
        {
            string path = pArgs.path.ToLower();
            return FindDefaultApplications(pArgs, path);
        }
        #endregion Dict
    }
}
