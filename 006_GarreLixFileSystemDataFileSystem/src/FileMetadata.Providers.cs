namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A file's processing by an application, as the data providers (009) keep it for an audio request:
	/// the request's owner and the application's id, how far it got and whether it is done.
	/// </summary>
	public partial class FileMetadata
	{
		public string OwnerId { get; set; }
		public string ApplicationId { get; set; }
		public double? Progress { get; set; }
		public bool? IsProcessed { get; set; }
		public AudioRequestContext RequestContext { get; set; }
		public AppEntry Application { get; set; }
	}
}
