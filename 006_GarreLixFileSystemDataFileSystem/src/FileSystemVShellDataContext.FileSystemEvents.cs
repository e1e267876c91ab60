#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.Threading;
	using System;

	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Every event is tied to exactly one static field, and its add and remove accessors must
		/// name that same field; if they differed, a removal would be handed a different field from
		/// the one the handler was added to.
		/// </summary>
		public static event EntityRecord234 FileCreated2
		{
			// The field goes by ref so the helper can assign a new value back into it. Since a ref
			// argument must match its parameter type, the field's declared type, this event's
			// delegate type and the helper's signature have to stay in line when any of them
			// changes.
			add { CombineStaticHandler(ref CompiledQuery234, value); }
			// Removal hands over the same field by reference, so the helper can write back
			// whatever handlers remain.
			remove { RemoveStaticHandler(ref CompiledQuery234, value); }
		}

		/// <summary>
		/// Field numbers rise by one with each event in declaration order, from 234 for the first
		/// event to 275 for the last, and no field serves two events.
		/// </summary>
		public static event ListIndexingHandler FileDeleted3
		{
			add { CombineStaticHandler(ref CompiledQuery235, value); }
			remove { RemoveStaticHandler(ref CompiledQuery235, value); }
		}

		public static event EntityRecord236 FileRenamed2
		{
			add { CombineStaticHandler(ref CompiledQuery236, value); }
			remove { RemoveStaticHandler(ref CompiledQuery236, value); }
		}

		public static event RefBatchHandler08 FileMoved
		{
			add { CombineStaticHandler(ref CompiledQuery237, value); }
			remove { RemoveStaticHandler(ref CompiledQuery237, value); }
		}

		public static event EntityRecord238 FileOpened
		{
			add { CombineStaticHandler(ref CompiledQuery238, value); }
			remove { RemoveStaticHandler(ref CompiledQuery238, value); }
		}

		public static event EntityRecord239 FileClosed
		{
			add { CombineStaticHandler(ref CompiledQuery239, value); }
			remove { RemoveStaticHandler(ref CompiledQuery239, value); }
		}

		public static event ListScoringHandler FileSaved2
		{
			add { CombineStaticHandler(ref CompiledQuery240, value); }
			remove { RemoveStaticHandler(ref CompiledQuery240, value); }
		}

		/// <summary>
		/// The delegate type changes from event to event, but the accessor pattern does not, so the
		/// helpers are called here with a different handler type than in the events above.
		/// </summary>
		public static event ListProjectingHandler FileLocked
		{
			add { CombineStaticHandler(ref CompiledQuery241, value); }
			remove { RemoveStaticHandler(ref CompiledQuery241, value); }
		}

		public static event RefListLoadingHandler FileUnlocked
		{
			add { CombineStaticHandler(ref CompiledQuery242, value); }
			remove { RemoveStaticHandler(ref CompiledQuery242, value); }
		}

		public static event EntityRecord243 FolderCreated2
		{
			add { CombineStaticHandler(ref CompiledQuery243, value); }
			remove { RemoveStaticHandler(ref CompiledQuery243, value); }
		}

		public static event EntityRecord244 FolderEntryDeleted
		{
			add { CombineStaticHandler(ref CompiledQuery244, value); }
			remove { RemoveStaticHandler(ref CompiledQuery244, value); }
		}

		public static event BatchHandler15 FolderRenamed
		{
			add { CombineStaticHandler(ref CompiledQuery245, value); }
			remove { RemoveStaticHandler(ref CompiledQuery245, value); }
		}

		/// <summary>
		/// Adding a handler here affects every context at once, because there is one static field
		/// for this event rather than one per instance.
		/// </summary>
		public static event ListRoutingHandler FolderMoved
		{
			add { CombineStaticHandler(ref CompiledQuery246, value); }
			remove { RemoveStaticHandler(ref CompiledQuery246, value); }
		}

		public static event RefListLockingHandler FolderOpened
		{
			add { CombineStaticHandler(ref CompiledQuery247, value); }
			remove { RemoveStaticHandler(ref CompiledQuery247, value); }
		}

		public static event EntityRecord248 FolderClosed
		{
			add { CombineStaticHandler(ref CompiledQuery248, value); }
			remove { RemoveStaticHandler(ref CompiledQuery248, value); }
		}

		/// <summary>
		/// A handler subscribed to a static event keeps its target object reachable for as long as
		/// it stays subscribed, whatever happens to the context instances, so long-lived
		/// subscribers should remove their handlers when they are done.
		/// </summary>
		public static event EntityHandler25 PermissionChanged4
		{
			add { CombineStaticHandler(ref CompiledQuery249, value); }
			remove { RemoveStaticHandler(ref CompiledQuery249, value); }
		}

		public static event ListRecordingHandler OwnerChanged
		{
			add { CombineStaticHandler(ref CompiledQuery250, value); }
			remove { RemoveStaticHandler(ref CompiledQuery250, value); }
		}

		public static event AttributesChangedHandler AttributesChanged
		{
			add { CombineStaticHandler(ref CompiledQuery251, value); }
			remove { RemoveStaticHandler(ref CompiledQuery251, value); }
		}

		public static event RefListRecordingHandler SizeChanged
		{
			add { CombineStaticHandler(ref CompiledQuery252, value); }
			remove { RemoveStaticHandler(ref CompiledQuery252, value); }
		}

		public static event ContentChangedHandler ContentChanged
		{
			add { CombineStaticHandler(ref CompiledQuery253, value); }
			remove { RemoveStaticHandler(ref CompiledQuery253, value); }
		}

		public static event EntityRecord254 TimestampChanged
		{
			add { CombineStaticHandler(ref CompiledQuery254, value); }
			remove { RemoveStaticHandler(ref CompiledQuery254, value); }
		}

		public static event EntityRecord255 ShareAdded
		{
			add { CombineStaticHandler(ref CompiledQuery255, value); }
			remove { RemoveStaticHandler(ref CompiledQuery255, value); }
		}

		public static event ListDistinctHandler ShareRemoved3
		{
			add { CombineStaticHandler(ref CompiledQuery256, value); }
			remove { RemoveStaticHandler(ref CompiledQuery256, value); }
		}

		/// <summary>
		/// Like the events above, this one has no raise method in this code; the accessors only
		/// store and drop handlers in the numbered field.
		/// </summary>
		public static event RefListJoiningHandler SessionStarted2
		{
			add { CombineStaticHandler(ref CompiledQuery257, value); }
			remove { RemoveStaticHandler(ref CompiledQuery257, value); }
		}

		public static event EntityHandler22 SessionEnded
		{
			add { CombineStaticHandler(ref CompiledQuery258, value); }
			remove { RemoveStaticHandler(ref CompiledQuery258, value); }
		}

		public static event EntityRecord259 SessionExpired
		{
			add { CombineStaticHandler(ref CompiledQuery259, value); }
			remove { RemoveStaticHandler(ref CompiledQuery259, value); }
		}

		public static event ListAddingHandler ConnectionOpened
		{
			add { CombineStaticHandler(ref CompiledQuery260, value); }
			remove { RemoveStaticHandler(ref CompiledQuery260, value); }
		}

		public static event ListRestoringHandler ConnectionClosed
		{
			add { CombineStaticHandler(ref CompiledQuery261, value); }
			remove { RemoveStaticHandler(ref CompiledQuery261, value); }
		}

		public static event RefListArchivingHandler ConnectionFailed
		{
			add { CombineStaticHandler(ref CompiledQuery262, value); }
			remove { RemoveStaticHandler(ref CompiledQuery262, value); }
		}

		public static event EntityRecord263 TransferStarted
		{
			add { CombineStaticHandler(ref CompiledQuery263, value); }
			remove { RemoveStaticHandler(ref CompiledQuery263, value); }
		}

		public static event EntityRecord264 TransferCompleted
		{
			add { CombineStaticHandler(ref CompiledQuery264, value); }
			remove { RemoveStaticHandler(ref CompiledQuery264, value); }
		}

		/// <summary>
		/// Add and remove are symmetric here as in every other event, so a handler added through
		/// TransferFailed must be removed through TransferFailed as well, not through a similarly
		/// named event.
		/// </summary>
		public static event ListSortingHandler TransferFailed
		{
			add { CombineStaticHandler(ref CompiledQuery265, value); }
			remove { RemoveStaticHandler(ref CompiledQuery265, value); }
		}

		public static event EntityRecord266 TransferProgressed
		{
			add { CombineStaticHandler(ref CompiledQuery266, value); }
			remove { RemoveStaticHandler(ref CompiledQuery266, value); }
		}

		public static event RefListAuditingHandler QuotaExceeded3
		{
			add { CombineStaticHandler(ref CompiledQuery267, value); }
			remove { RemoveStaticHandler(ref CompiledQuery267, value); }
		}

		public static event EntityRecord268 FolderNoteChanged
		{
			add { CombineStaticHandler(ref CompiledQuery268, value); }
			remove { RemoveStaticHandler(ref CompiledQuery268, value); }
		}

		public static event EntityRecord269 VolumeMounted
		{
			add { CombineStaticHandler(ref CompiledQuery269, value); }
			remove { RemoveStaticHandler(ref CompiledQuery269, value); }
		}

		/// <summary>
		/// The stored handler list is shared through the field, not through the event name, so
		/// renaming an event leaves existing subscriptions on its field unchanged.
		/// </summary>
		public static event BatchHandler07 VolumeUnmounted
		{
			add { CombineStaticHandler(ref CompiledQuery270, value); }
			remove { RemoveStaticHandler(ref CompiledQuery270, value); }
		}

		public static event BatchHandler04 VolumeChanged2
		{
			add { CombineStaticHandler(ref CompiledQuery271, value); }
			remove { RemoveStaticHandler(ref CompiledQuery271, value); }
		}

		public static event RefListRoutingHandler SearchCompleted
		{
			add { CombineStaticHandler(ref CompiledQuery272, value); }
			remove { RemoveStaticHandler(ref CompiledQuery272, value); }
		}

		public static event EntityHandler24 SearchStarted
		{
			add { CombineStaticHandler(ref CompiledQuery273, value); }
			remove { RemoveStaticHandler(ref CompiledQuery273, value); }
		}

		public static event CommandExecutedHandler CommandExecuted
		{
			add { CombineStaticHandler(ref CompiledQuery274, value); }
			remove { RemoveStaticHandler(ref CompiledQuery274, value); }
		}

		/// <summary>
		/// The last event, whose field 275 closes the numbered range; a new event needs its own
		/// field outside 234 to 275 so it does not share handler storage with any existing event.
		/// </summary>
		public static event CommandFailedHandler CommandFailed
		{
			add { CombineStaticHandler(ref CompiledQuery275, value); }
			remove { RemoveStaticHandler(ref CompiledQuery275, value); }
		}
		
	}
}
#pragma warning restore 1591
