namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What PagedRecordView and its pages (FilterableItemList) keep on their role items: the submitted
	/// flag (IsHidden), the two flags the pages choose their active and archived items by (the item's
	/// read flag and its database flag, as the other pages' items carry their visible and live-data
	/// flags), the two columns the pages sort by (the role's name and description) and the record hooks.
	/// </summary>
	public partial class FileEntry9
	{
		private bool isHidden;

		public bool IsActive { get { return this.CanRead; } set { this.CanRead = value; } }
		public bool IsPending { get { return this.IsDbBacked; } set { this.IsDbBacked = value; } }

		public string Name { get { return this.RoleName; } }
		public string DateText { get { return this.RoleDescription; } }

		/// <summary>
		/// Hooks the item to its record again (a page calls this when the item enters its list).
		/// </summary>
		public void Attach()
		{
			if (this.entity == null) return;
			this.entity.PropertyChanged -= this._delChanged;
			this.entity.PropertyChanged += this._delChanged;
		}

		/// <summary>
		/// Copies the record's values into the item again.
		/// </summary>
		public void Refresh()
		{
			this.SyncFromEntity(this.entity);
		}
	}
}
