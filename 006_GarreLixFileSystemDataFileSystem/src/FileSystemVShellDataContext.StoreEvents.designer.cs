#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class FileSystemVShellDataContext : global::System.Data.Linq.DataContext
	{
		private static EntityRecord318 CompiledQuery318;
		private static ListMergingHandler CompiledQuery319;
		private static ListDispatchingHandler CompiledQuery320;
		private static RefListCheckpointHandler CompiledQuery321;
		private static BatchCommittedHandler CompiledQuery322;
		private static EntityRecord323 CompiledQuery323;
		private static ListCorrelatingHandler CompiledQuery324;
		private static ListCheckpointHandler CompiledQuery325;
		private static RefListFilteringHandler CompiledQuery326;

		public static event EntityRecord318 StoreUpdated
		{
			add { CompiledQuery318 += value; }
			remove { CompiledQuery318 -= value; }
		}

		public static event ListMergingHandler StoreReset
		{
			add { CompiledQuery319 += value; }
			remove { CompiledQuery319 -= value; }
		}

		public static event ListDispatchingHandler CacheRefreshed
		{
			add { CompiledQuery320 += value; }
			remove { CompiledQuery320 -= value; }
		}

		public static event RefListCheckpointHandler SyncCompleted3
		{
			add { CompiledQuery321 += value; }
			remove { CompiledQuery321 -= value; }
		}

		public static event BatchCommittedHandler BatchCommitted
		{
			add { CompiledQuery322 += value; }
			remove { CompiledQuery322 -= value; }
		}

		public static event EntityRecord323 IndexRebuilt
		{
			add { CompiledQuery323 += value; }
			remove { CompiledQuery323 -= value; }
		}

		public static event ListCorrelatingHandler ChangeNotified
		{
			add { CompiledQuery324 += value; }
			remove { CompiledQuery324 -= value; }
		}

		public static event ListCheckpointHandler SnapshotTaken
		{
			add { CompiledQuery325 += value; }
			remove { CompiledQuery325 -= value; }
		}

		public static event RefListFilteringHandler QuotaExceeded2
		{
			add { CompiledQuery326 += value; }
			remove { CompiledQuery326 -= value; }
		}

		public static void RaiseFolderChange(AccessAccount entity)
		{
			if (CompiledQuery001 != null)
				CompiledQuery001(entity);
		}

		public static void RaiseVolumeChange(TableRecord08 entity)
		{
			if (CompiledQuery002 != null)
				CompiledQuery002(entity);
		}

		public static void RaiseVolumeBatch(ChangeSender sender, List<TableRecord08> entities, string opName, out bool handled)
		{
			handled = CompiledQuery003 != null;
			if (handled)
				CompiledQuery003(sender, entities, opName);
		}

		public static void RaiseFolderBatch(ChangeSender sender, List<AccessAccount> entities, string opName, out bool handled)
		{
			handled = CompiledQuery004 != null;
			if (handled)
				CompiledQuery004(sender, entities, opName);
			foreach (AccessAccount e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseFolderBatchRef(ChangeSender sender, ref List<AccessAccount> entities, string opName, out bool handled)
		{
			handled = CompiledQuery005 != null;
			if (handled)
				CompiledQuery005(sender, ref entities, opName);
			foreach (AccessAccount e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseDocumentChange(Document entity)
		{
			if (CompiledQuery006 != null)
				CompiledQuery006(entity);
		}

		public static void RaiseShareChange(ChangeItem05 entity)
		{
			if (CompiledQuery007 != null)
				CompiledQuery007(entity);
		}

		public static void RaiseShareBatch(ChangeSender sender, List<ChangeItem05> entities, string opName, out bool handled)
		{
			handled = CompiledQuery008 != null;
			if (handled)
				CompiledQuery008(sender, entities, opName);
		}

		public static void RaiseDocumentBatch(ChangeSender sender, List<Document> entities, string opName, out bool handled)
		{
			handled = CompiledQuery009 != null;
			if (handled)
				CompiledQuery009(sender, entities, opName);
			foreach (Document e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseDocumentBatchRef(ChangeSender sender, ref List<Document> entities, string opName, out bool handled)
		{
			handled = CompiledQuery010 != null;
			if (handled)
				CompiledQuery010(sender, ref entities, opName);
			foreach (Document e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaisePermissionChange(Permission entity)
		{
			if (CompiledQuery011 != null)
				CompiledQuery011(entity);
		}

		public static void RaiseDriveChange(Drive entity)
		{
			if (CompiledQuery012 != null)
				CompiledQuery012(entity);
		}

		public static void RaiseDriveBatch(ChangeSender sender, List<Drive> entities, string opName, out bool handled)
		{
			handled = CompiledQuery013 != null;
			if (handled)
				CompiledQuery013(sender, entities, opName);
		}

		public static void RaisePermissionBatch(ChangeSender sender, List<Permission> entities, string opName, out bool handled)
		{
			handled = CompiledQuery014 != null;
			if (handled)
				CompiledQuery014(sender, entities, opName);
			foreach (Permission e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaisePermissionBatchRef(ChangeSender sender, ref List<Permission> entities, string opName, out bool handled)
		{
			handled = CompiledQuery015 != null;
			if (handled)
				CompiledQuery015(sender, ref entities, opName);
			foreach (Permission e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSessionChange(ChangeItem14 entity)
		{
			if (CompiledQuery016 != null)
				CompiledQuery016(entity);
		}

		public static void RaiseUserChange(TableRecord11 entity)
		{
			if (CompiledQuery017 != null)
				CompiledQuery017(entity);
		}

		public static void RaiseUserBatch(ChangeSender sender, List<TableRecord11> entities, string opName, out bool handled)
		{
			handled = CompiledQuery018 != null;
			if (handled)
				CompiledQuery018(sender, entities, opName);
		}

		public static void RaiseSessionBatch(ChangeSender sender, List<ChangeItem14> entities, string opName, out bool handled)
		{
			handled = CompiledQuery019 != null;
			if (handled)
				CompiledQuery019(sender, entities, opName);
			foreach (ChangeItem14 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSessionBatchRef(ChangeSender sender, ref List<ChangeItem14> entities, string opName, out bool handled)
		{
			handled = CompiledQuery020 != null;
			if (handled)
				CompiledQuery020(sender, ref entities, opName);
			foreach (ChangeItem14 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseGroupChange(ChangeItem01 entity)
		{
			if (CompiledQuery021 != null)
				CompiledQuery021(entity);
		}

		public static void RaiseNodeChange(DocumentRecord entity)
		{
			if (CompiledQuery022 != null)
				CompiledQuery022(entity);
		}

		public static void RaiseNodeBatch(ChangeSender sender, List<DocumentRecord> entities, string opName, out bool handled)
		{
			handled = CompiledQuery023 != null;
			if (handled)
				CompiledQuery023(sender, entities, opName);
		}

		public static void RaiseGroupBatch(ChangeSender sender, List<ChangeItem01> entities, string opName, out bool handled)
		{
			handled = CompiledQuery024 != null;
			if (handled)
				CompiledQuery024(sender, entities, opName);
			foreach (ChangeItem01 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseGroupBatchRef(ChangeSender sender, ref List<ChangeItem01> entities, string opName, out bool handled)
		{
			handled = CompiledQuery025 != null;
			if (handled)
				CompiledQuery025(sender, ref entities, opName);
			foreach (ChangeItem01 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseLinkChange(Link entity)
		{
			if (CompiledQuery026 != null)
				CompiledQuery026(entity);
		}

		public static void RaiseLockChange(EntityItem09 entity)
		{
			if (CompiledQuery027 != null)
				CompiledQuery027(entity);
		}

		public static void RaiseLockBatch(ChangeSender sender, List<EntityItem09> entities, string opName, out bool handled)
		{
			handled = CompiledQuery028 != null;
			if (handled)
				CompiledQuery028(sender, entities, opName);
		}

		public static void RaiseLinkBatch(ChangeSender sender, List<Link> entities, string opName, out bool handled)
		{
			handled = CompiledQuery029 != null;
			if (handled)
				CompiledQuery029(sender, entities, opName);
			foreach (Link e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseLinkBatchRef(ChangeSender sender, ref List<Link> entities, string opName, out bool handled)
		{
			handled = CompiledQuery030 != null;
			if (handled)
				CompiledQuery030(sender, ref entities, opName);
			foreach (Link e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseTagChange(EntityItem01 entity)
		{
			if (CompiledQuery031 != null)
				CompiledQuery031(entity);
		}

		public static void RaiseVersionChange(TableRecord14 entity)
		{
			if (CompiledQuery032 != null)
				CompiledQuery032(entity);
		}

		public static void RaiseVersionBatch(ChangeSender sender, List<TableRecord14> entities, string opName, out bool handled)
		{
			handled = CompiledQuery036 != null;
			if (handled)
				CompiledQuery036(sender, entities, opName);
		}

		public static void RaiseTagBatch(ChangeSender sender, List<EntityItem01> entities, string opName, out bool handled)
		{
			handled = CompiledQuery037 != null;
			if (handled)
				CompiledQuery037(sender, entities, opName);
			foreach (EntityItem01 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseTagBatchRef(ChangeSender sender, ref List<EntityItem01> entities, string opName, out bool handled)
		{
			handled = CompiledQuery038 != null;
			if (handled)
				CompiledQuery038(sender, ref entities, opName);
			foreach (EntityItem01 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSnapshotChange(QueryRow8 entity)
		{
			if (CompiledQuery039 != null)
				CompiledQuery039(entity);
		}

		public static void RaisePolicyChange(Policy entity)
		{
			if (CompiledQuery040 != null)
				CompiledQuery040(entity);
		}

		public static void RaisePolicyBatch(ChangeSender sender, List<Policy> entities, string opName, out bool handled)
		{
			handled = CompiledQuery044 != null;
			if (handled)
				CompiledQuery044(sender, entities, opName);
		}

		public static void RaiseSnapshotBatch(ChangeSender sender, List<QueryRow8> entities, string opName, out bool handled)
		{
			handled = CompiledQuery045 != null;
			if (handled)
				CompiledQuery045(sender, entities, opName);
			foreach (QueryRow8 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSnapshotBatchRef(ChangeSender sender, ref List<QueryRow8> entities, string opName, out bool handled)
		{
			handled = CompiledQuery046 != null;
			if (handled)
				CompiledQuery046(sender, ref entities, opName);
			foreach (QueryRow8 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseQuotaChange(ChangeItem23 entity)
		{
			if (CompiledQuery047 != null)
				CompiledQuery047(entity);
		}

		public static void RaiseJournalChange(ChangeItem12 entity)
		{
			if (CompiledQuery048 != null)
				CompiledQuery048(entity);
		}

		public static void RaiseJournalBatch(ChangeSender sender, List<ChangeItem12> entities, string opName, out bool handled)
		{
			handled = CompiledQuery049 != null;
			if (handled)
				CompiledQuery049(sender, entities, opName);
		}

		public static void RaiseQuotaBatch(ChangeSender sender, List<ChangeItem23> entities, string opName, out bool handled)
		{
			handled = CompiledQuery050 != null;
			if (handled)
				CompiledQuery050(sender, entities, opName);
			foreach (ChangeItem23 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseQuotaBatchRef(ChangeSender sender, ref List<ChangeItem23> entities, string opName, out bool handled)
		{
			handled = CompiledQuery051 != null;
			if (handled)
				CompiledQuery051(sender, ref entities, opName);
			foreach (ChangeItem23 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseAuditChange(Audit entity)
		{
			if (CompiledQuery052 != null)
				CompiledQuery052(entity);
		}

		public static void RaiseLabelChange(Label entity)
		{
			if (CompiledQuery053 != null)
				CompiledQuery053(entity);
		}

		public static void RaiseLabelBatch(ChangeSender sender, List<Label> entities, string opName, out bool handled)
		{
			handled = CompiledQuery054 != null;
			if (handled)
				CompiledQuery054(sender, entities, opName);
		}

		public static void RaiseAuditBatch(ChangeSender sender, List<Audit> entities, string opName, out bool handled)
		{
			handled = CompiledQuery055 != null;
			if (handled)
				CompiledQuery055(sender, entities, opName);
			foreach (Audit e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseAuditBatchRef(ChangeSender sender, ref List<Audit> entities, string opName, out bool handled)
		{
			handled = CompiledQuery056 != null;
			if (handled)
				CompiledQuery056(sender, ref entities, opName);
			foreach (Audit e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSettingChange(EntityItem12 entity)
		{
			if (CompiledQuery057 != null)
				CompiledQuery057(entity);
		}

		public static void RaiseMountChange(Mount entity)
		{
			if (CompiledQuery058 != null)
				CompiledQuery058(entity);
		}

		public static void RaiseMountBatch(ChangeSender sender, List<Mount> entities, string opName, out bool handled)
		{
			handled = CompiledQuery062 != null;
			if (handled)
				CompiledQuery062(sender, entities, opName);
		}

		public static void RaiseSettingBatch(ChangeSender sender, List<EntityItem12> entities, string opName, out bool handled)
		{
			handled = CompiledQuery063 != null;
			if (handled)
				CompiledQuery063(sender, entities, opName);
			foreach (EntityItem12 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSettingBatchRef(ChangeSender sender, ref List<EntityItem12> entities, string opName, out bool handled)
		{
			handled = CompiledQuery064 != null;
			if (handled)
				CompiledQuery064(sender, ref entities, opName);
			foreach (EntityItem12 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseCacheChange(Cache entity)
		{
			if (CompiledQuery065 != null)
				CompiledQuery065(entity);
		}

		public static void RaiseBlobChange(Blob entity)
		{
			if (CompiledQuery066 != null)
				CompiledQuery066(entity);
		}

		public static void RaiseBlobBatch(ChangeSender sender, List<Blob> entities, string opName, out bool handled)
		{
			handled = CompiledQuery067 != null;
			if (handled)
				CompiledQuery067(sender, entities, opName);
		}

		public static void RaiseCacheBatch(ChangeSender sender, List<Cache> entities, string opName, out bool handled)
		{
			handled = CompiledQuery068 != null;
			if (handled)
				CompiledQuery068(sender, entities, opName);
			foreach (Cache e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseCacheBatchRef(ChangeSender sender, ref List<Cache> entities, string opName, out bool handled)
		{
			handled = CompiledQuery069 != null;
			if (handled)
				CompiledQuery069(sender, ref entities, opName);
			foreach (Cache e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseChunkChange(ChangeItem26 entity)
		{
			if (CompiledQuery070 != null)
				CompiledQuery070(entity);
		}

		public static void RaiseStreamChange(ChangeItem18 entity)
		{
			if (CompiledQuery071 != null)
				CompiledQuery071(entity);
		}

		public static void RaiseStreamBatch(ChangeSender sender, List<ChangeItem18> entities, string opName, out bool handled)
		{
			handled = CompiledQuery072 != null;
			if (handled)
				CompiledQuery072(sender, entities, opName);
		}

		public static void RaiseChunkBatch(ChangeSender sender, List<ChangeItem26> entities, string opName, out bool handled)
		{
			handled = CompiledQuery073 != null;
			if (handled)
				CompiledQuery073(sender, entities, opName);
			foreach (ChangeItem26 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseChunkBatchRef(ChangeSender sender, ref List<ChangeItem26> entities, string opName, out bool handled)
		{
			handled = CompiledQuery074 != null;
			if (handled)
				CompiledQuery074(sender, ref entities, opName);
			foreach (ChangeItem26 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSectorChange(QueryRow14 entity)
		{
			if (CompiledQuery075 != null)
				CompiledQuery075(entity);
		}

		public static void RaiseObjectChange(FileBackup2 entity)
		{
			if (CompiledQuery076 != null)
				CompiledQuery076(entity);
		}

		public static void RaiseObjectBatch(ChangeSender sender, List<FileBackup2> entities, string opName, out bool handled)
		{
			handled = CompiledQuery077 != null;
			if (handled)
				CompiledQuery077(sender, entities, opName);
		}

		public static void RaiseSectorBatch(ChangeSender sender, List<QueryRow14> entities, string opName, out bool handled)
		{
			handled = CompiledQuery078 != null;
			if (handled)
				CompiledQuery078(sender, entities, opName);
			foreach (QueryRow14 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSectorBatchRef(ChangeSender sender, ref List<QueryRow14> entities, string opName, out bool handled)
		{
			handled = CompiledQuery079 != null;
			if (handled)
				CompiledQuery079(sender, ref entities, opName);
			foreach (QueryRow14 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSegmentChange(ChildRecordThree entity)
		{
			if (CompiledQuery080 != null)
				CompiledQuery080(entity);
		}

		public static void RaiseTicketChange(VersionRecord entity)
		{
			if (CompiledQuery081 != null)
				CompiledQuery081(entity);
		}

		public static void RaiseTicketBatch(ChangeSender sender, List<VersionRecord> entities, string opName, out bool handled)
		{
			handled = CompiledQuery082 != null;
			if (handled)
				CompiledQuery082(sender, entities, opName);
		}

		public static void RaiseSegmentBatch(ChangeSender sender, List<ChildRecordThree> entities, string opName, out bool handled)
		{
			handled = CompiledQuery083 != null;
			if (handled)
				CompiledQuery083(sender, entities, opName);
			foreach (ChildRecordThree e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseSegmentBatchRef(ChangeSender sender, ref List<ChildRecordThree> entities, string opName, out bool handled)
		{
			handled = CompiledQuery084 != null;
			if (handled)
				CompiledQuery084(sender, ref entities, opName);
			foreach (ChildRecordThree e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseTokenChange(QueryRow16 entity)
		{
			if (CompiledQuery085 != null)
				CompiledQuery085(entity);
		}

		public static void RaiseRuleChange(EntityItem05 entity)
		{
			if (CompiledQuery086 != null)
				CompiledQuery086(entity);
		}

		public static void RaiseRuleBatch(ChangeSender sender, List<EntityItem05> entities, string opName, out bool handled)
		{
			handled = CompiledQuery087 != null;
			if (handled)
				CompiledQuery087(sender, entities, opName);
		}

		public static void RaiseTokenBatch(ChangeSender sender, List<QueryRow16> entities, string opName, out bool handled)
		{
			handled = CompiledQuery088 != null;
			if (handled)
				CompiledQuery088(sender, entities, opName);
			foreach (QueryRow16 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseTokenBatchRef(ChangeSender sender, ref List<QueryRow16> entities, string opName, out bool handled)
		{
			handled = CompiledQuery089 != null;
			if (handled)
				CompiledQuery089(sender, ref entities, opName);
			foreach (QueryRow16 e in entities.Where(d => d.IsEntityChanged))
				e.IsEntityChanged = false;
		}

		public static void RaiseAlertChange(Alert entity)
		{
			if (CompiledQuery090 != null)
				CompiledQuery090(entity);
		}

		public static void RaiseReportChange(EntityItem14 entity)
		{
			if (CompiledQuery091 != null)
				CompiledQuery091(entity);
		}
	}
		
}
#pragma warning restore 1591
