namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial interface FileEntry
	{
#if false // repeat: FileEntries.Records.cs declares _297584970 on FileEntry (d14e and f19b both added it)
		/// <summary>
		/// The stream key (StreamID) under the name 005's data stream view (FileNodeDataStream) keys its
		/// cache and continues its pages by; the stream records (FileStreamBase) hold it.
		/// </summary>
		string _297584970 { get; set; }
#endif
	}
}
