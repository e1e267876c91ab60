#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;

	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// handled is computed before the delegate is called, so it reports only whether a delegate
		/// was attached. Because entities is passed by ref, the delegate may assign a different
		/// list, and both the clearing loop and the caller then work with that new list. Example:
		/// the caller passes list A with two flagged rows, and the delegate sets entities to list B
		/// with one flagged row. Afterwards the caller's variable refers to B, B's row is cleared,
		/// and A's two rows keep true.
		/// </summary>
		public static void RaiseRecordType01Deleting(ChangeSender sender, ref System.Collections.Generic.List<QueryRow37> entities, string message, out bool handled) { handled = CompiledQuery194 != null; if (handled) CompiledQuery194(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// Single-entity raisers give no feedback. There is no handled flag, so a caller cannot
		/// tell whether a delegate ran. The entity is handed over unchecked, null included, and no
		/// flag is touched afterwards.
		/// </summary>
		public static void RaiseRecordType02Single(ChildRecordTwo entity) { if (CompiledQuery195 != null) CompiledQuery195(entity); }
		/// <summary>
		/// Any exception thrown by the delegate propagates straight out of the raiser. The call is
		/// made synchronously on the caller's thread, with no catch around it.
		/// </summary>
		public static void RaiseRecordType03Single(PermissionRecord entity) { if (CompiledQuery196 != null) CompiledQuery196(entity); }
		/// <summary>
		/// List raisers of this shape give the delegate the same list object the caller holds.
		/// Items the delegate adds or removes are visible to the caller, but it cannot substitute
		/// another list. No clearing follows, so whatever the delegate leaves in the entities is
		/// kept.
		/// </summary>
		public static void RaiseRecordType03List(ChangeSender sender, System.Collections.Generic.List<PermissionRecord> entities, string message, out bool handled) { handled = CompiledQuery197 != null; if (handled) CompiledQuery197(sender, entities, message); }
		/// <summary>
		/// The clearing loop runs whether or not a delegate was attached, so entities must be
		/// non-null even when handled comes back false; Enumerable.Where throws
		/// ArgumentNullException on a null source. ToList fixes the set of matching entities before
		/// any setter runs, so the assignments inside the loop cannot change which entities are
		/// visited.
		/// </summary>
		public static void RaiseRecordType02List(ChangeSender sender, System.Collections.Generic.List<ChildRecordTwo> entities, string message, out bool handled) { handled = CompiledQuery198 != null; if (handled) CompiledQuery198(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// After the delegate returns, entities must still refer to a list. The clearing step calls
		/// Where on it, and a null left by the delegate makes that call throw ArgumentNullException
		/// after the delegate has already run.
		/// </summary>
		public static void RaiseRecordType02RefList(ChangeSender sender, ref System.Collections.Generic.List<ChildRecordTwo> entities, string message, out bool handled) { handled = CompiledQuery199 != null; if (handled) CompiledQuery199(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// When the field is null the call does nothing, so a notification raised before anything
		/// subscribes is dropped without any signal.
		/// </summary>
		public static void RaiseRecordType04Single(FileDataStream entity) { if (CompiledQuery200 != null) CompiledQuery200(entity); }
		public static void RaiseRecordType05Single(FileNodeDataStream entity) { if (CompiledQuery201 != null) CompiledQuery201(entity); }
		/// <summary>
		/// When no delegate is attached, handled is false and the list comes back exactly as
		/// passed, because this variant does no clearing.
		/// </summary>
		public static void RaiseRecordType05List(ChangeSender sender, System.Collections.Generic.List<FileNodeDataStream> entities, string message, out bool handled) { handled = CompiledQuery202 != null; if (handled) CompiledQuery202(sender, entities, message); }
		/// <summary>
		/// The filter is evaluated after the delegate returns, so it sees values the delegate
		/// wrote. Example: three entities have flags true, false, true, and the delegate sets the
		/// second to true. handled is true and all three end with false. Entities whose flag is
		/// already false are skipped rather than rewritten.
		/// </summary>
		public static void RaiseRecordType04List(ChangeSender sender, System.Collections.Generic.List<FileDataStream> entities, string message, out bool handled) { handled = CompiledQuery203 != null; if (handled) CompiledQuery203(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// The caller must pass a variable, not a value. After the call, that variable holds
		/// whichever list the delegate left, with its flagged entities already cleared.
		/// </summary>
		public static void RaiseRecordType04RefList(ChangeSender sender, ref System.Collections.Generic.List<FileDataStream> entities, string message, out bool handled) { handled = CompiledQuery204 != null; if (handled) CompiledQuery204(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// The raiser itself does not touch the entity, so any change a subscriber makes to it is
		/// the only effect of the call.
		/// </summary>
		public static void RaiseRecordType06Single(EntityItem08 entity) { if (CompiledQuery205 != null) CompiledQuery205(entity); }
		public static void RaiseRecordType07Single(FileNote entity) { if (CompiledQuery206 != null) CompiledQuery206(entity); }
		/// <summary>
		/// The message string is forwarded unchanged. This raiser neither reads nor checks it, so
		/// its meaning is set entirely by the subscriber.
		/// </summary>
		public static void RaiseRecordType07List(ChangeSender sender, System.Collections.Generic.List<FileNote> entities, string message, out bool handled) { handled = CompiledQuery207 != null; if (handled) CompiledQuery207(sender, entities, message); }
		/// <summary>
		/// Clearing compares with true, so only entities whose _324679695 equals true are reset.
		/// With an empty list the loop does nothing, and only the delegate call, if any, has an
		/// effect.
		/// </summary>
		public static void RaiseRecordType06List(ChangeSender sender, System.Collections.Generic.List<EntityItem08> entities, string message, out bool handled) { handled = CompiledQuery208 != null; if (handled) CompiledQuery208(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// If the field holds a multicast delegate, subscribers run in order. Each one receives the
		/// list reference left by the one before, because the ref argument is shared across the
		/// invocation list. Clearing happens once, after the last subscriber.
		/// </summary>
		public static void RaiseRecordType06RefList(ChangeSender sender, ref System.Collections.Generic.List<EntityItem08> entities, string message, out bool handled) { handled = CompiledQuery209 != null; if (handled) CompiledQuery209(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType08Single(QueryRow41 entity) { if (CompiledQuery210 != null) CompiledQuery210(entity); }
		public static void RaiseRecordType09Single(GroupRecord entity) { if (CompiledQuery211 != null) CompiledQuery211(entity); }
		/// <summary>
		/// handled is assigned before the delegate runs, so it records whether a delegate was
		/// attached when the call began, whatever the delegate later does.
		/// </summary>
		public static void RaiseRecordType09List(ChangeSender sender, System.Collections.Generic.List<GroupRecord> entities, string message, out bool handled) { handled = CompiledQuery215 != null; if (handled) CompiledQuery215(sender, entities, message); }
		public static void RaiseRecordType08List(ChangeSender sender, System.Collections.Generic.List<QueryRow41> entities, string message, out bool handled) { handled = CompiledQuery216 != null; if (handled) CompiledQuery216(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType08RefList(ChangeSender sender, ref System.Collections.Generic.List<QueryRow41> entities, string message, out bool handled) { handled = CompiledQuery217 != null; if (handled) CompiledQuery217(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType10Single(QueryRow42 entity) { if (CompiledQuery218 != null) CompiledQuery218(entity); }
		public static void RaiseRecordType11Single(ChangeItem13 entity) { if (CompiledQuery219 != null) CompiledQuery219(entity); }
		public static void RaiseRecordType11List(ChangeSender sender, System.Collections.Generic.List<ChangeItem13> entities, string message, out bool handled) { handled = CompiledQuery220 != null; if (handled) CompiledQuery220(sender, entities, message); }
		/// <summary>
		/// sender is passed through untouched and may be whatever the caller supplies, null
		/// included. Nothing in the raiser inspects it.
		/// </summary>
		public static void RaiseRecordType10List(ChangeSender sender, System.Collections.Generic.List<QueryRow42> entities, string message, out bool handled) { handled = CompiledQuery221 != null; if (handled) CompiledQuery221(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType10RefList(ChangeSender sender, ref System.Collections.Generic.List<QueryRow42> entities, string message, out bool handled) { handled = CompiledQuery222 != null; if (handled) CompiledQuery222(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType12Single(QueryRow43 entity) { if (CompiledQuery223 != null) CompiledQuery223(entity); }
		public static void RaiseRecordType13Single(ChangeItem04 entity) { if (CompiledQuery224 != null) CompiledQuery224(entity); }
		public static void RaiseRecordType13List(ChangeSender sender, System.Collections.Generic.List<ChangeItem04> entities, string message, out bool handled) { handled = CompiledQuery225 != null; if (handled) CompiledQuery225(sender, entities, message); }
		/// <summary>
		/// If the delegate throws, the exception leaves before the clearing loop starts. Flagged
		/// entities then keep true, and the caller gets the exception instead of a usable handled
		/// value.
		/// </summary>
		public static void RaiseRecordType12List(ChangeSender sender, System.Collections.Generic.List<QueryRow43> entities, string message, out bool handled) { handled = CompiledQuery226 != null; if (handled) CompiledQuery226(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType12RefList(ChangeSender sender, ref System.Collections.Generic.List<QueryRow43> entities, string message, out bool handled) { handled = CompiledQuery227 != null; if (handled) CompiledQuery227(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType14Single(EntityItem10 entity) { if (CompiledQuery228 != null) CompiledQuery228(entity); }
		public static void RaiseRecordType15Single(RecordType15 entity) { if (CompiledQuery229 != null) CompiledQuery229(entity); }
		public static void RaiseRecordType15List(ChangeSender sender, System.Collections.Generic.List<RecordType15> entities, string message, out bool handled) { handled = CompiledQuery230 != null; if (handled) CompiledQuery230(sender, entities, message); }
		/// <summary>
		/// The raisers are static and read the delegate fields without an instance, so those fields
		/// are static too. One subscription therefore serves every FileSystemVShellDataContext in
		/// the application domain.
		/// </summary>
		public static void RaiseRecordType14List(ChangeSender sender, System.Collections.Generic.List<EntityItem10> entities, string message, out bool handled) { handled = CompiledQuery231 != null; if (handled) CompiledQuery231(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType14RefList(ChangeSender sender, ref System.Collections.Generic.List<EntityItem10> entities, string message, out bool handled) { handled = CompiledQuery232 != null; if (handled) CompiledQuery232(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType16Single(ChangeItem24 entity) { if (CompiledQuery233 != null) CompiledQuery233(entity); }
		public static void RaiseRecordType17Single(FileWebUrlIE entity) { if (CompiledQuery234 != null) CompiledQuery234(entity); }
		public static void RaiseRecordType17List(ChangeSender sender, System.Collections.Generic.List<FileWebUrlIE> entities, string message, out bool handled) { handled = CompiledQuery235 != null; if (handled) CompiledQuery235(sender, entities, message); }
		/// <summary>
		/// Example: no delegate is attached and the list holds two flagged entities. handled is
		/// false and both entities still end with false, so this raiser clears the flags whether or
		/// not anything subscribed.
		/// </summary>
		public static void RaiseRecordType16List(ChangeSender sender, System.Collections.Generic.List<ChangeItem24> entities, string message, out bool handled) { handled = CompiledQuery236 != null; if (handled) CompiledQuery236(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType16RefList(ChangeSender sender, ref System.Collections.Generic.List<ChangeItem24> entities, string message, out bool handled) { handled = CompiledQuery237 != null; if (handled) CompiledQuery237(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType18Single(QueryRow46 entity) { if (CompiledQuery238 != null) CompiledQuery238(entity); }
		public static void RaiseRecordType19Single(RecordType19 entity) { if (CompiledQuery239 != null) CompiledQuery239(entity); }
		public static void RaiseRecordType19List(ChangeSender sender, System.Collections.Generic.List<RecordType19> entities, string message, out bool handled) { handled = CompiledQuery240 != null; if (handled) CompiledQuery240(sender, entities, message); }
		/// <summary>
		/// The clearing predicate reads _324679695 on each element, so a list that contains a null
		/// element throws NullReferenceException during clearing, after any delegate has already
		/// run.
		/// </summary>
		public static void RaiseRecordType18List(ChangeSender sender, System.Collections.Generic.List<QueryRow46> entities, string message, out bool handled) { handled = CompiledQuery241 != null; if (handled) CompiledQuery241(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType18RefList(ChangeSender sender, ref System.Collections.Generic.List<QueryRow46> entities, string message, out bool handled) { handled = CompiledQuery242 != null; if (handled) CompiledQuery242(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType20Single(Node entity) { if (CompiledQuery243 != null) CompiledQuery243(entity); }
		public static void RaiseRecordType21Single(ChangeItem21 entity) { if (CompiledQuery244 != null) CompiledQuery244(entity); }
		public static void RaiseRecordType21List(ChangeSender sender, System.Collections.Generic.List<ChangeItem21> entities, string message, out bool handled) { handled = CompiledQuery245 != null; if (handled) CompiledQuery245(sender, entities, message); }
		/// <summary>
		/// Clearing writes only the flag. It removes no entities, so the list keeps its length and
		/// order.
		/// </summary>
		public static void RaiseRecordType20List(ChangeSender sender, System.Collections.Generic.List<Node> entities, string message, out bool handled) { handled = CompiledQuery246 != null; if (handled) CompiledQuery246(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType20RefList(ChangeSender sender, ref System.Collections.Generic.List<Node> entities, string message, out bool handled) { handled = CompiledQuery247 != null; if (handled) CompiledQuery247(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType22Single(ChildRecordSix entity) { if (CompiledQuery248 != null) CompiledQuery248(entity); }
		public static void RaiseRecordType23Single(LockRecord entity) { if (CompiledQuery249 != null) CompiledQuery249(entity); }
		public static void RaiseRecordType23List(ChangeSender sender, System.Collections.Generic.List<LockRecord> entities, string message, out bool handled) { handled = CompiledQuery250 != null; if (handled) CompiledQuery250(sender, entities, message); }
		public static void RaiseRecordType22List(ChangeSender sender, System.Collections.Generic.List<ChildRecordSix> entities, string message, out bool handled) { handled = CompiledQuery251 != null; if (handled) CompiledQuery251(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// Use the non-ref raiser when the caller must keep its own list object, and the RefList
		/// raiser when the subscriber may supply a new list. Both clear flags the same way.
		/// </summary>
		public static void RaiseRecordType22RefList(ChangeSender sender, ref System.Collections.Generic.List<ChildRecordSix> entities, string message, out bool handled) { handled = CompiledQuery252 != null; if (handled) CompiledQuery252(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType24Single(MountRecord entity) { if (CompiledQuery253 != null) CompiledQuery253(entity); }
		public static void RaiseRecordType25Single(RecordType25 entity) { if (CompiledQuery254 != null) CompiledQuery254(entity); }
		public static void RaiseRecordType25List(ChangeSender sender, System.Collections.Generic.List<RecordType25> entities, string message, out bool handled) { handled = CompiledQuery255 != null; if (handled) CompiledQuery255(sender, entities, message); }
		public static void RaiseRecordType24List(ChangeSender sender, System.Collections.Generic.List<MountRecord> entities, string message, out bool handled) { handled = CompiledQuery256 != null; if (handled) CompiledQuery256(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType24RefList(ChangeSender sender, ref System.Collections.Generic.List<MountRecord> entities, string message, out bool handled) { handled = CompiledQuery257 != null; if (handled) CompiledQuery257(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType26Single(ChildRecordSeven entity) { if (CompiledQuery258 != null) CompiledQuery258(entity); }
		public static void RaiseRecordType27Single(AuditRecord entity) { if (CompiledQuery259 != null) CompiledQuery259(entity); }
		public static void RaiseRecordType27List(ChangeSender sender, System.Collections.Generic.List<AuditRecord> entities, string message, out bool handled) { handled = CompiledQuery260 != null; if (handled) CompiledQuery260(sender, entities, message); }
		public static void RaiseRecordType26List(ChangeSender sender, System.Collections.Generic.List<ChildRecordSeven> entities, string message, out bool handled) { handled = CompiledQuery261 != null; if (handled) CompiledQuery261(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// If the same entity appears twice and is flagged, ToList holds it twice and the loop sets
		/// false on it twice. The second write stores the same value, so duplicates do no harm.
		/// </summary>
		public static void RaiseRecordType26RefList(ChangeSender sender, ref System.Collections.Generic.List<ChildRecordSeven> entities, string message, out bool handled) { handled = CompiledQuery262 != null; if (handled) CompiledQuery262(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType28Single(ChildRecordEight entity) { if (CompiledQuery263 != null) CompiledQuery263(entity); }
		public static void RaiseRecordType29Single(NoteRecord entity) { if (CompiledQuery264 != null) CompiledQuery264(entity); }
		public static void RaiseRecordType29List(ChangeSender sender, System.Collections.Generic.List<NoteRecord> entities, string message, out bool handled) { handled = CompiledQuery265 != null; if (handled) CompiledQuery265(sender, entities, message); }
		public static void RaiseRecordType28List(ChangeSender sender, System.Collections.Generic.List<ChildRecordEight> entities, string message, out bool handled) { handled = CompiledQuery266 != null; if (handled) CompiledQuery266(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType28RefList(ChangeSender sender, ref System.Collections.Generic.List<ChildRecordEight> entities, string message, out bool handled) { handled = CompiledQuery267 != null; if (handled) CompiledQuery267(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType30Single(BlockRecord entity) { if (CompiledQuery268 != null) CompiledQuery268(entity); }
		public static void RaiseRecordType31Single(ChangeItem11 entity) { if (CompiledQuery269 != null) CompiledQuery269(entity); }
		public static void RaiseRecordType31List(ChangeSender sender, System.Collections.Generic.List<ChangeItem11> entities, string message, out bool handled) { handled = CompiledQuery270 != null; if (handled) CompiledQuery270(sender, entities, message); }
		public static void RaiseRecordType30List(ChangeSender sender, System.Collections.Generic.List<BlockRecord> entities, string message, out bool handled) { handled = CompiledQuery271 != null; if (handled) CompiledQuery271(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType30RefList(ChangeSender sender, ref System.Collections.Generic.List<BlockRecord> entities, string message, out bool handled) { handled = CompiledQuery272 != null; if (handled) CompiledQuery272(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType32Single(FolderRoot2 entity) { if (CompiledQuery273 != null) CompiledQuery273(entity); }
		public static void RaiseRecordType33Single(DeviceRecord entity) { if (CompiledQuery274 != null) CompiledQuery274(entity); }
		public static void RaiseRecordType33List(ChangeSender sender, System.Collections.Generic.List<DeviceRecord> entities, string message, out bool handled) { handled = CompiledQuery278 != null; if (handled) CompiledQuery278(sender, entities, message); }
		public static void RaiseRecordType32List(ChangeSender sender, System.Collections.Generic.List<FolderRoot2> entities, string message, out bool handled) { handled = CompiledQuery279 != null; if (handled) CompiledQuery279(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType32RefList(ChangeSender sender, ref System.Collections.Generic.List<FolderRoot2> entities, string message, out bool handled) { handled = CompiledQuery280 != null; if (handled) CompiledQuery280(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType34Single(ChangeItem17 entity) { if (CompiledQuery281 != null) CompiledQuery281(entity); }
		public static void RaiseRecordType35Single(ChangeItem16 entity) { if (CompiledQuery282 != null) CompiledQuery282(entity); }
		/// <summary>
		/// For a multicast delegate in the non-ref list raisers, every subscriber receives the same
		/// list object, so items removed by an earlier subscriber are already gone for later ones.
		/// </summary>
		public static void RaiseRecordType35List(ChangeSender sender, System.Collections.Generic.List<ChangeItem16> entities, string message, out bool handled) { handled = CompiledQuery283 != null; if (handled) CompiledQuery283(sender, entities, message); }
		public static void RaiseRecordType34List(ChangeSender sender, System.Collections.Generic.List<ChangeItem17> entities, string message, out bool handled) { handled = CompiledQuery284 != null; if (handled) CompiledQuery284(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType34RefList(ChangeSender sender, ref System.Collections.Generic.List<ChangeItem17> entities, string message, out bool handled) { handled = CompiledQuery285 != null; if (handled) CompiledQuery285(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType36Single(CachedPage entity) { if (CompiledQuery286 != null) CompiledQuery286(entity); }
		public static void RaiseRecordType37Single(Document2 entity) { if (CompiledQuery287 != null) CompiledQuery287(entity); }
		public static void RaiseRecordType37List(ChangeSender sender, System.Collections.Generic.List<Document2> entities, string message, out bool handled) { handled = CompiledQuery288 != null; if (handled) CompiledQuery288(sender, entities, message); }
		public static void RaiseRecordType36List(ChangeSender sender, System.Collections.Generic.List<CachedPage> entities, string message, out bool handled) { handled = CompiledQuery289 != null; if (handled) CompiledQuery289(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// The clearing loop walks the copy made by ToList, not the list itself, so it is not
		/// affected if the list is changed while the loop runs.
		/// </summary>
		public static void RaiseRecordType36RefList(ChangeSender sender, ref System.Collections.Generic.List<CachedPage> entities, string message, out bool handled) { handled = CompiledQuery290 != null; if (handled) CompiledQuery290(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType38Single(RemoteSite entity) { if (CompiledQuery291 != null) CompiledQuery291(entity); }
		public static void RaiseRecordType39Single(Attachment entity) { if (CompiledQuery292 != null) CompiledQuery292(entity); }
		public static void RaiseRecordType39List(ChangeSender sender, System.Collections.Generic.List<Attachment> entities, string message, out bool handled) { handled = CompiledQuery296 != null; if (handled) CompiledQuery296(sender, entities, message); }
		public static void RaiseRecordType38List(ChangeSender sender, System.Collections.Generic.List<RemoteSite> entities, string message, out bool handled) { handled = CompiledQuery297 != null; if (handled) CompiledQuery297(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType38RefList(ChangeSender sender, ref System.Collections.Generic.List<RemoteSite> entities, string message, out bool handled) { handled = CompiledQuery298 != null; if (handled) CompiledQuery298(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType40Single(ChangeItem25 entity) { if (CompiledQuery299 != null) CompiledQuery299(entity); }
		public static void RaiseRecordType41Single(EntityItem15 entity) { if (CompiledQuery300 != null) CompiledQuery300(entity); }
		public static void RaiseRecordType41List(ChangeSender sender, System.Collections.Generic.List<EntityItem15> entities, string message, out bool handled) { handled = CompiledQuery301 != null; if (handled) CompiledQuery301(sender, entities, message); }
		public static void RaiseRecordType40List(ChangeSender sender, System.Collections.Generic.List<ChangeItem25> entities, string message, out bool handled) { handled = CompiledQuery302 != null; if (handled) CompiledQuery302(sender, entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		public static void RaiseRecordType40RefList(ChangeSender sender, ref System.Collections.Generic.List<ChangeItem25> entities, string message, out bool handled) { handled = CompiledQuery303 != null; if (handled) CompiledQuery303(sender, ref entities, message); foreach (var item in entities.Where(d => d._324679695 == true).ToList()) { item._324679695 = false; } }
		/// <summary>
		/// The single-entity raisers pass the entity alone, with no sender or message, so a
		/// subscriber learns nothing about where the notification came from.
		/// </summary>
		public static void RaiseRecordType42Single(QueryRow58 entity) { if (CompiledQuery304 != null) CompiledQuery304(entity); }
		public static void RaiseRecordType43Single(RecordType43 entity) { if (CompiledQuery305 != null) CompiledQuery305(entity); }
		/// <summary>
		/// The list is not copied before the call, so a delegate that stores the reference keeps
		/// sharing it with the caller after the raiser returns.
		/// </summary>
		public static void RaiseRecordType43List(ChangeSender sender, System.Collections.Generic.List<RecordType43> entities, string message, out bool handled) { handled = CompiledQuery306 != null; if (handled) CompiledQuery306(sender, entities, message); }
	}
}
#pragma warning restore 1591
