/*
 * Defines serializable records for invitations, sort keys and activity log entries, and each one
 * has a CompareTo that sets its sort order. ActivityEntry is the editable log entry and can be
 * turned into a DirectMessage through Duplicate. ReadOnlyActivity implements the same log contract
 * but fixes its Id at -1 and its Author at an empty string.
 */
using System;
using System.ComponentModel;

using GarreLix;
using GarreLix.Resources.Shared;
using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class Invitation : IComparable
    {
        public string Note = "";
        public UserAccount Sender;
        public bool IsAccepted;
        public long Reference = -1;
        public bool IsPinned = false;

        public DateTime Created;
        public DateTime Updated;

        public int CompareTo(object obj)
        {
            Invitation other = obj as Invitation;
            // Accepted invitations sort before pending ones. Within each group, the senders' names
            // decide the order through UserAccount.CompareTo.
            if (IsAccepted && !other.IsAccepted) return -1;
            if (!IsAccepted && other.IsAccepted) return 1;
            return Sender.CompareTo(other.Sender);
        }
    }

    [Serializable]
    public class SortEntry : IComparable
    {
        public string SortKey = "";
        public string Title = "";
        public string Details = "";

        public int CompareTo(object obj)
        {
            SortEntry other = obj as SortEntry;
            // Only SortKey decides the order, using culture-aware string comparison. Title and
            // Details are ignored, so entries with equal keys compare as equal.
            if (SortKey != other.SortKey)
                return string.Compare(SortKey, other.SortKey);

            return 0;
        }
    }

    /// <summary>
    /// Single transaction entry into aggregate transaction lists. Transaction
    /// objects will not be returned as statements, but can be accessed by
    /// administrators for output formatting into other file types.
    /// </summary>
    [Serializable]
    public class ActivityEntry : IComparable, ILogEntry
    {
        private long id;
        [ReadOnly(true)]
        public long Id
        {
            get { return id; }
            set { id = value; }
        }
        private DateTime timestamp;
        [ReadOnly(true)]
        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
        private UserAccount status = null;
        [ReadOnly(true)]
        public UserAccount Status
        {
            get { return status; }
            set { status = value; }
        }
        private string author;
        [ReadOnly(true)]
        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        private string message;
        [ReadOnly(true)]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public bool IsRead = false;
        public long Sequence;
        public bool IsVisible = true;

        /// <summary>
        /// ID of the object affected, if any at all. This is relative to the
        /// transaction.
        /// </summary>
        public long Position = -1;

        public int CompareTo(object obj)
        {
            ActivityEntry other = obj as ActivityEntry;
            // Sorts by Id in descending order. With this Id 5 and the other Id 9 the result is 4,
            // so this entry comes after the other.
            return (int)(other.Id - Id);
        }

        public DirectMessage Duplicate()
        {
            // Sequence goes to OriginalId and Position goes to Version, while Channel and Receiver
            // are left null and Timestamp and IsRead are not carried over. The Status account
            // object is shared, not cloned.
            DirectMessage copy = new DirectMessage();
            copy.Id = this.Id;
            copy.Channel = null;
            copy.Status = this.Status;
            copy.OriginalId = this.Sequence;
            copy.Receiver = null;
            copy.IsVisible = this.IsVisible;
            copy.Author = this.Author;
            copy.Message = this.Message;
            copy.Version = this.Position;

            return copy;
        }
    }

    [Serializable]
    public class ReadOnlyActivity : IComparable, ILogEntry
    {
        public long Id
        {
            get
            {
                // Id is fixed at -1 and assignments are discarded, so every instance reports the
                // same Id.
                return -1;
            }
            set { }
        }
        private DateTime timestamp;
        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
        private UserAccount status = null;
        public UserAccount Status
        {
            get { return status; }
            set { status = value; }
        }
        public string Author
        {
            // Author always reads as an empty string, and the setter discards its value.
            get { return ""; }
            set { }
        }
        public virtual string Message
        {
            get { return message; }
            set { message = value; }
        }
        private string message;

        public bool IsHidden = false;
        public bool IsLocked = false;
        public bool IsArchived = false;

        public int CompareTo(object obj)
        {
            ReadOnlyActivity other = obj as ReadOnlyActivity;
            // Because Id is always -1, this returns 0 for any two instances, so every pair
            // compares equal and a sort does not order them.
            return (int)(other.Id - Id);
        }
    }
}
