namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;

	/// <summary>
	/// The security storage row's values (Access.SecurityStorage, in table order) and the storage as FileEntry17
	/// reads it. The storage list's filter stages (005 FileListControl4, ItemType : RecordEntry) hand their rows
	/// on as RecordBase, so RecordEntry is a TableRecord that holds the columns itself (SecurityStorage's
	/// StoreBase keeps that row off RecordBase); its view marks (IsDeferred, NeedsRefresh, IsHidden, IsPinned)
	/// are RecordBase's, and the FileEntry17 names that RecordBase uses otherwise are given explicitly.
	/// </summary>
	public partial class RecordEntry : FileEntry17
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

		// FileEntry17's names for the columns (as StoreBase gives them).
		string FileEntry17.Key { get { return this.StoreId; } set { this.StoreId = value; } }
		string FileEntry17.Description { get { return this.AccountSystemId; } set { this.AccountSystemId = value; } }
		public string Path { get { return this.ApplicationContextId; } set { this.ApplicationContextId = value; } }
		bool FileEntry17.IsVisible { get { return this.AllocationFailed; } set { this.AllocationFailed = value; } }
		public bool IsReadOnly { get { return this.IsStoreActive; } set { this.IsStoreActive = value; } }
		public bool IsSecure { get { return this.IsUpdatePending; } set { this.IsUpdatePending = value; } }
		public string Domain { get { return this.StoreEntry; } set { this.StoreEntry = value; } }
		public string PrimaryName { get { return this.StoreEntryDisplay; } set { this.StoreEntryDisplay = value; } }
		string FileEntry17.Category { get { return this.StoreEntryKind; } set { this.StoreEntryKind = value; } }
		public string Scope { get { return this.StoreEntryKindDisplay; } set { this.StoreEntryKindDisplay = value; } }
		public string SecondaryName { get { return this.StoreName; } set { this.StoreName = value; } }
		public Nullable<bool> IsAllowed { get { return this.IsDefaultStore; } set { this.IsDefaultStore = value; } }
		public Nullable<bool> IsDenied { get { return this.IsStoreAvailable; } set { this.IsStoreAvailable = value; } }
		public string Source { get { return this.StorePath; } set { this.StorePath = value; } }
		public string Target { get { return this.StoreRoot; } set { this.StoreRoot = value; } }
		public string Note { get { return this.TempFilePath; } set { this.TempFilePath = value; } }
	}
}
