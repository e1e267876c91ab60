namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;

	/// <summary>
	/// The marks that the image's item view model (005's FileItemViewModel) keeps on the record: whether it has
	/// read the file name, thumbnail and extension from the record yet (the sync view's pin mark is RecordBase's).
	/// No column holds them.
	/// </summary>
	public partial class FileEntry8
	{
		private bool fileNameLoaded;
		private bool thumbnailLoaded;
		private bool extensionLoaded;

		public bool FileNameLoaded { get { return this.fileNameLoaded; } set { this.fileNameLoaded = value; } }
		public bool ThumbnailLoaded { get { return this.thumbnailLoaded; } set { this.thumbnailLoaded = value; } }
		public bool ExtensionLoaded { get { return this.extensionLoaded; } set { this.extensionLoaded = value; } }
	}

	/// <summary>
	/// The image's values under FileImage's names. The views hold the image as a RecordBase (its dirty, deferred
	/// and pinned marks) and the context keeps these records in its own set, not in a table, so FileEntry8 is a
	/// TableRecord holding the values itself rather than a FileImage (whose FileEntityBase4 keeps it off
	/// RecordBase): its FileImage columns, its file node, and its handler, exif and vector-graphics rows with
	/// their loaded flags.
	/// </summary>
	public partial class FileEntry8
	{
		private string fileId;
		private string location;
		private string revision;
		private Nullable<double> rating;
		private string checksum;
		private string caption;
		private Nullable<double> size;
		private string note;
		private PermissionRecord owner2;
		private EntitySet<FileCustomImageHandler> links;
		private EntitySet<FileImageExif> subtitles;
		private EntitySet<ConfigEntry> tags;
		private bool linksLoaded;
		private bool subtitlesLoaded;
		private bool tagsLoaded;

		protected void SendPropertyChanging() { this.RaisePropertyChanging(); }

		protected void SendPropertyChanged(string propertyName) { this.RaisePropertyChanged(propertyName); }

		public string FileId { get { return this.fileId; } set { this.SetValue(ref this.fileId, value, "FileId"); } }
		public string Location { get { return this.location; } set { this.SetValue(ref this.location, value, "Location"); } }
		public string Revision { get { return this.revision; } set { this.SetValue(ref this.revision, value, "Revision"); } }
		public Nullable<double> Rating { get { return this.rating; } set { this.SetValue(ref this.rating, value, "Rating"); } }
		public string Checksum { get { return this.checksum; } set { this.SetValue(ref this.checksum, value, "Checksum"); } }
		public string Caption { get { return this.caption; } set { this.SetValue(ref this.caption, value, "Caption"); } }
		public Nullable<double> Size { get { return this.size; } set { this.SetValue(ref this.size, value, "Size"); } }
		public string Note { get { return this.note; } set { this.SetValue(ref this.note, value, "Note"); } }
		public PermissionRecord Owner2 { get { return this.owner2; } set { this.SetValue(ref this.owner2, value, "Owner2"); } }

		/// <summary>The image's key, as FileImage's: its FileID.</summary>
		public override string EntityKey { get { return this.FileId; } }

		public EntitySet<FileCustomImageHandler> Links
		{
			get { return this.links ?? (this.links = new EntitySet<FileCustomImageHandler>()); }
			set { this.SetValue(ref this.links, value, "Links"); }
		}

		public EntitySet<FileImageExif> Subtitles
		{
			get { return this.subtitles ?? (this.subtitles = new EntitySet<FileImageExif>()); }
			set { this.SetValue(ref this.subtitles, value, "Subtitles"); }
		}

		public EntitySet<ConfigEntry> Tags
		{
			get { return this.tags ?? (this.tags = new EntitySet<ConfigEntry>()); }
			set { this.SetValue(ref this.tags, value, "Tags"); }
		}

		/// <summary>
		/// The applications of its handlers, as FileImage gives them: a new set of the application of each
		/// handler that has one and is not deleted.
		/// </summary>
		public EntitySet<DataProcApplication> LinkedImages
		{
			get
			{
				EntitySet<DataProcApplication> applications = new EntitySet<DataProcApplication>();
				foreach (FileCustomImageHandler handler in this.Links)
				{
					if (handler.Application != null && handler.IsDeleted == false)
						applications.Add(handler.Application);
				}
				return applications;
			}
		}
	}
}
