/*
 * Declares small fixed-result holders nested in FileSystemVShellDataContext, together with the
 * delegate types and two enums used for change notifications. Each holder stores one entity in a
 * public Value field. Its Resolve(key, value) ignores both arguments and returns whatever Value
 * holds at the moment of the call, so it acts as a key-and-current-value callback with a preset
 * answer. The delegates come in a few shapes: list notifications carrying a ChangeSender, the
 * items and the command text; single-entity callbacks; bool predicates; and batch handlers that
 * take an entity collection, a change list and a ref HandlingResult. HandlingResult is the status
 * those batch handlers write back. EntityAfterLoadStatus is a data-contract enum for serialized
 * load state.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Runtime.Serialization;
	
	
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{

		/// <summary>
		/// Holds one EntityItem08 and hands it back from Resolve. Resolve takes (string,
		/// EntityItem08) and returns EntityItem08, so a method group such as holder.Resolve
		/// converts to Func&lt;string, EntityItem08, EntityItem08&gt;. That lets a caller pass a
		/// fixed result wherever a key-and-current-value callback is expected.
		/// </summary>
		private sealed class AttachShareScope
		{
			
			/// <summary>
			/// Public, writable and without an initializer, so it holds the type's default value
			/// until a caller assigns it; Resolve returns that default if called before assignment.
			/// </summary>
			public EntityItem08 Value;
			
			/// <summary>
			/// Both parameters are ignored, so Resolve("a", x) and Resolve("b", y) give the same
			/// result: whatever Value holds at that moment. A delegate made from this method keeps
			/// the holder instance and reads the field on each call, so reassigning Value later
			/// changes what later calls return.
			/// </summary>
			public EntityItem08 Resolve(string key, EntityItem08 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Same fixed-result holder typed for QueryRow41; one instance carries one Value, so two
		/// different preset rows need two holders.
		/// </summary>
		private sealed class AttachUserScope
		{
			
			public QueryRow41 Value;
			
			/// <summary>
			/// The incoming row is dropped, not merged or compared, and the key plays no part in
			/// choosing the result.
			/// </summary>
			public QueryRow41 Resolve(string key, QueryRow41 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for QueryRow46, shaped so that Resolve fits a Func&lt;string,
		/// QueryRow46, QueryRow46&gt;.
		/// </summary>
		private sealed class AttachQuotaScope
		{
			
			public QueryRow46 Value;
			
			/// <summary>
			/// Example: with Value set to row A, Resolve(key, row B) gives row A; with Value never
			/// set it gives the type's default.
			/// </summary>
			public QueryRow46 Resolve(string key, QueryRow46 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for Node; it is private and nested, so only
		/// FileSystemVShellDataContext, across all its partial parts, can create or read it.
		/// </summary>
		private sealed class AttachTagScope
		{
			
			public Node Value;
			
			/// <summary>
			/// Returns the stored Value unchanged; nothing about the key or the passed Node
			/// influences the result.
			/// </summary>
			public Node Resolve(string key, Node value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for ChildRecordSix that returns its preset entity from Resolve, whatever
		/// arguments are given.
		/// </summary>
		private sealed class AttachPolicyScope
		{
			
			/// <summary>
			/// Not synchronized; if one thread assigns Value while another calls Resolve, no lock
			/// orders the two.
			/// </summary>
			public ChildRecordSix Value;
			
			public ChildRecordSix Resolve(string key, ChildRecordSix value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for MountRecord with the same contract: assign Value first, then use Resolve as
		/// the callback.
		/// </summary>
		private sealed class AttachMountScope
		{
			
			public MountRecord Value;
			
			/// <summary>
			/// Because the key is ignored, every key resolved through one holder maps to the same
			/// MountRecord.
			/// </summary>
			public MountRecord Resolve(string key, MountRecord value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for ChildRecordSeven whose Resolve returns the stored entity.
		/// </summary>
		private sealed class AttachPermissionScope
		{
			
			public ChildRecordSeven Value;
			
			public ChildRecordSeven Resolve(string key, ChildRecordSeven value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for ChildRecordEight following the same pattern: Value is set by the owner, and
		/// Resolve reads it back.
		/// </summary>
		private sealed class AttachHistoryScope
		{
			
			public ChildRecordEight Value;
			
			public ChildRecordEight Resolve(string key, ChildRecordEight value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for BlockRecord; Resolve discards both arguments and yields Value.
		/// </summary>
		private sealed class AttachBlockScope
		{
			
			public BlockRecord Value;
			
			public BlockRecord Resolve(string key, BlockRecord value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-value resolver for FolderRoot2. The key and the incoming value are ignored and
		/// Value is always returned.
		/// </summary>
		private sealed class AttachChangeScope
		{
			
			/// <summary>
			/// Read fresh on every Resolve call, so the result is the FolderRoot2 assigned last, or
			/// the type's default if nothing was assigned.
			/// </summary>
			public FolderRoot2 Value;
			
			public FolderRoot2 Resolve(string key, FolderRoot2 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Holder for ChangeItem17, identical in behaviour to the other fixed-result holders.
		/// </summary>
		private sealed class AttachConfigScope
		{
			
			public ChangeItem17 Value;
			
			public ChangeItem17 Resolve(string key, ChangeItem17 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Follows the same pattern as the Attach scopes, holding a CachedPage: Resolve returns
		/// Value and discards both arguments.
		/// </summary>
		private sealed class ValueHolder12
		{
			
			public CachedPage Value;
			
			public CachedPage Resolve(string key, CachedPage value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for RemoteSite.
		/// </summary>
		private sealed class ValueHolder13
		{
			
			public RemoteSite Value;
			
			public RemoteSite Resolve(string key, RemoteSite value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for ChangeItem25.
		/// </summary>
		private sealed class ValueHolder14
		{
			
			public ChangeItem25 Value;
			
			public ChangeItem25 Resolve(string key, ChangeItem25 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for QueryRow58.
		/// </summary>
		private sealed class ValueHolder15
		{
			
			public QueryRow58 Value;
			
			public QueryRow58 Resolve(string key, QueryRow58 value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for Group.
		/// </summary>
		private sealed class ValueHolder16
		{
			
			public Group Value;
			
			public Group Resolve(string key, Group value)
			{
				return this.Value;
			}
		}

		/// <summary>
		/// Fixed-result holder for EntityItem06, the last of these holders.
		/// </summary>
		private sealed class ValueHolder17
		{
			
			public EntityItem06 Value;
			
			public EntityItem06 Resolve(string key, EntityItem06 value)
			{
				return this.Value;
			}
		}
	}

	/// <summary>
	/// List notification shape: a ChangeSender, the affected items and the command text. items is
	/// passed by value, so a handler can add to or remove from the list the caller holds, but
	/// assigning a new list to the parameter stays local to the handler.
	/// </summary>
	public delegate void ListChangingHandler(ChangeSender sender, List<AccessAccount> items, string commandText);
	public delegate void EntityRecord304(QueryRow58 entity);
	/// <summary>
	/// Batch handler shape: entities is the collection being worked on, changes holds the items
	/// involved, and handlingState is a ref result. In a multicast invocation every handler shares
	/// that one variable. Each handler sees the value left by the one before it, and the caller
	/// reads the last value written.
	/// </summary>
	public delegate void EntityRecord213(ConcurrentBag<QueryRow41> entities, List<QueryRow41> changes, ref HandlingResult handlingState);
	public delegate void ListChangedHandler(ChangeSender sender, List<FileNodeDataStream> items, string commandText);
	/// <summary>
	/// Ref list variant: a handler may replace items with a different list, and the caller sees the
	/// new reference after the call. With several subscribers, each later handler receives the list
	/// an earlier one assigned.
	/// </summary>
	public delegate void RefListChangingHandler(ChangeSender sender, ref List<QueryRow14> items, string commandText);
	public delegate void RefListChangedHandler(ChangeSender sender, ref List<ChangeItem26> items, string commandText);
	/// <summary>
	/// Single-entity callback shape, taking one QueryRow14 and returning nothing.
	/// </summary>
	public delegate void EntityRecord075(QueryRow14 entity);
	public delegate void EntityRecord236(ChangeSender sender, List<ChangeItem24> items, string commandText);
	public delegate void RefListLoadingHandler(ChangeSender sender, ref List<QueryRow46> items, string commandText);
	public delegate void EntityRecord238(QueryRow46 entity);
	/// <summary>
	/// Predicate shape returning bool. When a multicast instance is invoked, only the last
	/// handler's return value reaches the caller; earlier results are discarded.
	/// </summary>
	public delegate bool ChangeItem25Predicate(ChangeItem25 item);
	public delegate void RefListSavingHandler(ChangeSender sender, ref List<Audit> items, string commandText);
	public delegate void ListSavingHandler(ChangeSender sender, List<QueryRow19> items, string commandText);
	public delegate void EntityRecord155(QueryRow30 entity);
	public delegate void ListLoadedHandler(ChangeSender sender, List<Record18> items, string commandText);
	public delegate void DataEventHandler39(Record24 entity);
	public delegate void ListDeletingHandler(ChangeSender sender, List<Record32> items, string commandText);
	public delegate void EntityRecord243(Node entity);
	public delegate void CommentDeletedHandler(ChangeSender sender, List<EntityItem10> items, string commandText);
	public delegate void EntityRecord255(ChangeSender sender, List<RecordType25> items, string commandText);
	public delegate void ListInsertingHandler(ChangeSender sender, List<Record04> items, string commandText);
	public delegate void AttributesChangedHandler(ChangeSender sender, List<ChildRecordSix> items, string commandText);
	public delegate void ContentChangedHandler(MountRecord entity);
	public delegate void ListUpdatingHandler(ChangeSender sender, List<Record42> items, string commandText);
	public delegate void DataEventHandler28(ChangeItem07 entity);
	public delegate void ListRemovingHandler(ChangeSender sender, List<Link> items, string commandText);
	/// <summary>
	/// Here entities is a LINQ to SQL Table&lt;DeviceRecord&gt;, the context's table for that
	/// entity type, rather than an in-memory bag; changes lists the DeviceRecord items the handler
	/// is asked about.
	/// </summary>
	public delegate void CommandFailedHandler(Table<DeviceRecord> entities, List<DeviceRecord> changes, ref HandlingResult handlingState);
	/// <summary>
	/// A ConcurrentBag&lt;EntityItem06&gt; accepts adds from several threads without a lock, but it
	/// keeps no order, so handlers cannot rely on the order in which entries come out.
	/// </summary>
	public delegate void AlertRaisedHandler(ConcurrentBag<EntityItem06> entities, List<EntityItem06> changes, ref HandlingResult handlingState);
	public delegate void RefListUpdatingHandler(ChangeSender sender, ref List<Document> items, string commandText);
	public delegate void ListAddingHandler(ChangeSender sender, List<AuditRecord> items, string commandText);
	public delegate void DeviceChangedHandler(ChangeItem06 entity);
	public delegate void ContextEventHandler30(Label entity);
	public delegate void EntityRecord268(BlockRecord entity);
	public delegate void ListCommittingHandler(ChangeSender sender, List<ChildRecordTwo> items, string commandText);
	public delegate void EntityRecord266(ChangeSender sender, List<ChildRecordEight> items, string commandText);
	public delegate void ListRollingBackHandler(ChangeSender sender, List<Attachment> items, string commandText);
	public delegate void ListRefreshingHandler(ChangeSender sender, List<Label> items, string commandText);
	public delegate void ContextEventHandler36(Table<Mount> entities, List<Mount> changes, ref HandlingResult handlingState);
	public delegate void ContextEventHandler14(ChangeSender sender, List<EntityItem01> items, string commandText);
	public delegate void EntityRecord151(Record26 entity);
	public delegate void DataEventHandler27(ChangeSender sender, ref List<QueryRow25> items, string commandText);
	public delegate void RefListInsertingHandler(ChangeSender sender, ref List<EntityItem16> items, string commandText);
	public delegate void BlockChangedHandler(ChangeItem29 entity);
	public delegate void DataEventHandler09(Record12 entity);
	public delegate void ListValidatingHandler(ChangeSender sender, List<TableRecord08> items, string commandText);
	public delegate void RefListValidatingHandler(ChangeSender sender, ref List<FolderRoot2> items, string commandText);
	public delegate void EntityRecord263(ChildRecordEight entity);
	public delegate void ListMergingHandler(ChangeSender sender, List<TableRecord05> items, string commandText);
	public delegate void ListSynchronizingHandler(ChangeSender sender, List<EntityItem14> items, string commandText);
	public delegate void ListReplacingHandler(ChangeSender sender, List<FolderRoot2> items, string commandText);
	public delegate void ContextEventHandler16(QueryRow8 entity);
	public delegate void EntityRecord254(RecordType25 entity);
	public delegate void ListFilteringHandler(ChangeSender sender, List<QueryRow33> items, string commandText);
	public delegate void BatchCommittedHandler(QueryRow61 entity);
	public delegate void ListSortingHandler(ChangeSender sender, List<NoteRecord> items, string commandText);
	public delegate void ListGroupingHandler(ChangeSender sender, List<VersionRecord> items, string commandText);
	public delegate void RefListSortingHandler(ChangeSender sender, ref List<Group> items, string commandText);
	public delegate void RefListFilteringHandler(ChangeSender sender, ref List<QueryRow61> items, string commandText);
	public delegate void EntityRecord101(ChangeItem27 entity);
	public delegate void ListPagingHandler(ChangeSender sender, List<RemoteSite> items, string commandText);
	public delegate void EntityRecord276(ConcurrentBag<FolderRoot2> entities, List<FolderRoot2> changes, ref HandlingResult handlingState);
	/// <summary>
	/// Both entities and handlingState are ref, so a handler may swap in a whole new
	/// ConcurrentBag&lt;RemoteSite&gt; and the caller then works with that bag. The by-value form
	/// EntityRecord294 can only change the contents of the bag it was given.
	/// </summary>
	public delegate void EntityRecord295(ref ConcurrentBag<RemoteSite> entities, List<RemoteSite> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord015(ChangeSender sender, ref List<Permission> items, string commandText);
	public delegate void EntityRecord158(ChangeSender sender, List<QueryRow30> items, string commandText);
	public delegate void EntityRecord017(TableRecord11 entity);
	public delegate void RefListPagingHandler(ChangeSender sender, ref List<QueryRow35> items, string commandText);
	public delegate void ListCachingHandler(ChangeSender sender, List<Record38> items, string commandText);
	public delegate void EntityRecord006(Document entity);
	public delegate void ListExportingHandler(ChangeSender sender, List<FileNote> items, string commandText);
	public delegate void EntityRecord277(ref ConcurrentBag<FolderRoot2> entities, List<FolderRoot2> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord224(ChangeItem04 entity);
	public delegate void EntityRecord206(FileNote entity);
	public delegate void ConfigurationChangedHandler(Blob entity);
	public delegate void RefListExportingHandler(ChangeSender sender, ref List<QueryRow42> items, string commandText);
	public delegate void RefListGroupingHandler(ChangeSender sender, ref List<QueryRow33> items, string commandText);
	public delegate void RefListMergingHandler(ChangeSender sender, ref List<QueryRow37> items, string commandText);
	public delegate void ListImportingHandler(ChangeSender sender, List<Record14> items, string commandText);
	public delegate void ListArchivingHandler(ChangeSender sender, List<ChangeItem25> items, string commandText);
	public delegate void ListRestoringHandler(ChangeSender sender, List<ChildRecordSeven> items, string commandText);
	public delegate void ContextEventHandler42(Cache entity);
	public delegate void ListCopyingHandler(ChangeSender sender, List<RecordType43> items, string commandText);
	public delegate void ListMovingHandler(ChangeSender sender, List<QueryRow37> items, string commandText);
	public delegate void EntityRecord021(ChangeItem01 entity);
	public delegate void RefListCopyingHandler(ChangeSender sender, ref List<QueryRow19> items, string commandText);
	public delegate void EntityRecord007(ChangeItem05 entity);
	public delegate void ListReorderingHandler(ChangeSender sender, List<PermissionRecord> items, string commandText);
	public delegate void ListFilteringByKeyHandler(ChangeSender sender, List<GroupRecord> items, string commandText);
	public delegate void EntityRecord201(FileNodeDataStream entity);
	public delegate void ListTransformingHandler(ChangeSender sender, List<QueryRow41> items, string commandText);
	public delegate void ListProjectingHandler(ChangeSender sender, List<QueryRow46> items, string commandText);
	public delegate void EntityRecord070(ChangeItem26 entity);
	/// <summary>
	/// FileBackup2 names a type in the global namespace, which may differ from System.Object; it
	/// is used here as it stands.
	/// </summary>
	public delegate void ListJoiningHandler(ChangeSender sender, List<FileBackup2> items, string commandText);
	public delegate void RefListProjectingHandler(ChangeSender sender, ref List<EntityItem10> items, string commandText);
	public delegate void RefListJoiningHandler(ChangeSender sender, ref List<MountRecord> items, string commandText);
	public delegate void ListBatchingHandler(ChangeSender sender, List<Mount> items, string commandText);
	public delegate void ListDispatchingHandler(ChangeSender sender, List<EntityItem06> items, string commandText);
	public delegate void IdentityMapChangedHandler(CachedPage entity);
	public delegate void EntityRecord011(Permission entity);
	public delegate void EntityRecord200(FileDataStream entity);
	public delegate void RefListBatchingHandler(ChangeSender sender, ref List<ChangeItem23> items, string commandText);
	public delegate void EntityRecord081(VersionRecord entity);
	public delegate void ListBufferingHandler(ChangeSender sender, List<Record12> items, string commandText);
	public delegate void EntityRecord229(RecordType15 entity);
	public delegate void ContextEventHandler35(Mount entity);
	public delegate void RefListBufferingHandler(ChangeSender sender, ref List<QueryRow43> items, string commandText);
	public delegate void RefListDispatchingHandler(ChangeSender sender, ref List<CachedPage> items, string commandText);
	public delegate void RefListSplittingHandler(ChangeSender sender, ref List<QueryRow24> items, string commandText);
	public delegate void EntityRecord096(Record04 entity);
	public delegate void ListSplittingHandler(ChangeSender sender, List<Permission> items, string commandText);
	public delegate void ListGatheringHandler(ChangeSender sender, List<Record24> items, string commandText);
	public delegate void EntityRecord191(Record42 entity);
	public delegate void ListScheduledHandler(ChangeSender sender, List<QueryRow35> items, string commandText);
	public delegate void RefListArchivingHandler(ChangeSender sender, ref List<ChildRecordSeven> items, string commandText);
	public delegate void EntityRecord323(AuditLog entity);
	public delegate void ListTrackingHandler(ChangeSender sender, List<Record22> items, string commandText);
	public delegate void EntityRecord100(QueryRow19 entity);
	public delegate void ListSnapshottingHandler(ChangeSender sender, List<QueryRow24> items, string commandText);
	public delegate void ListNotifyingHandler(ChangeSender sender, List<ChangeItem06> items, string commandText);
	public delegate void ListRelatingHandler(ChangeSender sender, List<ChangeItem29> items, string commandText);
	public delegate void ListAggregatingHandler(ChangeSender sender, List<EntityItem12> items, string commandText);
	public delegate void ListDistinctHandler(ChangeSender sender, List<MountRecord> items, string commandText);
	public delegate void RefListNotifyingHandler(ChangeSender sender, ref List<QueryRow41> items, string commandText);
	public delegate void DataEventHandler14(Record14 entity);
	public delegate void ListRetryingHandler(ChangeSender sender, List<QueryRow16> items, string commandText);
	public delegate void ListRoutingHandler(ChangeSender sender, List<Node> items, string commandText);
	public delegate void CacheClearedHandler(ChangeItem24 entity);
	public delegate void ListThrottlingHandler(ChangeSender sender, List<Alert> items, string commandText);
	public delegate void EntityRecord080(ChildRecordThree entity);
	public delegate void RefListRoutingHandler(ChangeSender sender, ref List<BlockRecord> items, string commandText);
	public delegate void ChecksumVerifiedHandler(QueryRow20 entity);
	public delegate void ListEnrichingHandler(ChangeSender sender, List<EntityItem09> items, string commandText);
	public delegate void EntityRecord076(FileBackup2 entity);
	public delegate void EntityRecord282(ChangeItem16 entity);

	/// <summary>
	/// Status written back through the ref handlingState parameter of the batch handlers. Its
	/// default value is 0, UnHandled, so a HandlingResult declared without an initializer starts as
	/// unhandled.
	/// </summary>
	public enum HandlingResult : int
	{
		UnHandled = 0,
		Handled = 1,
		/// <summary>
		/// ContinueHandling is its own value 2, separate from Handled 1, so a comparison against
		/// Handled does not count it.
		/// </summary>
		ContinueHandling = 2,
		/// <summary>
		/// The names the data providers (009) report under: None is UnHandled; Success, Succeeded,
		/// Succesfull and Completed mean the provider synced the set, which is Handled; Updated
		/// means the sync changed the set's members.
		/// </summary>
		None = UnHandled,
		/// <summary>
		/// Success, Succeeded, Succesfull and Completed all equal 1. Enum.Parse of any of these
		/// names yields Handled, and Handled == Completed is true. Converting the value 1 back to
		/// text may produce any of the five names, so compare values, not ToString output. A switch
		/// also cannot hold both a Handled case and a Success case, since they are the same
		/// constant.
		/// </summary>
		Success = Handled,
		Succeeded = Handled,
		Succesfull = Handled,
		Completed = Handled,
		/// <summary>
		/// Updated, value 3, is the highest member. Casting an int outside 0 to 3 still yields a
		/// HandlingResult, which then matches no named member.
		/// </summary>
		Updated = 3,
	}

	public delegate void DataEventHandler34(Record22 entity);
	public delegate void ListAuditingHandler(ChangeSender sender, List<Drive> items, string commandText);

	/// <summary>
	/// Declared as a data contract named EntityAfterLoadStatus, so DataContractSerializer writes
	/// members by name under that contract name. Renaming the C# type keeps the wire name, but
	/// renaming a member changes it. The default value is NotLoaded (0).
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="EntityAfterLoadStatus")]
	public enum EntityAfterLoadStatus : int
	{
		/// <summary>
		/// Each member carries EnumMember, which is what lets DataContractSerializer write it. A
		/// value with no attributed member, such as (EntityAfterLoadStatus)4, makes serialization
		/// fail.
		/// </summary>
		[global::System.Runtime.Serialization.EnumMemberAttribute()]
		NotLoaded = 0,
		[global::System.Runtime.Serialization.EnumMemberAttribute()]
		Loaded = 1,
		[global::System.Runtime.Serialization.EnumMemberAttribute()]
		Stale = 2,
		[global::System.Runtime.Serialization.EnumMemberAttribute()]
		Removed = 3,
	}

	public delegate void EntityRecord150(ChangeItem15 entity);
	public delegate void RefListRetryingHandler(ChangeSender sender, ref List<RemoteSite> items, string commandText);
	public delegate void EntityRecord299(ChangeItem25 entity);
	/// <summary>
	/// Ref bag plus ref result for QueryRow8: a handler can replace the bag and set the outcome in
	/// one call. ContextEventHandler19 is the same shape without ref on the bag.
	/// </summary>
	public delegate void ContextEventHandler20(ref ConcurrentBag<QueryRow8> entities, List<QueryRow8> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord305(RecordType43 entity);
	public delegate void ListMappingHandler(ChangeSender sender, List<EntityItem16> items, string commandText);
	public delegate void ListCompensatingHandler(ChangeSender sender, List<ChangeItem20> items, string commandText);
	public delegate void RefListAggregatingHandler(ChangeSender sender, ref List<QueryRow27> items, string commandText);
	public delegate void EntityRecord292(Attachment entity);
	/// <summary>
	/// Bool test on a Node; NodeMatchPredicate has the same signature but is a separate type.
	/// </summary>
	public delegate bool NodePredicate(Node item);
	public delegate void RefListValidatingSaveHandler(ChangeSender sender, ref List<QueryRow58> items, string commandText);
	public delegate void EntityRecord001(AccessAccount entity);
	public delegate void ListReadingHandler(ChangeSender sender, List<ChangeItem07> items, string commandText);
	public delegate void RefListReadingHandler(ChangeSender sender, ref List<QueryRow23> items, string commandText);
	public delegate void DriverChangedHandler(QueryRow37 entity);
	public delegate void EntityRecord310(TableRecord03 entity);
	public delegate void ContextEventHandler12(ref ConcurrentBag<EntityItem01> entities, List<EntityItem01> changes, ref HandlingResult handlingState);
	public delegate void BucketChangedHandler(Record34 entity);
	public delegate void ContextEventHandler09(TableRecord14 entity);
	/// <summary>
	/// Table-based batch handler for GroupRecord. The Table belongs to a DataContext, which is not
	/// thread-safe, so unlike the ConcurrentBag handlers, work on it follows that context's
	/// single-threaded use.
	/// </summary>
	public delegate void EntityRecord212(Table<GroupRecord> entities, List<GroupRecord> changes, ref HandlingResult handlingState);
	public delegate void ContextEventHandler37(ConcurrentBag<EntityItem12> entities, List<EntityItem12> changes, ref HandlingResult handlingState);
	public delegate void RefListCompensatingHandler(ChangeSender sender, ref List<Cache> items, string commandText);
	public delegate void ArchiveChangedHandler(RemoteSite entity);
	public delegate void ListCoalescingHandler(ChangeSender sender, List<RecordType15> items, string commandText);
	public delegate void ContextEventHandler17(Policy entity);
	public delegate void ListFlushingHandler(ChangeSender sender, List<TableRecord14> items, string commandText);
	public delegate void RefListFlushingHandler(ChangeSender sender, ref List<QueryRow28> items, string commandText);
	public delegate void EntityRecord239(RecordType19 entity);
	public delegate void ListRecordingHandler(ChangeSender sender, List<LockRecord> items, string commandText);
	public delegate void ListReplayingHandler(ChangeSender sender, List<ShareRecord> items, string commandText);
	public delegate void ListRefreshingSecondaryHandler(ChangeSender sender, List<QueryRow28> items, string commandText);
	public delegate void ListSubscriptionHandler(ChangeSender sender, List<QueryRow8> items, string commandText);
	public delegate void ListUnsubscribingHandler(ChangeSender sender, List<QueryRow27> items, string commandText);
	public delegate void RefListRecordingHandler(ChangeSender sender, ref List<ChildRecordSix> items, string commandText);
	public delegate void RefListReplayingHandler(ChangeSender sender, ref List<EntityItem01> items, string commandText);
	/// <summary>
	/// Like the other predicates, it returns one bool per item and takes no sender or command text.
	/// </summary>
	public delegate bool QueryRow46Predicate(QueryRow46 item);
	public delegate void RefListUnsubscribingHandler(ChangeSender sender, ref List<QueryRow20> items, string commandText);
	public delegate void ListCheckpointHandler(ChangeSender sender, List<QueryRow61> items, string commandText);
	public delegate void DataEventHandler08(ChangeItem20 entity);
	public delegate void EntityRecord166(Record32 entity);
	public delegate void DirectoryCreatedHandler(ChangeItem18 entity);
	public delegate void ListRollbackHandler(ChangeSender sender, List<QueryRow14> items, string commandText);
	public delegate void ListSeedingHandler(ChangeSender sender, List<TableRecord03> items, string commandText);
	public delegate void ListDeduplicatingHandler(ChangeSender sender, List<EntityItem13> items, string commandText);
	public delegate void RefListSeedingHandler(ChangeSender sender, ref List<ChildRecordTwo> items, string commandText);
	public delegate void RefListDeduplicatingHandler(ChangeSender sender, ref List<ChangeItem17> items, string commandText);
	public delegate void ContextEventHandler03(Link entity);
	public delegate void DataEventHandler29(ShareRecord entity);
	public delegate void RefListCheckpointHandler(ChangeSender sender, ref List<EntityItem06> items, string commandText);
	/// <summary>
	/// FileWebUrlIE is qualified from the global namespace, so it may refer to a different
	/// type from the plain AuditRecord used at 430.
	/// </summary>
	public delegate void EntityRecord234(FileWebUrlIE entity);
	public delegate void EntityRecord106(ChangeItem10 entity);
	public delegate void ListSnapshotHandler(ChangeSender sender, List<Record26> items, string commandText);
	public delegate void RefListSnapshotHandler(ChangeSender sender, ref List<QueryRow16> items, string commandText);
	public delegate void DataEventHandler03(ChangeItem28 entity);
	public delegate void EntityRecord269(ChangeItem11 entity);
	public delegate void ListMirroringHandler(ChangeSender sender, List<TableRecord11> items, string commandText);
	public delegate void ListPartitioningHandler(ChangeSender sender, List<QueryRow23> items, string commandText);
	public delegate void ListSequencingHandler(ChangeSender sender, List<Audit> items, string commandText);
	public delegate void ListStreamingHandler(ChangeSender sender, List<Record34> items, string commandText);
	public delegate void EntityRecord309(Group entity);
	public delegate void ListBridgingHandler(ChangeSender sender, List<ChangeItem14> items, string commandText);
	public delegate void RefListMirroringHandler(ChangeSender sender, ref List<QueryRow30> items, string commandText);
	public delegate void ListForwardingHandler(ChangeSender sender, List<EntityItem18> items, string commandText);
	public delegate void EntityRecord156(Record28 entity);
	public delegate void EntityRecord315(TableRecord05 entity);
	public delegate void DataEventHandler33(QueryRow27 entity);
	/// <summary>
	/// Despite the Ref prefix, items here is not a ref parameter. A handler that assigns a new
	/// List&lt;QueryRow20&gt; to items changes nothing for the caller; only edits to the passed
	/// list are seen.
	/// </summary>
	public delegate void RefListStreamingHandler(ChangeSender sender, List<QueryRow20> items, string commandText);
	public delegate void ListAcknowledgingHandler(ChangeSender sender, List<QueryRow58> items, string commandText);
	public delegate void ListDraftingHandler(ChangeSender sender, List<QueryRow25> items, string commandText);
	public delegate void EntityRecord259(AuditRecord entity);
	public delegate void ListReconcilingHandler(ChangeSender sender, List<Record28> items, string commandText);
	public delegate void ListPublishingHandler(ChangeSender sender, List<Group> items, string commandText);
	public delegate void DataEventHandler13(QueryRow23 entity);
	public delegate void EntityRecord187(ChangeSender sender, List<EntityItem02> items, string commandText);
	public delegate void ListWatchingHandler(ChangeSender sender, List<EntityItem08> items, string commandText);
	public delegate void EntityRecord195(ChildRecordTwo entity);
	public delegate void CommandExecutedHandler(DeviceRecord entity);
	public delegate void EntityRecord175(ChangeItem09 entity);
	/// <summary>
	/// Because items is ref, the caller must pass an assignable variable, not a property or other
	/// expression, and reads back whatever list the handlers leave in it.
	/// </summary>
	public delegate void EntityRecord204(ChangeSender sender, ref List<FileDataStream> items, string commandText);
	public delegate void ListLockingHandler(ChangeSender sender, List<QueryRow42> items, string commandText);
	/// <summary>
	/// Committing handler over Table&lt;TableRecord14&gt;. handlingState arrives with whatever the
	/// caller passed, so a handler that leaves it alone hands that value back unchanged.
	/// </summary>
	public delegate void TableCommittingHandler(Table<TableRecord14> entities, List<TableRecord14> changes, ref HandlingResult handlingState);
	public delegate void RefListWatchingHandler(ChangeSender sender, ref List<Alert> items, string commandText);
	public delegate void RefListLockingHandler(ChangeSender sender, ref List<Node> items, string commandText);
	public delegate void DataEventHandler23(QueryRow25 entity);
	public delegate void MediaStreamChangedHandler(Record38 entity);
	public delegate void TableRollingBackHandler(Table<Attachment> entities, List<Attachment> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord223(QueryRow43 entity);
	public delegate void TableValidatingHandler(Table<TableRecord05> entities, List<TableRecord05> changes, ref HandlingResult handlingState);
	public delegate void RefListForwardingHandler(ChangeSender sender, ref List<ChangeItem09> items, string commandText);
	public delegate void EntityRecord090(Alert entity);
	public delegate void DataEventHandler18(QueryRow24 entity);
	public delegate void ListBroadcastingHandler(ChangeSender sender, List<Document> items, string commandText);
	public delegate void EntityRecord002(TableRecord08 entity);
	/// <summary>
	/// Ref ConcurrentBag&lt;QueryRow41&gt; form of EntityRecord213: a handler may set entities to
	/// null or to a new bag, and the caller receives that reference after the call.
	/// </summary>
	public delegate void EntityRecord214(ref ConcurrentBag<QueryRow41> entities, List<QueryRow41> changes, ref HandlingResult handlingState);
	public delegate void RefListPublishingHandler(ChangeSender sender, ref List<EntityItem12> items, string commandText);
	public delegate void ListIndexingHandler(ChangeSender sender, List<FileWebUrlIE> items, string commandText);
	public delegate void EntityRecord196(PermissionRecord entity);
	public delegate void BackupStartedHandler(QueryRow42 entity);
	public delegate void EntityRecord318(ref ConcurrentBag<EntityItem06> entities, List<EntityItem06> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord264(NoteRecord entity);
	public delegate void EntityRecord005(ChangeSender sender, ref List<AccessAccount> items, string commandText);
	public delegate void EntityRecord095(ChangeItem02 entity);
	public delegate void DataEventHandler24(Record18 entity);
	public delegate void ListQueueingHandler(ChangeSender sender, List<Blob> items, string commandText);
	public delegate void ListPersistingHandler(ChangeSender sender, List<ChildRecordThree> items, string commandText);
	public delegate void EntityRecord180(QueryRow35 entity);
	public delegate void ListHydratingHandler(ChangeSender sender, List<CachedPage> items, string commandText);
	public delegate void RefListHydratingHandler(ChangeSender sender, ref List<Link> items, string commandText);
	public delegate void EntityRecord170(QueryRow33 entity);
	public delegate void ContextEventHandler38(ref ConcurrentBag<EntityItem12> entities, List<EntityItem12> changes, ref HandlingResult handlingState);
	public delegate void ListSerializingHandler(ChangeSender sender, List<FileDataStream> items, string commandText);
	public delegate void RefListSerializingHandler(ChangeSender sender, ref List<QueryRow8> items, string commandText);
	public delegate void EntityRecord210(QueryRow41 entity);
	public delegate void EntityRecord248(ChildRecordSix entity);
	public delegate void ListFingerprintingHandler(ChangeSender sender, List<DeviceRecord> items, string commandText);
	public delegate void RefListAuditingHandler(ChangeSender sender, ref List<ChildRecordEight> items, string commandText);
	public delegate void EntityRecord244(ChangeItem21 entity);
	public delegate void ListCorrelatingHandler(ChangeSender sender, List<AuditLog> items, string commandText);
	/// <summary>
	/// By-value bag: adding to entities is seen by the caller, replacing it is not.
	/// ContextEventHandler20 takes the bag by ref.
	/// </summary>
	public delegate void ContextEventHandler19(ConcurrentBag<QueryRow8> entities, List<QueryRow8> changes, ref HandlingResult handlingState);
	public delegate void EntityRecord211(GroupRecord entity);
	public delegate void EntityRecord161(Record30 entity);
	/// <summary>
	/// Same signature as NodePredicate, yet the two are distinct delegate types. An instance of one
	/// cannot be assigned to a variable of the other without wrapping it, though the same lambda or
	/// method group converts to either.
	/// </summary>
	public delegate bool NodeMatchPredicate(Node item);
	public delegate void EntityRecord294(ConcurrentBag<RemoteSite> entities, List<RemoteSite> changes, ref HandlingResult handlingState);
	public delegate void ListAnnotatingHandler(ChangeSender sender, List<QueryRow43> items, string commandText);
	public delegate void ListTaggingHandler(ChangeSender sender, List<ChangeItem28> items, string commandText);
	public delegate void ListScoringHandler(ChangeSender sender, List<RecordType19> items, string commandText);
	public delegate void ListRankingHandler(ChangeSender sender, List<TagRecord> items, string commandText);
	public delegate void ListSamplingHandler(ChangeSender sender, List<Policy> items, string commandText);
	public delegate void RefListPersistingHandler(ChangeSender sender, ref List<ChildRecordThree> items, string commandText);
	public delegate void RefListWatchingSecondaryHandler(ChangeSender sender, ref List<EntityItem08> items, string commandText);
	public delegate void DataEventHandler38(QueryRow28 entity);
	public delegate void BackupFailedHandler(QueryRow16 entity);
	/// <summary>
	/// Non-ref list notification for Record30. The handler shares the caller's list object, so
	/// in-place edits are visible after the call, while a reassignment of items is not.
	/// </summary>
	public delegate void ListAllocatingHandler(ChangeSender sender, List<Record30> items, string commandText);
}
