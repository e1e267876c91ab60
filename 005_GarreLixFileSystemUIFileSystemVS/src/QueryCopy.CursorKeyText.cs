namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The key filter's text and its parse, under the names the mail list's cursors
		/// (ShellDatabaseView.EntryCursor) and the grid's sources (FileGridView) call them by.
		/// </summary>
		public string ComposeKeyText(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string ComposeFilterText(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public FilterExpression FindCriteria(FilterExpression root, string text) { return ParseCriteria(root, text); }
	}
}
