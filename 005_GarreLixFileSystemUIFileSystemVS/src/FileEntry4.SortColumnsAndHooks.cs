using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What SortableFileList sorts its audio items by, where the item holds no value under that name
	/// (the category as the type, the modified date, the bitrate as the count, the tag as the
	/// extension), and the record hooks it calls when an item enters or leaves its list.
	/// </summary>
	public partial class FileEntry4
	{
		public String TypeName { get { return Category; } }
		public DateTime? Date { get { return ModifiedDate; } }
		public Nullable<Int32> Count { get { return Bitrate; } }
		public String Extension { get { return Tag3; } }

		public void OnAdded()
		{
			if (record == null) return;
			record.PropertyChanged -= _delChanged;
			record.PropertyChanged += _delChanged;
		}

		public void OnRemoved()
		{
			if (record != null) record.PropertyChanged -= _delChanged;
		}
	}
}
