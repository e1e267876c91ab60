/*
 * Keeps in-memory entities in step with an XML settings document, in both directions.
 * OnSettingPropertyChanged writes changed lookup properties back into the lookup's XML node as
 * attributes and flags the settings dirty. The three Sync methods run under DataContext.SyncRoot
 * and read accounts, site zones and virtual disks out of the XML. For each node they reuse a live
 * entity from the given set or from the EntryStore cache, and build a new one otherwise. Set
 * entries that no node matched are marked deleted, new and deleted entities are reported through
 * the changes list, and result is set to Succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders {
	public class VShellSyncProvider : GarreLix.FileSystem.Data.FileSystemVShellDB.VShellSyncBase {
        /// <summary>
        /// Handles a property change on a ParentLookup by mirroring Domain, Protocol, Name or Port
        /// into the matching lower-case attribute of its XML node; any other property name is
        /// ignored. A missing attribute is created first. The value is written and SettingsDirty is
        /// set only when the stored text differs, so assigning a property its current value leaves
        /// the settings clean.
        /// </summary>
        public void OnSettingPropertyChanged(global::System.Object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            global::GarreLix.FileSystem.Data.FileSystemVShellDB.ParentLookup lookup=sender as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ParentLookup;
            // Changes raised while the lookup is still initializing are not written back.
            if(lookup.IsInitializing)return;
            global::System.Xml.XmlNode node = FileSystemVShellHelpers.GetXmlNode(lookup);
            global::System.Xml.XmlAttribute attribute;
            switch(e.PropertyName) {
                case"Domain":
                    attribute = node.Attributes["domain"];
                    if(!(attribute!=null && node.Attributes["domain"].Value == lookup.Domain)) {
                        if(attribute == null) {
                            attribute = node.OwnerDocument.CreateAttribute("domain");
                            node.Attributes.Append(attribute);
                        }
                        attribute.Value = lookup.Domain;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
                case"Protocol":
                    attribute = node.Attributes["protocol"];
                    if(!(attribute!=null && attribute.Value == lookup.Protocol)) {
                        if(attribute == null) {
                            attribute = node.OwnerDocument.CreateAttribute("protocol");
                            node.Attributes.Append(attribute);
                        }
                        attribute.Value = lookup.Protocol;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
                case"Name":
                    attribute = node.Attributes["name"];
                    if(!(attribute!=null && attribute.Value == lookup.Name)) {
                        if(attribute == null) {
                            attribute = node.OwnerDocument.CreateAttribute("name");
                            node.Attributes.Append(attribute);
                        }
                        attribute.Value = lookup.Name;
                        // Only a Name change also passes each of the lookup's drives to
                        // ResolveDrivePath, before the settings are flagged dirty.
                        foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry drive in lookup.Drives)
                            DataContext.ResolveDrivePath(drive);
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
                case"Port":
                    attribute = node.Attributes["port"];
                    // Port is compared and stored as its ToString text, so the check is textual.
                    // For example, a stored "08080" differs from 8080's text "8080" and gets
                    // rewritten.
                    if(!(attribute!=null && attribute.Value == lookup.Port.ToString())) {
                        if(attribute == null) {
                            attribute = node.OwnerDocument.CreateAttribute("port");
                            node.Attributes.Append(attribute);
                        }
                        attribute.Value = lookup.Port.ToString();
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// Reconciles the lookup's account entities with the accounts/account nodes in its XML node
        /// whose grandparent's id equals parent.OwnerId. New accounts need a domain entity. It is
        /// taken from DomainsByAccount by the current account id, or else from GetCurrentAccount.
        /// If neither yields one, the method returns Succeeded without touching items or changes. A
        /// missing XML node likewise leaves everything untouched.
        /// </summary>
        public override void SyncAccounts(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ParentLookup parent,global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity> items,global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity> changes,ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            lock(DataContext.SyncRoot) {
                global::System.Xml.XmlNode parentNode=FileSystemVShellHelpers.GetXmlNode(parent);
                if(parentNode!=null) {
                    global::System.String accountId=DataContext.CurrentAccountId;
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainEntity domain;
                    if(!global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.DomainsByAccount.TryGetValue(accountId,out domain) || domain.IsDeleted) {
                        domain = DataContext.GetCurrentAccount(parent);
                        if(domain == null) {
                            result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Succeeded;
                            return;
                        }
                    }
                    global::System.Xml.XmlNodeList accountNodes=FileSystemVShellHelpers.GetXmlNode(parent).SelectNodes("accounts/account");
                    // Working copy of the existing accounts. Every account that an XML node still
                    // names is removed from it, and the rest are marked deleted at the end.
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity> remaining=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity>(items);
                    foreach(global::System.Xml.XmlNode accountNode in accountNodes) {
                        // The grandparent is the element that owns the accounts list. Nodes under
                        // another owner are skipped, so any entity for them in items stays in
                        // remaining and is marked deleted.
                        var ownerId=accountNode.ParentNode.ParentNode.Attributes["id"].Value;
                        if(ownerId != parent.OwnerId)
                            continue;
                        global::System.String id=accountNode.Attributes["id"].Value;
                        global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity account = items.Where(item=>item.ItemId==id).SingleOrDefault();
                        // Example: items holds A live and B marked deleted, and nodes name A, B
                        // and C. A is kept as is. B is dropped and rebuilt from its node. C is
                        // taken from the Accounts cache if live there, or built new.
                        if(account == null || account.IsDeleted) {
                            global::System.Boolean existed=account!=null;
                            if(existed) {
                                items.Remove(account);
                                remaining.Remove(account);
                            }
                            // A deleted entry found in items is always replaced by a fresh entity.
                            // Otherwise a live cached account is reused as is and, unlike a newly
                            // built one, is not added to changes.
                            if(existed || !global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.Accounts.TryGetValue(id,out account) || account.IsDeleted) {
                                account=new global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity();
                                DataContext.ReadUser(accountNode,account);
                                account.Parent = parent;
                                account.AccountId = accountId;
                                account.DomainEntry = domain;
                                changes.Add(account);
                            }
                            items.Add(account);
                        }
                        else remaining.Remove(account);
                    }
                    // Accounts that no matching node named, including ones already marked deleted,
                    // are flagged deleted and reported in changes.
                    foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity stale in remaining) {
                        global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountEntity deleted=stale;
                        deleted.IsDeleted = true;
                        changes.Add(deleted);
                    }
                }
                result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Succeeded;
            }
        }
        /// <summary>
        /// Applies the same reconciliation as SyncAccounts to the site_zone children of the
        /// lookup's XML node, keyed by FolderId and cached in EntryStore.SiteZones. Unlike
        /// SyncAccounts, it has no owner filter and no domain lookup.
        /// </summary>
        public override void SyncSiteZones(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ParentLookup parent,global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord> items,global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord> changes,ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            lock(DataContext.SyncRoot) {
                global::System.Xml.XmlNode parentNode=FileSystemVShellHelpers.GetXmlNode(parent);
                if(parentNode!=null) {
                    global::System.Xml.XmlNodeList zoneNodes=FileSystemVShellHelpers.GetXmlNode(parent).SelectNodes("site_zone");
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord> remaining=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord>(items);
                    foreach(global::System.Xml.XmlNode zoneNode in zoneNodes) {
                        global::System.String id=zoneNode.Attributes["id"].Value;
                        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord zone = items.Where(item=>item.FolderId==id).SingleOrDefault();
                        if(zone == null || zone.IsDeleted) {
                            global::System.Boolean existed=zone!=null;
                            if(existed) {
                                items.Remove(zone);
                                remaining.Remove(zone);
                            }
                            if(existed || !global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SiteZones.TryGetValue(id,out zone) || zone.IsDeleted) {
                                zone=new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord();
                                // Zones built here are marked as persisted and as coming from
                                // configuration, and the display name starts out equal to the
                                // name.
                                zone.IsPersisted = true;
                                zone.IsFromConfig = true;
                                zone.FolderId = zoneNode.Attributes["id"].Value;
                                zone.Name = zoneNode.Attributes["name"].Value;
                                zone.DisplayName = zone.Name;
                                // The parent id is the id attribute of the zone node's
                                // grandparent. The parent folder is then read from FoldersById
                                // with the indexer, not with a TryGetValue check like the other
                                // lookups.
                                zone.ParentId = zoneNode.ParentNode.ParentNode.Attributes["id"].Value;
                                zone.ParentFolder = global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.FoldersById[zone.ParentId];
                                zone.OwnerId = parent.OwnerId;
                                zone.LookupRoot = parent;
                                ProviderExtensions.SetPrimaryNode(zone,zoneNode);
                                changes.Add(zone);
                            }
                            items.Add(zone);
                        }
                        else remaining.Remove(zone);
                    }
                    foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord stale in remaining) {
                        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord deleted=stale;
                        deleted.IsDeleted = true;
                        changes.Add(deleted);
                    }
                }
                result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Succeeded;
            }
        }
        /// <summary>
        /// Reconciles drive entries with every site_zone/domain/vdisk node under the lookup's XML
        /// node, keyed by DriveId. Unlike the other Sync methods, it does not check that node for
        /// null. For each vdisk it first resolves the domain info and the enclosing site zone,
        /// creating them through DataContext when they are not cached live. A new drive then takes
        /// its read-only flag, capacity and owner folder from that domain info.
        /// </summary>
        public override void SyncVdisks(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ParentLookup parent,global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry> items,global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry> changes,ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            lock(DataContext.SyncRoot) {
                global::System.Xml.XmlNodeList driveNodes=FileSystemVShellHelpers.GetXmlNode(parent).SelectNodes("site_zone/domain/vdisk");
                global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry> remaining=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry>(items);
                foreach(global::System.Xml.XmlNode driveNode in driveNodes) {
                    global::System.String driveId=driveNode.Attributes["id"].Value;
                    // Each vdisk node must carry path_separator. A missing attribute yields null
                    // from the collection, and reading .Value then throws.
                    global::System.String pathSeparator = driveNode.Attributes["path_separator"].Value;
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainInfo domainInfo;
                    // DomainInfos is looked up with the drive's own id. GetOrCreateShare is called
                    // when that entry is missing or deleted.
                    if(!global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.DomainInfos.TryGetValue(driveId,out domainInfo) || domainInfo.IsDeleted)
                        domainInfo = DataContext.GetOrCreateShare(parent,driveNode);
                    // A vdisk sits at site_zone/domain/vdisk, so its grandparent is the site_zone
                    // node whose id names the zone.
                    var zoneId=driveNode.ParentNode.ParentNode.Attributes["id"].Value;
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord zone;
                    if(!global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.SiteZones.TryGetValue(zoneId,out zone) || zone.IsDeleted)
                        zone = DataContext.GetOrCreateFolder(parent,driveNode.ParentNode.ParentNode);
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry drive = items.Where(item=>item.DriveId==driveId).SingleOrDefault();
                    if(drive == null || drive.IsDeleted) {
                        global::System.Boolean existed=drive!=null;
                        if(existed) {
                            items.Remove(drive);
                            remaining.Remove(drive);
                        }
                        if(existed || !global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntryStore.DrivesById.TryGetValue(driveId,out drive) || drive.IsDeleted) {
                            drive=new global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry();
                            drive.IsFromConfig = true;
                            drive.IsPersisted = true;
                            drive.DriveId = driveId;
                            drive.DriveType = "RemoteVirtual";
                            drive.PathSeparator = pathSeparator;
                            // Read-only only when the source value is set and true; null counts as
                            // writable. An unset capacity becomes -1, so null gives -1 and 500
                            // gives 500.
                            drive.IsReadOnly = domainInfo.Source.IsReadOnly.GetValueOrDefault()&&domainInfo.Source.IsReadOnly.HasValue;
                            drive.Capacity = domainInfo.Source.Capacity.HasValue?domainInfo.Source.Capacity.Value:-1L;
                            drive.DrivePath = DataContext.ResolveDrivePath(driveNode);
                            drive.OwnerId = parent.OwnerId;
                            drive.Parent = parent;
                            drive.Label = driveNode.Attributes["name"].Value;
                            // The folder URL is built from the vdisk node with the same separator
                            // stored on the drive.
                            drive.FolderUrl = DataContext.BuildFolderUrl(driveNode,pathSeparator);
                            VirtualFolderExtensions.SetPrimaryNode(drive,driveNode);
                            VirtualFolderExtensions.SetOwnerFolder(drive,domainInfo);
                            changes.Add(drive);
                        }
                        items.Add(drive);
                    }
                    else remaining.Remove(drive);
                }
                // As in the other Sync methods, drives that no vdisk node matched are marked
                // deleted and reported.
                foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry stale in remaining) {
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry deleted=stale;
                    deleted.IsDeleted = true;
                    changes.Add(deleted);
                }
                result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Succeeded;
            }
        }
	}
}
