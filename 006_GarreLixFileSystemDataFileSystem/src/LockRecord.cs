/*
 * Maps a row of the FileSys.[FolderEntryAccess] table for LINQ to SQL: a primary key, an
 * IsNotDisabled bit and three foreign keys (AccessId to a DocumentRecord, EntryId to a
 * FolderEntry2, and a nullable RoleId to an AccessRole2). Every column setter raises
 * PropertyChanging then PropertyChanged, and only when the value really changes. Each foreign key
 * has a matching reference property. Setting that property moves this row between the parents'
 * child collections and writes the key. Once a reference is loaded or assigned, its raw key setter
 * refuses new values. Parents gathers whichever parents are present, DetachFromParents unlinks all
 * three, and CreateCopy/CopyTo copy the column values into a FolderEntryAccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FolderEntryAccess]")]
	public class LockRecord : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccessBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty name: every PropertyChanging raise reuses it, so the name of
		/// the property about to change is never passed.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		/// <summary>
		/// Parent for RoleId; its loaded-or-assigned state locks the RoleId setter.
		/// </summary>
		private EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole2> _roleRef;

		/// <summary>
		/// Parent for AccessId, a DocumentRecord joined on its RecordId.
		/// </summary>
		private EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord> _accountRef;

		/// <summary>
		/// Parent for EntryId, a FolderEntry2 joined on its Name.
		/// </summary>
		private EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2> _folderRef;

		private string _assocId;

		private global::System.Data.Linq.Link<string> _accessId;
		
		private global::System.Data.Linq.Link<string> _entryId;
		
		private global::System.Data.Linq.Link<string> _roleId;

		private bool _isNotDisabled;

		/// <summary>
		/// Called at the end of the constructor, after all three references are initialized, to
		/// hand the new row to a static hook on FileSystemVShellDataContext.
		/// </summary>
		private void OnCreated()
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType23Single(this);
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Compare-and-swap loop: build the combined delegate from a snapshot and publish
				// it only if the field still holds that snapshot; otherwise retry with the value
				// another thread stored.
				System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				System.ComponentModel.PropertyChangingEventHandler k;
				do
				{
					k = h;
					System.ComponentModel.PropertyChangingEventHandler l = (System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(k, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, l, k);
				}
				while ((object)h != (object)k);
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
				System.ComponentModel.PropertyChangingEventHandler k;
				do
				{
					k = h;
					// Removal uses the same loop, so concurrent adds and removes on either event
					// cannot overwrite each other.
					System.ComponentModel.PropertyChangingEventHandler l = (System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(k, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, l, k);
				}
				while ((object)h != (object)k);
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler k;
				do
				{
					k = h;
					System.ComponentModel.PropertyChangedEventHandler l = (System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(k, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, l, k);
				}
				while ((object)h != (object)k);
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler k;
				do
				{
					k = h;
					System.ComponentModel.PropertyChangedEventHandler l = (System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(k, value);
					h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, l, k);
				}
				while ((object)h != (object)k);
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			// A local copy of the handler keeps the null check and the invocation on the same
			// delegate, even if a handler is removed meanwhile.
			System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((h != null))
			{
				// Unlike PropertyChanging, each raise here gets a new args object carrying the
				// changed property's name.
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				// Requires AssocId to be non-null, since ToString is called on it.
				return this.AssocId.ToString();
			}
		}

		public LockRecord()
		{
			this._roleRef = default(EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole2>);
			this._accountRef = default(EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord>);
			this._folderRef = default(EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2>);
			this.OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocID]", Storage="_assocId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId
		{
			get
			{
				return this._assocId;
			}
			set
			{
				// Strings compare by value, so re-assigning the current key is a no-op with no
				// events.
				if ((this._assocId != value))
				{
					this.RaisePropertyChanging();
					this._assocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccessID]", Storage="_accessId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AccessId
		{
			get
			{
				return this._accessId.Value;
			}
			set
			{
				if ((this._accessId.Value != value))
				{
					// While AccountRef is loaded or assigned, this key is fixed here. To point the
					// row at another account, set AccountRef, which writes the link directly and
					// skips this check.
					if (this._accountRef.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._accessId.Value = value;
					this.RaisePropertyChanged("AccessId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntryID]", Storage="_entryId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string EntryId
		{
			get
			{
				return this._entryId.Value;
			}
			set
			{
				if ((this._entryId.Value != value))
				{
					// Same rule as AccessId: while FolderRef is loaded or assigned, change the folder
					// through FolderRef.
					if (this._folderRef.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._entryId.Value = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}

		/// <summary>
		/// This key column is nullable; setting RoleRef to null stores null here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RoleID]", Storage="_roleId", DbType="UniqueIdentifier NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string RoleId
		{
			get
			{
				return this._roleId.Value;
			}
			set
			{
				if ((this._roleId.Value != value))
				{
					// Same guard as the other keys: with RoleRef loaded or assigned, a differing
					// value throws, so change the role through RoleRef instead.
					if (this._roleRef.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._roleId.Value = value;
					this.RaisePropertyChanged("RoleId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IsNotDisabled]", Storage="_isNotDisabled", DbType="Bit NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override bool IsNotDisabled
		{
			get
			{
				return this._isNotDisabled;
			}
			set
			{
				// Bool columns follow the same change-only pattern; writing the current value
				// raises nothing.
				if ((this._isNotDisabled != value))
				{
					this.RaisePropertyChanging();
					this._isNotDisabled = value;
					this.RaisePropertyChanged("IsNotDisabled");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1337812561", Storage="_roleRef", ThisKey="RoleId", OtherKey="RoleId", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole2 RoleRef
		{
			get
			{
				return this._roleRef.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole2 previousValue = this._roleRef.Entity;
				// Proceeds when a different role is given, or when the reference was never loaded
				// or assigned, so even a first assignment of null records the reference as
				// assigned.
				if ((((object)previousValue != (object)value) || (this._roleRef.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						// The old role loses this row first: the reference is cleared, then this
						// row is removed from its Members.
						this._roleRef.Entity = null;
						previousValue.Members.Remove(this);
					}
					this._roleRef.Entity = value;
					if ((value != null))
					{
						// The new role gains this row in Members, and its RoleId is copied into
						// the link field directly, skipping the RoleId setter's guard and its
						// notification. Example: switching from role R1 to R2 leaves R1.Members
						// without this row, puts it in R2.Members, and sets RoleId equal to
						// R2.RoleId.
						value.Members.Add(this);
						this._roleId.Value = value.RoleId;
					}
					else
					{
						this._roleId.Value = null;
					}
					this.RaisePropertyChanged("RoleRef");
				}
			}
		}
		
		/// <summary>
		/// Read-only view of RoleRef typed as the base class.
		/// </summary>
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRoleBase RoleLink
		{
			get
			{
				return this.RoleRef;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1085034102", Storage="_accountRef", ThisKey="AccessId", OtherKey="RecordId", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord AccountRef
		{
			get
			{
				return this._accountRef.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord previousValue = this._accountRef.Entity;
				if ((((object)previousValue != (object)value) || (this._accountRef.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._accountRef.Entity = null;
						// The document side keeps these rows in OtherEntries.
						previousValue.OtherEntries.Remove(this);
					}
					this._accountRef.Entity = value;
					if ((value != null))
					{
						value.OtherEntries.Add(this);
						// AccessId takes the new parent's RecordId, written to the link field
						// without going through the AccessId setter.
						this._accessId.Value = value.RecordId;
					}
					else
					{
						this._accessId.Value = null;
					}
					this.RaisePropertyChanged("AccountRef");
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecordBase AccountLink
		{
			get
			{
				return this.AccountRef;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_849115491", Storage="_folderRef", ThisKey="EntryId", OtherKey="Name", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 FolderRef
		{
			get
			{
				return this._folderRef.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 previousValue = this._folderRef.Entity;
				if ((((object)previousValue != (object)value) || (this._folderRef.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._folderRef.Entity = null;
						previousValue.Histories.Remove(this);
					}
					this._folderRef.Entity = value;
					if ((value != null))
					{
						value.Histories.Add(this);
						// EntryId takes the folder's Name, the association's OtherKey, and this
						// row joins the folder's Histories.
						this._entryId.Value = value.Name;
					}
					else
					{
						this._entryId.Value = null;
					}
					this.RaisePropertyChanged("FolderRef");
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase FolderLink
		{
			get
			{
				return this.FolderRef;
			}
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				// Computed once and cached; assigning any of the three references afterwards
				// leaves the cached array as it is until Parents is set to null.
				if ((this._parents == null))
				{
					List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> h = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					if ((this.RoleRef != null))
					{
						h.Add(this.RoleRef);
					}
					if ((this.AccountRef != null))
					{
						h.Add(this.AccountRef);
					}
					if ((this.FolderRef != null))
					{
						h.Add(this.FolderRef);
					}
					// Order is role, account, folder, with absent ones left out, so the array has
					// zero to three entries; with only AccountRef and FolderRef set it is
					// [account, folder].
					this._parents = h.ToArray();
				}
				return this._parents;
			}
			set
			{
				// Non-null values are ignored; null only clears the cache.
				if ((value == null))
				{
					this._parents = null;
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> h = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					this._children = h.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}

		/// <summary>
		/// Each setter call removes this row from that parent's collection and nulls its key; the
		/// role, account and folder are detached in that order.
		/// </summary>
		public override void DetachFromParents()
		{
			this.RoleRef = null;
			this.AccountRef = null;
			this.FolderRef = null;
		}

		public object Payload;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak, so the remembered copy may be garbage-collected; EntityCopy then reads as null.
		/// </summary>
		private WeakReference _entityCopyReference;

		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess EntityCopy
		{
			get
			{
				if ((this._entityCopyReference == null))
				{
					return null;
				}
				// Also null when the target was collected or is not a FolderEntryAccess.
				return (this._entityCopyReference.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess);
			}
			set
			{
				this._entityCopyReference = new WeakReference(value);
			}
		}
		
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess CreateCopy(bool deepCopy)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess copy = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess();
			this.CopyTo(copy, deepCopy);
			return copy;
		}
		
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccess target, bool deepCopy)
		{
			// Copies base state, then all five column values; the three parent references
			// themselves are not carried over, only their keys.
			this.CopyBaseStateTo(target);
			target.AssocId = this.AssocId;
			target.AccessId = this.AccessId;
			target.EntryId = this.EntryId;
			target.RoleId = this.RoleId;
			target.IsNotDisabled = this.IsNotDisabled;
		}
	}
}
