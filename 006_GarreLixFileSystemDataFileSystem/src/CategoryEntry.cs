/*
 * Models categories as a tree. Each category has a weak link to its parent category, a lazily
 * filled set of child categories, a set of folder entries, and change notifications on its fields.
 * A child set is filled on first read, or again once marked stale, by passing it to an optional
 * ChangeSyncHandler and sending whatever items the handler collects to the data context's Raise
 * methods. Parents and Children are cached arrays built from those links. FillCopy walks the tree
 * into EntryCategory copies, using IsVisited and visitCount so a node reached from several parents
 * is copied once; these marks stay set until ResetVisited clears them. FileRecordBase2 declares an
 * abstract file record with a field-by-field CopyTo.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Diagnostics;
    using System.Runtime.Serialization;
	
    #region ModelEntityClasses
	#region CategoryBase

	/// <summary>
	/// Abstract category shape: key, parent key, name, display text, a navigable parent and the
	/// visit-mark reset used by copy walks.
	/// </summary>
	public abstract class CategoryBase : ScriptibleEntity
	{
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string CategoryId { get; set; }

		public abstract string ParentId { get; set; }

		public abstract string CategName { get; set; }

		public abstract string CategDisplay { get; set; }

		public abstract CategoryBase ParentLink { get; }

		/// <summary>
		/// Compares CategoryId alone with ordinal string equality, so entries with different names
		/// but the same key match; a null other throws.
		/// </summary>
		public bool IsSameCategory(CategoryBase other)
		{
			return this.CategoryId == other.CategoryId;
		}

		/// <summary>
		/// Copies base state, then the four scalar fields; ParentLink and child sets are left as
		/// they are on other.
		/// </summary>
		public virtual void CopyTo(CategoryBase other)
		{
			this.CopyBaseStateTo(other);
			other.CategoryId = this.CategoryId;
			other.ParentId = this.ParentId;
			other.CategName = this.CategName;
			other.CategDisplay = this.CategDisplay;
		}

		/// <summary>
		/// Only a visited node clears itself and recurses, so the walk stops at any unvisited node
		/// even if its descendants are still marked. A node shared by several parents is reset on
		/// the first visit, and later visits return at once.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;

				foreach (var child in this.Children)
					child.ResetVisited();
			}
		}
	}
	#endregion

	#region CategoryEntry

    /// <summary>
    /// Each property setter raises PropertyChanging, with an empty name, and then PropertyChanged,
    /// with its own name, and only when the new value differs from the stored one.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EntryCategory")]
    public class CategoryEntry : CategoryBase, 
            System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {

        private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;


		/// <summary>
		/// Held weakly, so a parent kept alive only by this link can be collected; ParentEntry then
		/// reads null.
		/// </summary>
		private WeakReference parentEntryRef;

		private string categoryId;

		private string parentId;

		private string categName;

		private string categDisplay;

    #region Parents
	    

		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging raise, so
		/// listeners learn that a change is coming but not which property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        #endregion

    #region Children

		/// <summary>
		/// Optional hook consulted when child sets load or are first assigned. With null, loading
		/// collects no items, while a first assignment still passes every assigned item to the
		/// context.
		/// </summary>
		public ChangeSyncHandler syncHandler = null;


		private global::System.WeakReference userDataRef = null;
		private object userDataArray = null;

		/// <summary>
		/// Created once in the constructor and never replaced; setters only Clear or Assign into
		/// it, so the attach and detach callbacks stay wired.
		/// </summary>
		private EntitySet<CategoryEntry> categoryEntries = null;

		private bool categoryEntriesLoaded = false;

		/// <summary>
		/// Public switch: setting it true makes the next CategoryEntries read run the handler
		/// again, and that read sets it back to false.
		/// </summary>
		public bool categoryEntriesStale = false;

		/// <summary>
		/// Set on the first non-null assignment and never reset, not even by assigning null, so
		/// only that one assignment goes through OnCategoryEntriesChanging.
		/// </summary>
		private bool categoryEntriesAssigned = false;

		private EntitySet<FolderEntry> folderEntries = null;

		private bool folderEntriesLoaded = false;

		public bool folderEntriesStale = false;

		private bool folderEntriesAssigned = false;


		
		/// <summary>
		/// Built on first read and dropped only when null is assigned to Parents or Children, so
		/// they do not follow later link changes on their own.
		/// </summary>
		private ScriptibleEntity[] parents = null; 
		private ScriptibleEntity[] children = null; 


		#endregion

		/// <summary>
		/// The callbacks keep each child category's ParentEntry and each folder's Site in step with
		/// membership in the matching set.
		/// </summary>
		public CategoryEntry()
		{
			this.parentEntryRef = null;
			this.categoryEntries = new EntitySet<CategoryEntry>(new Action<CategoryEntry>(this.AttachCategoryEntry), new Action<CategoryEntry>(this.DetachCategoryEntry));
			this.folderEntries = new EntitySet<FolderEntry>(new Action<FolderEntry>(this.AttachFolderEntry), new Action<FolderEntry>(this.DetachFolderEntry));
			this.OnCreated();
		}

		private void OnCreated()
		{
			// Each new instance is reported to the data context right after both sets exist.
			FileSystemVShellDataContext.RaiseSettingChange(this);
		}

		/// <summary>
		/// The handler fills the empty changes list and leaves entries as it is. Only a non-empty
		/// list is sent to RaiseSettingBatch under setName, and then IsDataInitializing is cleared
		/// on each collected item.
		/// </summary>
		private void OnCategoryEntriesAdding(ScriptibleEntity sender, EntitySet<CategoryEntry> entries, string setName)
		{
			var changes = new List<CategoryEntry>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.syncHandler != null)
				this.syncHandler.OnCategoryEntriesAdding(this, entries, changes, ref result);
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSettingBatch(sender, changes, setName, out handled);
				foreach (var item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Starts from a copy of the assigned items, so with no handler every item is passed on.
		/// Because entries is passed by ref, a handler that replaces it changes what the setter
		/// goes on to assign.
		/// </summary>
		private void OnCategoryEntriesChanging(ScriptibleEntity sender, ref EntitySet<CategoryEntry> entries, string setName)
		{
			var changes = entries.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.syncHandler != null)
				this.syncHandler.OnCategoryEntriesChanging(this, ref entries, changes, ref result);
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSettingBatchRef(sender, ref changes, setName, out handled);
				foreach (var item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Folder counterpart of OnCategoryEntriesAdding, reporting collected folders through
		/// RaiseRecordType20List.
		/// </summary>
		private void OnFolderEntriesAdding(ScriptibleEntity sender, EntitySet<FolderEntry> entries, string setName)
		{
			var changes = new List<FolderEntry>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.syncHandler != null)
				this.syncHandler.OnFolderEntriesAdding(this, entries, changes, ref result);
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20List(sender, changes, setName, out handled);
				foreach (var item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Folder counterpart of OnCategoryEntriesChanging; the context may replace the list by
		/// ref, and the flag is then cleared on the returned items.
		/// </summary>
		private void OnFolderEntriesChanging(ScriptibleEntity sender, ref EntitySet<FolderEntry> entries, string setName)
		{
			var changes = entries.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.syncHandler != null)
				this.syncHandler.OnFolderEntriesChanging(this, ref entries, changes, ref result);
			if (changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20RefList(sender, ref changes, setName, out handled);
				foreach (var item in changes)
					item.IsDataInitializing = false;
			}
		}

		protected virtual void OnPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}


		protected virtual void OnPropertyChanged(String propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			add
			{
				// Lock-free add: builds the combined delegate and stores it only if the field
				// still holds the value just read; if another thread changed it meanwhile, the
				// loop retries with the newer value.
				System.ComponentModel.PropertyChangingEventHandler h = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, ((System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Combine(h2, value))), h2);
				}
				while ((h != h2));
			}
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			remove
			{
				// Same retry loop as add, using Delegate.Remove; removing a handler that is not
				// present leaves the delegate unchanged.
				System.ComponentModel.PropertyChangingEventHandler h = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, ((System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Remove(h2, value))), h2);
				}
				while ((h != h2));
			}
		}
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			add
			{
				// Same compare-and-swap retry as PropertyChanging, applied to the PropertyChanged
				// field.
				System.ComponentModel.PropertyChangedEventHandler h = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, ((System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(h2, value))), h2);
				}
				while ((h != h2));
			}
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler h = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					h = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, ((System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(h2, value))), h2);
				}
				while ((h != h2));
			}
		}

        public override string EntityKey
        {
            get
            {
				// The key is CategoryId itself; a null CategoryId throws here.
				return this.CategoryId.ToString();
            }
        }

		/// <summary>
		/// Arrays are held strongly, other values weakly. A non-array value clears a stored array,
		/// and null clears both.
		/// </summary>
		public object UserData { get {
		if ((this.userDataArray != null)) 
			return this.userDataArray; 
		return (this.userDataRef == null ? null : this.userDataRef.Target); 
		} set {
		if ((value != null)) {
			// True for any array type, such as a string[] or int[]; such a value is then kept
			// alive by this entry.
			if (value.GetType().IsArray) 
				this.userDataArray = value; 
			else {
				this.userDataArray = null;
				this.userDataRef = new global::System.WeakReference(value);
			}
		} else {
			this.userDataArray = null;
			this.userDataRef = null;
		}
		}}
		public bool IsDeferred { get {
		return false;
		}}

         [global::System.Runtime.Serialization.DataMemberAttribute(Name="CategoryID")]
		public override string CategoryId
		{
			get
			{
				return this.categoryId;
			}
			set
			{
				// String inequality is ordinal, so assigning an equal string raises no events.
				if ((this.categoryId != value))
				{
					this.OnPropertyChanging();
					this.categoryId = value;
					this.OnPropertyChanged("CategoryId");
				}
			}
		}
		
         [global::System.Runtime.Serialization.DataMemberAttribute(Name="ParentID")]
		public override string ParentId
		{
			get
			{
				return this.parentId;
			}
			set
			{
				if ((this.parentId != value))
				{
					this.OnPropertyChanging();
					this.parentId = value;
					this.OnPropertyChanged("ParentId");
				}
			}
		}
		
         [global::System.Runtime.Serialization.DataMemberAttribute(Name="CategName")]
		public override string CategName
		{
			get
			{
				return this.categName;
			}
			set
			{
				if ((this.categName != value))
				{
					this.OnPropertyChanging();
					this.categName = value;
					this.OnPropertyChanged("CategName");
				}
			}
		}
		
         [global::System.Runtime.Serialization.DataMemberAttribute(Name="CategDisplay")]
		public override string CategDisplay
		{
			get
			{
				return this.categDisplay;
			}
			set
			{
				if ((this.categDisplay != value))
				{
					this.OnPropertyChanging();
					this.categDisplay = value;
					this.OnPropertyChanged("CategDisplay");
				}
			}
		}
		
		public CategoryEntry ParentEntry
		{
			get
			{
				// Reads null when no parent is set or when the parent has been collected.
				return (this.parentEntryRef == null ? null : this.parentEntryRef.Target as CategoryEntry);
			}
			set
			{
				// A change when the link goes from none to some, from some to none, or to a
				// different object. A collected parent, whose Target is null, compared with a
				// non-null value also counts as a change; null over null raises nothing.
				if (((this.parentEntryRef == null) 
							&& (value != null)) 
							|| ((this.parentEntryRef != null) 
							&& ((value == null) 
							|| (this.parentEntryRef.Target != value))))
				{
					this.OnPropertyChanging();
					// A fresh WeakReference each time, so a child never keeps its parent alive.
					this.parentEntryRef = ((value != null) 
								? new System.WeakReference(value) 
								: null);
					this.OnPropertyChanged("ParentEntry");
				}
			}
		}

		
		public override CategoryBase ParentLink
		{ get { return this.ParentEntry; } }
		
         [global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryCategory")]
		public EntitySet<CategoryEntry> CategoryEntries
		{
			get
			{
				// The first read keeps the constructor's set with its attach and detach
				// callbacks. The handler then fills it through OnCategoryEntriesAdding.
				if (!categoryEntriesLoaded)
    			{
				    categoryEntriesLoaded = true;

                    this.OnCategoryEntriesAdding(this, this.categoryEntries, "__509372990");

				}
				else
				if ((this.categoryEntriesStale))
    			{

                    this.OnCategoryEntriesAdding(this, this.categoryEntries, "__509372990");

				}
				// Cleared on every read, the first included, so a stale mark set before the first
				// load causes no second handler run.
				this.categoryEntriesStale = false;
				
				return this.categoryEntries;
			}
			set
			{
				// null unloads the set and empties it. The next read loads it again.
				if ((value == null))
				{
				categoryEntriesLoaded = false;


					this.categoryEntries.Clear();
				}
				else
				{
				if ((!this.categoryEntriesAssigned))
			    {
			        this.categoryEntriesAssigned = true;

				    // value is passed by ref, so whatever the handler or context leaves in it is
				    // what Assign receives.
				    this.OnCategoryEntriesChanging(this, ref value, "__509372990");

				}
					// Assign replaces the contents of the existing set in place rather than
					// swapping the set, so the attach and detach callbacks stay in force.
					this.categoryEntries.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Runs when a category joins the set: raises this entry's PropertyChanging and then points
		/// the child's weak parent link here.
		/// </summary>
		private void AttachCategoryEntry(CategoryEntry entity)
		{
			this.OnPropertyChanging();
			entity.ParentEntry = this;
		}
		
		private void DetachCategoryEntry(CategoryEntry entity)
		{
			this.OnPropertyChanging();
			entity.ParentEntry = null;
		}

         /// <summary>
         /// Follows the same load, stale and first-assignment rules as CategoryEntries, with its
         /// own flags and set name.
         /// </summary>
         [global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntry")]
		public EntitySet<FolderEntry> FolderEntries
		{
			get
			{
				if (!folderEntriesLoaded)
    			{
				    folderEntriesLoaded = true;

                    this.OnFolderEntriesAdding(this, this.folderEntries, "_1268989865");

				}
				else
				if ((this.folderEntriesStale))
    			{

                    this.OnFolderEntriesAdding(this, this.folderEntries, "_1268989865");

				}
				this.folderEntriesStale = false;
				
				return this.folderEntries;
			}
			set
			{
				if ((value == null))
				{
				folderEntriesLoaded = false;


					this.folderEntries.Clear();
				}
				else
				{
				if ((!this.folderEntriesAssigned))
			    {
			        this.folderEntriesAssigned = true;

				    this.OnFolderEntriesChanging(this, ref value, "_1268989865");

				}
					this.folderEntries.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// A folder joining the set gets this category as its Site; DetachFolderEntry sets Site
		/// back to null.
		/// </summary>
		private void AttachFolderEntry(FolderEntry entity)
		{
			this.OnPropertyChanging();
			entity.Site = this;
		}
		
		private void DetachFolderEntry(FolderEntry entity)
		{
			this.OnPropertyChanging();
			entity.Site = null;
		}

		public override ScriptibleEntity[] Parents
		{
		get
		{
			if (this.parents == null)
			{
			
			// Built from ParentEntry alone, so it holds zero or one item; a parent already
			// collected at build time leaves an empty array that stays cached.
			var items = new List<ScriptibleEntity>();
						if (this.ParentEntry != null) items.Add(this.ParentEntry);
			this.parents = items.ToArray();
			}
			
			return this.parents;
		}
		set
		{
			// Null is the only accepted value and drops the cache; any other assigned array is
			// ignored.
			if (value == null)
				this.parents = null;
		}
		}
		public override ScriptibleEntity[] Children
		{
		get
		{
			if (this.children == null)
			{
			
			var items = new List<ScriptibleEntity>();
			// Reading both child sets here runs their loading getters, so the handler may fire;
			// categories come first, then folders.
			foreach (var entry in this.CategoryEntries)
				items.Add(entry);
			foreach (var folder in this.FolderEntries)
				items.Add(folder);
			this.children = items.ToArray();
			}
			
			return this.children;
		}
		set
		{
			if (value == null)
				this.children = null;
		}
		}
		
        /// <summary>
        /// The parent's set is reached through ParentEntry, so the removal must come before
        /// clearing the link. An unset or collected parent is skipped.
        /// </summary>
        public override void DetachFromParents()
        {
            CategoryEntry parentEntry = this.ParentEntry;
            if (parentEntry != null) parentEntry.CategoryEntries.Remove(this);

			this.ParentEntry = null;
        }
		    
    #region Var Extension
    #region Temp
    /// <summary>
    /// Weak link from an original to the copy made during FillCopy, which lets a later parent reuse
    /// the same copy.
    /// </summary>
    private global::System.WeakReference copiedEntryRef = null;
	#endregion
	
	public EntryCategory CopiedEntry
	{
		get
		{ return this.copiedEntryRef == null ? null : (this.copiedEntryRef.Target as EntryCategory);}
		// Wraps any value, null included, in a new WeakReference; a collected copy reads as null.
		set
		{ this.copiedEntryRef = new global::System.WeakReference(value); }
	}

	/// <summary>
	/// The copy comes back already attached to the context, because FillCopy attaches it as its
	/// last step.
	/// </summary>
	public EntryCategory CreateCopy(FileSystemVShellDataContext context, bool keepOriginal)
	{
		var item = new EntryCategory();
		this.FillCopy(context, item, keepOriginal);

		return item;
	}

	/// <summary>
	/// Recurses through CreateCopy, and every child copy attaches itself before this target does,
	/// so a subtree is attached bottom-up.
	/// </summary>
	public void FillCopy(FileSystemVShellDataContext context, EntryCategory target, bool keepOriginal)
	{
		this.CopyBaseStateTo(target);
		target.CategoryId = this.CategoryId;
		target.ParentId = this.ParentId;
		target.CategName = this.CategName;
		target.CategDisplay = this.CategDisplay;

        // Loops over ToArray snapshots because DetachFromParents can remove the current item from
        // the set being walked.
        foreach (var entry in this.CategoryEntries.ToArray())
        {
            EntryCategory copy;
            // A child already visited through another parent reuses its stored copy, so a shared
            // child yields one shared copy rather than duplicates.
            if (!entry.IsVisited)
            {
                copy = entry.CreateCopy(context, keepOriginal);
                entry.CopiedEntry = copy;

                entry.IsVisited = true;
            }
            else
                copy = entry.CopiedEntry;

            target.Children2.Add(copy);

            // The child's visitCount counts the parents that have handled it. ResetVisited sets it
            // back to zero.
            entry.visitCount++;

            // When keepOriginal is false, a child is detached once its visitCount equals its own
            // Parents count. For example, a child with one parent is detached the first time it
            // is handled.
            if (keepOriginal == false && entry.visitCount == entry.Parents.Length)
                entry.DetachFromParents();
        }

        foreach (var folder in this.FolderEntries.ToArray())
        {
            FolderEntry2 snapshot;
            if (!folder.IsVisited)
            {
                // Folders follow the same copy-once scheme, through CreateSnapshot and the
                // Snapshot link.
                snapshot = folder.CreateSnapshot(context, keepOriginal);
                folder.Snapshot = snapshot;

                folder.IsVisited = true;
            }
            else
                snapshot = folder.Snapshot;

            target.Items.Add(snapshot);

            // If a folder's Parents holds two entries, it stays attached after the first visit,
            // when visitCount is 1, and is detached on the second, when visitCount reaches 2.
            folder.visitCount++;

            if (keepOriginal == false && folder.visitCount == folder.Parents.Length)
                folder.DetachFromParents();
        }

		// Runs after every child copy and snapshot has been added to target.
		context.EntryCategories.Attach(target);
	}

    #endregion
    	}

	#endregion

	#region FileRecordBase2

	public abstract partial class FileRecordBase2 : RecordBase, IFileEntry
    {
		/// <summary>
		/// Abstract file record shape; most flags are nullable, so an unknown value stays distinct
		/// from false.
		/// </summary>
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string FileName { get; set; }

		public abstract string FilePath { get; set; }

		public abstract string FileType { get; set; }

		public abstract long FileSize { get; set; }

		public abstract string FileOwner { get; set; }

		public abstract System.Nullable<bool> IsHidden { get; set; }

		public abstract System.Nullable<bool> IsArchived { get; set; }

		public abstract override string Comment { get; set; }

		public abstract System.Nullable<System.DateTime> CreatedDate { get; set; }

		public abstract System.Nullable<bool> IsSystem { get; set; }

		public abstract bool IsFavorite { get; set; }

		public abstract bool IsReadOnly { get; set; }

		public abstract override int Priority { get; set; }

		public abstract System.Nullable<bool> IsShared { get; set; }

		public abstract System.Nullable<bool> IsLocked { get; set; }

		public abstract System.Nullable<bool> IsPinned { get; set; }

		public abstract System.Nullable<bool> IsIndexed { get; set; }

		public abstract System.Nullable<bool> IsEncrypted { get; set; }

		public abstract System.Nullable<bool> IsCompressed { get; set; }

		public abstract System.Nullable<bool> IsSynced { get; set; }

		public abstract System.Nullable<bool> IsBackedUp { get; set; }

		public abstract System.Nullable<bool> IsVerified { get; set; }

		public abstract System.Nullable<bool> IsTrashed { get; set; }

		public abstract System.Nullable<bool> IsExported { get; set; }

		public abstract System.Nullable<bool> IsImported { get; set; }

		public abstract System.Nullable<System.DateTime> ModifiedDate { get; set; }

		public abstract System.Nullable<long> Revision { get; set; }

		public abstract System.Nullable<System.DateTime> AccessedDate { get; set; }

		public abstract System.Nullable<System.DateTime> ExpiryDate { get; set; }

		public abstract FileEntity Metadata { get; }

		/// <summary>
		/// Matches on FileName alone with ordinal equality, so records with the same name but
		/// different FilePath count as the same file.
		/// </summary>
		public bool IsSameFile(FileRecordBase2 other)
        {
            return this.FileName == other.FileName;
        }
        /// <summary>
        /// Copies base state, then every declared settable field; Metadata has no setter and is not
        /// copied.
        /// </summary>
        public virtual void CopyTo(FileRecordBase2 other)
        {
			this.CopyBaseStateTo(other);
            other.FileName = this.FileName;
            other.FilePath = this.FilePath;
            other.FileType = this.FileType;
            other.FileSize = this.FileSize;
            other.FileOwner = this.FileOwner;
            other.IsHidden = this.IsHidden;
            other.IsArchived = this.IsArchived;
            other.Comment = this.Comment;
            other.CreatedDate = this.CreatedDate;
            other.IsSystem = this.IsSystem;
            other.IsFavorite = this.IsFavorite;
            other.IsReadOnly = this.IsReadOnly;
            other.Priority = this.Priority;
            other.IsShared = this.IsShared;
            other.IsLocked = this.IsLocked;
            other.IsPinned = this.IsPinned;
            other.IsIndexed = this.IsIndexed;
            other.IsEncrypted = this.IsEncrypted;
            other.IsCompressed = this.IsCompressed;
            other.IsSynced = this.IsSynced;
            other.IsBackedUp = this.IsBackedUp;
            other.IsVerified = this.IsVerified;
            other.IsTrashed = this.IsTrashed;
            other.IsExported = this.IsExported;
            other.IsImported = this.IsImported;
            other.ModifiedDate = this.ModifiedDate;
            other.Revision = this.Revision;
            other.AccessedDate = this.AccessedDate;
            other.ExpiryDate = this.ExpiryDate;

        }

        /// <summary>
        /// Same rule as the category reset: only visited records clear their marks and recurse into
        /// Children.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = 0;

                foreach (var child in this.Children)
                    child.ResetVisited();
            }
        }

    }
	#endregion
    #endregion
}
