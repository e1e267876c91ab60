namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The image's custom image handler, exif and vector-graphics rows in the forms its item view pages them
	/// (005's FileItemViewModel hands them to views typed on these records): FileRecord2, FileRecord20 and
	/// DataRecord5. The image record is not the row a table maps, so each list is held in memory and filled from
	/// the image's own rows (Links, Subtitles, Tags) while it is empty or its loaded flag is cleared, as the view
	/// clears it to load it again.
	/// </summary>
	public partial class FileEntry8
	{
		private EntitySet<FileRecord2> handlerRows = new EntitySet<FileRecord2>();
		private EntitySet<FileRecord20> exifRows = new EntitySet<FileRecord20>();
		private EntitySet<DataRecord5> vectorRows = new EntitySet<DataRecord5>();

		public EntitySet<FileRecord2> CustomImageHandlers
		{
			get
			{
				if (!CustomHandlersLoaded || handlerRows.Count == 0)
				{
					handlerRows.Clear();
					foreach (FileCustomImageHandler handler in this.Links)
						handlerRows.Add(new FileRecord2 { ApplicationId = handler.ApplicationId, FileId = handler.FileId, AssocWeight = handler.AssocWeight, CmdLineParameters = handler.CmdLineParameters, RunAsAdmin = handler.RunAsAdmin });
					CustomHandlersLoaded = true;
				}
				return handlerRows;
			}
			set { handlerRows.Assign(value); }
		}

		public EntitySet<FileRecord20> ImageExifs
		{
			get
			{
				if (!ExifsLoaded || exifRows.Count == 0)
				{
					exifRows.Clear();
					foreach (FileImageExif exif in this.Subtitles)
						exifRows.Add(new FileRecord20 { FileId = exif.FileId, ImageTitle = exif.ImageTitle, ImageSubject = exif.ImageSubject, ImageTakenOn = exif.ImageTakenOn, ImageUri = exif.ImageUri, ImageAuthor = exif.ImageAuthor, ImageComments = exif.ImageComments, ImageCopyright = exif.ImageCopyright, ImageKeywords = exif.ImageKeywords, ImageCaption = exif.ImageCaption });
					ExifsLoaded = true;
				}
				return exifRows;
			}
			set { exifRows.Assign(value); }
		}

		public EntitySet<DataRecord5> VectorGraphics
		{
			get
			{
				if (!VectorGraphicsLoaded || vectorRows.Count == 0)
				{
					vectorRows.Clear();
					foreach (ConfigEntry entry in this.Tags)
						vectorRows.Add(new DataRecord5 { __390303800 = entry.FileId, __1673830117 = entry.InfoPlaceholder, ProxyNode = this });
					VectorGraphicsLoaded = true;
				}
				return vectorRows;
			}
			set { vectorRows.Assign(value); }
		}
	}
}
