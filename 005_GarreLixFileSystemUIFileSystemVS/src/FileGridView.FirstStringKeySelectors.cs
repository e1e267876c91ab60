using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileGridView
	{
		/// <summary>
		/// The key selectors the in-memory branch of the first-string order builds once (as
		/// AscendingSecondStringQuery keeps its own): the FileRecord's first text, ascending and descending.
		/// </summary>
		public partial class AscendingFirstStringQuery<ItemType>
		{
			private static Func<ItemType, string> AscendingKeySelector;
			private static Func<ItemType, string> DescendingKeySelector;
		}
	}
}
