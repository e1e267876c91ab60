#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System;
	
	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		private static ListUpdatingHandler CompiledQuery192;
		private static ListMovingHandler CompiledQuery193;
		private static RefListMergingHandler CompiledQuery194;
		private static EntityRecord195 CompiledQuery195;
		private static EntityRecord196 CompiledQuery196;
		private static ListReorderingHandler CompiledQuery197;
		private static ListCommittingHandler CompiledQuery198;
		private static RefListSeedingHandler CompiledQuery199;
		private static EntityRecord200 CompiledQuery200;
		private static EntityRecord201 CompiledQuery201;
		private static ListChangedHandler CompiledQuery202;
		private static ListSerializingHandler CompiledQuery203;
		private static EntityRecord204 CompiledQuery204;
		private static EntityHandler11 CompiledQuery205;
		private static EntityRecord206 CompiledQuery206;
		private static ListExportingHandler CompiledQuery207;
		private static ListWatchingHandler CompiledQuery208;
		private static RefListWatchingSecondaryHandler CompiledQuery209;
		private static EntityRecord210 CompiledQuery210;
		private static EntityRecord211 CompiledQuery211;
		private static EntityRecord212 CompiledQuery212;
		private static EntityRecord213 CompiledQuery213;
		private static EntityRecord214 CompiledQuery214;
		private static ListFilteringByKeyHandler CompiledQuery215;
		private static ListTransformingHandler CompiledQuery216;
		private static RefListNotifyingHandler CompiledQuery217;
		private static BackupStartedHandler CompiledQuery218;
		private static EntityHandler21 CompiledQuery219;
		private static BatchHandler10 CompiledQuery220;
		private static ListLockingHandler CompiledQuery221;
		private static RefListExportingHandler CompiledQuery222;
		private static EntityRecord223 CompiledQuery223;
		private static EntityRecord224 CompiledQuery224;
		private static BatchHandler02 CompiledQuery225;
		private static ListAnnotatingHandler CompiledQuery226;
		private static RefListBufferingHandler CompiledQuery227;
		private static EntityHandler13 CompiledQuery228;
		private static EntityRecord229 CompiledQuery229;
		private static ListCoalescingHandler CompiledQuery230;
		private static CommentDeletedHandler CompiledQuery231;
		private static RefListProjectingHandler CompiledQuery232;
		private static CacheClearedHandler CompiledQuery233;

		private static void ChangeHandler<T>(ref T handlerField, T value, bool adding) where T : class
		{
			T current = handlerField;
			T previous;
			do
			{
				previous = current;
				System.Delegate changed = adding
					? System.Delegate.Combine(previous as System.Delegate, value as System.Delegate)
					: System.Delegate.Remove(previous as System.Delegate, value as System.Delegate);
				current = System.Threading.Interlocked.CompareExchange(ref handlerField, (T)(object)changed, previous);
			} while (!object.ReferenceEquals(current, previous));
		}

		public static event ListUpdatingHandler FileChanged3
		{
			add { ChangeHandler(ref CompiledQuery192, value, true); }
			remove { ChangeHandler(ref CompiledQuery192, value, false); }
		}

		public static event ListMovingHandler FileDeleted2
		{
			add { ChangeHandler(ref CompiledQuery193, value, true); }
			remove { ChangeHandler(ref CompiledQuery193, value, false); }
		}

		public static event RefListMergingHandler FileRenamed3
		{
			add { ChangeHandler(ref CompiledQuery194, value, true); }
			remove { ChangeHandler(ref CompiledQuery194, value, false); }
		}

		public static event EntityRecord195 FolderCreated
		{
			add { ChangeHandler(ref CompiledQuery195, value, true); }
			remove { ChangeHandler(ref CompiledQuery195, value, false); }
		}

		public static event EntityRecord196 FolderDeleted2
		{
			add { ChangeHandler(ref CompiledQuery196, value, true); }
			remove { ChangeHandler(ref CompiledQuery196, value, false); }
		}

		public static event ListReorderingHandler FolderRenamed2
		{
			add { ChangeHandler(ref CompiledQuery197, value, true); }
			remove { ChangeHandler(ref CompiledQuery197, value, false); }
		}

		public static event ListCommittingHandler ShareAdded3
		{
			add { ChangeHandler(ref CompiledQuery198, value, true); }
			remove { ChangeHandler(ref CompiledQuery198, value, false); }
		}

		public static event RefListSeedingHandler ShareRemoved2
		{
			add { ChangeHandler(ref CompiledQuery199, value, true); }
			remove { ChangeHandler(ref CompiledQuery199, value, false); }
		}

		public static event EntityRecord200 ShareUpdated
		{
			add { ChangeHandler(ref CompiledQuery200, value, true); }
			remove { ChangeHandler(ref CompiledQuery200, value, false); }
		}

		public static event EntityRecord201 UserAdded
		{
			add { ChangeHandler(ref CompiledQuery201, value, true); }
			remove { ChangeHandler(ref CompiledQuery201, value, false); }
		}

		public static event ListChangedHandler UserRemoved
		{
			add { ChangeHandler(ref CompiledQuery202, value, true); }
			remove { ChangeHandler(ref CompiledQuery202, value, false); }
		}

		public static event ListSerializingHandler UserUpdated
		{
			add { ChangeHandler(ref CompiledQuery203, value, true); }
			remove { ChangeHandler(ref CompiledQuery203, value, false); }
		}

		public static event EntityRecord204 GroupAdded
		{
			add { ChangeHandler(ref CompiledQuery204, value, true); }
			remove { ChangeHandler(ref CompiledQuery204, value, false); }
		}

		public static event EntityHandler11 GroupRemoved
		{
			add { ChangeHandler(ref CompiledQuery205, value, true); }
			remove { ChangeHandler(ref CompiledQuery205, value, false); }
		}

		public static event EntityRecord206 GroupUpdated
		{
			add { ChangeHandler(ref CompiledQuery206, value, true); }
			remove { ChangeHandler(ref CompiledQuery206, value, false); }
		}

		public static event ListExportingHandler PermissionGranted
		{
			add { ChangeHandler(ref CompiledQuery207, value, true); }
			remove { ChangeHandler(ref CompiledQuery207, value, false); }
		}

		public static event ListWatchingHandler PermissionRevoked
		{
			add { ChangeHandler(ref CompiledQuery208, value, true); }
			remove { ChangeHandler(ref CompiledQuery208, value, false); }
		}

		public static event RefListWatchingSecondaryHandler PermissionChanged5
		{
			add { ChangeHandler(ref CompiledQuery209, value, true); }
			remove { ChangeHandler(ref CompiledQuery209, value, false); }
		}

		public static event EntityRecord210 QuotaExceeded
		{
			add { ChangeHandler(ref CompiledQuery210, value, true); }
			remove { ChangeHandler(ref CompiledQuery210, value, false); }
		}

		public static event EntityRecord211 QuotaChanged2
		{
			add { ChangeHandler(ref CompiledQuery211, value, true); }
			remove { ChangeHandler(ref CompiledQuery211, value, false); }
		}

		public static event EntityRecord212 SessionStarted
		{
			add { ChangeHandler(ref CompiledQuery212, value, true); }
			remove { ChangeHandler(ref CompiledQuery212, value, false); }
		}

		public static event EntityRecord213 SessionEnded3
		{
			add { ChangeHandler(ref CompiledQuery213, value, true); }
			remove { ChangeHandler(ref CompiledQuery213, value, false); }
		}

		public static event EntityRecord214 SessionExpired2
		{
			add { ChangeHandler(ref CompiledQuery214, value, true); }
			remove { ChangeHandler(ref CompiledQuery214, value, false); }
		}

		public static event ListFilteringByKeyHandler LoginSucceeded
		{
			add { ChangeHandler(ref CompiledQuery215, value, true); }
			remove { ChangeHandler(ref CompiledQuery215, value, false); }
		}

		public static event ListTransformingHandler LoginFailed
		{
			add { ChangeHandler(ref CompiledQuery216, value, true); }
			remove { ChangeHandler(ref CompiledQuery216, value, false); }
		}

		public static event RefListNotifyingHandler LogoutCompleted
		{
			add { ChangeHandler(ref CompiledQuery217, value, true); }
			remove { ChangeHandler(ref CompiledQuery217, value, false); }
		}

		public static event BackupStartedHandler BackupStarted
		{
			add { ChangeHandler(ref CompiledQuery218, value, true); }
			remove { ChangeHandler(ref CompiledQuery218, value, false); }
		}

		public static event EntityHandler21 BackupCompleted
		{
			add { ChangeHandler(ref CompiledQuery219, value, true); }
			remove { ChangeHandler(ref CompiledQuery219, value, false); }
		}

		public static event BatchHandler10 BackupFailed
		{
			add { ChangeHandler(ref CompiledQuery220, value, true); }
			remove { ChangeHandler(ref CompiledQuery220, value, false); }
		}

		public static event ListLockingHandler RestoreStarted2
		{
			add { ChangeHandler(ref CompiledQuery221, value, true); }
			remove { ChangeHandler(ref CompiledQuery221, value, false); }
		}

		public static event RefListExportingHandler RestoreCompleted
		{
			add { ChangeHandler(ref CompiledQuery222, value, true); }
			remove { ChangeHandler(ref CompiledQuery222, value, false); }
		}

		public static event EntityRecord223 SyncStarted2
		{
			add { ChangeHandler(ref CompiledQuery223, value, true); }
			remove { ChangeHandler(ref CompiledQuery223, value, false); }
		}

		public static event EntityRecord224 SyncCompleted2
		{
			add { ChangeHandler(ref CompiledQuery224, value, true); }
			remove { ChangeHandler(ref CompiledQuery224, value, false); }
		}

		public static event BatchHandler02 SyncFailed
		{
			add { ChangeHandler(ref CompiledQuery225, value, true); }
			remove { ChangeHandler(ref CompiledQuery225, value, false); }
		}

		public static event ListAnnotatingHandler LockAcquired2
		{
			add { ChangeHandler(ref CompiledQuery226, value, true); }
			remove { ChangeHandler(ref CompiledQuery226, value, false); }
		}

		public static event RefListBufferingHandler LockReleased2
		{
			add { ChangeHandler(ref CompiledQuery227, value, true); }
			remove { ChangeHandler(ref CompiledQuery227, value, false); }
		}

		public static event EntityHandler13 VersionCreated
		{
			add { ChangeHandler(ref CompiledQuery228, value, true); }
			remove { ChangeHandler(ref CompiledQuery228, value, false); }
		}

		public static event EntityRecord229 VersionDeleted
		{
			add { ChangeHandler(ref CompiledQuery229, value, true); }
			remove { ChangeHandler(ref CompiledQuery229, value, false); }
		}

		public static event ListCoalescingHandler CommentAdded
		{
			add { ChangeHandler(ref CompiledQuery230, value, true); }
			remove { ChangeHandler(ref CompiledQuery230, value, false); }
		}

		public static event CommentDeletedHandler CommentDeleted
		{
			add { ChangeHandler(ref CompiledQuery231, value, true); }
			remove { ChangeHandler(ref CompiledQuery231, value, false); }
		}

		public static event RefListProjectingHandler CommentUpdated
		{
			add { ChangeHandler(ref CompiledQuery232, value, true); }
			remove { ChangeHandler(ref CompiledQuery232, value, false); }
		}

		public static event CacheClearedHandler CacheCleared
		{
			add { ChangeHandler(ref CompiledQuery233, value, true); }
			remove { ChangeHandler(ref CompiledQuery233, value, false); }
		}
	}
}

#pragma warning restore 1591
