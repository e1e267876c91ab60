namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		public abstract partial class FileQueryBase<ItemType>
		{
			/// <summary>
			/// The item filter the view's queries join to their own (FilterItemFunction is its delegate
			/// form): the shared FilterExpression.
			/// </summary>
			public System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterItemExpression
			{
				get { return FilterExpression; }
				set { FilterExpression = value; }
			}
		}
	}
}
