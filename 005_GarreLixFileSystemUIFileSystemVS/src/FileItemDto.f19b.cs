namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The audio entry under the names its list (App.xaml.4.cs) gives its two flags and its load brackets:
	/// IsFlagged the record's hidden flag (IsVisible), IsPinned its pinned flag (UseEntityValue), as the other
	/// items' page flags pair them; Refresh binds the held record again.
	/// </summary>
	public partial class FileItemDto
	{
		public bool IsFlagged { get { return IsVisible; } set { IsVisible = value; } }

		public bool IsPinned { get { return UseEntityValue; } set { UseEntityValue = value; } }

		public void Attach() { Initialize(); }

		public void Detach() { Shutdown(); }

		public void Refresh() { AttachEntity(this.entity); }

		/// <summary>The list's sort value: the entry's only column, its FileID (our choice).</summary>
		public string SortKey { get { return FileId; } }
	}
}
