using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileLibraryViewModel
	{
		/// <summary>
		/// A library file's handler rows (its record's Libraries), under the name the library file's item
		/// (FileRecord3) hands them in by: the view's EntrySource.
		/// </summary>
		public IEnumerable<AuditRecord> DataSource { get { return EntrySource; } set { EntrySource = value; } }
	}
}
