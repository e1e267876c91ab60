namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The key filter of a query copy (QueryCopy.Keys.cs) under the names the pagers' sources call it by:
	/// FolderPager's, SitePager's and LogPager's key text, and FolderPager's (and the backup store's), SitePager's, PagedRecordView's and
	/// PagedDataSource2's parse of it into the filter root.
	/// </summary>
	public abstract partial class IQueryCopy
	{
		public string GetKeyExpression(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string BuildKeyExpression(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string BuildKeyFilter(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }

		public FilterExpression ParseFilterText(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression Parse(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression ParseKeyFilter(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression ParseCondition(FilterExpression root, string text) { return ParseCriteria(root, text); }

		/// <summary>
		/// The key terms of a record (GetKeyText), under the name the share entry pages' queries
		/// (FileBrowserViewModel.EntityQueries.cs) build their key filter and its cache key from.
		/// </summary>
		public string GetKeyFamily(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
	}
}
