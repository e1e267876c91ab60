using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The text a folder is shown under instead of its title.
	/// </summary>
	public class PathAlias
	{
		public string Text { get; set; }
	}
}
