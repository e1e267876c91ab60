/*
 * Maps rows of the Access.[AccessRole] table to a LINQ to SQL entity that raises change
 * notifications, links to one AccountSystem through the AccountSysId key, and holds a set of
 * LockRecord members. On the first read of Members, an optional parentHandler may supply records,
 * which are then passed to a static context event. CopyTo builds an AccessRole from this role and
 * shares member copies across parents through per-member visit flags. EntityChangeHandler3 is an
 * abstract base whose hooks do nothing until overridden.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	#region Entities

	/// <summary>
	/// Maps the class to the table; the Column and Association attributes below map the properties.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccessRole]")]
	public class AccessRole2 : AccessRoleBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, so each PropertyChanging event raised
		/// here names no property.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(global::System.String.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChanging;

		/// <summary>
		/// The add and remove accessors take no lock. Each reads the current delegate, builds a new
		/// combined one, and publishes it with CompareExchange. If another thread changed the field
		/// in between, the exchange returns that newer value and the loop retries with it.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler y;
				do 
				{
					y = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler) global::System.Delegate.Combine(y, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref propertyChanging, h2, y);
				} while ((object)h != (object)y);
			}
			// Same retry loop as add, but it builds the new delegate with Delegate.Remove.
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler h = propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler y;
				do 
				{
					y = h;
					global::System.ComponentModel.PropertyChangingEventHandler h2 = (global::System.ComponentModel.PropertyChangingEventHandler) global::System.Delegate.Remove(y, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref propertyChanging, h2, y);
				} while ((object)h != (object)y);
			}
		}
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Same lock-free pattern as PropertyChanging, applied to the PropertyChanged handler
		/// field.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler y;
				do 
				{
					y = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler) global::System.Delegate.Combine(y, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, h2, y);
				} while ((object)h != (object)y);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h = propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler y;
				do 
				{
					y = h;
					global::System.ComponentModel.PropertyChangedEventHandler h2 = (global::System.ComponentModel.PropertyChangedEventHandler) global::System.Delegate.Remove(y, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, h2, y);
				} while ((object)h != (object)y);
			}
		}
		
		/// <summary>
		/// Each mapped setter calls this before writing the field, with the shared empty args.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Runs last in the constructor, after _members exists, so the static hook receives a fully
		/// wired entity.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseUserChange(this);
		}

		/// <summary>
		/// With no parentHandler, or when the handler adds nothing to changes, this method does
		/// nothing visible.
		/// </summary>
		private void OnMembersChanging(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<LockRecord> entities, string propertyName)
		{
			global::System.Collections.Generic.List<LockRecord> changes = new global::System.Collections.Generic.List<LockRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.parentHandler != null))
			this.parentHandler.OnLockRecordsLoading(this, entities, changes, ref result);
			if ((result != HandlingResult.Handled))
			{
				global::System.Collections.Generic.List<LockRecord> current = new global::System.Collections.Generic.List<LockRecord>(entities);
			}
			// Only records the handler put into changes are announced, and IsDataInitializing is
			// cleared on each of them afterwards.
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType23List(this, changes, propertyName, out handled);
				foreach (LockRecord e in changes)
				e.IsDataInitializing = false;
			}
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The key is the RoleId string, so a null RoleId throws here.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.RoleId.ToString();
			}
		}

		/// <summary>
		/// This handler is consulted only when Members is first read.
		/// </summary>
		public EntityAssociationBase parentHandler = null;

		public object tag = null;

		/// <summary>
		/// Setting this back to false makes the next Members read run the load hook again.
		/// </summary>
		public bool membersLoaded = false;

		/// <summary>
		/// These caches are filled on first read and are not refreshed when Account or Members
		/// change; assign null to clear them.
		/// </summary>
		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		/// <summary>
		/// A weak reference, so a recorded copy can still be garbage-collected.
		/// </summary>
		private global::System.WeakReference copyReference = null;

		public AccessRole2()
		{
			this._account = default(global::System.Data.Linq.EntityRef<AccountSystem>);
			// The callbacks make adding to or removing from Members set or clear the record's
			// RoleRef.
			this._members = new global::System.Data.Linq.EntitySet<LockRecord>(new global::System.Action<LockRecord>(this.AttachMember), new global::System.Action<LockRecord>(this.DetachMember));
			this.OnCreated();
		}

		private global::System.Data.Linq.EntityRef<AccountSystem> _account;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RoleID]", Storage="_roleId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string RoleId
		{
			get
			{
				return this._roleId;
			}
			set
			{
				// String comparison is by value, so assigning an equal string raises no events.
				if ((this._roleId != value))
				{
					this.RaisePropertyChanging();
					this._roleId = value;
					this.RaisePropertyChanged("RoleId");
				}
			}
		}
		
		private string _roleId;
		
		/// <summary>
		/// Holds the foreign key that the Account association uses through ThisKey.
		/// </summary>
		private global::System.Data.Linq.Link<string> _accountSysId;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccountSysID]", Storage="_accountSysId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AccountSysId
		{
			get
			{
				return this._accountSysId.Value;
			}
			set
			{
				if ((this._accountSysId.Value != value))
				{
					// While Account is loaded or assigned, the key cannot be set directly and this
					// throws; change it through Account instead.
					if (this._account.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._accountSysId.Value = value;
					this.RaisePropertyChanged("AccountSysId");
				}
			}
		}
		
		private string _roleName;
		
		private global::System.Data.Linq.EntitySet<LockRecord> _members;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RoleName]", Storage="_roleName", DbType="NVarChar(50) NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string RoleName
		{
			get
			{
				return this._roleName;
			}
			set
			{
				if ((this._roleName != value))
				{
					this.RaisePropertyChanging();
					this._roleName = value;
					this.RaisePropertyChanged("RoleName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1207738020", Storage="_account", ThisKey="AccountSysId", OtherKey="Key", IsForeignKey=true)]
		public AccountSystem Account
		{
			get
			{
				return this._account.Entity;
			}
			set
			{
				AccountSystem previousValue = this._account.Entity;
				// The setter also runs when the value is unchanged but nothing has been loaded or
				// assigned yet. For example, the first assignment of null still marks the
				// reference as assigned.
				if (((previousValue != value) 
							|| (this._account.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old account's Policies is changed,
						// so code reached from that removal reads a null Account.
						this._account.Entity = null;
						previousValue.Policies.Remove(this);
					}
					this._account.Entity = value;
					if ((value != null))
					{
						value.Policies.Add(this);
						// The key is written to the link directly because the AccountSysId setter
						// would throw once _account holds an assigned value.
						this._accountSysId.Value = value.Key;
					}
					else
					{
						this._accountSysId.Value = default(string);
					}
					this.RaisePropertyChanged("Account");
				}
			}
		}
		
		public override NamedEntity ParentLink
		{
			get
			{
				return this.Account;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__337089129", Storage="_members", OtherKey="RoleId", ThisKey="RoleId")]
		public global::System.Data.Linq.EntitySet<LockRecord> Members
		{
			get
			{
				// The hook runs once, passing a fixed property-name string; later reads return the
				// set without calling it.
				if ((this.membersLoaded == false))
				{
					this.membersLoaded = true;
					this.OnMembersChanging(this, this._members, "_1661460496");
				}
				return this._members;
			}
			set
			{
				// Assign replaces the set's contents, which fires AttachMember or DetachMember for
				// each record.
				this._members.Assign(value);
			}
		}
		
		private void AttachMember(LockRecord entity)
		{
			this.RaisePropertyChanging();
			entity.RoleRef = this;
		}
		
		private void DetachMember(LockRecord entity)
		{
			this.RaisePropertyChanging();
			entity.RoleRef = null;
		}

		/// <summary>
		/// Returns an array of zero or one element, depending on whether Account is set when the
		/// cache is built.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.Account != null))
					list.Add((ScriptibleEntity) this.Account);
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				// Non-null values are ignored; only null clears the cache.
				if ((value == null))
				this.parents = null;
			}
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					// Enumerating Members here triggers the first-load hook if it has not run yet.
					foreach (LockRecord e in this.Members)
					list.Add((ScriptibleEntity) e);
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null))
				this.children = null;
			}
		}

		public override void DetachFromParents()
		{
			// Goes through the Account setter, so the role leaves the old account's Policies and
			// the key becomes null.
			this.Account = null;
		}
		
		public AccessRole Copy
		{
			get
			{
				// Returns null if no copy was set, if it was collected, or if the target is not an
				// AccessRole.
				return this.copyReference == null ? null : this.copyReference.Target as AccessRole;
			}
			set
			{
				this.copyReference = new global::System.WeakReference(value);
			}
		}

		public AccessRole CreateCopy(bool preserveParents)
		{
			AccessRole copy = new AccessRole();
			this.CopyTo(copy, preserveParents);
			return copy;
		}

		public void CopyTo(AccessRole target, bool preserveParents)
		{
			this.CopyBaseStateTo(target);
			target.RoleId = this.RoleId;
			target.AccountSysId = this.AccountSysId;
			target.RoleName = this.RoleName;
			// The loop runs over a snapshot, so changes to Members while members are detached do
			// not disturb it.
			LockRecord[] tempList = global::System.Linq.Enumerable.ToArray(this.Members);
			foreach (LockRecord member in tempList)
			{
				FolderEntryAccess tempEnity;
				// A member reachable from several parents is copied once, and later visits reuse
				// that copy. For a member with two parents, the first visit copies it (visitCount
				// becomes 1) and the second reuses the copy (visitCount becomes 2).
				if (!member.IsVisited)
				{
					tempEnity = member.CreateCopy(preserveParents);
					member.EntityCopy = tempEnity;
					member.IsVisited = true;
				}
				else
				{
					tempEnity = member.EntityCopy;
				}
				target.FolderEntries.Add(tempEnity);
				member.visitCount = (member.visitCount + 1);
				// Detaching waits until visitCount equals the member's parent count, so every
				// parent has taken the shared copy first. In the two-parent example, detaching
				// happens on the second visit.
				if (((preserveParents == false) && (member.visitCount == member.Parents.Length)))
				member.DetachFromParents();
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Subclasses override only the hooks they need; the defaults leave both changes and result
	/// untouched.
	/// </summary>
	public abstract class EntityChangeHandler3
	{
		
		public virtual void ProcessMemberChanges(DocumentRecord entity, global::System.Data.Linq.EntitySet<AccessSecurityDomain> entities, global::System.Collections.Generic.List<AccessSecurityDomain> changes, ref HandlingResult result)
		{
		}

		public virtual void ProcessMembersChanging(DocumentRecord entity, global::System.Data.Linq.EntitySet<LockRecord> entities, global::System.Collections.Generic.List<LockRecord> changes, ref HandlingResult result)
		{
		}

		protected EntityChangeHandler3()
		{
		}
	}
}
#pragma warning restore 1591
