/*
 * Declares, for a LINQ to SQL DataContext mapped to the FileSystemVShell database, a shared static
 * Instance slot, paired static row predicates keyed by entity type, and static events for page,
 * entry, file, folder and access changes. Each event has hand-written add and remove accessors.
 * They update the event's own delegate field with a compare-and-swap retry loop rather than a
 * lock, so concurrent subscribers do not overwrite each other's handlers. All members are static,
 * so every context object in the AppDomain shares the same subscriptions and predicates. No
 * accessor here invokes a handler; they only edit the invocation lists.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="FileSystemVShell")]
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// A single shared context slot. As a static field it starts null and is visible to every
		/// thread. A reader therefore has to handle null, and has to allow for the reference
		/// changing between two reads, because the declaration places no limit on who assigns it or
		/// when.
		/// </summary>
		public static FileSystemVShellDataContext Instance;
		
		/// <summary>
		/// First of a run of paired static filters, queryRow1 through queryRow61, each with a
		/// Predicate and a PredicateAlt member of the same row type. Every field starts null.
		/// Because the type is Func rather than Expression&lt;Func&gt;, handing one to Where on a
		/// Table&lt;T&gt; binds to Enumerable.Where, so the test runs in memory on rows already
		/// fetched instead of being translated to SQL.
		/// </summary>
		private static System.Func<AccessAccount, bool> queryRow1Predicate;
		
		/// <summary>
		/// The Alt member of each pair shares its partner's element type, so either one fits
		/// wherever the other is accepted without a cast.
		/// </summary>
		private static System.Func<AccessAccount, bool> queryRow1PredicateAlt;
		
		private static System.Func<Document, bool> queryRow2Predicate;
		
		private static System.Func<Document, bool> queryRow2PredicateAlt;
		
		private static System.Func<Permission, bool> queryRow3Predicate;
		
		private static System.Func<Permission, bool> queryRow3PredicateAlt;
		
		private static System.Func<ChangeItem14, bool> queryRow4Predicate;
		
		private static System.Func<ChangeItem14, bool> queryRow4PredicateAlt;
		
		private static System.Func<ChangeItem01, bool> queryRow5Predicate;
		
		private static System.Func<ChangeItem01, bool> queryRow5PredicateAlt;
		
		private static System.Func<Link, bool> queryRow6Predicate;
		
		private static System.Func<Link, bool> queryRow6PredicateAlt;
		
		private static System.Func<EntityItem01, bool> queryRow7Predicate;
		
		private static System.Func<EntityItem01, bool> queryRow7PredicateAlt;
		
		private static System.Func<QueryRow8, bool> queryRow8Predicate;
		
		private static System.Func<QueryRow8, bool> queryRow8PredicateAlt;
		
		private static System.Func<ChangeItem23, bool> queryRow9Predicate;
		
		private static System.Func<ChangeItem23, bool> queryRow9PredicateAlt;
		
		private static System.Func<Audit, bool> queryRow10Predicate;
		
		private static System.Func<Audit, bool> queryRow10PredicateAlt;
		
		private static System.Func<EntityItem12, bool> queryRow11Predicate;
		
		private static System.Func<EntityItem12, bool> queryRow11PredicateAlt;
		
		private static System.Func<Cache, bool> queryRow12Predicate;
		
		private static System.Func<Cache, bool> queryRow12PredicateAlt;
		
		private static System.Func<ChangeItem26, bool> queryRow13Predicate;
		
		private static System.Func<ChangeItem26, bool> queryRow13PredicateAlt;
		
		private static System.Func<QueryRow14, bool> queryRow14Predicate;
		
		private static System.Func<QueryRow14, bool> queryRow14PredicateAlt;
		
		private static System.Func<ChildRecordThree, bool> queryRow15Predicate;
		
		private static System.Func<ChildRecordThree, bool> queryRow15PredicateAlt;
		
		private static System.Func<QueryRow16, bool> queryRow16Predicate;
		
		private static System.Func<QueryRow16, bool> queryRow16PredicateAlt;
		
		private static System.Func<Alert, bool> queryRow17Predicate;
		
		private static System.Func<Alert, bool> queryRow17PredicateAlt;
		
		private static System.Func<ChangeItem02, bool> queryRow18Predicate;
		
		private static System.Func<ChangeItem02, bool> queryRow18PredicateAlt;
		
		private static System.Func<QueryRow19, bool> queryRow19Predicate;
		
		private static System.Func<QueryRow19, bool> queryRow19PredicateAlt;
		
		private static System.Func<QueryRow20, bool> queryRow20Predicate;
		
		private static System.Func<QueryRow20, bool> queryRow20PredicateAlt;
		
		private static System.Func<ChangeItem28, bool> queryRow21Predicate;
		
		private static System.Func<ChangeItem28, bool> queryRow21PredicateAlt;
		
		private static System.Func<ChangeItem20, bool> queryRow22Predicate;
		
		private static System.Func<ChangeItem20, bool> queryRow22PredicateAlt;
		
		private static System.Func<QueryRow23, bool> queryRow23Predicate;
		
		private static System.Func<QueryRow23, bool> queryRow23PredicateAlt;
		
		private static System.Func<QueryRow24, bool> queryRow24Predicate;
		
		private static System.Func<QueryRow24, bool> queryRow24PredicateAlt;
		
		private static System.Func<QueryRow25, bool> queryRow25Predicate;
		
		private static System.Func<QueryRow25, bool> queryRow25PredicateAlt;
		
		private static System.Func<ChangeItem07, bool> queryRow26Predicate;
		
		private static System.Func<ChangeItem07, bool> queryRow26PredicateAlt;
		
		private static System.Func<QueryRow27, bool> queryRow27Predicate;
		
		private static System.Func<QueryRow27, bool> queryRow27PredicateAlt;
		
		private static System.Func<QueryRow28, bool> queryRow28Predicate;
		
		private static System.Func<QueryRow28, bool> queryRow28PredicateAlt;
		
		private static System.Func<ChangeItem15, bool> queryRow29Predicate;
		
		private static System.Func<ChangeItem15, bool> queryRow29PredicateAlt;
		
		private static System.Func<QueryRow30, bool> queryRow30Predicate;
		
		private static System.Func<QueryRow30, bool> queryRow30PredicateAlt;
		
		private static System.Func<EntityItem16, bool> queryRow31Predicate;
		
		private static System.Func<EntityItem16, bool> queryRow31PredicateAlt;
		
		private static System.Func<ChangeItem06, bool> queryRow32Predicate;
		
		private static System.Func<ChangeItem06, bool> queryRow32PredicateAlt;
		
		private static System.Func<QueryRow33, bool> queryRow33Predicate;
		
		private static System.Func<QueryRow33, bool> queryRow33PredicateAlt;
		
		private static System.Func<ChangeItem09, bool> queryRow34Predicate;
		
		private static System.Func<ChangeItem09, bool> queryRow34PredicateAlt;
		
		private static System.Func<QueryRow35, bool> queryRow35Predicate;
		
		private static System.Func<QueryRow35, bool> queryRow35PredicateAlt;
		
		private static System.Func<ChangeItem29, bool> queryRow36Predicate;
		
		private static System.Func<ChangeItem29, bool> queryRow36PredicateAlt;
		
		private static System.Func<QueryRow37, bool> queryRow37Predicate;
		
		private static System.Func<QueryRow37, bool> queryRow37PredicateAlt;
		
		private static System.Func<ChildRecordTwo, bool> queryRow38Predicate;
		
		private static System.Func<ChildRecordTwo, bool> queryRow38PredicateAlt;
		
		private static System.Func<FileDataStream, bool> queryRow39Predicate;
		
		private static System.Func<FileDataStream, bool> queryRow39PredicateAlt;
		
		private static System.Func<EntityItem08, bool> queryRow40Predicate;
		
		private static System.Func<EntityItem08, bool> queryRow40PredicateAlt;
		
		private static System.Func<QueryRow41, bool> queryRow41Predicate;
		
		private static System.Func<QueryRow41, bool> queryRow41PredicateAlt;
		
		private static System.Func<QueryRow42, bool> queryRow42Predicate;
		
		private static System.Func<QueryRow42, bool> queryRow42PredicateAlt;
		
		private static System.Func<QueryRow43, bool> queryRow43Predicate;
		
		private static System.Func<QueryRow43, bool> queryRow43PredicateAlt;
		
		private static System.Func<EntityItem10, bool> queryRow44Predicate;
		
		private static System.Func<EntityItem10, bool> queryRow44PredicateAlt;
		
		private static System.Func<ChangeItem24, bool> queryRow45Predicate;
		
		private static System.Func<ChangeItem24, bool> queryRow45PredicateAlt;
		
		private static System.Func<QueryRow46, bool> queryRow46Predicate;
		
		private static System.Func<QueryRow46, bool> queryRow46PredicateAlt;
		
		/// <summary>
		/// Node rows get the same pair shape as every other type in the run; nothing in the
		/// declarations links a pair to any other pair.
		/// </summary>
		private static System.Func<Node, bool> queryRow47Predicate;
		
		private static System.Func<Node, bool> queryRow47PredicateAlt;
		
		private static System.Func<ChildRecordSix, bool> queryRow48Predicate;
		
		private static System.Func<ChildRecordSix, bool> queryRow48PredicateAlt;
		
		private static System.Func<MountRecord, bool> queryRow49Predicate;
		
		private static System.Func<MountRecord, bool> queryRow49PredicateAlt;
		
		private static System.Func<ChildRecordSeven, bool> queryRow50Predicate;
		
		private static System.Func<ChildRecordSeven, bool> queryRow50PredicateAlt;
		
		private static System.Func<ChildRecordEight, bool> queryRow51Predicate;
		
		private static System.Func<ChildRecordEight, bool> queryRow51PredicateAlt;
		
		private static System.Func<BlockRecord, bool> queryRow52Predicate;
		
		private static System.Func<BlockRecord, bool> queryRow52PredicateAlt;
		
		private static System.Func<FolderRoot2, bool> queryRow53Predicate;
		
		private static System.Func<FolderRoot2, bool> queryRow53PredicateAlt;
		
		private static System.Func<ChangeItem17, bool> queryRow54Predicate;
		
		private static System.Func<ChangeItem17, bool> queryRow54PredicateAlt;
		
		private static System.Func<CachedPage, bool> queryRow55Predicate;
		
		private static System.Func<CachedPage, bool> queryRow55PredicateAlt;
		
		private static System.Func<RemoteSite, bool> queryRow56Predicate;
		
		private static System.Func<RemoteSite, bool> queryRow56PredicateAlt;
		
		private static System.Func<ChangeItem25, bool> queryRow57Predicate;
		
		private static System.Func<ChangeItem25, bool> queryRow57PredicateAlt;
		
		private static System.Func<QueryRow58, bool> queryRow58Predicate;
		
		private static System.Func<QueryRow58, bool> queryRow58PredicateAlt;
		
		private static System.Func<Group, bool> queryRow59Predicate;
		
		private static System.Func<Group, bool> queryRow59PredicateAlt;
		
		private static System.Func<EntityItem06, bool> queryRow60Predicate;
		
		private static System.Func<EntityItem06, bool> queryRow60PredicateAlt;
		
		private static System.Func<QueryRow61, bool> queryRow61Predicate;
		
		/// <summary>
		/// Last pair in the run. The numbering runs without gaps from 1 to 61, with two fields per
		/// number, and a new row type keeps that pattern by taking the next number for both fields.
		/// </summary>
		private static System.Func<QueryRow61, bool> queryRow61PredicateAlt;
		
		/// <summary>
		/// Page additions. The accessors below replace the default field-like ones and store
		/// subscribers in the CompiledQuery001 field. Because the event is static, a handler and
		/// any object it captures stay reachable until the handler is removed.
		/// </summary>
		public static event EntityRecord001 PageAdded
		{
			// Lock-free subscribe: take a snapshot of the field, build the combined delegate from
			// that snapshot, and publish it only if the field still holds the snapshot.
			add
			{
				// The field is read once before the loop. Later passes reuse the value that
				// CompareExchange hands back, so each attempt costs one read at most.
				EntityRecord001 d = CompiledQuery001;
				EntityRecord001 k;
				// The loop test casts both sides to object to compare references. Delegate's ==
				// compares invocation lists by value, so an equal but distinct delegate stored by
				// another thread would otherwise end the loop even though the swap failed, and the
				// new handler would be lost.
				do
				{
					// k records the exact snapshot that v is built from, which lets the loop test
					// tell whether that snapshot was still current when the swap ran.
					k = d;
					// Delegates are immutable, so Combine returns a new list and leaves k
					// untouched. A null value returns k itself, and a null k returns value.
					// Example: with [A] subscribed and value B, v is [A, B]. The cast is needed
					// because Combine is typed as returning Delegate.
					EntityRecord001 v = (EntityRecord001)(global::System.Delegate.Combine(k, value));
					// CompareExchange writes v only if the field still equals k, and it returns
					// whatever it found. Example: thread 1 snapshots [A] while thread 2 stores [A,
					// C]. Thread 1 gets [A, C] back, which differs from k, so its next pass builds
					// [A, C, B] and C is kept.
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery001, v, k);
				} while ((object)d != (object)k);
			}
			// Unsubscribe runs the same retry loop, with Delegate.Remove in place of Combine.
			remove
			{
				EntityRecord001 d = CompiledQuery001;
				EntityRecord001 k;
				do
				{
					k = d;
					// Remove drops the last occurrence of value's invocation list. A handler
					// subscribed twice needs two removals. A handler that is not present leaves k
					// unchanged, and removing the only handler yields null.
					EntityRecord001 v = (EntityRecord001)(global::System.Delegate.Remove(k, value));
					// When Remove returns k unchanged, the swap still stores the same reference
					// and succeeds if no one raced, so unsubscribing an unknown handler changes
					// nothing.
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery001, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Page removals, stored in the CompiledQuery002 field. Each event owns a separate field,
		/// so contention on one event never forces retries on another.
		/// </summary>
		public static event EntityRecord002 PageRemoved
		{
			add
			{
				// The snapshot is taken fresh on every add call; no state carries over between
				// calls.
				EntityRecord002 d = CompiledQuery002;
				EntityRecord002 k;
				do
				{
					k = d;
					EntityRecord002 v = (EntityRecord002)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery002, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord002 d = CompiledQuery002;
				EntityRecord002 k;
				do
				{
					k = d;
					EntityRecord002 v = (EntityRecord002)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery002, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// The handler type is ListValidatingHandler, so a subscriber method must match that
		/// delegate's signature. Storage is the CompiledQuery003 field.
		/// </summary>
		public static event ListValidatingHandler PageUpdated
		{
			add
			{
				ListValidatingHandler d = CompiledQuery003;
				ListValidatingHandler k;
				do
				{
					k = d;
					// Combine keeps subscription order: handlers later invoked through the stored
					// list run in the order they were added.
					ListValidatingHandler v = (ListValidatingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery003, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListValidatingHandler d = CompiledQuery003;
				ListValidatingHandler k;
				do
				{
					k = d;
					ListValidatingHandler v = (ListValidatingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery003, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Page loads use ListChangingHandler and the CompiledQuery004 field, with the same
		/// compare-and-swap retry.
		/// </summary>
		public static event ListChangingHandler PageLoaded
		{
			add
			{
				// Because the field is only ever replaced whole, never mutated, any copy of it
				// taken earlier stays a complete, consistent list.
				ListChangingHandler d = CompiledQuery004;
				ListChangingHandler k;
				do
				{
					k = d;
					ListChangingHandler v = (ListChangingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery004, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListChangingHandler d = CompiledQuery004;
				ListChangingHandler k;
				do
				{
					k = d;
					ListChangingHandler v = (ListChangingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery004, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Page saves are stored in the CompiledQuery005 field with EntityRecord005 handlers.
		/// </summary>
		public static event EntityRecord005 PageSaved
		{
			add
			{
				// The loop is lock-free: in each round of contention at least one thread's swap
				// succeeds, so a caller retries only while other callers keep changing this same
				// field.
				EntityRecord005 d = CompiledQuery005;
				EntityRecord005 k;
				do
				{
					k = d;
					EntityRecord005 v = (EntityRecord005)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery005, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord005 d = CompiledQuery005;
				EntityRecord005 k;
				do
				{
					k = d;
					EntityRecord005 v = (EntityRecord005)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery005, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Page clears are stored in the CompiledQuery006 field.
		/// </summary>
		public static event EntityRecord006 PageCleared
		{
			add
			{
				EntityRecord006 d = CompiledQuery006;
				EntityRecord006 k;
				do
				{
					k = d;
					EntityRecord006 v = (EntityRecord006)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery006, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord006 d = CompiledQuery006;
				// A copy of the list taken before this unsubscribe still contains the removed
				// handler, since Remove builds a new list rather than editing the old one.
				EntityRecord006 k;
				do
				{
					k = d;
					EntityRecord006 v = (EntityRecord006)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery006, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry additions are stored in the CompiledQuery007 field with EntityRecord007 handlers.
		/// </summary>
		public static event EntityRecord007 EntryAdded
		{
			add
			{
				EntityRecord007 d = CompiledQuery007;
				EntityRecord007 k;
				do
				{
					k = d;
					// value and k share the event's delegate type, so the type match that Combine
					// requires always holds here.
					EntityRecord007 v = (EntityRecord007)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery007, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord007 d = CompiledQuery007;
				EntityRecord007 k;
				do
				{
					k = d;
					EntityRecord007 v = (EntityRecord007)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery007, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry removals use BatchHandler03 and the CompiledQuery008 field.
		/// </summary>
		public static event BatchHandler03 EntryRemoved
		{
			add
			{
				BatchHandler03 d = CompiledQuery008;
				BatchHandler03 k;
				do
				{
					k = d;
					// If Combine throws, nothing has been written yet, so the field keeps its
					// prior list.
					BatchHandler03 v = (BatchHandler03)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery008, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				BatchHandler03 d = CompiledQuery008;
				BatchHandler03 k;
				do
				{
					k = d;
					BatchHandler03 v = (BatchHandler03)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery008, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry updates use ListBroadcastingHandler and the CompiledQuery009 field.
		/// </summary>
		public static event ListBroadcastingHandler EntryUpdated
		{
			add
			{
				ListBroadcastingHandler d = CompiledQuery009;
				ListBroadcastingHandler k;
				do
				{
					k = d;
					ListBroadcastingHandler v = (ListBroadcastingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery009, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListBroadcastingHandler d = CompiledQuery009;
				ListBroadcastingHandler k;
				do
				{
					k = d;
					// Removing a multicast value succeeds only when its whole list appears as a
					// contiguous run inside k. Example: removing [B, C] from [A, B, C] gives [A],
					// but from [B, A, C] it gives [B, A, C] unchanged.
					ListBroadcastingHandler v = (ListBroadcastingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery009, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry loads use RefListUpdatingHandler and the CompiledQuery010 field.
		/// </summary>
		public static event RefListUpdatingHandler EntryLoaded
		{
			add
			{
				RefListUpdatingHandler d = CompiledQuery010;
				RefListUpdatingHandler k;
				do
				{
					k = d;
					RefListUpdatingHandler v = (RefListUpdatingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery010, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				RefListUpdatingHandler d = CompiledQuery010;
				RefListUpdatingHandler k;
				do
				{
					k = d;
					RefListUpdatingHandler v = (RefListUpdatingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery010, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry saves use EntityRecord011 and the CompiledQuery011 field.
		/// </summary>
		public static event EntityRecord011 EntrySaved
		{
			add
			{
				EntityRecord011 d = CompiledQuery011;
				EntityRecord011 k;
				do
				{
					k = d;
					// Subscribing null makes Combine return k, so the swap stores the same
					// reference and the list does not change.
					EntityRecord011 v = (EntityRecord011)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery011, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord011 d = CompiledQuery011;
				EntityRecord011 k;
				do
				{
					k = d;
					EntityRecord011 v = (EntityRecord011)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery011, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Entry clears use EntityHandler15 and the CompiledQuery012 field.
		/// </summary>
		public static event EntityHandler15 EntryCleared
		{
			add
			{
				EntityHandler15 d = CompiledQuery012;
				EntityHandler15 k;
				do
				{
					k = d;
					EntityHandler15 v = (EntityHandler15)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery012, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityHandler15 d = CompiledQuery012;
				EntityHandler15 k;
				do
				{
					k = d;
					EntityHandler15 v = (EntityHandler15)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery012, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// File additions use ListAuditingHandler and the CompiledQuery013 field.
		/// </summary>
		public static event ListAuditingHandler FileAdded
		{
			add
			{
				ListAuditingHandler d = CompiledQuery013;
				ListAuditingHandler k;
				do
				{
					k = d;
					ListAuditingHandler v = (ListAuditingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery013, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListAuditingHandler d = CompiledQuery013;
				ListAuditingHandler k;
				do
				{
					k = d;
					ListAuditingHandler v = (ListAuditingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery013, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// File removals use ListSplittingHandler and the CompiledQuery014 field.
		/// </summary>
		public static event ListSplittingHandler FileRemoved
		{
			add
			{
				ListSplittingHandler d = CompiledQuery014;
				ListSplittingHandler k;
				do
				{
					k = d;
					ListSplittingHandler v = (ListSplittingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery014, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListSplittingHandler d = CompiledQuery014;
				ListSplittingHandler k;
				do
				{
					k = d;
					ListSplittingHandler v = (ListSplittingHandler)(global::System.Delegate.Remove(k, value));
					// Two threads removing different handlers at once both succeed. The loser of
					// the first swap retries from the winner's shorter list.
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery014, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Access identity updates use EntityRecord015 and the CompiledQuery015 field. This is the
		/// same pattern as the page, entry, file and folder events.
		/// </summary>
		public static event EntityRecord015 AccessIdentitiesUpdated
		{
			add
			{
				EntityRecord015 d = CompiledQuery015;
				EntityRecord015 k;
				do
				{
					k = d;
					EntityRecord015 v = (EntityRecord015)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery015, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord015 d = CompiledQuery015;
				EntityRecord015 k;
				do
				{
					k = d;
					EntityRecord015 v = (EntityRecord015)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery015, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Access role loads use EntityHandler14 and the CompiledQuery016 field.
		/// </summary>
		public static event EntityHandler14 AccessRoleLoaded
		{
			add
			{
				EntityHandler14 d = CompiledQuery016;
				EntityHandler14 k;
				do
				{
					k = d;
					EntityHandler14 v = (EntityHandler14)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery016, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityHandler14 d = CompiledQuery016;
				EntityHandler14 k;
				do
				{
					k = d;
					EntityHandler14 v = (EntityHandler14)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery016, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// File saves use EntityRecord017 and the CompiledQuery017 field.
		/// </summary>
		public static event EntityRecord017 FileSaved
		{
			add
			{
				EntityRecord017 d = CompiledQuery017;
				EntityRecord017 k;
				do
				{
					k = d;
					EntityRecord017 v = (EntityRecord017)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery017, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord017 d = CompiledQuery017;
				EntityRecord017 k;
				do
				{
					k = d;
					EntityRecord017 v = (EntityRecord017)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery017, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// File clears use ListMirroringHandler and the CompiledQuery018 field.
		/// </summary>
		public static event ListMirroringHandler FileCleared
		{
			add
			{
				ListMirroringHandler d = CompiledQuery018;
				ListMirroringHandler k;
				do
				{
					k = d;
					ListMirroringHandler v = (ListMirroringHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery018, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListMirroringHandler d = CompiledQuery018;
				ListMirroringHandler k;
				do
				{
					k = d;
					ListMirroringHandler v = (ListMirroringHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery018, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Folder additions use ListBridgingHandler and the CompiledQuery019 field.
		/// </summary>
		public static event ListBridgingHandler FolderAdded
		{
			add
			{
				ListBridgingHandler d = CompiledQuery019;
				ListBridgingHandler k;
				do
				{
					k = d;
					ListBridgingHandler v = (ListBridgingHandler)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery019, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				ListBridgingHandler d = CompiledQuery019;
				ListBridgingHandler k;
				do
				{
					k = d;
					ListBridgingHandler v = (ListBridgingHandler)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery019, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Folder removals use RefBatchHandler05 and the CompiledQuery020 field.
		/// </summary>
		public static event RefBatchHandler05 FolderRemoved
		{
			add
			{
				RefBatchHandler05 d = CompiledQuery020;
				RefBatchHandler05 k;
				do
				{
					k = d;
					RefBatchHandler05 v = (RefBatchHandler05)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery020, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				RefBatchHandler05 d = CompiledQuery020;
				RefBatchHandler05 k;
				do
				{
					k = d;
					RefBatchHandler05 v = (RefBatchHandler05)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery020, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Access security updates use EntityRecord021 and the CompiledQuery021 field.
		/// </summary>
		public static event EntityRecord021 AccessSecurityUpdated
		{
			add
			{
				EntityRecord021 d = CompiledQuery021;
				EntityRecord021 k;
				do
				{
					k = d;
					EntityRecord021 v = (EntityRecord021)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery021, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityRecord021 d = CompiledQuery021;
				EntityRecord021 k;
				do
				{
					k = d;
					EntityRecord021 v = (EntityRecord021)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery021, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Folder loads use EntityHandler08 and the CompiledQuery022 field.
		/// </summary>
		public static event EntityHandler08 FolderLoaded
		{
			add
			{
				EntityHandler08 d = CompiledQuery022;
				EntityHandler08 k;
				do
				{
					k = d;
					EntityHandler08 v = (EntityHandler08)(global::System.Delegate.Combine(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery022, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				EntityHandler08 d = CompiledQuery022;
				EntityHandler08 k;
				do
				{
					k = d;
					EntityHandler08 v = (EntityHandler08)(global::System.Delegate.Remove(k, value));
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery022, v, k);
				} while ((object)d != (object)k);
			}
		}
		
		/// <summary>
		/// Folder saves use BatchHandler01 and the CompiledQuery023 field, the last field in the
		/// event set.
		/// </summary>
		public static event BatchHandler01 FolderSaved
		{
			add
			{
				BatchHandler01 d = CompiledQuery023;
				BatchHandler01 k;
				do
				{
					k = d;
					BatchHandler01 v = (BatchHandler01)(global::System.Delegate.Combine(k, value));
					// Example with three racing subscribers B, C and D on an empty field. One swap
					// stores [B]. The other two get [B] back and retry. One of them stores [B, C],
					// and the third then stores [B, C, D]. The order depends on which thread wins
					// each round, but no handler is dropped.
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery023, v, k);
				} while ((object)d != (object)k);
			}
			remove
			{
				BatchHandler01 d = CompiledQuery023;
				BatchHandler01 k;
				do
				{
					k = d;
					BatchHandler01 v = (BatchHandler01)(global::System.Delegate.Remove(k, value));
					// Once the last handler is removed, the stored value is null, and the next add
					// starts again from a null snapshot.
					d = global::System.Threading.Interlocked.CompareExchange(ref CompiledQuery023, v, k);
				} while ((object)d != (object)k);
			}
		}
	}
}
