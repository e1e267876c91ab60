namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The security storage's view marks that its storage view model (005's SecurityStorageViewModel) keeps on
	/// the record, as RecordBase keeps them on the other records: IsDeferred while the view writes a value into
	/// the record (so the record's change is not copied back), NeedsRefresh to have its cached nodes built
	/// again, and the hidden and pinned marks. No column holds them.
	/// </summary>
	public abstract partial class StoreBase
	{
		private bool isDeferred;
		private bool needsRefresh;
		private bool isHidden;
		private bool isPinned;

		public bool IsDeferred { get { return this.isDeferred; } set { this.isDeferred = value; } }
		public bool NeedsRefresh { get { return this.needsRefresh; } set { this.needsRefresh = value; } }
		public bool IsHidden { get { return this.isHidden; } set { this.isHidden = value; } }
		public bool IsPinned { get { return this.isPinned; } set { this.isPinned = value; } }
	}
}
