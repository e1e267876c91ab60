/*
 * Maps two LINQ to SQL tables, a context row and its entry rows, as entities with change
 * notification, lazy-load hooks and deep copying into other entity types. ApplContext holds two
 * EntitySets whose attach and detach callbacks set each child's back-reference, while ApplEntry2
 * keeps its foreign-key string in step with its EntityRef so both sides of the association agree.
 * Parents and Children arrays are built on first read and reused until a caller assigns null.
 * CopyTo walks the children with IsVisited, a cached copy and visitCount so an entry reached more
 * than once is copied once, and with keepLinks false it detaches the source entry after its last
 * parent is visited. EntityChangeProcessor2 is an abstract base whose hooks are empty virtual
 * methods for subclasses to override.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Threading;
	using System;

	#pragma warning restore 1591

	#region Entities
	
	/// <summary>
	/// Context row keyed by Code; Entries and SecondaryEntries are its one-to-many sides, matched
	/// on ContextId and ApplicationContextId equal to Code.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[ApplContext]")]
	public class ApplContext : NamedEntity2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is sent with every changing notification; its property name is
		/// empty, so listeners learn only that this object is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing delegates for the two events, swapped lock-free by the custom add and remove
		/// accessors below.
		/// </summary>
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
		
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		private string _code;

		private string _label;

		/// <summary>
		/// Entries whose ContextId equals Code; the constructor wires callbacks that keep each
		/// entry's Context2 pointing back to this context.
		/// </summary>
		private EntitySet<ApplEntry2> _entries;

		private EntitySet<SecurityStorage2> _secondaryEntries;

		#region Extensibility Method Definitions
		/// <summary>
		/// Runs as the last constructor step, so whatever RaisePolicyChange triggers already sees
		/// both EntitySets created.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaisePolicyChange(this);
		}
		#endregion

		public ApplContext()
		{
			// Both sets must exist before OnCreated, because a handler reached from it may read
			// Entries or SecondaryEntries.
			this._entries = new EntitySet<ApplEntry2>(new Action<ApplEntry2>(this.attach_Entries), new Action<ApplEntry2>(this.detach_Entries));
			this._secondaryEntries = new EntitySet<SecurityStorage2>(new Action<SecurityStorage2>(this.attach_SecondaryEntries), new Action<SecurityStorage2>(this.detach_SecondaryEntries));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ContextID]", Storage="_code", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Code
		{
			get
			{
				return this._code;
			}
			set
			{
				// Assigning an equal value raises neither event; otherwise Changing fires before
				// the field is written and Changed after, the order LINQ to SQL change tracking
				// needs to capture the original value.
				if ((this._code != value))
				{
					this.SendPropertyChanging();
					this._code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.WhenChanged makes LINQ to SQL include this column in its concurrency check
		/// only when the value has been modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ContextName]", Storage="_label", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.SendPropertyChanging();
					this._label = value;
					this.SendPropertyChanged("Label");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__506401659", Storage="_entries", OtherKey="ContextId", ThisKey="Code")]
		public EntitySet<ApplEntry2> Entries
		{
			get
			{
				// The flag is set before the hook runs, so a read of Entries from inside
				// OnEntriesLoading returns the set without calling the hook again; because the
				// flag is public, resetting it to false makes the next read run the hook once
				// more.
				if ((this.entriesLoaded == false))
				{
					this.entriesLoaded = true;
					this.OnEntriesLoading(this, this._entries, "__99427874");
				}
				return this._entries;
			}
			set
			{
				// Assign replaces the set's contents through the EntitySet, so the detach and
				// attach callbacks run for the items it removes and adds.
				this._entries.Assign(value);
			}
		}
		
		/// <summary>
		/// Called by the EntitySet when an entry is added; setting Context2 also copies this
		/// context's Code into the entry's ContextId.
		/// </summary>
		private void attach_Entries(ApplEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.Context2 = this;
		}
		
		/// <summary>
		/// Called when an entry is removed; clearing Context2 also resets the entry's ContextId to
		/// null.
		/// </summary>
		private void detach_Entries(ApplEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.Context2 = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__74764940", Storage="_secondaryEntries", OtherKey="ApplicationContextId", ThisKey="Code")]
		public EntitySet<SecurityStorage2> SecondaryEntries
		{
			get
			{
				if ((this.secondaryEntriesLoaded == false))
				{
					this.secondaryEntriesLoaded = true;
					this.OnSecondaryEntriesLoading(this, this._secondaryEntries, "__1868864390");
				}
				return this._secondaryEntries;
			}
			set
			{
				this._secondaryEntries.Assign(value);
			}
		}
		
		/// <summary>
		/// Same role as attach_Entries for the secondary set: hands this context to the storage
		/// entity's ApplicationContext.
		/// </summary>
		private void attach_SecondaryEntries(SecurityStorage2 entity)
		{
			this.SendPropertyChanging();
			entity.ApplicationContext = this;
		}
		
		private void detach_SecondaryEntries(SecurityStorage2 entity)
		{
			this.SendPropertyChanging();
			entity.ApplicationContext = null;
		}

		// Base class abstract properties
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				// A context has no parents, so the cached array is always empty.
				if (this._parents == null)
				{
					var entityList = new List<ScriptibleEntity>();
					this._parents = entityList.ToArray();
				}
				return this._parents;
			}
			set
			{
				// Only null is accepted: it drops the cache so the next read rebuilds it; any
				// other assigned value is ignored.
				if (value == null) this._parents = null;
			}
		}
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				// Built once from Entries then SecondaryEntries, so the first read runs both
				// lazy-load hooks; later changes to either set are not reflected until Children is
				// assigned null.
				if (this._children == null)
				{
					var entityList = new List<ScriptibleEntity>();
					foreach (var child in this.Entries) entityList.Add(child);
					foreach (var child in this.SecondaryEntries) entityList.Add(child);
					this._children = entityList.ToArray();
				}
				return this._children;
			}
			set
			{
				if (value == null) this._children = null;
			}
		}
		/// <summary>
		/// Nothing to detach, since Parents is always empty for a context.
		/// </summary>
		public override void DetachFromParents()
		{
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Compare-and-swap loop: if another thread replaced the delegate between the read
				// and the exchange, CompareExchange returns that newer value and the combine is
				// retried, so no subscription is lost without taking a lock.
				PropertyChangingEventHandler h = this.propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)Delegate.Combine(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanging, h3, h2);
				} while ((object)h != (object)h2);
			}
			remove
			{
				// Same retry pattern as add, using Delegate.Remove.
				PropertyChangingEventHandler h = this.propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)Delegate.Remove(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanging, h3, h2);
				} while ((object)h != (object)h2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = this.propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)Delegate.Combine(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanged, h3, h2);
				} while ((object)h != (object)h2);
			}
			remove
			{
				PropertyChangedEventHandler h = this.propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)Delegate.Remove(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanged, h3, h2);
				} while ((object)h != (object)h2);
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Not read or written anywhere in this class.
		/// </summary>
		public object UserData = null;
		/// <summary>
		/// Public so callers can reset them and force the lazy-load hooks to run again on the next
		/// property read.
		/// </summary>
		public bool entriesLoaded = false;
		public bool secondaryEntriesLoaded = false;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak reference, so remembering the last copy does not keep that copy alive.
		/// </summary>
		private System.WeakReference _cachedCopyRef = null;

		public override string EntityKey
		{
			// Code is already a string, so this returns Code itself and throws
			// NullReferenceException while Code is null.
			get { return this.Code.ToString(); }
		}

		/// <summary>
		/// Optional; when null, the loading hooks have nothing to fill their change lists, so no
		/// batch event is raised.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityChangeHandler ChangeProcessor = null;

		public new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplContext2 CachedCopy
		{
			// Returns null when nothing was cached or the copy has been garbage-collected.
			get { return this._cachedCopyRef == null ? null : (global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplContext2)this._cachedCopyRef.Target; }
			set { this._cachedCopyRef = new System.WeakReference(value); }
		}
		
		/// <summary>
		/// Hides the base member and returns a fresh ApplContext2 filled by CopyTo.
		/// </summary>
		public new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplContext2 CreateCopy(bool keepLinks)
		{
			var r = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplContext2();
			this.CopyTo(r, keepLinks);
			return r;
		}
		
		/// <summary>
		/// Copies base state and scalar fields, then links a copy of each child into target. An
		/// entry reached a second time reuses its cached copy instead of being copied again.
		/// Example: an entry whose Parents has length 1, copied with keepLinks false: first visit
		/// creates and caches the copy, visitCount becomes 1, which equals 1, so DetachFromParents
		/// runs. IsVisited and visitCount are not reset here, so a later pass over the same
		/// entities reuses the earlier copies.
		/// </summary>
		public void CopyTo(ApplContext2 target, bool keepLinks)
		{
			this.CopyBaseStateTo(target);
			target.Code = this.Code;
			target.Label = this.Label;
			// ToArray takes a snapshot because DetachFromParents sets the entry's Context2 to
			// null, which removes it from this.Entries while the loop is still running.
			foreach (var child in this.Entries.ToArray())
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry newChild;
                if (!child.IsVisited)
                {
				    newChild = child.CreateCopy(keepLinks);
				    child.CachedCopy = newChild;
				    child.IsVisited = true;
                }
                else
                {
                    newChild = child.CachedCopy;
                }
				target.Entries.Add(newChild);
				child.visitCount++;
				if (!keepLinks && child.visitCount == child.Parents.Length)
				    child.DetachFromParents();
			}
			// Same visit logic for the secondary children, using WeakCopy as the cache and adding
			// the copies to target.SecurityEntries.
			foreach (var child in this.SecondaryEntries.ToArray())
			{
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage newChild;
                if (!child.IsVisited)
                {
				    newChild = child.CreateCopy(keepLinks);
				    child.WeakCopy = newChild;
				    child.IsVisited = true;
                }
                else
                {
                    newChild = child.WeakCopy;
                }
				target.SecurityEntries.Add(newChild);
				child.visitCount++;
				if (!keepLinks && child.visitCount == child.Parents.Length)
				    child.DetachFromParents();
			}
		}

		#region Required interface and event handdlers for lazy loading
		/// <summary>
		/// Always false: these entities stay editable.
		/// </summary>
		public bool IsReadOnly { get { return false; } }

		/// <summary>
		/// Runs on the first read of Entries. The ChangeProcessor may put entries into changes and
		/// set handleResult to Handled.
		/// </summary>
		void OnEntriesLoading(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry2> entitySet, string setName)
		{
			var changes = new List<ApplEntry2>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult handleResult = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeProcessor != null)
			    this.ChangeProcessor.OnLinksChanging(this, entitySet, changes, ref handleResult);
			if (handleResult != global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
			{
				var items = new List<ApplEntry2>(entitySet);
			}
			// The batch event is raised only when the processor reported entries;
			// IsDataInitializing is cleared after the event, so handlers still see each entry
			// flagged as initializing.
			if (changes.Count > 0)
			{
				bool cancel;
				FileSystemVShellDataContext.RaiseJournalBatch(this, changes, setName, out cancel);
				foreach(var item in changes) item.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// Same flow as OnEntriesLoading for the secondary set, using OnAuditsChanging and
		/// RaiseRecordType43List.
		/// </summary>
		void OnSecondaryEntriesLoading(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity sender, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage2> entitySet, string setName)
		{
			var changes = new List<SecurityStorage2>();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult handleResult = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (this.ChangeProcessor != null)
			    this.ChangeProcessor.OnAuditsChanging(this, entitySet, changes, ref handleResult);
			if (handleResult != global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
			{
				var items = new List<SecurityStorage2>(entitySet);
			}
			if (changes.Count > 0)
			{
				bool cancel;
				FileSystemVShellDataContext.RaiseRecordType43List(this, changes, setName, out cancel);
				foreach(var item in changes) item.IsDataInitializing = false;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Entry row keyed by EntryId; ContextId is the foreign key to ApplContext.Code, and Context2
	/// is the matching object reference.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[ApplEntry]")]
	public class ApplEntry2 : EntryBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
		
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Starts unloaded and unassigned; once Context2 has been set, even to null, ContextId can
		/// no longer be changed directly.
		/// </summary>
		private EntityRef<ApplContext> _context;

		private string _entryId;

		/// <summary>
		/// Link&lt;string&gt; wraps the foreign-key value; it is read and written through Value.
		/// </summary>
		private Link<string> _contextId;

		private string _displayName;

		private string _entryName;

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			// Runs at the end of the constructor, after _context has been set to its default.
			FileSystemVShellDataContext.RaiseJournalChange(this);
		}
		#endregion
		
		public ApplEntry2()
		{
			this._context = default(EntityRef<ApplContext>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppEntryID]", Storage="_entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId
		{
			get
			{
				return this._entryId;
			}
			set
			{
				if ((this._entryId != value))
				{
					this.SendPropertyChanging();
					this._entryId = value;
					this.SendPropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplCntxtID]", Storage="_contextId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ContextId
		{
			get
			{
				return this._contextId.Value;
			}
			set
			{
				if ((this._contextId.Value != value))
				{
					// While Context2 is loaded or assigned, the key cannot be changed directly and a
					// differing value throws. Move an entry between contexts through Context2,
					// which keeps the key and both sides of the association in step.
					if (this._context.HasLoadedOrAssignedValue)
					{
						throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._contextId.Value = value;
					this.SendPropertyChanged("ContextId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntryDisplayName]", Storage="_displayName", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DisplayName
		{
			get
			{
				return this._displayName;
			}
			set
			{
				if ((this._displayName != value))
				{
					this.SendPropertyChanging();
					this._displayName = value;
					this.SendPropertyChanged("DisplayName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntryName]", Storage="_entryName", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryName
		{
			get
			{
				return this._entryName;
			}
			set
			{
				if ((this._entryName != value))
				{
					this.SendPropertyChanging();
					this._entryName = value;
					this.SendPropertyChanged("EntryName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__602683251", Storage="_context", ThisKey="ContextId", OtherKey="Code", IsForeignKey=true)]
		public ApplContext Context2
		{
			get
			{
				return this._context.Entity;
			}
			set
			{
				ApplContext previousValue = this._context.Entity;
				// Also proceeds when the value is unchanged but nothing was ever assigned.
				// Example: on a new entry, setting Context2 to null passes this test because
				// HasLoadedOrAssignedValue is false; it then marks the reference as assigned and
				// sets ContextId to null.
				if (((previousValue != value) 
							|| (this._context.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The reference is cleared before removing from the old set: Remove calls
					// detach_Entries, which sets Context2 to null again, and with Entity already
					// null that nested call matches the current value and returns without
					// recursing.
					if ((previousValue != null))
					{
						this._context.Entity = null;
						previousValue.Entries.Remove(this);
					}
					this._context.Entity = value;
					if ((value != null))
					{
						// Add calls attach_Entries, which sets Context2 to the same value; since
						// Entity already holds it, that nested call does nothing. The key is then
						// copied from the new context.
						value.Entries.Add(this);
						this._contextId.Value = value.Code;
					}
					else
					{
						// A detached entry carries no foreign-key value.
						this._contextId.Value = default(string);
					}
					this.SendPropertyChanged("Context2");
				}
			}
		}

		// Base class abstract properties
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.NamedEntity2 Context
		{
			// Exposes Context2 through the base type's property.
			get
			{
				return this.Context2;
			}
		}
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				// Holds the context present at the first read; later changes to Context2 are not
				// reflected until Parents is assigned null.
				if (this._parents == null)
				{
					var entityList = new List<ScriptibleEntity>();
					if (this.Context2 != null) entityList.Add(this.Context2);
					this._parents = entityList.ToArray();
				}
				return this._parents;
			}
			set
			{
				if (value == null) this._parents = null;
			}
		}
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if (this._children == null)
				{
					var entityList = new List<ScriptibleEntity>();
					// Entries have no children, so the cached array is always empty.
					this._children = entityList.ToArray();
				}
				return this._children;
			}
			set
			{
				if (value == null) this._children = null;
			}
		}
		public override void DetachFromParents()
		{
			// Removes this entry from its context's Entries and resets ContextId to null through
			// the Context2 setter.
			this.Context2 = null;
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler h = this.propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)Delegate.Combine(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanging, h3, h2);
				} while ((object)h != (object)h2);
			}
			remove
			{
				PropertyChangingEventHandler h = this.propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)Delegate.Remove(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanging, h3, h2);
				} while ((object)h != (object)h2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = this.propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)Delegate.Combine(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanged, h3, h2);
				} while ((object)h != (object)h2);
			}
			remove
			{
				PropertyChangedEventHandler h = this.propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)Delegate.Remove(h2, value);
					h = Interlocked.CompareExchange(ref this.propertyChanged, h3, h2);
				} while ((object)h != (object)h2);
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public object UserData = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private System.WeakReference _cachedCopyRef = null;

		public override string EntityKey
		{
			// EntryId is a string, so this returns it as-is and throws NullReferenceException
			// while it is null.
			get { return this.EntryId.ToString(); }
		}


		public new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry CachedCopy
		{
			// Null when no copy was cached or the cached copy has been garbage-collected.
			get { return this._cachedCopyRef == null ? null : (global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry)this._cachedCopyRef.Target; }
			set { this._cachedCopyRef = new System.WeakReference(value); }
		}
		
		public new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry CreateCopy(bool keepLinks)
		{
			// Hides the base member and returns a fresh ApplEntry filled by CopyTo.
			var r = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplEntry();
			this.CopyTo(r, keepLinks);
			return r;
		}
		
		public void CopyTo(ApplEntry target, bool keepLinks)
		{
			this.CopyBaseStateTo(target);
			target.EntryId = this.EntryId;
			// Only the key value is copied; no context object is assigned to target here,
			// ApplContext.CopyTo links the copy by adding it to a target's Entries.
			target.ContextId = this.ContextId;
			target.DisplayName = this.DisplayName;
			target.EntryName = this.EntryName;
		}

		#region Required interface for lazy loading
		/// <summary>
		/// Always false: entries stay editable.
		/// </summary>
		public bool IsReadOnly { get { return false; } }

		#endregion
	}
	
	#endregion
	
	#region Change-tracking and merge (lazy loading support)
	
	/// <summary>
	/// Base for change processors: every hook is empty, so a subclass overrides only the ones it
	/// needs, and any hook it does not override leaves changes and result untouched.
	/// </summary>
	public abstract class EntityChangeProcessor2
	{
		public virtual void HandleEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler2> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAudioHandler2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleSecondEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomDataHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleThirdEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomImageHandler> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomImageHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleFourthEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleFifthEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlHandler> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleSixthEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileExecutableHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}
		
		public virtual void HandleSeventhEntriesChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication entity, global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler2> entitySet, global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result)
		{
		}

		/// <summary>
		/// Protected, so only subclasses can create instances.
		/// </summary>
		protected EntityChangeProcessor2()
		{
		}
	}
	#endregion
}
#pragma warning restore 1591
