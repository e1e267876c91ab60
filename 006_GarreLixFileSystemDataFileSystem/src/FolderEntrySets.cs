namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// The context's FolderEntries as each reader takes them: the custom image handler rows (FileRecord2) for the
	/// image handler and table views, the Office rows (FolderEntry5) for the document pager, the folder entry rows
	/// (FolderEntry2) for the item catalog. Each kind is read from the context's own source of that kind.
	/// </summary>
	public class FolderEntrySets : IEnumerable<FileRecord2>, IEnumerable<FolderEntry5>, IEnumerable<FolderEntry2>
	{
		private readonly FileSystemVShellDataContext context;

		public FolderEntrySets(FileSystemVShellDataContext context)
		{
			this.context = context;
		}

		IEnumerator<FileRecord2> IEnumerable<FileRecord2>.GetEnumerator() { return context.Source<FileRecord2>().GetEnumerator(); }
		IEnumerator<FolderEntry5> IEnumerable<FolderEntry5>.GetEnumerator() { return context.Source<FolderEntry5>().GetEnumerator(); }
		IEnumerator<FolderEntry2> IEnumerable<FolderEntry2>.GetEnumerator() { return context.Source<FolderEntry2>().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<FileRecord2>)this).GetEnumerator(); }
	}
}
