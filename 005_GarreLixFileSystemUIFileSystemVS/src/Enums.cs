namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// How changes are written to the store.
	/// </summary>
	public enum WriteMode {
		/// <summary>
		/// The explicit values suggest these enums are stored or compared as integers.
		/// </summary>
		Direct = 0,
		Staged = 1,
	}
	
	/// <summary>
	/// How content is shown.
	/// </summary>
	public enum ContentMode {
		Normal = 0,
		Compact = 1,
		Expanded = 2,
		Collapsed = 3,
		Hidden = 4,
		Preview = 5,
		// The mode a view gives an item once it is inserted; the other views set Compact there.
		Inserted = Compact,
	}
	
	/// <summary>
	/// The kind of a node.
	/// </summary>
	public enum NodeKind {
		/// <summary>
		/// Root is zero, so an unassigned NodeKind defaults to Root.
		/// </summary>
		Root = 0,
		Folder = 1,
		File = 2,
		Link = 3,
		Section = 4,
		Item = 5,
		Group = 6,
		Leaf = 7,
	}
}
