namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileBrowserViewModel
	{
		/// <summary>
		/// The item one pass of AddItems stages (the cached items' pass): IsSameKey tells the items
		/// already held under the same key, so an item is added once.
		/// </summary>
		public class KeyMatchOne
		{
			public ShareEntryChangeRecord item;

			public bool IsSameKey(ShareEntryChangeRecord other)
			{
				return other.Key.ToString() == item.Key.ToString();
			}
		}

		/// <summary>
		/// The same match for the active group's pass of AddItems.
		/// </summary>
		public class KeyMatchTwo : KeyMatchOne
		{
		}
	}
}
