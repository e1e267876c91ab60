/*
 * Empties the WinINet URL cache through P/Invoke and switches on one urlmon feature for the
 * process. ClearUrlCache works in two passes. First it walks the cache groups and deletes each one
 * with a flag that also flushes that group's entries. Then it walks the remaining entries, reading
 * each into an unmanaged buffer laid out as CacheEntryInfo and deleting it through the URL pointer
 * found in that buffer. Both passes decide when to stop by reading Marshal.GetLastWin32Error,
 * which is why the cache imports set SetLastError = true. EnableInternetFeature does not depend on
 * the cache calls.
 */
namespace Galrilix.Network.Emails
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;

	/// <summary>
	/// P/Invoke declarations from the wininet and urlmon libraries and helpers built on them.
	/// </summary>
	public static class UrlCacheCleaner
	{
		/// <summary>
		/// Feature index and flag that EnableInternetFeature passes together to
		/// CoInternetSetFeatureEnabled.
		/// </summary>
		private const int FeatureDisableNavigationSounds = 0x15;
		private const int SetFeatureOnProcess = 2;

		#region IE Cache API declarations

		/// <summary>
		/// Returns a find handle for the group walk and writes the first group id into groupID;
		/// every call here passes IntPtr.Zero for the search condition and the reserved pointer.
		/// </summary>
		[DllImport("wininet",
			EntryPoint = "FindFirstUrlCacheGroup",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr FindFirstCacheGroup(
			int dwFlags,
			int dwFilter,
			IntPtr lpSearchCondition,
			int dwSearchCondition,
			ref long groupID,
			IntPtr RESERVED );

		[DllImport("wininet",
			EntryPoint = "FindNextUrlCacheGroup",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool FindNextCacheGroup(
			IntPtr hFind,
			ref long groupID,
			IntPtr RESERVED );

		[DllImport("wininet",
			EntryPoint = "DeleteUrlCacheGroup",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool DeleteCacheGroup(
			long GroupId,
			int dwFlags,
			IntPtr RESERVED );

		/// <summary>
		/// Called once with no buffer to learn the needed size through the size argument, and again
		/// with a buffer of that size.
		/// </summary>
		[DllImport("wininet",
			EntryPoint = "FindFirstUrlCacheEntryA",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr FindFirstUrlCacheEntryA(
			[MarshalAs(UnmanagedType.LPTStr)] string lpszUrlSearchPattern,
			IntPtr lpFirstCacheEntryInfo,
			ref int lpdwFirstCacheEntryInfoBufferSize );

		[DllImport("wininet",
			EntryPoint = "FindNextUrlCacheEntryA",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool FindNextUrlCacheEntryA(
			IntPtr hEnumHandle,
			IntPtr lpNextCacheEntryInfo,
			ref int lpdwNextCacheEntryInfoBufferSize );


		[DllImport("wininet",
			EntryPoint = "DeleteUrlCacheEntryA",
			SetLastError = true,
			CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool DeleteUrlCacheEntryA(
			IntPtr lpszUrlName );

		#endregion

		#region URLMON.DLL declarations

		/// <summary>
		/// The HRESULT comes back as a plain int rather than being raised as an exception, and
		/// EnableInternetFeature does not look at it.
		/// </summary>
		[DllImport("urlmon.dll")]
		[return: MarshalAs( UnmanagedType.Error )]
		private static extern int CoInternetSetFeatureEnabled(
			int featureEntry,
			[MarshalAs( UnmanagedType.U4 )] int dwFlags,
			bool fEnable );

		#endregion

		/// <summary>
		/// Deletes every cache group it can enumerate, then every cache entry. The entry buffer is
		/// allocated only after an entry is known to exist, and it is freed once the entry loop
		/// ends.
		/// </summary>
		public static void ClearUrlCache()
		{
			// Indicates that all of the cache groups in the user's system should be enumerated
			const int cacheGroupSearchAll = 0;
			// Indicates that the cache entries that belong only to the group are deleted with it
			const int cacheGroupFlushUrlOnDelete = 2;
			// Win32 codes compared with GetLastWin32Error to detect the end of an enumeration.
			const int errorNoMoreItems = 259;
			const int errorFileNotFound = 2;

			long groupId = 0;
			int cacheEntryInfoBufferSize = 0;
			int cacheEntryInfoBufferSizeInitial = 0;
			IntPtr lpNextCacheEntryInfo = IntPtr.Zero;
			CacheEntryInfo internetCacheEntry;
			IntPtr enumHandle = IntPtr.Zero;
			bool returnValue = false;

			// Begin enumerating the cache groups in the user's system.
			enumHandle = FindFirstCacheGroup( 0, cacheGroupSearchAll, IntPtr.Zero, 0, ref groupId, IntPtr.Zero );

			// Only a non-null handle together with ERROR_NO_MORE_ITEMS returns here. Every other
			// outcome enters the loop, whose first check also catches an empty enumeration.
			if( enumHandle != IntPtr.Zero && Marshal.GetLastWin32Error() == errorNoMoreItems )
			{
				return;
			}

			while( true )
			{
				// The error left by the last FindFirst, Delete or FindNext call decides whether
				// the group walk is over.
				if( Marshal.GetLastWin32Error() == errorNoMoreItems || Marshal.GetLastWin32Error() == errorFileNotFound )
				{
					break;
				}

				// Delete the groups first.
				returnValue = DeleteCacheGroup( groupId, cacheGroupFlushUrlOnDelete, IntPtr.Zero );

				// The next group is fetched only when DeleteCacheGroup returns false; if that
				// fetch also returns false, the loop ends.
				if( !returnValue )
				{
					returnValue = FindNextCacheGroup( enumHandle, ref groupId, IntPtr.Zero );
				}

				if( !returnValue )
				{
					// No more cache groups to delete
					break;
				}
			}

			// Now enumerate all the entries outside the groups and delete them.
			enumHandle = FindFirstUrlCacheEntryA( null, IntPtr.Zero, ref cacheEntryInfoBufferSize );

			// After the size probe above, cacheEntryInfoBufferSize holds the byte count the first
			// entry needs.
			if( enumHandle != IntPtr.Zero && Marshal.GetLastWin32Error() == errorNoMoreItems )
			{
				// Nothing in the cache, so we're done.
				return;
			}

			// The allocated size is kept separately because each Find call overwrites
			// cacheEntryInfoBufferSize; it is restored before the next fetch and raised when an
			// entry needs more room.
			cacheEntryInfoBufferSizeInitial = cacheEntryInfoBufferSize;
			lpNextCacheEntryInfo = Marshal.AllocHGlobal( cacheEntryInfoBufferSizeInitial );
			enumHandle = FindFirstUrlCacheEntryA( null, lpNextCacheEntryInfo, ref cacheEntryInfoBufferSize );

			// Loop until we error out or return false.
			while( true )
			{
				internetCacheEntry = (CacheEntryInfo)Marshal.PtrToStructure( lpNextCacheEntryInfo, typeof( CacheEntryInfo ) );

				if( Marshal.GetLastWin32Error() == errorNoMoreItems )
				{
					// No more items, so we're done.
					break;
				}
				cacheEntryInfoBufferSize = cacheEntryInfoBufferSizeInitial;

				// Reads the pointer at offset IntPtr.Size, where the URL name follows the leading
				// 4-byte size field. That is offset 4 in a 32-bit process, matching SourceUrlName,
				// and offset 8 in a 64-bit one after alignment padding.
				returnValue = DeleteUrlCacheEntryA( Marshal.ReadIntPtr( lpNextCacheEntryInfo, IntPtr.Size ) );

				// As with groups, the next entry is fetched only when the delete returns false.
				if( !returnValue )
				{
					// Then get the next one
					returnValue = FindNextUrlCacheEntryA( enumHandle, lpNextCacheEntryInfo, ref cacheEntryInfoBufferSize );
				}

				if( !returnValue && Marshal.GetLastWin32Error() == errorNoMoreItems )
				{
					break;
				}

				// A false result with a larger required size means the next entry did not fit. For
				// example, a 2048-byte buffer and an entry needing 3000 bytes leaves the size at
				// 3000, so the buffer is reallocated to 3000 and the same fetch is repeated.
				if( !returnValue && cacheEntryInfoBufferSize > cacheEntryInfoBufferSizeInitial )
				{
					// This element is too big to fit, grow the buffer and fetch it again
					cacheEntryInfoBufferSizeInitial = cacheEntryInfoBufferSize;
					// ReAllocHGlobal may move the block, so the pointer is replaced before the
					// retry uses it.
					lpNextCacheEntryInfo = Marshal.ReAllocHGlobal( lpNextCacheEntryInfo, (IntPtr)cacheEntryInfoBufferSizeInitial );
					returnValue = FindNextUrlCacheEntryA( enumHandle, lpNextCacheEntryInfo, ref cacheEntryInfoBufferSize );
				}
			}

			Marshal.FreeHGlobal( lpNextCacheEntryInfo );
		}

		/// <summary>
		/// Turns on FeatureDisableNavigationSounds for the process; any exception from the call is
		/// discarded.
		/// </summary>
		public static void EnableInternetFeature()
		{
			try
			{
				CoInternetSetFeatureEnabled( FeatureDisableNavigationSounds, SetFeatureOnProcess, true );
			}
			catch
			{
			}
		}

		/// <summary>
		/// Explicit 80-byte layout with 4-byte pointer slots at offsets 4, 8, 64 and 72.
		/// ExemptDelta and ExemptDeltaRaw share offset 76, so both read the same value.
		/// </summary>
		[StructLayout( LayoutKind.Explicit, Size = 80 )]
		public struct CacheEntryInfo
		{
			[FieldOffset( 0 )]
			public uint Size;
			[FieldOffset( 4 )]
			public IntPtr SourceUrlName;
			[FieldOffset( 8 )]
			public IntPtr LocalFileName;
			[FieldOffset( 12 )]
			public uint CacheEntryType;
			[FieldOffset( 16 )]
			public uint UseCount;
			[FieldOffset( 20 )]
			public uint HitRate;
			[FieldOffset( 24 )]
			public uint SizeLow;
			[FieldOffset( 28 )]
			public uint SizeHigh;
			[FieldOffset( 32 )]
			public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
			[FieldOffset( 40 )]
			public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
			[FieldOffset( 48 )]
			public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessedTime;
			[FieldOffset( 56 )]
			public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
			[FieldOffset( 64 )]
			public IntPtr HeaderInfo;
			[FieldOffset( 68 )]
			public uint HeaderInfoSize;
			[FieldOffset( 72 )]
			public IntPtr FileExtension;
			[FieldOffset( 76 )]
			public uint ExemptDelta;
			[FieldOffset( 76 )]
			public uint ExemptDeltaRaw;
		}
	}
}
