namespace GarreLix.FileSystem.VShell.Models
{
	public partial class DispatchedOperation
	{
		/// <summary>
		/// Whether the set's content (its child nodes) is shown where the set is edited (RemoteSiteEntryEditor
		/// shows the row of its nodes unless this is false); null until a view decides, which counts as shown.
		/// </summary>
		public bool? IsContentVisible { get; set; }
	}
}
