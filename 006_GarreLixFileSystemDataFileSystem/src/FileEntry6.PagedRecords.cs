using System;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What 005's FileItem4 keeps on a message record before the hub is enabled: the access key it sets on
	/// the record and the records its item list pages (emptied when the item discards its list).
	/// </summary>
	public partial class FileEntry6
	{
		private AccessKeyEntry accessKeyLink;
		private EntitySet<FileRecord3> items = new EntitySet<FileRecord3>();

		public AccessKeyEntry AccessKey { get { return accessKeyLink; } set { if (accessKeyLink != value) { SendPropertyChanging(); accessKeyLink = value; SendPropertyChanged("AccessKey"); } } }
		public EntitySet<FileRecord3> Items { get { return items; } set { items.Assign(value); } }
	}
}
