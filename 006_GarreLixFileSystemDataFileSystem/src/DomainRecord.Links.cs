namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The backup domain as its change record (005's LinkChangeRecord) links and pages it: FileNode is the
	/// domain's file-system type (_2053307170, FileSysID), FolderNode the folder entry it belongs to (EntryID),
	/// and ItemTags the domain's backup stores (FileSys.FileBackupStore), with the mark that has them read
	/// again.
	/// </summary>
	public partial class DomainRecord
	{
		public FileSysTypeRecord FileNode { get { return this._2053307170; } set { this._2053307170 = value; } }

		private CacheItem folderNode;
		public CacheItem FolderNode
		{
			get { return this.folderNode; }
			set { this.SetValue(ref this.folderNode, value, "FolderNode"); }
		}

		private EntitySet<ItemTag> itemTags;
		/// <summary>The domain's stores; null drops them, so that the next read starts a new set.</summary>
		public EntitySet<ItemTag> ItemTags
		{
			get
			{
				if (this.itemTags == null)
				{
					this.itemTags = new EntitySet<ItemTag>();
				}
				return this.itemTags;
			}
			set { this.SetValue(ref this.itemTags, value, "ItemTags"); }
		}

		private bool reloadItemTags;
		public bool ReloadItemTags
		{
			get { return this.reloadItemTags; }
			set { this.SetValue(ref this.reloadItemTags, value, "ReloadItemTags"); }
		}
	}

	/// <summary>The other form of the backup domain, linked and paged the same way (DomainRecord).</summary>
	public partial class DomainRecordAlt
	{
		public ApiTokenEntry FileNode { get { return this._2053307170; } set { this._2053307170 = value; } }

		private FileRecord25 folderNode;
		public FileRecord25 FolderNode
		{
			get { return this.folderNode; }
			set { this.SetValue(ref this.folderNode, value, "FolderNode"); }
		}

		private EntitySet<ItemDetail> itemTags;
		public EntitySet<ItemDetail> ItemTags
		{
			get
			{
				if (this.itemTags == null)
				{
					this.itemTags = new EntitySet<ItemDetail>();
				}
				return this.itemTags;
			}
			set { this.SetValue(ref this.itemTags, value, "ItemTags"); }
		}

		private bool itemTagsLoaded;
		public bool ItemTagsLoaded
		{
			get { return this.itemTagsLoaded; }
			set { this.SetValue(ref this.itemTagsLoaded, value, "ItemTagsLoaded"); }
		}
	}
}
