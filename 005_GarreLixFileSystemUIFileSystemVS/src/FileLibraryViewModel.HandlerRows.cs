using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
	public partial class FileLibraryViewModel
	{
		/// <summary>
		/// A file's handler rows, before the sync view is on (EntrySource) and once it is (AccountSource),
		/// under the names the file wrappers hand them in by.
		/// </summary>
		public IEnumerable<AuditRecord> FileRecords { get { return EntrySource; } set { EntrySource = value; } }
		public IEnumerable<ColumnDescriptor> FileEntries { get { return AccountSource; } set { AccountSource = value; } }

		/// <summary>
		/// A library file's handler rows as the file's view (FileRecord3.LoadLibraries) hands them in: the
		/// rows of the file, EntrySource (our choice: the form its pages read before the sync view is on).
		/// </summary>
		public IEnumerable<AuditRecord> DataSource { get { return EntrySource; } set { EntrySource = value; } }

		/// <summary>
		/// The hub's new and changed handler wrappers (AddItems, NotifyChanged) under the names the
		/// views that hand them on call.
		/// </summary>
		public void AddEntries(EntryWrapper[] items) { AddItems(items); }
		public void NotifyEntriesChanged(EntryWrapper[] items) { NotifyChanged(items); }
		public void UpdateItems(EntryWrapper[] items) { NotifyChanged(items); }
	}
}
