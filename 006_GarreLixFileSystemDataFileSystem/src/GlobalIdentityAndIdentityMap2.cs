using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[GlobalIdentity]")]
	public class GlobalIdentity : ItemBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

		private global::System.Data.Linq.EntityRef<AccountSystem> _Account;

		private string _GlobalId;

		private global::System.Data.Linq.Link<string> _AccountSysId;

		private string _EntityGid;

		private global::System.Nullable<int> _EntityKeyId;

		private string _GlobalName;

		private global::System.Data.Linq.EntitySet<DocumentRecord> _Entities;

		private global::System.Data.Linq.EntitySet<IdentityMap2> _Identities;
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType35Single(this);
		}
		
		private void SyncItems(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<DocumentRecord> set, string entityGroupFilter)
		{
			List<DocumentRecord> needValidate = new List<DocumentRecord>();
			HandlingResult status = HandlingResult.UnHandled;

			if (Processor != null)
				Processor.SyncItems(this, set, needValidate, ref status);

			if (status != HandlingResult.Handled)
			{
				List<DocumentRecord> saveData = new List<DocumentRecord>(set);
			}

			if (needValidate.Count > 0)
			{
				bool allowSkip;
				FileSystemVShellDataContext.RaiseNodeBatch(this, needValidate, entityGroupFilter, out allowSkip);
				foreach (DocumentRecord p in needValidate) p.IsDataInitializing = false;
			}
		}

		private void SyncLinks(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<IdentityMap2> set, string entityGroupFilter)
		{
			List<IdentityMap2> needValidate = new List<IdentityMap2>();
			HandlingResult status = HandlingResult.UnHandled;

			if (Processor != null)
				Processor.SyncLinks(this, set, needValidate, ref status);

			if (status != HandlingResult.Handled)
			{
				List<IdentityMap2> saveData = new List<IdentityMap2>(set);
			}

			if (needValidate.Count > 0)
			{
				bool allowSkip;
				FileSystemVShellDataContext.RaiseRecordType37List(this, needValidate, entityGroupFilter, out allowSkip);
				foreach (IdentityMap2 p in needValidate) p.IsDataInitializing = false;
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.GlobalId.ToString();
			}
		}
		
		public RootSyncBase Processor = null;
		
		public object Tag = null;

		public bool EntitiesLoaded=false;
		public bool IdentitiesLoaded=false;

		private ScriptibleEntity[] p__collParentTableTypes = null;
		private ScriptibleEntity[] p__collChildTableTypes = null;

		private global::System.WeakReference _wrParentRecordHost = null;
		
		public GlobalIdentity()
		{
			this._Account = default(global::System.Data.Linq.EntityRef<AccountSystem>);
			this._Entities = new global::System.Data.Linq.EntitySet<DocumentRecord>(new Action<DocumentRecord>(this.attach_Entities), new Action<DocumentRecord>(this.detach_Entities));
			this._Identities = new global::System.Data.Linq.EntitySet<IdentityMap2>(new Action<IdentityMap2>(this.attach_Identities), new Action<IdentityMap2>(this.detach_Identities));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GlobalID]", Storage="_GlobalId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string GlobalId
		{
			get
			{
				return this._GlobalId;
			}
			set
			{
				if ((this._GlobalId != value))
				{
					this.RaisePropertyChanging();
					this._GlobalId = value;
					this.RaisePropertyChanged("GlobalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccountSysID]", Storage="_AccountSysId", DbType="UniqueIdentifier NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AccountSysId
		{
			get
			{
				return this._AccountSysId.Value;
			}
			set
			{
				if ((this._AccountSysId.Value != value))
				{
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._AccountSysId.Value = value;
					this.RaisePropertyChanged("AccountSysId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntityGID]", Storage="_EntityGid", DbType="UniqueIdentifier NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string EntityGid
		{
			get
			{
				return this._EntityGid;
			}
			set
			{
				if ((this._EntityGid != value))
				{
					this.RaisePropertyChanging();
					this._EntityGid = value;
					this.RaisePropertyChanged("EntityGid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntityKeyID]", Storage="_EntityKeyId", DbType="Int NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override global::System.Nullable<int> EntityKeyId
		{
			get
			{
				return this._EntityKeyId;
			}
			set
			{
				if ((this._EntityKeyId != value))
				{
					this.RaisePropertyChanging();
					this._EntityKeyId = value;
					this.RaisePropertyChanged("EntityKeyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GlobalName]", Storage="_GlobalName", DbType="NVarChar(100) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string GlobalName
		{
			get
			{
				return this._GlobalName;
			}
			set
			{
				if ((this._GlobalName != value))
				{
					this.RaisePropertyChanging();
					this._GlobalName = value;
					this.RaisePropertyChanged("GlobalName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_GlobalIdentity", Storage="_Account", ThisKey="AccountSysId", OtherKey="Key", IsForeignKey=true)]
		public AccountSystem Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccountSystem previousValue = this._Account.Entity;
				if (((previousValue != value)
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
						previousValue.Roles.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Roles.Add(this);
						this._AccountSysId.Value = value.Key;
					}
					else
					{
						this._AccountSysId.Value = default(string);
					}
					this.RaisePropertyChanged("Account");
				}
			}
		}

		public override NamedEntity AccountLink
		{
			get { return this.Account; }
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="GlobalIdentity_EntityGlobalID", Storage="_Entities", OtherKey="Notes", ThisKey="GlobalId")]
		public global::System.Data.Linq.EntitySet<DocumentRecord> Entities
		{
			get
			{
				if (!this.EntitiesLoaded)
				{
					this.EntitiesLoaded = true;
                    this.SyncItems(this, this._Entities, "ACCESS_EntityGlobalID");
				}

				return this._Entities;
			}
			set
			{
				this._Entities.Assign(value);
			}
		}
		
		private void attach_Entities(DocumentRecord entity)
		{
			this.RaisePropertyChanging();
			entity.GlobalRecordRef = this;
		}
		
		private void detach_Entities(DocumentRecord entity)
		{
			this.RaisePropertyChanging();
			entity.GlobalRecordRef = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="GlobalIdentity_IdentityMap", Storage="_Identities", OtherKey="GlobalId", ThisKey="GlobalId")]
		public global::System.Data.Linq.EntitySet<IdentityMap2> Identities
		{
			get
			{
				if (!this.IdentitiesLoaded)
				{
					this.IdentitiesLoaded = true;
                    this.SyncLinks(this, this._Identities, "ACCESS_IdentityMap");
				}

                return this._Identities;
			}
			set
			{
				this._Identities.Assign(value);
			}
		}
		
		private void attach_Identities(IdentityMap2 entity)
		{
			this.RaisePropertyChanging();
			entity.Identity = this;
		}
		
		private void detach_Identities(IdentityMap2 entity)
		{
			this.RaisePropertyChanging();
			entity.Identity = null;
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this.p__collParentTableTypes == null)
				{
					List<ScriptibleEntity> tablesList = new List<ScriptibleEntity>();
					if (this.Account != null)
						tablesList.Add(this.Account);
					
					this.p__collParentTableTypes = tablesList.ToArray();
				}

				return this.p__collParentTableTypes;
			}
			set
			{
				if(value == null) this.p__collParentTableTypes = null;
			}
		}

	 	public override ScriptibleEntity[] Children
		{
			get
			{
				if (this.p__collChildTableTypes == null)
				{
					List<ScriptibleEntity> tablesList = new List<ScriptibleEntity>();
					foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord p in this.Entities)
						tablesList.Add(p);
					foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.IdentityMap2 p in this.Identities)
						tablesList.Add(p);
					
					this.p__collChildTableTypes = tablesList.ToArray();
				}

				return this.p__collChildTableTypes;
			}
			set
			{
				if(value == null) this.p__collChildTableTypes = null;
			}
		}

		public override void DetachFromParents()
		{
			this.Account = null;
		}

		public GlobalIdentity2 CachedCopy
		{
			get
			{
				return (this._wrParentRecordHost == null) ? null : this._wrParentRecordHost.Target as GlobalIdentity2;
			}
			set
			{
				this._wrParentRecordHost = new global::System.WeakReference(value);
			}
		}

		public GlobalIdentity2 CreateCopy(bool cloneChilds)
		{
			GlobalIdentity2 row = new GlobalIdentity2();
			this.CopyTo(row, cloneChilds);
			return row;
		}

		public void CopyTo(GlobalIdentity2 newRow, bool cloneChilds)
		{
			this.CopyBaseStateTo(newRow);
			newRow.GlobalId = this.GlobalId;
			newRow.AccountSysId = this.AccountSysId;
			newRow.EntityGid = this.EntityGid;
			newRow.EntityKeyId = this.EntityKeyId;
			newRow.GlobalName = this.GlobalName;
			DocumentRecord[] childsTmp1 = System.Linq.Enumerable.ToArray(this.Entities);
			foreach (DocumentRecord child in childsTmp1)
			{
				AccessSecurityRecord childCopy;
				if (!child.IsVisited)
				{
                    childCopy = child.CreateCopy(cloneChilds);
					child.CopyReference = childCopy;
					child.IsVisited = true;
				}
				else
				{
                    childCopy = child.CopyReference;
				}
				newRow.AccessSecurity.Add(childCopy);
				child.visitCount++;
				if ((!cloneChilds && (child.visitCount == child.Parents.Length)))
					child.DetachFromParents();
			}
			IdentityMap2[] childsTmp2 = System.Linq.Enumerable.ToArray(this.Identities);
			foreach (IdentityMap2 child in childsTmp2)
			{
				IdentityMap childCopy;
				if (!child.IsVisited)
				{
                    childCopy = child.CreateCopy(cloneChilds);
					child.CachedCopy = childCopy;
					child.IsVisited = true;
				}
				else
				{
                    childCopy = child.CachedCopy;
				}
				newRow.IdentityMap.Add(childCopy);
				child.visitCount++;
				if ((!cloneChilds && (child.visitCount == child.Parents.Length)))
					child.DetachFromParents();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[IdentityMap]")]
	public class IdentityMap2 : IdentityRecordBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

		private global::System.Data.Linq.EntityRef<Accessor> _Owner;

		private global::System.Data.Linq.EntityRef<GlobalIdentity> _Identity;

		private string _AssocId;

		private global::System.Data.Linq.Link<string> _GlobalId;

		private global::System.Data.Linq.Link<string> _LocalId;

		private global::System.Data.Linq.Link<string> _Note;
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType37Single(this);
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler prev;
				do
				{
					prev = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(prev, value);
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h2, prev);
				} while ((object)h != (object)prev);
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.AssocId.ToString();
			}
		}
		
		public object Tag = null;

		private ScriptibleEntity[] p__collParentTableTypes = null;
		private ScriptibleEntity[] p__collChildTableTypes = null;

		private global::System.WeakReference _wrParentRecordHost = null;
		
		public IdentityMap2()
		{
			this._Owner = default(global::System.Data.Linq.EntityRef<Accessor>);
			this._Identity = default(global::System.Data.Linq.EntityRef<GlobalIdentity>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocID]", Storage="_AssocId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId
		{
			get
			{
				return this._AssocId;
			}
			set
			{
				if ((this._AssocId != value))
				{
					this.RaisePropertyChanging();
					this._AssocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GlobalID]", Storage="_GlobalId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string GlobalId
		{
			get
			{
				return this._GlobalId.Value;
			}
			set
			{
				if ((this._GlobalId.Value != value))
				{
					if (this._Identity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._GlobalId.Value = value;
					this.RaisePropertyChanged("GlobalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[LocalID]", Storage="_LocalId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string LocalId
		{
			get
			{
				return this._LocalId.Value;
			}
			set
			{
				if ((this._LocalId.Value != value))
				{
					if (this._Owner.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._LocalId.Value = value;
					this.RaisePropertyChanged("LocalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Note]", Storage="_Note", DbType="NVarChar(2500) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Note
		{
			get
			{
				if ((this._Note.HasLoadedOrAssignedValue == false))
				{
					this.RaisePropertyChanging();
					string value = this._Note.Value;
					this.RaisePropertyChanged("Note");
					return value;
				}
				else
				{
					return this._Note.Value;
				}
			}
			set
			{
				if ((this._Note.Value != value))
				{
					this.RaisePropertyChanging();
					this._Note.Value = value;
					this.RaisePropertyChanged("Note");
				}
			}
		}

		public bool NoteLoaded
		{
			get
			{
				return this._Note.HasLoadedOrAssignedValue;
			}
			set { }
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="IdentityProvider_IdentityMap", Storage="_Owner", ThisKey="LocalId", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor Owner
		{
			get
			{
				return this._Owner.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.Accessor previousValue = this._Owner.Entity;
				if (((previousValue != value)
							|| (this._Owner.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._Owner.Entity = null;
						previousValue.Grants.Remove(this);
					}
					this._Owner.Entity = value;
					if ((value != null))
					{
						value.Grants.Add(this);
						this._LocalId.Value = value.RecordKey;
					}
					else
					{
						this._LocalId.Value = default(string);
					}
					this.RaisePropertyChanged("Owner");
				}
			}
		}

		public override AccountRecordBase Group
		{
			get { return this.Owner; }
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="GlobalIdentity_IdentityMap", Storage="_Identity", ThisKey="GlobalId", OtherKey="GlobalId", IsForeignKey=true)]
		public GlobalIdentity Identity
		{
			get
			{
				return this._Identity.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.GlobalIdentity previousValue = this._Identity.Entity;
				if (((previousValue != value)
							|| (this._Identity.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._Identity.Entity = null;
						previousValue.Identities.Remove(this);
					}
					this._Identity.Entity = value;
					if ((value != null))
					{
						value.Identities.Add(this);
						this._GlobalId.Value = value.GlobalId;
					}
					else
					{
						this._GlobalId.Value = default(string);
					}
					this.RaisePropertyChanged("Identity");
				}
			}
		}

		public override ItemBase Parent
		{
			get { return this.Identity; }
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this.p__collParentTableTypes == null)
				{
					List<ScriptibleEntity> tablesList = new List<ScriptibleEntity>();
					if (this.Owner != null)
						tablesList.Add(this.Owner);
					if (this.Identity != null)
						tablesList.Add(this.Identity);
					
					this.p__collParentTableTypes = tablesList.ToArray();
				}

				return this.p__collParentTableTypes;
			}
			set
			{
				if(value == null) this.p__collParentTableTypes = null;
			}
		}

	 	public override ScriptibleEntity[] Children
		{
			get
			{
				if (this.p__collChildTableTypes == null)
				{
					List<ScriptibleEntity> tablesList = new List<ScriptibleEntity>();
					
					this.p__collChildTableTypes = tablesList.ToArray();
				}

				return this.p__collChildTableTypes;
			}
			set
			{
				if(value == null) this.p__collChildTableTypes = null;
			}
		}

		public override void DetachFromParents()
		{
			this.Owner = null;
			this.Identity = null;
		}

		public IdentityMap CachedCopy
		{
			get
			{
				return (this._wrParentRecordHost == null) ? null : this._wrParentRecordHost.Target as IdentityMap;
			}
			set
			{
				this._wrParentRecordHost = new global::System.WeakReference(value);
			}
		}

		public IdentityMap CreateCopy(bool cloneChilds)
		{
			IdentityMap row = new IdentityMap();
			this.CopyTo(row, cloneChilds);
			return row;
		}

		public void CopyTo(IdentityMap newRow, bool cloneChilds)
		{
			this.CopyBaseStateTo(newRow);
			newRow.AssocId = this.AssocId;
			newRow.GlobalId = this.GlobalId;
			newRow.LocalId = this.LocalId;
			newRow.Note = this.Note;
		}
	}
	
	public abstract class ChangeProcessorBase
	{    
		public virtual void OnAccountEntriesChanging(RemoteSite2 entity, global::System.Data.Linq.EntitySet<AccessAccount2> set, List<AccessAccount2> changes, ref HandlingResult status)
		{
		}

		public virtual void OnAssociationEntriesChanging(RemoteSite2 entity, global::System.Data.Linq.EntitySet<FolderEntry2> set, List<FolderEntry2> changes, ref HandlingResult status)
		{
		}

		public virtual void OnLinkEntriesChanging(RemoteSite2 entity, global::System.Data.Linq.EntitySet<FolderRoot> set, List<FolderRoot> changes, ref HandlingResult status)
		{
		}
	}
}
