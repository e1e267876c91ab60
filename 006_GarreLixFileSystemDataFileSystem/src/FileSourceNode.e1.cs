// A media stream as 008's audio host plays it (FileSourceNode, named in the UI layer's namespace by its caller):
// 006's media-stream record (DataRecord4, FileSys.FileMediaStream) is one, joined to the name by implementing it.
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A node whose source is a media stream: the stream's URI (__1393520307, the MediaUri column), which the
	/// audio host hands its player.
	/// </summary>
	public interface FileSourceNode
	{
		string __1393520307 { get; }
	}
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class DataRecord4 : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode
	{
	}
}
