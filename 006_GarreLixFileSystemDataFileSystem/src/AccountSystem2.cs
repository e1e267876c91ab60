#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using global::System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Runtime.Serialization.DataContractAttribute(Name="AccountSystem")]
	public class AccountSystem2 : NamedEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler propertyChanging;
		
		private PropertyChangedEventHandler propertyChanged;
		
		private string key;
		
		private string label;
		
		public AssociationSyncBase2 ChangeHandler = null;
		
		private WeakReference weakEntityValue = null;
		
		private object strongEntityValue = null;
		
		private EntitySet<AccessIdentity> accessIdentities = null;
		
		private bool accessIdentitiesLoaded = false;
		
		public bool AccessIdentitiesNeedReload = false;
		
		private bool accessIdentitiesAssigned = false;
		
		private EntitySet<AccessRole> accessRoles = null;
		
		private bool accessRolesLoaded = false;
		
		public bool AccessRolesNeedReload = false;
		
		private bool accessRolesAssigned = false;
		
		private EntitySet<GlobalIdentity2> globalIdentities = null;
		
		private bool globalIdentitiesLoaded = false;
		
		public bool GlobalIdentitiesNeedReload = false;
		
		private bool globalIdentitiesAssigned = false;
		
		private EntitySet<SecurityStorage> securityStorages = null;
		
		private bool securityStoragesLoaded = false;
		
		public bool SecurityStoragesNeedReload = false;
		
		private bool securityStoragesAssigned = false;
		
		private ScriptibleEntity[] parents = null;
		
		private ScriptibleEntity[] children = null;


        #region Extensibility Method Definitions
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseTagChange(this);
        }

        #endregion

        #region Association Loading
        private void LoadAccessIdentities(ScriptibleEntity sender, EntitySet<AccessIdentity> entities, string propertyName)
        {
            List<AccessIdentity> changes = new List<AccessIdentity>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachRecords(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaisePermissionBatch(sender, changes, propertyName, out handled);
                foreach (AccessIdentity item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void AssignAccessIdentities(ScriptibleEntity sender, ref EntitySet<AccessIdentity> entities, string propertyName)
        {
            List<AccessIdentity> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.SetRecords(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaisePermissionBatchRef(sender, ref changes, propertyName, out handled);
                foreach (AccessIdentity item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void LoadAccessRoles(ScriptibleEntity sender, EntitySet<AccessRole> entities, string propertyName)
        {
            List<AccessRole> changes = new List<AccessRole>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachSecondary(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaiseSessionBatch(sender, changes, propertyName, out handled);
                foreach (AccessRole item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void AssignAccessRoles(ScriptibleEntity sender, ref EntitySet<AccessRole> entities, string propertyName)
        {
            List<AccessRole> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.SetSecondary(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaiseSessionBatchRef(sender, ref changes, propertyName, out handled);
                foreach (AccessRole item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void LoadGlobalIdentities(ScriptibleEntity sender, EntitySet<GlobalIdentity2> entities, string propertyName)
        {
            List<GlobalIdentity2> changes = new List<GlobalIdentity2>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachThird(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaiseRecordType34List(sender, changes, propertyName, out handled);
                foreach (GlobalIdentity2 item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void AssignGlobalIdentities(ScriptibleEntity sender, ref EntitySet<GlobalIdentity2> entities, string propertyName)
        {
            List<GlobalIdentity2> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.SetThird(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaiseRecordType34RefList(sender, ref changes, propertyName, out handled);
                foreach (GlobalIdentity2 item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void LoadSecurityStorages(ScriptibleEntity sender, EntitySet<SecurityStorage> entities, string propertyName)
        {
            List<SecurityStorage> changes = new List<SecurityStorage>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachFourth(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSaving02(sender, changes, propertyName, out handled);
                foreach (SecurityStorage item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        private void AssignSecurityStorages(ScriptibleEntity sender, ref EntitySet<SecurityStorage> entities, string propertyName)
        {
            List<SecurityStorage> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.SetFourth(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSavingByRef02(sender, ref changes, propertyName, out handled);
                foreach (SecurityStorage item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }
        #endregion

        public object EntityValue
        {
            get
            {
                if ((this.strongEntityValue != null))
                {
                    return this.strongEntityValue;
                }
                else
                {
                    return this.weakEntityValue == null ? null : this.weakEntityValue.Target;
                }
            }
            set
            {
                if ((value != null))
                {
                    if (value.GetType().IsArray)
                    {
                        this.strongEntityValue = value;
                    }
                    else
                    {
                        this.strongEntityValue = null;
                        this.weakEntityValue = new WeakReference(value);
                    }
                }
                else
                {
                    this.strongEntityValue = null;
                    this.weakEntityValue = null;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #region PropertyChanging & PropertyChanged
        /// <summary>
        /// Gets the event that is fired immediately before a property on this
        /// instance changes.
        /// </summary>

        public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
                global::System.ComponentModel.PropertyChangingEventHandler handler2;
                do
                {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangingEventHandler handler3 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(handler2, value);
                    handler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
                global::System.ComponentModel.PropertyChangingEventHandler handler2;
                do
                {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangingEventHandler handler3 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(handler2, value);
                    handler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        /// <summary>
        /// Gets the event that is fired immediately after a property on this
        /// instance has changed.
        /// </summary>
        public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(handler2, value);
                    handler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                global::System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    global::System.ComponentModel.PropertyChangedEventHandler handler3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(handler2, value);
                    handler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        protected virtual void RaisePropertyChanging()
        {
            if ((object)this.propertyChanging != null)
            {
                this.propertyChanging(this, emptyChangingEventArgs);
            }
        }
        /// <summary>
        /// Raises the PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if ((object)this.propertyChanged != null)
            {
                this.propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public override string EntityKey
        {
            get
            {
                return this.Key.ToString();
            }
        }
        
        public AccountSystem2()
		{
			this.accessIdentities = new EntitySet<AccessIdentity>(new Action<AccessIdentity>(this.AttachAccessIdentity), new Action<AccessIdentity>(this.DetachAccessIdentity));
			this.accessRoles = new EntitySet<AccessRole>(new Action<AccessRole>(this.AttachAccessRole), new Action<AccessRole>(this.DetachAccessRole));
			this.globalIdentities = new EntitySet<GlobalIdentity2>(new Action<GlobalIdentity2>(this.AttachGlobalIdentity), new Action<GlobalIdentity2>(this.DetachGlobalIdentity));
			this.securityStorages = new EntitySet<SecurityStorage>(new Action<SecurityStorage>(this.AttachSecurityStorage), new Action<SecurityStorage>(this.DetachSecurityStorage));
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccountSysID")]
		public override string Key
		{
			get
			{
				return this.key;
			}
			set
			{
				if ((this.key != value))
				{
					this.RaisePropertyChanging();
					this.key = value;
					this.RaisePropertyChanged("Key");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SystemName")]
		public override string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				if ((this.label != value))
				{
					this.RaisePropertyChanging();
					this.label = value;
					this.RaisePropertyChanged("Label");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessIdentity")]
		public EntitySet<AccessIdentity> AccessIdentities
		{
			get
			{
				if ((this.accessIdentitiesLoaded == false))
				{
					this.accessIdentitiesLoaded = true;
					this.LoadAccessIdentities(this, this.accessIdentities, "_1518706716");
				}
				else
				{if ((this.AccessIdentitiesNeedReload == true))
				{
					this.LoadAccessIdentities(this, this.accessIdentities, "_1518706716");
				}
				}
				this.AccessIdentitiesNeedReload = false;
				return this.accessIdentities;
			}
			set
			{
				if ((value == null))
				{
					this.accessIdentitiesLoaded = false;
					this.accessIdentities.Clear();
				}
				else
				{
					if ((this.accessIdentitiesAssigned == false))
					{
						this.accessIdentitiesAssigned = true;
						this.AssignAccessIdentities(this, ref value, "_1518706716");
					}
					this.accessIdentities.Assign(value);
				}
			}
		}
		
		private void AttachAccessIdentity(AccessIdentity entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachAccessIdentity(AccessIdentity entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = null;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessRole")]
		public EntitySet<AccessRole> AccessRoles
		{
			get
			{
				if ((this.accessRolesLoaded == false))
				{
					this.accessRolesLoaded = true;
					this.LoadAccessRoles(this, this.accessRoles, "_1006520573");
				}
				else
				{if ((this.AccessRolesNeedReload == true))
				{
					this.LoadAccessRoles(this, this.accessRoles, "_1006520573");
				}
				}
				this.AccessRolesNeedReload = false;
				return this.accessRoles;
			}
			set
			{
				if ((value == null))
				{
					this.accessRolesLoaded = false;
					this.accessRoles.Clear();
				}
				else
				{
					if ((this.accessRolesAssigned == false))
					{
						this.accessRolesAssigned = true;
						this.AssignAccessRoles(this, ref value, "_1006520573");
					}
					this.accessRoles.Assign(value);
				}
			}
		}
		
		private void AttachAccessRole(AccessRole entity)
		{
			this.RaisePropertyChanging();
			entity.Folder = this;
		}
		
		private void DetachAccessRole(AccessRole entity)
		{
			this.RaisePropertyChanging();
			entity.Folder = null;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GlobalIdentity")]
		public EntitySet<GlobalIdentity2> GlobalIdentities
		{
			get
			{
				if ((this.globalIdentitiesLoaded == false))
				{
					this.globalIdentitiesLoaded = true;
					this.LoadGlobalIdentities(this, this.globalIdentities, "__2078841686");
				}
				else
				{if ((this.GlobalIdentitiesNeedReload == true))
				{
					this.LoadGlobalIdentities(this, this.globalIdentities, "__2078841686");
				}
				}
				this.GlobalIdentitiesNeedReload = false;
				return this.globalIdentities;
			}
			set
			{
				if ((value == null))
				{
					this.globalIdentitiesLoaded = false;
					this.globalIdentities.Clear();
				}
				else
				{
					if ((this.globalIdentitiesAssigned == false))
					{
						this.globalIdentitiesAssigned = true;
						this.AssignGlobalIdentities(this, ref value, "__2078841686");
					}
					this.globalIdentities.Assign(value);
				}
			}
		}
		
		private void AttachGlobalIdentity(GlobalIdentity2 entity)
		{
			this.RaisePropertyChanging();
			entity.Account = this;
		}
		
		private void DetachGlobalIdentity(GlobalIdentity2 entity)
		{
			this.RaisePropertyChanging();
			entity.Account = null;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityStorage")]
		public EntitySet<SecurityStorage> SecurityStorages
		{
			get
			{
				if ((this.securityStoragesLoaded == false))
				{
					this.securityStoragesLoaded = true;
					this.LoadSecurityStorages(this, this.securityStorages, "__1868864390");
				}
				else
				{if ((this.SecurityStoragesNeedReload == true))
				{
					this.LoadSecurityStorages(this, this.securityStorages, "__1868864390");
				}
				}
				this.SecurityStoragesNeedReload = false;
				return this.securityStorages;
			}
			set
			{
				if ((value == null))
				{
					this.securityStoragesLoaded = false;
					this.securityStorages.Clear();
				}
				else
				{
					if ((this.securityStoragesAssigned == false))
					{
						this.securityStoragesAssigned = true;
						this.AssignSecurityStorages(this, ref value, "__1868864390");
					}
					this.securityStorages.Assign(value);
				}
			}
		}
		
		private void AttachSecurityStorage(SecurityStorage entity)
		{
			this.RaisePropertyChanging();
			entity.AccountSystem = this;
		}
		
		private void DetachSecurityStorage(SecurityStorage entity)
		{
			this.RaisePropertyChanging();
			entity.AccountSystem = null;
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					List<ScriptibleEntity> children = new List<ScriptibleEntity>();
					this.parents = children.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ((value == null))
				{
					this.parents = null;
				}
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					List<ScriptibleEntity> children = new List<ScriptibleEntity>();
					foreach (AccessIdentity child in this.AccessIdentities)
					{
						children.Add(child);
					}
					foreach (AccessRole child in this.AccessRoles)
					{
						children.Add(child);
					}
					foreach (GlobalIdentity2 child in this.GlobalIdentities)
					{
						children.Add(child);
					}
					foreach (SecurityStorage child in this.SecurityStorages)
					{
						children.Add(child);
					}
					this.children = children.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null))
				{
					this.children = null;
				}
			}
		}
		
		public override void DetachFromParents()
		{
		}
		
		private WeakReference detachedCopy = null;
		
		public AccountSystem DetachedCopy
		{
			get
			{
				return this.detachedCopy == null ? null : this.detachedCopy.Target as AccountSystem;
			}
			set
			{
				this.detachedCopy = new WeakReference(value);
			}
		}
		
		public AccountSystem CreateDetached(FileSystemVShellDataContext ctxt, bool hasDependentPK)
		{
			AccountSystem entity = new AccountSystem();
			this.CopyTo(ctxt, entity, hasDependentPK);
			return entity;
		}
		
		public void CopyTo(FileSystemVShellDataContext ctxt, AccountSystem entity, bool hasDependentPK)
		{
			this.CopyBaseStateTo(entity);
			entity.Key = this.Key;
			entity.Label = this.Label;
			AccessIdentity[] accessIdentityItems = this.AccessIdentities.ToArray();
			for (int i = 0; (i < accessIdentityItems.Length); i++)
			{
				AccessIdentity child = accessIdentityItems[i];
				Accessor copy;
				if ((child.IsVisited == false))
				{
					copy = child.Copy(ctxt, hasDependentPK);
					child.CopyTarget = copy;
					child.IsVisited = true;
				}
				else
				{
					copy = child.CopyTarget;
				}
				entity.Members.Add(copy);
				child.visitCount = (child.visitCount + 1);
				if (((hasDependentPK == false) 
							&& (child.visitCount == child.Parents.Length)))
				{
					child.DetachFromParents();
				}
			}
			AccessRole[] accessRoleItems = this.AccessRoles.ToArray();
			for (int i = 0; (i < accessRoleItems.Length); i++)
			{
				AccessRole child = accessRoleItems[i];
				AccessRole2 copy;
				if ((child.IsVisited == false))
				{
					copy = child.CreateSnapshot(ctxt, hasDependentPK);
					child.Snapshot = copy;
					child.IsVisited = true;
				}
				else
				{
					copy = child.Snapshot;
				}
				entity.Policies.Add(copy);
				child.visitCount = (child.visitCount + 1);
				if (((hasDependentPK == false) 
							&& (child.visitCount == child.Parents.Length)))
				{
					child.DetachFromParents();
				}
			}
			GlobalIdentity2[] globalIdentityItems = this.GlobalIdentities.ToArray();
			for (int i = 0; (i < globalIdentityItems.Length); i++)
			{
				GlobalIdentity2 child = globalIdentityItems[i];
				GlobalIdentity copy;
				if ((child.IsVisited == false))
				{
					copy = child.CreateClone(ctxt, hasDependentPK);
					child.CachedClone = copy;
					child.IsVisited = true;
				}
				else
				{
					copy = child.CachedClone;
				}
				entity.Roles.Add(copy);
				child.visitCount = (child.visitCount + 1);
				if (((hasDependentPK == false) 
							&& (child.visitCount == child.Parents.Length)))
				{
					child.DetachFromParents();
				}
			}
			SecurityStorage[] securityStorageItems = this.SecurityStorages.ToArray();
			for (int i = 0; (i < securityStorageItems.Length); i++)
			{
				SecurityStorage child = securityStorageItems[i];
				SecurityStorage2 copy;
				if ((child.IsVisited == false))
				{
					copy = child.CreateSnapshot(ctxt, hasDependentPK);
					child.Snapshot = copy;
					child.IsVisited = true;
				}
				else
				{
					copy = child.Snapshot;
				}
				entity.Audits.Add(copy);
				child.visitCount = (child.visitCount + 1);
				if (((hasDependentPK == false) 
							&& (child.visitCount == child.Parents.Length)))
				{
					child.DetachFromParents();
				}
			}
			ctxt.__1781053918.Attach(entity);
		}
	}


	public abstract class ChangeInterceptorBase
	{
		public virtual void NotifyAccessIdentityAdding(ApplContext2 entity, EntitySet<ApplEntry> entities, List<ApplEntry> changes, ref HandlingResult result)
        {}
        public virtual void NotifyAccessIdentityAssigning(ApplContext2 entity, ref EntitySet<ApplEntry> entities, List<ApplEntry> changes, ref HandlingResult result)
        {}
        public virtual void NotifySecurityStorageAdding(ApplContext2 entity, EntitySet<SecurityStorage> entities, List<SecurityStorage> changes, ref HandlingResult result)
        {}
        public virtual void NotifySecurityStorageAssigning(ApplContext2 entity, ref EntitySet<SecurityStorage> entities, List<SecurityStorage> changes, ref HandlingResult result)
        {}
	}

	public abstract class NamedEntity2 : TableRecord
	{
		
		public abstract override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public abstract override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
        public abstract string Code { get; set; }

        public abstract override string Label { get; set; }

        /// <summary>
        /// Determines whether another instance has the same code as this instance.
        /// </summary>
        /// <param name="other">
        /// The instance to compare with.
        /// </param>
        /// <returns>
        /// <c>true</c> if both codes are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool HasSameCode(NamedEntity2 other)
        {
            return Code == other.Code;
        }

        /// <summary>
        /// Copies the field values from this instance to another instance.
        /// </summary>
        /// <param name="other">
        /// The destination instance.
        /// </param>
        public virtual void CopyFieldsTo(NamedEntity2 other)
        {
            CopyBaseStateTo(other);
            other.Code = this.Code;
            other.Label = this.Label;
		}
		
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] children = this.Children;
				for (int i = 0; (i < children.Length); i++)
				{
					ScriptibleEntity child = children[i];
					child.ResetVisited();
				}
			}
		}
	}
}
#pragma warning restore 1591
