/*
 * Defines three change-notifying entities (an application file, a media stream and an audio
 * stream), abstract carriers that push media and audio metadata into those entities, and an
 * abstract record base. Each entity setter does nothing on an equal value; otherwise it raises
 * PropertyChanging with an empty name, writes the field, then raises PropertyChanged with the
 * property name. Each entity turns itself into a record through CreateRecord and then CopyTo.
 * CopyTo copies base state, builds a new linked parent object, copies the field values and
 * attaches the record to a table on the data context. FileAudioStream2 derives from
 * FileMediaStream, so its CopyTo also runs the media CopyTo to build and attach a stored media
 * record. Every entity constructor hands the new instance to a static method of
 * FileSystemVShellDataContext.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileApplication")]
	public class FileApplication : FileNode, INotifyPropertyChanging, INotifyPropertyChanged {
		
		/// <summary>
		/// One shared args instance with an empty property name serves every PropertyChanging raise
		/// of this class, so handlers cannot tell which property is about to change; the name
		/// arrives only with PropertyChanged.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _FileID;
		
		private string _AppTitleStr;
		
		private string _AppVersion;
		
		private string _AppCopyright;
		
		private string _AppDescription;
		
		private string _AppProducer;

		private string _AppRuntimeType;
		
		private string _AppRuntimeVersion;
		
		private string _AppTargetFramework;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		/// <summary>
		/// Held weakly, so the record this entity points to can be garbage-collected while the
		/// entity lives, after which OwnerRecord reads null.
		/// </summary>
		private System.WeakReference _FileProfile = null;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Runs from the constructor body, so the context's static hook receives the instance before
    /// any property is assigned; every field here is still null at that point.
    /// </summary>
    private void OnCreated() {
        FileSystemVShellDataContext.RaiseCacheChange(this);
    }
    #endregion
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected override void RaisePropertyChanging() {
			// The null check skips raising when nothing is subscribed; calling a null delegate
			// would throw NullReferenceException.
			if (this.PropertyChanging != null) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey {
			get {
				// FileName is the key, and reading this while FileName is null throws
				// NullReferenceException from ToString, so a file id must be set first.
				return this.FileName.ToString();
			}
		}
		
		public FileApplication() {
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName {
			get {
				return this._FileID;
			}
			set {
				// String != compares contents, so assigning an equal string raises no events; null
				// to null is also a no-op, while null to an empty string counts as a change.
				if ((this._FileID != value)) {
					// Changing is raised before the field is written so handlers can still read
					// the old value, and Changed after so they read the new one.
					this.RaisePropertyChanging();
					this._FileID = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		/// <summary>
		/// The serialized member name AppTitleStr differs from the property name, and
		/// PropertyChanged reports AppTitle.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppTitleStr")]
		public string AppTitle {
			get {
				return this._AppTitleStr;
			}
			set {
				if ((this._AppTitleStr != value)) {
					this.RaisePropertyChanging();
					this._AppTitleStr = value;
					this.RaisePropertyChanged("AppTitle");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppVersion")]
		public string AppVersion {
			get {
				return this._AppVersion;
			}
			set {
				if ((this._AppVersion != value)) {
					this.RaisePropertyChanging();
					this._AppVersion = value;
					this.RaisePropertyChanged("AppVersion");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppCopyright")]
		public string AppCopyright {
			get {
				return this._AppCopyright;
			}
			set {
				if ((this._AppCopyright != value)) {
					this.RaisePropertyChanging();
					this._AppCopyright = value;
					this.RaisePropertyChanged("AppCopyright");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppDescription")]
		public string AppDescription {
			get {
				return this._AppDescription;
			}
			set {
				if ((this._AppDescription != value)) {
					this.RaisePropertyChanging();
					this._AppDescription = value;
					this.RaisePropertyChanged("AppDescription");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppProducer")]
		public string AppProducer {
			get {
				return this._AppProducer;
			}
			set {
				if ((this._AppProducer != value)) {
					this.RaisePropertyChanging();
					this._AppProducer = value;
					this.RaisePropertyChanged("AppProducer");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppRuntimeType")]
		public string AppRuntimeType {
			get {
				return this._AppRuntimeType;
			}
			set {
				if ((this._AppRuntimeType != value)) {
					this.RaisePropertyChanging();
					this._AppRuntimeType = value;
					this.RaisePropertyChanged("AppRuntimeType");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppRuntimeVersion")]
		public string AppRuntimeVersion {
			get {
				return this._AppRuntimeVersion;
			}
			set {
				if ((this._AppRuntimeVersion != value)) {
					this.RaisePropertyChanging();
					this._AppRuntimeVersion = value;
					this.RaisePropertyChanged("AppRuntimeVersion");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AppTargetFramework")]
		public string AppTargetFramework {
			get {
				return this._AppTargetFramework;
			}
			set {
				if ((this._AppTargetFramework != value)) {
					this.RaisePropertyChanging();
					this._AppTargetFramework = value;
					this.RaisePropertyChanged("AppTargetFramework");
				}
			}
		}
		
		public override ScriptibleEntity[] Parents {
			get {
				// Lazily stores an empty array built from an empty list, so readers get a
				// non-null, zero-length array, and later reads return that same instance.
				if (this._parents == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._parents = arr.ToArray();
				}
				return this._parents;
			}
			set {
				// Only null has an effect: it clears the cached array so the next read rebuilds an
				// empty one, and a non-null array passed in is not stored.
				if (value == null)
					this._parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children {
			get {
				if (this._children == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._children = arr.ToArray();
				}
				return this._children;
			}
			set {
				if (value == null)
					this._children = null;
			}
		}
		
		public override void DetachFromParents() {
		}
		
		public FileApplication2 OwnerRecord {
			get {
				// Returns null when nothing was set, when the weakly held record was collected, or
				// when the target is not a FileApplication2.
				return this._FileProfile == null ? null : this._FileProfile.Target as FileApplication2;
			}
			set {
				// Every set wraps the value in a fresh WeakReference; setting null stores a
				// reference whose Target is null, so the getter then returns null too.
				this._FileProfile = new WeakReference(value);
			}
		}
		
		/// <summary>
		/// The record is filled by CopyTo, which also attaches it, so the returned object is
		/// already registered with dc.
		/// </summary>
		public FileApplication2 CreateRecord(FileSystemVShellDataContext dc, bool isCreatingRelation) {
			FileApplication2 srcObject = new FileApplication2();
			CopyTo(dc, srcObject, isCreatingRelation);
			return srcObject;
		}
		
		public void CopyTo(FileSystemVShellDataContext dc, FileApplication2 srcObject, bool isCreatingRelation) {
			CopyBaseStateTo(srcObject);
			// A new PermissionRecord becomes the owner on each call and the record is added to its
			// Locks, so both sides are linked before the owner overload of CopyTo fills the owner
			// from this entity.
			srcObject.Owner = new PermissionRecord();
			srcObject.Owner.Locks.Add(srcObject);
			CopyTo(dc, srcObject.Owner, isCreatingRelation);
			srcObject.FileId = this.FileName;
			srcObject.AppTitle = this.AppTitle;
			srcObject.AppVersion = this.AppVersion;
			srcObject.AppCopyright = this.AppCopyright;
			srcObject.AppDescription = this.AppDescription;
			srcObject.AppProducer = this.AppProducer;
			srcObject.AppRuntimeType = this.AppRuntimeType;
			srcObject.AppRuntimeVersion = this.AppRuntimeVersion;
			srcObject.AppTargetFramework = this.AppTargetFramework;
			// Attach comes last, so the record reaches the context's FileApplications set only
			// once its owner and every field are filled.
			dc.FileApplications.Attach(srcObject);
		}
	}

	/// <summary>
	/// Abstract carrier of media metadata under Ex-suffixed names; it copies these into another
	/// carrier or into a FileMediaStream entity, and leaves loading and chaining to derived
	/// classes.
	/// </summary>
	public abstract class IFileMediaStreamDataExt {
		
		public abstract string MediaUriEx {get; set;}
        
		public abstract string MediaCopyrightEx {get; set;}
        
		public abstract string MediaDescriptionEx {get; set;}
        
		public abstract Nullable<double> MediaRatingEx {get; set;}
        
		public virtual void CopyTo(IFileMediaStreamDataExt item) {
			item.MediaUriEx = this.MediaUriEx;
			item.MediaCopyrightEx = this.MediaCopyrightEx;
			item.MediaDescriptionEx = this.MediaDescriptionEx;
			item.MediaRatingEx = this.MediaRatingEx;
		}
        
		/// <summary>
		/// Each assignment goes through the stream's setter, so events fire only for values that
		/// differ.
		/// </summary>
		public virtual void CopyToMediaStream(FileMediaStream _item) {
			_item.MediaUri = this.MediaUriEx;
			_item.MediaCopyright = this.MediaCopyrightEx;
			_item.MediaDescription = this.MediaDescriptionEx;
			_item.MediaRating = this.MediaRatingEx;
		}
		
		public abstract IFileMediaStreamDataExt CreateNextItem();

		/// <summary>
		/// Reports success through the return value and hands the loaded object back through obj,
		/// which every override must assign before returning.
		/// </summary>
		public abstract bool LoadFromSource(System.Uri SrcUri, out object obj);

		/// <summary>
		/// Returns each media value to its default, null for the strings and the nullable rating,
		/// through the abstract setters.
		/// </summary>
		public virtual void ResetProperties() {
			this.MediaUriEx = default(string);
			this.MediaCopyrightEx = default(string);
			this.MediaDescriptionEx = default(string);
			this.MediaRatingEx = default(Nullable<double>);
		}
	}
	
	/// <summary>
	/// Extends the media carrier with ten audio values; each of its methods runs the base media
	/// step first, then handles the audio values.
	/// </summary>
	public abstract class IFileAudioStreamDataExt : IFileMediaStreamDataExt {
		
		public abstract string AudioTitleEx {get; set;}
        
		public abstract string AudioAlbumEx {get; set;}
        
		public abstract string AudioGenreEx {get; set;}
        
		public abstract string AudioAuthorEx {get; set;}
        
		public abstract Nullable<System.TimeSpan> AudioLengthEx {get; set;}
        
		public abstract Nullable<int> AduioTrackNumberEx {get; set;}
        
		public abstract string AudioAlbumAuthorEx {get; set;}
        
		public abstract Nullable<int> AudioBitRateEx {get; set;}
        
		public abstract Binary AudioPictureEx {get; set;}
        
		public abstract string AudioYearEx {get; set;}
        
		/// <summary>
		/// This overloads rather than overrides the base CopyTo, and overload choice follows the
		/// static argument type, so passing an audio carrier held in an IFileMediaStreamDataExt
		/// variable runs only the base copy and leaves the audio values untouched.
		/// </summary>
		public virtual void CopyTo(IFileAudioStreamDataExt item) {
			// The four media values are copied before the audio ones.
			base.CopyTo(item);
			item.AudioTitleEx = this.AudioTitleEx;
			item.AudioAlbumEx = this.AudioAlbumEx;
			item.AudioGenreEx = this.AudioGenreEx;
			item.AudioAuthorEx = this.AudioAuthorEx;
			item.AudioLengthEx = this.AudioLengthEx;
			item.AduioTrackNumberEx = this.AduioTrackNumberEx;
			item.AudioAlbumAuthorEx = this.AudioAlbumAuthorEx;
			item.AudioBitRateEx = this.AudioBitRateEx;
			item.AudioPictureEx = this.AudioPictureEx;
			item.AudioYearEx = this.AudioYearEx;
		}
        
		public virtual void CopyToAudioStream(FileAudioStream2 _item) {
			// Media values go in first, through the setters FileAudioStream2 inherits from
			// FileMediaStream; each audio setter below raises events only for values that differ.
			base.CopyToMediaStream(_item);
			_item.AudioTitle = this.AudioTitleEx;
			_item.AudioAlbum = this.AudioAlbumEx;
			_item.AudioGenre = this.AudioGenreEx;
			_item.AudioAuthor = this.AudioAuthorEx;
			_item.AudioLength = this.AudioLengthEx;
			// AduioTrackNumberEx feeds the entity's TrackNumber property.
			_item.TrackNumber = this.AduioTrackNumberEx;
			_item.AudioAlbumAuthor = this.AudioAlbumAuthorEx;
			_item.AudioBitRate = this.AudioBitRateEx;
			_item.AudioPicture = this.AudioPictureEx;
			_item.AudioYear = this.AudioYearEx;
		}

		public override void ResetProperties() {
			// Media values are cleared through the base first; all audio values then end as null
			// because every type here is a reference or nullable type.
			base.ResetProperties();
			this.AudioTitleEx = default(string);
			this.AudioAlbumEx = default(string);
			this.AudioGenreEx = default(string);
			this.AudioAuthorEx = default(string);
			this.AudioLengthEx = default(Nullable<System.TimeSpan>);
			this.AduioTrackNumberEx = default(Nullable<int>);
			this.AudioAlbumAuthorEx = default(string);
			this.AudioBitRateEx = default(Nullable<int>);
			this.AudioPictureEx = default(Binary);
			this.AudioYearEx = default(string);
		}
	}
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileMediaStream")]
	public partial class FileMediaStream : FileNode, INotifyPropertyChanging, INotifyPropertyChanged {
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _FileID;
		
		private string _MediaUri;
		
		private string _MediaCopyright;
		
		private string _MediaDescription;
		
		private Nullable<double> _MediaRating;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		private System.WeakReference _FileFile = null;
		
    #region Extensibility Method Definitions
    private void OnCreated() {
        // When a FileAudioStream2 is built, this runs from the base constructor first, before the
        // derived constructor body, so this hook sees the object before RaiseChunkChange does.
        FileSystemVShellDataContext.NotifyRecord37(this);
    }
    #endregion
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected override void RaisePropertyChanging() {
			if (this.PropertyChanging != null) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey {
			get {
				return this.FileName.ToString();
			}
		}
		
		public FileMediaStream() {
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName {
			get {
				return this._FileID;
			}
			set {
				if ((this._FileID != value)) {
					this.RaisePropertyChanging();
					this._FileID = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaUri")]
		public string MediaUri {
			get {
				return this._MediaUri;
			}
			set {
				if ((this._MediaUri != value)) {
					this.RaisePropertyChanging();
					this._MediaUri = value;
					this.RaisePropertyChanged("MediaUri");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaCopyright")]
		public string MediaCopyright {
			get {
				return this._MediaCopyright;
			}
			set {
				if ((this._MediaCopyright != value)) {
					this.RaisePropertyChanging();
					this._MediaCopyright = value;
					this.RaisePropertyChanged("MediaCopyright");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaDescription")]
		public string MediaDescription {
			get {
				return this._MediaDescription;
			}
			set {
				if ((this._MediaDescription != value)) {
					this.RaisePropertyChanging();
					this._MediaDescription = value;
					this.RaisePropertyChanged("MediaDescription");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaRating")]
		public Nullable<double> MediaRating {
			get {
				return this._MediaRating;
			}
			set {
				// Lifted != on Nullable<double>: null against null is equal and raises nothing,
				// 2.5 against null is a change, and a NaN rating counts as a change on every
				// assignment because NaN never equals itself.
				if ((this._MediaRating != value)) {
					this.RaisePropertyChanging();
					this._MediaRating = value;
					this.RaisePropertyChanged("MediaRating");
				}
			}
		}
		
		public override ScriptibleEntity[] Parents {
			get {
				if (this._parents == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._parents = arr.ToArray();
				}
				return this._parents;
			}
			set {
				if (value == null)
					this._parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children {
			get {
				if (this._children == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._children = arr.ToArray();
				}
				return this._children;
			}
			set {
				if (value == null)
					this._children = null;
			}
		}
		
		public override void DetachFromParents() {
		}
		
		public FileMediaStream2 OwnerRecord {
			get {
				return this._FileFile == null ? null : this._FileFile.Target as FileMediaStream2;
			}
			set {
				this._FileFile = new WeakReference(value);
			}
		}
		
		/// <summary>
		/// The record comes back already attached to dc.FileMediaStreams by CopyTo.
		/// </summary>
		public FileMediaStream2 CreateRecord(FileSystemVShellDataContext dc, bool isCreatingRelation) {
			FileMediaStream2 srcObject = new FileMediaStream2();
			CopyTo(dc, srcObject, isCreatingRelation);
			return srcObject;
		}
		
		public void CopyTo(FileSystemVShellDataContext dc, FileMediaStream2 srcObject, bool isCreatingRelation) {
			CopyBaseStateTo(srcObject);
			// The new PermissionRecord is assigned to ParentFile and the record is added to its
			// Audits before the PermissionRecord overload of CopyTo fills it.
			srcObject.ParentFile = new PermissionRecord();
			srcObject.ParentFile.Audits.Add(srcObject);
			CopyTo(dc, srcObject.ParentFile, isCreatingRelation);
			// FileName is virtual, so when this runs for a FileAudioStream2 the id comes from that
			// class's own FileName field.
			srcObject.FileId = this.FileName;
			srcObject.Title = this.MediaUri;
			srcObject.Path = this.MediaCopyright;
			srcObject.Comments = this.MediaDescription;
			srcObject.AssocWeight = this.MediaRating;
			// FileAudioStream2.CopyTo also reaches this line for its stored media record, so one
			// audio copy attaches a record here as well.
			dc.FileMediaStreams.Attach(srcObject);
		}
	}
	
	/// <summary>
	/// Serialized under the contract name FileAudioStream while the class is FileAudioStream2; it
	/// inherits the media properties and their setters from FileMediaStream.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileAudioStream")]
	public class FileAudioStream2 : FileMediaStream, INotifyPropertyChanging, INotifyPropertyChanged {
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _FileID;
		
		private string _AudioTitle;
		
		private string _AudioAlbum;
		
		private string _AudioGenre;
		
		private string _AudioAuthor;
		
		private System.Nullable<System.TimeSpan> _AudioLength;
		
		private Nullable<int> _AduioTrackNumber;
		
		private string _AudioAlbumAuthor;
		
		private Nullable<int> _AudioBitRate;
		
		private Binary _AudioPicture;
		
		private string _AudioYear;
		
		/// <summary>
		/// Backs LoadCompleted; InvokeLoadHandler sets it after a handler run so later calls skip
		/// the handler.
		/// </summary>
		private bool _mediaInitialized;
		
		/// <summary>
		/// A public field, not an event: assigning replaces any earlier handler, and leaving it
		/// null makes InvokeLoadHandler return false.
		/// </summary>
		public System.Action<FileAudioStream2> LoadHandler = null;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		private System.WeakReference _FileFile = null;
	
    #region Extensibility Method Definitions
    /// <summary>
    /// Runs after FileMediaStream's own OnCreated, so building one instance calls NotifyRecord37
    /// and then RaiseChunkChange with the same object.
    /// </summary>
    private void OnCreated() {
        FileSystemVShellDataContext.RaiseChunkChange(this);
    }
    #endregion
		
		/// <summary>
		/// These override the base events with their own storage, and the raise methods are
		/// overridden too, so inherited setters such as MediaUri raise through these events and
		/// handlers added here see every property change on the object.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected override void RaisePropertyChanging() {
			if (this.PropertyChanging != null) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey {
			get {
				return this.FileName.ToString();
			}
		}
		
		public FileAudioStream2() {
			OnCreated();
		}
		
		/// <summary>
		/// Overrides FileMediaStream.FileName with a separate field; inherited code that reads
		/// FileName, such as the media CopyTo, gets this value.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName {
			get {
				return this._FileID;
			}
			set {
				if ((this._FileID != value)) {
					this.RaisePropertyChanging();
					this._FileID = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioTitle")]
		public string AudioTitle {
			get {
				return this._AudioTitle;
			}
			set {
				if ((this._AudioTitle != value)) {
					this.RaisePropertyChanging();
					this._AudioTitle = value;
					this.RaisePropertyChanged("AudioTitle");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioAlbum")]
		public string AudioAlbum {
			get {
				return this._AudioAlbum;
			}
			set {
				if ((this._AudioAlbum != value)) {
					this.RaisePropertyChanging();
					this._AudioAlbum = value;
					this.RaisePropertyChanged("AudioAlbum");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioGenre")]
		public string AudioGenre {
			get {
				return this._AudioGenre;
			}
			set {
				if ((this._AudioGenre != value)) {
					this.RaisePropertyChanging();
					this._AudioGenre = value;
					this.RaisePropertyChanged("AudioGenre");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioAuthor")]
		public string AudioAuthor {
			get {
				return this._AudioAuthor;
			}
			set {
				if ((this._AudioAuthor != value)) {
					this.RaisePropertyChanging();
					this._AudioAuthor = value;
					this.RaisePropertyChanged("AudioAuthor");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioLength")]
		public System.Nullable<System.TimeSpan> AudioLength {
			get {
				return this._AudioLength;
			}
			set {
				// Lifted != compares the TimeSpan values, so assigning the same length again
				// raises nothing.
				if ((this._AudioLength != value)) {
					this.RaisePropertyChanging();
					this._AudioLength = value;
					this.RaisePropertyChanged("AudioLength");
				}
			}
		}
		
		/// <summary>
		/// The serialized member name AduioTrackNumber differs from the property TrackNumber, and
		/// PropertyChanged reports TrackNumber.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AduioTrackNumber")]
		public Nullable<int> TrackNumber {
			get {
				return this._AduioTrackNumber;
			}
			set {
				if ((this._AduioTrackNumber != value)) {
					this.RaisePropertyChanging();
					this._AduioTrackNumber = value;
					this.RaisePropertyChanged("TrackNumber");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioAlbumAuthor")]
		public string AudioAlbumAuthor {
			get {
				return this._AudioAlbumAuthor;
			}
			set {
				if ((this._AudioAlbumAuthor != value)) {
					this.RaisePropertyChanging();
					this._AudioAlbumAuthor = value;
					this.RaisePropertyChanged("AudioAlbumAuthor");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioBitRate")]
		public Nullable<int> AudioBitRate {
			get {
				return this._AudioBitRate;
			}
			set {
				if ((this._AudioBitRate != value)) {
					this.RaisePropertyChanging();
					this._AudioBitRate = value;
					this.RaisePropertyChanged("AudioBitRate");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioPicture")]
		public Binary AudioPicture {
			get {
				return this._AudioPicture;
			}
			set {
				// Binary overloads != to compare contents, so a new Binary holding the same bytes
				// is not treated as a change.
				if ((this._AudioPicture != value)) {
					this.RaisePropertyChanging();
					this._AudioPicture = value;
					this.RaisePropertyChanged("AudioPicture");
				}
			}
		}
		
		/// <summary>
		/// Exposes the once-only flag: setting false lets InvokeLoadHandler run the handler again,
		/// and setting true makes it skip the handler.
		/// </summary>
		public bool LoadCompleted {
			get {
				return this._mediaInitialized;
			}
			set {
				this._mediaInitialized = value;
			}
		}
		
		/// <summary>
		/// Reports whether a handler is attached, not whether it ran. The first call with a handler
		/// runs it and returns true; the next returns true without running it; with no handler it
		/// returns false and leaves the flag alone.
		/// </summary>
		public bool InvokeLoadHandler() {
			if (this.LoadHandler != null) {
				if (!this._mediaInitialized) {
					this.LoadHandler(this);
					// The flag is set only after the handler returns, so if the handler throws, it
					// stays false and the next call runs the handler again.
					this._mediaInitialized = true;
				}
				return true;
			}
			return false;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AudioYear")]
		public string AudioYear {
			get {
				return this._AudioYear;
			}
			set {
				if ((this._AudioYear != value)) {
					this.RaisePropertyChanging();
					this._AudioYear = value;
					this.RaisePropertyChanged("AudioYear");
				}
			}
		}
		
		public override ScriptibleEntity[] Parents {
			get {
				if (this._parents == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._parents = arr.ToArray();
				}
				return this._parents;
			}
			set {
				if (value == null)
					this._parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children {
			get {
				if (this._children == null) {
					List<ScriptibleEntity> arr = new List<ScriptibleEntity>();
					this._children = arr.ToArray();
				}
				return this._children;
			}
			set {
				if (value == null)
					this._children = null;
			}
		}
		
		public override void DetachFromParents() {
		}
		
		/// <summary>
		/// This has the same name as the base OwnerRecord but a different type, so it hides that
		/// member rather than overriding it; a FileMediaStream-typed reference still reaches the
		/// base property and its separate weak field.
		/// </summary>
		public FileAudioStream OwnerRecord {
			get {
				return this._FileFile == null ? null : this._FileFile.Target as FileAudioStream;
			}
			set {
				this._FileFile = new WeakReference(value);
			}
		}
		
		/// <summary>
		/// Hides the base CreateRecord the same way, and returns a record already attached to
		/// dc.FileAudioStreams.
		/// </summary>
		public FileAudioStream CreateRecord(FileSystemVShellDataContext dc, bool isCreatingRelation) {
			FileAudioStream srcObject = new FileAudioStream();
			CopyTo(dc, srcObject, isCreatingRelation);
			return srcObject;
		}
		
		public void CopyTo(FileSystemVShellDataContext dc, FileAudioStream srcObject, bool isCreatingRelation) {
			CopyBaseStateTo(srcObject);
			// A fresh FileMediaStream2 becomes the stored file, and this record is added to its
			// MediaStreamLinks before the stored file is filled.
			srcObject.StoredFile = new FileMediaStream2();
			srcObject.StoredFile.MediaStreamLinks.Add(srcObject);
			// This resolves to the inherited FileMediaStream.CopyTo. That copies base state and
			// media values into the stored file, gives it its own PermissionRecord and attaches it
			// to dc.FileMediaStreams, all before this record is finished.
			CopyTo(dc, srcObject.StoredFile, isCreatingRelation);
			srcObject.FileId = this.FileName;
			srcObject.AudioTitle = this.AudioTitle;
			srcObject.AudioAlbum = this.AudioAlbum;
			srcObject.AudioGenre = this.AudioGenre;
			srcObject.AudioAuthor = this.AudioAuthor;
			srcObject.AudioLength = this.AudioLength;
			srcObject.TrackNumber = this.TrackNumber;
			srcObject.AudioAlbumAuthor = this.AudioAlbumAuthor;
			srcObject.AudioBitRate = this.AudioBitRate;
			srcObject.AudioPicture = this.AudioPicture;
			srcObject.AudioYear = this.AudioYear;
			// Attached only after the stored media record has been attached and every audio field
			// copied.
			dc.FileAudioStreams.Attach(srcObject);
		}
	}

	/// <summary>
	/// Abstract record shape with a key, an id, text fields, a timestamp and three read-only links;
	/// its shared methods compare keys, copy the writable values and clear visit marks down the
	/// child graph.
	/// </summary>
	public abstract class FileRecordBase : ScriptibleEntity {

		public abstract event PropertyChangingEventHandler PropertyChanging;

		public abstract event PropertyChangedEventHandler PropertyChanged;

		public abstract string RecordKey { get; set; }

		public abstract string FileId { get; set; }

		public abstract string Label { get; set; }

		public abstract string Summary { get; set; }

		public abstract DateTime Timestamp { get; set; }

		public abstract string Comment { get; set; }

		/// <summary>
		/// The links are get-only, so CopyValuesTo cannot carry them to the copy.
		/// </summary>
		public abstract StoreRecordBase OwnerLink { get; }

		public abstract FileRecordBase2 PrimaryLink { get; }

		public abstract FileRecordBase2 SecondaryLink { get; }

		public bool HasSameKey(FileRecordBase r)
		{
			// String == compares contents ordinally: two null keys count as the same, and a null r
			// throws NullReferenceException.
			return (this.RecordKey == r.RecordKey);
		}

		public virtual void CopyValuesTo(FileRecordBase item)
		{
			// Base state goes first, then the six writable values; the target keeps its own links.
			CopyBaseStateTo(item);
			item.RecordKey = this.RecordKey;
			item.FileId = this.FileId;
			item.Label = this.Label;
			item.Summary = this.Summary;
			item.Timestamp = this.Timestamp;
			item.Comment = this.Comment;
		}

		public override void ResetVisited()
		{
			// Only marked nodes are reset, and the flag is cleared before recursing, so a cycle
			// ends: resetting A clears A, recurses into B and clears it, then finds A unmarked and
			// returns. An unmarked node stops the walk even if its children are still marked.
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
}
