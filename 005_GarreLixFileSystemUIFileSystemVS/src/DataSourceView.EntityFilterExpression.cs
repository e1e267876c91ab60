namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DataSourceView
	{
		/// <summary>
		/// The filter root of the view's web link records (DataItem, FileRecord7): their mapped columns.
		/// </summary>
		public class EntityFilterExpression : __1613773853
		{
			public EntityFilterExpression() : base(typeof(Data.FileSystemVShellDB.FileRecord7)) { }
		}
	}
}
