namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The info row's InfoPlaceHolder column, which ColumnLayouts' queries read on any DataEntry; the
	/// vector-graphics row (DataRecord5) maps it.
	/// </summary>
	public abstract partial class DataEntry
	{
		public abstract string __1673830117 { get; set; }
	}
}
