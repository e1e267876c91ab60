using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder's columns under the names its stats and sort views (005's FileSystemDataSource) show:
	/// CreationTime = CreateTime, FileLength = BytesUnder, LastAccessTime = LastAccess, LastWriteTime = LastWrite,
	/// and SortKey = VisitPriority, the key the folder lists sort by.
	/// </summary>
	public partial interface FileRecord18
	{
		DateTime? CreationTime { get; set; }
		long? FileLength { get; set; }
		DateTime? LastAccessTime { get; set; }
		DateTime? LastWriteTime { get; set; }
		int SortKey { get; set; }
	}

	public partial class ItemContainer
	{
		public DateTime? CreationTime { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; SendPropertyChanged("CreationTime"); } } }
		public long? FileLength { get { return Size; } set { if (Size != value) { Size = value; SendPropertyChanged("FileLength"); } } }
		public DateTime? LastAccessTime { get { return ModifiedOn; } set { if (ModifiedOn != value) { ModifiedOn = value; SendPropertyChanged("LastAccessTime"); } } }
		public DateTime? LastWriteTime { get { return DeletedOn; } set { if (DeletedOn != value) { DeletedOn = value; SendPropertyChanged("LastWriteTime"); } } }
		public int SortKey { get { return Version; } set { if (Version != value) { Version = value; SendPropertyChanged("SortKey"); } } }
	}

	public partial class ActiveRecord
	{
		public DateTime? CreationTime { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; OnPropertyChanged("CreationTime"); } } }
		public long? FileLength { get { return Size; } set { if (Size != value) { Size = value; OnPropertyChanged("FileLength"); } } }
		public DateTime? LastAccessTime { get { return ModifiedOn; } set { if (ModifiedOn != value) { ModifiedOn = value; OnPropertyChanged("LastAccessTime"); } } }
		public DateTime? LastWriteTime { get { return DeletedOn; } set { if (DeletedOn != value) { DeletedOn = value; OnPropertyChanged("LastWriteTime"); } } }
		public int SortKey { get { return Version; } set { if (Version != value) { Version = value; OnPropertyChanged("SortKey"); } } }
	}
}
