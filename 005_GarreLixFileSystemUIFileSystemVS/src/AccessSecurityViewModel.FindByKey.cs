namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AccessSecurityViewModel
	{
		/// <summary>
		/// The folder node of a key, under the name the page change entries look their path item up by
		/// (PageChange.PathItem): GetItemByKey.
		/// </summary>
		public FolderNode FindByKey(string key)
		{
			return GetItemByKey(key);
		}
	}
}
