using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The key texts, filter-node factories and clone forms of IQueryCopy that only issue 17's views override
	/// (DataSourceView, FileListControl, FileListControl2, FolderPager, PagedFileView, ShellDatabaseView), in
	/// the form of the others: a copy that sets no key has none, one that makes no node makes none.
	/// </summary>
	public abstract partial class IQueryCopy
	{
		public virtual string EntityTypeName { get; set; }
		public virtual string BaseTableName { get; set; }
		public virtual string FormatKey { get; set; }
		public virtual FilterExpression CreateExpression() { return default; }
		public virtual FilterExpression CreateFilterExpression() { return default; }
		public virtual FilterExpression CreateTemplate() { return default; }
		public virtual FilterExpression GetFolder() { return default; }
		public virtual IQueryCopy CloneFormatter() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneWithSet() { return (IQueryCopy)MemberwiseClone(); }
	}
}
