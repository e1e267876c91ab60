/*
 * Keeps site-zone account data and its XML configuration in step in both directions.
 * HandlePropertyChanged writes edited account properties back into the account's XML element and
 * flags the settings as dirty. SyncVDisks and SyncAccountRefs rebuild an account's virtual-disk
 * and account-record sets from the XML, holding DataContext.SyncRoot while they read it. Like the
 * other providers, they reuse live or cached entities, create missing ones into changes, and flag
 * unmatched ones deleted. ToXPathLiteral quotes ids embedded in the XPath queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.Xml;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.ComponentModel;
using System.Threading;
namespace GarreLix.FileSystem.VShell.DataProviders
{
	public class SiteZoneSyncProvider : SiteZoneProviderBase
	{
        public void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var account = sender as AccountEntity;
			// Changes raised while the account is loading are ignored, so populating it from XML
			// does not write straight back.
			if (account.IsLoading) return;
			switch (e.PropertyName) {
				case "__841572702":
					var nameNode = FileSystemVShellHelpers.GetXmlNode(account);
					var nameAttribute = nameNode.Attributes["name"];
					// The value is mirrored into the name attribute of the account's XML element,
					// which is created if missing. SettingsDirty is set only when the stored text
					// differs, so reassigning the same value marks nothing.
					if (nameAttribute == null || nameAttribute.Value != account.__841572702) {
						if (nameAttribute == null) {
							nameAttribute = nameNode.OwnerDocument.CreateAttribute("name");
							nameNode.Attributes.Append(nameAttribute);
						}
						nameAttribute.Value = account.__841572702;
						DataProviderStore.SettingsDirty = true;
					}
					break;
				case "_1002456835":
					var userNode = FileSystemVShellHelpers.GetXmlNode(account);
					var userAttribute = userNode.Attributes["username"];
					// Same write-back as above, into the username attribute.
					if (userAttribute == null || userAttribute.Value != account._1002456835) {
						if (userAttribute == null) {
							userAttribute = userNode.OwnerDocument.CreateAttribute("username");
							userNode.Attributes.Append(userAttribute);
						}
						userAttribute.Value = account._1002456835;
						DataProviderStore.SettingsDirty = true;
					}
					break;
				case "__1687683897":
				case "__1494479457":
					// Either of these properties saves the account's entries under its display
					// name instead of editing an attribute.
					FileSystemVShellHelpers.SaveEntries(account, FileSystemVShellHelpers.GetDisplayName(account));
					break;
				case "_1828660823":
					// Handled as a no-op; property names not listed fall out of the switch
					// unchanged.
					break;
			}
		}
		public override void SyncVDisks(
			AccountEntity owner,
			EntitySet<DomainInfo> entities,
			List<DomainInfo> changes,
			ref HandlingResult result)
		{
			lock (DataContext.SyncRoot) {
				var accountNode = FileSystemVShellHelpers.GetXmlNode(owner);
				// An account with no XML element leaves entities untouched and still reports
				// Success.
				if (accountNode != null) {
					var accountId = owner.AccountId;
					var remaining = new List<DomainInfo>(entities);
					// Two levels up from the account element, selects vdisk elements under
					// site_zone/domain whose accountId equals the account's id.
					var vdiskNodes = accountNode.ParentNode.ParentNode.SelectNodes("site_zone/domain/vdisk[@accountId=" + ToXPathLiteral(accountId) + "]");
					foreach (XmlNode node in vdiskNodes) {
						var id = node.Attributes["id"].Value;
						var existing = entities.Where(d => d.ItemId == id).SingleOrDefault();
						if (existing == null || existing.IsDeleted) {
							var wasDeleted = existing != null && existing.IsDeleted;
							if (wasDeleted) {
								entities.Remove(existing);
								remaining.Remove(existing);
							}
							if (wasDeleted || !FileSystemVShellDataContext.EntryStore.DomainInfos.TryGetValue(id, out existing) || existing.IsDeleted) {
								// The vdisk's parent domain element supplies the container id, and
								// GetOrCreateLeaf builds a container from that element when none
								// is cached; the drive is resolved the same way from the vdisk id.
								var parentId = node.ParentNode.Attributes["id"].Value;
								ContainerEntry container = null;
								if (!FileSystemVShellDataContext.EntryStore.ContainerEntries.TryGetValue(parentId, out container))
									container = DataContext.GetOrCreateLeaf(owner, node.ParentNode);
								DriveEntry drive = null;
								if (!FileSystemVShellDataContext.EntryStore.DriveEntries.TryGetValue(id, out drive))
									drive = DataContext.GetOrCreateVolume(owner, node);
								existing = new DomainInfo();
								existing.IsLoaded = true;
								existing.IsPersisted = true;
								existing.ItemId = id;
								existing.BasePath = node.Attributes["base_path"].Value;
								existing.EntryId = container.EntryId;
								existing.Container = container;
								existing.AccountId = owner.AccountId;
								existing.Account = owner;
								ProviderExtensions.SetPrimaryNode(existing, node);
								ProviderExtensions.SetSecondaryFolder(existing, drive);
								changes.Add(existing);
							}
							entities.Add(existing);
						}
						else remaining.Remove(existing);
					}
					foreach (var entity in remaining) {
						var item = entity;
						item.IsDeleted = true;
						changes.Add(item);
					}
				}
			}
			result = HandlingResult.Success;
		}
		public override void SyncAccountRefs(
			AccountEntity owner,
			EntitySet<AccountRecord> entities,
			List<AccountRecord> changes,
			ref HandlingResult result)
		{
			string id;
			List<AccountRecord> remaining;
			Dictionary<DataItem, XmlDocument> documents;
			// SyncRoot is held here only while gathering the enabled storages' main documents. It
			// is then released and taken again for the second phase, so the XML can change in
			// between.
			Monitor.Enter(DataContext.SyncRoot);
			try {
			var accountNode = FileSystemVShellHelpers.GetXmlNode(owner);
			// The match key is the id attribute on the account's XML element, not AccountId.
			id = accountNode.Attributes["id"].Value;
			remaining = new List<AccountRecord>(entities);
			var storeRefs = DataContext.RootDocument.DocumentElement.SelectNodes("security_storages/store_ref");
			documents = new Dictionary<DataItem, XmlDocument>();
			foreach (XmlNode node in storeRefs) {
				var storeId = node.Attributes["id"].Value;
				DataItem storage = null;
				if (!FileSystemVShellDataContext.EntryStore.Storages.TryGetValue(storeId, out storage))
					storage = DataContext.GetStorage(owner, storeId);
				var documentNode = storage as DocumentNode;
				// Storages whose IsEnabled is null or false are skipped, so records that only came
				// from them end up flagged deleted.
				if (!documentNode.IsEnabled.HasValue || !documentNode.IsEnabled.Value) continue;
				documents.Add(storage, FileSystemVShellHelpers.GetDocument(storage).MainDocument);
			}
			}
			finally {
				Monitor.Exit(DataContext.SyncRoot);
			}
			lock (DataContext.SyncRoot) {
				foreach (var document in documents) {
					var root = document.Value.DocumentElement;
					// The leading // searches the whole document, so an account reference matches
					// at any depth.
					var accountRefs = root.SelectNodes("//account[@refId=" + ToXPathLiteral(id) + "]");
					foreach (XmlNode accountRef in accountRefs) {
						var recordId = accountRef.Attributes["id"].Value;
						var domainId = accountRef.ParentNode.Attributes["id"].Value;
						Domain domain = null;
						// A missing or tombstoned domain is rebuilt by GetOrCreateDomainChain from
						// the reference's parent element.
						if (!FileSystemVShellDataContext.EntryStore.Domains.TryGetValue(domainId, out domain) || domain.IsDeleted) domain = DataContext.GetOrCreateDomainChain(owner, accountRef.ParentNode);
						var existing = entities.Where(d => d.ItemId == recordId).SingleOrDefault();
						if (existing == null || existing.IsDeleted) {
							var wasDeleted = existing != null && existing.IsDeleted;
							if (wasDeleted) {
								entities.Remove(existing);
								remaining.Remove(existing);
							}
							if (wasDeleted || !FileSystemVShellDataContext.EntryStore.AccountRecords.TryGetValue(recordId, out existing) || existing.IsDeleted) {
								existing = new AccountRecord();
								DataContext.ReadDataBlock(accountRef, existing);
								existing.DomainId = domainId;
								existing.Domain = domain;
								existing.AccountId = owner.AccountId;
								existing.Account = owner;
								changes.Add(existing);
							}
							entities.Add(existing);
						}
						else remaining.Remove(existing);
					}
				}
				// Records not found in any enabled storage are flagged deleted and reported in
				// changes.
				foreach (var entity in remaining) {
					var item = entity;
					item.IsDeleted = true;
					changes.Add(item);
				}
			}
			result = HandlingResult.Success;
		}
		/// <summary>
		/// Builds an XPath string literal for any text. Plain text goes in single quotes and text
		/// containing a single quote goes in double quotes. Text with both kinds is split into
		/// concat parts: for a"b'c the result is concat('a"b',"'",'c'). Null is treated as empty,
		/// giving ''.
		/// </summary>
		private static string ToXPathLiteral(string value)
		{
			if (value == null) value = string.Empty;
			if (!value.Contains("'")) return "'" + value + "'";
			if (!value.Contains("\"")) return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}
	}
}
