/*
 * Keeps static events on the data context, each backed by a static delegate field named
 * CompiledQuery150 through CompiledQuery191 that matches the event's number. Every add and remove
 * accessor goes through one of two generic helpers, which swap the field with an atomic
 * compare-and-exchange retry loop so that threads subscribing at the same time do not lose each
 * other's handlers. Because the fields are static, a subscription is shared by every instance of
 * the context and stays until it is removed. This code only maintains the handler lists and never
 * invokes them.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System;
	
	
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext {
		
		/// <summary>
		/// Appends value to the delegate stored in field without a lock. It builds a new combined
		/// delegate from a snapshot and publishes it only if the field still holds that snapshot,
		/// retrying otherwise.
		/// </summary>
		private static void CombineStaticHandler<T>(ref T field, T value) where T : class {
			// Snapshot read once before the loop; later passes reuse what CompareExchange returned
			// instead of reading the field again.
			T current = field;
			T previous;
			do {
				previous = current;
				// Delegate.Combine never changes previous and returns a new instance, so readers
				// already holding the old list are unaffected; a null previous yields value
				// itself, and a null value yields previous unchanged.
				T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
				// CompareExchange writes combined only if field still references previous, and
				// returns what it found. The loop ends when that equals the snapshot. Example:
				// field holds A and this thread adds B, so combined is A+B. If another thread
				// stored A+C in between, the call returns A+C, which is not A, and the next pass
				// builds A+C+B. The casts to object force a reference comparison rather than
				// delegate value equality, because only identity proves the swap happened.
				current = System.Threading.Interlocked.CompareExchange(ref field, combined, previous);
			} while ((object)current != (object)previous);
		}
		
		/// <summary>
		/// Mirror of CombineStaticHandler that takes value out of the stored delegate with the same
		/// retry loop, so a concurrent add is never overwritten by a stale removal.
		/// </summary>
		private static void RemoveStaticHandler<T>(ref T field, T value) where T : class {
			T current = field;
			T previous;
			do {
				previous = current;
				// Delegate.Remove drops the last matching occurrence: removing A from A+B+A leaves
				// A+B. Removing the only handler yields null. Removing a handler that was never
				// added returns previous itself, so the exchange then rewrites the same reference
				// and ends.
				T reduced = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
				// Same identity check as in the add loop; a failed exchange hands back the newer
				// list, and the removal is recomputed against it.
				current = System.Threading.Interlocked.CompareExchange(ref field, reduced, previous);
			} while ((object)current != (object)previous);
		}
		
		/// <summary>
		/// Each event follows the same pattern: add combines into the matching static field and
		/// remove takes from it. The ref T argument makes T the field's declared type, so that
		/// field must have exactly the event's delegate type.
		/// </summary>
		public static event EntityRecord150 FolderChanged {
			add { CombineStaticHandler(ref CompiledQuery150, value); }
			remove { RemoveStaticHandler(ref CompiledQuery150, value); }
		}
		
		/// <summary>
		/// Subscribing the same handler twice stores it twice, and each removal takes one copy off,
		/// so handlers must be removed as many times as they were added.
		/// </summary>
		public static event EntityRecord151 FileChanged2 {
			add { CombineStaticHandler(ref CompiledQuery151, value); }
			remove { RemoveStaticHandler(ref CompiledQuery151, value); }
		}
		
		public static event ListSnapshotHandler ExecutableHandlersChanged {
			add { CombineStaticHandler(ref CompiledQuery152, value); }
			remove { RemoveStaticHandler(ref CompiledQuery152, value); }
		}
		
		public static event BatchHandler20 VolumeChanged3 {
			add { CombineStaticHandler(ref CompiledQuery153, value); }
			remove { RemoveStaticHandler(ref CompiledQuery153, value); }
		}
		
		public static event RefBatchHandler06 SessionChanged2 {
			add { CombineStaticHandler(ref CompiledQuery154, value); }
			remove { RemoveStaticHandler(ref CompiledQuery154, value); }
		}
		
		public static event EntityRecord155 QuotaChanged3 {
			add { CombineStaticHandler(ref CompiledQuery155, value); }
			remove { RemoveStaticHandler(ref CompiledQuery155, value); }
		}
		
		public static event EntityRecord156 PermissionChanged3 {
			add { CombineStaticHandler(ref CompiledQuery156, value); }
			remove { RemoveStaticHandler(ref CompiledQuery156, value); }
		}
		
		public static event ListReconcilingHandler ArchiveChanged {
			add { CombineStaticHandler(ref CompiledQuery157, value); }
			remove { RemoveStaticHandler(ref CompiledQuery157, value); }
		}
		
		public static event EntityRecord158 SnapshotChanged2 {
			add { CombineStaticHandler(ref CompiledQuery158, value); }
			remove { RemoveStaticHandler(ref CompiledQuery158, value); }
		}
		
		public static event RefListMirroringHandler MountChanged {
			add { CombineStaticHandler(ref CompiledQuery159, value); }
			remove { RemoveStaticHandler(ref CompiledQuery159, value); }
		}
		
		public static event EntityHandler20 LinkChanged {
			add { CombineStaticHandler(ref CompiledQuery160, value); }
			remove { RemoveStaticHandler(ref CompiledQuery160, value); }
		}
		
		public static event EntityRecord161 LockChanged {
			add { CombineStaticHandler(ref CompiledQuery161, value); }
			remove { RemoveStaticHandler(ref CompiledQuery161, value); }
		}
		
		public static event ListAllocatingHandler JournalChanged {
			add { CombineStaticHandler(ref CompiledQuery162, value); }
			remove { RemoveStaticHandler(ref CompiledQuery162, value); }
		}
		
		public static event ListMappingHandler CacheChanged2 {
			add { CombineStaticHandler(ref CompiledQuery163, value); }
			remove { RemoveStaticHandler(ref CompiledQuery163, value); }
		}
		
		public static event RefListInsertingHandler IndexChanged {
			add { CombineStaticHandler(ref CompiledQuery164, value); }
			remove { RemoveStaticHandler(ref CompiledQuery164, value); }
		}
		
		/// <summary>
		/// Passing a null handler to add or remove leaves the field as it was, since combining or
		/// removing null returns the other operand.
		/// </summary>
		public static event DeviceChangedHandler DeviceChanged2 {
			add { CombineStaticHandler(ref CompiledQuery165, value); }
			remove { RemoveStaticHandler(ref CompiledQuery165, value); }
		}
		
		public static event EntityRecord166 RouteChanged2 {
			add { CombineStaticHandler(ref CompiledQuery166, value); }
			remove { RemoveStaticHandler(ref CompiledQuery166, value); }
		}
		
		public static event ListDeletingHandler BatchChanged2 {
			add { CombineStaticHandler(ref CompiledQuery167, value); }
			remove { RemoveStaticHandler(ref CompiledQuery167, value); }
		}
		
		public static event ListNotifyingHandler TagChanged2 {
			add { CombineStaticHandler(ref CompiledQuery168, value); }
			remove { RemoveStaticHandler(ref CompiledQuery168, value); }
		}
		
		public static event RefBatchHandler03 TokenChanged2 {
			add { CombineStaticHandler(ref CompiledQuery169, value); }
			remove { RemoveStaticHandler(ref CompiledQuery169, value); }
		}
		
		public static event EntityRecord170 StreamChanged {
			add { CombineStaticHandler(ref CompiledQuery170, value); }
			remove { RemoveStaticHandler(ref CompiledQuery170, value); }
		}
		
		/// <summary>
		/// A handler added here keeps its target object reachable through the static field until it
		/// is removed, whether or not any context instance is still in use.
		/// </summary>
		public static event BucketChangedHandler BucketChanged {
			add { CombineStaticHandler(ref CompiledQuery171, value); }
			remove { RemoveStaticHandler(ref CompiledQuery171, value); }
		}
		
		public static event ListStreamingHandler ObjectChanged {
			add { CombineStaticHandler(ref CompiledQuery172, value); }
			remove { RemoveStaticHandler(ref CompiledQuery172, value); }
		}
		
		public static event ListFilteringHandler GroupChanged2 {
			add { CombineStaticHandler(ref CompiledQuery173, value); }
			remove { RemoveStaticHandler(ref CompiledQuery173, value); }
		}
		
		public static event RefListGroupingHandler LibraryHandlersChanged {
			add { CombineStaticHandler(ref CompiledQuery174, value); }
			remove { RemoveStaticHandler(ref CompiledQuery174, value); }
		}
		
		public static event EntityRecord175 PolicyChanged {
			add { CombineStaticHandler(ref CompiledQuery175, value); }
			remove { RemoveStaticHandler(ref CompiledQuery175, value); }
		}
		
		public static event EntityHandler03 AuditChanged2 {
			add { CombineStaticHandler(ref CompiledQuery176, value); }
			remove { RemoveStaticHandler(ref CompiledQuery176, value); }
		}
		
		public static event ListRankingHandler BackupChanged2 {
			add { CombineStaticHandler(ref CompiledQuery177, value); }
			remove { RemoveStaticHandler(ref CompiledQuery177, value); }
		}
		
		public static event BatchHandler05 SyncChanged {
			add { CombineStaticHandler(ref CompiledQuery178, value); }
			remove { RemoveStaticHandler(ref CompiledQuery178, value); }
		}
		
		public static event RefListForwardingHandler RuleChanged {
			add { CombineStaticHandler(ref CompiledQuery179, value); }
			remove { RemoveStaticHandler(ref CompiledQuery179, value); }
		}
		
		public static event EntityRecord180 LabelChanged {
			add { CombineStaticHandler(ref CompiledQuery180, value); }
			remove { RemoveStaticHandler(ref CompiledQuery180, value); }
		}
		
		/// <summary>
		/// Each accessor touches only its own field, so contention on one event never makes another
		/// event's loop retry.
		/// </summary>
		public static event MediaStreamChangedHandler MediaStreamChanged {
			add { CombineStaticHandler(ref CompiledQuery181, value); }
			remove { RemoveStaticHandler(ref CompiledQuery181, value); }
		}
		
		public static event ListCachingHandler QueueChanged {
			add { CombineStaticHandler(ref CompiledQuery182, value); }
			remove { RemoveStaticHandler(ref CompiledQuery182, value); }
		}
		
		public static event ListScheduledHandler NodeChanged2 {
			add { CombineStaticHandler(ref CompiledQuery183, value); }
			remove { RemoveStaticHandler(ref CompiledQuery183, value); }
		}
		
		public static event RefListPagingHandler ClusterChanged {
			add { CombineStaticHandler(ref CompiledQuery184, value); }
			remove { RemoveStaticHandler(ref CompiledQuery184, value); }
		}
		
		public static event BlockChangedHandler BlockChanged {
			add { CombineStaticHandler(ref CompiledQuery185, value); }
			remove { RemoveStaticHandler(ref CompiledQuery185, value); }
		}
		
		public static event EntityHandler02 ChunkChanged {
			add { CombineStaticHandler(ref CompiledQuery186, value); }
			remove { RemoveStaticHandler(ref CompiledQuery186, value); }
		}
		
		public static event EntityRecord187 RegionChanged {
			add { CombineStaticHandler(ref CompiledQuery187, value); }
			remove { RemoveStaticHandler(ref CompiledQuery187, value); }
		}
		
		public static event ListRelatingHandler HostChanged {
			add { CombineStaticHandler(ref CompiledQuery188, value); }
			remove { RemoveStaticHandler(ref CompiledQuery188, value); }
		}
		
		public static event RefBatchHandler11 AgentChanged {
			add { CombineStaticHandler(ref CompiledQuery189, value); }
			remove { RemoveStaticHandler(ref CompiledQuery189, value); }
		}
		
		/// <summary>
		/// Adding another event means pointing both accessors at the same new static field of the
		/// event's delegate type; using different fields would let remove miss handlers that add
		/// stored.
		/// </summary>
		public static event DriverChangedHandler DriverChanged {
			add { CombineStaticHandler(ref CompiledQuery190, value); }
			remove { RemoveStaticHandler(ref CompiledQuery190, value); }
		}
		
		public static event EntityRecord191 TaskChanged {
			add { CombineStaticHandler(ref CompiledQuery191, value); }
			remove { RemoveStaticHandler(ref CompiledQuery191, value); }
		}
	}
}
