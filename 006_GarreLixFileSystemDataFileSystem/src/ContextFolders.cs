namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// The context's folders as 005's folder views read them (the multi-kind sets of ContextRecordSets.cs):
	/// the folder containers (ItemContainer) of the file filter catalog, the legacy folder records
	/// (LegacyFolderRecord, FileRecord17 rows) of the folder pager before the hub is initialized. Each kind is
	/// read from the context's own source of that kind. The context's first-commit Folders (the RemoteSite bag)
	/// stays as it is.
	/// </summary>
	public sealed class ContextFolders : IEnumerable<ItemContainer>, IEnumerable<LegacyFolderRecord>
	{
		private readonly FileSystemVShellDataContext context;
		public ContextFolders(FileSystemVShellDataContext context) { this.context = context; }
		IEnumerator<ItemContainer> IEnumerable<ItemContainer>.GetEnumerator() { return context.Source<ItemContainer>().GetEnumerator(); }
		IEnumerator<LegacyFolderRecord> IEnumerable<LegacyFolderRecord>.GetEnumerator() { return context.Source<LegacyFolderRecord>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return context.Source<ItemContainer>().GetEnumerator(); }
	}
}
