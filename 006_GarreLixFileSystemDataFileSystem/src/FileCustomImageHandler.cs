/*
 * Maps one row of FileSys.[FileCustomImageHandler], which links a DataProcApplication to a
 * FileImage under a composite key made of the application id and the file id. Each column setter
 * does nothing when the value is unchanged; otherwise it raises PropertyChanging before the write
 * and PropertyChanged after it. The two association setters keep both ends in step: they leave the
 * old parent's collection, join the new parent's and copy its key into the matching column.
 * Parents is a lazily built cache, and a caller clears it by assigning null. CreateCopy turns the
 * row's column values into a new CustomImageHandler.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomImageHandler]")]
	public class FileCustomImageHandler : FileHandler, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging call reuses this one instance, so raising the event allocates
		/// nothing; the instance carries no property name.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private EntityRef<DataProcApplication> _Application;
		
		private EntityRef<FileImage> _File;
		
		private string _ApplicationID;
		
		private string _FileID;
		
		private System.Nullable<double> _AssocWeight;
		
		private string _CmdLineParameters;
		
		private System.Nullable<bool> _RunAsAdmin;

		#region Extensibility Method Declarations

		private void OnCreated()
		{
			// Runs last in the constructor, after both association references are reset, so the
			// data context receives an instance that has no parents yet.
			FileSystemVShellDataContext.NotifyRecord12(this);
		}
		public bool IsReadOnly { get { return false; } }

		#endregion
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				// Joins the two key parts with a colon: application "a1" and file "f7" give
				// "a1:f7". A null part throws NullReferenceException, as it does on a new instance
				// before the keys are set.
				return this.ApplicationId.ToString() + ":" + this.FileId.ToString();
			}
		}
		
		public object UserData = null;
		
		private ScriptibleEntity[] _Parents = null;
		
		private ScriptibleEntity[] _Children = null;
		
		/// <summary>
		/// A weak reference does not keep the cached copy alive; once the copy is collected,
		/// CopyCache reads null.
		/// </summary>
		private WeakReference _CopyCacheReference = null;
		
		public FileCustomImageHandler()
		{
			// A default EntityRef has no loaded or assigned value, so the first Application or
			// FileRef assignment passes the setter's guard even when it assigns null.
			this._Application = default(EntityRef<DataProcApplication>);
			this._File = default(EntityRef<FileImage>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplicationID]", Storage="_ApplicationID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId
		{
			get
			{
				return this._ApplicationID;
			}
			set
			{
				// Strings compare by value here, so assigning an equal id raises no events.
				if ((this._ApplicationID != value))
				{
					this.SendPropertyChanging();
					this._ApplicationID = value;
					this.SendPropertyChanged("ApplicationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileID;
			}
			set
			{
				if ((this._FileID != value))
				{
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocWeight]", Storage="_AssocWeight", DbType="Float NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<double> AssocWeight
		{
			get
			{
				return this._AssocWeight;
			}
			set
			{
				// Nullable comparison: null equals null, but null and 0.0 differ, so setting 0.0
				// over null raises both events.
				if ((this._AssocWeight != value))
				{
					this.SendPropertyChanging();
					this._AssocWeight = value;
					this.SendPropertyChanged("AssocWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CmdLineParameters]", Storage="_CmdLineParameters", DbType="NVarChar(250) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string CmdLineParameters
		{
			get
			{
				return this._CmdLineParameters;
			}
			set
			{
				if ((this._CmdLineParameters != value))
				{
					this.SendPropertyChanging();
					this._CmdLineParameters = value;
					this.SendPropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RunAsAdmin]", Storage="_RunAsAdmin", DbType="Bit NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> RunAsAdmin
		{
			get
			{
				return this._RunAsAdmin;
			}
			set
			{
				if ((this._RunAsAdmin != value))
				{
					this.SendPropertyChanging();
					this._RunAsAdmin = value;
					this.SendPropertyChanged("RunAsAdmin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileCustomImageHandler_Application", Storage="_Application", ThisKey="ApplicationId", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication Application
		{
			get
			{
				return this._Application.Entity;
			}
			set
			{
				DataProcApplication previousValue = this._Application.Entity;
				// The second test lets the very first assignment run even when it equals the
				// current value.
				if (((previousValue != value) 
							|| (this._Application.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the handler leaves the previous
						// application's Outputs, so this side has stopped pointing at that
						// application first.
						this._Application.Entity = null;
						previousValue.Outputs.Remove(this);
					}
					this._Application.Entity = value;
					if ((value != null))
					{
						value.Outputs.Add(this);
						// The key is copied from ApplId, the association's OtherKey, straight into
						// the field, so only the Application change is announced and no
						// ApplicationId events fire.
						this._ApplicationID = value.ApplId;
					}
					else
					{
						// Removing the application also clears the key column.
						this._ApplicationID = default(string);
					}
					this.SendPropertyChanged("Application");
				}
			}
		}
		
		public override SecurityEntryBase MediaStream
		{
			get
			{
				// Exposes the application through the base type's member.
				return this.Application;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileCustomImageHandler_File", Storage="_File", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileImage FileRef
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				FileImage previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.Links.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.Links.Add(this);
						// As with Application, FileId takes the file's own FileId directly,
						// without raising its own change events.
						this._FileID = value.FileId;
					}
					else
					{
						this._FileID = default(string);
					}
					this.SendPropertyChanged("FileRef");
				}
			}
		}
		
		public override FileEntityBase4 CustomStream
		{
			get
			{
				return this.FileRef;
			}
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once from whichever parents are set, with Application first; later
				// association changes do not refresh it until Parents is set to null.
				if ((this._Parents == null))
				{
					List<ScriptibleEntity> contained = new List<ScriptibleEntity>();
					if ((this.Application != null))
					{
						contained.Add(((ScriptibleEntity)(this.Application)));
					}
					if ((this.FileRef != null))
					{
						contained.Add(((ScriptibleEntity)(this.FileRef)));
					}
					this._Parents = contained.ToArray();
				}
				return this._Parents;
			}
			set
			{
				// Only null is accepted, and it acts as a reset; any other assigned array is
				// ignored.
				if ((value == null))
				{
					this._Parents = null;
				}
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// This handler has no children, so the cache always holds an empty array.
				if ((this._Children == null))
				{
					List<ScriptibleEntity> contained = new List<ScriptibleEntity>();
					this._Children = contained.ToArray();
				}
				return this._Children;
			}
			set
			{
				if ((value == null))
				{
					this._Children = null;
				}
			}
		}
		public override void DetachFromParents()
		{
			 // Going through the setters removes this handler from the application's Outputs and
			 // the file's Links, and nulls both keys.
			 this.Application = null;
			 this.FileRef = null;
		}
		
		public CustomImageHandler CopyCache
		{
			get { return (_CopyCacheReference != null ? _CopyCacheReference.Target as CustomImageHandler : null); }
			set { _CopyCacheReference = new WeakReference(value); }
		}
		
		/// <summary>
		/// Returns a fresh CustomImageHandler that carries this row's base state and column values;
		/// the associated entities themselves are not copied.
		/// </summary>
		public CustomImageHandler CreateCopy(bool __CopyAssociatedEntities)
		{
		    var _entity = new CustomImageHandler();
            CopyFieldsTo(_entity, __CopyAssociatedEntities);
		    return _entity;
		}
		
		public void CopyFieldsTo(CustomImageHandler __TargetEntity, bool __CopyAssociatedEntities)
		{
		    // The base class's state goes across first, then the two key parts and the three
		    // optional columns.
		    CopyBaseStateTo(__TargetEntity);
		    __TargetEntity.ApplicationId = ApplicationId;
		    __TargetEntity.FileId = FileId;
		    __TargetEntity.AssocWeight = AssocWeight;
		    __TargetEntity.CmdLineParameters = CmdLineParameters;
		    __TargetEntity.RunAsAdmin = RunAsAdmin;
		}
	}
}
