namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemShellView
	{
		/// <summary>
		/// The matches AddItems tests the orphan items and a page's items with: the item already listed
		/// for the same record, found by the "ApplicationID:FileID" key the view indexes its items by.
		/// </summary>
		private sealed class PrimaryKeyFilter
		{
			public ChangeItem2 Reference;

			public bool Matches(ChangeItem2 item)
			{
				return item.ApplicationID.ToString() + ":" + item.FileID.ToString() == Reference.ApplicationID.ToString() + ":" + Reference.FileID.ToString();
			}
		}

		private sealed class AlternateKeyFilter
		{
			public ChangeItem2 Reference;

			public bool Matches(ChangeItem2 item)
			{
				return item.ApplicationID.ToString() + ":" + item.FileID.ToString() == Reference.ApplicationID.ToString() + ":" + Reference.FileID.ToString();
			}
		}
	}
}
