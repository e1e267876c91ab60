namespace GarreLix.FileSystem.VShell
{
	/// <summary>
	/// The settings of a store's folder node (its Settings, the hub reads them as its item): whether the store is
	/// listed among the names a node's view offers (ShellItemViewModel lists the listed stores after the
	/// defaults), and for a disk's folder its path separator and drive. In the shell's namespace, which both the
	/// node models and the hub see.
	/// </summary>
	public class ShellSettings
	{
		public bool IsListed { get; set; }
		public string PathSeparator { get; set; }
		public string DriveId { get; set; }
	}
}
