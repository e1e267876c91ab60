/*
 * Defines an account entity that holds scalar account fields with change notification, weak links
 * to two parent objects, and two lazily loaded child sets of domain links and folder-entry links.
 * An optional EntityChangeHandler fills the child sets on the first read, and again whenever a
 * dirty flag is set. Whatever it returns goes to FileSystemVShellDataContext as one batch, and
 * each returned item is then marked as no longer initializing. Folders and Entries project those
 * sets into cached lists of the linked objects, and Parents and Children cache the graph edges
 * around this entity. CopyInto walks that graph to build an AccessAccount2 in another data
 * context, sharing one copy of each child among its parents and detaching children when asked.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Runtime.Serialization;

	[DataContract(Name = "AccessAccount")]
	public class AccessAccount : FileEntity2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging raise shares this one instance, so listeners receive an empty
		/// property name and cannot tell which property is about to change.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Parent links are weak, so this entity does not keep its site or folder alive; once a
		/// target is collected, SiteLink and FolderLink read as null.
		/// </summary>
		private WeakReference _SiteLink;
		private WeakReference _FolderLink;

		private string _AccountID;
		private string _AccessorID;
		
		private string _SiteID;
		
		private bool _IsDataRecovered;
		
		private string _AccountName;
		
		private string _AccountNote;

		private System.Nullable<long> _AccountQuota;

		private System.Nullable<bool> _IsLoggedIn;

		private string _NameOfUser;

		private string _PwdString;

		/// <summary>
		/// Called last in the constructor, so both child sets already exist when the context is
		/// notified.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseFolderChange(this);
		}

		/// <summary>
		/// The handler receives an empty list and may fill it; when it leaves the list empty,
		/// nothing is raised. Otherwise the items go to the context as one batch under key, and
		/// each item's IsDataInitializing is cleared after the batch call returns.
		/// </summary>
		private void OnDomainAdding(ScriptibleEntity sender, EntitySet<AccessAccountDomain> entitySet, string key)
		{
			List<AccessAccountDomain> changes = new List<AccessAccountDomain>();
			HandlingResult result = HandlingResult.UnHandled;
			if(ChangeHandler != null)
			{
				ChangeHandler.OnDomainAdding(this, entitySet, changes, ref result);
			}
			if(changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatch(sender, changes, key, out handled);
				foreach(AccessAccountDomain item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Unlike the adding path, changes starts as a copy of the incoming set. The handler may
		/// also swap the set itself through ref, and that replacement flows back to the Domains
		/// setter, which assigns it. The batch call takes the list by ref as well, so the items
		/// cleared afterwards are those in the list it leaves behind.
		/// </summary>
		private void OnDomainAssigning(ScriptibleEntity sender, ref EntitySet<AccessAccountDomain> entitySet, string key)
		{
			List<AccessAccountDomain> changes = entitySet.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if(ChangeHandler != null)
				ChangeHandler.OnDomainAssigning(this, ref entitySet, changes, ref result);
			if(changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseDocumentBatchRef(sender, ref changes, key, out handled);
				foreach(AccessAccountDomain item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as OnDomainAdding, applied to folder entries and sent through
		/// RaiseRecordType24List.
		/// </summary>
		private void OnFolderEntryAdding(ScriptibleEntity sender, EntitySet<FolderEntryAccount> entitySet, string key)
		{
			List<FolderEntryAccount> changes = new List<FolderEntryAccount>();
			HandlingResult result = HandlingResult.UnHandled;
			if(ChangeHandler != null)
			{
				ChangeHandler.OnFolderEntryAdding(this, entitySet, changes, ref result);
			}
			if(changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType24List(sender, changes, key, out handled);
				foreach(FolderEntryAccount item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as OnDomainAssigning, applied to folder entries; a replaced set flows back to
		/// the FolderEntries setter.
		/// </summary>
		private void OnFolderEntryAssigning(ScriptibleEntity sender, ref EntitySet<FolderEntryAccount> entitySet, string key)
		{
			List<FolderEntryAccount> changes = entitySet.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if(ChangeHandler != null)
				ChangeHandler.OnFolderEntryAssigning(this, ref entitySet, changes, ref result);
			if(changes.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType24RefList(sender, ref changes, key, out handled);
				foreach(FolderEntryAccount item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Arrays are held strongly and other objects weakly. The getter prefers the strong slot;
		/// a non-array clears it, and null clears both slots.
		/// </summary>
		public object CachedValue{get{return _TargetObj !=	null? _TargetObj: _Target_Weak ==null? null: _Target_Weak.Target;	}
							set{
									if(value!=null)
									{	
										if(value.GetType().IsArray)
											_TargetObj = value;
										else
										{
											_TargetObj = null;
											_Target_Weak = new WeakReference(value);
										}
									}
									else
									{
										_TargetObj = null;
										_Target_Weak = null;
									}
								}
							}
			
		public bool IsReadOnly{get{return false;}}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanging()
		{
			if(this.PropertyChanging != null)
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Requires AccountID to be set; with a null AccountID the ToString call throws
		/// NullReferenceException.
		/// </summary>
		public override string EntityKey {get{ return AccountID.ToString();} }
			
		/// <summary>
		/// Optional; while it is null, reading Domains or FolderEntries loads nothing and the sets
		/// hold only what was assigned or attached.
		/// </summary>
		public EntityChangeHandler ChangeHandler = null;
		/// <summary>
		/// _Target_Weak and _TargetObj are the two slots behind CachedValue.
		/// </summary>
		private WeakReference _Target_Weak = null;
		private object _TargetObj = null;
		/// <summary>
		/// Backs IsLoadRequested and guards TryLoad, so Loader runs once until this flag is
		/// cleared.
		/// </summary>
		private bool SITECONFIGURATION_ACCESS_ACCOUNT_LIST_Populated = false;
		public Action<AccessAccount> Loader = null;
		private EntitySet<AccessAccountDomain> _AccessAccountDomain = null;
		/// <summary>
		/// Records that Domains has been loaded once. _changedFolderAccessDomain_OnRemove records
		/// that the assigning handler has run; nothing resets it, so only the first non-null
		/// assignment reaches the handler.
		/// </summary>
		private bool _changedFolderAccessDomain = false;
		/// <summary>
		/// Setting this to true makes the next Domains read reload from the handler. The Folders
		/// getter also sets it while rebuilding.
		/// </summary>
		public bool DomainsDirty = false;
		private bool _changedFolderAccessDomain_OnRemove = false;
		/// <summary>
		/// Cache behind Folders, rebuilt on demand by its getter.
		/// </summary>
		private List<SecurityDomain2> _OwnedFolderAccessDomains = null;
		public bool FoldersDirty = false;
		private EntitySet<FolderEntryAccount> _FolderEntryAccount = null;
		private bool _changedFolderEntryAccount = false;
		public bool FolderEntriesDirty = false;
		private bool _changedFolderEntryAccount_OnRemove = false;
		private List<FolderLink> _OwnedFolderEntryAccounts = null;
		public bool EntriesDirty = false;
		/// <summary>
		/// Caches behind Parents and Children; each is built on its first read and kept until null
		/// is assigned.
		/// </summary>
		private ScriptibleEntity[] _MSSQLTableBase0_ParentEntities = null;
		private ScriptibleEntity[] _MSSQLTableBase0_ChildEntities = null;
		/// <summary>
		/// Backs Copy and holds its target only weakly.
		/// </summary>
		private WeakReference _RemoteDBObj = null;

		public AccessAccount()
		{
			this._SiteLink = null;
			this._FolderLink = null;
			// These sets carry attach/detach callbacks. Domains and FolderEntries keep them on
			// every read.
			this._AccessAccountDomain = new EntitySet<AccessAccountDomain>(new Action<AccessAccountDomain>(this.attach_AccessAccountDomain), new Action<AccessAccountDomain>(this.detach_AccessAccountDomain));
			this._FolderEntryAccount = new EntitySet<FolderEntryAccount>(new Action<FolderEntryAccount>(this.attach_FolderEntryAccount), new Action<FolderEntryAccount>(this.detach_FolderEntryAccount));
			this.OnCreated();
		}
		
		[DataMemberAttribute(Name="AccountID")]
		public override string AccountID
		{
			get
			{
				return this._AccountID;
			}
			set
			{
				// String inequality compares by value, so assigning an equal string raises no
				// events; the same holds for every scalar setter here.
				if((this._AccountID != value))
				{
					// Changing is raised before the field is written and Changed after it; only
					// Changed carries the property name.
					this.RaisePropertyChanging();
					this._AccountID = value;
					this.RaisePropertyChanged("AccountID");
				}
			}
		}
	
		[DataMemberAttribute(Name="AccessorID")]
		public override string AccessorID
		{
			get
			{
				return this._AccessorID;
			}
			set
			{
				if((this._AccessorID != value))
				{
					this.RaisePropertyChanging();
					this._AccessorID = value;
					this.RaisePropertyChanged("AccessorID");
				}
			}
		}
		
		[DataMemberAttribute(Name="SiteID")]
		public override string SiteID
		{
			get
			{
				return this._SiteID;
			}
			set
			{
				if((this._SiteID != value))
				{
					this.RaisePropertyChanging();
					this._SiteID = value;
					this.RaisePropertyChanged("SiteID");
				}
			}
		}
		
		[DataMemberAttribute(Name="IsDataRecovered")]
		public override bool IsDataRecovered
		{
			get
			{
				return this._IsDataRecovered;
			}
			set
			{
				if((this._IsDataRecovered != value))
				{
					this.RaisePropertyChanging();
					this._IsDataRecovered = value;
					this.RaisePropertyChanged("IsDataRecovered");
				}
			}
		}
		
		[DataMemberAttribute(Name="AccountName")]
		public override string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if((this._AccountName != value))
				{
					this.RaisePropertyChanging();
					this._AccountName = value;
					this.RaisePropertyChanged("AccountName");
				}
			}
		}
		
		[DataMemberAttribute(Name="AccountNote")]
		public override string AccountNote
		{
			get
			{
				return this._AccountNote;
			}
			set
			{
				if((this._AccountNote != value))
				{
					this.RaisePropertyChanging();
					this._AccountNote = value;
					this.RaisePropertyChanged("AccountNote");
				}
			}
		}
		
		/// <summary>
		/// Exposes the flag that TryLoad sets; setting it to false lets the next TryLoad run Loader
		/// again.
		/// </summary>
		public bool IsLoadRequested
		{
			get
			{
				return this.SITECONFIGURATION_ACCESS_ACCOUNT_LIST_Populated;
			}
			set
			{
				this.SITECONFIGURATION_ACCESS_ACCOUNT_LIST_Populated = value;
			}
		}
		
		/// <summary>
		/// Returns true whenever a Loader is set, whether or not Loader ran on this call, and false
		/// when there is none. The flag is set only after Loader returns, so if Loader throws, the
		/// next call tries again.
		/// </summary>
		public bool TryLoad()
		{
			if(Loader !=null)
			{
				if(this.SITECONFIGURATION_ACCESS_ACCOUNT_LIST_Populated==false)
				{
					this.Loader(this);
					SITECONFIGURATION_ACCESS_ACCOUNT_LIST_Populated = true;
				}
				return true;
			}
			return false;
		}

		[DataMemberAttribute(Name="AccountQuota")]
		public override System.Nullable<long> AccountQuota
		{
			get
			{
				return this._AccountQuota;
			}
			set
			{
				// The nullable comparison is lifted: null to null is no change, while null to 0 is
				// a change and raises both events.
				if((this._AccountQuota != value))
				{
					this.RaisePropertyChanging();
					this._AccountQuota = value;
					this.RaisePropertyChanged("AccountQuota");
				}
			}
		}
		
		[DataMemberAttribute(Name="IsLoggedIn")]
		public override System.Nullable<bool> IsLoggedIn
		{
			get
			{
				return this._IsLoggedIn;
			}
			set
			{
				if((this._IsLoggedIn != value))
				{
					this.RaisePropertyChanging();
					this._IsLoggedIn = value;
					this.RaisePropertyChanged("IsLoggedIn");
				}
			}
		}
		
		[DataMemberAttribute(Name="NameOfUser")]
		public override string NameOfUser
		{
			get
			{
				return this._NameOfUser;
			}
			set
			{
				if((this._NameOfUser != value))
				{
					this.RaisePropertyChanging();
					this._NameOfUser = value;
					this.RaisePropertyChanged("NameOfUser");
				}
			}
		}
		
		[DataMemberAttribute(Name="PwdString")]
		public override string PwdString
		{
			get
			{
				return this._PwdString;
			}
			set
			{
				if((this._PwdString != value))
				{
					this.RaisePropertyChanging();
					this._PwdString = value;
					this.RaisePropertyChanged("PwdString");
				}
			}
		}
		
		public AccessIdentity SiteLink
		{
			get
			{
				return this._SiteLink == null ? null : this._SiteLink.Target as AccessIdentity;
			}

			set
			{
				// Fires when a link appears, when one is cleared, or when the live target differs
				// by reference from value; the object casts force a reference comparison. Setting
				// null while no link is held raises nothing, but a held link whose target was
				// collected still counts. For example, with the target collected and value null,
				// the middle clause is true and events fire.
				if ((_SiteLink == null && value != null || _SiteLink != null &&	(value == null || (object)(_SiteLink.Target as AccessIdentity) != (object)value))) 
				{
					this.RaisePropertyChanging();
					// Each accepted assignment makes a new WeakReference, and null drops the link
					// entirely.
					this._SiteLink =  value !=null? new WeakReference(value): null;
					this.RaisePropertyChanged("SiteLink");
				}
			}
		}
		public override AccountRecordBase Site{get{return SiteLink;}}
	
		public RemoteSite FolderLink
		{
			get
			{
				return this._FolderLink == null ? null : this._FolderLink.Target as RemoteSite;
			}
			set
			{
				// Same change test as SiteLink, applied to the folder link.
				if (_FolderLink == null && value != null || _FolderLink != null && (value == null || (object)(_FolderLink.Target as RemoteSite) != (object)value))
				{
					this.RaisePropertyChanging();
					this._FolderLink = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("FolderLink");
				}
			}
		}
		public override AccessRecordBase Folder{get{return FolderLink;}}

		[DataMemberAttribute(Name="AccessAccountDomain")]
		public EntitySet<AccessAccountDomain> Domains
		{
			// The first read lets the handler fill the existing set. Later reads
			// reload only while DomainsDirty is set. Every read clears that flag.
			get
			{
				if(_changedFolderAccessDomain==false)
				{
					_changedFolderAccessDomain = true;
					OnDomainAdding(this, _AccessAccountDomain, "__253591882");
				}
				else if(DomainsDirty==true)
				{
					OnDomainAdding(this, _AccessAccountDomain, "__253591882");
				}
				DomainsDirty = false;
				return this._AccessAccountDomain;
			}
			set
			{
				// Null empties the current set and marks it unloaded, so the next read asks the
				// handler again.
				if(value == null)
				{
					this._changedFolderAccessDomain = false;
					this._AccessAccountDomain.Clear();
				}
				else
				{
					// The assigning handler runs only on the first non-null assignment in this
					// object's lifetime; later assignments go straight to Assign.
					if(_changedFolderAccessDomain_OnRemove==false)
					{
						_changedFolderAccessDomain_OnRemove = true;	
						OnDomainAssigning(this, ref value, "__253591882");
					}
					// Assign swaps the set's contents, so the detach callback runs for entities
					// leaving and the attach callback runs for those entering, updating each
					// child's Group back-reference.
					this._AccessAccountDomain.Assign(value);
				}
			}
		}
	
		/// <summary>
		/// Raises Changing before pointing the child's Group back-reference at this account.
		/// </summary>
		private void attach_AccessAccountDomain(AccessAccountDomain entity)
		{
			this.RaisePropertyChanging();
			entity.Group = this;
		}
		
		/// <summary>
		/// Clears the child's back-reference when it leaves the set.
		/// </summary>
		private void detach_AccessAccountDomain(AccessAccountDomain entity)
		{
			this.RaisePropertyChanging();
			entity.Group = null;
		}
		
		public System.Collections.Generic.List<SecurityDomain2> Folders
		{
			get
			{
				// The rebuild test reads Domains, which can itself trigger a handler load. The
				// cache keeps only non-deleted entries that have an Account2, so when any entry is
				// skipped the counts differ and every read rebuilds. For example, 3 domains with 1
				// deleted give a cache of 2, and 3 != 2 forces a rebuild.
				if(_OwnedFolderAccessDomains == null || Domains != null && Domains.Count != _OwnedFolderAccessDomains.Count || FoldersDirty == true)
				{
					_OwnedFolderAccessDomains = new System.Collections.Generic.List<SecurityDomain2>();
					if(Domains !=null)
					{
						// Set before the loop, so the Domains read in the foreach reloads from the
						// handler and then clears the flag again.
						DomainsDirty = true;
						foreach(AccessAccountDomain fad in Domains)
						{
							if(fad.Account2 != null && !fad.IsDeleted)
								_OwnedFolderAccessDomains.Add(fad.Account2);
						}
					}
					FoldersDirty = false;
				}
				return _OwnedFolderAccessDomains;
			}
			set
			{
				// Only null has an effect: it drops the cache so the next read rebuilds. Any other
				// value is ignored.
				if(value == null)
					_OwnedFolderAccessDomains = null;
			}
		}

		[DataMemberAttribute(Name="FolderEntryAccount")]
		public EntitySet<FolderEntryAccount> FolderEntries
		{
			// Uses the same loading scheme as Domains, with its own flags and its own key.
			get
			{
				if(_changedFolderEntryAccount == false)
				{
					_changedFolderEntryAccount = true;
					OnFolderEntryAdding(this, _FolderEntryAccount, "_812978475");
				}
				else if(FolderEntriesDirty==true)
				{
					OnFolderEntryAdding(this, _FolderEntryAccount, "_812978475");
				}
				FolderEntriesDirty = false;
				return this._FolderEntryAccount;
			}
			set
			{
				if(value == null)
				{
					this._changedFolderEntryAccount = false;
					this._FolderEntryAccount.Clear();
				}
				else
				{
					// Follows the same one-time handler rule as the Domains setter.
					if(_changedFolderEntryAccount_OnRemove==false)
					{
						_changedFolderEntryAccount_OnRemove = true;
						OnFolderEntryAssigning(this, ref value, "_812978475");
					}
					this._FolderEntryAccount.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Sets the child's EntryRef back-reference when it joins the set; the detach callback
		/// clears it.
		/// </summary>
		private void attach_FolderEntryAccount(FolderEntryAccount entity)
		{
			this.RaisePropertyChanging();
			entity.EntryRef = this;
		}
		
		private void detach_FolderEntryAccount(FolderEntryAccount entity)
		{
			this.RaisePropertyChanging();
			entity.EntryRef = null;
		}
		
		public System.Collections.Generic.List<FolderLink> Entries
		{
			get
			{
				// Same rebuild test as Folders, run over FolderEntries and keeping each live
				// entry's ParentFolderRef.
				if(_OwnedFolderEntryAccounts == null || FolderEntries != null && FolderEntries.Count != _OwnedFolderEntryAccounts.Count || EntriesDirty == true)
				{
					_OwnedFolderEntryAccounts = new System.Collections.Generic.List<FolderLink>();
					if(FolderEntries !=null)
					{
						// Forces the foreach read of FolderEntries to reload from the handler.
						FolderEntriesDirty = true;
						foreach(FolderEntryAccount fea in FolderEntries)
						{
							if(fea.ParentFolderRef!= null && !fea.IsDeleted)
								_OwnedFolderEntryAccounts.Add(fea.ParentFolderRef);
						}
					}
					EntriesDirty = false;
				}
				return _OwnedFolderEntryAccounts;
			}
			set
			{
				if(value == null)
					_OwnedFolderEntryAccounts=null;
			}
		}
		
		public override ScriptibleEntity[] Parents
		{
			get{ 
				// Built once from whichever weak links are alive at the first read, site first and
				// then folder, so it holds zero to two items. Later link changes do not reach it
				// until null is assigned.
				if(_MSSQLTableBase0_ParentEntities ==null)
				{
					List<ScriptibleEntity> _members = new List<ScriptibleEntity>();

					if(SiteLink != null)
						_members.Add((ScriptibleEntity)SiteLink);
					if(FolderLink !=null)
						_members.Add((ScriptibleEntity)FolderLink);
					_MSSQLTableBase0_ParentEntities = _members.ToArray();
				}
				return _MSSQLTableBase0_ParentEntities;
			}
			set{if(value==null) _MSSQLTableBase0_ParentEntities = null;}
		}
		
		public override ScriptibleEntity[] Children
		{
			get{ 
				if(_MSSQLTableBase0_ChildEntities ==null)
				{
					List<ScriptibleEntity> _members = new List<ScriptibleEntity>();
					// Lists domains first, then folder entries; reading both properties here can
					// trigger their handler loads.
					foreach(AccessAccountDomain childEntity in this.Domains)
						_members.Add((ScriptibleEntity)childEntity);
					foreach(FolderEntryAccount childEntity in this.FolderEntries)
						_members.Add((ScriptibleEntity)childEntity);
					_MSSQLTableBase0_ChildEntities = _members.ToArray();
				}
				return _MSSQLTableBase0_ChildEntities;
			}
			set{if(value==null) _MSSQLTableBase0_ChildEntities = null;}
		}
		
		public override void DetachFromParents()
		{
			// Each link is read once into a local, so the weakly held target stays reachable
			// between the null check and the Remove call.
			AccessIdentity siteLink = this.SiteLink;
			if(siteLink != null)
				siteLink.AccessAccounts.Remove(this);
			// Runs even when the target was already collected, so the stale weak link is dropped
			// and the change events still fire.
			this.SiteLink = null;
			RemoteSite folderLink = this.FolderLink;
			if(folderLink != null)
				folderLink.AccessAccounts.Remove(this);
			this.FolderLink = null;
		}

		public AccessAccount2 Copy {get {return _RemoteDBObj == null? null: _RemoteDBObj.Target as AccessAccount2;} 
														// The setter wraps even null in a WeakReference,
														// which then reads back as null.
														set {_RemoteDBObj = new WeakReference(value);} }

		
		/// <summary>
		/// Builds an empty AccessAccount2 and fills it through CopyInto.
		/// </summary>
		public AccessAccount2 CreateCopy(FileSystemVShellDataContext _tarDataContext, bool _keepForDeletion)
		{
			AccessAccount2 _destItem = new AccessAccount2();
			CopyInto(_tarDataContext, _destItem, _keepForDeletion);
			return _destItem;
		}

		/// <summary>
		/// Copies base state and every scalar field, including PwdString, then links copies of the
		/// children and attaches the result to _tarDataContext. Shared children rely on the
		/// IsVisited, Snapshot or Row, and visitCount state left by earlier copies. ResetVisited
		/// has to clear that state before another pass, or stale copies get reused.
		/// </summary>
		public void CopyInto(FileSystemVShellDataContext _tarDataContext, AccessAccount2 _destItem, bool _keepForDeletion)
		{
			this.CopyBaseStateTo(_destItem);
			_destItem.AccountID = this.AccountID;
			_destItem.AccessorID = this.AccessorID;
			_destItem.SiteID = this.SiteID;
			_destItem.IsDataRecovered = this.IsDataRecovered;
			_destItem.AccountName = this.AccountName;
			_destItem.AccountNote = this.AccountNote;
			_destItem.AccountQuota = this.AccountQuota;
			_destItem.IsLoggedIn = this.IsLoggedIn;
			_destItem.NameOfUser = this.NameOfUser;
			_destItem.PwdString = this.PwdString;
			
			// Reading Domains can trigger a handler load. The array snapshot keeps the loop steady
			// if the set changes while children are copied or detached.
			AccessAccountDomain[] _srcAccessAccountDomain_List = Domains.ToArray();
			foreach(AccessAccountDomain _srcAccessAccountDomain in _srcAccessAccountDomain_List)
			{
				AccessAccountDomain2 _destAccessAccountDomain;
				if(_srcAccessAccountDomain.IsVisited==false)
				{
					_destAccessAccountDomain = _srcAccessAccountDomain.CreateCopy(_tarDataContext, _keepForDeletion);
					_srcAccessAccountDomain.Snapshot = _destAccessAccountDomain;
					_srcAccessAccountDomain.IsVisited = true;
				}
				else
					_destAccessAccountDomain = _srcAccessAccountDomain.Snapshot;
				// Example: a child with two parents is copied by the first parent (visitCount 1)
				// and reused by the second (visitCount 2). That equals Parents.Length, so the
				// child is detached when _keepForDeletion is false.
				_destItem.Domains.Add(_destAccessAccountDomain);
				// Each child counts the parents that have copied it and keeps that count until
				// ResetVisited. It is detached once every one of its parents has handled it.
				// _keepForDeletion true never detaches.
				_srcAccessAccountDomain.visitCount ++;
				if(_keepForDeletion==false && _srcAccessAccountDomain.visitCount == _srcAccessAccountDomain.Parents.Length)
					_srcAccessAccountDomain.DetachFromParents();
			}
			// Runs the same pass for folder entries, using CreateRow and Row in place of
			// CreateCopy and Snapshot.
			FolderEntryAccount[] _srcFolderEntryAccount_List = FolderEntries.ToArray();
			foreach(FolderEntryAccount _srcFolderEntryAccount in _srcFolderEntryAccount_List)
			{
				FolderEntryAccount2 _destSrcFolderEntryAccount;
				if(_srcFolderEntryAccount.IsVisited==false)
				{
					_destSrcFolderEntryAccount = _srcFolderEntryAccount.CreateRow(_tarDataContext, _keepForDeletion);
					_srcFolderEntryAccount.Row = _destSrcFolderEntryAccount;
					_srcFolderEntryAccount.IsVisited = true;
				}
				else
					_destSrcFolderEntryAccount = _srcFolderEntryAccount.Row;
				_destItem.FolderEntries.Add(_destSrcFolderEntryAccount);
				_srcFolderEntryAccount.visitCount ++;
				if(_keepForDeletion==false && _srcFolderEntryAccount.visitCount == _srcFolderEntryAccount.Parents.Length)
					_srcFolderEntryAccount.DetachFromParents();
			}
			// Attached only after both child sets are filled, so the destination's children are
			// complete when it is attached.
			_tarDataContext.AccessAccountList.Attach(_destItem);
		}
	}
}
