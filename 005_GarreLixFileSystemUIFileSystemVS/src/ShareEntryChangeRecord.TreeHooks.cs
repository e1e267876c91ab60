namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What the share tree (TreeNode) does with a record that joins, leaves or reloads it: a joining record
	/// follows its entry's changes (once), a leaving one no longer does, and a reloaded one shows its entry's
	/// values again (the entry found again by its file id when the record let it go).
	/// </summary>
	public partial class ShareEntryChangeRecord
	{
		public void AttachHierarchicalEventFilter()
		{
			if (this.entity != null)
			{
				this.entity.PropertyChanged -= _delChanged;
				this.entity.PropertyChanged += _delChanged;
			}
		}

		public void DetachHierarchicalEventFilter()
		{
			if (this.entity != null)
			{
				this.entity.PropertyChanged -= _delChanged;
			}
		}

		public void Refresh()
		{
			SyncEntity(this.Entity);
		}
	}
}
