namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A security store's flags under the names the shell (008's VirtualShellManager) reads them by: the shell
	/// finds its security items under the primary enabled store.
	/// </summary>
	public abstract partial class StoreBase
	{
		/// <summary>
		/// The store is active (IsStoreActive).
		/// </summary>
		public bool IsEnabled
		{
			get { return IsStoreActive; }
		}

		/// <summary>
		/// The store is the default one (IsDefaultStore).
		/// </summary>
		public bool IsPrimary
		{
			get { return IsDefaultStore == true; }
		}
	}
}
