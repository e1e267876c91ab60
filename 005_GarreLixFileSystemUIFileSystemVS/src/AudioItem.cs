using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView13's item: the view model over one of its records (an office file), on the page
	/// that shows it, found again through the view's query.
	/// </summary>
	public class AudioItem : FileItemView
	{
		public AudioItem()
		{
		}

		public AudioItem(IFileEntry entity)
			: base(entity)
		{
		}

		public new MicrosoftOfficeItem page { get; set; }

		/// <summary>
		/// The view's query, which the item's record is found again through.
		/// </summary>
		public FileListView10.ColumnFilter Table { get { return Repository; } set { Repository = value; } }
	}
}
