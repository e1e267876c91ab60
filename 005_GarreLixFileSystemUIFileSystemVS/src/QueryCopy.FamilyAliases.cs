using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class IQueryCopy
	{
		/// <summary>
		/// The key and label under which AppInfoGrid's and FileSearchQueries' sources and ColumnCatalog's
		/// queries name themselves, as the other families' copies do under TermKey/TermLabel.
		/// </summary>
		public virtual string Identity { get; set; }
		public virtual string QueryKey { get; set; }
		public virtual string QueryLabel { get; set; }
		public virtual string KeyProperty { get; set; }

		/// <summary>
		/// The filter root that AppInfoGrid's sources parse key text into, as the other families' copies
		/// make theirs under CreateNode/CreateFilter; a copy that parses none makes none.
		/// </summary>
		public virtual FilterExpression CreateFilterSpec() { return default; }

		/// <summary>
		/// FileColumns' queries copy themselves under this name.
		/// </summary>
		public virtual IQueryCopy CloneCriteria() { return (IQueryCopy)MemberwiseClone(); }

		/// <summary>
		/// FileStreamViewModel's and AudioColumns' queries parse key text into their filter root under
		/// these names (ParseCriteria).
		/// </summary>
		public FilterExpression MatchFilter(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression FindTerm(FilterExpression root, string text) { return ParseCriteria(root, text); }
	}
}
