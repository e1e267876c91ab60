#pragma warning disable 1591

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

	public abstract class ApplicationEntityBase : TableRecord
	{
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string ApplicationID
		{
			get;
			set;
		}

		public abstract string FileId
		{
			get;
			set;
		}

		public abstract System.Nullable<double> AssocWeight
		{
			get;
			set;
		}

		public abstract string CmdLineParameters
		{
			get;
			set;
		}

		public abstract System.Nullable<bool> RunAsAdmin
		{
			get;
			set;
		}

		public abstract SecurityEntryBase FileTarget
		{
			get;
		}

		public abstract FileRecordBase3 ApplicationTarget
		{
			get;
		}

		public bool SameKeyAs(ApplicationEntityBase item)
		{
			return ApplicationID == item.ApplicationID && 
				   FileId == item.FileId;
		}
		public virtual void CopyValuesTo(ApplicationEntityBase item)
		{
			CopyBaseStateTo(item);
			item.ApplicationID = this.ApplicationID;
			item.FileId = this.FileId;
			item.AssocWeight = this.AssocWeight;
			item.CmdLineParameters = this.CmdLineParameters;
			item.RunAsAdmin = this.RunAsAdmin;
		}
		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;
				foreach (ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}
		protected ApplicationEntityBase()
		{
		}
	}
}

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

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileLibraryHandler")]
	public class FileLibraryHandler : ApplicationEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private WeakReference _Record;

		private WeakReference _Library;

		private string _ApplicationID;

		private string _FileId;

		private System.Nullable<double> _AssocWeight;

		private string _CmdLineParameters;

		private System.Nullable<bool> _RunAsAdmin;

		private WeakReference _WeakObject = null;

		private object _StaticObject = null;

		private ScriptibleEntity[] _Parents = null;

		private ScriptibleEntity[] _Children = null;

		private WeakReference _HandlerCopy = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord33(this);
		}

		public object Payload
		{
			get
			{
				return this._StaticObject != null ? this._StaticObject : (this._WeakObject != null ? this._WeakObject.Target : null);
			}
			set { if(value != null) { if(value.GetType().IsArray) this._StaticObject = value; else { this._StaticObject = null; this._WeakObject = new WeakReference(value); } }
				else { this._StaticObject = null; this._WeakObject = null; }}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
				return this.ApplicationID.ToString() + ":" + this.FileId.ToString();
			}
		}

		public FileLibraryHandler()
		{
			this._Record = null;
			this._Library = null;
			OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplicationID")]
		public override string ApplicationID
		{
			get
			{
				return this._ApplicationID;
			}
			set
			{
				if ((this._ApplicationID != value))
				{
					this.RaisePropertyChanging();
					this._ApplicationID = value;
					this.RaisePropertyChanged("ApplicationID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.RaisePropertyChanging();
					this._FileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocWeight")]
		public override System.Nullable<double> AssocWeight
		{
			get
			{
				return this._AssocWeight;
			}
			set
			{
				if ((this._AssocWeight != value))
				{
					this.RaisePropertyChanging();
					this._AssocWeight = value;
					this.RaisePropertyChanged("AssocWeight");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CmdLineParameters")]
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
					this.RaisePropertyChanging();
					this._CmdLineParameters = value;
					this.RaisePropertyChanged("CmdLineParameters");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RunAsAdmin")]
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
					this.RaisePropertyChanging();
					this._RunAsAdmin = value;
					this.RaisePropertyChanged("RunAsAdmin");
				}
			}
		}

		public ApplicationEntity Record
		{
			get
			{
				return this._Record == null ? null : this._Record.Target as ApplicationEntity;
			}
			set
			{
				if (((this._Record == null) && (value != null)) 
							|| ((this._Record != null) && ((value == null) || ((object)(this._Record.Target as ApplicationEntity) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._Record = (value != null) ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Record");
				}
			}
		}

		public override SecurityEntryBase FileTarget
		{
			get
			{
				return this.Record;
			}
		}

		public FileLibrary2 Library
		{
			get
			{
				return this._Library == null ? null : this._Library.Target as FileLibrary2;
			}
			set
			{
				if (((this._Library == null) && (value != null)) 
							|| ((this._Library != null) && ((value == null) || ((object)(this._Library.Target as FileLibrary2) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._Library = (value != null) ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Library");
				}
			}
		}

		public override FileRecordBase3 ApplicationTarget
		{
			get
			{
				return null;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._Parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> parentList = new System.Collections.Generic.List<ScriptibleEntity>();
					if (this.Record != null) parentList.Add(this.Record);
					if (this.Library != null) parentList.Add(this.Library);
					this._Parents = parentList.ToArray();
				}
				return this._Parents;
			}
			set
			{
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
				if ((this._Children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> childList = new System.Collections.Generic.List<ScriptibleEntity>();
					this._Children = childList.ToArray();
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
			ApplicationEntity record = this.Record;
			if (record != null) record.LibraryHandlers.Remove(this);
			this.Record = null;
			FileLibrary2 library = this.Library;
			if (library != null) library.FileLibraryHandlers.Remove(this);
			this.Library = null;
		}

		public FileLibraryHandler2 HandlerCopy
		{
			get
			{
				return this._HandlerCopy == null ? null : this._HandlerCopy.Target as FileLibraryHandler2;
			}
			set
			{
				this._HandlerCopy = new WeakReference(value);
			}
		}

		public FileLibraryHandler2 CreateCopy(FileSystemVShellDataContext _Context, bool IsCheckedOut) { FileLibraryHandler2 __result = new FileLibraryHandler2(); CopyInto(_Context, __result, IsCheckedOut); return __result; }
		public void CopyInto(FileSystemVShellDataContext _Context, FileLibraryHandler2 __Linq2SQLEntity, bool IsCheckedOut)
		{
			CopyBaseStateTo(__Linq2SQLEntity);
			__Linq2SQLEntity.ApplicationID = this.ApplicationID;
			__Linq2SQLEntity.FileId = this.FileId;
			__Linq2SQLEntity.AssocWeight = this.AssocWeight;
			__Linq2SQLEntity.CmdLineParameters = this.CmdLineParameters;
			__Linq2SQLEntity.RunAsAdmin = this.RunAsAdmin;
			_Context.FileLibraryHandler.Attach(__Linq2SQLEntity);
		}
	}
}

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

	public abstract class LinkEntityBase : ScriptibleEntity
	{
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string LinkID
		{
			get;
			set;
		}

		public abstract string EntryID
		{
			get;
			set;
		}

		public abstract string FileId
		{
			get;
			set;
		}

		public abstract FileRecordBase2 LinkSource
		{
			get;
		}

		public abstract RecordBase LinkTarget
		{
			get;
		}

		public bool SameLinkAs(LinkEntityBase item)
		{
			return LinkID == item.LinkID;
		}
		public virtual void CopyLinkValuesTo(LinkEntityBase item)
		{
			CopyBaseStateTo(item);
			item.LinkID = this.LinkID;
			item.EntryID = this.EntryID;
			item.FileId = this.FileId;
		}
		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;
				foreach (ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}
		protected LinkEntityBase()
		{
		}
	}
}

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

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileLink")]
	public class FileLink : LinkEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private WeakReference _Source;

		private WeakReference _Target;

		private string _LinkID;

		private string _EntryID;

		private string _FileId;

		private WeakReference _WeakObject = null;

		private object _StaticObject = null;

		private ScriptibleEntity[] _Parents = null;

		private ScriptibleEntity[] _Children = null;

		private WeakReference _LinkCopy = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord35(this);
		}

		public object Payload
		{
			get
			{
				return this._StaticObject != null ? this._StaticObject : (this._WeakObject != null ? this._WeakObject.Target : null);
			}
			set { if(value != null) { if(value.GetType().IsArray) this._StaticObject = value; else { this._StaticObject = null; this._WeakObject = new WeakReference(value); } }
				else { this._StaticObject = null; this._WeakObject = null; }}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
				return this.LinkID.ToString();
			}
		}

		public FileLink()
		{
			this._Source = null;
			this._Target = null;
			OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LinkID")]
		public override string LinkID
		{
			get
			{
				return this._LinkID;
			}
			set
			{
				if ((this._LinkID != value))
				{
					this.RaisePropertyChanging();
					this._LinkID = value;
					this.RaisePropertyChanged("LinkID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string EntryID
		{
			get
			{
				return this._EntryID;
			}
			set
			{
				if ((this._EntryID != value))
				{
					this.RaisePropertyChanging();
					this._EntryID = value;
					this.RaisePropertyChanged("EntryID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.RaisePropertyChanging();
					this._FileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}

		public FileNode Source
		{
			get
			{
				return this._Source == null ? null : this._Source.Target as FileNode;
			}
			set
			{
				if (((this._Source == null) && (value != null)) 
							|| ((this._Source != null) && ((value == null) || ((object)(this._Source.Target as FileNode) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._Source = (value != null) ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Source");
				}
			}
		}

		public override FileRecordBase2 LinkSource
		{
			get
			{
				return this.Source;
			}
		}

		public FolderEntry Target
		{
			get
			{
				return this._Target == null ? null : this._Target.Target as FolderEntry;
			}
			set
			{
				if (((this._Target == null) && (value != null)) 
							|| ((this._Target != null) && ((value == null) || ((object)(this._Target.Target as FolderEntry) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._Target = (value != null) ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Target");
				}
			}
		}

		public override RecordBase LinkTarget
		{
			get
			{
				return this.Target;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._Parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> parentList = new System.Collections.Generic.List<ScriptibleEntity>();
					if (this.Source != null) parentList.Add(this.Source);
					if (this.Target != null) parentList.Add(this.Target);
					this._Parents = parentList.ToArray();
				}
				return this._Parents;
			}
			set
			{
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
				if ((this._Children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> childList = new System.Collections.Generic.List<ScriptibleEntity>();
					this._Children = childList.ToArray();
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
			FileNode source = this.Source;
			if (source != null) source.Tags.Remove(this);
			this.Source = null;
			FolderEntry target = this.Target;
			if (target != null) target.FileLinks.Remove(this);
			this.Target = null;
		}

		public TagRecord LinkCopy
		{
			get
			{
				return this._LinkCopy == null ? null : this._LinkCopy.Target as TagRecord;
			}
			set
			{
				this._LinkCopy = new WeakReference(value);
			}
		}

		public TagRecord CreateCopy(FileSystemVShellDataContext _Context, bool IsCheckedOut) { TagRecord __result = new TagRecord(); CopyInto(_Context, __result, IsCheckedOut); return __result; }
		public void CopyInto(FileSystemVShellDataContext _Context, TagRecord __Linq2SQLEntity, bool IsCheckedOut)
		{
			CopyBaseStateTo(__Linq2SQLEntity);
			__Linq2SQLEntity.LinkID = this.LinkID;
			__Linq2SQLEntity.EntryID = this.EntryID;
			__Linq2SQLEntity.FileId = this.FileId;
			_Context.FileLink.Attach(__Linq2SQLEntity);
		}
	}
}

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

	public abstract class IFileMicrosoftOfficeDataExt : IFileBrowseableDataExt
	{
		public abstract System.Nullable<bool> IsXmlBasedEx
		{
			get;
			set;
		}
		public virtual void CopyOfficeValuesTo(IFileMicrosoftOfficeDataExt item)
		{
			base.CopyPropertiesTo(item);
			item.IsXmlBasedEx = this.IsXmlBasedEx;
		}
		public virtual void CopyOfficeDataTo(OfficeFile __Linq2SQLEntity)
		{
			base.CopyPropertiesTo(__Linq2SQLEntity);
			__Linq2SQLEntity.IsXmlBased = this.IsXmlBasedEx;
		}
		public override void ResetProperties()
		{
			base.ResetProperties();
			IsXmlBasedEx = default(System.Nullable<bool>);
		}
		protected IFileMicrosoftOfficeDataExt()
		{
		}
	}
}
#pragma warning restore 1591
