namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class AppendResult
	{
		/// <summary>
		/// The lambda parts the step shares with its chain, under the name the access view's and
		/// FileListView9's columns read them by.
		/// </summary>
		public SortContext DataSource { get { return SortContext; } set { SortContext = value; } }
	}
}
