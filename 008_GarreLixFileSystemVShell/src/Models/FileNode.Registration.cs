namespace GarreLix.FileSystem.VShell.Models
{
	public partial class FileNode
	{
		/// <summary>
		/// The node's source record (Source), under the name the application registration control reads a
		/// data source node's record by.
		/// </summary>
		public object MyObject { get { return Source; } }
	}
}
