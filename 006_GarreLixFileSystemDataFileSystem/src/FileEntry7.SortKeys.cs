using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The sort keys FileListView9's FirstKeyQuery, SecondKeyQuery and ThirdKeyQuery order a media stream
	/// list by: its first, second and third text columns in table order.
	/// </summary>
	public partial interface FileEntry7
	{
		string FirstKeyFlag { get; }
		string SecondKeyFlag { get; }
		string ThirdKeyFlag { get; }

		/// <summary>FileID (IFileEntry's), declared again here so that the media filter roots, whose FileID field
		/// reads it on this interface (MediaCriteria2), find it.</summary>
		new string __390303800 { get; }
	}

	public partial class FileMediaStream
	{
		public string FirstKeyFlag { get { return this.FirstText; } }
		public string SecondKeyFlag { get { return this.SecondText; } }
		public string ThirdKeyFlag { get { return this.ThirdText; } }
	}
}
