using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a folder node: the folder's path source (Source, also read as PathSource and Entity), its id
	/// (FolderId) and the id of its source (SourceId), the alias it is shown under when one is set, whether it is
	/// read-only, whether its backups load by themselves (AutoLoadBackup), and when it was last selected and how
	/// long it was viewed (SelectedAt, ViewTicks).
	/// </summary>
	public class FilePathTag : NodeTag
	{
		public FilePathTag()
		{
		}

		public FilePathTag(object source, string title, string folderId)
			: base(source, title)
		{
			FolderId = folderId;
		}

		public object PathSource { get { return Source; } set { Source = value; } }

		public object Entity { get { return Source; } set { Source = value; } }

		public string FolderId { get; set; }

		public string SourceId { get; set; }

		public PathAlias Alias { get; set; }

		public bool IsReadOnly { get; set; }

		public bool? AutoLoadBackup { get; set; }

		public DateTime? SelectedAt { get; set; }

		public long? ViewTicks { get; set; }
	}
}
