namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The matchers that FileListView16.AddItems hands to Where: an item is already held when another
	/// item carries its caption, the key the view caches pinned items under.
	/// </summary>
	public partial class FileListView16
	{
		/// <summary>
		/// The shared label that DefaultLabel reads and extends, one per process as the property is static.
		/// </summary>
		private static string cachedTag;

		private sealed class IdMatchClosure
		{
			public FilterItem ExpectedItem;

			public bool MatchesId(FilterItem item)
			{
				return object.Equals(item.Caption, ExpectedItem.Caption);
			}
		}

		private sealed class ExistingItemFilter
		{
			public FilterItem ReferenceItem;

			public bool MatchesReference(FilterItem item)
			{
				return object.Equals(item.Caption, ReferenceItem.Caption);
			}
		}
	}
}
