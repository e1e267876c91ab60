namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// What PagedFileView2 and its pages (ItemCollectionModel) keep on their items: the commit flags
	/// (attached: queued for insert; removed, also read as pinned: held in the view's key map; marked
	/// deleted; synced from a change), the item's state (its Mode), the locator it loads from (its Parent,
	/// also its Owner), its keys (ApplicationID and FileID, joined with a colon as the view's key map does)
	/// and the record's columns under the hidden names the pages sort by; shared by all items, whether any
	/// changed since the last commit.
	/// </summary>
	public partial class FileItem9 {
		public static bool HasPending { get; set; }

		public bool IsAttached { get; set; }
		public bool IsRemoved { get; set; }
		public bool IsPinned { get { return this.IsRemoved; } set { this.IsRemoved = value; } }
		public bool IsMarkedDeleted { get; set; }
		public bool IsSynced { get; set; }
		public ContentMode State { get { return this.Mode; } set { this.Mode = value; } }

		public PagedFileView2.RecordLocator Owner { get { return this.Parent; } set { this.Parent = value; } }
		public PagedFileView2.RecordLocator Locator { get { return this.Parent; } set { this.Parent = value; } }

		public string FirstKey { get { return this.ApplicationId; } }
		public string SecondKey { get { return this.FileId; } }
		public string ItemKey { get { return this.FirstKey + ":" + this.SecondKey; } }

		public string __189434894 { get { return this.ApplicationId; } }
		public string __390303800 { get { return this.FileId; } }
		public double? __1486825202 { get { return this.Ratio; } }
		public string __433524127 { get { return this.Label; } }
		public bool? _889596124 { get { return this.IsChecked; } }

		/// <summary>
		/// Writes the item's identity into its record before the view inserts the record.
		/// </summary>
		public void Prepare() {
			if (this.entity != null) this.PushIdentityToEntity();
		}
	}
}
