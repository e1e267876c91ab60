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
	}

	public partial class FileMediaStream
	{
		public string FirstKeyFlag { get { return this.FirstText; } }
		public string SecondKeyFlag { get { return this.SecondText; } }
		public string ThirdKeyFlag { get { return this.ThirdText; } }
	}
}
