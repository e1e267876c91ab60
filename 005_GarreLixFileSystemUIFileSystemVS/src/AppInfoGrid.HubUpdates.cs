namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AppInfoGrid
	{
		/// <summary>
		/// The hub's new rows (FileApplier.AddItems): AddRecords.
		/// </summary>
		public void AddItems(FileChangeRecord[] records) { AddRecords(records); }

		/// <summary>
		/// The hub's changed rows (FileApplier.UpdateItems): NotifyChanges.
		/// </summary>
		public void UpdateItems(FileChangeRecord[] records) { NotifyChanges(records); }
	}
}
