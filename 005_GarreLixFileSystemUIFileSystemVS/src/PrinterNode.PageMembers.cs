namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What SortableItemList18 reads on its items: the two flags its views choose items by and the column it sorts by (the label) (the item's
	/// active and loaded flags, as the other pages' items carry their visible and live-data flags) and
	/// the record hooks it calls when an item enters or leaves its list or is refreshed.
	/// </summary>
	public partial class PrinterNode
	{
		public bool IsPrimaryMatch { get { return IsActive; } set { IsActive = value; } }
		public bool IsSecondaryMatch { get { return IsLoaded; } set { IsLoaded = value; } }

		/// <summary>
		/// The one column the list sorts by: the item's label.
		/// </summary>
		public string SortKey { get { return Label; } }

		public void Attach()
		{
			if (entity == null) return;
			entity.PropertyChanged -= _delChanged;
			entity.PropertyChanged += _delChanged;
		}

		public void Detach()
		{
			if (entity != null) entity.PropertyChanged -= _delChanged;
		}

		public void Refresh()
		{
			AttachEntity(entity);
		}
	}
}
