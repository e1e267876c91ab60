namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;

	/// <summary>
	/// The security storage row's values under their column names (Access.SecurityStorage, in table order). The
	/// storage list's filter stages (005 FileListControl4) hand the storages (FileEntry17, RecordEntry) on as
	/// RecordBase, and its storage view model (SecurityStorageViewModel) keeps its view marks (IsDeferred,
	/// NeedsRefresh, IsHidden, IsPinned) on them as on the other records, so FileEntry17 is a TableRecord that
	/// holds the columns itself (SecurityStorage's StoreBase keeps that row off RecordBase).
	/// </summary>
	public partial class FileEntry17
	{
		private string storeId;
		private string accountSystemId;
		private string applicationContextId;
		private bool allocationFailed;
		private bool isStoreActive;
		private bool isUpdatePending;
		private string storeEntry;
		private string storeEntryDisplay;
		private string storeEntryKind;
		private string storeEntryKindDisplay;
		private string storeName;
		private Nullable<bool> isDefaultStore;
		private Nullable<bool> isStoreAvailable;
		private string storePath;
		private string storeRoot;
		private string tempFilePath;
		private EntitySet<SecurityDomain2> domainRecords;

		public string StoreId { get { return this.storeId; } set { this.SetValue(ref this.storeId, value, "StoreId"); } }
		public string AccountSystemId { get { return this.accountSystemId; } set { this.SetValue(ref this.accountSystemId, value, "AccountSystemId"); } }
		public string ApplicationContextId { get { return this.applicationContextId; } set { this.SetValue(ref this.applicationContextId, value, "ApplicationContextId"); } }
		public bool AllocationFailed { get { return this.allocationFailed; } set { this.SetValue(ref this.allocationFailed, value, "AllocationFailed"); } }
		public bool IsStoreActive { get { return this.isStoreActive; } set { this.SetValue(ref this.isStoreActive, value, "IsStoreActive"); } }
		public bool IsUpdatePending { get { return this.isUpdatePending; } set { this.SetValue(ref this.isUpdatePending, value, "IsUpdatePending"); } }
		public string StoreEntry { get { return this.storeEntry; } set { this.SetValue(ref this.storeEntry, value, "StoreEntry"); } }
		public string StoreEntryDisplay { get { return this.storeEntryDisplay; } set { this.SetValue(ref this.storeEntryDisplay, value, "StoreEntryDisplay"); } }
		public string StoreEntryKind { get { return this.storeEntryKind; } set { this.SetValue(ref this.storeEntryKind, value, "StoreEntryKind"); } }
		public string StoreEntryKindDisplay { get { return this.storeEntryKindDisplay; } set { this.SetValue(ref this.storeEntryKindDisplay, value, "StoreEntryKindDisplay"); } }
		public string StoreName { get { return this.storeName; } set { this.SetValue(ref this.storeName, value, "StoreName"); } }
		public Nullable<bool> IsDefaultStore { get { return this.isDefaultStore; } set { this.SetValue(ref this.isDefaultStore, value, "IsDefaultStore"); } }
		public Nullable<bool> IsStoreAvailable { get { return this.isStoreAvailable; } set { this.SetValue(ref this.isStoreAvailable, value, "IsStoreAvailable"); } }
		public string StorePath { get { return this.storePath; } set { this.SetValue(ref this.storePath, value, "StorePath"); } }
		public string StoreRoot { get { return this.storeRoot; } set { this.SetValue(ref this.storeRoot, value, "StoreRoot"); } }
		public string TempFilePath { get { return this.tempFilePath; } set { this.SetValue(ref this.tempFilePath, value, "TempFilePath"); } }

		/// <summary>The storage's domains.</summary>
		public EntitySet<SecurityDomain2> DomainRecords
		{
			get { return this.domainRecords ?? (this.domainRecords = new EntitySet<SecurityDomain2>()); }
			set { this.SetValue(ref this.domainRecords, value, "DomainRecords"); }
		}

		/// <summary>The row's key, as SecurityStorage's: its StoreID.</summary>
		public override string EntityKey { get { return this.StoreId; } }

		protected void OnPropertyChanging() { this.RaisePropertyChanging(); }

		protected void OnPropertyChanged(string propertyName) { this.RaisePropertyChanged(propertyName); }
	}
}
