using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ImageSortColumns
	{
		/// <summary>
		/// What a share's view model (FileItemViewModel) holds of the source that loaded it, to find its record
		/// again by key once it has let it go.
		/// </summary>
		public interface FileRepository
		{
			ShareEntity FindEntity(string key);
		}
	}
}
