namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial interface FileEntry
	{
		/// <summary>
		/// The stream key (StreamID) under the name 005's data stream view (FileNodeDataStream) keys its
		/// cache and continues its pages by; the stream records (FileStreamBase) hold it.
		/// </summary>
		string _297584970 { get; set; }
	}
}
