namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DirectoryItem
	{
		/// <summary>
		/// The other flag of the pair AudioStreamViewModel's mark order reads beside IsMarked (IsPrimary):
		/// the entry's IsShared, as ItemHooks.PageFlags.cs pairs them (our choice).
		/// </summary>
		public bool IsSelected { get { return IsShared; } }
	}
}
