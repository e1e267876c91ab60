/*
 * Declares an abstract entity for a file or folder record, with change-notification events,
 * abstract attribute properties and parent links that subclasses supply. CopyTo first passes
 * shared base state through _251184924, then copies each settable attribute onto another entity;
 * Parent and ParentFolder have no setters and are not copied. ResetVisited clears the visit flag
 * and count through wrapper properties and invalidates each ChangeSender child, but only when the
 * entity was marked visited. IsSameEntry compares only name and folder kind.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	public abstract partial class FileEntity : ScriptibleEntity {
		
		public abstract event System.ComponentModel.PropertyChangedEventHandler
			PropertyChanged
			;
		
		public abstract event System.ComponentModel.PropertyChangingEventHandler
			PropertyChanging
			;

		public abstract string
		    Name
		    { get; set; }

		public abstract string
		    Path
		    { get; set; }

		public abstract string
		    Description
		    { get; set; }

		public abstract string
		    Checksum
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsHidden
		    { get; set; }

		public abstract System.Nullable<long>
		    Size
		    { get; set; }

		public abstract System.Nullable<long>
		    CompressedSize
		    { get; set; }

		public abstract bool
		    IsFolder
		    { get; set; }

		public abstract System.Nullable<System.DateTime>
		    CreatedOn
		    { get; set; }

		public abstract int
		    Version
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsArchived
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsSystem
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsTemporary
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsEncrypted
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsCompressed
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsShared
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsLocked
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsVisible
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsExecutable
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsReadOnly
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsBackedUp
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsIndexed
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsShortcut
		    { get; set; }

		public abstract System.Nullable<bool>
		    IsPinned
		    { get; set; }

		public abstract System.Nullable<System.DateTime>
		    ModifiedOn
		    { get; set; }

		public abstract System.Nullable<long>
		    AllocatedSize
		    { get; set; }

		public abstract System.Nullable<System.DateTime>
		    AccessedOn
		    { get; set; }

		public abstract System.Nullable<System.DateTime>
		    DeletedOn
		    { get; set; }

		public abstract FileEntity
		    Parent
		    { get; }

		public abstract FileEntryBase
		    ParentFolder
		    { get; }
		
		/// <summary>
		/// Entries match when both Name and IsFolder are equal, so a file and a folder with the
		/// same name do not match. Path, size and dates are ignored. The string comparison is
		/// ordinal and case-sensitive. A null other throws NullReferenceException.
		/// </summary>
		public bool IsSameEntry(FileEntity other) {
			return (
				(Name == other.Name) && 
				(IsFolder == other.IsFolder));
		}
		
		/// <summary>
		/// Base state is copied before the attributes, and overriding classes can extend the copy.
		/// The target must not be null, and its values are written through its own setters.
		/// </summary>
		public virtual void CopyTo(FileEntity other) {
			_251184924(other);
			other.Name = Name;
			other.Path = Path;
			other.Description = Description;
			other.Checksum = Checksum;
			other.IsHidden = IsHidden;
			other.Size = Size;
			other.CompressedSize = CompressedSize;
			other.IsFolder = IsFolder;
			other.CreatedOn = CreatedOn;
			other.Version = Version;
			other.IsArchived = IsArchived;
			other.IsSystem = IsSystem;
			other.IsTemporary = IsTemporary;
			other.IsEncrypted = IsEncrypted;
			other.IsCompressed = IsCompressed;
			other.IsShared = IsShared;
			other.IsLocked = IsLocked;
			other.IsVisible = IsVisible;
			other.IsExecutable = IsExecutable;
			other.IsReadOnly = IsReadOnly;
			other.IsBackedUp = IsBackedUp;
			other.IsIndexed = IsIndexed;
			other.IsShortcut = IsShortcut;
			other.IsPinned = IsPinned;
			other.ModifiedOn = ModifiedOn;
			other.AllocatedSize = AllocatedSize;
			other.AccessedOn = AccessedOn;
			other.DeletedOn = DeletedOn;
		}
		
		/// <summary>
		/// The flag check makes the call do nothing on an unvisited entity. Children are
		/// invalidated only on the first reset after a visit, not again on repeated calls.
		/// </summary>
		public override void ResetVisited() {
			if (_476701443) {
				this._476701443 = false;
				this.__444245915 = 0;
				foreach (ChangeSender sender in this._2138347489) {
					sender.Invalidate();
				}
			}
		}

		// The change-flag names of this version stand for the visit flag, count, children and base-state copy.
		public bool _476701443 { get { return IsVisited; } set { IsVisited = value; } }
		public int __444245915 { get { return visitCount; } set { visitCount = value; } }
		/// <summary>
		/// Each read filters Children down to ChangeSender instances into a new array, so children
		/// of other types are skipped.
		/// </summary>
		public ChangeSender[] _2138347489 { get { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<ChangeSender>(Children)); } }
		/// <summary>
		/// Accepts any ScriptibleEntity, not only a FileEntity, and delegates to CopyBaseStateTo.
		/// </summary>
		protected void _251184924(ScriptibleEntity other) { CopyBaseStateTo(other); }

		protected FileEntity() {
		}
	}
}
