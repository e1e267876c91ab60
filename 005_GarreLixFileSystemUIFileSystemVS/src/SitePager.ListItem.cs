using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class SitePager
	{
		/// <summary>
		/// The item SitePager makes for the access account rows the data context loads or changes (table
		/// _1840858387) and hands to the hub's FileEntityPager: the accounts' page item
		/// (SortableItemList9.ListItem), under the name the pager gives it.
		/// </summary>
		public class ListItem : SortableItemList9.ListItem
		{
			public ListItem()
			{
			}

			public ListItem(AccessAccountBase record)
				: base(record)
			{
			}

			public static new ListItem CreateChild(bool withoutEntity)
			{
				return new ListItem();
			}
		}
	}
}
