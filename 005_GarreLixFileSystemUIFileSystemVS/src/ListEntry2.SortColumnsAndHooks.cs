using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What SortableItemList14 sorts its items by (name, kind, size, date, in the order the item holds
	/// its values: ApplicationID, FileID, the score, the label) and the record hooks it calls when an item
	/// enters or leaves its list or is refreshed.
	/// </summary>
	public partial class ListEntry2
	{
		public string Name { get { return ApplicationId; } }
		public string Kind { get { return FileId; } }
		public Nullable<double> Size { get { return Score; } }
		public string LastModified { get { return Label; } }

		public void OnAttached()
		{
			if (_entity == null) return;
			_entity.PropertyChanged -= _delChanged;
			_entity.PropertyChanged += _delChanged;
		}

		public void OnDetached()
		{
			if (_entity != null) _entity.PropertyChanged -= _delChanged;
		}

		public void Refresh()
		{
			OnEntityChanged(_entity);
		}
	}
}
