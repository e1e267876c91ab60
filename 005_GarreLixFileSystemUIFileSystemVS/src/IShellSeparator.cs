namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The group boundary FileSystemVShellView's column steps look for in ColumnSource.Columns (as the
	/// other families' steps look for GroupMarker): the first one found ends their Items.
	/// </summary>
	public interface IShellSeparator
	{
	}

	public abstract partial class GroupMarker : IShellSeparator
	{
	}
}
