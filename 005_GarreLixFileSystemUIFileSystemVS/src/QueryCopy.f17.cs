namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The key filter's text and its parse, under the names the mail list's cursors
		/// (ShellDatabaseView.EntryCursor) call them by.
		/// </summary>
		public string ComposeKeyText(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public FilterExpression FindCriteria(FilterExpression root, string text) { return ParseCriteria(root, text); }
	}
}
