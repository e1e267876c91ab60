namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemShellView
	{
		/// <summary>
		/// The item AddItems is placing while no page is current; a waiting item over the same
		/// ApplicationID and FileID is the same one.
		/// </summary>
		private class PrimaryKeyFilter
		{
			public ChangeItem2 Reference;

			public bool Matches(ChangeItem2 d)
			{
				return d.ApplicationID == Reference.ApplicationID && d.FileID == Reference.FileID;
			}
		}

		/// <summary>
		/// The test for the items of the current page: the same record key.
		/// </summary>
		private sealed class AlternateKeyFilter
		{
			public ChangeItem2 Reference;

			public bool Matches(ChangeItem2 d)
			{
				return d.Key == Reference.Key;
			}
		}
	}
}
