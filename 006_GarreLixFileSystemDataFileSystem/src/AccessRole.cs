/*
 * Holds an access role's id, account id and name, with change notifications on each setter, weak
 * links to its folder, owner and snapshot, and a lazily loaded set of folder entry access records.
 * Reading FolderEntries runs LoadEntryAccess, which lets an optional AccessRoleRules object fill a
 * change list. Any changed entries are then passed to the data context and have IsDataInitializing
 * cleared. The set's attach and detach callbacks keep each entry's RoleRef pointing at this role.
 * CopyToSnapshot copies the fields into an AccessRole2, builds one row per entry per traversal
 * using IsVisited, and attaches the snapshot to the context.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.ComponentModel;

	[DataContract(Name = "AccessRole")]
	public partial class AccessRole : AccessRoleBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging raise, so
		/// listeners learn only that something is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string roleId;
		
		private string accountSysId;
		
		private string roleName;
		
		/// <summary>
		/// Held weakly, so the role does not keep its folder alive; Folder returns null once the
		/// target is collected.
		/// </summary>
		private System.WeakReference folderRef;

		public AccessRoleRules AccessRules = null;
		
		private WeakReference ownerRef = null; 
		private object ownerValue = null;

		/// <summary>
		/// Created once in the constructor and never replaced: the setter assigns into it or clears
		/// it, so the attach and detach callbacks stay wired.
		/// </summary>
		private EntitySet<FolderEntryAccess> folderEntries = null;
		/// <summary>
		/// False until the first read of FolderEntries; assigning null resets it, so the next read
		/// runs the load rules again.
		/// </summary>
		private bool folderEntriesLoaded = false;
		public bool FolderEntriesStale = false;

		/// <summary>
		/// Makes the assign rules run only for the first non-null assignment; later assignments go
		/// straight into the set.
		/// </summary>
		private bool folderEntriesAssigned = false;
		
		/// <summary>
		/// Cached on first read of Parents and rebuilt only after Parents is set to null.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		
		/// <summary>
		/// Cached on first read of Children and rebuilt only after Children is set to null.
		/// </summary>
		private ScriptibleEntity[] children = null;

		private WeakReference snapshotRef = null;

		private void OnCreated()
		{
			// Called last in the constructor, so the entry set already exists when the instance is
			// handed to the context.
			FileSystemVShellDataContext.RaiseSessionChange(this);
		}

		public AccessRole()
		{
			this.folderRef = null;
			// Adding an entry to this set calls AttachFolderEntry, and removing one calls
			// DetachFolderEntry.
			this.folderEntries = new EntitySet<FolderEntryAccess>(new Action<FolderEntryAccess>(this.AttachFolderEntry), new Action<FolderEntryAccess>(this.DetachFolderEntry));
			OnCreated();
		}
		
				/// <summary>
				/// The change list starts empty and only the rules can add to it; with no
				/// AccessRules the result stays UnHandled and nothing is reported. The context is
				/// called only when the list is non-empty, and each listed entry has
				/// IsDataInitializing cleared after that call.
				/// </summary>
				private void LoadEntryAccess(ScriptibleEntity sender, EntitySet<FolderEntryAccess> entries, string setName)
		{
			var changes = new List<FolderEntryAccess>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.AccessRules != null)
			{
				this.AccessRules.LoadEntryAccess(this, entries, changes, ref result);
			}
			if (result != HandlingResult.Handled)
			{
				var currentEntries = new List<FolderEntryAccess>(entries);
			}
			if (changes.Count > 0)
			{
				bool refreshTriggered = false;
				FileSystemVShellDataContext.RaiseRecordType22List(sender, changes, setName, out refreshTriggered);
				foreach (var d in changes)
					d.IsDataInitializing = false;
			}
		}
		
		
		
				/// <summary>
				/// Unlike loading, the change list starts as a copy of the incoming entries, so
				/// with no rules every assigned entry is reported. The set is passed by ref, so
				/// rules may swap in another set, and the setter then assigns that replacement.
				/// </summary>
				private void AssignEntryAccess(ScriptibleEntity sender, ref EntitySet<FolderEntryAccess> entries, string setName)
		{
			var changes = entries.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.AccessRules != null) this.AccessRules.AssignEntryAccess(this, ref entries, changes, ref result);
			if (result != HandlingResult.Handled)
			{
				var currentEntries = new List<FolderEntryAccess>(entries);
			}
			if (changes.Count > 0)
			{
				bool refreshTriggered = false;
				FileSystemVShellDataContext.RaiseRecordType22RefList(sender, ref changes, setName, out refreshTriggered);
				foreach (var d in changes)
					d.IsDataInitializing = false;
			}
		}
		
		public object Owner
		{
			// ownerValue wins; a non-array owner clears it.
			get { return this.ownerValue != null ? this.ownerValue : this.ownerRef == null ? null : this.ownerRef.Target; }
			set
			{
				if (value != null) {
					// An array owner is kept strongly and the old ownerRef is left in place but
					// hidden by ownerValue; any other owner is held weakly.
					if (value.GetType().IsArray) this.ownerValue = value; else { this.ownerValue = null; this.ownerRef = new System.WeakReference(value); }
				}
				
				else {
					ownerValue = null;
					this.ownerRef = null;
				}
			}
		}
		
		/// <summary>
		/// Always false for this type.
		/// </summary>
		public bool IsDetached { get { return false; } }
		
		#region INotifyPropertyChanging Members

		public override event PropertyChangingEventHandler PropertyChanging;
		#endregion
	
		#region INotifyPropertyChanged Members

		public override event PropertyChangedEventHandler PropertyChanged;
		#endregion

		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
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
				// Returns the RoleId string itself, so RoleId must be set first: calling ToString
				// on a null reference throws.
				return this.RoleId.ToString();
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code!")]
		[DataMemberAttribute(Name="RoleID")]
		public override string RoleId
		{
			get
			{
				return this.roleId;
			}
			set
			{
				// String inequality compares text, so assigning equal text raises no events;
				// Changing fires before the write and Changed after it.
				if ((this.roleId != value))
				{
					this.RaisePropertyChanging();
					this.roleId = value;
					this.RaisePropertyChanged("RoleId");
				}
			}
		}
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code!")]
		[DataMemberAttribute(Name="AccountSysID")]
		public override string AccountSysId
		{
			get
			{
				return this.accountSysId;
			}
			set
			{
				if ((this.accountSysId != value))
				{
					this.RaisePropertyChanging();
					this.accountSysId = value;
					this.RaisePropertyChanged("AccountSysId");
				}
			}
		}
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code!")]
		[DataMemberAttribute(Name="RoleName")]
		public override string RoleName
		{
			get
			{
				return this.roleName;
			}
			set
			{
				if ((this.roleName != value))
				{
					this.RaisePropertyChanging();
					this.roleName = value;
					this.RaisePropertyChanged("RoleName");
				}
			}
		}

		public AccountSystem2 Folder
		{
			get
			{
				return folderRef == null ? null : this.folderRef.Target as AccountSystem2;
			}
			set
			{
				// Updates only when going from no folder to a folder, from a folder to none, or to
				// a different instance. If the old target was collected, Target is null, so any
				// non-null value counts as different.
				if (((this.folderRef == null) 
							&& (value != null)) 
							|| ((this.folderRef != null) 
							&& ((value == null) 
							|| (ReferenceEquals((this.folderRef.Target as AccountSystem2), value) == false))))
				{
					this.RaisePropertyChanging();
					this.folderRef = value != null ? new System.WeakReference(value) : null;
					this.RaisePropertyChanged("Folder");
				}
			}
		}
		
		/// <summary>
		/// Exposes the weakly held Folder, so this is null once the folder is collected.
		/// </summary>
		public override NamedEntity ParentLink { get { return Folder; }}

				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code!")]
		[DataMemberAttribute(Name="FolderEntryAccess")]
		public EntitySet<FolderEntryAccess> FolderEntries
		{
			get
			{
				// The first read runs the load rules once on the constructor's set, which keeps its
				// attach and detach callbacks and any entries assigned before. Later reads reload
				// only while FolderEntriesStale is set.
				if ((!this.folderEntriesLoaded))
				{
				   this.folderEntriesLoaded = true;
				   // Runs the load rules on the constructor's set, which keeps its callbacks and
				   // any entries assigned earlier; later reads reload only while
				   // FolderEntriesStale is set.
				   this.LoadEntryAccess(this, folderEntries, "_1661460496");
				}
				else if (this.FolderEntriesStale)
				    this.LoadEntryAccess(this, folderEntries, "_1661460496");
			    // The stale flag is cleared on every read, including the first.
			    this.FolderEntriesStale = false;
			    return this.folderEntries;
			}
			set
			{
				if ((value == null))
				{
					this.folderEntriesLoaded = false;
					// Clearing the existing set detaches each entry through DetachFolderEntry, and
					// the reset load flag makes the next read run the load rules again.
					this.folderEntries.Clear();
				}
				else
				{
					if (!folderEntriesAssigned)
					{
						folderEntriesAssigned = true;
						this.AssignEntryAccess(this, ref value, "_1661460496");
					}
					// Copies the entries into the existing set instead of replacing it, so the
					// callbacks fire for them.
					this.folderEntries.Assign(value);
				}
			}
		}

		private void AttachFolderEntry(FolderEntryAccess entity)
		{
			// Only PropertyChanging is raised here; no PropertyChanged follows the link change.
			this.RaisePropertyChanging();
			entity.RoleRef = this;
		}
		
		private void DetachFolderEntry(FolderEntryAccess entity)
		{
			this.RaisePropertyChanging();
			entity.RoleRef = null;
		}
		
		/// <summary>
		/// Holds at most the folder; the array is not rebuilt when Folder changes until Parents is
		/// set to null, and any non-null value assigned is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (parents == null)
				{
					var items = new List<ScriptibleEntity>();
					if(this.Folder != null) items.Add(this.Folder);
					parents = items.ToArray();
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
		/// Built from FolderEntries, so the first read can trigger the load rules; a non-null
		/// assignment is ignored.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (children == null)
				{
					var items = new List<ScriptibleEntity>();
					foreach (var i in this.FolderEntries) items.Add(i);
					children = items.ToArray();
				}
				return children;
			}
			set
			{
				if (value == null)
					children = null;
			}
		}
		public override void DetachFromParents()
		{
			// The folder is read before Folder is cleared, so this role can still be removed from
			// that folder's AccessRoles.
			var folder = this.Folder;
			if (folder != null) folder.AccessRoles.Remove(this);
			this.Folder = null;
		}
		public AccessRole2 Snapshot
		{
			get { return snapshotRef == null ? null : snapshotRef.Target as AccessRole2; }
			// Any value is wrapped, including null, and the getter then yields null.
			set { snapshotRef = new WeakReference(value); }
		}

		public AccessRole2 CreateSnapshot(FileSystemVShellDataContext context, bool keepAttached)
		{
			var snapshot = new AccessRole2();
			CopyToSnapshot(context, snapshot, keepAttached);
			return snapshot;
		}

		public void CopyToSnapshot(FileSystemVShellDataContext context, AccessRole2 target, bool keepAttached)
		{
			CopyBaseStateTo(target);
			target.RoleId = RoleId;
			target.AccountSysId = AccountSysId;
			target.RoleName = RoleName;
			// The loop runs over a copy, so changes made to the set during it, including by
			// DetachFromParents, do not break the enumeration.
			var entries = this.FolderEntries.ToArray();
			foreach (var entry in entries)
			{
				LockRecord row;
				// A row is built only on an entry's first visit and then reused, so an entry
				// reached from several roles gives one row. Example: with two parents and
				// keepAttached false, the first visit sets visitCount to 1 and the entry stays
				// attached; the second makes it 2, equal to Parents.Length, and the entry is
				// detached.
				if (!entry.IsVisited)
				{
					row = entry.CreateRow(context, keepAttached);
				    entry.Row = row;
				    entry.IsVisited = true;
				}
				else row = entry.Row;
				target.Members.Add(row);
				entry.visitCount++;
				if(!keepAttached && entry.visitCount == entry.Parents.Length)
				    entry.DetachFromParents();
            }
			// The snapshot is attached only after all member rows have been added.
			context.AccessRole2s.Attach(target);
		}
	}
}
