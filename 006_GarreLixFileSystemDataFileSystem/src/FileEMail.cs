/*
 * Holds one email record as a data-contract entity that raises change notifications, and copies
 * itself into a FileEmail record for a FileSystemVShellDataContext. Each setter raises
 * RaisePropertyChanging, writes the field and raises RaisePropertyChanged, and only when the value
 * differs. Parents and Children are always empty and DetachFromParents does nothing, so the entity
 * has no links to follow. CopyToRecord builds the record in two layers: a new FileMessage linked
 * to the FileEmail through its Attachments and filled by another CopyToRecord overload, then the
 * email fields, and finally it attaches the FileEmail to the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "FileEMail")]
	public class FileEMail : FileRecord29, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
        private string _FileName;

        private string _MsgTo;

        private string _MsgCc;

        private string _MsgBcc;

        private System.Nullable<int> _MsgPriority;

        /// <summary>
        /// Runs from the constructor, so NotifyRecord21 gets the instance before any property is
        /// set.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.NotifyRecord21(this);
        }

        #region System.ComponentModel.INotifyPropertyChanging Members

        public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One shared args object with an empty property name serves every PropertyChanging, so
        /// handlers learn only that some property is about to change.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// These override the base raise hooks, and every setter in this class goes through them.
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
        /// Weak link behind OwnerRecord; it does not keep the FileEmail alive.
        /// </summary>
        private System.WeakReference _OwnerRecordRef = null;

        public FileEMail()
        {
            this.OnCreated();
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileID")]
        public override System.String FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                if ((this._FileName != value))
                {
                    this.RaisePropertyChanging();
                    this._FileName = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgTo")]
        public string MsgTo
        {
            get
            {
                return this._MsgTo;
            }
            set
            {
                if ((this._MsgTo != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgTo = value;
                    this.RaisePropertyChanged("MsgTo");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgCc")]
        public string MsgCc
        {
            get
            {
                return this._MsgCc;
            }
            set
            {
                if ((this._MsgCc != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgCc = value;
                    this.RaisePropertyChanged("MsgCc");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgBcc")]
        public string MsgBcc
        {
            get
            {
                return this._MsgBcc;
            }
            set
            {
                if ((this._MsgBcc != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgBcc = value;
                    this.RaisePropertyChanged("MsgBcc");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "MsgPriority")]
        public System.Nullable<int> MsgPriority
        {
            get
            {
                return this._MsgPriority;
            }
            set
            {
                // Nullable comparison is lifted: null to null or 3 to 3 raises nothing, while null
                // to 3 or 3 to null raises both events.
                if ((this._MsgPriority != value))
                {
                    this.RaisePropertyChanging();
                    this._MsgPriority = value;
                    this.RaisePropertyChanged("MsgPriority");
                }
            }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // Always an empty array, built once and cached; assigning null only causes the
                // same empty array to be rebuilt.
                if (this._Parents == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> _TempList = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._Parents = _TempList.ToArray();
                }

                return this._Parents;
            }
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
        /// non-FileEmail target reads as null.
        /// </summary>
        public new FileEmail OwnerRecord
        {
            get
            {
                return this._OwnerRecordRef == null ? 
                    null : 
                    this._OwnerRecordRef.Target as FileEmail;
            }
            set
            {
                this._OwnerRecordRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// Hides the base CreateRecord and returns a FileEmail already filled and attached by
        /// CopyToRecord.
        /// </summary>
        public new FileEmail CreateRecord(FileSystemVShellDataContext _dc, bool deep)
        {
            FileEmail __FileEMail = new FileEmail();

            this.CopyToRecord(_dc, __FileEMail, deep);

            return __FileEMail;
        }

        public void CopyToRecord(FileSystemVShellDataContext _dc, FileEmail __FileEMail, bool deep)
        {
            this.CopyBaseStateTo(__FileEMail);

            // A new FileMessage is created on every call, so repeated calls on the same FileEmail
            // replace its File; adding the email to the new File's Attachments makes the link
            // point both ways.
            __FileEMail.File = new FileMessage();
            __FileEMail.File.Attachments.Add(__FileEMail);

            // Overload resolution picks the CopyToRecord that accepts a FileMessage, which fills
            // the message-level part before the email fields below.
            this.CopyToRecord(_dc, __FileEMail.File, deep);

            // FileName is stored as FileId on the record.
            __FileEMail.FileId = this.FileName;
            __FileEMail.MsgTo = this.MsgTo;
            __FileEMail.MsgCc = this.MsgCc;
            __FileEMail.MsgBcc = this.MsgBcc;
            __FileEMail.MsgPriority = this.MsgPriority;

            // Attached only once both the message part and the email part are filled.
            _dc.FileEMail.Attach(__FileEMail);
        }
	}
}
