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

	/// <summary>
	/// Represents a <b>FolderRoot2</b> entity.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FolderRoot")]
	public class FolderRoot2 : FileEntryBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		
		#region Attributes

		private string _RootID;
		
		private string _DSiteID;

		private long _DAvailableSpace;
		
		private long _DFreeSpace;
		
		private string _PathSeparator;

		private string _RootFormat;

		private bool _IsReady;

		private string _DriveName;

		private long _Size;

		private string _Type;

		private string _Label;

		private string _Path;

		private System.WeakReference _Site;
		
		private EntitySet<Folder> _Folder = null;

		private bool _Folder_IsLoadedByRoot = false;

		public bool _Folder_cacheIsStale = false;

		private bool _Folder_VSharpCachedAsThreshold = false;

		public FolderRecordChangeHandler Handler = null;

		private System.WeakReference _VS_p_WeakParent = null;

		private object _VS_Parent = null;

		private ScriptibleEntity[] _SA_RootDirectories = null;

		private ScriptibleEntity[] _SA_RootFiles = null;

		private System.WeakReference _CachedClone = null;


		
		public FolderRoot2()
		{
			this._Site = null;
			this._Folder = new EntitySet<Folder>(new Action<Folder>(this.attach_Folder), new Action<Folder>(this.detach_Folder));
			
			OnCreated();
		}

		#endregion

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType32Single(this);
		}
		
		private void FillFolderThresholdCheck(ScriptibleEntity sender, EntitySet<Folder> _Folder, string thresholdEntityOrString)
		{
			List<Folder> removeCache = new List<Folder>();
			HandlingResult thresholdCheckResult = HandlingResult.UnHandled;
			if (Handler != null)
			{
				Handler.OnFoldersLoading(this, _Folder, removeCache, ref thresholdCheckResult);				
			}
			if (thresholdCheckResult != HandlingResult.Handled)
			{
				List<Folder> _FolderSnapshot = new List<Folder>((IEnumerable<Folder>)_Folder);
			}
			if (removeCache.Count > 0)
			{
				bool wrapperUpdateFired;
                FileSystemVShellDataContext.RaiseRecordType18List(sender, removeCache, thresholdEntityOrString, out wrapperUpdateFired);
				foreach (Folder element in removeCache) { element.IsDataInitializing = false; };
			}
		}

		private void FillFolderWrapperUpdate(ScriptibleEntity sender, ref EntitySet<Folder> _Folder, string thresholdEntityOrString)
		{
			List<Folder> _FolderSnapshot = System.Linq.Enumerable.ToList(_Folder);

			HandlingResult thresholdCheckResult = HandlingResult.UnHandled;
			if (Handler != null) Handler.OnFoldersAssigning(this, ref _Folder, _FolderSnapshot, ref thresholdCheckResult);
			if (thresholdCheckResult != HandlingResult.Handled)
			{
				List<Folder> _FolderSnapshot2 = new List<Folder>((IEnumerable<Folder>)_Folder);
			}
			if (_FolderSnapshot.Count > 0)
			{
				bool wrapperUpdateFired;
                FileSystemVShellDataContext.RaiseRecordType18RefList(sender, ref _FolderSnapshot, thresholdEntityOrString, out wrapperUpdateFired);
				foreach (Folder element in _FolderSnapshot) { element.IsDataInitializing = false; };
			}
		}

		public object VS_Parent
		{
			get
			{
				if(_VS_Parent != null) {
					return _VS_Parent;
				} else if(_VS_p_WeakParent != null) {
					return _VS_p_WeakParent.Target;
				}
				return null;
			}
			set
			{
				if(value != null) {
					if(value.GetType().IsArray) {
						_VS_Parent = value;
					} else {
						_VS_Parent = null;
						_VS_p_WeakParent = new WeakReference(value);
					}
				} else {
					_VS_Parent = null;
					_VS_p_WeakParent = null;
				}
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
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
				return this.EntryId.ToString();
			}
		}

		#region Public Properties

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootID")]
		public override string EntryId
		{
			get
			{
				return this._RootID;
			}
			set
			{
				if ((this._RootID != value))
				{
					this.SendPropertyChanging();
					this._RootID = value;
					this.SendPropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SiteID")]
		public override string OwnerId
		{
			get
			{
				return this._DSiteID;
			}
			set
			{
				if ((this._DSiteID != value))
				{
					this.SendPropertyChanging();
					this._DSiteID = value;
					this.SendPropertyChanged("OwnerId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AvailableSpace")]
		public override long Size
		{
			get
			{
				return this._DAvailableSpace;
			}
			set
			{
				if ((this._DAvailableSpace != value))
				{
					this.SendPropertyChanging();
					this._DAvailableSpace = value;
					this.SendPropertyChanged("Size");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FreeSpace")]
		public override long Length
		{
			get
			{
				return this._DFreeSpace;
			}
			set
			{
				if ((this._DFreeSpace != value))
				{
					this.SendPropertyChanging();
					this._DFreeSpace = value;
					this.SendPropertyChanged("Length");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="PathSeparator")]
		public override string FileName
		{
			get
			{
				return this._PathSeparator;
			}
			set
			{
				if ((this._PathSeparator != value))
				{
					this.SendPropertyChanging();
					this._PathSeparator = value;
					this.SendPropertyChanged("FileName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootFormat")]
		public override string FilePath
		{
			get
			{
				return this._RootFormat;
			}
			set
			{
				if ((this._RootFormat != value))
				{
					this.SendPropertyChanging();
					this._RootFormat = value;
					this.SendPropertyChanged("FilePath");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootIsReady")]
		public override bool IsEncrypted
		{
			get
			{
				return this._IsReady;
			}
			set
			{
				if ((this._IsReady != value))
				{
					this.SendPropertyChanging();
					this._IsReady = value;
					this.SendPropertyChanged("IsEncrypted");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootName")]
		public override string MimeType
		{
			get
			{
				return this._DriveName;
			}
			set
			{
				if ((this._DriveName != value))
				{
					this.SendPropertyChanging();
					this._DriveName = value;
					this.SendPropertyChanged("MimeType");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootSize")]
		public override long Version
		{
			get
			{
				return this._Size;
			}
			set
			{
				if ((this._Size != value))
				{
					this.SendPropertyChanging();
					this._Size = value;
					this.SendPropertyChanged("Version");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootType")]
		public override string Checksum
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Checksum");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootLabel")]
		public override string Description
		{
			get
			{
				return this._Label;
			}
			set
			{
				if ((this._Label != value))
				{
					this.SendPropertyChanging();
					this._Label = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RootPath")]
		public override string Signature
		{
			get
			{
				return this._Path;
			}
			set
			{
				if ((this._Path != value))
				{
					this.SendPropertyChanging();
					this._Path = value;
					this.SendPropertyChanged("Signature");
				}
			}
		}

		#endregion

		#region Parent Properties

		public RemoteSite Site
		{
			get
			{
				return ((this._Site == null) ? null : (this._Site.Target as RemoteSite));
			}
			set
			{
				if (((this._Site == null) 
							&& (value != null)) 
							|| ((this._Site != null) 
							&& ((value == null) 
							|| !object.ReferenceEquals(this._Site.Target as RemoteSite, value))))
				{
					this.SendPropertyChanging();
					if ((value != null))
					{
						this._Site = new System.WeakReference((object)value);
					}
					else
					{
						this._Site  = null;
					}
					this.SendPropertyChanged("Site");
				}
			}
		}

		public override AccessRecordBase Container
		{
			get
			{
				return this.Site;
			}
		}
		#endregion

		#region Children Properties

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Folder")]
		public System.Data.Linq.EntitySet<Folder> Folders
		{
			get
			{
				if ((this._Folder_IsLoadedByRoot == false))
				{
					this._Folder_IsLoadedByRoot = true;
					this.FillFolderThresholdCheck(this, this._Folder, "__963080342");
				}
				else if (_Folder_cacheIsStale)
				{
					this.FillFolderThresholdCheck(this, this._Folder, "__963080342");
				}
				
				_Folder_cacheIsStale = false;
				return this._Folder;
			}
			set
			{
				if (value==null)
				{
					this._Folder_IsLoadedByRoot = false;
					this._Folder.Clear();
				}
				else
				{
					if (_Folder_VSharpCachedAsThreshold == false)
					{
						_Folder_VSharpCachedAsThreshold = true;
						
						this.FillFolderWrapperUpdate(this, ref value, "__963080342");
					}
					
					this._Folder.Assign(value);
				}
			}
		}
		
		private void attach_Folder(Folder entity)
		{
			this.SendPropertyChanging();
			entity.RootFolder = this;
		}
		
		private void detach_Folder(Folder entity)
		{
			this.SendPropertyChanging();
			entity.RootFolder = null;
		}

		#endregion
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if(_SA_RootDirectories == null) {
					List<ScriptibleEntity> cache = new List<ScriptibleEntity>();
					
					if(Site != null) { cache.Add(Site);
					}				
					_SA_RootDirectories = cache.ToArray();
				}
				return _SA_RootDirectories;
			}
			set
			{
				if (value == null) {
					_SA_RootDirectories = null;
				}
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if(_SA_RootFiles == null) {
					List<ScriptibleEntity> cache = new List<ScriptibleEntity>();
					foreach (Folder element in Folders )
					{
						cache.Add(element);
					}
					_SA_RootFiles = cache.ToArray();
				}

				return _SA_RootFiles;
			}
			set
			{
				if (value == null) {
					_SA_RootFiles = null;
				}
			}
		}

		public override void DetachFromParents()
		{			
			RemoteSite site = this.Site;
			if(site != null) site.FolderRoots.Remove(this);
			this.Site = null;
		}
		
		public FolderRoot CachedClone
		{
			get
			{
				return ((_CachedClone == null) ? 
					null : (_CachedClone.Target as FolderRoot));
			}
			set
			{
				_CachedClone = new System.WeakReference((object)value);
			}
		}

		public FolderRoot CreateClone(FileSystemVShellDataContext dataContext, bool preserveLinks)
		{
			FolderRoot clone = new FolderRoot();
			CopyTo(dataContext, clone, preserveLinks);
			return clone;
		}

		public void CopyTo(FileSystemVShellDataContext dataContext, FolderRoot _object, bool preserveLinks)
		{
			this.CopyBaseStateTo(_object);
			_object.EntryId = this.EntryId;
			_object.OwnerId = this.OwnerId;
			_object.Size = this.Size;
			_object.Length = this.Length;
			_object.FileName = this.FileName;
			_object.FilePath = this.FilePath;
			_object.IsEncrypted = this.IsEncrypted;
			_object.MimeType = this.MimeType;
			_object.Version = this.Version;
			_object.Checksum = this.Checksum;
			_object.Description = this.Description;
			_object.Signature = this.Signature;

			Folder[] folders = System.Linq.Enumerable.ToArray(this.Folders);
			foreach (Folder element in folders)
			{
				Folder2 elementClone;
				if (!element.IsVisited)
				{
					elementClone = element.CreateCopy(dataContext, preserveLinks);
					element.Copy = elementClone;
					element.IsVisited = true;
				}
				else
				{
					elementClone = element.Copy;
				}
				_object.Notes.Add(elementClone);
				element.visitCount++;
				if (!preserveLinks && element.visitCount == element.Parents.Length)
				{
					element.DetachFromParents();
				}
			}
			dataContext.DeviceTable.Attach(_object);
		}
	}
}
#pragma warning restore 1591
