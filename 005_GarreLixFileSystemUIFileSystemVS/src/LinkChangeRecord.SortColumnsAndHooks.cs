namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The listing columns and hooks ShellItemGroup sorts, filters and calls its records by. Our choice,
	/// over what the link holds: Name is its Text (the column DisplayName shows), Type its TagName, Size
	/// its Label, Date its Description; IsArchived is the record's IsPinned flag (IsLoaded), the pair to
	/// CanEdit's IsHidden, as the other pages' lists keep items "hidden or pinned".
	/// </summary>
	public partial class LinkChangeRecord
	{
		public string Name { get { return Text; } }
		public string Type { get { return TagName; } }
		public string Size { get { return Label; } }
		public string Date { get { return Description; } }
		public bool IsArchived { get { return IsLoaded; } set { IsLoaded = value; } }

		/// <summary>The hooks the group calls when the record enters one of its lists and when it leaves its list.</summary>
		public void ClicksFilter_Click() { OnAttached(); }
		public void ClicksFilter_UnClick() { OnDetached(); }

		/// <summary>Copies the record's values into the bound values again (the group's RefreshItems).</summary>
		public void Refresh_This_Item_Binding() { SyncFromEntity(Entity); }
	}
}
