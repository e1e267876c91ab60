using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The log record that LogPager pages (its sources are constrained on it, FileRecord5 and FolderRecord3
	/// are its kinds): the key it is cached and continued by, and the date it is ordered by.
	/// </summary>
	public abstract class FileFilter : RecordBase
	{
		public abstract string _2081337549 { get; set; }
		public abstract DateTime _773579376 { get; set; }
	}
}
