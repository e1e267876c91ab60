/*
 * Maps the FileSys.[FileMicrosoftOffice] table row to an entity for LINQ to SQL change tracking.
 * Its key column, FileID, doubles as the foreign key to a FileBrowseable parent. The Parent setter
 * keeps both sides linked by updating the parent's FileTags collection and copying the parent's
 * Key into FileId. Parents and Children are cached arrays that a caller resets by assigning null.
 * CopyTo and CreateCopy move state into an OfficeFile.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileMicrosoftOffice]")]
	public class FileMicrosoftOffice : FolderBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, raised before every change whichever
		/// property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private PropertyChangingEventHandler propertyChanging;
		
		private PropertyChangedEventHandler propertyChanged;
		

		private EntityRef<FileBrowseable> _parent;

		private string _fileId;

		private System.Nullable<bool> _isXmlBased;

		private void OnCreated()
		{
			// Runs once at the end of the constructor, after _parent is initialised.
			FileSystemVShellDataContext.NotifyRecord42(this);
		}
		
		public bool IsReadOnly
		{
			get
			{
				// Always false, whatever the entity's state.
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Lock-free add: if another thread swaps the delegate between the read and
				// CompareExchange, the exchange fails and the loop retries with the newer value.
				PropertyChangingEventHandler iV = this.propertyChanging;
				PropertyChangingEventHandler t_l;
				do
				{
					t_l = iV;
					PropertyChangingEventHandler t_temp = (PropertyChangingEventHandler)System.Delegate.Combine(t_l, value);
					iV = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, t_temp, t_l);
				}
				while ((object) iV != (object) t_l);
			}
			remove
			{
				PropertyChangingEventHandler iV = this.propertyChanging;
				PropertyChangingEventHandler t_l;
				do
				{
					t_l = iV;
					PropertyChangingEventHandler t_temp = (PropertyChangingEventHandler)System.Delegate.Remove(t_l, value);
					iV = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, t_temp, t_l);
				}
				while ((object) iV != (object) t_l);
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler iV = this.propertyChanged;
				PropertyChangedEventHandler t_l;
				do
				{
					t_l = iV;
					PropertyChangedEventHandler t_temp = (PropertyChangedEventHandler)System.Delegate.Combine(t_l, value);
					iV = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, t_temp, t_l);
				}
				while ((object) iV != (object) t_l);
			}
			remove
			{
				PropertyChangedEventHandler iV = this.propertyChanged;
				PropertyChangedEventHandler t_l;
				do
				{
					t_l = iV;
					PropertyChangedEventHandler t_temp = (PropertyChangedEventHandler)System.Delegate.Remove(t_l, value);
					iV = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, t_temp, t_l);
				}
				while ((object) iV != (object) t_l);
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				// The key is the FileId text itself, since FileId is already a string.
				return this.FileId.ToString();
			}
		}
		
		public object Tag = null;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		private System.WeakReference _copyRef = null;
		
		public FileMicrosoftOffice()
		{
			this._parent = default(EntityRef<FileBrowseable>);
			this.OnCreated();
		}
		
		/// <summary>
		/// A SQL UniqueIdentifier primary key held as a string; as the association below shows, it
		/// is also the foreign key to the parent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[FileID]")]
		public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				// Events fire only on an actual change, so assigning the same string again raises
				// nothing.
				if ((this._fileId != value))
				{
					this.RaisePropertyChanging();
					this._fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// This property is bound to the [IsXmlBased] column; CopyTo writes it to the target's
		/// IsXmlBased.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isXmlBased", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[IsXmlBased]")]
		public override System.Nullable<bool> IsFavorite
		{
			get
			{
				return this._isXmlBased;
			}
			set
			{
				if ((this._isXmlBased != value))
				{
					this.RaisePropertyChanging();
					this._isXmlBased = value;
					this.RaisePropertyChanged("IsFavorite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__608792017", Storage="_parent", ThisKey="FileId", OtherKey="Key", IsForeignKey=true)]
		public FileBrowseable Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				FileBrowseable t_previousValue = this._parent.Entity;
				// The HasLoadedOrAssignedValue check makes the first assignment always run: on a
				// fresh entity, setting null to null still clears _fileId and raises both events.
				if (((t_previousValue != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((t_previousValue != null))
					{
						// The link is cleared before calling the old parent's FileTags.Remove, so
						// anything that reads Parent during that call gets null.
						this._parent.Entity = null;
						t_previousValue.FileTags.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						value.FileTags.Add(this);
						// Setting a parent whose Key is "abc" makes FileId "abc"; setting null
						// resets FileId to null.
						this._fileId = value.Key;
					}
					else
					{
						this._fileId = default(string);
					}
					this.RaisePropertyChanged("Parent");
				}
			}
		}

		public override KeyedEntityBase FolderParent
		{
			get
			{
				return this.Parent;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once from the current Parent, so it holds zero or one item, and it stays
				// stale after Parent changes until Parents is set to null.
				if ((this._parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					if((this.Parent != null))
					{
						list.Add(this.Parent);
					}
					this._parents = list.ToArray();
				}
				return this._parents;
			}
			set
			{
				// Only null is accepted, to clear the cache; any other value is ignored.
				if ((value == null))
				{
					this._parents = null;
				}
			}
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					// Always an empty array: this entity has no children.
					this._children = list.ToArray();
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

		public override void DetachFromParents()
		{
			// Goes through the Parent setter, so the entity also leaves the old parent's FileTags
			// and FileId becomes null.
			this.Parent = null;
		}
		
		public OfficeFile Copy
		{
			get
			{
				// Held weakly, so this returns null if nothing was assigned or the copy has been
				// collected.
				return ((this._copyRef == null) ? null : (this._copyRef.Target as OfficeFile));
			}
			set
			{
				this._copyRef = new System.WeakReference(value);
			}
		}

		public   OfficeFile CreateCopy(bool recursive)
		{
			OfficeFile copy = new OfficeFile();
			this.CopyTo(copy, recursive);
			return copy;
		}

		public   void CopyTo(OfficeFile target, bool recursive)
		{
			this.CopyBaseStateTo(target);
			// Parent is dereferenced with no check, so a parent must be set before copying.
			this.Parent.CopyTo(target, recursive);
			// FileId goes into the target's FileName, and IsFavorite into its IsXmlBased.
			target.FileName = this.FileId;
			target.IsXmlBased = this.IsFavorite;
		}
	}
}
