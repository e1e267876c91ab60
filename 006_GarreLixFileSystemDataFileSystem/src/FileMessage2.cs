/*
 * Holds one message record as a data-contract entity with change notifications, and copies itself
 * into a FileMessage record for a FileSystemVShellDataContext. Every setter raises
 * RaisePropertyChanging, writes the field and raises RaisePropertyChanged, and only when the new
 * value differs. Parents and Children are always empty and DetachFromParents does nothing.
 * CopyToRecord builds two layers: a new PermissionRecord as the message's ParentFile, linked back
 * through its Checkpoints and filled by CopyTo, then the eleven message fields, before the
 * FileMessage is attached to the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// The contract name is FileMessage while the class is FileMessage2, so serialized data carries
    /// FileMessage.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "FileMessage")]
	public class FileMessage2 : FileNode, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
        private string _FileName;

        private string _MessageUri;

        private string _MsgFromAlias;

        private string _MsgFrom;

        private string _MsgSubject;

        /// <summary>
        /// Nullable DateTime values; null means unset, and the setters compare them with lifted
        /// equality.
        /// </summary>
        private System.Nullable<System.DateTime> _ReceivedDateTime;

        private string _GroupID;

        private string _OriginalMsgID;

        private string _ReplyToMsgID;

        private string _MsgSender;

        private System.Nullable<System.DateTime> _SendDateTime;

        /// <summary>
        /// Runs from the constructor, so NotifyRecord39 gets the instance before any property is
        /// set.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.NotifyRecord39(this);
        }

        #region System.ComponentModel.INotifyPropertyChanging Members

        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One shared args object with an empty property name serves every PropertyChanging, so
        /// handlers cannot tell which property is about to change; PropertyChanged carries the
        /// name.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// These override the base raise hooks, and each setter in this class calls them around its
        /// write.
        /// </summary>
        protected override void RaisePropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected override void RaisePropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Calls ToString on FileName, so FileName must be set before this is read; a null FileName
        /// throws NullReferenceException.
        /// </summary>
        public override string EntityKey
        {
            get { return this.FileName.ToString(); }
        }

        private ScriptibleEntity[] _Parents = null;

        private ScriptibleEntity[] _Children = null;

        /// <summary>
        /// Weak link behind OwnerRecord; it does not keep the FileMessage alive.
        /// </summary>
        private System.WeakReference _OwnerRecordRef = null;

        public FileMessage2()
        {
            this.OnCreated();
        }

        /// <summary>
        /// Serialized as FileID, not FileName.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileID")]
        public override System.String FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                // String != compares by value, so assigning an equal string raises no events; only
                // a real change produces a PropertyChanging/PropertyChanged pair.
                if ((this._FileName != value))
                {
                    this.RaisePropertyChanging();
                    this._FileName = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MessageUri")]
        public string MessageUri
        {
            get
            {
                return this._MessageUri;
            }
            set
            {
                if ((this._MessageUri != value))
                {
                    this.RaisePropertyChanging();
                    this._MessageUri = value;
                    this.RaisePropertyChanged("MessageUri");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgFromAlias")]
        public string MsgFromAlias
        {
            get
            {
                return this._MsgFromAlias;
            }
            set
            {
                if ((this._MsgFromAlias != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgFromAlias = value;
                    this.RaisePropertyChanged("MsgFromAlias");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgFrom")]
        public string MsgFrom
        {
            get
            {
                return this._MsgFrom;
            }
            set
            {
                if ((this._MsgFrom != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgFrom = value;
                    this.RaisePropertyChanged("MsgFrom");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgSubject")]
        public string MsgSubject
        {
            get
            {
                return this._MsgSubject;
            }
            set
            {
                if ((this._MsgSubject != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgSubject = value;
                    this.RaisePropertyChanged("MsgSubject");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "ReceivedDateTime")]
        public System.Nullable<System.DateTime> ReceivedDateTime
        {
            get
            {
                return this._ReceivedDateTime;
            }
            set
            {
                // DateTime equality compares ticks only, so switching an equal time from local to
                // UTC Kind raises no events and leaves the old Kind stored. A null-to-value or
                // value-to-null change always raises both events.
                if ((this._ReceivedDateTime != value))
                {
                    this.RaisePropertyChanging();
                    this._ReceivedDateTime = value;
                    this.RaisePropertyChanged("ReceivedDateTime");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "GroupID")]
        public string GroupID
        {
            get
            {
                return this._GroupID;
            }
            set
            {
                if ((this._GroupID != value))
                {
                    this.RaisePropertyChanging();
                    this._GroupID = value;
                    this.RaisePropertyChanged("GroupID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "OriginalMsgID")]
        public string OriginalMsgID
        {
            get
            {
                return this._OriginalMsgID;
            }
            set
            {
                if ((this._OriginalMsgID != value))
                {
                    this.RaisePropertyChanging();
                    this._OriginalMsgID = value;
                    this.RaisePropertyChanged("OriginalMsgID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "ReplyToMsgID")]
        public string ReplyToMsgID
        {
            get
            {
                return this._ReplyToMsgID;
            }
            set
            {
                if ((this._ReplyToMsgID != value))
                {
                    this.RaisePropertyChanging();
                    this._ReplyToMsgID = value;
                    this.RaisePropertyChanged("ReplyToMsgID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgSender")]
        public string MsgSender
        {
            get
            {
                return this._MsgSender;
            }
            set
            {
                if ((this._MsgSender != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgSender = value;
                    this.RaisePropertyChanged("MsgSender");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SendDateTime")]
        public System.Nullable<System.DateTime> SendDateTime
        {
            get
            {
                return this._SendDateTime;
            }
            set
            {
                if ((this._SendDateTime != value))
                {
                    this.RaisePropertyChanging();
                    this._SendDateTime = value;
                    this.RaisePropertyChanged("SendDateTime");
                }
            }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // Always an empty array, built on the first read and cached; assigning null only
                // causes the same empty array to be rebuilt.
                if (this._Parents == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> _TempList = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._Parents = _TempList.ToArray();
                }

                return this._Parents;
            }
            // Only null is honoured, clearing the cache; any other array is ignored.
            set
            {
                if (value == null)
                    this._Parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (this._Children == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> _TempList = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._Children = _TempList.ToArray();
                }

                return this._Children;
            }
            set
            {
                if (value == null)
                    this._Children = null;
            }
        }

        /// <summary>
        /// No-op, since this entity holds no parent links to remove.
        /// </summary>
        public override void DetachFromParents()
        {
        }

        /// <summary>
        /// Hidden with new, so the compile-time type of the reference decides which OwnerRecord
        /// runs. The setter wraps even null in a new WeakReference, and a null, collected or
        /// non-FileMessage target reads as null.
        /// </summary>
        public new FileMessage OwnerRecord
        {
            get
            {
                return this._OwnerRecordRef == null ? 
                    null : 
                    this._OwnerRecordRef.Target as FileMessage;
            }
            set
            {
                this._OwnerRecordRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// Hides the base CreateRecord and returns a FileMessage already filled and attached by
        /// CopyToRecord; deep is passed through.
        /// </summary>
        public new FileMessage CreateRecord(FileSystemVShellDataContext _dc, bool deep)
        {
            FileMessage __FileMessage = new FileMessage();

            this.CopyToRecord(_dc, __FileMessage, deep);

            return __FileMessage;
        }

        public void CopyToRecord(FileSystemVShellDataContext _dc, FileMessage __FileMessage, bool deep)
        {
            // Base state is copied first, so the message fields below are written on top of it.
            this.CopyBaseStateTo(__FileMessage);

            // A new PermissionRecord is created on every call, so repeated calls replace the
            // message's ParentFile; adding the message to its Checkpoints makes the link point
            // both ways.
            __FileMessage.ParentFile = new PermissionRecord();
            __FileMessage.ParentFile.Checkpoints.Add(__FileMessage);

            // The PermissionRecord is filled through CopyTo with the same context and deep flag,
            // before the message fields are set.
            this.CopyTo(_dc, __FileMessage.ParentFile, deep);

            // FileName is stored as FileId, and the ID properties map to Id-cased members (GroupID
            // to GroupId and so on), so renames must be kept in step on both sides.
            __FileMessage.FileId = this.FileName;
            __FileMessage.MessageUri = this.MessageUri;
            __FileMessage.MsgFromAlias = this.MsgFromAlias;
            __FileMessage.MsgFrom = this.MsgFrom;
            __FileMessage.MsgSubject = this.MsgSubject;
            __FileMessage.ReceivedDateTime = this.ReceivedDateTime;
            __FileMessage.GroupId = this.GroupID;
            __FileMessage.OriginalMsgId = this.OriginalMsgID;
            __FileMessage.ReplyToMsgId = this.ReplyToMsgID;
            __FileMessage.MsgSender = this.MsgSender;
            __FileMessage.SendDateTime = this.SendDateTime;

            // Attached last, after the parent layer and all eleven fields are set.
            _dc.FileMessage.Attach(__FileMessage);
        }
	}
}
