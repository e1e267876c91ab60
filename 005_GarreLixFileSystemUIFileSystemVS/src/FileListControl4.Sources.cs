using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl4
	{
		/// <summary>
		/// Non-generic base of the control's filter stages (FilterStageBase&lt;ItemType&gt;), through which a
		/// view model that holds a stage finds its entry again by path, as the other views' source bases do.
		/// </summary>
		public abstract class SourceBase : IQueryCopy
		{
			public abstract FileEntry17 FindByPath(string path);

			protected SourceBase() { }
		}
	}
}
