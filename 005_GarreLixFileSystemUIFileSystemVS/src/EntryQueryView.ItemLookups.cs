using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class EntryQueryView
	{
		/// <summary>
		/// The loaded folder view model whose Caption is key (the hub's __1099365281.GetItemByKey, by
		/// which a view model finds its parent), or null.
		/// </summary>
		public FileSystemViewModel GetItemByKey(string key)
		{
			return Window.Pages.SelectMany(page => page.Items).FirstOrDefault(d => d.Caption == key);
		}

		/// <summary>
		/// The loaded folder view model whose Path is path, or null.
		/// </summary>
		public FileSystemViewModel FindItem13(string path)
		{
			return Window.Pages.SelectMany(page => page.Items).FirstOrDefault(d => d.Path == path);
		}
	}
}
