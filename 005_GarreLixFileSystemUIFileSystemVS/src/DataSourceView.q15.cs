namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DataSourceView
	{
		// The calls NextIndex, AddVisiblePages, CreatePage and AddPage marshal to the dispatcher thread.
		private delegate int CountDelegate();

		private delegate void InsertDelegate(int start, int count);

		private delegate SortableItemList19 CreatePageDelegate();

		private delegate void AddPageDelegate(SortableItemList19 page);

		/// <summary>
		/// The filter root of the view's security storage records (DataItem): their mapped columns.
		/// </summary>
		public class EntityFilterExpression : __1613773853
		{
			public EntityFilterExpression() : base(typeof(Data.FileSystemVShellDB.DataItem)) { }
		}
	}
}
