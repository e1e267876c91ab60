namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;

	/// <summary>
	/// The image as its item view (005's EncryptedItem) and the image lists show and edit it: the FileImage
	/// columns under the view's names (ScaleX = ImageWidth, ScaleY = ImageHeight, Opacity and Rank =
	/// ImageRating, Description3 = ImageSubject, Owner2 = ImageAuthor, Comment = ImageComments,
	/// Thumbnail = ImageData, Tag2 = ImageKeywords), the file's extension (FileExt), whether the
	/// description, thumbnail and label are there to be read, and the image's custom handlers and their
	/// applications with their reload flags.
	/// </summary>
	public partial interface FileEntry9
	{
		string FileExtension { get; set; }
		Nullable<double> ScaleX { get; set; }
		Nullable<double> ScaleY { get; set; }
		Nullable<double> Opacity { get; set; }
		Nullable<double> Rank { get; }
		string Description3 { get; set; }
		string Owner2 { get; set; }
		string Comment { get; set; }
		string Tag2 { get; set; }
		Binary Thumbnail { get; set; }
		bool HasDescription { get; set; }
		bool HasThumbnail { get; set; }
		bool HasLabel { get; set; }
		ChangeKind ChangeType { get; set; }
		IEnumerable<FileEntry14> CustomImageHandlers { get; set; }
		IEnumerable<FileRecord8> Handlers { get; set; }
		bool NeedsImageHandlersReload { get; set; }
		bool NeedsFileReload { get; set; }
	}

	public partial class FileImage2
	{
		// FileImage2 reads all its columns with the row (none is deferred), so the description, thumbnail
		// and label are there from the start; the item view clears a flag to have that value read again.
		private bool hasDescription = true;
		private bool hasThumbnail = true;
		private bool hasLabel = true;
		private List<FileEntry14> handlerRows;
		private List<FileRecord8> handlerApplications;

		public string FileExtension { get { return this.FileOwner; } set { if (this.FileOwner != value) { this.FileOwner = value; this.RaisePropertyChanged("FileExtension"); } } }
		public Nullable<double> ScaleX { get { return this.ImageWidth; } set { this.ImageWidth = value; } }
		public Nullable<double> ScaleY { get { return this.ImageHeight; } set { this.ImageHeight = value; } }
		public Nullable<double> Opacity { get { return this.ImageRating; } set { this.ImageRating = value; } }
		public Nullable<double> Rank { get { return this.ImageRating; } }
		public string Description3 { get { return this.ImageSubject; } set { this.ImageSubject = value; } }
		string FileEntry9.Owner2 { get { return this.ImageAuthor; } set { this.ImageAuthor = value; } }
		string FileEntry9.Comment { get { return this.ImageComments; } set { this.ImageComments = value; } }
		public string Tag2 { get { return this.ImageKeywords; } set { this.ImageKeywords = value; } }
		public Binary Thumbnail { get { return this.ImageData; } set { this.ImageData = value; } }
		public bool HasDescription { get { return this.hasDescription; } set { this.hasDescription = value; } }
		public bool HasThumbnail { get { return this.hasThumbnail; } set { this.hasThumbnail = value; } }
		public bool HasLabel { get { return this.hasLabel; } set { this.hasLabel = value; } }

		/// <summary>Set to have the image's custom handlers (and with them their applications) read again.</summary>
		public bool NeedsImageHandlersReload
		{
			get { return this.CustomImageHandlersStale; }
			set { this.CustomImageHandlersStale = value; if (value) this.ImageSourcesStale = true; }
		}

		/// <summary>Set to have the applications of the image's handlers read again.</summary>
		public bool NeedsFileReload { get { return this.ImageSourcesStale; } set { this.ImageSourcesStale = value; } }

		/// <summary>
		/// The image's rows of FileCustomImageHandler (FileID = this file), read from the current context on
		/// first use and again after NeedsImageHandlersReload; null drops them.
		/// </summary>
		IEnumerable<FileEntry14> FileEntry9.CustomImageHandlers
		{
			get
			{
				FileSystemVShellDataContext context = FileSystemVShellDataContext.Current;
				if ((this.handlerRows == null || this.CustomImageHandlersStale) && context != null)
				{
					string fileId = this.FileName;
					this.handlerRows = context.Source<FileEntry14>().Where(h => h.FileId == fileId).ToList();
					this.CustomImageHandlersStale = false;
				}
				return this.handlerRows;
			}
			set
			{
				this.handlerRows = value == null ? null : value.ToList();
				this.handlerApplications = null;
			}
		}

		/// <summary>
		/// The applications (DataProcApplication) that the image's custom handlers name, read from the current
		/// context on first use and again after NeedsFileReload; null drops them.
		/// </summary>
		IEnumerable<FileRecord8> FileEntry9.Handlers
		{
			get
			{
				FileSystemVShellDataContext context = FileSystemVShellDataContext.Current;
				if ((this.handlerApplications == null || this.ImageSourcesStale) && context != null)
				{
					IEnumerable<FileEntry14> rows = ((FileEntry9)this).CustomImageHandlers;
					List<string> ids = rows == null ? new List<string>() : rows.Select(h => h.ApplicationId).ToList();
					this.handlerApplications = context.Source<FileRecord8>().Where(a => ids.Contains(a.ApplId)).ToList();
					this.ImageSourcesStale = false;
				}
				return this.handlerApplications;
			}
			set { this.handlerApplications = value == null ? null : value.ToList(); }
		}
	}
}
