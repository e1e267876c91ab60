namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The names the UI layer's item views (005's FileChangeRecord, ListItem2, FileEntryViewModel4,
	/// FileSystemNodeViewModel) give the mark that says their getters read the record's own values, loading
	/// the record when needed, rather than the values the view holds (UseEntityValues); and the application
	/// view's ShowFiles mark.
	/// </summary>
	public abstract partial class RecordBase
	{
		private bool showFiles;

		public bool ReadFromEntity { get { return UseEntityValues; } set { UseEntityValues = value; } }

		public bool AutoLoad { get { return UseEntityValues; } set { UseEntityValues = value; } }

		public bool IsDataBacked { get { return UseEntityValues; } set { UseEntityValues = value; } }

		public bool LazyLoadEnabled { get { return UseEntityValues; } set { UseEntityValues = value; } }

		public bool ShowFiles { get { return showFiles; } set { showFiles = value; } }
	}
}
