using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The log record that 005's LogPager pages (its sources are constrained on it; the two log tables,
	/// SecurityStorageLog and SecurityStorageLog2, with their records FolderRecord3 and FileRecord5, are its
	/// kinds): the key it is cached and continued by (EntryID), the date it is ordered by (LastModified) and
	/// the description its filters match, under the names LogPager gives them.
	/// </summary>
	public abstract class FileFilter : EntryBase
	{
		public string _2081337549 { get { return EntryId; } set { EntryId = value; } }
		public DateTime _773579376 { get { return LastModified; } set { LastModified = value; } }
		public string _1967059228 { get { return Description; } set { Description = value; } }
	}
}
