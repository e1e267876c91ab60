using System;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What 005's TreeItem keeps on a folder entry before the hub is initialized: its library application,
	/// its handler rows, the library handler rows its file chain pages (FileRecord11, 005's AuditRecord; no
	/// column links them to the entry, so the set is the one the view fills) and the flag that asks for its
	/// files to be read again.
	/// </summary>
	public partial class FolderEntry2
	{
		private ApplicationRecordAlt fileLibrary;
		private EntitySet<FileRecord8> handlerCollection = new EntitySet<FileRecord8>();
		private EntitySet<FileRecord11> fileCollection = new EntitySet<FileRecord11>();

		public ApplicationRecordAlt FileLibrary { get { return this.fileLibrary; } set { if (this.fileLibrary != value) { this.SendPropertyChanging(); this.fileLibrary = value; this.SendPropertyChanged("FileLibrary"); } } }
		public bool NeedsFileReload { get; set; }
		public EntitySet<FileRecord11> FileCollection { get { return this.fileCollection; } set { this.fileCollection.Assign(value); } }
		public EntitySet<FileRecord8> HandlerCollection { get { return this.handlerCollection; } set { this.handlerCollection.Assign(value); } }
	}
}
