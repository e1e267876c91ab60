/*
 * Defines the serializable topic and folder tree that messages attach to. Topic and Folder each
 * link to a parent and to child arrays, and a TopicBranch ties a root topic to its folders.
 * Topic.CompareTo sets the display order, and ReadStatus records per-user read state.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Web.Services;
using GarreLix.Code.Globalization;

namespace GarreLix.Resources.Shared
{
	#region Topic
	[Serializable]
	public class Topic : IComparable
	{
		#region Properties
		private string name;

		/// <summary>
		/// DirectMessage.BuildReport reads this from the root topic for its RouteID line.
		/// </summary>
		public long RouteId;

		public long Position;

		public int Rank;

		[ReadOnly(true)]
		[Description("The site ID of the topic.")]
		public long ID
		{
			get { return id; }

			set { id = value; }
		}
		private long id = -1;

		[Description("The name of the topic.")]
		public string Name
		{
			get { return name; }

			set { name = value; }
		}

		public string Description = "";

		public string Slug = "";

		/// <summary>
		/// The active administrator for the topic.
		/// </summary>
		[Description("The active administrator for the topic.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ReadOnly(true)]
		public UserAccount Administrator
		{
			get { return administrator; }

			set { administrator = value; }
		}
		private UserAccount administrator = null;

		public long Sequence = -1;

		public bool IsPinned = true;

		public Topic Parent = null;

		public Topic[] Children = null;

		public Topic[] Links = null;

		/// <summary>
		/// A collection of moderators for the topic.
		/// </summary>
		[Description("A collection of moderators for the topic.")]
		public UserAccount[] Moderators
		{
			get { return moderators; }

			set { moderators = value; }
		}
		private UserAccount[] moderators = null;

		/// <summary>
		/// Each topic gets its own two folders, named by these constructor arguments.
		/// </summary>
		public Folder PrimaryFolder = new Folder("PrimaryFolder");
		public Folder SecondaryFolder = new Folder("SecondaryFolder");
		public TopicBranch Branch = null;

		public bool Selected = false;

		public bool Changed = false;
		#endregion

		#region Sorting
		/// <summary>
		/// Sorts the topics by pinning, sequence, position, rank, selection and name.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			// Pinned topics come first, then lower Sequence, lower Position, higher Rank, selected
			// before unselected, and finally Name. For example, two pinned topics with equal
			// Sequence and Position but Rank 5 and 2 put Rank 5 first.
			Topic T = obj as Topic;

			if (IsPinned != T.IsPinned)
				if (IsPinned)
					return -1;
				else
					return 1;

			if (Sequence != T.Sequence)
				return Sequence.CompareTo(T.Sequence);

			if (Position != T.Position)
				return (int)(Position - T.Position);

			if (Rank != T.Rank)
				return T.Rank - Rank;

			if (Selected != T.Selected)
				if (Selected)
					return -1;
				else
					return 1;

			return string.Compare(Name, T.Name);
		}
		#endregion

		#region ToString
		/// <summary>
		/// Returns the name of the topic.
		/// </summary>
		/// <returns>The topic name.</returns>
		public override string ToString()
		{
			// Returns the backing field, which is null when no name was set.
			return name;
		}
		#endregion
	}
	#endregion

	#region Message Folder
	[Serializable]
	public class MessageFolder
	{
		public string Name;

		public int Count;

		public DirectMessage[] Messages = null;
	}
	#endregion

	#region Topic Branch
	[Serializable]
	public class TopicBranch
	{
		public long TopicId = -1;

		public Topic RootTopic = null;

		public Folder[] Folders = null;
	}
	#endregion

	#region Folder
	[Serializable]
	public class Folder
	{
		public long ID = -1;

		public string Name = "default";

		public string Description = "";

		public long TopicId = -1;

		public bool Refresh = false;

		public int PageSize = 20;

		public TopicBranch Branch = null;
		/// <summary>
		/// DirectMessage.CurrentFolder consults Branch and OwnerTopic, walking up Parent, to
		/// resolve a message's selected topic.
		/// </summary>
		public Topic OwnerTopic = null;

		public Folder Parent = null;

		public Folder[] SubFolders = null;

		public Folder[] Siblings = null;

		public MessageFolder[] MessageFolders = null;

		/// <summary>
		/// The parameterless constructor keeps the name "default"; the other one overwrites it.
		/// </summary>
		public Folder()
        {
        }

		public Folder(string Name)
		{
			this.Name = Name;
		}
	}
	#endregion

	#region Item Reference
	[Serializable]
	public class ItemRef
	{
		public long Sequence;

		public long FolderId = -1;
	}
	#endregion

	#region Read Status
	[Serializable]
	public class ReadStatus : IComparable
	{
		public bool IsRead;

		public UserAccount User;

		public DateTime ReadDate;

		public bool IsSent;

		public bool IsArchived;

		public bool IsFlagged;

		public int CompareTo(object obj)
		{
			// When IsSent differs from the record's IsOwner, the sent side sorts first; otherwise
			// the order comes from User.CompareTo.
			AccessRecord M = obj as AccessRecord;
			if(IsSent != M.IsOwner)
				if(IsSent) return -1; else return 1;
			return User.CompareTo(M.User);
		}

		public long[] ReferenceIds = null;

		public string Body = "";

		public string Message = "";
	}
	#endregion
}
