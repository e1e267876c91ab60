namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// An item held in the file store.
	/// </summary>
	public interface IStorageItem {
		string Name { get; set; }
		/// <summary>
		/// Encryption state is read-only through this interface.
		/// </summary>
		bool IsEncrypted { get; }
		CommitOption Location { get; }
		/// <summary>
		/// WriteMode is Direct or Staged, as declared in Enums.
		/// </summary>
		WriteMode WriteMode { get; }
	}
}
