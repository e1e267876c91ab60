/*
 * Maps a row of the FileSys.[FolderEntryAccount] table for LINQ to SQL: a primary key, two foreign
 * keys and a base path. Each column setter raises PropertyChanging before and PropertyChanged
 * after a real change, which is how LINQ to SQL change tracking learns of edits. Each foreign key
 * can be written as a raw key or through its reference property. Once the reference is loaded or
 * assigned, only the reference may change the key, and the reference setter keeps the parent's
 * child collection and the key in step. Parents caches the present parents for traversal, and
 * CreateCopy/CopyTo copy the column values into a MountRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FolderEntryAccount]")]
	public class FolderEntryAccount2 : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccountBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// raise, so handlers are not told which property is about to change and no args object is
		/// allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		/// <summary>
		/// Parent for the AccountId key; its HasLoadedOrAssignedValue decides whether AccountId may
		/// still be set directly.
		/// </summary>
		private EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2> _entryRef;

		/// <summary>
		/// Parent for the EntryId key, guarding the EntryId setter in the same way.
		/// </summary>
		private EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord> _parentFolderRef;

		private string _assocId;

		private global::System.Data.Linq.Link<string> _accountId;
		
		private global::System.Data.Linq.Link<string> _entryId;
		
		private string _basePath;

		/// <summary>
		/// Passes each new instance to a static hook on FileSystemVShellDataContext; it is called
		/// last in the constructor, after both references are initialized.
		/// </summary>
		private void OnCreated()
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType25Single(this);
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
				// Lock-free add: combine against a snapshot of the handler field and publish it
				// with CompareExchange. If another thread changed the field in between, the
				// returned value differs from the snapshot and the loop retries with the fresh
				// value, so no subscription is lost.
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
					// Same retry loop as add, using Delegate.Remove; removing a handler that was
					// never added leaves the delegate unchanged.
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
			// The field is read once into a local, so a concurrent unsubscribe between the null
			// check and the call cannot leave a null delegate to invoke.
			System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((h != null))
			{
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				// AssocId must be non-null before this is read, since ToString is called on it
				// directly.
				return this.AssocId.ToString();
			}
		}

		public FolderEntryAccount2()
		{
			this._entryRef = default(EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2>);
			this._parentFolderRef = default(EntityRef<global::GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord>);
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
				// Strings compare by value here, so assigning an equal key raises no events and
				// leaves change tracking untouched.
				if ((this._assocId != value))
				{
					this.RaisePropertyChanging();
					this._assocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccountID]", Storage="_accountId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AccountId
		{
			get
			{
				return this._accountId.Value;
			}
			set
			{
				if ((this._accountId.Value != value))
				{
					// While EntryRef is loaded or assigned, this key is fixed here. Set EntryRef
					// instead, which writes the link directly.
					if (this._entryRef.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging fires before the write so a tracker can capture the old
					// state; PropertyChanged fires after and names the property.
					this.RaisePropertyChanging();
					this._accountId.Value = value;
					this.RaisePropertyChanged("AccountId");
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
					// While ParentFolderRef is loaded or assigned, EntryId can change only through
					// ParentFolderRef; a direct write of a different value throws here.
					if (this._parentFolderRef.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._entryId.Value = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[BasePath]", Storage="_basePath", DbType="NVarChar(150) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string BasePath
		{
			get
			{
				return this._basePath;
			}
			set
			{
				if ((this._basePath != value))
				{
					this.RaisePropertyChanging();
					this._basePath = value;
					this.RaisePropertyChanged("BasePath");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_75575585", Storage="_entryRef", ThisKey="AccountId", OtherKey="AccountID", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2 EntryRef
		{
			get
			{
				return this._entryRef.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2 previousValue = this._entryRef.Entity;
				// Runs when the entity differs, or when the reference has not been loaded or
				// assigned yet. That way a first assignment, even of null, still marks the
				// reference assigned and writes the key.
				if ((((object)previousValue != (object)value) || (this._entryRef.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						// Detach from the old parent on both sides first: clear the reference,
						// then remove this row from the old account's FolderEntries.
						this._entryRef.Entity = null;
						previousValue.FolderEntries.Remove(this);
					}
					this._entryRef.Entity = value;
					if ((value != null))
					{
						// Attach on both sides, then copy the parent's key straight into the link
						// field, bypassing the AccountId setter, so neither its exception nor an
						// AccountId notification occurs. Example: moving from account A to account
						// B removes this row from A.FolderEntries, adds it to B.FolderEntries and
						// leaves AccountId equal to B.AccountID.
						value.FolderEntries.Add(this);
						this._accountId.Value = value.AccountID;
					}
					else
					{
						this._accountId.Value = null;
					}
					this.RaisePropertyChanged("EntryRef");
				}
			}
		}
		
		/// <summary>
		/// Exposes EntryRef through the base-class type; read-only.
		/// </summary>
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountBase EntryLink
		{
			get
			{
				return this.EntryRef;
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1299249384", Storage="_parentFolderRef", ThisKey="EntryId", OtherKey="LinkId", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord ParentFolderRef
		{
			get
			{
				return this._parentFolderRef.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord previousValue = this._parentFolderRef.Entity;
				if ((((object)previousValue != (object)value) || (this._parentFolderRef.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						this._parentFolderRef.Entity = null;
						previousValue.EntryLinks.Remove(this);
					}
					this._parentFolderRef.Entity = value;
					if ((value != null))
					{
						value.EntryLinks.Add(this);
						// Mirrors EntryRef: the key becomes the new folder's LinkId, written
						// straight to the link field.
						this._entryId.Value = value.LinkId;
					}
					else
					{
						this._entryId.Value = null;
					}
					this.RaisePropertyChanged("ParentFolderRef");
				}
			}
		}
		
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderLinkBase ParentFolderLink
		{
			get
			{
				return this.ParentFolderRef;
			}
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				// Built on first read and cached; later changes to EntryRef or ParentFolderRef are
				// reflected only after Parents is set to null.
				if ((this._parents == null))
				{
					List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> h = new List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					if ((this.EntryRef != null))
					{
						h.Add(this.EntryRef);
					}
					if ((this.ParentFolderRef != null))
					{
						h.Add(this.ParentFolderRef);
					}
					// Order is EntryRef then ParentFolderRef, with unset ones skipped, so the
					// array holds zero to two entries; with only an account present it has one
					// element.
					this._parents = h.ToArray();
				}
				return this._parents;
			}
			set
			{
				// Only null is acted on, dropping the cache so the next read rebuilds it; any
				// non-null array is ignored.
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
		/// Each reference is cleared through its setter, which removes this row from that parent's
		/// child collection and nulls the matching key.
		/// </summary>
		public override void DetachFromParents()
		{
			this.EntryRef = null;
			this.ParentFolderRef = null;
		}

		public object Payload;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak, so remembering a copy here does not keep it alive. The getter returns null if none
		/// was set, if the copy was collected, or if the target is not a MountRecord.
		/// </summary>
		private WeakReference _entityCopyReference;

		public MountRecord EntityCopy
		{
			get
			{
				if ((this._entityCopyReference == null))
				{
					return null;
				}
				return (this._entityCopyReference.Target as MountRecord);
			}
			set
			{
				// A new weak reference replaces the old one on every set, including a set to null.
				this._entityCopyReference = new WeakReference(value);
			}
		}
		
		public MountRecord CreateCopy(bool deepCopy)
		{
			MountRecord copy = new MountRecord();
			this.CopyTo(copy, deepCopy);
			return copy;
		}
		
		public void CopyTo(MountRecord target, bool deepCopy)
		{
			// Base-class state first, then the four mapped column values; only key values are
			// copied, not the EntryRef or ParentFolderRef objects.
			this.CopyBaseStateTo(target);
			target.AssocId = this.AssocId;
			target.AccountId = this.AccountId;
			target.EntryId = this.EntryId;
			target.BasePath = this.BasePath;
		}
	}
}
