namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The item AddItems is placing; a row already listed with the same Caption (the key its
		/// items are indexed by) is the same one.
		/// </summary>
		private class TargetIdFilter
		{
			public DirectoryItem Target;

			public bool MatchesTargetId(DirectoryItem d)
			{
				return d.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// The same test for the items of the current page.
		/// </summary>
		private sealed class TargetIdFilterAlt
		{
			public DirectoryItem Target;

			public bool MatchesTargetIdAlt(DirectoryItem d)
			{
				return d.Caption == Target.Caption;
			}
		}
	}
}
