namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The matchers that FileListView13.AddItems hands to Where: an item is already held when another
	/// item carries its caption, the key the view caches pinned items under.
	/// </summary>
	public partial class FileListView13
	{
		private sealed class AddFilter
		{
			public AudioItem Target;

			public bool MatchesId(AudioItem item)
			{
				return object.Equals(item.Caption, Target.Caption);
			}
		}

		private sealed class AddFilterAlt
		{
			public AudioItem Target;

			public bool MatchesIdAlt(AudioItem item)
			{
				return object.Equals(item.Caption, Target.Caption);
			}
		}
	}
}
