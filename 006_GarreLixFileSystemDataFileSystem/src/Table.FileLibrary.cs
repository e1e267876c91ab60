/*
 * Maps one row of FileSys.[FileLibrary] for LINQ to SQL: a string FileId key that is also a
 * foreign key to a FileApplication2, a lazily loaded MetaInfo column and a one-to-many set of
 * FileLibraryHandler2 entries. The first read of Entries runs ProcessChanges, where an optional
 * ChangeListener may supply added handlers; these are reported to the data context and marked as
 * initialized. Images, Parents and Children are views built from the entries and the parent.
 * CopyTo turns the record and its handlers into a FileLibrary2 graph, using visit marks so a
 * shared handler is copied once.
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
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileLibrary]")]
	public class FileLibrary: FileRecordBase3, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private EntityRef<FileApplication2> _parent;

		private string _fileId;

		private Link<string> _metaInfo;

		/// <summary>
		/// Created in the constructor with AttachEntry and DetachEntry as its add and remove
		/// callbacks, so each handler's File follows its membership.
		/// </summary>
		private EntitySet<FileLibraryHandler2> _entries;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord32(this);
		}
		
		/// <summary>
		/// The added list starts empty and only the listener can fill it; with no listener, or one
		/// that adds nothing, nothing is reported.
		/// </summary>
		private void ProcessChanges(ScriptibleEntity sender, EntitySet<FileLibraryHandler2> entities, string setName)
		{
   
		    List<FileLibraryHandler2> added = new List<FileLibraryHandler2>();
		    HandlingResult actionResult = HandlingResult.UnHandled;
			
			if (this.ChangeListener != null)
				this.ChangeListener.ProcessChanges(this, entities, added, ref actionResult);
			
		    if ((actionResult != HandlingResult.Handled))
		    {
		        List<FileLibraryHandler2> removed = new List<FileLibraryHandler2>(entities);
		    }; 
		    // Handlers the listener supplied are reported to the data context under setName, then
		    // each has IsDataInitializing cleared.
		    if ((added.Count > 0))
		    {
		        bool done;
		        FileSystemVShellDataContext.NotifyRecords34(this, added, setName, out done);
		        foreach (FileLibraryHandler2 each in added)
		            each.IsDataInitializing = false;
		    }
		}

		public bool IsDeferred
		{
			get
			{
				return false;
			}
		}

		private PropertyChangingEventHandler _propertyChanging;
		
		private PropertyChangedEventHandler _propertyChanged;
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler h2;
				PropertyChangingEventHandler h1 = this._propertyChanging;
				do
				{
					h2 = h1;
					h1 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, ((PropertyChangingEventHandler)(Delegate.Combine(h2, value))), h2);
				} while ((h1 != h2));
			}
			remove
			{
				PropertyChangingEventHandler h2;
				PropertyChangingEventHandler h1 = this._propertyChanging;
				do
				{
					h2 = h1;
					h1 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, ((PropertyChangingEventHandler)(Delegate.Remove(h2, value))), h2);
				} while ((h1 != h2));
			}
		}
		
		protected virtual void NotifyPropertyChanging()
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h2;
				PropertyChangedEventHandler h1 = this._propertyChanged;
				do
				{
					h2 = h1;
					h1 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, ((PropertyChangedEventHandler)(Delegate.Combine(h2, value))), h2);
				} while ((h1 != h2));
			}
			remove
			{
				PropertyChangedEventHandler h2;
				PropertyChangedEventHandler h1 = this._propertyChanged;
				do
				{
					h2 = h1;
					h1 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, ((PropertyChangedEventHandler)(Delegate.Remove(h2, value))), h2);
				} while ((h1 != h2));
			}
		}
		
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.FileId.ToString();
			}
		}
		
		/// <summary>
		/// Optional hook, consulted from ProcessChanges each time Entries is read while
		/// ImagesLoaded is false.
		/// </summary>
		public ChangeProcessor ChangeListener = null;

		public object Tag = null;

		/// <summary>
		/// Set when Entries first runs the hook; Images resets it to false, so the hook runs again
		/// on the next Entries read.
		/// </summary>
		public bool ImagesLoaded = false;

		public bool IsFrozen = false;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private WeakReference _cachedCopy = null;
		public FileLibrary()
		{
			this._parent = default(EntityRef<FileApplication2>);
			this._entries = new EntitySet<FileLibraryHandler2>(new Action<FileLibraryHandler2>(this.AttachEntry), new Action<FileLibraryHandler2>(this.DetachEntry));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[FileID]")]
		public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.NotifyPropertyChanging();
					this._fileId = value;
					this.NotifyPropertyChanged("FileId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_metaInfo", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[MetaInfo]")]
		public override string MetaInfo
		{
			get
			{
				// On the first read, before the link has a value, the load is wrapped in changing
				// and changed notifications, so listeners see MetaInfo change on that read; later
				// reads return the stored value silently.
				if ((this._metaInfo.HasLoadedOrAssignedValue == false))
				{
					this.NotifyPropertyChanging();
					string value = this._metaInfo.Value;
					this.NotifyPropertyChanged("MetaInfo");
					return value;
				}
				else
				{
					return this._metaInfo.Value;
				}
			}
			set
			{
				if ((this._metaInfo.Value != value))
				{
					this.NotifyPropertyChanging();
					this._metaInfo.Value = value;
					this.NotifyPropertyChanged("MetaInfo");
				}
			}
		}
		
		public bool IsMetaInfoLoaded
		{
			get
			{
				return this._metaInfo.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__148554012", Storage="_parent", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileApplication2 Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				FileApplication2 previousParent = this._parent.Entity;
				if (((previousParent != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.NotifyPropertyChanging();
					if ((previousParent != null))
					{
						this._parent.Entity = null;
						previousParent.ApplicationLinks.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						value.ApplicationLinks.Add(this);
						// FileId is written straight into the field from the new parent, so only
						// the Parent notification fires; clearing the parent sets FileId to null.
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.NotifyPropertyChanged("Parent");
				}
			}
		}
		
		public override AppInfoBase ParentNode
		{
			get
			{
				return this.Parent;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1062539739", Storage="_entries", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileLibraryHandler2> Entries
		{
			get
			{
				// Only a read with ImagesLoaded false runs ProcessChanges; the flag is set before
				// the call, so a read of Entries during processing does not recurse.
				if ((this.ImagesLoaded == false))
				{
					this.ImagesLoaded = true;
					this.ProcessChanges(this, this._entries, "_1038799153");
				}
				return this._entries;
			}
			set
			{
				// Assign replaces the set's contents with value's items through the set, so the
				// attach and detach callbacks run.
				this._entries.Assign(value);
			}
		}
		
		private void AttachEntry(FileLibraryHandler2 entity)
		{
			// Raised on the library because adding a handler changes it; the handler's File then
			// points back at this library.
			this.NotifyPropertyChanging();
			entity.File = this;
		}
		
		private void DetachEntry(FileLibraryHandler2 entity)
		{
			this.NotifyPropertyChanging();
			entity.File = null;
		}
		
		/// <summary>
		/// Builds a new, untracked set on each read. If ImagesLoaded is true on entry, the null
		/// check skips the hook, the flag is cleared and the loop's Entries read runs the hook
		/// once; if it is false on entry, the hook runs twice. Handlers with no Application or
		/// marked deleted are skipped.
		/// </summary>
		public EntitySet<DataProcApplication> Images
		{
			get
			{
				EntitySet<DataProcApplication> result = new EntitySet<DataProcApplication>();
				{
					if ((this.Entries != null))
					{
						this.ImagesLoaded = false;
						foreach (FileLibraryHandler2 c in this.Entries)
						{
							if (((c.Application != null) 
										&& (c.IsDeleted == false)))
							{
								result.Add(c.Application);
							}
						}
					}
				};
				return result;
			}
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once from Parent as it is at that moment; only a null assignment clears
				// the cache, and other values are ignored.
				if ((this._parents == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if ((this.Parent != null))
					list.Add(((ScriptibleEntity)(this.Parent)));
					this._parents = list.ToArray();
				}
				return this._parents;
			}
			set
			{
				if ((value == null))
				this._parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					// Snapshot of Entries at first read, which can also run the lazy hook; later
					// entry changes appear only after Children is set to null.
					list.AddRange(this.Entries);
					this._children = list.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				this._children = null;
			}
		}

		public override void DetachFromParents()
		{
			// Uses the Parent setter, so this library leaves the parent's ApplicationLinks and its
			// FileId becomes null.
			this.Parent = default(FileApplication2);
		}
		
		public FileLibrary2 CachedCopy
		{
			get
			{
				return ((this._cachedCopy == null) ? null : (this._cachedCopy.Target as FileLibrary2));
			}
			set
			{
				this._cachedCopy = new WeakReference(value);
			}
		}
		
		public FileLibrary2 CreateCopy(bool preserveSource)
		{
			FileLibrary2 result = new FileLibrary2();
			this.CopyTo(result, preserveSource);
			return result;
		}
		
		/// <summary>
		/// Parent must be set or this throws. The parent's values go into the target first, then
		/// this record's fields, then one copy per handler.
		/// </summary>
		public void CopyTo(FileLibrary2 target, bool preserveSource)
		{
			this.CopyBaseStateTo(target);
			this.Parent.CopyTo(target, preserveSource);
			target.FileName = FileId;
			target.MetaInfo = MetaInfo;
			// Loops over an array snapshot, so the loop is unaffected if Entries changes while
			// handlers are detached.
			FileLibraryHandler2[] array = Entries.ToArray();
			foreach (FileLibraryHandler2 x in array)
			{
				FileLibraryHandler y;
				// A handler reached for the first time is copied and the copy is stored in
				// CopyTarget; later libraries that share it reuse that copy, so the copied graph
				// keeps one shared handler. ResetVisited on the base class clears these marks and
				// counts.
				if ((x.IsVisited == false))
				{
					y = x.CreateCopy(preserveSource);
					x.CopyTarget = y;
					x.IsVisited = true;
				}
				else
				{
					y = x.CopyTarget;
				}
				target.FileLibraryHandlers.Add(y);
				x.visitCount += 1;
				// visitCount counts the libraries that have copied this handler; for a handler
				// with two parents, the second copy brings it to 2, equal to Parents.Length, and
				// when preserveSource is false DetachFromParents is then called on it.
				if (((preserveSource == false) 
						&& (x.visitCount == x.Parents.Length)))
				{
					x.DetachFromParents();
				}
			}
		}
	}
}
