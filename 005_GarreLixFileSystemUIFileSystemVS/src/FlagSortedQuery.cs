/*
 * Keeps the name array passed to the constructor in FilterNames, and CreateCopy builds a new query
 * from that array with __1768156952 carried over.
 */
using System.Windows;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		public partial class FlagSortedQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FlagSortedQuery(string[] names) { FilterNames = names; }

			public override IFileQueryState CreateCopy()
			{
				// The copy shares the same array reference and does not clone it.
				return new FlagSortedQuery<ItemType>(FilterNames) { __1768156952 = __1768156952 };
			}
		}
	}
}
