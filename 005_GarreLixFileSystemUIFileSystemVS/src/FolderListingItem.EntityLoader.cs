namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FolderListingItem
	{
		/// <summary>
		/// The query the record was loaded from (Source), under the name the item finds its record
		/// again through.
		/// </summary>
		public FileListView8.FileQueryBase<Data.FileSystemVShellDB.FileRecord13> EntityLoader
		{
			get { return Source; }
			set { Source = value; }
		}
	}
}
