namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileNoteViewModel
	{
		/// <summary>
		/// Items of deleted note rows (FileListView10): every listed item over the same record leaves its
		/// page; the view's observers are told once.
		/// </summary>
		public void RemoveItems(FileItem7[] items)
		{
			if (items == null || items.Length == 0) return;
			foreach (FileItem7 item in items)
				foreach (FileItemList page in Groups)
				{
					System.Collections.Generic.IList<FileItem7> listed = ItemsOf(page);
					for (int index = listed.Count - 1; index >= 0; index--)
						if (listed[index] == item || (item.Entity != null && listed[index].Entity == item.Entity))
							listed.RemoveAt(index);
				}
			OnChanged();
		}
	}
}
