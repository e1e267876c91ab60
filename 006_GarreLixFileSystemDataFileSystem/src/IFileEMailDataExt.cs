/*
 * Extends the message holder with four email values, and chains each operation to the base so the
 * message values are handled first.
 */
using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    public abstract class IFileEMailDataExt : IFileMessageDataExt
    {
        public abstract string MsgToEx { get; set; }
        public abstract string MsgCcEx { get; set; }
        public abstract string MsgBccEx { get; set; }
        public abstract Int32? MsgPriorityEx { get; set; }

        /// <summary>
        /// An overload rather than an override, since the parameter type differs; base.CopyExtTo
        /// runs the message-level copy, then the four email values follow.
        /// </summary>
        public virtual void CopyExtTo(IFileEMailDataExt item)
        {
            base.CopyExtTo(item);

            item.MsgToEx = this.MsgToEx;
            item.MsgCcEx = this.MsgCcEx;
            item.MsgBccEx = this.MsgBccEx;
            item.MsgPriorityEx = this.MsgPriorityEx;
        }

        public virtual void CopyExtToRecord(FileEMail record)
        {
            base.CopyExtToRecord(record);

            record.MsgTo = this.MsgToEx;
            record.MsgCc = this.MsgCcEx;
            record.MsgBcc = this.MsgBccEx;
            record.MsgPriority = this.MsgPriorityEx;
        }

        /// <summary>
        /// Base first clears the ten message values, then the four email values are cleared.
        /// </summary>
        public override void ResetProperties()
        {
            base.ResetProperties();

            this.MsgToEx = null;
            this.MsgCcEx = null;
            this.MsgBccEx = null;
            this.MsgPriorityEx = null;
        }
	}
}
