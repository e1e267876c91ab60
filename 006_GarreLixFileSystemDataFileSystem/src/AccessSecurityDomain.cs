/*
 * Maps one row of the Access.[AccessSecurityDomain] table for LINQ to SQL, linking a
 * DocumentRecord (through AccessId) to a SecurityDomain (through GroupId) with an availability
 * flag and deferred binary data. Setting either association keeps both ends in step: the entity
 * leaves the old parent's collection, joins the new one and takes over its key. Column setters
 * raise changing and changed notifications, except GroupId, which on a persisted row queues a
 * hand-built UPDATE script instead. Parents is a cached view of the two associations, and CopyTo
 * copies the column values into an AccessSecurityDomain2.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccessSecurityDomain]")]
	public class AccessSecurityDomain : DocumentItem, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by every PropertyChanging event; the empty name means the notification does not
		/// say which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);



		/// <summary>
		/// Hold the DocumentRecord and SecurityDomain ends of the two foreign keys; the constructor
		/// resets both to their default, unloaded state.
		/// </summary>
		private EntityRef<DocumentRecord> _access;
		private EntityRef<SecurityDomain> _group;

		private string _assocId;
		
		private Link<string> _accessId;
		
		private Link<string> _groupId;
		
		private bool _available;
		
		private Link<Binary> _accessData;
		
		private string _encodingType;

    #region 可扩展性方法定义
    private void OnCreated()
    {
        // Called last in the constructor, so the static hook receives the instance with both
        // references already initialised.
        FileSystemVShellDataContext.RaiseLockChange(this);
    }

    #endregion
		
		public AccessSecurityDomain()
		{
			this._access = default(EntityRef<DocumentRecord>);
			this._group = default(EntityRef<SecurityDomain>);
			OnCreated();
		}

		public bool IsPartial
		{
			get { return false; }
		}


		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;

		
		protected virtual void NotifyPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				// AssocId must be set before this is read, since ToString is called on it
				// directly.
				return this.AssocId.ToString();
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocID]", Storage="_assocId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId
		{
			get
			{
				return this._assocId;
			}
			set
			{
				if ((this._assocId != value))
				{
					this.NotifyPropertyChanging();
					this._assocId = value;
					this.NotifyPropertyChanged("AssocId");
				}
			}
		}
		
		[AssociationAttribute(Name="__1984326233", Storage="_access", ThisKey="AccessId", OtherKey="RecordId", IsForeignKey=true)]
		public DocumentRecord Access
		{
			get
			{
				return this._access.Entity;
			}
			set
			{
				DocumentRecord previousValue = this._access.Entity;
				// The second test lets a first assignment of null still run: on a new instance,
				// Access = null marks the reference as assigned and resets AccessId to null, after
				// which AccessId can no longer be set directly.
				if (((previousValue != value) 
							|| (this._access.HasLoadedOrAssignedValue == false)))
				{
					this.NotifyPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal so that, if Remove re-enters
						// this setter, it sees null as the previous value and an already assigned
						// reference, and does nothing.
						this._access.Entity = null;
						previousValue.Entries.Remove(this);
					}
					this._access.Entity = value;
					if ((value != null))
					{
						value.Entries.Add(this);
						// Copy the record's key so the AccessID column matches the new reference.
						this._accessId.Value = value.RecordId;
					}
					else
					{
						this._accessId.Value = default(string);
					}
					this.NotifyPropertyChanged("Access");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccessID]", Storage="_accessId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccessId
		{
			get
			{
				return this._accessId.Value;
			}
			set
			{
				if ((this._accessId.Value != value))
				{
                    // While the Access reference is loaded or assigned, the key cannot be set
                    // directly. Change the Access reference instead, which writes the key without
                    // this check.
                    if (this._access.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
					this.NotifyPropertyChanging();
					this._accessId.Value = value;
					this.NotifyPropertyChanged("AccessId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AccessData]", Storage="_accessData", DbType="Image NULL", UpdateCheck=UpdateCheck.Never)]
		public override System.Data.Linq.Binary AccessData
		{
			get
			{
				// The first read fetches the deferred value, wrapped in changing and changed
				// notifications; later reads return it with no events.
				if ((this._accessData.HasLoadedOrAssignedValue == false))
				{
					this.NotifyPropertyChanging();
					System.Data.Linq.Binary retVal = this._accessData.Value;
					this.NotifyPropertyChanged("AccessData");
					return retVal;
				}
				return this._accessData.Value;
			}
			set
			{
				if ((this._accessData.Value != value))
				{
					this.NotifyPropertyChanging();
					this._accessData.Value = value;
					this.NotifyPropertyChanged("AccessData");
				}
			}
		}

		public bool HasAccessData
		{
			get
			{
				// True once the data has been fetched or assigned; reading this does not fetch it,
				// and the setter ignores its value.
				return this._accessData.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EncodingType]", Storage="_encodingType", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EncodingType
		{
			get
			{
				return this._encodingType;
			}
			set
			{
				if ((this._encodingType != value))
				{
					this.NotifyPropertyChanging();
					this._encodingType = value;
					this.NotifyPropertyChanged("EncodingType");
				}
			}
		}
		
		[AssociationAttribute(Name="_529517057", Storage="_group", ThisKey="GroupId", OtherKey="Id", IsForeignKey=true)]
		public SecurityDomain Group
		{
			get
			{
				return this._group.Entity;
			}
			set
			{
				SecurityDomain previousValue = this._group.Entity;
				// Both ends are updated the same way as Access: leave the old domain's
				// AccessDomains, join the new one, and copy its Id into GroupId.
				if ((previousValue != value))
				{
					this.NotifyPropertyChanging();
					if ((previousValue != null))
					{
						this._group.Entity = null;
						previousValue.AccessDomains.Remove(this);
					}
					this._group.Entity = value;
					if ((value != null))
					{
						value.AccessDomains.Add(this);
						this._groupId.Value = value.Id;
					}
					else
					{
						this._groupId.Value = default(string);
					}
					this.NotifyPropertyChanged("Group");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[GroupID]", Storage="_groupId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string GroupId
		{
			get
			{
				return this._groupId.Value;
			}
			set
			{
				if ((this._groupId.Value != value))
				{

					// Only a key that already had a value on a persisted row queues a script; for
					// a new or unloaded key the value is just stored. In both cases no change
					// notification is raised.
					if ((this._groupId.HasLoadedOrAssignedValue && this.IsPersisted))
					{
						// Single quotes in both values are doubled, so a GroupId of a'b becomes
						// N'a''b' in the statement.
						string strTemp = "\r\n" + 
						"Update [Access].[AccessSecurityDomain]" + 
						" Set GroupID=N'" + 
						(value ?? String.Empty).Replace("'", "''") + 
						"'\r\n" + 
						"Where AssocID=N'" + (AssocId ?? String.Empty).Replace("'", "''") + 
						"'\r\n";
						// One script slot per entity under this key: a later group change replaces
						// the earlier statement, so only the latest value is written.
						if (sqlScripts.ContainsKey("__331528333"))
							sqlScripts["__331528333"] = strTemp;
						else
							sqlScripts.Add("__331528333",strTemp);
						
						// The entity is registered once in the shared list, however many scripts
						// it holds.
						if(ScriptibleEntity.AllEntities.Contains(this)==false)
							ScriptibleEntity.AllEntities.Add(this);
						
					}
					this._groupId.Value = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Available]", Storage="_available", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool Available
		{
			get
			{
				return this._available;
			}
			set
			{
				if ((this._available != value))
				{
					this.NotifyPropertyChanging();
					this._available = value;
					this.NotifyPropertyChanged("Available");
				}
			}
		}

		public object tag = null;
		public override DataRecordBase AccessRef
		{
			get
			{
				return this.Access;
			}
		
		}
		public override SiteEntityBase GroupRef
		{
			get
			{
				return this.Group;
			}
		
		}

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built on first read from the associations that are set, in the order Access then
				// Group, and cached; later reassignments are not reflected until the cache is
				// cleared.
				if (_parents == null)
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					if (Access!=null)
						temp.Add(Access);
					if (Group!=null)
						temp.Add(Group);
					_parents = temp.ToArray();
				}
				return _parents;
			}
			set
			{
				// Only null is accepted, to clear the cache; any other value is ignored.
				if (value == null)
					_parents = null;
			}
		}
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (_children == null)
				{
					// The entity has no child collections, so this is always an empty array.
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					
					_children = temp.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null)
					_children = null;
			}
		}
		
		
		public override void   DetachFromParents()
		{	
			// Going through the setters removes this entity from both parents' collections and
			// resets AccessId and GroupId to null.
			Access = null;
			Group = null;
		}
		private System.WeakReference _copyCacheRef = null;
		public AccessSecurityDomain2 CopyCache
		{
			get
			{
				return _copyCacheRef == null ? null : 
						_copyCacheRef.Target as AccessSecurityDomain2;
			}
			set
			{
				_copyCacheRef = new System.WeakReference(value);
			}
		}
		public AccessSecurityDomain2 CreateCopy(bool keepLinks)
		{
			AccessSecurityDomain2 copy = new AccessSecurityDomain2();
			CopyTo(copy, keepLinks);
			return copy;
		}
		public void CopyTo(AccessSecurityDomain2 target, bool keepLinks)
		{
			// Base state is copied first, then the column values; reading AccessData here may
			// fetch the deferred data.
			this.CopyBaseStateTo(target);
			target.AssocId = AssocId;
			target.AccessId = AccessId;
			target.GroupId = GroupId;
			target.Available = Available;
			target.AccessData = AccessData;
			target.EncodingType = EncodingType;
		}

	}
}
