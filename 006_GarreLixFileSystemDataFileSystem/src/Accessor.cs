#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccessIdentity]")]
	public class Accessor : AccountRecordBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string recordKey;
		
		private Link<string> recordName;
		
		private EntityRef<AccountSystem> ownerAccount;
		
		private string recordNote;
		
		private bool isEnabled;
		
		private bool isVisible;
		
		private System.Nullable<bool> isPending;
		
		private EntitySet<AccessAccount2> groupLinks;
		
		private EntitySet<DocumentRecord> sessions;

		private EntitySet<FileNote> tokens;
		
		private EntitySet<AuditRecord> audits;
		
		private EntitySet<FolderNote> permissions;
		
		private EntitySet<IdentityMap2> grants;

		private EntitySet<SecurityStorageLog2> logs;
		
        public bool IsSoftDeleted
        {
            get
            {
                return false;
            }
        }

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseDriveChange(this);
		}
		#endregion
		
		private void OnGroupLinksLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<AccessAccount2> entities, string key)
		{
			List<AccessAccount2> changes = new List<AccessAccount2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnAccessAccountsChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<AccessAccount2> loaded = new List<AccessAccount2>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseVolumeBatch(this, changes, key, out handled);
				foreach (AccessAccount2 item in changes) item.IsDataInitializing = false;
			}
		}
		
		private void OnSessionsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<DocumentRecord> entities, string key)
		{
			List<DocumentRecord> changes = new List<DocumentRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnDocumentRecordsChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<DocumentRecord> loaded = new List<DocumentRecord>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseNodeBatch(this, changes, key, out handled);
				foreach (DocumentRecord item in changes) item.IsDataInitializing = false;
			}
		}

		private void OnTokensLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileNote> entities, string key)
		{
			List<FileNote> changes = new List<FileNote>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnFileNotesChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<FileNote> loaded = new List<FileNote>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType07List(this, changes, key, out handled);
				foreach (FileNote item in changes) item.IsDataInitializing = false;
			}
		}
		
		private void OnAuditsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<AuditRecord> entities, string key)
		{
			List<AuditRecord> changes = new List<AuditRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnAuditRecordsChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<AuditRecord> loaded = new List<AuditRecord>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType27List(this, changes, key, out handled);
				foreach (AuditRecord item in changes) item.IsDataInitializing = false;
			}
		}
		
		private void OnPermissionsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderNote> entities, string key)
		{
			List<FolderNote> changes = new List<FolderNote>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnFolderNotesChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<FolderNote> loaded = new List<FolderNote>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType31List(this, changes, key, out handled);
				foreach (FolderNote item in changes) item.IsDataInitializing = false;
			}
		}
		
		private void OnGrantsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<IdentityMap2> entities, string key)
		{
			List<IdentityMap2> changes = new List<IdentityMap2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnIdentityMapsChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<IdentityMap2> loaded = new List<IdentityMap2>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType37List(this, changes, key, out handled);
				foreach (IdentityMap2 item in changes) item.IsDataInitializing = false;
			}
		}

		private void OnLogsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<SecurityStorageLog2> entities, string key)
		{
			List<SecurityStorageLog2> changes = new List<SecurityStorageLog2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Loader != null) Loader.OnStorageLogsChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				List<SecurityStorageLog2> loaded = new List<SecurityStorageLog2>(entities);
			}
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.OnEntitiesSaving03(this, changes, key, out handled);
				foreach (SecurityStorageLog2 item in changes) item.IsDataInitializing = false;
			}
		}

		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return RecordKey.ToString();
			}
		}

		public EntityChangeHandler4 Loader = null;

		public object ExtraData = null;

		public bool groupLinksLoaded = false;

		public bool sessionsLoaded = false;

		public bool tokensLoaded = false;

		public bool auditsLoaded = false;

		public bool permissionsLoaded = false;

		public bool grantsLoaded = false;

		public bool logsLoaded = false;

		private ScriptibleEntity[] parentsCache = null;

		private ScriptibleEntity[] childrenCache = null;

		private System.WeakReference copyReference = null;
		
		public Accessor()
		{
			this.ownerAccount = default(EntityRef<AccountSystem>);
			this.groupLinks = new EntitySet<AccessAccount2>(new Action<AccessAccount2>(this.AttachGroupLink), new Action<AccessAccount2>(this.DetachGroupLink));
			this.sessions = new EntitySet<DocumentRecord>(new Action<DocumentRecord>(this.AttachSession), new Action<DocumentRecord>(this.DetachSession));
			this.tokens = new EntitySet<FileNote>(new Action<FileNote>(this.AttachToken), new Action<FileNote>(this.DetachToken));
			this.audits = new EntitySet<AuditRecord>(new Action<AuditRecord>(this.AttachAudit), new Action<AuditRecord>(this.DetachAudit));
			this.permissions = new EntitySet<FolderNote>(new Action<FolderNote>(this.AttachPermission), new Action<FolderNote>(this.DetachPermission));
			this.grants = new EntitySet<IdentityMap2>(new Action<IdentityMap2>(this.AttachGrant), new Action<IdentityMap2>(this.DetachGrant));
			this.logs = new EntitySet<SecurityStorageLog2>(new Action<SecurityStorageLog2>(this.AttachLog), new Action<SecurityStorageLog2>(this.DetachLog));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="recordKey", Name="[IdentityID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string RecordKey
		{
			get
			{
				return recordKey;
			}
			set
			{
				if ((recordKey != value))
				{
					this.SendPropertyChanging();
                    recordKey = value;
					this.SendPropertyChanged("RecordKey");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="recordName", Name="[AdminAccountSysID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string RecordName
		{
			get
			{
				return this.recordName.Value;
			}
			set
			{
				if ((this.recordName.Value != value))
				{
					if (this.recordName.HasLoadedOrAssignedValue && IsPersisted)
					{
						string updateString = "\r\nUpdate [Access].[AccessIdentity] Set AdminAccountSysID=" + (value != null? ("N'"+ EscapeSqlLiteral(value.ToString()) + "'") : "NULL") + "\r\nWhere IdentityID=N'"+ EscapeSqlLiteral(RecordKey) + "'\r\n";
						if (sqlScripts.ContainsKey("_1931692945")) sqlScripts["_1931692945"] = updateString; else sqlScripts.Add("_1931692945", updateString);
						if (!ScriptibleEntity.AllEntities.Contains((ScriptibleEntity)this)) ScriptibleEntity.AllEntities.Add((ScriptibleEntity)this);
					}                    
                    this.recordName.Value = value;
				}
			}
		}

		private static string EscapeSqlLiteral(string text)
		{
			return text == null ? null : text.Replace("'", "''");
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="recordNote", Name="[AccessorName]", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string RecordNote
		{
			get
			{
				return recordNote;
			}
			set
			{
				if ((recordNote != value))
				{
					this.SendPropertyChanging();
                    recordNote = value;
					this.SendPropertyChanged("RecordNote");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="isEnabled", Name="[IsInAdminGroup]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				if ((isEnabled != value))
				{
					this.SendPropertyChanging();
                    isEnabled = value;
					this.SendPropertyChanged("IsEnabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="isVisible", Name="[IsInAdminRole]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				if ((isVisible != value))
				{
					this.SendPropertyChanging();
                    isVisible = value;
					this.SendPropertyChanged("IsVisible");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="isPending", Name="[IsAuthSuccess]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsPending
		{
			get
			{
				return isPending;
			}
			set
			{
				if ((isPending != value))
				{
					this.SendPropertyChanging();
                    isPending = value;
					this.SendPropertyChanged("IsPending");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__540868000", Storage="ownerAccount", ThisKey="RecordName", OtherKey="Key", IsForeignKey=true)]
		public AccountSystem OwnerAccount
		{
			get
			{
				return this.ownerAccount.Entity;
			}
			set
			{
				AccountSystem previousValue = this.ownerAccount.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this.ownerAccount.Entity = null;
						previousValue.Members.Remove(this);
					}
					this.ownerAccount.Entity = value;
					if ((value != null))
					{
						value.Members.Add(this);
						this.recordName.Value = value.Key;
					}
					else
					{
						this.recordName.Value = default(string);
					}
					this.SendPropertyChanged("OwnerAccount");
				}
			}
		}

		public override NamedEntity Kind
		{
			get
			{
				return this.OwnerAccount;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__634990401", Storage="groupLinks", OtherKey="AccessorID", ThisKey="RecordKey")]
		public EntitySet<AccessAccount2> GroupLinks
		{
			get
			{
				if ((this.groupLinksLoaded == false))
				{
					this.groupLinksLoaded = true;
					this.OnGroupLinksLoading(this, this.groupLinks, "_1840858387");
				}
				return this.groupLinks;
			}
			set
			{
				this.groupLinks.Assign(value);
			}
		}
		
		private void AttachGroupLink(AccessAccount2 entity)
		{
			this.SendPropertyChanging();
			entity.SiteLink = this;
		}
		
		private void DetachGroupLink(AccessAccount2 entity)
		{
			this.SendPropertyChanging();
			entity.SiteLink = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1549573708", Storage="sessions", OtherKey="Label", ThisKey="RecordKey")]
		public EntitySet<DocumentRecord> Sessions
		{
			get
			{
				if ((this.sessionsLoaded == false))
				{
					this.sessionsLoaded = true;
					this.OnSessionsLoading(this, this.sessions, "_275277214");
				}
				return this.sessions;
			}
			set
			{
				this.sessions.Assign(value);
			}
		}
		
		private void AttachSession(DocumentRecord entity)
		{
			this.SendPropertyChanging();
			entity.SystemRecordRef = this;
		}
		
		private void DetachSession(DocumentRecord entity)
		{
			this.SendPropertyChanging();
			entity.SystemRecordRef = null;
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1063162053", Storage="tokens", OtherKey="AuthorId", ThisKey="RecordKey")]
		public EntitySet<FileNote> Tokens
		{
			get
			{
				if ((this.tokensLoaded == false))
				{
					this.tokensLoaded = true;
					this.OnTokensLoading(this, this.tokens, "__1820692243");
				}
				return this.tokens;
			}
			set
			{
				this.tokens.Assign(value);
			}
		}
		
		private void AttachToken(FileNote entity)
		{
			this.SendPropertyChanging();
			entity.AuthorLink = this;
		}
		
		private void DetachToken(FileNote entity)
		{
			this.SendPropertyChanging();
			entity.AuthorLink = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_101766093", Storage="audits", OtherKey="AuthorId", ThisKey="RecordKey")]
		public EntitySet<AuditRecord> Audits
		{
			get
			{
				if ((this.auditsLoaded == false))
				{
					this.auditsLoaded = true;
					this.OnAuditsLoading(this, this.audits, "__1896715286");
				}
				return this.audits;
			}
			set
			{
				this.audits.Assign(value);
			}
		}
		
		private void AttachAudit(AuditRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerFolder = this;
		}
		
		private void DetachAudit(AuditRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerFolder = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1997741366", Storage="permissions", OtherKey="AuthorId", ThisKey="RecordKey")]
		public EntitySet<FolderNote> Permissions
		{
			get
			{
				if ((this.permissionsLoaded == false))
				{
					this.permissionsLoaded = true;
					this.OnPermissionsLoading(this, this.permissions, "__1803334596");
				}
				return this.permissions;
			}
			set
			{
				this.permissions.Assign(value);
			}
		}
		
		private void AttachPermission(FolderNote entity)
		{
			this.SendPropertyChanging();
			entity.Author2 = this;
		}
		
		private void DetachPermission(FolderNote entity)
		{
			this.SendPropertyChanging();
			entity.Author2 = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1011623010", Storage="grants", OtherKey="LocalId", ThisKey="RecordKey")]
		public EntitySet<IdentityMap2> Grants
		{
			get
			{
				if ((this.grantsLoaded == false))
				{
					this.grantsLoaded = true;
					this.OnGrantsLoading(this, this.grants, "__782487184");
				}
				return this.grants;
			}
			set
			{
				this.grants.Assign(value);
			}
		}
		
		private void AttachGrant(IdentityMap2 entity)
		{
			this.SendPropertyChanging();
			entity.Owner = this;
		}
		
		private void DetachGrant(IdentityMap2 entity)
		{
			this.SendPropertyChanging();
			entity.Owner = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1584676679", Storage="logs", OtherKey="EntryKind", ThisKey="RecordKey")]
		public EntitySet<SecurityStorageLog2> Logs
		{
			get
			{
				if ((this.logsLoaded == false))
				{
					this.logsLoaded = true;
					this.OnLogsLoading(this, this.logs, "_957696573");
				}
				return this.logs;
			}
			set
			{
				this.logs.Assign(value);
			}
		}
		
		private void AttachLog(SecurityStorageLog2 entity)
		{
			this.SendPropertyChanging();
			entity.AccessorEntity = this;
		}
		
		private void DetachLog(SecurityStorageLog2 entity)
		{
			this.SendPropertyChanging();
			entity.AccessorEntity = null;
		}

        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (parentsCache == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> enumerableMergeResults = new System.Collections.Generic.List<ScriptibleEntity>();
                    if (OwnerAccount != null) enumerableMergeResults.Add((ScriptibleEntity)OwnerAccount);
                    parentsCache = enumerableMergeResults.ToArray();
                }
                return parentsCache;
            }
            set { if (value == null) parentsCache = null; }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (childrenCache == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> enumerableMergeResults = new System.Collections.Generic.List<ScriptibleEntity>();
                    foreach (var item in this.GroupLinks)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Sessions)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Tokens)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Audits)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Permissions)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Grants)
                        enumerableMergeResults.Add(item);

                    foreach (var item in this.Logs)
                        enumerableMergeResults.Add(item);

                    childrenCache = enumerableMergeResults.ToArray();
                }
                return childrenCache;
            }
            set { if (value == null) childrenCache = null; }
        }

        public override void DetachFromParents()
        {
            this.OwnerAccount = null;
        }

		public AccessIdentity CopyReference
		{
			get { return this.copyReference == null ? null : this.copyReference.Target as AccessIdentity; }
			set {this.copyReference = new System.WeakReference(value);}
		}

		public AccessIdentity CreateCopy(bool deepCopy)
		{
			AccessIdentity target = new AccessIdentity();
            CopyTo(target, deepCopy);
			return target;
		}

		public void CopyTo(AccessIdentity target, bool deepCopy)
		{
            CopyBaseStateTo(target); 

            target.RecordKey = this.RecordKey;

            target.RecordName = this.RecordName;

            target.RecordNote = this.RecordNote;

            target.IsEnabled = this.IsEnabled;

            target.IsVisible = this.IsVisible;

            target.IsPending = this.IsPending;

            foreach (var item in this.GroupLinks.ToArray())
            {
                AccessAccount copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateCopy(deepCopy);
                    item.Copy = copy;
                    item.IsVisited = true;
                }
                else copy = item.Copy;
                target.AccessAccounts.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Sessions.ToArray())
            {
                AccessSecurityRecord copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateCopy(deepCopy);
                    item.CopyReference = copy;
                    item.IsVisited = true;
                }
                else copy = item.CopyReference;
                target.AccessSecurities.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Tokens.ToArray())
            {
                FileNote2 copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateSnapshot(deepCopy);
                    item.Snapshot = copy;
                    item.IsVisited = true;
                }
                else copy = item.Snapshot;
                target.FileNotes.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Audits.ToArray())
            {
                FolderEntryNote copy;
                if (!item.IsVisited)
                {
                    copy = item.Detach(deepCopy);
                    item.DetachedOwner = copy;
                    item.IsVisited = true;
                }
                else copy = item.DetachedOwner;
                target.FolderEntryNotes.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Permissions.ToArray())
            {
                FolderNote2 copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateCopy(deepCopy);
                    item.Original = copy;
                    item.IsVisited = true;
                }
                else copy = item.Original;
                target.FolderNotes.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Grants.ToArray())
            {
                IdentityMap copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateCopy(deepCopy);
                    item.CachedCopy = copy;
                    item.IsVisited = true;
                }
                else copy = item.CachedCopy;
                target.IdentityMaps.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

            foreach (var item in this.Logs.ToArray())
            {
                SecurityStorageLog copy;
                if (!item.IsVisited)
                {
                    copy = item.CreateCopy(deepCopy);
                    item.CachedCopy = copy;
                    item.IsVisited = true;
                }
                else copy = item.CachedCopy;
                target.SecurityStorageLogs.Add(copy);
                item.visitCount++;
                if (!deepCopy && item.visitCount == item.Parents.Length) item.DetachFromParents();
            }

		}
	}

	public abstract class EntityAssociationBase 
	{
        public virtual void OnLockRecordsLoading(AccessRole2 entity, System.Data.Linq.EntitySet<LockRecord> entities, List<LockRecord> changes, ref HandlingResult result) { }

	}
}
#pragma warning restore 1591
