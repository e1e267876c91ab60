/*
 * Maps one row of the Access.[AccountSystem] table, a key and a system name, together with four
 * child collections: members, policies, roles and audits. Each collection is loaded lazily on its
 * first read, when the matching Load method lets the optional changeHandler fill a list of
 * processed children and, if any were added, hands that list with a per-collection batch key to
 * the data context. The EntitySet callbacks keep each child's back-reference pointing at this
 * account. Children flattens all four collections, and CopyTo builds an AccountSystem2 graph in
 * which a child shared by several parents is copied once.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccountSystem]")]
	public class AccountSystem : NamedEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging event; the empty name does not identify the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _key;
		
		private string _label;

		private EntitySet<Accessor> _members;

		private EntitySet<AccessRole2> _policies;

		private EntitySet<GlobalIdentity> _roles;

		private EntitySet<SecurityStorage2> _audits;

        #region 可扩展性方法定义
        private void OnCreated()
        {
            // Called last in the constructor, after the four collections exist.
            FileSystemVShellDataContext.RaiseVersionChange(this);
        }

        #endregion
		
		private void LoadMembers(ScriptibleEntity sender, EntitySet<Accessor> entities, string batchKey)
		{
		    // Only the handler can add items to this list; with no handler, or one that adds
		    // nothing, the data context is not called.
		    List<Accessor> processed = new List<Accessor>();
		    HandlingResult handled = HandlingResult.UnHandled;
			if(changeHandler!=null) changeHandler.OnMembersChanging(this, entities, processed, ref handled);
			if (handled != HandlingResult.Handled)
            {
                List<Accessor> mine = new List<Accessor>(entities);
                
            }
		    if (processed.Count > 0)
		    {
		    	bool needsToDelete;
		        FileSystemVShellDataContext.RaiseDriveBatch(this, processed, batchKey, out needsToDelete);
		        // Each processed child is marked as no longer initialising only after the data
		        // context has seen the batch.
		        foreach (Accessor tr in processed) tr.IsDataInitializing = false;
		    }
		}
		/// <summary>
		/// Same steps as LoadMembers, for the policies set, with RaiseUserBatch as the data context
		/// hook.
		/// </summary>
		private void LoadPolicies(ScriptibleEntity sender, EntitySet<AccessRole2> entities, string batchKey)
		{
		    List<AccessRole2> processed = new List<AccessRole2>();
		    HandlingResult handled = HandlingResult.UnHandled;
			if(changeHandler!=null) changeHandler.OnPoliciesChanging(this, entities, processed, ref handled);
			if (handled != HandlingResult.Handled)
            {
                List<AccessRole2> mine = new List<AccessRole2>(entities);
                
            }
		    if (processed.Count > 0)
		    {
		    	bool needsToDelete;
		        FileSystemVShellDataContext.RaiseUserBatch(this, processed, batchKey, out needsToDelete);
		        foreach (AccessRole2 tr in processed) tr.IsDataInitializing = false;
		    }
		}
		/// <summary>
		/// Same steps as LoadMembers, for the roles set.
		/// </summary>
		private void LoadRoles(ScriptibleEntity sender, EntitySet<GlobalIdentity> entities, string batchKey)
		{
		    List<GlobalIdentity> processed = new List<GlobalIdentity>();
		    HandlingResult handled = HandlingResult.UnHandled;
			if(changeHandler!=null) changeHandler.OnRolesChanging(this, entities, processed, ref handled);
			if (handled != HandlingResult.Handled)
            {
                List<GlobalIdentity> mine = new List<GlobalIdentity>(entities);
                
            }
		    if (processed.Count > 0)
		    {
		    	bool needsToDelete;
		        FileSystemVShellDataContext.RaiseRecordType35List(this, processed, batchKey, out needsToDelete);
		        foreach (GlobalIdentity tr in processed) tr.IsDataInitializing = false;
		    }
		}
		/// <summary>
		/// Same steps as LoadMembers, for the audits set.
		/// </summary>
		private void LoadAudits(ScriptibleEntity sender, EntitySet<SecurityStorage2> entities, string batchKey)
		{
		    List<SecurityStorage2> processed = new List<SecurityStorage2>();
		    HandlingResult handled = HandlingResult.UnHandled;
			if(changeHandler!=null) changeHandler.OnAuditsChanging(this, entities, processed, ref handled);
			if (handled != HandlingResult.Handled)
            {
                List<SecurityStorage2> mine = new List<SecurityStorage2>(entities);
                
            }
		    if (processed.Count > 0)
		    {
		    	bool needsToDelete;
		        FileSystemVShellDataContext.RaiseRecordType43List(this, processed, batchKey, out needsToDelete);
		        foreach (SecurityStorage2 tr in processed) tr.IsDataInitializing = false;
		    }
		}

		/// <summary>
		/// Optional hooks consulted by each Load method; when null, no child is processed on load.
		/// </summary>
		public ChildChangeHandler changeHandler= null;
		/// <summary>
		/// Set when a collection's first load has started; setting one back to false makes the next
		/// read of that collection run its Load method again.
		/// </summary>
		public bool membersLoaded = false;
		public bool policiesLoaded = false;
		public bool rolesLoaded = false;
		public bool auditsLoaded = false;
		
		public object tag = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		public AccountSystem()
		{
			// Each set calls the Attach method when an entity is added and the Detach method when
			// it is removed, keeping the child's back-reference to this account in step.
			this._members = new EntitySet<Accessor>(new Action<Accessor>(this.AttachMember), new Action<Accessor>(this.DetachMember));
			this._policies = new EntitySet<AccessRole2>(new Action<AccessRole2>(this.AttachPolicy), new Action<AccessRole2>(this.DetachPolicy));
			this._roles = new EntitySet<GlobalIdentity>(new Action<GlobalIdentity>(this.AttachRole), new Action<GlobalIdentity>(this.DetachRole));
			this._audits = new EntitySet<SecurityStorage2>(new Action<SecurityStorage2>(this.AttachAudit), new Action<SecurityStorage2>(this.DetachAudit));
			OnCreated();
		}

		/// <summary>
		/// The UniqueIdentifier primary key held as a string; every child association joins on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccountSysID]", Storage="_key", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Key
		{
			get
			{
				return this._key;
			}
			set
			{
				if ((this._key != value))
				{
					this.NotifyPropertyChanging();
					this._key = value;
					this.NotifyPropertyChanged("Key");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[SystemName]", Storage="_label", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				if ((this._label != value))
				{
					this.NotifyPropertyChanging();
					this._label = value;
					this.NotifyPropertyChanged("Label");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1272659930", Storage="_members", OtherKey="RecordName", ThisKey="Key")]
		public EntitySet<Accessor> Members
		{
			get
			{
				if ((this.membersLoaded == false))
				{
					// The flag is set before loading so a read of Members during the load returns
					// the set without starting a second load.
					this.membersLoaded = true;
					this.LoadMembers(this, this._members, "_1518706716");
				}
				return this._members;
			}
			set
			{
				// Assign replaces the set's contents, so the Attach and Detach callbacks run for
				// the entities added and removed.
				this._members.Assign(value);
			}
		}

		private void AttachMember(Accessor entity)
		{
			this.NotifyPropertyChanging();
			// Points the member's back-reference at this account; DetachMember clears it.
			entity.OwnerAccount = this;
		}
		
		private void DetachMember(Accessor entity)
		{
			this.NotifyPropertyChanging();
			entity.OwnerAccount = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__924540772", Storage="_policies", OtherKey="AccountSysId", ThisKey="Key")]
		public EntitySet<AccessRole2> Policies
		{
			get
			{
				if ((this.policiesLoaded == false))
				{
					this.policiesLoaded = true;
					this.LoadPolicies(this, this._policies, "_1006520573");
				}
				return this._policies;
			}
			set
			{
				this._policies.Assign(value);
			}
		}

		private void AttachPolicy(AccessRole2 entity)
		{
			this.NotifyPropertyChanging();
			entity.Account = this;
		}
		
		private void DetachPolicy(AccessRole2 entity)
		{
			this.NotifyPropertyChanging();
			entity.Account = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__771187422", Storage="_roles", OtherKey="AccountSysId", ThisKey="Key")]
		public EntitySet<GlobalIdentity> Roles
		{
			get
			{
				if ((this.rolesLoaded == false))
				{
					this.rolesLoaded = true;
					this.LoadRoles(this, this._roles, "__2078841686");
				}
				return this._roles;
			}
			set
			{
				this._roles.Assign(value);
			}
		}

		private void AttachRole(GlobalIdentity entity)
		{
			this.NotifyPropertyChanging();
			entity.Account = this;
		}
		
		private void DetachRole(GlobalIdentity entity)
		{
			this.NotifyPropertyChanging();
			entity.Account = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__648152367", Storage="_audits", OtherKey="AccountSystemId", ThisKey="Key")]
		public EntitySet<SecurityStorage2> Audits
		{
			get
			{
				if ((this.auditsLoaded == false))
				{
					this.auditsLoaded = true;
					this.LoadAudits(this, this._audits, "__1868864390");
				}
				return this._audits;
			}
			set
			{
				this._audits.Assign(value);
			}
		}

		private void AttachAudit(SecurityStorage2 entity)
		{
			this.NotifyPropertyChanging();
			entity.AccountSystem = this;
		}
		
		private void DetachAudit(SecurityStorage2 entity)
		{
			this.NotifyPropertyChanging();
			entity.AccountSystem = null;
		}

		
		public bool IsPartial
		{
			get { return false; }
		}

		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void NotifyPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void NotifyPropertyChanged(string propertyName)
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
				// Key must be set first, since ToString is called on the field directly.
				return this._key.ToString();
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// An account system has no parent associations, so this is an empty array, cached
				// like Children.
				if (_parents == null)
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					_parents = temp.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null)
					_parents = null;
			}
		}
		public override ScriptibleEntity[] Children
		{
			get
			{
				// Reading the four collections here triggers any pending lazy loads; the array is
				// kept, in the order members, policies, roles, audits, until set to null.
				if (_children == null)
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					foreach (Accessor member in this.Members)
						temp.Add(member);
					foreach (AccessRole2 policy in this.Policies)
						temp.Add(policy);
					foreach (GlobalIdentity role in this.Roles)
						temp.Add(role);
					foreach (SecurityStorage2 audit in this.Audits)
						temp.Add(audit);
					_children = temp.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null)
					_children = null;
			}
		}
		
		/// <summary>
		/// Nothing to detach: the entity has no parent associations.
		/// </summary>
		public override void   DetachFromParents() {	}
		private System.WeakReference _copyCacheRef = null;
		public AccountSystem2 CopyCache
		{
			get
			{
				return _copyCacheRef == null ? null : 
						_copyCacheRef.Target as AccountSystem2;
			}
			set
			{
				_copyCacheRef = new System.WeakReference(value);
			}
		}
		public AccountSystem2 CreateCopy(bool keepLinks)
		{
			AccountSystem2 copy = new AccountSystem2();
			CopyTo(copy, keepLinks);
			return copy;
		}
		public void CopyTo(AccountSystem2 target, bool keepLinks)
		{
			// Base state and the two columns are copied before the children, which are copied
			// collection by collection.
			this.CopyBaseStateTo(target);
			target.Key = Key;
			target.Label = Label;

			// The loop runs over a snapshot, so the set itself may change when a child detaches
			// from its parents without affecting the enumeration.
			foreach (FileSystemVShellDB.Accessor item in Members.ToArray())
			{
				AccessIdentity tempChild;
				// A child is copied on its first visit and the copy stored on it; later visits by
				// other parents reuse that copy, so a shared child appears once in the copied
				// graph.
				if (item.IsVisited == false)
				{
					tempChild = item.CreateCopy(keepLinks);
					item.CopyReference = tempChild;
					item.IsVisited = true;
				}
				else
					tempChild = item.CopyReference;
				target.AccessIdentities.Add(tempChild);
				// Example: a child with two parents is copied by the first, reaching count 1, and
				// reused by the second, reaching count 2, which equals Parents.Length; without
				// keepLinks it is then detached.
				item.visitCount++;
				if (!keepLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			// Policies, roles and audits follow the same visit, reuse and detach rule, each
			// storing its copy in its own property.
			foreach (FileSystemVShellDB.AccessRole2 item in Policies.ToArray())
			{
				AccessRole tempChild;
				if (item.IsVisited == false)
				{
					tempChild = item.CreateCopy(keepLinks);
					item.Copy = tempChild;
					item.IsVisited = true;
				}
				else
					tempChild = item.Copy;
				target.AccessRoles.Add(tempChild);
				item.visitCount++;
				if (!keepLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileSystemVShellDB.GlobalIdentity item in Roles.ToArray())
			{
				GlobalIdentity2 tempChild;
				if (item.IsVisited == false)
				{
					tempChild = item.CreateCopy(keepLinks);
					item.CachedCopy = tempChild;
					item.IsVisited = true;
				}
				else
					tempChild = item.CachedCopy;
				target.GlobalIdentities.Add(tempChild);
				item.visitCount++;
				if (!keepLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileSystemVShellDB.SecurityStorage2 item in Audits.ToArray())
			{
				SecurityStorage tempChild;
				if (item.IsVisited == false)
				{
					tempChild = item.CreateCopy(keepLinks);
					item.WeakCopy = tempChild;
					item.IsVisited = true;
				}
				else
					tempChild = item.WeakCopy;
				target.SecurityStorages.Add(tempChild);
				item.visitCount++;
				if (!keepLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			
			 
		}
	}
}
