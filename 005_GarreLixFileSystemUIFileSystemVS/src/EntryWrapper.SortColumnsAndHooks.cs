namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The listing columns and hooks SortableItemCollection sorts its entries by and calls on them. Our
	/// choice, over what the handler record holds: ImageKey is the application (ApplicationId), Name the
	/// file (FileId), Size the weight (Score), Extension the extension of the command line (Label) and
	/// IsDirectory the run-as-admin flag (IsChecked).
	/// </summary>
	public partial class EntryWrapper
	{
		public string ImageKey { get { return ApplicationId; } }
		public string Name { get { return FileId; } }
		public double? Size { get { return Score; } }
		public string Extension { get { string label = Label; return string.IsNullOrEmpty(label) ? string.Empty : System.IO.Path.GetExtension(label); } }
		public bool IsDirectory { get { return IsChecked == true; } }

		/// <summary>The hooks the collection calls when an entry enters one of its lists and when it leaves its list.</summary>
		public void Attach() { Activate(); }
		public void Detach() { Deactivate(); }

		/// <summary>Copies the record's values into the bound values again (the collection's RefreshItems).</summary>
		public void Refresh() { SyncFromEntity(Entity); }
	}
}
