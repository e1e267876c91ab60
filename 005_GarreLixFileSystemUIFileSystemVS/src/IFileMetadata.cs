namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Contains the descriptive metadata of a document.
	/// </summary>
	public interface IFileMetadata {
		/// <summary>
		/// These are free-text descriptive fields about a document.
		/// </summary>
		string Author { get;set;}
		string Subject { get;set;}
		string Keywords { get;set;}
		string Creator { get;set;}
		string Producer { get;set;}
		string Comment { get;set;}
	}
}
