using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The data providers' bases (009) whose hooks name records of
	// other files of 006. Each hook gets the owner, the owner's set and a list for the
	// members it adds or changes: the plain hook runs when the set is first read, the ByRef one when
	// the set is assigned. A hook does nothing by default and leaves the result untouched.

	/// <summary>
	/// Hooks of AssociationDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class AssociationProviderBase
	{
		public virtual void SyncAssociations(ChangeAction owner, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncAssociationsByRef(ChangeAction owner, ref EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellAccessDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class AccessProviderBase
	{
		public virtual void SyncAccessTokens(DomainEntity owner, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncAccounts(DomainEntity owner, EntitySet<AccountEntity> entities, List<AccountEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncSet1(DomainEntity owner, EntitySet<LogItem> entities, List<LogItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncSet2(DomainEntity owner, EntitySet<ZoneEntity> entities, List<ZoneEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncSet3(DomainEntity owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncSet4(DomainEntity owner, EntitySet<ChecklistNoteBase> entities, List<ChecklistNoteBase> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncSet5(DomainEntity owner, EntitySet<NoteDataItem> entities, List<NoteDataItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of FolderSyncProvider, VShellFolderDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class FolderProviderBase
	{
		public virtual void SyncFolders(VideoRequestContext owner, EntitySet<NoteTagLink> entities, List<NoteTagLink> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipSyncFolderRefs(VideoRequestContext owner, ref EntitySet<NoteTagLink> entities, List<NoteTagLink> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItems1(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItemsByRef1(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItems2(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItemsByRef2(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItems3(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItemsByRef3(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItems4(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItemsByRef4(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItems5(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void DelegateSyncItemsByRef5(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadFolders(FolderEntity2 owner, EntitySet<FolderAccess> entities, List<FolderAccess> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of EntitySyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class SyncProviderBase
	{
		public virtual void SyncItems(ItemSourceContext owner, EntitySet<SyncItem> entities, List<SyncItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipItems(ItemSourceContext owner, ref EntitySet<SyncItem> entities, List<SyncItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeItems(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeItemsByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeItemsCopy(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeItemsCopyByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeCategories(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeCategoriesByRef(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeRecords(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeRecordsByRef(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeGroups(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChangeGroupsByRef(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of NullSiteSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class VDiskSyncProviderBase
	{
		public virtual void SyncSiteVDisks(SiteContext owner, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncSiteZones(SiteContext owner, EntitySet<ZoneEntity> entities, List<ZoneEntity> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of SiteZoneSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class SiteZoneProviderBase
	{
		public virtual void SyncVDisks(AccountEntity owner, EntitySet<DomainInfo> entities, List<DomainInfo> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncAccountRefs(AccountEntity owner, EntitySet<AccountRecord> entities, List<AccountRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VDiskXmlSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class NodeSyncHandlerBase
	{
		public virtual void SyncVDiskEntities(ContainerEntry owner, EntitySet<DomainInfo> entities, List<DomainInfo> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellDataProvider3 (009) for the sets it fills.
	/// </summary>
	public abstract class FileSystemBaseProvider
	{
		public virtual void SyncNoteItems(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipFolderSync(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void PrepareFileNodes(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncBackupFolderEntries(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncFileEntries(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncNoteItemsByRef(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipFolderSyncByRef(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void PrepareFileNodesByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncBackupFolderEntriesByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncFileEntriesByRef(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of ZoneSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ZoneSyncProviderBase
	{
		public virtual void SyncZoneEntities(FileNodeSelector owner, EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
		{
		}

		public virtual void ClearZoneEntities(FileNodeSelector owner, ref EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyResourceSync(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyResourceSyncByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyResourceDelete(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyResourceDeleteByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChildSync(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyChildSyncByRef(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyLinkSync(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyLinkSyncByRef(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyGroupSync(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ApplyGroupSyncByRef(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of RelatedItemsSync (009) for the sets it fills.
	/// </summary>
	public abstract class RelatedItemsProviderBase
	{
		public virtual void PreviewAddRelatedRecord(IRole owner, EntitySet<RefItem> entities, List<RefItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of ContainerDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class VShellProviderBase2
	{
		public virtual void SyncFolders(FolderGroup owner, EntitySet<FolderItem> entities, List<FolderItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of ShareSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ShareSyncProviderBase
	{
		public virtual void ShareItems(FolderNodeSelector owner, EntitySet<ShareItem> entities, List<ShareItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipShareItems(FolderNodeSelector owner, ref EntitySet<ShareItem> entities, List<ShareItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeItems(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeItemsByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeItemsCopy(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeItemsCopyByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeCategories(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeCategoriesByRef(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeRecords(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeRecordsByRef(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeGroups(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ShareApplyChangeGroupsByRef(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of FileSystemVShellProvider (009) for the sets it fills.
	/// </summary>
	public abstract class VShellProviderBase
	{
		public virtual void SyncDirectories(DirectoryItem owner, EntitySet<DirectoryItem> entities, List<DirectoryItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncFiles(DirectoryItem owner, EntitySet<DirectoryFile> entities, List<DirectoryFile> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncSpecialFolders(DirectoryItem owner, EntitySet<FolderAccess> entities, List<FolderAccess> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncLinks(DirectoryItem owner, EntitySet<LinkRecord> entities, List<LinkRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncAttributes(DirectoryItem owner, EntitySet<AttributeRecord> entities, List<AttributeRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of FolderDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class FolderProviderBase3
	{
		public virtual void SyncFolders(ChildRecord owner, EntitySet<FolderRecord> entities, List<FolderRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of NodeLookupSyncHandler (009) for the sets it fills.
	/// </summary>
	public abstract class SyncHandlerBase
	{
		public virtual void SyncNodeEntries(FolderItem owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of NullResourceSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ResourceSyncProviderBase
	{
		public virtual void ResetVDiskSet(ITypedItem owner, EntitySet<FolderGroup> entities, List<FolderGroup> changes, ref HandlingResult result)
		{
		}

		public virtual void ResetZoneSet(ITypedItem owner, EntitySet<FolderRecord> entities, List<FolderRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of SecurityDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class SecurityProviderBase
	{
		public virtual void LoadStores(AccessTypeEntry owner, EntitySet<SiteContext> entities, List<SiteContext> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncStoreRefs(AccessTypeEntry owner, EntitySet<DataItem> entities, List<DataItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncLocalUsers(AccessTypeEntry owner, EntitySet<DomainEntity> entities, List<DomainEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncRoleAccounts(AccessTypeEntry owner, EntitySet<IRole> entities, List<IRole> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of SiteAccessSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ProviderBase2
	{
		public virtual void SyncSiteZoneAccesses(AssociatedEntity owner, EntitySet<RefItem> entities, List<RefItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncStorageAccesses(AssociatedEntity owner, EntitySet<DomainRecord> entities, List<DomainRecord> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellApplicationProvider (009) for the sets it fills.
	/// </summary>
	public abstract class ProviderBase
	{
		public virtual void SyncApplications(LookupResult owner, EntitySet<AppEntry> entities, List<AppEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipApplicationSync(LookupResult owner, ref EntitySet<AppEntry> entities, List<AppEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncApplicationFiles(LookupResult owner, EntitySet<FileRecord16> entities, List<FileRecord16> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipApplicationFileSync(LookupResult owner, ref EntitySet<FileRecord16> entities, List<FileRecord16> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardLoadLocations(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardRefreshLocations(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardStoreLocations(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardUpdateLocations(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardLoadLinks(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardUpdateLinks(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardLoadTags(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardUpdateTags(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardLoadStates(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void ForwardUpdateStates(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellDataProvider, VShellDriveProvider (009) for the sets it fills.
	/// </summary>
	public abstract class DataProviderBase
	{
		public virtual void LoadChildFolders(FolderRecord owner, EntitySet<FolderRecord> entities, List<FolderRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadSourceFiles(FolderRecord owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadRootFolders(FolderRecord owner, EntitySet<ContainerEntry> entities, List<ContainerEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadBackupStores(FolderRecord owner, EntitySet<FolderGroup> entities, List<FolderGroup> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadVirtualFolders(FolderRecord owner, EntitySet<ChecklistNoteBase> entities, List<ChecklistNoteBase> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadAccesses(FolderRecord owner, EntitySet<RefItem> entities, List<RefItem> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadAccessTokens(FolderRecord owner, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadAccessTokensForNode(FolderRecord owner, EntitySet<AssociatedEntity> entities, List<AssociatedEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadVirtualFolderContents(FolderRecord owner, EntitySet<ChangeSourceContext> entities, List<ChangeSourceContext> changes, ref HandlingResult result)
		{
		}

		public virtual void LoadUnsupported(FolderRecord owner, EntitySet<UnsupportedEntry> entities, List<UnsupportedEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void ResolveDriveEntry(DriveEntry owner, EntitySet<DirectoryItem> entities, List<DirectoryItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellDataProvider2 (009) for the sets it fills.
	/// </summary>
	public abstract class DataProviderBase3
	{
		public virtual void MergeDomains(DataItem owner, EntitySet<Domain> entities, List<Domain> changes, ref HandlingResult result)
		{
		}

		public virtual void MergeLogItems(DataItem owner, EntitySet<LogItem> entities, List<LogItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellEmptyDataProvider (009) for the sets it fills.
	/// </summary>
	public abstract class SyncProviderBase2
	{
		public virtual void MergeFirstItems(FileRecord4 owner, EntitySet<AuxRecordOne> entities, List<AuxRecordOne> changes, ref HandlingResult result)
		{
		}

		public virtual void MergeSecondItems(FileRecord4 owner, EntitySet<AuxRecordTwo> entities, List<AuxRecordTwo> changes, ref HandlingResult result)
		{
		}

		public virtual void MergeThirdItems(FileRecord4 owner, EntitySet<AuxRecordThree> entities, List<AuxRecordThree> changes, ref HandlingResult result)
		{
		}

		public virtual void MergeFourthItems(FileRecord4 owner, EntitySet<AuxRecordThree> entities, List<AuxRecordThree> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellEntitySyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class SyncProviderBase3
	{
		public virtual void SynchronizeFiles(AudioRequestContext owner, EntitySet<FileMetadata> entities, List<FileMetadata> changes, ref HandlingResult result)
		{
		}

		public virtual void SkipFileSync(AudioRequestContext owner, ref EntitySet<FileMetadata> entities, List<FileMetadata> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeFolders(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeFoldersByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeFolderItems(ChangeSourceContext owner, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeFolderItemsByRef(ChangeSourceContext owner, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeShares(ChangeSourceContext owner, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeSharesByRef(ChangeSourceContext owner, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeTags(ChangeSourceContext owner, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeTagsByRef(ChangeSourceContext owner, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeNotes(ChangeSourceContext owner, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}

		public virtual void SynchronizeNotesByRef(ChangeSourceContext owner, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellNodeSynchronizer and FileEntryDataProvider (009) for the sets they fill.
	/// </summary>
	public abstract class ISyncHandler
	{
		public virtual void LoadContents(Folder owner, EntitySet<ChangeSourceContext> entities, List<ChangeSourceContext> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncDirectoryEntries(DriveEntry owner, EntitySet<Folder> entities, List<Folder> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of VShellSyncProvider (009) for the sets it fills.
	/// </summary>
	public abstract class VShellSyncBase
	{
		public virtual void SyncAccounts(ParentLookup owner, EntitySet<AccountEntity> entities, List<AccountEntity> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncSiteZones(ParentLookup owner, EntitySet<FolderRecord> entities, List<FolderRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void SyncVdisks(ParentLookup owner, EntitySet<DriveEntry> entities, List<DriveEntry> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Hooks of ApplicationXmlSync (009) for the sets it fills.
	/// </summary>
	public abstract class DataProviderBase2
	{
		public virtual void PreviewAddNoteLink(AppEntry owner, EntitySet<FileRecord2> entities, List<FileRecord2> changes, ref HandlingResult result)
		{
		}

		public virtual void PreviewRemoveNoteLink(AppEntry owner, ref EntitySet<FileRecord2> entities, List<FileRecord2> changes, ref HandlingResult result)
		{
		}

		public virtual void PreviewAddNoteTagLink(AppEntry owner, EntitySet<NoteTagLink> entities, List<NoteTagLink> changes, ref HandlingResult result)
		{
		}

		public virtual void PreviewRemoveNoteTagLink(AppEntry owner, ref EntitySet<NoteTagLink> entities, List<NoteTagLink> changes, ref HandlingResult result)
		{
		}

		public virtual void PreviewAddFileExtensionRule(AppEntry owner, EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
		{
		}

		public virtual void PreviewRemoveFileExtensionRule(AppEntry owner, ref EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
		{
		}
	}
}
