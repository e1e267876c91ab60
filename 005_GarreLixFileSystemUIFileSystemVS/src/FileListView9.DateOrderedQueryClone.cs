/*
 * Stores the names a DateOrderedQuery is built with and copies the query.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
	public partial class FileListView9: DependencyObject, IPagedDocument
	{
		public partial class DateOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] FileNames = null;
			public DateOrderedQuery(string[] names)
			{
				FileNames = names;
			}

			/// <summary>
			/// The copy shares the same names array and sets only ParameterExpr in its initializer.
			/// </summary>
			public override IQueryCopy CloneQuery()
			{
				return new FileListView9.DateOrderedQuery<ItemType>(FileNames){ ParameterExpr = ParameterExpr };
			}
		}
	}
}
