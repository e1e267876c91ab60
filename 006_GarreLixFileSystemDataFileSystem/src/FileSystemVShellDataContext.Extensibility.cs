/*
 * Routes save, load and merge work for the data context through optional static delegate hooks,
 * each of which is null until assigned. The public static OnEntitySaving methods pass one entity
 * to its hook if one is set. The OnEntitiesSaving methods pass a list, report through handled
 * whether a hook was present, and for several entity types then set IsEntityChanged to false on
 * every flagged entity. The private Merge and Load methods run two stages. A first hook receives a
 * Table or ConcurrentBag and fills an empty changed list; only if that list is non-empty is a
 * second hook called and the flags cleared. Some second-stage hooks are the same fields the public
 * saving methods call, so one handler can be reached from both paths.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq.Mapping;
	using System.Data.Linq;
	using System.Linq;
	using System.Linq.Expressions;

	public partial class FileSystemVShellDataContext : DataContext
	{
		/// <summary>
		/// Each field holds a delegate that is null by default. Because the fields are static, one
		/// assignment affects every instance of the context and every thread that reaches these
		/// methods. The fields pair up by method. In each Merge or Load method, a first-stage field
		/// (for example 033, 034, 035) fills the changed list, and a matching second-stage field
		/// three numbers higher (036, 037, 038) receives it.
		/// </summary>
		static TableCommittingHandler CompiledQuery033;
		static BagChangeHandler CompiledQuery034;
		static ContextEventHandler12 CompiledQuery035;
		static ListFlushingHandler CompiledQuery036;
		static ContextEventHandler14 CompiledQuery037;
		static RefListReplayingHandler CompiledQuery038;
		static TableChangeHandler CompiledQuery041;
		static ContextEventHandler19 CompiledQuery042;
		static ContextEventHandler20 CompiledQuery043;
		static ListSamplingHandler CompiledQuery044;
		static ListSubscriptionHandler CompiledQuery045;
		static RefListSerializingHandler CompiledQuery046;
		static ContextEventHandler36 CompiledQuery059;
		static ContextEventHandler37 CompiledQuery060;
		static ContextEventHandler38 CompiledQuery061;
		static ListBatchingHandler CompiledQuery062;
		static ListAggregatingHandler CompiledQuery063;
		static RefListPublishingHandler CompiledQuery064;
		/// <summary>
		/// CompiledQuery275, 276 and 277 are the first stage for the device-record table, load and
		/// ref-bag paths. Their second stages are 278, 279 and 280.
		/// </summary>
		static CommandFailedHandler CompiledQuery275;
		static EntityRecord276 CompiledQuery276;
		static EntityRecord277 CompiledQuery277;
		static ListFingerprintingHandler CompiledQuery278;
		static ListReplacingHandler CompiledQuery279;
		static RefListValidatingHandler CompiledQuery280;
		static TableRollingBackHandler CompiledQuery293;
		static EntityRecord294 CompiledQuery294;
		static EntityRecord295 CompiledQuery295;
		static ListRollingBackHandler CompiledQuery296;
		static ListPagingHandler CompiledQuery297;
		static RefListRetryingHandler CompiledQuery298;
		/// <summary>
		/// CompiledQuery307 through 317 serve the public saving methods below and, for 316 and 317,
		/// the first stage of the TableRecord05 and EntityItem06 merge and load.
		/// </summary>
		static ListAcknowledgingHandler CompiledQuery307;
		static RefListValidatingSaveHandler CompiledQuery308;
		static EntityRecord309 CompiledQuery309;
		static EntityRecord310 CompiledQuery310;
		static ListSeedingHandler CompiledQuery311;
		static ListPublishingHandler CompiledQuery312;
		static RefListSortingHandler CompiledQuery313;
		static EntityHandler07 CompiledQuery314;
		static EntityRecord315 CompiledQuery315;
		static TableValidatingHandler CompiledQuery316;
		static AlertRaisedHandler CompiledQuery317;

		#region Extensibility Method Definitions

		public static void OnEntitiesSaving02(ChangeSender sender, global::System.Collections.Generic.List<QueryRow58> entities, string contextName, out bool handled)
		{
			// handled only says whether a hook was present. It does not depend on what the hook
			// did, and it stays true even if the hook changed nothing. ReferenceEquals compares
			// the delegate reference directly with null.
			handled = !object.ReferenceEquals(CompiledQuery307, null);
			if (handled)
				CompiledQuery307(sender, entities, contextName);
			// The reset runs whether or not a hook was called, so flags are cleared even when
			// handled is false. The query is lazy and is evaluated during the foreach. Setting a
			// property on an element does not change the List, so enumeration is not invalidated.
			// Only entities whose flag equals true are touched. A null list reaches the hook first
			// and then makes Where throw ArgumentNullException.
			foreach (QueryRow58 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// Same as OnEntitiesSaving02, but the hook receives the list by ref and may replace it.
		/// The reset loop then walks whatever list entities refers to after the hook returns, and
		/// the caller's variable sees that replacement too.
		/// </summary>
		public static void OnEntitiesSavingByRef02(ChangeSender sender, ref global::System.Collections.Generic.List<QueryRow58> entities, string contextName, out bool handled) {
			// handled is computed before the call, so a hook that replaces the list does not
			// change it.
			handled = !object.ReferenceEquals(CompiledQuery308, null);
			if (handled)
				CompiledQuery308(sender, ref entities, contextName);
			foreach (QueryRow58 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// Single-entity saving hooks like this one return no handled flag and leave
		/// IsEntityChanged untouched. If CompiledQuery309 is null, the call has no effect.
		/// </summary>
		public static void OnEntitySaving02(Group entity)
		{
			if (!object.ReferenceEquals(CompiledQuery309, null))
				CompiledQuery309(entity);
		}

		public static void OnEntitySaving03(TableRecord03 entity)
		{
			if (!object.ReferenceEquals(CompiledQuery310, null))
				CompiledQuery310(entity);
		}

		/// <summary>
		/// Unlike OnEntitiesSaving02, this list path for TableRecord03 has no reset loop. Entities
		/// keep whatever IsEntityChanged value they had, whether or not CompiledQuery311 ran.
		/// </summary>
		public static void OnEntitiesSaving03(ChangeSender sender, global::System.Collections.Generic.List<TableRecord03> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery311, null);
			if (handled)
				CompiledQuery311(sender, entities, contextName);
		}

		/// <summary>
		/// Group-list counterpart of OnEntitiesSaving02. It calls CompiledQuery312 if set, then
		/// clears the flag on each flagged Group. Example: three Groups with flags true, false,
		/// true end with all three false, and handled is true only if CompiledQuery312 is set.
		/// </summary>
		public static void OnEntitiesSaving02List(ChangeSender sender, global::System.Collections.Generic.List<Group> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery312, null);
			if (handled)
				CompiledQuery312(sender, entities, contextName);
			foreach (Group d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// Ref form for Group lists. CompiledQuery313 may hand back a different list, and only the
		/// Groups in that final list have their flags cleared.
		/// </summary>
		public static void OnEntitiesSavingByRef02List(ChangeSender sender, ref global::System.Collections.Generic.List<Group> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery313, null);
			if (handled)
				CompiledQuery313(sender, ref entities, contextName);
			foreach (Group d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// The EntityItem06 single-entity hook. CompiledQuery314 is called only when assigned.
		/// </summary>
		public static void OnEntitySaving04(EntityItem06 entity)
		{
			if (!object.ReferenceEquals(CompiledQuery314, null))
				CompiledQuery314(entity);
		}

		/// <summary>
		/// The TableRecord05 single-entity hook, calling CompiledQuery315 when set.
		/// </summary>
		public static void OnEntitySaving05(TableRecord05 entity)
		{
			if (!object.ReferenceEquals(CompiledQuery315, null))
				CompiledQuery315(entity);
		}

		/// <summary>
		/// CompiledQuery319 is also the second-stage hook of MergeTableRecord04s. A handler
		/// installed there therefore runs here with a real sender and contextName, and after a
		/// merge with both as null. No flag reset follows on this path.
		/// </summary>
		public static void OnEntitiesSaving05(ChangeSender sender, global::System.Collections.Generic.List<TableRecord05> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery319, null);
			if (handled)
				CompiledQuery319(sender, entities, contextName);
		}

		/// <summary>
		/// CompiledQuery320 is shared with LoadTableRecord04s, which calls it with a null sender
		/// and a null context name. After the hook, every flagged EntityItem06 in the list is
		/// cleared.
		/// </summary>
		public static void OnEntitiesSaving04(ChangeSender sender, global::System.Collections.Generic.List<EntityItem06> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery320, null);
			if (handled)
				CompiledQuery320(sender, entities, contextName);
			foreach (EntityItem06 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// CompiledQuery321 is the same hook the ref-bag MergeTableRecord04s uses as its second
		/// stage. It may replace the list, and the reset loop runs over the list left in entities.
		/// </summary>
		public static void OnEntitiesSavingByRef04(ChangeSender sender, ref global::System.Collections.Generic.List<EntityItem06> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery321, null);
			if (handled)
				CompiledQuery321(sender, ref entities, contextName);
			foreach (EntityItem06 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// The QueryRow61 single-entity hook. It runs CompiledQuery322 if assigned and does nothing
		/// otherwise.
		/// </summary>
		public static void OnEntitySaving06(QueryRow61 entity)
		{
			if (!object.ReferenceEquals(CompiledQuery322, null))
				CompiledQuery322(entity);
		}

		/// <summary>
		/// The AuditLog single-entity hook. It has no handled output and no flag reset.
		/// </summary>
		public static void OnEntitySaving07(AuditLog entity)
		{
			if (!object.ReferenceEquals(CompiledQuery323, null))
				CompiledQuery323(entity);
		}

		/// <summary>
		/// AuditLog lists get no flag reset. handled is true exactly when CompiledQuery324 is set.
		/// </summary>
		public static void OnEntitiesSaving07(ChangeSender sender, global::System.Collections.Generic.List<AuditLog> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery324, null);
			if (handled)
				CompiledQuery324(sender, entities, contextName);
		}

		/// <summary>
		/// QueryRow61 list path. CompiledQuery325 runs first if set, then each flagged QueryRow61
		/// is cleared, even when no hook exists.
		/// </summary>
		public static void OnEntitiesSaving06(ChangeSender sender, global::System.Collections.Generic.List<QueryRow61> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery325, null);
			if (handled)
				CompiledQuery325(sender, entities, contextName);
			foreach (QueryRow61 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		/// <summary>
		/// Ref form for QueryRow61 lists. Flags are cleared on the list CompiledQuery326 leaves in
		/// entities, which may differ from the one passed in.
		/// </summary>
		public static void OnEntitiesSavingByRef06(ChangeSender sender, ref global::System.Collections.Generic.List<QueryRow61> entities, string contextName, out bool handled)
		{
			handled = !object.ReferenceEquals(CompiledQuery326, null);
			if (handled)
				CompiledQuery326(sender, ref entities, contextName);
			foreach (QueryRow61 d in
				from d in entities
				where d.IsEntityChanged == true
				select d)
				d.IsEntityChanged = false;
		}

		public void SetFilterText(string filterText)
		{
		}

		public void SetTitleText(string titleText)
		{
		}

		/// <summary>
		/// Each Insert, Update and Delete method from here on has an empty body, so calling one
		/// leaves the instance and the context unchanged.
		/// </summary>
		private void InsertTableRecord08(TableRecord08 instance) { }
		private void UpdateTableRecord08(TableRecord08 instance) { }
		private void DeleteTableRecord08(TableRecord08 instance) { }
		private void InsertTableRecord09(ChangeItem05 instance) { }
		private void UpdateTableRecord09(ChangeItem05 instance) { }
		private void DeleteTableRecord09(ChangeItem05 instance) { }
		private void InsertDrive(Drive instance) { }
		private void UpdateDrive(Drive instance) { }
		private void DeleteDrive(Drive instance) { }
		private void InsertTableRecord11(TableRecord11 instance) { }
		private void UpdateTableRecord11(TableRecord11 instance) { }
		private void DeleteTableRecord11(TableRecord11 instance) { }
		private void InsertDocumentRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord instance) { }
		private void UpdateDocumentRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord instance) { }
		private void DeleteDocumentRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord instance) { }
		private void InsertEntityItem09(EntityItem09 instance) { }
		private void UpdateEntityItem09(EntityItem09 instance) { }
		private void DeleteEntityItem09(EntityItem09 instance) { }
		private void InsertTableRecord14(TableRecord14 instance) { }
		private void UpdateTableRecord14(TableRecord14 instance) { }
		private void DeleteTableRecord14(TableRecord14 instance) { }
		
		/// <summary>
		/// Two-stage merge over a Table. First, CompiledQuery033 gets the table, an empty list to
		/// fill and result set to UnHandled. If the list then holds any entities, CompiledQuery036
		/// gets them with a null sender and null name, and each has IsEntityChanged set to false.
		/// Example: if the first hook adds 2 records, the second hook sees 2 and both flags end
		/// false. If the first hook is null or adds none, nothing else happens.
		/// </summary>
		private void MergeTableRecord14s(System.Data.Linq.Table<TableRecord14> table) {
			var changed = new global::System.Collections.Generic.List<TableRecord14>();
			// result is passed by ref so the first hook can set it. Its value afterwards does not
			// decide which later steps run here; only changed.Count does.
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery033, null))
				CompiledQuery033(table, changed, ref result);

			// The Count check skips the second hook when nothing was reported. Without it, the
			// second hook would be called with an empty list.
			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery036, null))
					CompiledQuery036(null, changed, null);
				// The flags are cleared after the second hook returns, so that hook still sees
				// them in their set state. The clearing happens even when CompiledQuery036 is
				// null.
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Load form. The bag is passed by value, so CompiledQuery034 cannot replace the caller's
		/// bag. The changed list it fills goes to CompiledQuery037, and its flags are cleared as in
		/// the Table form.
		/// </summary>
		private void LoadTableRecord14s(System.Collections.Concurrent.ConcurrentBag<EntityItem01> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem01>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery034, null))
				CompiledQuery034(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery037, null))
					CompiledQuery037(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag form. CompiledQuery035 may assign a new bag, which the caller then holds.
		/// CompiledQuery038 receives changed by ref and may swap it. If it sets changed to null,
		/// the following foreach throws NullReferenceException.
		/// </summary>
		private void MergeTableRecord14s(
			ref System.Collections.Concurrent.ConcurrentBag<EntityItem01> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem01>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery035, null))
				CompiledQuery035(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery038, null))
					CompiledQuery038(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Policy stubs. They have empty bodies and no effect.
		/// </summary>
		private void InsertPolicy(Policy instance) { }
		private void UpdatePolicy(Policy instance) { }
		private void DeletePolicy(Policy instance) { }
		
		/// <summary>
		/// Policy table merge. CompiledQuery041 fills changed; only a non-empty list goes to
		/// CompiledQuery044 and then has its flags reset.
		/// </summary>
		private void MergePolicies(System.Data.Linq.Table<Policy> table) {
			var changed = new global::System.Collections.Generic.List<Policy>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery041, null))
				CompiledQuery041(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery044, null))
					CompiledQuery044(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Policy load from a QueryRow8 bag. CompiledQuery042 reports changed rows and
		/// CompiledQuery045 receives them with null sender and name. With no first hook, changed
		/// stays empty and the method returns without further calls.
		/// </summary>
		private void LoadPolicies(System.Collections.Concurrent.ConcurrentBag<QueryRow8> bag) {
			var changed = new global::System.Collections.Generic.List<QueryRow8>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery042, null))
				CompiledQuery042(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery045, null))
					CompiledQuery045(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag Policy merge. CompiledQuery043 may replace the bag, and CompiledQuery046 may
		/// replace the changed list before flags are cleared on it.
		/// </summary>
		private void MergePolicies(
			ref System.Collections.Concurrent.ConcurrentBag<QueryRow8> bag) {
			var changed = new global::System.Collections.Generic.List<QueryRow8>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery043, null))
				CompiledQuery043(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery046, null))
					CompiledQuery046(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Empty-bodied stubs for ChangeItem12, Label and Mount.
		/// </summary>
		private void InsertTableRecord18(ChangeItem12 instance) { }
		private void UpdateTableRecord18(ChangeItem12 instance) { }
		private void DeleteTableRecord18(ChangeItem12 instance) { }
		private void InsertTableRecord19(Label instance) { }
		private void UpdateTableRecord19(Label instance) { }
		private void DeleteTableRecord19(Label instance) { }
		private void InsertTableRecord20(Mount instance) { }
		private void UpdateTableRecord20(Mount instance) { }
		private void DeleteTableRecord20(Mount instance) { }
		
		/// <summary>
		/// Mount table merge via CompiledQuery059 and then CompiledQuery062. The pattern and
		/// ordering are the same as MergeTableRecord14s.
		/// </summary>
		private void MergeTableRecord20s(System.Data.Linq.Table<Mount> table) {
			var changed = new global::System.Collections.Generic.List<Mount>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery059, null))
				CompiledQuery059(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery062, null))
					CompiledQuery062(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// EntityItem12 bag load. CompiledQuery060 fills the list and CompiledQuery063 consumes it.
		/// Flags are reset only when at least one item was reported.
		/// </summary>
		private void LoadTableRecord20s(System.Collections.Concurrent.ConcurrentBag<EntityItem12> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem12>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery060, null))
				CompiledQuery060(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery063, null))
					CompiledQuery063(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag EntityItem12 merge. The bag may be replaced by CompiledQuery061 and the list by
		/// CompiledQuery064, and the reset walks the final list.
		/// </summary>
		private void MergeTableRecord20s(
			ref System.Collections.Concurrent.ConcurrentBag<EntityItem12> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem12>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery061, null))
				CompiledQuery061(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery064, null))
					CompiledQuery064(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Empty-bodied stubs for the remaining record types up to the GroupRecord merge.
		/// </summary>
		private void InsertBlob(Blob instance) { }
		private void UpdateBlob(Blob instance) { }
		private void DeleteBlob(Blob instance) { }
		private void InsertChangeItem18(ChangeItem18 instance) { }
		private void UpdateChangeItem18(ChangeItem18 instance) { }
		private void DeleteChangeItem18(ChangeItem18 instance) { }
		private void InsertTableRecord24(FileBackup2 instance) { }
		private void UpdateTableRecord24(FileBackup2 instance) { }
		private void DeleteTableRecord24(FileBackup2 instance) { }
		private void InsertTableRecord25(global::GarreLix.FileSystem.Data.FileSystemVShellDB.VersionRecord instance) { }
		private void UpdateTableRecord25(global::GarreLix.FileSystem.Data.FileSystemVShellDB.VersionRecord instance) { }
		private void DeleteTableRecord25(global::GarreLix.FileSystem.Data.FileSystemVShellDB.VersionRecord instance) { }
		private void InsertEntityItem05(EntityItem05 instance) { }
		private void UpdateEntityItem05(EntityItem05 instance) { }
		private void DeleteEntityItem05(EntityItem05 instance) { }
		private void InsertEntityItem14(EntityItem14 instance) { }
		private void UpdateEntityItem14(EntityItem14 instance) { }
		private void DeleteEntityItem14(EntityItem14 instance) { }
		private void InsertTableRecord28(Record04 instance) { }
		private void UpdateTableRecord28(Record04 instance) { }
		private void DeleteTableRecord28(Record04 instance) { }
		private void InsertTableRecord29(ChangeItem27 instance) { }
		private void UpdateTableRecord29(ChangeItem27 instance) { }
		private void DeleteTableRecord29(ChangeItem27 instance) { }
		private void InsertChangeItem10(ChangeItem10 instance) { }
		private void UpdateChangeItem10(ChangeItem10 instance) { }
		private void DeleteChangeItem10(ChangeItem10 instance) { }
		private void InsertEntityItem13(EntityItem13 instance) { }
		private void UpdateEntityItem13(EntityItem13 instance) { }
		private void DeleteEntityItem13(EntityItem13 instance) { }
		private void InsertRecord12(Record12 instance) { }
		private void UpdateRecord12(Record12 instance) { }
		private void DeleteRecord12(Record12 instance) { }
		private void InsertTableRecord33(Record14 instance) { }
		private void UpdateTableRecord33(Record14 instance) { }
		private void DeleteTableRecord33(Record14 instance) { }
		private void InsertTableRecord34(EntityItem18 instance) { }
		private void UpdateTableRecord34(EntityItem18 instance) { }
		private void DeleteTableRecord34(EntityItem18 instance) { }
		private void InsertTableRecord35(Record18 instance) { }
		private void UpdateTableRecord35(Record18 instance) { }
		private void DeleteTableRecord35(Record18 instance) { }
		private void InsertTableRecord36(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord instance) { }
		private void UpdateTableRecord36(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord instance) { }
		private void DeleteTableRecord36(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord instance) { }
		private void InsertTableRecord37(Record22 instance) { }
		private void UpdateTableRecord37(Record22 instance) { }
		private void DeleteTableRecord37(Record22 instance) { }
		private void InsertRecord24(Record24 instance) { }
		private void UpdateRecord24(Record24 instance) { }
		private void DeleteRecord24(Record24 instance) { }
		private void InsertRecord26(Record26 instance) { }
		private void UpdateRecord26(Record26 instance) { }
		private void DeleteRecord26(Record26 instance) { }
		private void InsertRecord28(Record28 instance) { }
		private void UpdateRecord28(Record28 instance) { }
		private void DeleteRecord28(Record28 instance) { }
		private void InsertRecord30(Record30 instance) { }
		private void UpdateRecord30(Record30 instance) { }
		private void DeleteRecord30(Record30 instance) { }
		private void InsertRecord32(Record32 instance) { }
		private void UpdateRecord32(Record32 instance) { }
		private void DeleteRecord32(Record32 instance) { }
		private void InsertTableRecord43(Record34 instance) { }
		private void UpdateTableRecord43(Record34 instance) { }
		private void DeleteTableRecord43(Record34 instance) { }
		private void InsertTagRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.TagRecord instance) { }
		private void UpdateTagRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.TagRecord instance) { }
		private void DeleteTagRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.TagRecord instance) { }
		private void InsertTableRecord45(Record38 instance) { }
		private void UpdateTableRecord45(Record38 instance) { }
		private void DeleteTableRecord45(Record38 instance) { }
		private void InsertEntityItem02(EntityItem02 instance) { }
		private void UpdateEntityItem02(EntityItem02 instance) { }
		private void DeleteEntityItem02(EntityItem02 instance) { }
		private void InsertTableRecord47(Record42 instance) { }
		private void UpdateTableRecord47(Record42 instance) { }
		private void DeleteTableRecord47(Record42 instance) { }
		private void InsertPermissionRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord instance) { }
		private void UpdatePermissionRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord instance) { }
		private void DeletePermissionRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord instance) { }
		private void InsertTableRecord49(FileNodeDataStream instance) { }
		private void UpdateTableRecord49(FileNodeDataStream instance) { }
		private void DeleteTableRecord49(FileNodeDataStream instance) { }
		private void InsertLinkRecord(FileNote instance) { }
		private void UpdateLinkRecord(FileNote instance) { }
		private void DeleteLinkRecord(FileNote instance) { }
		private void InsertGroupRecord(GroupRecord instance) { }
		private void UpdateGroupRecord(GroupRecord instance) { }
		private void DeleteGroupRecord(GroupRecord instance) { }
		
		/// <summary>
		/// GroupRecord table merge. CompiledQuery212 is the first stage and CompiledQuery215 the
		/// second, following the same two-stage order as the other Table merges.
		/// </summary>
		private void MergeGroupRecords(System.Data.Linq.Table<GroupRecord> table) {
			var changed = new global::System.Collections.Generic.List<GroupRecord>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery212, null))
				CompiledQuery212(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery215, null))
					CompiledQuery215(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// QueryRow41 bag load. It calls CompiledQuery213 and then, if anything was reported,
		/// CompiledQuery216, before clearing each reported row's flag.
		/// </summary>
		private void LoadGroupRecords(System.Collections.Concurrent.ConcurrentBag<QueryRow41> bag) {
			var changed = new global::System.Collections.Generic.List<QueryRow41>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery213, null))
				CompiledQuery213(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery216, null))
					CompiledQuery216(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag QueryRow41 merge. CompiledQuery214 may swap the bag, and CompiledQuery217 may
		/// swap the changed list that is then reset.
		/// </summary>
		private void MergeGroupRecords(
			ref System.Collections.Concurrent.ConcurrentBag<QueryRow41> bag) {
			var changed = new global::System.Collections.Generic.List<QueryRow41>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery214, null))
				CompiledQuery214(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery217, null))
					CompiledQuery217(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Stubs for ChangeItem13 through DeviceRecord. Every body is empty.
		/// </summary>
		private void InsertTableRecord52(ChangeItem13 instance) { }
		private void UpdateTableRecord52(ChangeItem13 instance) { }
		private void DeleteTableRecord52(ChangeItem13 instance) { }
		private void InsertChangeItem04(ChangeItem04 instance) { }
		private void UpdateChangeItem04(ChangeItem04 instance) { }
		private void DeleteChangeItem04(ChangeItem04 instance) { }
		private void InsertTableRecord54(RecordType15 instance) { }
		private void UpdateTableRecord54(RecordType15 instance) { }
		private void DeleteTableRecord54(RecordType15 instance) { }
		private void InsertTableRecord55(FileWebUrlIE instance) { }
		private void UpdateTableRecord55(FileWebUrlIE instance) { }
		private void DeleteTableRecord55(FileWebUrlIE instance) { }
		private void InsertTableRecord56(RecordType19 instance) { }
		private void UpdateTableRecord56(RecordType19 instance) { }
		private void DeleteTableRecord56(RecordType19 instance) { }
		private void InsertTableRecord57(ChangeItem21 instance) { }
		private void UpdateTableRecord57(ChangeItem21 instance) { }
		private void DeleteTableRecord57(ChangeItem21 instance) { }
		private void InsertLockRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord instance) { }
		private void UpdateLockRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord instance) { }
		private void DeleteLockRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.LockRecord instance) { }
		private void InsertRecordType25(RecordType25 instance) { }
		private void UpdateRecordType25(RecordType25 instance) { }
		private void DeleteRecordType25(RecordType25 instance) { }
		private void InsertAuditRecord(AuditRecord instance) { }
		private void UpdateAuditRecord(AuditRecord instance) { }
		private void DeleteAuditRecord(AuditRecord instance) { }
		private void InsertNoteRecord(NoteRecord instance) { }
		private void UpdateNoteRecord(NoteRecord instance) { }
		private void DeleteNoteRecord(NoteRecord instance) { }
		private void InsertChangeItem11(ChangeItem11 instance) { }
		private void UpdateChangeItem11(ChangeItem11 instance) { }
		private void DeleteChangeItem11(ChangeItem11 instance) { }
		private void InsertDeviceRecord(DeviceRecord instance) { }
		private void UpdateDeviceRecord(DeviceRecord instance) { }
		private void DeleteDeviceRecord(DeviceRecord instance) { }
		
		/// <summary>
		/// DeviceRecord table merge. CompiledQuery275 reports changed rows and CompiledQuery278
		/// handles them with a null sender and null context name.
		/// </summary>
		private void MergeDeviceRecords(System.Data.Linq.Table<DeviceRecord> table) {
			var changed = new global::System.Collections.Generic.List<DeviceRecord>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery275, null))
				CompiledQuery275(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery278, null))
					CompiledQuery278(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// FolderRoot2 bag load. The bag is not passed by ref, so CompiledQuery276 works on the
		/// caller's bag object but cannot rebind the variable.
		/// </summary>
		private void LoadDeviceRecords(System.Collections.Concurrent.ConcurrentBag<FolderRoot2> bag) {
			var changed = new global::System.Collections.Generic.List<FolderRoot2>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery276, null))
				CompiledQuery276(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery279, null))
					CompiledQuery279(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag form for FolderRoot2. CompiledQuery277 may swap the bag, and CompiledQuery280
		/// may swap the changed list.
		/// </summary>
		private void MergeDeviceRecords(
			ref System.Collections.Concurrent.ConcurrentBag<FolderRoot2> bag) {
			// A new empty list is created on every call, so items reported by an earlier call
			// never carry over.
			var changed = new global::System.Collections.Generic.List<FolderRoot2>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery277, null))
				CompiledQuery277(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery280, null))
					CompiledQuery280(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Stubs for ChangeItem16, Document2 and Attachment, each with an empty body.
		/// </summary>
		private void InsertChangeItem16(ChangeItem16 instance) { }
		private void UpdateChangeItem16(ChangeItem16 instance) { }
		private void DeleteChangeItem16(ChangeItem16 instance) { }
		private void InsertTableRecord65(Document2 instance) { }
		private void UpdateTableRecord65(Document2 instance) { }
		private void DeleteTableRecord65(Document2 instance) { }
		private void InsertAttachment(Attachment instance) { }
		private void UpdateAttachment(Attachment instance) { }
		private void DeleteAttachment(Attachment instance) { }
		
		/// <summary>
		/// Attachment table merge. CompiledQuery293 reports changes and CompiledQuery296 receives
		/// them, after which each reported Attachment's flag is set false.
		/// </summary>
		private void MergeAttachments(System.Data.Linq.Table<Attachment> table) {
			var changed = new global::System.Collections.Generic.List<Attachment>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery293, null))
				CompiledQuery293(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery296, null))
					CompiledQuery296(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// RemoteSite bag load using CompiledQuery294 and then CompiledQuery297. If the first hook
		/// is unset, the list stays empty and the method ends at the Count check.
		/// </summary>
		private void LoadAttachments(System.Collections.Concurrent.ConcurrentBag<RemoteSite> bag) {
			var changed = new global::System.Collections.Generic.List<RemoteSite>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery294, null))
				CompiledQuery294(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery297, null))
					CompiledQuery297(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag RemoteSite merge. CompiledQuery295 may replace the bag and CompiledQuery298 the
		/// list, and the reset applies to the list left in changed.
		/// </summary>
		private void MergeAttachments(
			ref System.Collections.Concurrent.ConcurrentBag<RemoteSite> bag) {
			var changed = new global::System.Collections.Generic.List<RemoteSite>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery295, null))
				CompiledQuery295(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery298, null))
					CompiledQuery298(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// Stubs for EntityItem15, RecordType43, TableRecord03 and TableRecord05, each with an
		/// empty body.
		/// </summary>
		private void InsertEntityItem15(EntityItem15 instance) { }
		private void UpdateEntityItem15(EntityItem15 instance) { }
		private void DeleteEntityItem15(EntityItem15 instance) { }
		private void InsertTableRecord68(RecordType43 instance) { }
		private void UpdateTableRecord68(RecordType43 instance) { }
		private void DeleteTableRecord68(RecordType43 instance) { }
		private void InsertTableRecord02(TableRecord03 instance) { }
		private void UpdateTableRecord02(TableRecord03 instance) { }
		private void DeleteTableRecord02(TableRecord03 instance) { }
		private void InsertTableRecord04(TableRecord05 instance) { }
		private void UpdateTableRecord04(TableRecord05 instance) { }
		private void DeleteTableRecord04(TableRecord05 instance) { }
		
		/// <summary>
		/// TableRecord05 table merge. Its second stage, CompiledQuery319, is the same hook
		/// OnEntitiesSaving05 calls. After a merge, that handler runs with a null sender and a null
		/// context name.
		/// </summary>
		private void MergeTableRecord04s(System.Data.Linq.Table<TableRecord05> table) {
			var changed = new global::System.Collections.Generic.List<TableRecord05>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery316, null))
				CompiledQuery316(table, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery319, null))
					CompiledQuery319(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// EntityItem06 bag load. Its second stage is CompiledQuery320, which is shared with
		/// OnEntitiesSaving04. Flags are reset here too, so reported items end with IsEntityChanged
		/// false on either path.
		/// </summary>
		private void LoadTableRecord04s(System.Collections.Concurrent.ConcurrentBag<EntityItem06> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem06>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery317, null))
				CompiledQuery317(bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery320, null))
					CompiledQuery320(null, changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}

		/// <summary>
		/// Ref-bag EntityItem06 merge. CompiledQuery318 may replace the bag. CompiledQuery321,
		/// which is shared with OnEntitiesSavingByRef04, may replace the list before the reset.
		/// </summary>
		private void MergeTableRecord04s(
			ref System.Collections.Concurrent.ConcurrentBag<EntityItem06> bag) {
			var changed = new global::System.Collections.Generic.List<EntityItem06>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (!object.ReferenceEquals(CompiledQuery318, null))
				CompiledQuery318(ref bag, changed, ref result);

			if (changed.Count > 0) {
				if (!object.ReferenceEquals(CompiledQuery321, null))
					CompiledQuery321(null, ref changed, null);
				foreach (var v in changed)
					v.IsEntityChanged = false;
			}
		}
		/// <summary>
		/// AuditLog stubs with empty bodies.
		/// </summary>
		private void InsertTableRecord06(AuditLog instance) { }
		private void UpdateTableRecord06(AuditLog instance) { }
		private void DeleteTableRecord06(AuditLog instance) { }
		#endregion
		

		/// <summary>
		/// Static wrapper over Instance. Reading returns whatever Instance currently holds, and
		/// assigning replaces it for every caller of Current, since the property is static.
		/// </summary>
		public static FileSystemVShellDataContext Current
		{
			get { return Instance; }
			set { Instance = value; }
		}
	}
}
