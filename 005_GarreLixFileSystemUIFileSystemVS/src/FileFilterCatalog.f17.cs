using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The members the folder items (FileSystemDataSource, on their page's Document) call on the catalog
	/// under other names than it holds them (issue 17): the bracket around a relation's load, which attaches
	/// the catalog's handlers to the data context's events and detaches them after (its
	/// AttachDataContextHandlers/DetachDataContextHandlers), and its window size, MinPages, which the items
	/// take as the default window of their relations; and the lookup of a folder record by key.
	/// </summary>
	public partial class FileFilterCatalog
	{
		public void SubscribeEvents() { AttachDataContextHandlers(); }
		public void UnsubscribeEvents() { DetachDataContextHandlers(); }
		public void BeginLoading() { AttachDataContextHandlers(); }
		public void EndLoading() { DetachDataContextHandlers(); }
		public void StartLoading() { AttachDataContextHandlers(); }
		public void StopLoading() { DetachDataContextHandlers(); }
		public void Activate() { AttachDataContextHandlers(); }
		public void Deactivate() { DetachDataContextHandlers(); }
		public void BeginUpdate() { AttachDataContextHandlers(); }
		public void EndUpdate() { DetachDataContextHandlers(); }

		public int PageWindowSize { get { return MinPages; } set { MinPages = value; } }
		public int Offset { get { return MinPages; } set { MinPages = value; } }

		/// <summary>
		/// The folder items find their record by key through the catalog's filter under these names; it is
		/// GetFilterTerm.
		/// </summary>
		public abstract partial class ColumnFilterBase
		{
			public FileRecord18 LoadRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 LoadFileRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 FindRecord(string key) { return GetFilterTerm(key); }
		}
	}
}
