namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// Named in the UI layer's namespace by their caller (009's DataContext.RegisterMediaTypes and
	// RegisterContentTypes); they live here until 005 builds.

	/// <summary>
	/// The media kinds the application registry knows besides the default one (the "type" of an
	/// application's file_extensions: audio, video).
	/// </summary>
	public static class MediaTypeStrings
	{
		public static readonly string[] All = new string[] { "audio", "video" };
	}

	/// <summary>
	/// The content kinds an application's file_extensions are given for: default, audio, video.
	/// </summary>
	public static class ContentTypeStrings
	{
		public static readonly string[] All = new string[] { "default", "audio", "video" };
	}
}
