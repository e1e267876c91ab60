namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The key terms of a record (GetKeyText), under the name the share entry pages' queries
		/// (FileSystemDataContext.VirtualPages.cs) build their key filter and its cache key from.
		/// </summary>
		public string GetKeyFamily(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
	}
}
