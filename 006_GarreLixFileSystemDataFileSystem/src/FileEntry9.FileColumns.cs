namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The image's file name, MIME type and label as its item view (005's EncryptedItem) edits them: the
	/// FileNode columns FileID, MimeType (Comment) and NameOfFile (Label), written as well as read.
	/// </summary>
	public partial interface FileEntry9
	{
		new string FileName { get; set; }
		new string MimeType { get; set; }
		new string Label { get; set; }
	}

	public partial class FileImage2
	{
		string FileEntry9.MimeType { get { return this.Comment; } set { this.Comment = value; } }
	}
}
