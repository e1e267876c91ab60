namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The shell's fixed configuration: the store names every node's view lists first (the default names of
	/// 005's account systems, LinkNode.DefaultNames).
	/// </summary>
	public static class ShellConfig
	{
		public static string[] DefaultNames
		{
			get { return LinkNode.DefaultNames; }
		}
	}
}
