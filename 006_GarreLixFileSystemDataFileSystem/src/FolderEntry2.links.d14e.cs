using System;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What 005's TreeItem keeps on a folder entry before the hub is initialized: its library application,
	/// its handler rows, the entry rows its file chain pages (the AuditRecord set, Comments, which is the
	/// set of that type the entry holds) and the flag that asks for its files to be read again.
	/// </summary>
	public partial class FolderEntry2
	{
		private ApplicationRecordAlt fileLibrary;
		private EntitySet<FileRecord8> handlerCollection = new EntitySet<FileRecord8>();

		public ApplicationRecordAlt FileLibrary { get { return this.fileLibrary; } set { if (this.fileLibrary != value) { this.SendPropertyChanging(); this.fileLibrary = value; this.SendPropertyChanged("FileLibrary"); } } }
		public bool NeedsFileReload { get; set; }
		public EntitySet<AuditRecord> FileCollection { get { return this.Comments; } set { this.Comments = value; } }
		public EntitySet<FileRecord8> HandlerCollection { get { return this.handlerCollection; } set { this.handlerCollection.Assign(value); } }
	}
}
