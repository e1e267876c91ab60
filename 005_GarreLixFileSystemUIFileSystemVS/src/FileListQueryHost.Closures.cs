using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListQueryHost
	{
		public partial class CompositeKeyColumn<ItemType>
		{
			/// <summary>
			/// What IsMatch joins: the key filter built for a record and the column whose own filter
			/// (FilterDelegate) every match must pass as well.
			/// </summary>
			internal sealed partial class LabelQueryClosure
			{
				public Func<ItemType, bool> Predicate;
				public CompositeKeyColumn<ItemType> Owner;
			}
		}
	}
}
