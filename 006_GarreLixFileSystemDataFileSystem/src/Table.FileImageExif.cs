/*
 * Maps one row of FileSys.[FileImageExif] for LINQ to SQL, keyed by a string FileId that is also a
 * foreign key to a FileImage. Nine nullable string columns are exposed through inherited property
 * names that do not match them; for instance, ImageTitle stores the CameraModel column. Each
 * setter acts only when the value differs: it raises PropertyChanging, writes the field and raises
 * PropertyChanged. The Image association keeps the FileImage's Subtitles set in step and copies
 * its key, and CopyTo writes the values into a FileImageExif2 under the column names.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileImageExif]")]
	public class FileImageExif: FileImageBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name goes with every changing
		/// notification, so sets allocate nothing for it, but listeners cannot tell from it which
		/// property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Holds the FileImage end of the foreign-key association; the default value counts as
		/// neither loaded nor assigned, which the Image setter checks.
		/// </summary>
		private System.Data.Linq.EntityRef<FileImage> _image;

		private string _fileId;

		private string _cameraModel;

		private string _cameraManufacturer;

		private string _gpsAltitude;

		private string _gpsAltitudeRef;

		private string _gpsLatitude;

		private string _gpsLatitudeRef;

		private string _gpsLongitude;

		private string _gpsLongitudeRef;

		private string _gpsTimeStamp;

		/// <summary>
		/// Called by the constructor once _image is initialised, handing the new instance to a
		/// static hook on the data context.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord30(this);
		}

		public FileImageExif()
		{
			this._image = default(System.Data.Linq.EntityRef<FileImage>);
			OnCreated();
		}
		/// <summary>
		/// Primary key, stored in the database as a UniqueIdentifier but held here as a string;
		/// setting it directly does not touch the Image association.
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
				// String inequality compares by value, so assigning an equal value raises no
				// events and leaves the entity unchanged for change tracking.
				if ((this._fileId != value))
				{
					this.NotifyPropertyChanging();
					this._fileId = value;
					this.NotifyPropertyChanged("FileId");
				}
			}
		}

		/// <summary>
		/// Property name and column differ: ImageTitle reads and writes CameraModel, and the eight
		/// properties after it follow the same pattern with their own columns, which CopyTo maps
		/// back. WhenChanged means the column joins the update's concurrency check only when it has
		/// been modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cameraModel", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[CameraModel]")]
		public override string ImageTitle
		{
			get
			{
				return this._cameraModel;
			}
			set
			{
				if ((this._cameraModel != value))
				{
					this.NotifyPropertyChanging();
					this._cameraModel = value;
					this.NotifyPropertyChanged("ImageTitle");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cameraManufacturer", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[CameraManufacturer]")]
		public override string ImageSubject
		{
			get
			{
				return this._cameraManufacturer;
			}
			set
			{
				if ((this._cameraManufacturer != value))
				{
					this.NotifyPropertyChanging();
					this._cameraManufacturer = value;
					this.NotifyPropertyChanged("ImageSubject");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsAltitude", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSAltitude]")]
		public override string ImageTakenOn
		{
			get
			{
				return this._gpsAltitude;
			}
			set
			{
				if ((this._gpsAltitude != value))
				{
					this.NotifyPropertyChanging();
					this._gpsAltitude = value;
					this.NotifyPropertyChanged("ImageTakenOn");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsAltitudeRef", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSAltitudeRef]")]
		public override string ImageUri
		{
			get
			{
				return this._gpsAltitudeRef;
			}
			set
			{
				if ((this._gpsAltitudeRef != value))
				{
					this.NotifyPropertyChanging();
					this._gpsAltitudeRef = value;
					this.NotifyPropertyChanged("ImageUri");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsLatitude", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLatitude]")]
		public override string ImageAuthor
		{
			get
			{
				return this._gpsLatitude;
			}
			set
			{
				if ((this._gpsLatitude != value))
				{
					this.NotifyPropertyChanging();
					this._gpsLatitude = value;
					this.NotifyPropertyChanged("ImageAuthor");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsLatitudeRef", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLatitudeRef]")]
		public override string ImageComments
		{
			get
			{
				return this._gpsLatitudeRef;
			}
			set
			{
				if ((this._gpsLatitudeRef != value))
				{
					this.NotifyPropertyChanging();
					this._gpsLatitudeRef = value;
					this.NotifyPropertyChanged("ImageComments");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsLongitude", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLongitude]")]
		public override string ImageCopyright
		{
			get
			{
				return this._gpsLongitude;
			}
			set
			{
				if ((this._gpsLongitude != value))
				{
					this.NotifyPropertyChanging();
					this._gpsLongitude = value;
					this.NotifyPropertyChanged("ImageCopyright");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsLongitudeRef", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLongitudeRef]")]
		public override string ImageKeywords
		{
			get
			{
				return this._gpsLongitudeRef;
			}
			set
			{
				if ((this._gpsLongitudeRef != value))
				{
					this.NotifyPropertyChanging();
					this._gpsLongitudeRef = value;
					this.NotifyPropertyChanged("ImageKeywords");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_gpsTimeStamp", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSTimeStamp]")]
		public override string ImageCaption
		{
			get
			{
				return this._gpsTimeStamp;
			}
			set
			{
				if ((this._gpsTimeStamp != value))
				{
					this.NotifyPropertyChanging();
					this._gpsTimeStamp = value;
					this.NotifyPropertyChanged("ImageCaption");
				}
			}
		}

		private PropertyChangingEventHandler _propertyChanging;
		
		private PropertyChangedEventHandler _propertyChanged;
		
		/// <summary>
		/// Lock-free subscription: read the current delegate, build the combined one, and
		/// CompareExchange stores it only if the field still holds what was read; if another thread
		/// changed it meanwhile, the loop retries with the newer value so no handler is lost.
		/// </summary>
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
		
		/// <summary>
		/// Foreign key: this record's FileId refers to FileImage.FileId, and the other side lists
		/// this record in its Subtitles set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1934197832", Storage="_image", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileImage Image
		{
			get
			{
				return this._image.Entity;
			}
			set
			{
				FileImage previousImage = this._image.Entity;
				// Runs on a real change and also on the first assignment, even of null, so an
				// unloaded reference is marked as assigned.
				if (((previousImage != value) 
							|| (this._image.HasLoadedOrAssignedValue == false)))
				{
					this.NotifyPropertyChanging();
					if ((previousImage != null))
					{
						// The reference is cleared before removal from the old image's Subtitles,
						// so this record no longer points at that image while the set is updated.
						this._image.Entity = null;
						previousImage.Subtitles.Remove(this);
					}
					this._image.Entity = value;
					if ((value != null))
					{
						value.Subtitles.Add(this);
						// The key goes straight into the field, so only the Image notification
						// fires; attaching to an image whose FileId is X sets this FileId to X,
						// and assigning null resets it to null.
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.NotifyPropertyChanged("Image");
				}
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
		
		public bool IsDeferred
		{
			get
			{
				return false;
			}
		}
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Returns FileId as a string; a null FileId, as left after Image is set to null, makes
		/// this throw.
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
		/// Weak, so the cached copy does not keep its FileImageExif2 alive; the getter yields null
		/// once that object is collected.
		/// </summary>
		private WeakReference _cachedCopy = null;

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once, on first read, from Image as it is at that moment, and later changes
				// to Image are not reflected. The setter accepts only null, which clears the cache
				// so the next read rebuilds it; non-null values are ignored.
				if ((this._parents == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if ((this.Image != null))
					list.Add(((ScriptibleEntity)(this.Image)));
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

		/// <summary>
		/// Goes through the Image setter, so this record also leaves the old image's Subtitles set
		/// and its FileId becomes null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Image = default(FileImage);
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// This record has no child entities, so the cached array is always empty.
				if ((this._children == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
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
		
		public override FileEntityBase4 RootEntity
		{
			get
			{
				return this.Image;
			}
		}

		public FileImageExif2 CachedCopy
		{
			get
			{
				return ((this._cachedCopy == null) ? null : (this._cachedCopy.Target as FileImageExif2));
			}
			set
			{
				this._cachedCopy = new WeakReference(value);
			}
		}
		
		/// <summary>
		/// Returns a new FileImageExif2 filled by CopyTo, passing preserveSource through unchanged.
		/// </summary>
		public FileImageExif2 CreateCopy(bool preserveSource)
		{
			FileImageExif2 result = new FileImageExif2();
			this.CopyTo(result, preserveSource);
			return result;
		}
		
		/// <summary>
		/// Copies base state, then lets the image write its values into the same target, then
		/// writes this record's values, so where both set a property this record's value is the one
		/// left. Image must be set or this throws.
		/// </summary>
		public void CopyTo(FileImageExif2 target, bool preserveSource)
		{
			this.CopyBaseStateTo(target);
			this.Image.CopyTo(target, preserveSource);
			// Each inherited property goes back to its column-named counterpart, and FileId
			// becomes the target's FileName.
			target.FileName = this.FileId;
			target.CameraModel = this.ImageTitle;
			target.CameraManufacturer = this.ImageSubject;
			target.GPSAltitude = this.ImageTakenOn;
			target.GPSAltitudeRef = this.ImageUri;
			target.GPSLatitude = this.ImageAuthor;
			target.GPSLatitudeRef = this.ImageComments;
			target.GPSLongitude = this.ImageCopyright;
			target.GPSLongitudeRef = this.ImageKeywords;
			target.GPSTimeStamp = this.ImageCaption;
		}
	}
}
