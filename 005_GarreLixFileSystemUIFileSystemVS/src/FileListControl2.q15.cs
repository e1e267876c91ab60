namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2
	{
		/// <summary>
		/// The entry AddItems is placing; an entry already listed with the same Caption (the key its
		/// entries are indexed by) is the same one.
		/// </summary>
		private class ItemMatcher
		{
			public FileRecord3 Target;

			public bool MatchesId(FileRecord3 d)
			{
				return d.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// The same test for the entries of the target page.
		/// </summary>
		private sealed class ExistingItemMatcher : ItemMatcher
		{
		}
	}
}
