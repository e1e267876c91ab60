namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Flags that the UI layer (005) and the data providers (009) read and set on the records of
	/// DataRecords.Tables.cs and on records through a RecordBase cast.
	/// </summary>
	public abstract partial class RecordBase
	{
		private bool needsReload;
		private bool isUpdatingFromView;
		private bool isEnabled;
		private bool isEntityBacked;
		private bool isAvailable;
		private bool isActive;

		/// <summary>
		/// Set by a view when the record's related sets must be read again on their next use.
		/// </summary>
		public bool NeedsReload { get { return needsReload; } set { needsReload = value; } }

		/// <summary>
		/// Raised by a view while it writes its own values back into the record.
		/// </summary>
		public bool IsUpdatingFromView { get { return isUpdatingFromView; } set { isUpdatingFromView = value; } }

		public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }

		/// <summary>
		/// True for a record that stands for a row of the database rather than for a view's own entry.
		/// </summary>
		public bool IsEntityBacked { get { return isEntityBacked; } set { isEntityBacked = value; } }

		public bool IsAvailable { get { return isAvailable; } set { isAvailable = value; } }

		public bool IsActive { get { return isActive; } set { isActive = value; } }
	}
}
