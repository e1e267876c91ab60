namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A path kept as its parts (the shell resolves it to a full path, 008's
	/// VirtualShellManager.ParseComplexPath): the kind of its root (a StoreKinds.EntryKind name), the
	/// root's name, the root among several (SourceId) and the path below the root.
	/// </summary>
	public interface ComplexPathInfo
	{
		string KindName { get; }
		string RootName { get; }
		string SourceId { get; }
		string RelativePath { get; }
	}

	/// <summary>
	/// A security storage's location is a complex path (the data providers hand the storage to the shell to
	/// resolve where its documents lie): the root's kind name, the root entry, the root chosen among several
	/// (RootSelect) and the storage's path under it (our reading of the columns).
	/// </summary>
	public partial class DataItem : ComplexPathInfo
	{
		string ComplexPathInfo.KindName { get { return RootKindName; } }
		string ComplexPathInfo.RootName { get { return RootEntry; } }
		string ComplexPathInfo.SourceId { get { return RootSelect; } }
		string ComplexPathInfo.RelativePath { get { return StorePath; } }
	}
}
