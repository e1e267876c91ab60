/*
 * Defines change-tracked records for a link between a folder and an entry and for a note on a
 * folder, with abstract bases that share copying and visit-reset logic. Each string and date
 * setter raises PropertyChanging, then PropertyChanged, and does so only when the value differs.
 * Related objects are held through weak references, so a collected parent reads back as null.
 * FolderLink also owns a set of FolderEntryAccount children; it loads and assigns that set through
 * optional ChangeHandler hooks and the data context's static Raise calls. CopyInto marks accounts
 * as visited and counts their visits, and those marks stay set until ResetVisited walks Children
 * to clear them, so ResetVisited must run before a second copy pass over the same graph.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Data.Linq;
	using System.Runtime.Serialization;

	/// <summary>
	/// Overrides may fill the changes list. The link then hands that list to the context's raise
	/// call and clears IsDataInitializing on each item in it.
	/// </summary>
	public abstract class FolderLinkChangeHandler
	{
		/// <summary>
		/// The changes list arrives holding a snapshot of the incoming set. Because entries is
		/// passed by ref, an override can replace the set, and the setter then assigns the
		/// replacement instead.
		/// </summary>
		public virtual void OnEntriesAssigning(FolderLink entity, ref System.Data.Linq.EntitySet<FolderEntryAccount> entries, List<FolderEntryAccount> changes, ref HandlingResult handling)
		{
		}
		
		/// <summary>
		/// The changes list starts empty here. Only the items the override adds are raised and have
		/// their initializing flag cleared.
		/// </summary>
		public virtual void OnEntriesLoading(FolderLink entity, System.Data.Linq.EntitySet<FolderEntryAccount> entries, List<FolderEntryAccount> changes, ref HandlingResult handling)
		{
		}
	}
	
	/// <summary>
	/// Holds the shared members for link records: five string keys, the two parent accessors,
	/// copying and visit reset.
	/// </summary>
	public abstract class FolderLinkBase : TableRecord
	{
		public abstract override event PropertyChangingEventHandler PropertyChanging;
		public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract String LinkId { get; set; }
		public abstract String EntryId { get; set; }
		public abstract String FolderId { get; set; }
		public abstract String DomainPath { get; set; }
		public abstract String LinkLabel { get; set; }
		
		public abstract FileEntity ParentFolder { get; }
		
		public abstract RecordBase ParentEntry { get; }
		
		/// <summary>
		/// Compares LinkId only, with string value equality. Two links whose ids are both null
		/// count as the same, and other must not be null.
		/// </summary>
		public bool IsSameLink(FolderLinkBase other)
		{
			return (this.LinkId == other.LinkId);
		}

		/// <summary>
		/// Base state is copied first, then the five keys through the target's setters, so a
		/// change-tracked target raises events for each key that differs.
		/// </summary>
		public virtual void CopyTo(FolderLinkBase target)
		{
			this.CopyBaseStateTo(target);
			target.LinkId = this.LinkId;
			target.EntryId = this.EntryId;
			target.FolderId = this.FolderId;
			target.DomainPath = this.DomainPath;
			target.LinkLabel = this.LinkLabel;
		}
		
		/// <summary>
		/// The walk only goes down from a node that is still marked visited. A node that is already
		/// cleared stops it, which also ends cycles between parents and children. It also zeroes
		/// the visitCount that CopyInto increments.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach (ScriptibleEntity child in this.Children)
				{
					child.ResetVisited();
				}
			}
		}
	}

	[DataContract(Name = "FolderLink")]
	public class FolderLink : FolderLinkBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed for every PropertyChanging, so
		/// listeners are not told which property is about to change.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Weak, so the link does not keep its folder alive. Folder returns null once the target
		/// has been collected.
		/// </summary>
		private System.WeakReference folderReference;
		
		private System.WeakReference entryReference;
		
		private string linkId;
		
		private string entryId;
		
		private string folderId;
		
		private string domainPath;
		
		private string linkLabel;

		#region Extensibility Method Definitions
		/// <summary>
		/// Runs last in the constructor, so the context hook sees the account set already built.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType28Single(this);
		}

		/// <summary>
		/// Builds an empty changes list and lets the hook fill it. If anything was added, the list
		/// goes to the context together with propertyKey, and then every changed account leaves the
		/// initializing state.
		/// </summary>
		private void LoadFolderEntryAccounts(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderEntryAccount> entries, string propertyKey)
		{
			var changes = new List<FolderEntryAccount>();
			HandlingResult sourceHandling = HandlingResult.UnHandled;
			if (ChangeHandler != null)
			{
				ChangeHandler.OnEntriesLoading(this, entries, changes, ref sourceHandling);
			}
			if(sourceHandling != HandlingResult.Handled)
			{
				var list = new System.Collections.Generic.List<FolderEntryAccount>(entries);
			}
			if (changes.Count > 0)
			{
				bool hasForeignKeyChanges;
				FileSystemVShellDataContext.RaiseRecordType24List(sender, changes, propertyKey, out hasForeignKeyChanges);
				foreach(var change in changes)
					change.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// The changes list starts as a copy of the incoming set. The context call takes it by ref
		/// and may swap it, and the flags are cleared on whichever list comes back.
		/// </summary>
		private void AssignFolderEntryAccounts(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FolderEntryAccount> entries, string propertyKey)
		{
			var changes = entries.ToList();
			HandlingResult sourceHandling = HandlingResult.UnHandled;
			if (ChangeHandler != null)
				ChangeHandler.OnEntriesAssigning(this, ref entries, changes, ref sourceHandling);
			if(sourceHandling != HandlingResult.Handled)
			{
				var list = new System.Collections.Generic.List<FolderEntryAccount>(entries);
			}
			if (changes.Count > 0)
			{
				bool hasForeignKeyChanges;
				FileSystemVShellDataContext.RaiseRecordType24RefList(sender, ref changes, propertyKey, out hasForeignKeyChanges);
				foreach(var change in changes)
					change.IsDataInitializing = false;
			}
		}
		#endregion

		/// <summary>
		/// Arrays are held strongly and any other object weakly, so a non-array tag can read back
		/// as null after garbage collection. Setting null clears both fields.
		/// </summary>
		public object Tag
		{
			get
			{
				if (tagArray != null)
					return tagArray;
				return tagReference == null ? null : tagReference.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
					{
						tagArray = value;
						tagReference = null;
					}
					else
					{
						tagReference = new System.WeakReference(value);
						tagArray = null;
					}
				}
				else
				{
					tagArray = null;
					tagReference = null;
				}
			}
		}

		/// <summary>
		/// Always false; nothing in the class blocks writes.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override event PropertyChangingEventHandler PropertyChanging;

		public override event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanging()
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Calls ToString on LinkId, so LinkId must be set before the key is read.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.LinkId.ToString();
			}
		}

		/// <summary>
		/// Null by default; while it is null, both the load hook and the assign hook are skipped.
		/// </summary>
		public FolderLinkChangeHandler ChangeHandler = null;

		private System.WeakReference tagReference = null;

		private object tagArray = null;

		private System.Data.Linq.EntitySet<FolderEntryAccount> folderEntryAccounts = null;

		/// <summary>
		/// Set on the first read of FolderEntryAccounts and cleared when null is assigned to it,
		/// which makes the next read load again.
		/// </summary>
		private bool entriesLoaded = false;

		/// <summary>
		/// When true, the next read of FolderEntryAccounts reloads the set. The getter clears it on
		/// every read, and Links sets it before it enumerates.
		/// </summary>
		public bool EntriesStale = false;

		/// <summary>
		/// Set on the first non-null assignment and never reset in this class, so the assign hook
		/// runs at most once per object.
		/// </summary>
		private bool entriesAssigned = false;

		/// <summary>
		/// Cached result of Links; rebuilt under the conditions checked in its getter.
		/// </summary>
		private List<AccessAccount> links = null;

		public bool LinksDirty = false;

		/// <summary>
		/// Parents and Children keep cached arrays. Assigning null through their setters clears the
		/// cache, and any other assigned value is ignored.
		/// </summary>
		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		private System.WeakReference copyCacheReference = null;
		
		/// <summary>
		/// Weak references start empty. The set is built with the attach and detach actions, so
		/// adding or removing an account updates its back-reference.
		/// </summary>
		public FolderLink()
		{
			this.folderReference = null;
			this.entryReference = null;
			this.folderEntryAccounts = new EntitySet<FolderEntryAccount>(new Action<FolderEntryAccount>(this.AttachFolderEntryAccount), new Action<FolderEntryAccount>(this.DetachFolderEntryAccount));
			OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LinkID")]
		public override string LinkId
		{
			get
			{
				return this.linkId;
			}
			set
			{
				// String != compares values, so assigning an equal string raises no events. The
				// other string setters follow the same rule.
				if ((this.linkId != value))
				{
					this.OnPropertyChanging();
					this.linkId = value;
					this.OnPropertyChanged("LinkId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string EntryId
		{
			get
			{
				return this.entryId;
			}
			set
			{
				if ((this.entryId != value))
				{
					this.OnPropertyChanging();
					this.entryId = value;
					this.OnPropertyChanged("EntryId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderID")]
		public override string FolderId
		{
			get
			{
				return this.folderId;
			}
			set
			{
				if ((this.folderId != value))
				{
					this.OnPropertyChanging();
					this.folderId = value;
					this.OnPropertyChanged("FolderId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="DomainPath")]
		public override string DomainPath
		{
			get
			{
				return this.domainPath;
			}
			set
			{
				if ((this.domainPath != value))
				{
					this.OnPropertyChanging();
					this.domainPath = value;
					this.OnPropertyChanged("DomainPath");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LinkLabel")]
		public override string LinkLabel
		{
			get
			{
				return this.linkLabel;
			}
			set
			{
				if ((this.linkLabel != value))
				{
					this.OnPropertyChanging();
					this.linkLabel = value;
					this.OnPropertyChanged("LinkLabel");
				}
			}
		}

		/// <summary>
		/// A change is recognised going from empty to set, from set to null, or to a different
		/// instance compared by reference. If the old target was collected it reads as null, so any
		/// non-null value counts as a change.
		/// </summary>
		public Folder Folder
		{
			get
			{
				return this.folderReference == null ? null : this.folderReference.Target as Folder;
			}
			set
			{
				if ((this.folderReference == null && value != null)
							|| (this.folderReference != null && (value == null || (object)(this.folderReference.Target as Folder) != (object)value)))
				{
					OnPropertyChanging();
					this.folderReference = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("Folder");
				}
			}
		}

		/// <summary>
		/// Exposes Folder through the base type; returns null when unset or collected.
		/// </summary>
		public override FileEntity ParentFolder
		{
			get
			{
				return this.Folder;
			}
		}

		/// <summary>
		/// Same weak-reference pattern as Folder, applied to the entry side of the link.
		/// </summary>
		public FolderEntry Entry
		{
			get
			{
				return this.entryReference == null ? null : this.entryReference.Target as FolderEntry;
			}
			set
			{
				if ((this.entryReference == null && value != null)
							|| (this.entryReference != null && (value == null || (object)(this.entryReference.Target as FolderEntry) != (object)value)))
				{
					OnPropertyChanging();
					this.entryReference = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("Entry");
				}
			}
		}

		public override RecordBase ParentEntry
		{
			get
			{
				return this.Entry;
			}
		}

		[global::System.Runtime.Serialization.DataMember(Name="FolderEntryAccount")]
		public System.Data.Linq.EntitySet<FolderEntryAccount> FolderEntryAccounts
		{
			get
			{
                // The first read loads the set built in the constructor, whose attach and detach
                // actions set and clear ParentFolderRef on the accounts added and removed.
                if (!this.entriesLoaded)
                {
                    this.entriesLoaded = true;
                    this.LoadFolderEntryAccounts(this, this.folderEntryAccounts, "_812978475");
                }
                else if (this.EntriesStale)
                {
                    this.LoadFolderEntryAccounts(this, this.folderEntryAccounts, "_812978475");
                }
                // Cleared even on the first read, so a stale flag set before the first load does
                // not cause a second one.
                this.EntriesStale = false;
				return this.folderEntryAccounts;
			}
			set
			{
				if ((value == null))
				{
					// Null does not drop the set. It empties it and clears the loaded flag, so the
					// next read runs the load hook again.
					this.entriesLoaded = false;
					this.folderEntryAccounts.Clear();
				}
				else
				{
					// The hook runs only on the first non-null assignment. Later assignments go
					// straight to Assign.
					if (!this.entriesAssigned)
					{
						this.entriesAssigned = true;
						this.AssignFolderEntryAccounts(this, ref value, "_812978475");
					}
					// Assign makes the owned set match value. The constructor's actions then clear
					// ParentFolderRef on removed accounts and set it on added ones.
					this.folderEntryAccounts.Assign(value);
				}
			}
		}

		/// <summary>
		/// PropertyChanging fires before the back-reference moves, so listeners see the old state
		/// first.
		/// </summary>
		private void AttachFolderEntryAccount(FolderEntryAccount entity)
		{
			this.OnPropertyChanging();
			entity.ParentFolderRef = this;
		}

		private void DetachFolderEntryAccount(FolderEntryAccount entity)
		{
			this.OnPropertyChanging();
			entity.ParentFolderRef = null;
		}
		
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the cache is rebuilt when it is null, when the
		/// account count differs from the cached count, or when LinksDirty is set. Reading
		/// FolderEntryAccounts in the test can itself trigger a load.
		/// </summary>
		public List<AccessAccount> Links 
        {
            get
            {
                if (links == null || FolderEntryAccounts != null && FolderEntryAccounts.Count != links.Count || LinksDirty)
                {
                    links = new List<AccessAccount>();
                    // The stale flag makes the FolderEntryAccounts read in the foreach reload the
                    // set first.
                    if (FolderEntryAccounts != null) { EntriesStale = true;
                        foreach (var child in FolderEntryAccounts)
                        {
                            // Accounts with no EntryRef or marked deleted are left out. Example:
                            // with three accounts of which one is deleted, two links are cached,
                            // the counts then differ at 3 and 2, and each later read rebuilds the
                            // list.
                            if(child.EntryRef != null && ! child.IsDeleted)
                                links.Add(child.EntryRef);
                        }
                    }
                    LinksDirty = false;
                }
                return links;
            }
            set
            {
                // Only null is accepted, and it drops the cache; any other value is ignored.
                if (value == null)
                    links = null;
            }
        }

		/// <summary>
		/// Built once, Folder before Entry, skipping either one if it is unset or collected, so it
		/// holds zero to two items. Later changes to Folder or Entry do not show until the cache is
		/// cleared by assigning null.
		/// </summary>
		public override ScriptibleEntity[] Parents
        {
            get{
            	if (parents == null)
				{
				    ICollection<ScriptibleEntity> list = new List<ScriptibleEntity>();
                    if (Folder != null)
                        list.Add(Folder);
                    if (Entry != null)
                        list.Add(Entry);
					parents = list.ToArray();
				}
                return parents;
            }
            set
            {
                if (value == null)
                    parents = null;
            }
        }

		/// <summary>
		/// Snapshot of the account set at the first read. Reading FolderEntryAccounts here may load
		/// the set, and accounts added later are missed until the cache is cleared.
		/// </summary>
		public override ScriptibleEntity[] Children
        {
            get
			{
				if (children == null)
				{
					ICollection<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (var account in FolderEntryAccounts as EntitySet<FolderEntryAccount>)
					    list.Add(account);
					children = list.ToArray();
				}
				return children;
			}
			set
            {
                if (value == null)
                    children = null;
            }
        }

        /// <summary>
        /// A Folder or Entry that is unset or collected is skipped. The link is removed from the
        /// folder's list before the entry's.
        /// </summary>
        public override void DetachFromParents()
        {
            // The weak target is read once into a local, so the null check and the Remove call see
            // the same object.
            Folder folder = this.Folder;
            if (folder != null) folder.FolderLinks.Remove(this);
            this.Folder = null;
            FolderEntry entry = this.Entry;
            if (entry != null) entry.FolderLinks.Remove(this);
            this.Entry = null;
        }

		/// <summary>
		/// The setter always wraps value, even null. Reading returns null when the value was null,
		/// has been collected or is not a NoteRecord.
		/// </summary>
		public NoteRecord CopyCache
		{
			get
			{
				return copyCacheReference == null ? null : copyCacheReference.Target as NoteRecord;
			}
			set
			{
				copyCacheReference = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Makes a new NoteRecord and fills it through CopyInto, which also attaches it to the
		/// context.
		/// </summary>
		public NoteRecord CreateCopy(FileSystemVShellDataContext context, bool keepLinks)
		{
			NoteRecord copy = new NoteRecord();
			CopyInto(context, copy, keepLinks);
			return copy;
		}

		public void CopyInto(FileSystemVShellDataContext context, NoteRecord target, bool keepLinks)
		{
			this.CopyBaseStateTo(target);
			target.LinkId = this.LinkId;
			target.EntryId = this.EntryId;
			target.FolderId = this.FolderId;
			target.DomainPath = this.DomainPath;
			target.LinkLabel = this.LinkLabel;
			// Iterates over an array copy, so changes to the set during the loop do not disturb
			// the enumeration.
			foreach (FolderEntryAccount account in this.FolderEntryAccounts.ToArray())
			{
				FolderEntryAccount2 row;
				// Only the first parent to reach an account builds its row. Later parents reuse
				// the stored Row, so an account shared by links A and B gives one row that both
				// targets reference.
				if (!account.IsVisited)
				{
					row = account.CreateRow(context, keepLinks);
					account.Row = row;
					account.IsVisited = true;
				}
				else
				{
					row = account.Row;
				}
				// Example with keepLinks false: A copies the account (count 1 of 2), then B copies
				// it (count 2 of 2), so the account detaches during B's pass.
				target.EntryLinks.Add(row);
				// The account's visitCount is never reset here; it only goes back to zero in
				// ResetVisited. With keepLinks false, the account is detached once its count equals
				// its own Parents.Length, that is, once every one of its parents has copied it.
				account.visitCount++;
				if (!keepLinks && account.visitCount == account.Parents.Length)
					account.DetachFromParents();
			}
			// Attaching happens after EntryLinks is filled, so the target enters ChunkTable with
			// all its rows.
			context.ChunkTable.Attach(target);
		}
    }

    /// <summary>
    /// Holds the shared members for note records: id, folder and author keys, times, text and
    /// title, plus copying and visit reset.
    /// </summary>
    public abstract class FolderNoteBase : TableRecord
    {
        public abstract override event PropertyChangingEventHandler PropertyChanging;
        public abstract override event PropertyChangedEventHandler PropertyChanged;

        public abstract String NoteId { get; set; }
        public abstract String FolderId { get; set; }
        public abstract String AuthorId { get; set; }
        public abstract System.DateTime CreateTime { get; set; }
        public abstract Nullable<System.DateTime> LastModified { get; set; }
        public abstract String Note { get; set; }
        
        public abstract String Title { get; set; }


        public abstract AccountRecordBase Author { get; }
		public abstract FileEntity ParentFolder { get; }
        
        /// <summary>
        /// Compares NoteId only; two null ids count as equal, and other must not be null.
        /// </summary>
        public bool IsSameNote(FolderNoteBase other)
        {
            return (this.NoteId == other.NoteId);
        }
        /// <summary>
        /// Base state first, then the seven fields through the target's setters.
        /// </summary>
        public virtual void CopyTo(FolderNoteBase target)
        {
            this.CopyBaseStateTo(target);
            target.NoteId = this.NoteId;
			target.FolderId = this.FolderId;
			target.AuthorId = this.AuthorId;
			target.CreateTime = this.CreateTime;
			target.LastModified = this.LastModified;
			target.Note = this.Note;
			target.Title = this.Title;
        }
        
        /// <summary>
        /// Same walk as the link base: it stops at nodes already cleared and zeroes visitCount.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = default(int);
                foreach (ScriptibleEntity child in this.Children)
                {
                    child.ResetVisited();
                }
            }
        }
    }
    
	[DataContract(Name = "FolderNote")]
	public class FolderNote2 : FolderNoteBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared empty-name args, so PropertyChanging never names the property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Weak, so the note keeps neither its author account nor its folder alive.
		/// </summary>
		private System.WeakReference authorAccountReference;

		private System.WeakReference folderReference;

		private string noteId;

		private string folderId;

		private string authorId;

		private System.DateTime createTime;

		private Nullable<System.DateTime> lastModified;

		private string note;

		private string title;
        
    #region Extensibility Method Definitions
    /// <summary>
    /// Hands the finished note to the context's static hook at the end of construction.
    /// </summary>
    private void OnCreated()
    {
        FileSystemVShellDataContext.RaiseRecordType30Single(this);
    }
    #endregion

		/// <summary>
		/// Arrays are held strongly and other objects weakly; null clears both.
		/// </summary>
		public object Tag
		{
			get
			{
				if (tagArray != null)
					return tagArray;
				return tagReference == null ? null : tagReference.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
					{
						tagArray = value;
						tagReference = null;
					}
					else
					{
						tagReference = new System.WeakReference(value);
						tagArray = null;
					}
				}
				else
				{
					tagArray = null;
					tagReference = null;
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

		public override event PropertyChangingEventHandler PropertyChanging;

		public override event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanging()
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// NoteId must be set before the key is read.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.NoteId.ToString();
			}
		}

		private System.WeakReference tagReference = null;

		private object tagArray = null;

		/// <summary>
		/// Tracks whether LoadAction has run. Exposed through Loaded and used by EnsureLoaded.
		/// </summary>
		private bool loaded = false;

		/// <summary>
		/// Optional loader; when it is null, EnsureLoaded returns false and does nothing.
		/// </summary>
		public Action<FolderNote2> LoadAction = null;

		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		private System.WeakReference copyCacheReference = null;
		
		public FolderNote2()
		{
			this.authorAccountReference = null;
			this.folderReference = null;
			OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="NoteID")]
		public override string NoteId
		{
			get
			{
				return this.noteId;
			}
			set
			{
				if ((this.noteId != value))
				{
					this.OnPropertyChanging();
					this.noteId = value;
					this.OnPropertyChanged("NoteId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderID")]
		public override string FolderId
		{
			get
			{
				return this.folderId;
			}
			set
			{
				if ((this.folderId != value))
				{
					this.OnPropertyChanging();
					this.folderId = value;
					this.OnPropertyChanged("FolderId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AuthorID")]
		public override string AuthorId
		{
			get
			{
				return this.authorId;
			}
			set
			{
				if ((this.authorId != value))
				{
					this.OnPropertyChanging();
					this.authorId = value;
					this.OnPropertyChanged("AuthorId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CreateTime")]
		public override System.DateTime CreateTime
		{
			get
			{
				return this.createTime;
			}
			set
			{
				// DateTime != compares ticks only, so a value that differs only in Kind raises no
				// events.
				if ((this.createTime != value))
				{
					this.OnPropertyChanging();
					this.createTime = value;
					this.OnPropertyChanged("CreateTime");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LastModified")]
		public override Nullable<System.DateTime> LastModified
		{
			get
			{
				return this.lastModified;
			}
			set
			{
				// Lifted comparison: null to null is no change, and null to a value or a value to
				// null is a change.
				if ((this.lastModified != value))
				{
					this.OnPropertyChanging();
					this.lastModified = value;
					this.OnPropertyChanged("LastModified");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Note")]
		public override string Note
		{
			get
			{
				return this.note;
			}
			set
			{
				if ((this.note != value))
				{
					this.OnPropertyChanging();
					this.note = value;
					this.OnPropertyChanged("Note");
				}
			}
		}

        /// <summary>
        /// A plain flag with no events. Setting it false lets EnsureLoaded run LoadAction again.
        /// </summary>
        public bool Loaded
		{
			get
			{
				return loaded;
			}
			set
			{
				loaded = value;
			}
		}
		
		/// <summary>
		/// Returns whether a loader exists, not whether it ran on this call. The loaded flag is set
		/// only after LoadAction returns, so if the loader throws, the next call tries again.
		/// </summary>
		public bool EnsureLoaded()
        {
            if(LoadAction != null)
            {
                if (!loaded)
                {
                    LoadAction(this);
                    loaded = true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Title")]
		public override string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				if ((this.title != value))
				{
					this.OnPropertyChanging();
					this.title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}

		/// <summary>
		/// Same change test as Folder: set, cleared, or a different instance by reference.
		/// </summary>
		public AccessIdentity AuthorAccount
		{
			get
			{
				return this.authorAccountReference == null ? null : this.authorAccountReference.Target as AccessIdentity;
			}
			set
			{
				if ((this.authorAccountReference == null && value != null)
							|| (this.authorAccountReference != null && (value == null || (object)(this.authorAccountReference.Target as AccessIdentity) != (object)value)))
				{
					this.OnPropertyChanging();
					this.authorAccountReference = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("AuthorAccount");
				}
			}
		}
		
        /// <summary>
        /// Exposes AuthorAccount through the base type; null when unset or collected.
        /// </summary>
        public override AccountRecordBase Author
        {
            get
            {
                return this.AuthorAccount;
            }
        }

		/// <summary>
		/// Weakly held folder. A collected folder reads as null and counts as different when a
		/// non-null value is set.
		/// </summary>
		public Folder Folder
		{
			get
			{
				return this.folderReference == null ? null : this.folderReference.Target as Folder;
			}
			set
			{
				if ((this.folderReference == null && value != null)
							|| (this.folderReference != null && (value == null || (object)(this.folderReference.Target as Folder) != (object)value)))
				{
					OnPropertyChanging();
					this.folderReference = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("Folder");
				}
			}
		}

        public override FileEntity ParentFolder
        {
            get
            {
                return this.Folder;
            }
        }
        
        /// <summary>
        /// Built once, author before folder, with unset or collected ones skipped. It stays cached
        /// until null is assigned.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (parents == null)
				{
					ICollection<ScriptibleEntity> list = new List<ScriptibleEntity>();

			        if (AuthorAccount != null)
				        list.Add((ScriptibleEntity)AuthorAccount);
			        if (Folder != null)
				        list.Add((ScriptibleEntity)Folder);
                
					parents = list.ToArray();
				}
                return parents;
            }
            set
            {
                if (value == null)
                    parents = null;
            }
        }

        /// <summary>
        /// Always an empty array, so a reset walk that reaches a note stops there.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if (children == null)
				{
					ICollection<ScriptibleEntity> list = new List<ScriptibleEntity>();
                    
					children = list.ToArray();
				}
                return children;
            }
            set
            {
                if (value == null)
                    children = null;
            }
        }

        /// <summary>
        /// An AuthorAccount or Folder that is unset or collected is skipped. The note leaves the
        /// author's list before the folder's.
        /// </summary>
        public override void DetachFromParents()
        {
		    // Each weak target is read once into a local, so the check and the Remove call use the
		    // same object.
		    AccessIdentity authorAccount = this.AuthorAccount;
		    if (authorAccount != null) authorAccount.FolderNotes.Remove(this);
		    this.AuthorAccount = null;
			Folder folder = this.Folder;
			if (folder != null) folder.FolderNotes.Remove(this);
			this.Folder = null;
        }

		/// <summary>
		/// Wraps any assigned value weakly, including null; reads return null unless a live
		/// FolderNote is held.
		/// </summary>
		public FolderNote CopyCache
		{
			get
			{
				return copyCacheReference == null ? null : copyCacheReference.Target as FolderNote;
			}
			set
			{
				copyCacheReference = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Makes a new FolderNote and fills it through CopyInto, which attaches it to the context.
		/// </summary>
		public FolderNote CreateCopy(FileSystemVShellDataContext context, bool keepLinks)
		{
			FolderNote copy = new FolderNote();
			CopyInto(context, copy, keepLinks);
			return copy;
		}

		/// <summary>
		/// Copies the seven fields and no child rows, then attaches the target to SnapshotTable.
		/// </summary>
		public void CopyInto(FileSystemVShellDataContext context, FolderNote target, bool keepLinks)
		{
			this.CopyBaseStateTo(target);
			target.NoteId = this.NoteId;
			target.FolderId = this.FolderId;
			target.AuthorId = this.AuthorId;
			target.CreateTime = this.CreateTime;
			target.LastModified = this.LastModified;
			target.Note = this.Note;
			target.Title = this.Title;
			context.SnapshotTable.Attach(target);
		}
    }

    /// <summary>
    /// Empty virtual hooks for a FolderRoot2's folder set, shaped like the link hooks. Assigning
    /// takes the set by ref so it can be replaced, and loading gets a changes list to fill.
    /// </summary>
    public abstract class FolderRecordChangeHandler
    {
        public virtual void OnFoldersAssigning(FolderRoot2 entity, ref System.Data.Linq.EntitySet<Folder> folders, List<Folder> changes, ref HandlingResult handling)
        {
        }

        public virtual void OnFoldersLoading(FolderRoot2 entity, System.Data.Linq.EntitySet<Folder> folders, List<Folder> changes, ref HandlingResult handling)
        {
        }
    }

    /// <summary>
    /// Unlike the other bases it derives from ScriptibleEntity, and its events are declared
    /// abstract rather than overridden.
    /// </summary>
    public abstract class FileEntryBase : ScriptibleEntity
    {
        public abstract event PropertyChangingEventHandler PropertyChanging;
        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract String EntryId { get; set; }
        public abstract String OwnerId { get; set; }
        public abstract Int64 Size { get; set; }
        public abstract Int64 Length { get; set; }
        public abstract String FileName { get; set; }
        public abstract String FilePath { get; set; }
        public abstract Boolean IsEncrypted { get; set; }
        public abstract String MimeType { get; set; }
        public abstract Int64 Version { get; set; }
        public abstract String Checksum { get; set; }
        public abstract String Description { get; set; }
        public abstract String Signature { get; set; }
        public abstract AccessRecordBase Container { get; }
        
        /// <summary>
        /// Compares EntryId only, with string value equality; other must not be null.
        /// </summary>
        public bool IsSameEntry(FileEntryBase other)
        {
            return (this.EntryId == other.EntryId);
        }
        /// <summary>
        /// Base state first, then all twelve entry fields through the target's setters.
        /// </summary>
        public virtual void CopyTo(FileEntryBase target)
        {
            this.CopyBaseStateTo(target);
            target.EntryId = this.EntryId;
			target.OwnerId = this.OwnerId;
			target.Size = this.Size;
			target.Length = this.Length;
			target.FileName = this.FileName;
			target.FilePath = this.FilePath;
			target.IsEncrypted = this.IsEncrypted;
			target.MimeType = this.MimeType;
			target.Version = this.Version;
			target.Checksum = this.Checksum;
			target.Description = this.Description;
			target.Signature = this.Signature;
        }
        
        /// <summary>
        /// Clears the visit mark and count, then descends only while nodes are still marked, which
        /// also ends cycles.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = default(int);
                foreach (ScriptibleEntity child in this.Children)
                {
                    child.ResetVisited();
                }
            }
        }
    }
}
