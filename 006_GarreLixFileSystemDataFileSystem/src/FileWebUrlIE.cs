/*
 * Maps one row of FileSys.[FileWebUrlIE] for LINQ to SQL, holding only its FileID key and a link
 * to a FileWebUrl2 parent that shares that key. The Parent setter keeps the parent's IEUrls set in
 * step. Parents reports that one parent and Children is always empty, so the copy walk and
 * ResetVisited stop at this entity. CopyTo builds a FileWebUrlIe by way of the parent's CopyTo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileWebUrlIE]")]
	public class FileWebUrlIE : EntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private EntityRef<FileWebUrl2> _parent;
		
		private string _fileId;
		#region Extensibility Method Definitions
		/// <summary>
		/// Passes each new instance to the data context's static hook.
		/// </summary>
		void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType17Single(this);
		}
		#endregion
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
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
		
		/// <summary>
		/// Throws if FileId is null.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.FileId.ToString();
			}
		}
		
		public object Tag = null;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		/// <summary>
		/// Weak, so the copy can be collected, after which CachedCopy returns null.
		/// </summary>
		private System.WeakReference _cachedCopyRef = null;
		
		public FileWebUrlIE()
		{
			this._parent = default(EntityRef<FileWebUrl2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_fileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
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
					this.RaisePropertyChanging();
					this._fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey are both FileId, so the row shares its parent's key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_112033786", Storage="_parent", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileWebUrl2 Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				FileWebUrl2 previousValue = this._parent.Entity;
				// Also runs for an equal value when the reference was never loaded or assigned.
				if (((previousValue != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove matters: Remove calls
						// detach_IEUrls, which assigns null to Parent again, and that nested call
						// finds null already stored and does nothing. Reading previousValue.IEUrls
						// also runs that parent's pending load step.
						this._parent.Entity = null;
						previousValue.IEUrls.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						// Add calls attach_IEUrls, which assigns this parent again; since the
						// value is already stored, the nested call does nothing. The key is then
						// taken from the parent.
						value.IEUrls.Add(this);
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.RaisePropertyChanged("Parent");
				}
			}
		}
		
		/// <summary>
		/// The parent viewed as a FileEntityBase2; null when unset.
		/// </summary>
		public override FileEntityBase2 Group
		{
			get
			{
				return this.Parent;
			}
		}
		
		/// <summary>
		/// Holds zero or one entry, captured on first read and kept until null is assigned.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == default(ScriptibleEntity[])))
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					if ((this.Parent != default(FileWebUrl2)))
					{
						temp.Add(((ScriptibleEntity)(this.Parent)));
					}
					this._parents = temp.ToArray();
				}
				return this._parents;
			}
			set
			{
				if ((value == default(ScriptibleEntity[])))
				{
					this._parents = default(ScriptibleEntity[]);
				}
			}
		}
		
		/// <summary>
		/// Always built empty, because this entity has no child sets.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == default(ScriptibleEntity[])))
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					this._children = temp.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == default(ScriptibleEntity[])))
				{
					this._children = default(ScriptibleEntity[]);
				}
			}
		}
		
		/// <summary>
		/// Clears Parent, which removes this row from the parent's IEUrls and resets FileId.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Parent = default(FileWebUrl2);
		}
		
		public FileWebUrlIe CachedCopy
		{
			get
			{
				return ((this._cachedCopyRef == null) 
							? null
							: (this._cachedCopyRef.Target as FileWebUrlIe));
			}
			set
			{
				this._cachedCopyRef = new System.WeakReference(value);
			}
		}
		
		public FileWebUrlIe CreateCopy(bool keepOriginal)
		{
			FileWebUrlIe target = new FileWebUrlIe();
			this.CopyTo(target, keepOriginal);
			return target;
		}
		
		/// <summary>
		/// Parent must be set, since its CopyTo fills the target first; FileId is then written to
		/// target.FileName.
		/// </summary>
		public void CopyTo(FileWebUrlIe target, bool keepOriginal)
		{
			this.CopyBaseStateTo(target);
			this.Parent.CopyTo(target, keepOriginal);
			target.FileName = this.FileId;
		}
	}
}
