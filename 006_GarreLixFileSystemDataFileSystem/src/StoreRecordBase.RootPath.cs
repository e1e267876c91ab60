namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The backup store's root as the shell's plug-in callback (ShellCallbackServer) reads it: the folder
	/// below the store's host that the backups go to. The store rows keep it in their RootName column,
	/// which they map as StoreKind.
	/// </summary>
	public abstract partial class StoreRecordBase
	{
		public string RootPath
		{
			get { return StoreKind; }
			set { StoreKind = value; }
		}
	}
}
