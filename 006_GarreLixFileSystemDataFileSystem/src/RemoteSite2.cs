/*
 * Maps a table row describing a remote site to an object for LINQ to SQL, with five scalar columns
 * and three one-to-many entity sets keyed by Code. Each setter raises PropertyChanging and
 * PropertyChanged only when the value actually differs. Each entity set is filled lazily on its
 * first read: a Load method lets the Observer collect entries, passes them to the data context and
 * clears their IsDataInitializing flag. Children flattens the three sets, and CopyInto builds a
 * RemoteSite copy, sharing per-item copies through IsVisited and visitCount flags kept on the
 * source items. An abstract listener class with empty virtual hooks follows the entity.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Each column attribute names a Storage field, so LINQ to SQL fills the backing fields
	/// directly when it materializes a row, without going through the setters and their
	/// notifications.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[RemoteSite]")]
public class RemoteSite2 : AccessRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name is used for every PropertyChanging
		/// raise, so handlers cannot tell which property is about to change; sharing it avoids an
		/// allocation on every set.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing delegate for PropertyChanging; it is null until a handler is added and is
		/// replaced only through the compare-exchange loops in the event accessors.
		/// </summary>
		private System.ComponentModel.PropertyChangingEventHandler jq;
		
		private System.ComponentModel.PropertyChangedEventHandler jr;
		
		private string _Code;
		
		private string _Title;
		
		private string _Label;
		
		private string _Description;
		
		/// <summary>
		/// Nullable because the mapped PortNumber column allows NULL.
		/// </summary>
		private System.Nullable<int> _KeyNumber;
		
		/// <summary>
		/// Created in the constructor with attach and detach callbacks; callers should reach it
		/// only through the lazy Rules getter.
		/// </summary>
		private EntitySet<AccessAccount2> _Rules;
		
		private EntitySet<FolderEntry2> _Bindings;
		
		private EntitySet<FolderRoot> _Leases;

        #region Extensibility Method Definitions
        /// <summary>
        /// Runs as the last step of the constructor, after all three entity sets exist, so the data
        /// context receives a fully wired instance.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseRecordType39Single(this);
		}
        #endregion

        /// <summary>
        /// Starts with an empty change list d and k set to UnHandled; the Observer, if there is
        /// one, may add entries to d. With no Observer, d stays empty and nothing is raised.
        /// </summary>
        private void LoadRules(ScriptibleEntity sender, EntitySet<AccessAccount2> entities, string setName)
        {
            List<AccessAccount2> d = new List<AccessAccount2>();
            HandlingResult k = HandlingResult.UnHandled;
            if (this.Observer != null) { this.Observer.OnAccountEntriesChanging(this, entities, d, ref k); }
            if (k != HandlingResult.Handled) { List<AccessAccount2> v = new List<AccessAccount2>(entities); }
            if (d.Count > 0)
            {
                bool r;
                // The collected entries and setName go to the data context first; only then is
                // each entry marked as no longer initializing.
                FileSystemVShellDataContext.RaiseVolumeBatch(this, d, setName, out r);
                foreach (AccessAccount2 item in d) { item.IsDataInitializing = false; }
            }
        }

        /// <summary>
        /// Same flow as LoadRules, using the observer's OnAssociationEntriesChanging hook and the
        /// data context's RaiseRecordType21List.
        /// </summary>
        private void LoadBindings(ScriptibleEntity sender, EntitySet<FolderEntry2> entities, string setName)
        {
            List<FolderEntry2> d = new List<FolderEntry2>();
            HandlingResult k = HandlingResult.UnHandled;
            if (this.Observer != null) { this.Observer.OnAssociationEntriesChanging(this, entities, d, ref k); }
            if (k != HandlingResult.Handled) { List<FolderEntry2> v = new List<FolderEntry2>(entities); }
            if (d.Count > 0)
            {
                bool r;
                FileSystemVShellDataContext.RaiseRecordType21List(this, d, setName, out r);
                foreach (FolderEntry2 item in d) { item.IsDataInitializing = false; }
            }
        }

        /// <summary>
        /// Same flow as LoadRules, using OnLinkEntriesChanging and RaiseRecordType33List.
        /// </summary>
        private void LoadLeases(ScriptibleEntity sender, EntitySet<FolderRoot> entities, string setName)
        {
            List<FolderRoot> d = new List<FolderRoot>();
            HandlingResult k = HandlingResult.UnHandled;
            if (this.Observer != null) { this.Observer.OnLinkEntriesChanging(this, entities, d, ref k); }
            if (k != HandlingResult.Handled) { List<FolderRoot> v = new List<FolderRoot>(entities); }
            if (d.Count > 0)
            {
                bool r;
                FileSystemVShellDataContext.RaiseRecordType33List(this, d, setName, out r);
                foreach (FolderRoot item in d) { item.IsDataInitializing = false; }
            }
        }

        /// <summary>
        /// This entity always reports itself as writable.
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
    	///Occurs when a property is changing on this instance.
    	///</summary>
    	public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
			// Lock-free add: take a snapshot of the delegate, build the combined one, and publish
			// it only if the field still holds the snapshot. If another thread changed it in
			// between, CompareExchange returns the newer value and the loop retries from that
			// value.
			add
			{
	            System.ComponentModel.PropertyChangingEventHandler h = jq;
				System.ComponentModel.PropertyChangingEventHandler d;
				do
				{
					d = h;
					System.ComponentModel.PropertyChangingEventHandler h2 = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(d, value);
					h = System.Threading.Interlocked.CompareExchange(ref jq, h2, d);
                } while (h != d);
			}
			// Mirrors add using Delegate.Remove; removing a handler that was never added leaves
			// the list unchanged, and removing the last one stores null.
			remove
			{
	            System.ComponentModel.PropertyChangingEventHandler h = jq;
				System.ComponentModel.PropertyChangingEventHandler d;
				do
				{
					d = h;
					System.ComponentModel.PropertyChangingEventHandler h2 = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(d, value);
                    h = System.Threading.Interlocked.CompareExchange(ref jq, h2, d);
                } while (h != d);
			}
		}

        /// <summary>
    	///Occurs when a property value has changed.
    	///</summary>
    	public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
			// Same compare-exchange retry loop as PropertyChanging, applied to the PropertyChanged
			// delegate.
			add
			{
	            System.ComponentModel.PropertyChangedEventHandler h = jr;
				System.ComponentModel.PropertyChangedEventHandler d;
				do
				{
					d = h;
					System.ComponentModel.PropertyChangedEventHandler h2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(d, value);
                    h = System.Threading.Interlocked.CompareExchange(ref jr, h2, d);
                } while (h != d);
			}
			remove
			{
	            System.ComponentModel.PropertyChangedEventHandler h = jr;
				System.ComponentModel.PropertyChangedEventHandler d;
				do
				{
					d = h;
					System.ComponentModel.PropertyChangedEventHandler h2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(d, value);
                    h = System.Threading.Interlocked.CompareExchange(ref jr, h2, d);
                } while (h != d);
			}
		}

        ///<summary>
        ///Raises the PropertyChanging event when a property value is changing.
        ///</summary>
        protected virtual void SendPropertyChanging()
        {
            // Copying the field to a local before the null check means an unsubscribe on another
            // thread cannot turn the call into a null invocation.
            System.ComponentModel.PropertyChangingEventHandler h = this.jq;
            if ((h != null))
            {
                h(this, emptyChangingEventArgs);
            }
        }

        ///<summary>
        ///Raises the PropertyChanged event when a property value has changed.
        ///</summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Unlike PropertyChanging, each raise builds new args that carry the property name.
            System.ComponentModel.PropertyChangedEventHandler h = this.jr;
            if ((h != null))
            {
                h(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns Code as the key; a null Code, as on a new instance before Code is set, makes
        /// this throw NullReferenceException.
        /// </summary>
        public override string EntityKey { get { return this.Code.ToString(); } }

        /// <summary>
        /// Consulted by the three Load methods; when it is null, lazy loads raise nothing.
        /// </summary>
        public ChangeProcessorBase Observer = null;

        public object UserData = null;

        /// <summary>
        /// Set to true before LoadRules runs, so a read of Rules during loading returns the set
        /// without loading again. Setting it back to false makes the next read load again.
        /// </summary>
        public bool RulesLoaded = false;

        public bool BindingsLoaded = false;

        public bool LeasesLoaded = false;

        /// <summary>
        /// Cache filled on first read of Parents; only an assignment of null clears it.
        /// </summary>
        private ScriptibleEntity[] _parents = null;

        private ScriptibleEntity[] _children = null;

        /// <summary>
        /// A weak reference lets the copy be garbage-collected even while this source object is
        /// still alive.
        /// </summary>
        private System.WeakReference _copyTargetRef = null;

        /// <summary>
        /// Each set gets attach and detach callbacks, so adding or removing an item keeps that
        /// item's back-reference to this site in step.
        /// </summary>
        public RemoteSite2()
        {
            this._Rules = new EntitySet<AccessAccount2>(new Action<AccessAccount2>(this.attach_Rules), new Action<AccessAccount2>(this.detach_Rules));
            this._Bindings = new EntitySet<FolderEntry2>(new Action<FolderEntry2>(this.attach_Bindings), new Action<FolderEntry2>(this.detach_Bindings));
            this._Leases = new EntitySet<FolderRoot>(new Action<FolderRoot>(this.attach_Leases), new Action<FolderRoot>(this.detach_Leases));
            OnCreated();
		}

		/// <summary>
		/// Code maps to the SiteID primary key, a UniqueIdentifier column held here as a string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[SiteID]", Storage="_Code", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// String inequality compares values, so assigning an equal string raises no
				// events. Otherwise PropertyChanging fires before the store and
				// PropertyChanged("Code") fires after it.
				if ((this._Code != value))
				{
                    this.SendPropertyChanging();
					this._Code = value;
                    this.SendPropertyChanged("Code");
				}
			}
		}

		/// <summary>
		/// UpdateCheck.WhenChanged: the old value takes part in the optimistic concurrency check
		/// only when this property has been modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DomainNameOrIP]", Storage="_Title", DbType="NVarChar(120) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
                    this.SendPropertyChanging();
					this._Title = value;
                    this.SendPropertyChanged("Title");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ProtocolType]", Storage="_Label", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Label
		{
			get
			{
				return this._Label;
			}
			set
			{
				if ((this._Label != value))
				{
                    this.SendPropertyChanging();
					this._Label = value;
                    this.SendPropertyChanged("Label");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[SiteName]", Storage="_Description", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
                    this.SendPropertyChanging();
					this._Description = value;
                    this.SendPropertyChanged("Description");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[PortNumber]", Storage="_KeyNumber", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<int> KeyNumber
		{
			get
			{
				return this._KeyNumber;
			}
			set
			{
				// Lifted comparison on Nullable<int>: null against null counts as equal and raises
				// nothing, while null against 8080 counts as a change.
				if ((this._KeyNumber != value))
				{
                    this.SendPropertyChanging();
					this._KeyNumber = value;
                    this.SendPropertyChanged("KeyNumber");
				}
			}
		}

		/// <summary>
		/// Holds AccessAccount2 rows whose SiteID equals this site's Code.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1816069839", Storage="_Rules", OtherKey="SiteID", ThisKey="Code")]
		public EntitySet<AccessAccount2> Rules
		{
			get
			{
				if ((this.RulesLoaded == false))
				{
                    this.RulesLoaded = true;
                    this.LoadRules(this, this._Rules, "_1840858387");
				}
				return this._Rules;
			}
			set
			{
                // Assign replaces the contents, so each removed item passes through detach_Rules
                // and each added item through attach_Rules. It does not set RulesLoaded, so the
                // next read still runs LoadRules.
                this._Rules.Assign(value);
			}
		}

        /// <summary>
        /// PropertyChanging is raised on this site before the child's FolderLink back-reference is
        /// pointed at it; detach_Rules clears that reference the same way.
        /// </summary>
        private void attach_Rules(AccessAccount2 entity)
        {
            this.SendPropertyChanging();
            entity.FolderLink = this;
        }

        private void detach_Rules(AccessAccount2 entity)
        {
            this.SendPropertyChanging();
            entity.FolderLink = null;
        }

		/// <summary>
		/// Holds FolderEntry2 rows whose Category equals Code; their back-reference is Site.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1403468123", Storage="_Bindings", OtherKey="Category", ThisKey="Code")]
		public EntitySet<FolderEntry2> Bindings
		{
			get
			{
				if ((this.BindingsLoaded == false))
				{
                    this.BindingsLoaded = true;
                    this.LoadBindings(this, this._Bindings, "_1268989865");
				}
				return this._Bindings;
			}
			set
			{
                this._Bindings.Assign(value);
			}
		}

        private void attach_Bindings(FolderEntry2 entity)
        {
            this.SendPropertyChanging();
            entity.Site = this;
        }

        private void detach_Bindings(FolderEntry2 entity)
        {
            this.SendPropertyChanging();
            entity.Site = null;
        }

		/// <summary>
		/// Holds FolderRoot rows whose OwnerId equals Code; their back-reference is Site.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1598839543", Storage="_Leases", OtherKey="OwnerId", ThisKey="Code")]
		public EntitySet<FolderRoot> Leases
		{
			get
			{
				if ((this.LeasesLoaded == false))
				{
                    this.LeasesLoaded = true;
                    this.LoadLeases(this, this._Leases, "_1789914260");
				}
				return this._Leases;
			}
			set
			{
                this._Leases.Assign(value);
			}
		}

        private void attach_Leases(FolderRoot entity)
        {
            this.SendPropertyChanging();
            entity.Site = this;
        }

        private void detach_Leases(FolderRoot entity)
        {
            this.SendPropertyChanging();
            entity.Site = null;
        }

        /// <summary>
        /// This entity has no parents, so the first read caches an empty array. A non-null
        /// assignment leaves the cache as it is.
        /// </summary>
        public override ScriptibleEntity[] Parents {
            get
            {
                if ((_parents == null))
                {
                    List<ScriptibleEntity> parents = new List<ScriptibleEntity>();
                    _parents = parents.ToArray();
                }
                return _parents;
            }
            set
            {
                if ((value == null)) { _parents = null; }
            }
        }

        /// <summary>
        /// Concatenates Rules, Bindings and Leases in that order, and reading them triggers any
        /// pending lazy loads. The result is cached, so later changes to the sets show up only
        /// after Children is set to null.
        /// </summary>
        public override ScriptibleEntity[] Children {
            get
            {
                if ((_children == null))
                {
                    List<ScriptibleEntity> children = new List<ScriptibleEntity>();
                    foreach (AccessAccount2 item in this.Rules) { children.Add(item); }
                    foreach (FolderEntry2 item in this.Bindings) { children.Add(item); }
                    foreach (FolderRoot item in this.Leases) { children.Add(item); }
                    _children = children.ToArray();
                }
                return _children;
            }
            set
            {
                if ((value == null)) { _children = null; }
            }
        }

        /// <summary>
        /// Does nothing, which matches the empty Parents array.
        /// </summary>
        public override void DetachFromParents() { }

        public RemoteSite CopyTarget
        {
            // Returns null if CopyTarget was never set or if the copy has already been collected.
            get { return (_copyTargetRef == null) ? null : _copyTargetRef.Target as RemoteSite; }
            set { _copyTargetRef = new System.WeakReference(value); }
        }

        /// <summary>
        /// Produces a new RemoteSite and fills it through CopyInto.
        /// </summary>
        public RemoteSite CreateCopy(bool keepLinks)
        {
            RemoteSite return25 = new RemoteSite();
            CopyInto(return25, keepLinks);
            return return25;
        }

        /// <summary>
        /// Copies the scalar columns first, then each association. IsVisited, visitCount and the
        /// stored copy live on the source items, so an item reachable from several parents is
        /// copied once and that same copy is added to every parent's copy. This code leaves those
        /// flags set after the pass.
        /// </summary>
        public void CopyInto(RemoteSite return25, bool keepLinks)
        {
            CopyBaseStateTo(return25);
            return25.Code = this.Code;
            return25.Title = this.Title;
            return25.Label = this.Label;
            return25.Description = this.Description;
            return25.KeyNumber = this.KeyNumber;
            // Works on a snapshot so the loop stays valid even if the set changes while items are
            // copied or detached.
            AccessAccount2[] tt1 = this.Rules.ToArray();
            foreach (AccessAccount2 v1 in tt1)
            {
                AccessAccount v2;
                if ((v1.IsVisited == false)) { v2 = v1.CreateCopy(keepLinks); v1.Copy = v2; v1.IsVisited = true; }
                else { v2 = v1.Copy; }
                return25.AccessAccounts.Add(v2);
                // Example: an item with Parents.Length 2. The first parent creates its copy and
                // visitCount becomes 1, with no detach. The second parent reuses that copy,
                // visitCount becomes 2 and, when keepLinks is false, the item is detached.
                v1.visitCount++;
                // Without keepLinks, the source item is detached only when its own visitCount
                // reaches its own Parents.Length.
                if (((keepLinks == false) 
                            && (v1.visitCount == v1.Parents.Length)))
                {
                    v1.DetachFromParents();
                }
            }
            // Same scheme as Rules, but the shared copy is kept in CopyTarget.
            FolderEntry2[] tt2 = this.Bindings.ToArray();
            foreach (FolderEntry2 v1 in tt2)
            {
                FolderEntry v2;
                if ((v1.IsVisited == false)) { v2 = v1.CreateCopy(keepLinks); v1.CopyTarget = v2; v1.IsVisited = true; }
                else { v2 = v1.CopyTarget; }
                return25.FolderEntries.Add(v2);
                v1.visitCount++;
                if (((keepLinks == false) 
                            && (v1.visitCount == v1.Parents.Length)))
                {
                    v1.DetachFromParents();
                }
            }
            // Same scheme again, with the shared copy kept in Original.
            FolderRoot[] tt3 = this.Leases.ToArray();
            foreach (FolderRoot v1 in tt3)
            {
                FolderRoot2 v2;
                if ((v1.IsVisited == false)) { v2 = v1.CreateCopy(keepLinks); v1.Original = v2; v1.IsVisited = true; }
                else { v2 = v1.Original; }
                return25.FolderRoots.Add(v2);
                v1.visitCount++;
                if (((keepLinks == false) 
                            && (v1.visitCount == v1.Parents.Length)))
                {
                    v1.DetachFromParents();
                }
            }
        }

    }

    /// <summary>
    /// Every hook is an empty virtual method that leaves result as it is, so a subclass overrides
    /// only the notifications it needs.
    /// </summary>
    public abstract class AssociationListener
    {
        public virtual void HandleRulesChanging(SecurityDomain entity, EntitySet<AccessAccountDomain2> entities, List<AccessAccountDomain2> changes, ref HandlingResult result)
        {
        }

        public virtual void HandleRulesChanged(SecurityDomain entity, EntitySet<AccessAccountDomain2> entities, List<AccessAccountDomain2> changes, ref HandlingResult result)
        {
        }

        public virtual void HandleBindingsChanging(SecurityDomain entity, EntitySet<AccessSecurityDomain> entities, List<AccessSecurityDomain> changes, ref HandlingResult result)
        {
        }

        public virtual void HandleBindingsChanged(SecurityDomain entity, EntitySet<AccessSecurityDomain> entities, List<AccessSecurityDomain> changes, ref HandlingResult result)
        {
        }

        public virtual void HandleSitesChanging(SecurityDomain entity, EntitySet<SecurityDomain> entities, List<SecurityDomain> changes, ref HandlingResult result)
        {
        }
    }
}
