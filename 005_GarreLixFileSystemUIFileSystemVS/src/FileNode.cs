namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A column node of a query's column tree (IPagedDocument.FindItem hands one back): its name and caption,
	/// its place in the tree, the flags that leave it out of a query, the sort link that appends its
	/// ordering, and the copy that translates it into a member path.
	/// </summary>
	public class FileNode
	{
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public FileNode Parent { get; set; }
		public FileNode Child { get; set; }
		public FileNode ChildNode { get; set; }
		public bool IsExcluded { get; set; }
		public bool IsDisabled { get; set; }
		public bool IsHidden { get; set; }
		public AppendResult Sorter { get; set; }
		public AppendResult ItemAppender { get; set; }
		public AppendResult Behavior { get; set; }
		public IQueryCopy Translator { get; set; }
		public IQueryCopy TreeSource { get; set; }
	}
}
