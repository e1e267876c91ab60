using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What SortableItemList20 sorts its items by (name, type, size, date, check flag: the item's values
	/// in the order it holds them) and the record hooks it calls when an item enters or
	/// leaves its list or is refreshed.
	/// </summary>
	public partial class FileEntry6
	{
		public string Name { get { return Name2; } }
		public string TypeName { get { return Label; } }
		public string DateModified { get { return Path2; } }
		public Nullable<bool> IsChecked { get { return IsSelected; } }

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
			SetEntity(entity);
		}
	}
}
