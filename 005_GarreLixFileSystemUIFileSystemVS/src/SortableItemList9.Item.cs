using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class SortableItemList9
	{
		/// <summary>
		/// The item on the accounts' pages (FileSystemListView's SortableItemList9) over one access account
		/// row (AccessAccountBase: FileEntity2, or FolderNode as SitePager hands the changed rows in). The page
		/// names it ListItem, as the namespace's ListItem (an audio item over FileRecord22) is named, so it
		/// stands here under the page. Its sort values are the account's columns after its key, in table order
		/// (column 0..8: AccessorID, SiteID, IsDataRecovered, AccountName, AccountNote, AccountQuota,
		/// IsLoggedIn, NameOfUser, PwdString; the page sorts none by AccountNote). Its two view flags are the
		/// row's IsHidden and IsPinned, as on the other pages' items (ItemHooks.cs); IsChanged and the shared
		/// IsInitialized are what SitePager sets on the items of changed rows. The item's values are the
		/// row's, so the page's hooks have nothing to take up, let go of or copy again.
		/// </summary>
		public class ListItem : RecordItemBase
		{
			public ListItem()
			{
			}

			public ListItem(AccessAccountBase record)
			{
				Source = record;
			}

			/// <summary>
			/// SitePager only asks for an item without a row and sets Source itself.
			/// </summary>
			public static ListItem CreateChild(bool withoutEntity)
			{
				return new ListItem();
			}

			public static bool IsInitialized { get; set; }

			public AccessAccountBase Source { get; set; }
			public bool IsChanged { get; set; }

			public bool __1267499714 { get { return Source == null || Source.IsHidden; } set { if (Source != null) Source.IsHidden = value; } }
			public bool _1103362735 { get { return Source == null || Source.IsPinned; } set { if (Source != null) Source.IsPinned = value; } }

			public string __786262904 { get { return Source == null ? null : Source.AccessorID; } }
			public string __146044633 { get { return Source == null ? null : Source.SiteID; } }
			public bool? __538537694 { get { return Source == null ? null : Source.IsDataRecovered; } }
			public string __841572702 { get { return Source == null ? null : Source.AccountName; } }
			public string __1494479457 { get { return Source == null ? null : Source.AccountNote; } }
			public long? _1828660823 { get { return Source == null ? null : Source.AccountQuota; } }
			public bool? __1722053398 { get { return Source == null ? null : Source.IsLoggedIn; } }
			public string _1002456835 { get { return Source == null ? null : Source.NameOfUser; } }
			public string __1687683897 { get { return Source == null ? null : Source.PwdString; } }

			public void _1760415547()
			{
			}

			public void _1022521303()
			{
			}

			public void _2118510386()
			{
			}

			public override string DisplayName { get { return __841572702 ?? string.Empty; } }
			public override RecordBase Record { get { return Source; } }
		}
	}
}
