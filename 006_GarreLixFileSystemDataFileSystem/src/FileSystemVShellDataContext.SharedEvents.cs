/*
 * Exposes static events on the LINQ to SQL data context, each with explicit add and remove
 * accessors. Every accessor forwards the handler to its own static member named CompiledQuery
 * followed by a number, using += and -=. The 42 events map one to one onto the numbers 276 through
 * 317, so no two events share storage. Because the events are static, subscriptions are shared by
 * every context instance and stay reachable until removed.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;

	public partial class FileSystemVShellDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// The storage number is 276 plus the event's position in this file, not anything in the
		/// event's name. For example, FolderChanged2 is first and uses 276, and FileChanged is
		/// second and uses 277. Renaming an event leaves its storage unchanged, while moving a
		/// handler to a different CompiledQuery member changes which event it belongs to.
		/// </summary>
		public static event EntityRecord276 FolderChanged2
		{
			// Combining with += keeps duplicates. Subscribing the same handler twice stores it
			// twice, so it runs twice and must be removed twice.
			add { CompiledQuery276 += value; }
			// Removing with -= drops the last matching occurrence of the handler. It leaves the
			// stored delegates unchanged when the handler was never added.
			remove { CompiledQuery276 -= value; }
		}
		
		public static event EntityRecord277 FileChanged
		{
			add { CompiledQuery277 += value; }
			remove { CompiledQuery277 -= value; }
		}
		
		public static event ListFingerprintingHandler ShareChanged2
		{
			add { CompiledQuery278 += value; }
			remove { CompiledQuery278 -= value; }
		}
		
		public static event ListReplacingHandler VolumeChanged
		{
			add { CompiledQuery279 += value; }
			remove { CompiledQuery279 -= value; }
		}
		
		public static event RefListValidatingHandler DriveChanged
		{
			add { CompiledQuery280 += value; }
			remove { CompiledQuery280 -= value; }
		}
		
		/// <summary>
		/// DirectoryChanged is sixth in the file, so it maps to 276 + 5 = 281.
		/// </summary>
		public static event EntityHandler05 DirectoryChanged
		{
			add { CompiledQuery281 += value; }
			remove { CompiledQuery281 -= value; }
		}
		
		public static event EntityRecord282 PermissionChanged2
		{
			add { CompiledQuery282 += value; }
			remove { CompiledQuery282 -= value; }
		}
		
		public static event BatchHandler12 AccountChanged
		{
			add { CompiledQuery283 += value; }
			remove { CompiledQuery283 -= value; }
		}
		
		public static event BatchHandler13 SessionChanged
		{
			add { CompiledQuery284 += value; }
			remove { CompiledQuery284 -= value; }
		}
		
		public static event RefListDeduplicatingHandler TokenChanged
		{
			add { CompiledQuery285 += value; }
			remove { CompiledQuery285 -= value; }
		}
		
		/// <summary>
		/// IdentityMapChanged and the later IdentityMapsChanged use separate members, 286 and 290.
		/// A handler added to one is not reached through the other.
		/// </summary>
		public static event IdentityMapChangedHandler IdentityMapChanged
		{
			add { CompiledQuery286 += value; }
			remove { CompiledQuery286 -= value; }
		}
		
		public static event EntityHandler10 QuotaChanged4
		{
			add { CompiledQuery287 += value; }
			remove { CompiledQuery287 -= value; }
		}
		
		public static event BatchHandler19 MountChanged2
		{
			add { CompiledQuery288 += value; }
			remove { CompiledQuery288 -= value; }
		}
		
		public static event ListHydratingHandler SnapshotChanged
		{
			add { CompiledQuery289 += value; }
			remove { CompiledQuery289 -= value; }
		}
		
		public static event RefListDispatchingHandler IdentityMapsChanged
		{
			add { CompiledQuery290 += value; }
			remove { CompiledQuery290 -= value; }
		}
		
		public static event ArchiveChangedHandler ArchiveChanged2
		{
			add { CompiledQuery291 += value; }
			remove { CompiledQuery291 -= value; }
		}
		
		public static event EntityRecord292 LinkChanged2
		{
			add { CompiledQuery292 += value; }
			remove { CompiledQuery292 -= value; }
		}
		
		public static event TableRollingBackHandler AttributeChanged
		{
			add { CompiledQuery293 += value; }
			remove { CompiledQuery293 -= value; }
		}
		
		public static event EntityRecord294 StreamChanged2
		{
			add { CompiledQuery294 += value; }
			remove { CompiledQuery294 -= value; }
		}
		
		public static event EntityRecord295 LockChanged2
		{
			add { CompiledQuery295 += value; }
			remove { CompiledQuery295 -= value; }
		}
		
		public static event ListRollingBackHandler JournalChanged2
		{
			add { CompiledQuery296 += value; }
			remove { CompiledQuery296 -= value; }
		}
		
		public static event ListPagingHandler IndexChanged2
		{
			add { CompiledQuery297 += value; }
			remove { CompiledQuery297 -= value; }
		}
		
		public static event RefListRetryingHandler CacheChanged
		{
			add { CompiledQuery298 += value; }
			remove { CompiledQuery298 -= value; }
		}
		
		public static event EntityRecord299 QueueChanged2
		{
			add { CompiledQuery299 += value; }
			remove { CompiledQuery299 -= value; }
		}
		
		/// <summary>
		/// BatchChanged is the 25th event and maps to 276 + 24 = 300. This is independent of
		/// JobChanged, which uses 301.
		/// </summary>
		public static event EntityHandler19 BatchChanged
		{
			add { CompiledQuery300 += value; }
			remove { CompiledQuery300 -= value; }
		}
		
		public static event BatchHandler23 JobChanged
		{
			add { CompiledQuery301 += value; }
			remove { CompiledQuery301 -= value; }
		}
		
		public static event ListArchivingHandler TaskChanged2
		{
			add { CompiledQuery302 += value; }
			remove { CompiledQuery302 -= value; }
		}
		
		public static event RefBatchHandler09 PolicyChanged2
		{
			add { CompiledQuery303 += value; }
			remove { CompiledQuery303 -= value; }
		}
		
		public static event EntityRecord304 ProfileChanged
		{
			add { CompiledQuery304 += value; }
			remove { CompiledQuery304 -= value; }
		}
		
		public static event EntityRecord305 SecurityStorageChanged
		{
			add { CompiledQuery305 += value; }
			remove { CompiledQuery305 -= value; }
		}
		
		public static event ListCopyingHandler GroupChanged
		{
			add { CompiledQuery306 += value; }
			remove { CompiledQuery306 -= value; }
		}
		
		public static event ListAcknowledgingHandler DeviceChanged
		{
			add { CompiledQuery307 += value; }
			remove { CompiledQuery307 -= value; }
		}
		
		/// <summary>
		/// NodeChanged maps to 308, following DeviceChanged at 307. The numbering stays contiguous
		/// here, with no gaps.
		/// </summary>
		public static event RefListValidatingSaveHandler NodeChanged
		{
			add { CompiledQuery308 += value; }
			remove { CompiledQuery308 -= value; }
		}
		
		public static event EntityRecord309 RouteChanged
		{
			add { CompiledQuery309 += value; }
			remove { CompiledQuery309 -= value; }
		}
		
		public static event EntityRecord310 LabelChanged2
		{
			add { CompiledQuery310 += value; }
			remove { CompiledQuery310 -= value; }
		}
		
		public static event ListSeedingHandler TagChanged
		{
			add { CompiledQuery311 += value; }
			remove { CompiledQuery311 -= value; }
		}
		
		public static event ListPublishingHandler VersionChanged
		{
			add { CompiledQuery312 += value; }
			remove { CompiledQuery312 -= value; }
		}
		
		public static event RefListSortingHandler AlertChanged2
		{
			add { CompiledQuery313 += value; }
			remove { CompiledQuery313 -= value; }
		}
		
		public static event EntityHandler07 ReportChanged
		{
			add { CompiledQuery314 += value; }
			remove { CompiledQuery314 -= value; }
		}
		
		public static event EntityRecord315 SettingChanged
		{
			add { CompiledQuery315 += value; }
			remove { CompiledQuery315 -= value; }
		}
		
		/// <summary>
		/// ReportGenerated uses 316 and ReportChanged uses 314, so subscribers to either one are
		/// stored apart.
		/// </summary>
		public static event TableValidatingHandler ReportGenerated
		{
			add { CompiledQuery316 += value; }
			remove { CompiledQuery316 -= value; }
		}
		
		/// <summary>
		/// AlertRaised closes the range at 317. It is kept separate from AlertChanged2, which uses
		/// 313.
		/// </summary>
		public static event AlertRaisedHandler AlertRaised
		{
			add { CompiledQuery317 += value; }
			remove { CompiledQuery317 -= value; }
		}
	}
}
