/*
 * Keeps the name list a FirstFlagSortQuery is built with. Clone passes the same FilterNames array,
 * not a copy, along with ParameterExpr, so the original and the clone share one array.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView3
	{
		public partial class FirstFlagSortQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] FilterNames = null;

			public FirstFlagSortQuery(string[] names)
			{
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new FileListView3.FirstFlagSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}

	}
}
