using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// Reconciles a site's stored access records with the shell XML: creates records for XML
    /// entries that have none, reuses live ones and flags the rest IsDeleted. Changed records go to
    /// the caller's changes list.
    /// </summary>
    public class SiteAccessSyncProvider : ProviderBase2
    {
        public void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AssociatedEntity site = sender as AssociatedEntity;

            if (site.IsLoading) return;
        }

        /// <summary>
        /// Matches existing records by folder id plus the site's OwnerId. SingleOrDefault throws if
        /// two live or deleted records share that pair.
        /// </summary>
        public override void SyncSiteZoneAccesses(AssociatedEntity site, EntitySet<RefItem> accesses, List<RefItem> changes, ref HandlingResult result)
        {
            // Holds the context lock for the whole pass so the shared XML document and EntryStore
            // caches stay consistent while being read and extended.
            lock (DataContext.SyncRoot)
            {
                XmlNode access = FileSystemVShellHelpers.GetXmlNode(site);
                string id = access.Attributes["id"].Value;
                XmlNodeList fileAccess = DataContext.RootDocument.DocumentElement.SelectNodes("remote_sites/site/site_zone/access[@refid='" + id + "']");

                // Starts with every current record as a removal candidate. Each one matched in the
                // XML is taken out, so only records with no XML entry get flagged deleted.
                List<RefItem> removals = new List<RefItem>(accesses);

                foreach (XmlNode accessNode in fileAccess)
                {
                    string fid = accessNode.ParentNode.Attributes["id"].Value;
                    RefItem item = accesses.Where(d => d.FolderId == fid && d.OwnerId == site.OwnerId).SingleOrDefault();

                    // A deleted record is swapped out rather than revived. It is dropped from the
                    // set and from the removal candidates, so it is not flagged a second time.
                    if (item == null || item.IsDeleted)
                    {
                        bool droppedDeleted = item != null;

                        if (droppedDeleted)
                        {
                            accesses.Remove(item);
                            removals.Remove(item);
                        }

                        // When a deleted record was just dropped, a new one is always built.
                        // Otherwise a live cached ZoneAccess for this folder is reused before a
                        // new one is built.
                        if (droppedDeleted || !FileSystemVShellDataContext.EntryStore.ZoneAccesses.TryGetValue(fid, out item) || item.IsDeleted)
                        {
                            // Role names are matched case-insensitively. If no role matches, the
                            // record keeps no RoleId, and SingleOrDefault throws if two roles
                            // differ only by case.
                            IRole role = FileSystemVShellDataContext.EntryStore.Roles.Where(d => d.RoleName.ToLower() == accessNode.Attributes["role"].Value.ToLower()).SingleOrDefault();
                            item = new RefItem();
                            item.ID = Guid.NewGuid().ToString();
                            item.IsNew = true;
                            item.IsChanged = true;
                            item.FolderId = fid;

                            FolderRecord folder;

                            // Builds the folder chain from the XML only when the folder is not
                            // already cached.
                            if (!FileSystemVShellDataContext.EntryStore.Folders.TryGetValue(fid, out folder))
                                folder = DataContext.BuildFolderChain(site, accessNode.ParentNode);

                            item.Folder = folder;
                            item.OwnerId = site.OwnerId;
                            item.Owner = site;

                            if (role != null)
                            {
                                item.RoleId = role.RoleId;
                                item.Role = role;
                            }

                            ProviderExtensions.SetPrimaryNode(item, accessNode);
                            changes.Add(item);
                        }

                        // A reused cached record is attached to the set but not added to changes.
                        accesses.Add(item);
                    }
                    else removals.Remove(item);
                }

                foreach (RefItem removal in removals)
                {
                    RefItem item = removal;
                    item.IsDeleted = true;
                    changes.Add(item);
                }

                result = HandlingResult.Success;
            }
        }

        /// <summary>
        /// Records here are matched by the access node's own id, not by folder. Only stores that
        /// are enabled are scanned.
        /// </summary>
        public override void SyncStorageAccesses(AssociatedEntity site, EntitySet<DomainRecord> accesses, List<DomainRecord> changes, ref HandlingResult result)
        {
            lock (DataContext.SyncRoot)
            {
                XmlNode access = FileSystemVShellHelpers.GetXmlNode(site);
                string id = access.Attributes["id"].Value;
                List<DomainRecord> removals = new List<DomainRecord>(accesses);
                XmlNodeList storeRefs = DataContext.RootDocument.DocumentElement.SelectNodes("security_storages/store_ref");

                foreach (XmlNode storeRef in storeRefs)
                {
                    string storeId = storeRef.Attributes["id"].Value;

                    DataItem store;

                    // Stores missing from the cache, or marked deleted there, are fetched again
                    // through GetStorage.
                    if (!FileSystemVShellDataContext.EntryStore.Storages.TryGetValue(storeId, out store) || store.IsDeleted)
                        store = DataContext.GetStorage(site, storeId);

                    // A null IsEnabled counts as disabled. Accesses held by a skipped store stay
                    // in removals and are flagged deleted.
                    if (!store.IsEnabled.HasValue || !store.IsEnabled.Value) continue;

                    XmlNode xDoc = FileSystemVShellHelpers.GetDocument(store).MainDocument.DocumentElement;
                    XmlNodeList domainAccessNodes = xDoc.SelectNodes("//domain/access[@refId='" + id + "']");

                    foreach (XmlNode node in domainAccessNodes)
                    {
                        string aid = node.Attributes["id"].Value;
                        string fid = node.ParentNode.Attributes["id"].Value;

                        Domain domain;

                        if (!FileSystemVShellDataContext.EntryStore.Domains.TryGetValue(fid, out domain))
                            domain = DataContext.GetOrCreateDomainChain(site, node.ParentNode);

                        DomainRecord record = accesses.Where(d => d.ID == aid).SingleOrDefault();

                        if (record == null || record.IsDeleted)
                        {
                            bool droppedDeleted = record != null;

                            if (droppedDeleted)
                            {
                                accesses.Remove(record);
                                removals.Remove(record);
                            }

                            if (droppedDeleted || !FileSystemVShellDataContext.EntryStore.DomainAccesses.TryGetValue(aid, out record) ||
                                record.IsDeleted)
                            {
                                record = new DomainRecord();
                                // The record's fields, its id among them, are read from the
                                // encoded node. After that, domain and owner links are set.
                                DataContext.ReadEncodedEntry(node, record);
                                record.DomainId = fid;
                                record.Domain = domain;
                                record.OwnerId = site.OwnerId;
                                record.Token = site;
                                changes.Add(record);
                            }

                            accesses.Add(record);
                        }
                        else removals.Remove(record);
                    }
                }

                foreach (DomainRecord removal in removals)
                {
                    DomainRecord record = removal;
                    record.IsDeleted = true;
                    changes.Add(record);
                }

                result = HandlingResult.Success;
            }
        }
    }
}
