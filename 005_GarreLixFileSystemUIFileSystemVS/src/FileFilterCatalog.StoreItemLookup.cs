using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The catalog's item of a record title, which a backup store's item (FileItem8) finds its folders by: the
	/// item the catalog keeps for that title (itemCache2), or null when it keeps none.
	/// </summary>
	public partial class FileFilterCatalog
	{
		public FileSystemDataSource FindStoreItem(string title)
		{
			FileSystemDataSource item;
			if (title != null && itemCache2.TryGetValue(title, out item)) return item;
			return null;
		}
	}
}
