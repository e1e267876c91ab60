namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemSyncView
	{
		/// <summary>
		/// The record generation switch under the name the handler, application and change views read
		/// (FileChangeWrapper: FileRecord8 when off, ApplicationRecord when on, as ListItem2 chooses by
		/// IsInitialized): one switch with IsInitialized.
		/// </summary>
		public static bool IsEnabled
		{
			get { return IsInitialized; }
			set { IsInitialized = value; }
		}

		/// <summary>
		/// Set by a view once it has handed its pending inserts and deletes to the data context, where
		/// they wait for SubmitChanges.
		/// </summary>
		public static bool ChangesSaved { get; set; }
	}
}
