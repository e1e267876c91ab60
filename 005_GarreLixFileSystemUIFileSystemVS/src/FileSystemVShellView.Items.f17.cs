using System.Collections;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The lambda parts the column shares with its chain (its SortContext), under the name it keeps
		/// its key parameter and member source in, as the other views' columns read theirs.
		/// </summary>
		public partial class BasicMenuItem<ItemType>
		{
			protected SortContext SourceTemplate { get { return SortContext; } }
		}

		// TargetIdFilter, TargetIdFilterAlt and ItemsEnumerator: FileSystemVShellView.q15.cs holds them.
	}
}
