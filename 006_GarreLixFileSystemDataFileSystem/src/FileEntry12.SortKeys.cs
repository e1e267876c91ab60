namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The media columns FileSystemVShellView's AttrSource and HashSource order the audio stream files
	/// by, under their names: MediaCopyright and MediaDescription (the columns their steps, AttrLayout
	/// and ActionMenuItem, name).
	/// </summary>
	public partial class FileEntry12
	{
		public string AttributeText { get { return this.MediaCopyright; } }

		public string HashValue { get { return this.MediaDescription; } }
	}
}
