namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Linq;

	// The file kinds that the UI layer (005) reads as the [Table]-mapped record of their table. Each
	// numbered name derives from that record; a hidden member name is the column that the filters'
	// FieldDescriptor2 gives it, read through the record's property of that column.

	/// <summary>
	/// An image record (FileImage, [FileImage]): its custom image handlers, its exif records and its
	/// vector graphics, each with its loaded flag, and the applications of its handlers.
	/// </summary>
	public partial class FileEntry8 : TableRecord
	{
		public bool CustomHandlersLoaded { get { return this.linksLoaded; } set { this.linksLoaded = value; } }
		public EntitySet<DataProcApplication> FileHandlers { get { return this.LinkedImages; } }
		public bool NeedsFileReload { get { return !this.linksLoaded; } set { this.linksLoaded = !value; } }
		public bool ExifsLoaded { get { return this.subtitlesLoaded; } set { this.subtitlesLoaded = value; } }
		public bool VectorGraphicsLoaded { get { return this.tagsLoaded; } set { this.tagsLoaded = value; } }

		/// <summary>The file node row the item view found for the image before the hub is initialized (005 hands it an
		/// AccessKeyEntry, which the Owner2 link does not take); kept on the record.</summary>
		public FileNode HandlerGroup { get; set; }

		/// <summary>FileID.</summary>
		public string __390303800 { get { return this.FileId; } set { this.FileId = value; } }

		/// <summary>ImageTitle.</summary>
		public string __1473732534 { get { return this.Label; } set { this.Label = value; } }

		/// <summary>ImageSubject.</summary>
		public string __2032496829 { get { return this.Location; } set { this.Location = value; } }

		/// <summary>ImageTakenOn.</summary>
		public string _1588596689 { get { return this.Revision; } set { this.Revision = value; } }

		/// <summary>ImageRating.</summary>
		public Nullable<double> _424662796 { get { return this.Rating; } set { this.Rating = value; } }

		/// <summary>ImageUri.</summary>
		public string __1287650592 { get { return this.Checksum; } set { this.Checksum = value; } }

		/// <summary>ImageAuthor.</summary>
		public string _1935100339 { get { return this.Description; } set { this.Description = value; } }

		/// <summary>ImageComments.</summary>
		public string _1999647381 { get { return this.Caption; } set { this.Caption = value; } }

		/// <summary>ImageCopyright.</summary>
		public string __766415880 { get { return this.Owner; } set { this.Owner = value; } }

		/// <summary>ImageHeight.</summary>
		public Nullable<double> __1567855178 { get { return this.Size; } set { this.Size = value; } }

		/// <summary>ImageKeywords.</summary>
		public string _1176270169 { get { return this.Note; } set { this.Note = value; } }

		/// <summary>ImageWidth.</summary>
		public Nullable<double> _629840058 { get { return this.Score; } set { this.Score = value; } }
	}

	/// <summary>A message record (FileMessage, [FileMessage]).</summary>
	public partial class FileEntry6 : FileRecord14
	{
		/// <summary>FileID.</summary>
		public string __390303800 { get { return this.FileId; } set { this.FileId = value; } }

		/// <summary>MessageUri.</summary>
		public string __1123658831 { get { return this.MessageUri; } set { this.MessageUri = value; } }

		/// <summary>MsgFromAlias.</summary>
		public string __187430618 { get { return this.MsgFromAlias; } set { this.MsgFromAlias = value; } }

		/// <summary>MsgFrom.</summary>
		public string __1212549068 { get { return this.MsgFrom; } set { this.MsgFrom = value; } }

		/// <summary>MsgSubject.</summary>
		public string __301142522 { get { return this.MsgSubject; } set { this.MsgSubject = value; } }

		/// <summary>GroupID.</summary>
		public string _865653210 { get { return this.GroupId; } set { this.GroupId = value; } }

		/// <summary>OriginalMsgID.</summary>
		public string _332149393 { get { return this.OriginalMsgId; } set { this.OriginalMsgId = value; } }

		/// <summary>ReplyToMsgID.</summary>
		public string _2141031626 { get { return this.ReplyToMsgId; } set { this.ReplyToMsgId = value; } }

		/// <summary>MsgSender.</summary>
		public string _1924989523 { get { return this.MsgSender; } set { this.MsgSender = value; } }

		/// <summary>ReceivedDateTime.</summary>
		public Nullable<DateTime> __130370852 { get { return this.ReceivedDateTime; } set { this.ReceivedDateTime = value; } }

		/// <summary>SendDateTime.</summary>
		public Nullable<DateTime> __702496624 { get { return this.SendDateTime; } set { this.SendDateTime = value; } }
	}

	/// <summary>
	/// A browseable file record (FileBrowseable, [FileBrowseable]): its FileID and ContentUri, the file node
	/// it belongs to, and the custom app data, Office and web URL records of the file, each with its
	/// loaded flag.
	/// </summary>
	public partial class FileEntry18 : FileBrowseable
	{
		public string FileID { get { return this.Key; } set { this.Key = value; } }
		public string FileTitle { get { return this.SecondaryKey; } set { this.SecondaryKey = value; } }
		/// <summary>The file node row the share view found for the record before the hub is initialized (005 hands it
		/// an AccessKeyEntry, the FileNode form its filters read, which the Parent link does not take); kept on the record.</summary>
		public FileNode Node { get; set; }
		public bool IsFileItemsLoaded { get { return this.customAppDataLoaded; } set { this.customAppDataLoaded = value; } }
		public EntitySet<FolderEntry5> OfficeItems { get { return NumberedRows.Of<FileMicrosoftOffice, FolderEntry5>(this.FileTags); } set { if (value == null) this.FileTags = null; else this.FileTags.Assign(value); } }
		public bool IsOfficeItemsLoaded { get { return this.fileTagsLoaded; } set { this.fileTagsLoaded = value; } }
		public bool IsWebUrlItemsLoaded { get { return this.fileHistoryLoaded; } set { this.fileHistoryLoaded = value; } }

		/// <summary>FileID.</summary>
		public string __390303800 { get { return this.Key; } set { this.Key = value; } }

		/// <summary>ContentUri.</summary>
		public string __411199474 { get { return this.SecondaryKey; } set { this.SecondaryKey = value; } }
	}

	/// <summary>A Microsoft Office file record (FileMicrosoftOffice, [FileMicrosoftOffice]).</summary>
	public partial class FolderEntry5 : FileMicrosoftOffice
	{
		public string Id { get { return this.FileId; } }

		/// <summary>FileID.</summary>
		public string __390303800 { get { return this.FileId; } set { this.FileId = value; } }

		/// <summary>IsXmlBased.</summary>
		public Nullable<bool> __528715903 { get { return this.IsFavorite; } set { this.IsFavorite = value; } }
	}

	/// <summary>
	/// An image file's custom handler (FileCustomImageHandler, [FileCustomImageHandler]) as the handler
	/// lists read it: the FileRecord2 row (Label, Name2, Path2 ...) that 005's handler queries take. Its Id is
	/// its key, "ApplicationID:FileID".
	/// </summary>
	public partial class FileEntry14 : FileRecord2
	{
		public string Id { get { return this.EntityKey; } }
	}

	/// <summary>
	/// A file's data stream as the UI layer's entry views read it: both stream records (FileDataStream and
	/// the mapped FileNodeDataStream) are one. Its fields are the stream's columns in table order.
	/// </summary>
	public interface FileEntry : INotifyPropertyChanged
	{
		string LookupKey { get; set; }
		string Path { get; set; }
		long Size { get; set; }
		string Title { get; set; }
		int Rank { get; set; }
		string Subtitle { get; set; }
		/// <summary>StreamID, under the name the stream lists key their items by.</summary>
		string _297584970 { get; set; }
	}

	public abstract partial class FileStreamBase : FileEntry
	{
		public string LookupKey { get { return this.StreamId; } set { this.StreamId = value; } }
		public string Path { get { return this.FileId; } set { this.FileId = value; } }
		public string Title { get { return this.TypeName; } set { this.TypeName = value; } }
		public int Rank { get { return this.TypeId; } set { this.TypeId = value; } }
		public string Subtitle { get { return this.Name; } set { this.Name = value; } }

		/// <summary>StreamID.</summary>
		public string _297584970 { get { return this.StreamId; } set { this.StreamId = value; } }

		/// <summary>FileStreamSize.</summary>
		public long __1818024172 { get { return this.Size; } set { this.Size = value; } }

		/// <summary>FileStreamType.</summary>
		public string __799481467 { get { return this.TypeName; } set { this.TypeName = value; } }

		/// <summary>FileStreamTypeID.</summary>
		public int _85229932 { get { return this.TypeId; } set { this.TypeId = value; } }

		/// <summary>FileStreamName.</summary>
		public string _764908781 { get { return this.Name; } set { this.Name = value; } }
	}

	/// <summary>A file's data stream record (FileNodeDataStream, [FileNodeDataStream]).</summary>
	public partial class FileNode2 : FileNodeDataStream
	{
		/// <summary>The file node row the entry view found for the stream before the hub is initialized (005 hands it an
		/// AccessKeyEntry, which the ParentFileNode link does not take); kept on the record.</summary>
		public FileNode Icon { get; set; }
	}

	/// <summary>A file's data stream (FileDataStream).</summary>
	public partial class FileInfoItem : FileDataStream
	{
		/// <summary>The file the stream belongs to.</summary>
		public FileSystemItem Icon { get { return this.File; } set { this.File = (FileNode)value; } }
	}
}
