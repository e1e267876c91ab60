using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FolderLinkView
	{
		public abstract partial class SourceBase
		{
			/// <summary>
			/// The folder selection of a key, under the name the folder link view models find their record
			/// again by (FolderLinkViewModel.Entity): FindById.
			/// </summary>
			public FileSelection __1354163301(string id)
			{
				return FindById(id);
			}
		}
	}
}
