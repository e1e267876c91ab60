using System;

namespace Extra.Mail
{
    /// <summary>
    /// This enum represents action on message.
    /// </summary>
    [Serializable]
    public enum MailOperation
    {
        /// <summary>
        /// Message will be deleted.
        /// </summary>
        Delete = 0,
    }
}
