using System;

using GarreLix;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;
using System.ComponentModel;

namespace GarreLix.Resources.Shared
{
    /// <summary>
    /// Generic user object. Not system-specific.
    /// </summary>
    [Serializable]
    public class UserAccount : IComparable
    {
        private long id = -1;
        /// <summary>
        /// The site id of the user. Provide an existing one to identify the user.
        /// </summary>
        [Description("The site id of the user. Provide an existing one to identify the user.")]
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        private string name = null;
        /// <summary>
        /// The name of the user.
        /// </summary>
        [Description("The name of the user.")]
        [ReadOnly(true)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string userName = null;
        /// <summary>
        /// The site user name of the user.
        /// </summary>
        [Description("The site user name of the user.")]
        [ReadOnly(true)]
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        string[] emailAddresses = null;
        /// <summary>
        /// A collection of registered e-mail addresses for the user.
        /// </summary>
        [Description("A collection of registered e-mail addresses for the user.")]
        [ReadOnly(true)]
        public string[] EmailAddresses
        {
            get { return emailAddresses; }
            set { emailAddresses = value; }
        }
        public string Language;
        public string Code;
        public string Culture;

        /// <summary>
        /// Orders by Name; a null or non-UserAccount argument throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            UserAccount other = obj as UserAccount;
            return string.Compare(Name, other.Name);
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Represents the relationship between a project and a user.
    /// A specific instance occurence of a user per project.
    /// </summary>
    [Serializable]
    public class AccessRecord : IComparable
    {
        /// <summary>
        /// Indicates that the user has the given access to the project.
        /// </summary>
        public bool IsEnabled;
        public UserAccount User;
        public DateTime ExpiresOn;
        public bool IsOwner;
        public bool CanEdit;
        public bool CanView;
        public long[] ProjectIds = null;
        public string Note = "";
        public string Message = "";


        /// <summary>
        /// Owners come first; within the same ownership, records are ordered by user name. A null
        /// User throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            AccessRecord other = obj as AccessRecord;
            if (IsOwner == other.IsOwner) return User.CompareTo(other.User);
            if (IsOwner) return -1;
            return 1;
        }
    }

    [Serializable]
    public class UserLink
    {
        public long Id;
        public UserAccount User;
    }

    /// <summary>
    /// An inline object.
    /// </summary>
    [Serializable]
    public class UserSnapshot : UserAccount
    {
        public long SyncToken = -1;

        public UserSnapshot()
        {

        }

        /// <summary>
        /// Copies the identity fields by reference, so the email array is shared with the source,
        /// and the sync token is reset to -1.
        /// </summary>
        public UserSnapshot(UserAccount user)
        {
            this.Culture = user.Culture;
            this.EmailAddresses = user.EmailAddresses;
            this.Language = user.Language;
            this.ID = user.ID;
            this.Code = user.Code;
            this.Name = user.Name;
            this.UserName = user.UserName;
            this.SyncToken = -1;
        }
    }

    /// <summary>
    /// Generic project object.
    /// </summary>
    [Serializable]
    public class Project : IComparable
    {
        private long id = -1;
        /// <summary>
        /// The site ID of the project.
        /// </summary>
        [Description("The site ID of the project.")]
        [ReadOnly(true)]
        public long ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// A human readable custom signature of the project.
        /// </summary>
        public string Description = "";

        private string name = null;
        /// <summary>
        /// The name of the project.
        /// </summary>
        [Description("The name of the project.")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private UserAccount administrator = null;
        /// <summary>
        /// The active administrator for the project.
        /// </summary>
        [Description("The active administrator for the project.")]
        [ReadOnly(true)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public UserAccount Administrator
        {
            get { return administrator; }
            set { administrator = value; }
        }

        /// <summary>
        /// Represents an active status of the project. False meaning project is NOT available even for user management.
        /// </summary>
        public bool IsActive = true;

        private UserAccount[] moderators = null;
        /// <summary>
        /// A collection of moderators for the project.
        /// </summary>
        [Description("A collection of moderators for the project.")]
        public UserAccount[] Moderators
        {
            get { return moderators; }
            set { moderators = value; }
        }
        public long GroupId;
        public long Sequence;
        public int Rank;
        public ActivityEntry[] Entries = null;
        public DirectMessage[] Assets = null;
        public DirectMessage[] Outputs = null;
        public bool Selected = false;
        public bool Changed = false;

        /// <summary>
        /// Active projects come first. Within different groups the order is by Sequence and then by
        /// descending Rank. Within the same group, selected projects come first, then by name.
        /// </summary>
        public int CompareTo(object obj)
        {
            Project other = obj as Project;

            if (IsActive == other.IsActive)
            {
                if (GroupId != other.GroupId)
                {
                    // The difference is cast to int, so gaps beyond the int range can flip the
                    // sign.
                    if (Sequence != other.Sequence) return (int)(Sequence - other.Sequence);
                    return other.Rank - Rank;
                }

                if (Selected == other.Selected)
                    return string.Compare(Name, other.Name);

                if (Selected) return -1;
                return 1;
            }

            if (IsActive) return -1;

            return 1;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
