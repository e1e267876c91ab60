namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The listing columns FileListControl3 sorts its items by, and its hook for an item entering one of
	/// its lists. Our choice, over what the folder record holds: Name is its Title, TypeName its AssocId
	/// and SizeText its Summary.
	/// </summary>
	public partial class FileItem3
	{
		public string Name { get { return Title; } }
		public string TypeName { get { return AssocId; } }
		public string SizeText { get { return Summary; } }

		/// <summary>The pair of Detach: the item holds nothing to take up when a list shows it.</summary>
		public void Attach()
		{
		}
	}
}
