using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListPanel
	{
		public partial class FourthQuery<ItemType>
		{
			/// <summary>
			/// The in-memory key selectors of EnumerateSource, made on first use and shared by the queries of
			/// one item type, as ExpandQuery keeps its own.
			/// </summary>
			private static Func<ItemType, string> ascendingKeySelector;
			private static Func<ItemType, string> descendingKeySelector;
		}
	}
}
