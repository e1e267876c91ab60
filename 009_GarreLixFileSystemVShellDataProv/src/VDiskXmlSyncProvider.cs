/*
 * Keeps container entities and their XML settings nodes in step. OnPropertyChanged writes two
 * properties of a ContainerEntry back to attributes of its primary node. SyncVDiskEntities matches
 * each vdisk child of that node to a DomainInfo by VDiskId, queueing new entities and marking
 * unmatched ones deleted.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class VDiskXmlSyncProvider : NodeSyncHandlerBase
{
	public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		ContainerEntry entry = sender as ContainerEntry;
		// Changes raised while the entry is still loading are skipped, so filling it from XML does
		// not write the same values straight back.
		if (entry.IsLoading) return;
		System.Xml.XmlNode node;
		switch (e.PropertyName)
		{
			case "_935924381":
				return;
			case "_762236904":
				node = VirtualFolderExtensions.GetPrimaryNode((ContainerEntry)sender);
				// Writing only on a real difference keeps SettingsDirty from being set by no-op
				// notifications.
				if (node.Attributes["name"].Value != ((ContainerEntry)sender)._762236904)
				{
					node.Attributes["name"].Value = ((ContainerEntry)sender)._762236904;
					DataProviderStore.SettingsDirty = true;
				}
				break;
			case "__1306930412":
				node = VirtualFolderExtensions.GetPrimaryNode((ContainerEntry)sender);
				if (node.Attributes["path"].Value != ((ContainerEntry)sender).__1306930412)
				{
					node.Attributes["path"].Value = ((ContainerEntry)sender).__1306930412;
					DataProviderStore.SettingsDirty = true;
				}
				break;
			default: return;
		}
	}

	public override void SyncVDiskEntities(ContainerEntry container, EntitySet<DomainInfo> entities, List<DomainInfo> changes, ref HandlingResult result)
	{
		// Holding DataContext.SyncRoot for the whole walk serializes it with other code taking the
		// same lock.
		lock (DataContext.SyncRoot)
		{
			System.Xml.XmlNode node = VirtualFolderExtensions.GetPrimaryNode(container);
			if (node != null)
			{
				// Holds disks not yet matched to a vdisk node; those left after the walk are marked deleted.
				List<DomainInfo> remaining = new List<DomainInfo>(entities);
				System.Xml.XmlNodeList l = node.SelectNodes("vdisk");
				foreach (System.Xml.XmlNode vdisk_node in l)
				{
					string id = vdisk_node.Attributes["id"].Value;

					AccountEntity accnt;
					// An account missing from the store or marked deleted is rebuilt from the
					// matching account element found above the container node.
					if (!FileSystemVShellDataContext.EntryStore.Accounts.TryGetValue((vdisk_node.Attributes["accountId"].Value),out accnt) || accnt.IsDeleted)
					{
						System.Xml.XmlNode parent_node = node.ParentNode;
						// Climbs past any run of site_zone ancestors; the first other ancestor is
						// where accounts/account is looked up.
						for (; parent_node.LocalName == "site_zone"; parent_node = parent_node.ParentNode) ;
						System.Xml.XmlNode accnt_node = parent_node.SelectSingleNode("accounts/account[@id='" + (vdisk_node.Attributes["accountId"].Value) + "']");

						accnt = DataContext.GetOrCreateAccount(container, accnt_node);
					}
					// SingleOrDefault throws if two entities in the set share this VDiskId.
					var d = entities.Where(dr => dr.VDiskId == id).SingleOrDefault();
					if ((d == null) || d.IsDeleted)
					{
						bool existing = d != null;
						if (existing)
						{
							entities.Remove(d);
							remaining.Remove(d);

						}
						// A deleted entity just removed from the set always gets a fresh
						// replacement; otherwise a live entry from the global VDisks store is
						// reused, and one is built only when none exists or it is deleted.
						if (existing || !FileSystemVShellDataContext.EntryStore.VDisks.TryGetValue(id,out d) || d.IsDeleted)
						{
							DriveEntry drive;
							if (!FileSystemVShellDataContext.EntryStore.Drives.TryGetValue(id,out drive))
								drive = DataContext.GetOrCreateVolume(container, vdisk_node);

							d = new DomainInfo();
							d.IsNew = true;
							d.IsModified = true;
							d.VDiskId = id;
							d.BasePath = (vdisk_node.Attributes["base_path"].Value);
							d.ContainerId = (container.EntryId);
							d.Container = container;
							d.OwnerId = (accnt.OwnerId);
							d.Account = accnt;
							ProviderExtensions.SetPrimaryNode(d, vdisk_node);
							ProviderExtensions.SetSecondaryFolder(d, drive);

							changes.Add(d);
						}
						entities.Add(d);
					}
					else
						remaining.Remove(d);
				}
				foreach (DomainInfo stale in remaining)
				{
					stale.IsDeleted = true;
					changes.Add(stale);
				}
			}
			result = HandlingResult.Completed;
		}
	}
    }
}
