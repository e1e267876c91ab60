// A media stream as 008's audio host plays it (FileSourceNode, named in the UI layer's namespace by its caller):
// the source of a file of a folder's file set (008's TreeItem.__1583061360) is one.
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A node whose source is a media stream: the stream's URI (__1393520307, the file's path), which the
	/// audio host hands its player.
	/// </summary>
	public interface FileSourceNode
	{
		string __1393520307 { get; }
	}
}
