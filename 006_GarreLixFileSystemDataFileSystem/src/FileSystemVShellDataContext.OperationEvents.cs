/*
 * Exposes forty-two static events on the data context whose add and remove accessors route every
 * subscription through two generic helpers. Each event keeps its invocation list in its own static
 * field, CompiledQuery066 through CompiledQuery107 in declaration order. CombineHandler and
 * RemoveHandler update that field with a compare-and-swap retry loop on
 * Interlocked.CompareExchange, so concurrent subscribes and unsubscribes cannot lose each other's
 * changes and no lock is taken. Because the storage is static, subscriptions are shared by all
 * instances of the context.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class FileSystemVShellDataContext : global::System.Data.Linq.DataContext
	{
		/// <summary>
		/// Appends value to the delegate held in field without a lock. T is only constrained to a
		/// reference type, so the casts through object to Delegate are checked at run time, and a
		/// non-null value whose type is not a delegate throws InvalidCastException. Since field is
		/// passed by ref, each field must be declared with exactly its event's delegate type.
		/// </summary>
		private static void CombineHandler<T>(ref T field, T value) where T : class
		{
			// The field is read once here; later passes reuse the value that CompareExchange
			// returned instead of rereading the field.
			T current = field;
			T previous;
			do
			{
				previous = current;
				// Combine builds a new invocation list and leaves previous untouched, so a failed
				// swap discards only that new list. A null previous yields value itself.
				T combined = (T)(object)global::System.Delegate.Combine((global::System.Delegate)(object)previous, (global::System.Delegate)(object)value);
				// Stores combined only if field still holds previous, and returns what was
				// actually there. Example: threads A and B both read list X; A swaps in X+a first,
				// so B's exchange returns X+a rather than X, and B retries to store X+a+b instead
				// of overwriting A's handler.
				current = global::System.Threading.Interlocked.CompareExchange(ref field, combined, previous);
			} while (current != previous);
		}

		/// <summary>
		/// Mirror of CombineHandler for unsubscription, with the same retry loop and the same need
		/// for T to be a delegate type.
		/// </summary>
		private static void RemoveHandler<T>(ref T field, T value) where T : class
		{
			T current = field;
			T previous;
			do
			{
				previous = current;
				// Remove drops the last occurrence of value's invocation list from previous. An
				// unsubscribed handler leaves previous unchanged, so the exchange writes back the
				// same reference and the loop ends after one pass. Removing the only handler
				// yields null and empties the field.
				T remaining = (T)(object)global::System.Delegate.Remove((global::System.Delegate)(object)previous, (global::System.Delegate)(object)value);
				// A concurrent change makes the returned value differ from previous, so the
				// removal is recomputed on the fresh list and no other thread's subscription is
				// undone.
				current = global::System.Threading.Interlocked.CompareExchange(ref field, remaining, previous);
			} while (current != previous);
		}

		/// <summary>
		/// Every event here has this shape: add goes through CombineHandler and remove through
		/// RemoveHandler on one static field. Both accessors must name the same field, or a removed
		/// handler would never leave the list it was added to.
		/// </summary>
		public static event ConfigurationChangedHandler ConfigurationChanged
		{
			add { CombineHandler(ref CompiledQuery066, value); }
			remove { RemoveHandler(ref CompiledQuery066, value); }
		}

		public static event ListQueueingHandler FileCreated
		{
			add { CombineHandler(ref CompiledQuery067, value); }
			remove { RemoveHandler(ref CompiledQuery067, value); }
		}

		public static event BatchHandler16 FileApplicationsDeleted
		{
			add { CombineHandler(ref CompiledQuery068, value); }
			remove { RemoveHandler(ref CompiledQuery068, value); }
		}

		public static event RefListCompensatingHandler FileRenamed
		{
			add { CombineHandler(ref CompiledQuery069, value); }
			remove { RemoveHandler(ref CompiledQuery069, value); }
		}

		public static event EntityRecord070 FileModified
		{
			add { CombineHandler(ref CompiledQuery070, value); }
			remove { RemoveHandler(ref CompiledQuery070, value); }
		}

		public static event DirectoryCreatedHandler DirectoryCreated
		{
			add { CombineHandler(ref CompiledQuery071, value); }
			remove { RemoveHandler(ref CompiledQuery071, value); }
		}

		public static event BatchHandler14 DirectoryDeleted
		{
			add { CombineHandler(ref CompiledQuery072, value); }
			remove { RemoveHandler(ref CompiledQuery072, value); }
		}

		public static event BatchHandler21 DirectoryRenamed
		{
			add { CombineHandler(ref CompiledQuery073, value); }
			remove { RemoveHandler(ref CompiledQuery073, value); }
		}

		public static event RefListChangedHandler PermissionChanged
		{
			add { CombineHandler(ref CompiledQuery074, value); }
			remove { RemoveHandler(ref CompiledQuery074, value); }
		}

		/// <summary>
		/// The field is static, so a handler whose target is an instance stays reachable through
		/// this subscription until it is removed.
		/// </summary>
		public static event EntityRecord075 QuotaExceeded4
		{
			add { CombineHandler(ref CompiledQuery075, value); }
			remove { RemoveHandler(ref CompiledQuery075, value); }
		}

		public static event EntityRecord076 SessionStarted3
		{
			add { CombineHandler(ref CompiledQuery076, value); }
			remove { RemoveHandler(ref CompiledQuery076, value); }
		}

		public static event ListJoiningHandler SessionEnded2
		{
			add { CombineHandler(ref CompiledQuery077, value); }
			remove { RemoveHandler(ref CompiledQuery077, value); }
		}

		public static event ListRollbackHandler UserLoggedIn
		{
			add { CombineHandler(ref CompiledQuery078, value); }
			remove { RemoveHandler(ref CompiledQuery078, value); }
		}

		public static event RefListChangingHandler UserLoggedOut
		{
			add { CombineHandler(ref CompiledQuery079, value); }
			remove { RemoveHandler(ref CompiledQuery079, value); }
		}

		public static event EntityRecord080 SyncStarted
		{
			add { CombineHandler(ref CompiledQuery080, value); }
			remove { RemoveHandler(ref CompiledQuery080, value); }
		}

		public static event EntityRecord081 SyncCompleted
		{
			add { CombineHandler(ref CompiledQuery081, value); }
			remove { RemoveHandler(ref CompiledQuery081, value); }
		}

		public static event ListGroupingHandler SyncFailed2
		{
			add { CombineHandler(ref CompiledQuery082, value); }
			remove { RemoveHandler(ref CompiledQuery082, value); }
		}

		public static event ListPersistingHandler BackupStarted2
		{
			add { CombineHandler(ref CompiledQuery083, value); }
			remove { RemoveHandler(ref CompiledQuery083, value); }
		}

		public static event RefListPersistingHandler BackupCompleted2
		{
			add { CombineHandler(ref CompiledQuery084, value); }
			remove { RemoveHandler(ref CompiledQuery084, value); }
		}

		public static event BackupFailedHandler BackupFailed2
		{
			add { CombineHandler(ref CompiledQuery085, value); }
			remove { RemoveHandler(ref CompiledQuery085, value); }
		}

		public static event EntityHandler06 RestoreStarted
		{
			add { CombineHandler(ref CompiledQuery086, value); }
			remove { RemoveHandler(ref CompiledQuery086, value); }
		}

		public static event BatchHandler11 RestoreCompleted2
		{
			add { CombineHandler(ref CompiledQuery087, value); }
			remove { RemoveHandler(ref CompiledQuery087, value); }
		}

		public static event ListRetryingHandler CacheFlushed
		{
			add { CombineHandler(ref CompiledQuery088, value); }
			remove { RemoveHandler(ref CompiledQuery088, value); }
		}

		public static event RefListSnapshotHandler CacheMissed
		{
			add { CombineHandler(ref CompiledQuery089, value); }
			remove { RemoveHandler(ref CompiledQuery089, value); }
		}

		public static event EntityRecord090 TransactionCommitted
		{
			add { CombineHandler(ref CompiledQuery090, value); }
			remove { RemoveHandler(ref CompiledQuery090, value); }
		}

		public static event EntityHandler18 TransactionRolledBack
		{
			add { CombineHandler(ref CompiledQuery091, value); }
			remove { RemoveHandler(ref CompiledQuery091, value); }
		}

		public static event ListSynchronizingHandler ShareAdded2
		{
			add { CombineHandler(ref CompiledQuery092, value); }
			remove { RemoveHandler(ref CompiledQuery092, value); }
		}

		public static event ListThrottlingHandler ShareRemoved
		{
			add { CombineHandler(ref CompiledQuery093, value); }
			remove { RemoveHandler(ref CompiledQuery093, value); }
		}

		public static event RefListWatchingHandler LockAcquired
		{
			add { CombineHandler(ref CompiledQuery094, value); }
			remove { RemoveHandler(ref CompiledQuery094, value); }
		}

		public static event EntityRecord095 LockReleased
		{
			add { CombineHandler(ref CompiledQuery095, value); }
			remove { RemoveHandler(ref CompiledQuery095, value); }
		}

		public static event EntityRecord096 VersionCreated2
		{
			add { CombineHandler(ref CompiledQuery096, value); }
			remove { RemoveHandler(ref CompiledQuery096, value); }
		}

		public static event ListInsertingHandler VersionRestored
		{
			add { CombineHandler(ref CompiledQuery097, value); }
			remove { RemoveHandler(ref CompiledQuery097, value); }
		}

		/// <summary>
		/// Sharing one field between two events would merge their invocation lists, so each event
		/// names a field no other event uses.
		/// </summary>
		public static event BatchHandler09 ErrorRaised
		{
			add { CombineHandler(ref CompiledQuery098, value); }
			remove { RemoveHandler(ref CompiledQuery098, value); }
		}

		public static event RefBatchHandler02 WarningRaised
		{
			add { CombineHandler(ref CompiledQuery099, value); }
			remove { RemoveHandler(ref CompiledQuery099, value); }
		}

		public static event EntityRecord100 MessageReceived
		{
			add { CombineHandler(ref CompiledQuery100, value); }
			remove { RemoveHandler(ref CompiledQuery100, value); }
		}

		public static event EntityRecord101 MessageSent
		{
			add { CombineHandler(ref CompiledQuery101, value); }
			remove { RemoveHandler(ref CompiledQuery101, value); }
		}

		public static event BatchHandler22 ProgressUpdated
		{
			add { CombineHandler(ref CompiledQuery102, value); }
			remove { RemoveHandler(ref CompiledQuery102, value); }
		}

		public static event ListSavingHandler StorageAttached
		{
			add { CombineHandler(ref CompiledQuery103, value); }
			remove { RemoveHandler(ref CompiledQuery103, value); }
		}

		public static event RefListCopyingHandler StorageDetached
		{
			add { CombineHandler(ref CompiledQuery104, value); }
			remove { RemoveHandler(ref CompiledQuery104, value); }
		}

		public static event ChecksumVerifiedHandler ChecksumVerified
		{
			add { CombineHandler(ref CompiledQuery105, value); }
			remove { RemoveHandler(ref CompiledQuery105, value); }
		}

		public static event EntityRecord106 IndexRebuilt2
		{
			add { CombineHandler(ref CompiledQuery106, value); }
			remove { RemoveHandler(ref CompiledQuery106, value); }
		}

		/// <summary>
		/// Last event in the sequence; its list is held in CompiledQuery107, the highest-numbered
		/// field this code updates.
		/// </summary>
		public static event BatchHandler06 SessionRenewed
		{
			add { CombineHandler(ref CompiledQuery107, value); }
			remove { RemoveHandler(ref CompiledQuery107, value); }
		}
	}
}
