namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		/// <summary>
		/// The guard of the column groups that only the synchronised shell offers, under the name this catalog's
		/// column lists read it: FileSystemSyncView.IsInitialized, which the other views' column lists test.
		/// </summary>
		private static class FeatureFlags
		{
			public static bool IsEnabled
			{
				get { return FileSystemSyncView.IsInitialized; }
			}
		}
	}
}
