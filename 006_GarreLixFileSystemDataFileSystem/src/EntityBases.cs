/*
 * Declares the abstract bases for the account and folder-entry entities. These are a
 * change-handler hook whose methods do nothing until overridden, and a root type carrying
 * persistence, deletion, traversal and SQL-script state. Two record bases define the scalar fields
 * with copy and traversal-reset logic. Copy passes mark entities as visited and count visits, and
 * ResetVisited walks Children to undo that before the next pass.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Every method is an empty default. AccessAccount calls the adding methods with an empty
	/// changes list and the assigning methods with the current set's items, then batches whatever
	/// the list holds afterwards.
	/// </summary>
	public abstract class EntityChangeHandler //Base class for entity change processors: response to modification in child entity
	{
		public virtual void OnDomainAdding(AccessAccount entity, EntitySet<AccessAccountDomain> _AccessAccountDomain, List<AccessAccountDomain> changes, ref HandlingResult _result)
		{
		}
		public virtual void OnDomainAssigning(AccessAccount entity, ref EntitySet<AccessAccountDomain> _AccessAccountDomain, List<AccessAccountDomain> changes, ref HandlingResult _result)
		{
		}
		public virtual void OnFolderEntryAdding(AccessAccount entity, EntitySet<FolderEntryAccount> _FolderEntryAccount, List<FolderEntryAccount> changes, ref HandlingResult _result)
		{
		}
		public virtual void OnFolderEntryAssigning(AccessAccount entity, ref EntitySet<FolderEntryAccount> _FolderEntryAccount, List<FolderEntryAccount> changes, ref HandlingResult _result)
		{
		}
	}

	[DataContract(Name = "ScriptibleEntity")]
	public abstract class ScriptibleEntity : ChangeSender
	{
		public abstract string EntityKey { get; }

		public abstract ScriptibleEntity[] Parents { get; set; }
		public abstract ScriptibleEntity[] Children { get; set; }

		public abstract void ResetVisited();
		public abstract void DetachFromParents();

		[DataMember(Name = "IsPersisted")]
		public bool IsPersisted {get{ return m_StoredInDB; } set { m_StoredInDB = value;}}
		
		[DataMember(Name = "IsRecorded")]
		public bool IsRecorded {get{ return m_SavedToDB; } set { m_SavedToDB = value;}}

		[DataMember(Name = "EntityAfterLoadStatus")]
		public EntityAfterLoadStatus LoadStatus { get { return loadStatus;} set { loadStatus = value;} }
		
		[DataMember(Name = "IsDeleted")]
		public bool IsDeleted {get{ return isDeleted; } set { isDeleted = value;}}
		
		[DataMember(Name = "IsDataInitializing")]
		public bool IsDataInitializing {get{ return isDataInitializing; } set { isDataInitializing = value;}}

		/// <summary>
		/// A copy pass sets this once the entity's copy exists, and later parents reuse that copy.
		/// </summary>
		public bool IsVisited {get{ return VisitedFlag;} set {VisitedFlag = value;}}
		
		[DataMember(Name = "SQLScript")]
		public string SQLScript
		{
			// Joins the stored scripts in the dictionary's enumeration order, each followed by
			// "\r\n"; two entries "a" and "b" give "a\r\nb\r\n". Returns null when none are
			// stored, and the setter clears them only when given null.
			get { 
					if(sqlScripts.Count==0)
						return null;
					string scriptSQL = "";
					foreach(KeyValuePair<string, string> pair in sqlScripts)
					{
						scriptSQL = scriptSQL +  pair.Value + "\r\n" ;
					}
					return scriptSQL; 
				}
			set {  if(value==null)
				sqlScripts.Clear();
			}
		}
	
		/// <summary>
		/// Copies only the persisted, recorded, deleted and load-status state; the initializing
		/// flag, visit state and scripts stay with the source.
		/// </summary>
		protected void CopyBaseStateTo(ScriptibleEntity _destSE)
		{
			_destSE.IsPersisted = this.IsPersisted;
			_destSE.IsRecorded = this.IsRecorded;
			_destSE.IsDeleted = this.IsDeleted;
			_destSE.LoadStatus = this.LoadStatus;
		}

		/// <summary>
		/// New entities start as persisted and recorded, with load status Removed.
		/// </summary>
		private bool m_StoredInDB = true;
		private bool m_SavedToDB = true;
		protected EntityAfterLoadStatus loadStatus = EntityAfterLoadStatus.Removed;
		protected bool isDeleted =false;
		protected bool isDataInitializing = false;
		public bool VisitedFlag =false;
		public bool IsSaved = false;
		/// <summary>
		/// Marked protected internal so copy code in the same assembly, such as
		/// AccessAccount.CopyInto, can count visits; ResetVisited sets it back to zero.
		/// </summary>
		protected internal int visitCount = 0;
		protected Dictionary<string, string> sqlScripts = new Dictionary<string,string>(); 
		public static bool IsTracing = false;
		/// <summary>
		/// Holds whatever list ChangeSender.PendingStatements referenced when this type was
		/// initialized.
		/// </summary>
		public static List<ChangeSender> AllEntities = ChangeSender.PendingStatements;
	}
	
	public abstract class AccessAccountBase :  TableRecord
	{
		public abstract override event PropertyChangingEventHandler PropertyChanging;
		public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract string AccountID { get; set; }

		public abstract string AccessorID { get; set; }

		public abstract string SiteID { get; set; }

		public abstract bool IsDataRecovered { get; set; }

		public abstract string AccountName { get; set; }

		public abstract string AccountNote { get; set; }

		public abstract System.Nullable<long> AccountQuota { get; set; }

		public abstract System.Nullable<bool> IsLoggedIn { get; set; }

		public abstract string NameOfUser { get; set; }

		public abstract string PwdString { get; set; }

		public abstract AccountRecordBase Site { get; }

		public abstract AccessRecordBase Folder { get; }
		
		/// <summary>
		/// Compares the two IDs by string value; a null argument throws.
		/// </summary>
		public bool IsSameAccountId(AccessAccountBase _otherEntity){ return this.AccountID == _otherEntity.AccountID;}

		/// <summary>
		/// Copies base state and scalar fields only; Site, Folder and the children are not carried
		/// over.
		/// </summary>
		public virtual void CopyTo(AccessAccountBase __destReplicableITdK)
		{	
			CopyBaseStateTo(__destReplicableITdK);
			__destReplicableITdK.AccountID = AccountID;
			__destReplicableITdK.AccessorID = AccessorID;
			__destReplicableITdK.SiteID = SiteID;
			__destReplicableITdK.IsDataRecovered = IsDataRecovered ;
			__destReplicableITdK.AccountName = AccountName;
			__destReplicableITdK.AccountNote = AccountNote;
			__destReplicableITdK.AccountQuota = AccountQuota;
			__destReplicableITdK.IsLoggedIn = IsLoggedIn;
			__destReplicableITdK.NameOfUser = NameOfUser;
			__destReplicableITdK.PwdString = PwdString;
		}

		/// <summary>
		/// Recurses only from a visited entity, so an already reset node stops the walk and a child
		/// shared by several parents is reset once. A visited child reached only through unvisited
		/// parents stays marked. Reading Children may load child sets.
		/// </summary>
		public override void ResetVisited()
		{	
			if(this.IsVisited==true)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach(ScriptibleEntity item in this.Children)
					item.ResetVisited();
			}
		}	
	}

	public abstract class FolderEntryBase :  ScriptibleEntity
	{
		public abstract event PropertyChangingEventHandler PropertyChanging;
		public abstract event PropertyChangedEventHandler PropertyChanged;

		public abstract string EntryId { get; set; }

		public abstract string AccountID { get; set; }

		public abstract string FolderName { get; set; }

		public abstract bool IsHidden { get; set; }

		public abstract string Description { get; set; }

		public abstract string Path { get; set; }

		public abstract AccessAccountBase Account { get; }

		public abstract SiteEntityBase Folder { get; }

		/// <summary>
		/// Same comparison as IsSameAccountId, applied to EntryId.
		/// </summary>
		public bool HasSameEntryId(FolderEntryBase _otherEntity){ return this.EntryId == _otherEntity.EntryId;}

		/// <summary>
		/// Copies base state and scalar fields; Account and Folder are left unset on the
		/// destination.
		/// </summary>
		public virtual void CopyTo(FolderEntryBase _destEntity)
		{
			CopyBaseStateTo(_destEntity);
			_destEntity.EntryId = EntryId;
			_destEntity.AccountID = AccountID;
			_destEntity.FolderName = FolderName;
			_destEntity.IsHidden = IsHidden;
			_destEntity.Description = Description;
			_destEntity.Path = Path;
		}

		/// <summary>
		/// Same reset walk as AccessAccountBase.ResetVisited.
		/// </summary>
		public override void ResetVisited()
		{
			if(this.IsVisited==true)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach(ScriptibleEntity item in this.Children)
					item.ResetVisited();
			}
		}
	}
}
