namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// What the applications grid's pages (SortableGridModel, whose items are ItemEntry) sort, split and
	/// hook by: the eight column texts in the order the item holds them, the primary list (pinned records,
	/// as the access view splits its records) and the shared records, and the record hooks.
	/// </summary>
	public partial class ItemEntry {
		public string Column0Text { get { return this.Caption3; } }
		public string Column1Text { get { return this.Summary; } }
		public string Column2Text { get { return this.Path3; } }
		public string Column3Text { get { return this.Note; } }
		public string Column4Text { get { return this.Owner3; } }
		public string Column5Text { get { return this.Group; } }
		public string Column6Text { get { return this.Remark; } }
		public string Column7Text { get { return this.Extra; } }

		public bool IsPrimaryItem { get { return this._record != null && this._record.IsPinned == true; } }
		public bool IsSharedItem { get { return this._record != null && this._record.IsShared == true; } }

		/// <summary>
		/// Hooks the item to its record again, so the record's changes reach it (a page calls this when
		/// the item enters one of its sorted views).
		/// </summary>
		public void Attach() {
			if (this._record == null) return;
			this._record.PropertyChanged -= this._delChanged;
			this._record.PropertyChanged += this._delChanged;
		}

		/// <summary>
		/// Unhooks the item from its record (a page calls this when the item leaves its list).
		/// </summary>
		public void Detach() {
			if (this._record != null) this._record.PropertyChanged -= this._delChanged;
		}

		/// <summary>
		/// Copies the record's values into the item again.
		/// </summary>
		public void Refresh() {
			this.OnEntityChanged(this._record);
		}
	}
}
