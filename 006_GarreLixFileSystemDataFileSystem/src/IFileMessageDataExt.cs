/*
 * Abstract holder for ten message values under Ex-suffixed names, with subclasses supplying the
 * storage and the abstract CreateNextItem and LoadFromSource. CopyExtTo copies them to another
 * holder, and CopyExtToRecord writes them onto a FileMessage2, whose setters raise change events
 * only for values that differ. ResetProperties sets all ten to null.
 */
using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    public abstract class IFileMessageDataExt
    {
        public abstract string MessageUriEx { get; set; }
        public abstract string MsgFromAliasEx { get; set; }
        public abstract string MsgFromEx { get; set; }
        public abstract string MsgSubjectEx { get; set; }
        public abstract DateTime? ReceivedDateTimeEx { get; set; }
        public abstract string GroupIDEx { get; set; }
        public abstract string OriginalMsgIDEx { get; set; }
        public abstract string ReplyToMsgIDEx { get; set; }
        public abstract string MsgSenderEx { get; set; }
        public abstract DateTime? SendDateTimeEx { get; set; }

        public abstract IFileMessageDataExt CreateNextItem();
        /// <summary>
        /// obj is an out parameter, so every implementation must assign it on every path, including
        /// ones that return false.
        /// </summary>
        public abstract bool LoadFromSource(Uri SrcUri, out Object obj);

        /// <summary>
        /// item must be non-null, or the first assignment throws; values are copied one by one,
        /// with no events raised by this class.
        /// </summary>
        public virtual void CopyExtTo(IFileMessageDataExt item)
        {
            item.MessageUriEx = this.MessageUriEx;
            item.MsgFromAliasEx = this.MsgFromAliasEx;
            item.MsgFromEx = this.MsgFromEx;
            item.MsgSubjectEx = this.MsgSubjectEx;
            item.ReceivedDateTimeEx = this.ReceivedDateTimeEx;
            item.GroupIDEx = this.GroupIDEx;
            item.OriginalMsgIDEx = this.OriginalMsgIDEx;
            item.ReplyToMsgIDEx = this.ReplyToMsgIDEx;
            item.MsgSenderEx = this.MsgSenderEx;
            item.SendDateTimeEx = this.SendDateTimeEx;
        }

        /// <summary>
        /// Each assignment goes through a FileMessage2 setter, so only changed values raise
        /// PropertyChanging/PropertyChanged; FileName on the record is left untouched.
        /// </summary>
        public virtual void CopyExtToRecord(FileMessage2 record)
        {
            record.MessageUri = this.MessageUriEx;
            record.MsgFromAlias = this.MsgFromAliasEx;
            record.MsgFrom = this.MsgFromEx;
            record.MsgSubject = this.MsgSubjectEx;
            record.ReceivedDateTime = this.ReceivedDateTimeEx;
            record.GroupID = this.GroupIDEx;
            record.OriginalMsgID = this.OriginalMsgIDEx;
            record.ReplyToMsgID = this.ReplyToMsgIDEx;
            record.MsgSender = this.MsgSenderEx;
            record.SendDateTime = this.SendDateTimeEx;
        }

        /// <summary>
        /// Subclasses that add values override this and call base first, as IFileEMailDataExt and
        /// IFileExecutableDataExt do.
        /// </summary>
        public virtual void ResetProperties()
        {
            this.MessageUriEx = null;
            this.MsgFromAliasEx = null;
            this.MsgFromEx = null;
            this.MsgSubjectEx = null;
            this.ReceivedDateTimeEx = null;
            this.GroupIDEx = null;
            this.OriginalMsgIDEx = null;
            this.ReplyToMsgIDEx = null;
            this.MsgSenderEx = null;
            this.SendDateTimeEx = null;
        }
    }
}
