/*
 * Serves resource items from one active storage backend, chosen by a StorageTypes value, and
 * forwards most editing, lookup and page calls to that backend in m_Storage. A caller sets
 * cultures and a type, then opens a backend through CreateStorage or the Schedule, Ensure and Load
 * methods. Each open records a "path:Type" key in m_htLoadedStorageKeys, but only when the open
 * added no alert. Opening another backend first persists and shuts down the current one through
 * SaveStateOfStorageRoot. Most failures become ImportMessage alerts in the inherited
 * m_vProcessedData list instead of exceptions, so callers read that list afterwards. Import and
 * export copy items in sorted batches between a second storage and the open one, and GetPages
 * fills m_htCultures with page queries that GetTranslations later reads.
 */
namespace GarreLix.Code.Globalization
{
	using System;
	using System.IO;
	using System.Text;
	using System.Configuration;
	using System.Xml;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Web.Services.Protocols;

	using GarreLix.Resources.Shared;
	using GarreLix.Resources.Storage;

	/// <summary>
	/// Holds at most one open backend at a time. Most members dereference m_Storage without
	/// checking it, so a storage must be created or loaded before they are used.
	/// </summary>
	public class ResourceProvider : ResourceManager
	{
		/// <summary>
		/// Scales a completed fraction to a percentage in progress reports, for example 250 of 1000
		/// items gives 100 * 250 / 1000 = 25. It is also passed as the first argument of
		/// ReadNextPage, and it sets the periodic commit interval PercentScale * BatchSize during
		/// export.
		/// </summary>
		public const int PercentScale = 100;

		public Hashtable		ItemTable;

		public override event StorageChangedHandler		StorageChanged;
		public override event ErrorRaisedHandler		ErrorRaised;

		/// <summary>
		/// The active backend. It is null until a create or load succeeds, and the External case
		/// keeps whatever value it already had.
		/// </summary>
		IResourceStorage		m_Storage				= null;
		/// <summary>
		/// The previously active type. While it is Unknown, SaveStateOfStorageRoot has nothing to
		/// persist. Shutdown resets it to Unknown, and each finished create or load sets it to the
		/// current type.
		/// </summary>
		StorageTypes			m_nStorageTypeLast		= StorageTypes.Unknown;
		/// <summary>
		/// Created lazily by InitializeProcessCache. For the two .resources types it maps a page
		/// name to a per-page Hashtable; for every other type it is used as one flat table keyed by
		/// runtime name (see ContainsKey and Process).
		/// </summary>
		Hashtable				m_htProcessCache		= null;
		/// <summary>
		/// Backing value of RangeStart. The -1 default is copied as it is onto every item during
		/// import and export.
		/// </summary>
		long					m_lClientIDLast			= -1;
		/// <summary>
		/// Backing value of RangeEnd, copied onto items together with RangeStart.
		/// </summary>
		long					m_lClientIDLastOriginal	= -1;
		/// <summary>
		/// The path last passed to a create or load, exposed as CurrentPageName. The Schedule and
		/// Ensure methods also set it after a load that produced alerts, so it can name a storage
		/// that failed to open.
		/// </summary>
		string					m_strRootFolder			= "";
		/// <summary>
		/// Built by SetCultures and handed to every backend factory. It stays null until
		/// SetCultures runs.
		/// </summary>
		System.Globalization.CultureInfo[] m_Cultures	= null;
		/// <summary>
		/// Storage metadata keyed by the int value of the type. GetStorageTypes fills it on first
		/// use.
		/// </summary>
		Hashtable				m_RootsCache			= null;
		/// <summary>
		/// Keys of the form "path:Type" for storages opened without alerts. A non-empty table makes
		/// IsLoaded true and lets SaveStateOfStorageRoot and Shutdown act. The Schedule and
		/// LoadForUpdate methods skip work when their key is already present.
		/// </summary>
		Hashtable				m_htLoadedStorageKeys	= new Hashtable();

		/// <summary>
		/// Characters stripped from the end of item texts and translations as they are read for
		/// import or export.
		/// </summary>
		char[]					m_achrDBTrimChars		= new char[] { (char)0, (char)0x5, (char)0x6, (char)0x7, (char)0x16, (char)0xC };

		/// <summary>
		/// Page name to page query of the pages listed last.
		/// </summary>
		Hashtable				m_htCultures			= new Hashtable();

		/// <summary>
		/// Stays true until a create or load finishes its backend switch, and Shutdown sets it
		/// back. It gates Persist, Close, Abort and Print on m_Storage.
		/// </summary>
		bool					m_bClosed				= true;

		#region Properties

		/// <summary>
		/// Needs m_Storage to be set; unlike IsWritable and SupportsSearch, it does not fall back
		/// when m_Storage is null.
		/// </summary>
		public override bool UpdateNeeded
		{
			get { return m_Storage.UpdateNeeded; }
			set { m_Storage.UpdateNeeded = value; }
		}

		public override bool IsWritable
		{
			get { return m_Storage != null ? m_Storage.IsWritable : false; }
		}

		public override bool SupportsSearch
		{
			get { return m_Storage != null ? m_Storage.SupportsSearch : false; }
		}

		public override StorageTypes StorageType
		{
			get { return m_nStorageType; }
			// Moves the old value into m_nStorageTypeLast only on a real change, so assigning the
			// same type twice keeps the earlier previous type.
			set
			{
				if(m_nStorageType != value)
				{
					m_nStorageTypeLast	= m_nStorageType;
					m_nStorageType		= value;
				}
			}
		}

		public override bool IsSavable
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the empty string for every key and never consults the storage.
		/// </summary>
		public override string this[string key]
		{
			get { return ""; }
		}

		public override bool IsFileBased
		{
			get { return true; }
			set { }
		}

		/// <summary>
		/// RangeStart and RangeEnd are plain accessors over the two client-ID fields. Import and
		/// export stamp both onto each item they copy.
		/// </summary>
		public override long RangeStart
		{
			get { return m_lClientIDLast; }
			set { m_lClientIDLast = value; }
		}

		public override long RangeEnd
		{
			get { return m_lClientIDLastOriginal; }
			set { m_lClientIDLastOriginal = value; }
		}

		/// <summary>
		/// Returns the extensions of the metadata entry whose Type equals the current type, or null
		/// when none matches. Unknown, ResXDll and External have no entry in GetStorageTypes, so
		/// they yield null.
		/// </summary>
		public override string[] FileExtensions
		{
			get
			{
				StorageMetaInfo smInfo;
				foreach(DictionaryEntry de in _htBackOfficeStorageMeta)
				{
					smInfo = de.Value as StorageMetaInfo;
					if((int)m_nStorageType == smInfo.Type) return smInfo.Extensions;
				}
				return null;
			}
		}

		/// <summary>
		/// Reports true once any storage key has been recorded, even if that storage has since
		/// failed on a later call.
		/// </summary>
		public override bool IsLoaded
		{
			get { return m_htLoadedStorageKeys.Count > 0; }
		}

		/// <summary>
		/// Returns the root folder path, not a page name.
		/// </summary>
		public override string CurrentPageName
		{
			get { return m_strRootFolder; }
		}

		#endregion

		#region Constructor & Initialization

		/// <summary>
		/// Runs the path constructor first, then replaces the default culture used by
		/// CreateStorage, LoadCompleteStorage, GetTranslations and ImportXmlDocument.
		/// </summary>
		public ResourceProvider(string strRootPath, string culture) : this(strRootPath)
		{
			m_strDefaultCulture = culture;
		}

		public ResourceProvider(string strRootPath)
		{
			// Trailing backslashes are removed, so "C:\res\" becomes "C:\res".
			m_strResourceRootPath	= strRootPath.TrimEnd(new char[] { '\\' });
			ItemTable				= new Hashtable();
		}

		/// <summary>
		/// Keeps the order of targets. Each Code must be a culture name that CultureInfo accepts,
		/// otherwise the constructor throws before m_Cultures changes. An open storage is updated
		/// at once; storages opened later receive the array through their factories.
		/// </summary>
		public override void SetCultures(TargetDesc[] targets)
		{
			List<System.Globalization.CultureInfo> list = new List<System.Globalization.CultureInfo>();

			foreach(TargetDesc tdTmp in targets)
			{
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(tdTmp.Code);
				list.Add(ci);
			}
			m_Cultures = list.ToArray();

			if(m_Storage != null) m_Storage.SetCultures(m_Cultures);
		}

		/// <summary>
		/// Builds a temporary backend only to read its extensions. Remote, External, None and any
		/// other type get an empty array, so the Remote metadata entry has no extensions.
		/// </summary>
		public override string[] GetFileExtensions(StorageTypes st)
		{
			IResourceStorage r;
			switch (st)
			{
				case StorageTypes.UnifiedStorage:
				{
					r = new LiteStorage();
					return r.FileExtensions;
				}
				case StorageTypes.XmlUnifiedStorage:
				{
					r = new XmlStorage();
					return r.FileExtensions;
				}
				case StorageTypes.DotNetResources:
				{
					r = new ResourcesFileStorage(true);
					return r.FileExtensions;
				}
				case StorageTypes.ResX:
				{
					r = new ResxFileStorage(true);
					return r.FileExtensions;
				}
				case StorageTypes.DotNetResourcesDll:
				{
					r = new ResourcesFileStorage(false);
					return r.FileExtensions;
				}
				case StorageTypes.ResXDll:
				{
					r = new ResxFileStorage(false);
					return r.FileExtensions;
				}
			}
			return new string[0];
		}

		public override void Configure(string config)
		{
		}

		/// <summary>
		/// Lazy accessor: the first read runs GetStorageTypes, which fills m_RootsCache.
		/// </summary>
		Hashtable _htBackOfficeStorageMeta
		{
			get
			{
				if(m_RootsCache == null)
				{
					GetStorageTypes();
				}
				return m_RootsCache;
			}
		}

		/// <summary>
		/// The first call builds six entries (Remote, UnifiedStorage, ResX, DotNetResources,
		/// DotNetResourcesDll, XmlUnifiedStorage) and caches each by type. Later calls enumerate
		/// the Hashtable, whose order need not match the first call. Only the Remote entry sets
		/// Writable to false here.
		/// </summary>
		public override StorageMetaInfo[] GetStorageTypes()
		{
			ArrayList a = new ArrayList();
			if(m_RootsCache == null)
			{
				m_RootsCache = new Hashtable();

				StorageMetaInfo smInfo = new StorageMetaInfo();
				smInfo.Name		= "Multi-User Web Storage";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= "Web Multi-User Unified Resource Storage Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.Remote;
				smInfo.Extensions = GetFileExtensions(StorageTypes.Remote);
				smInfo.Writable  = false;
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;
				
				smInfo = new StorageMetaInfo();
				smInfo.Name		= "Unified Storage Lite";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= "Unified Resource Storage Layer I Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.UnifiedStorage;
				smInfo.Extensions = GetFileExtensions(StorageTypes.UnifiedStorage);
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;
				
				smInfo = new StorageMetaInfo();
				smInfo.Name		= ".Net File Based Res (.resx)";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= ".Net File Based Resource Storage Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.ResX;
				smInfo.Extensions = GetFileExtensions(StorageTypes.ResX);
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;
				
				smInfo = new StorageMetaInfo();
				smInfo.Name		= ".Net File Based Res (.resources)";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= ".Net File Based Resource Storage Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.DotNetResources;
				smInfo.Extensions = GetFileExtensions(StorageTypes.DotNetResources);
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;

				smInfo = new StorageMetaInfo();
				smInfo.Name		= ".Net DLL Based Res (.resources)";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= ".Net DLL Based Resource Storage Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.DotNetResourcesDll;
				smInfo.Extensions = GetFileExtensions(StorageTypes.DotNetResourcesDll);
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;
				
				smInfo = new StorageMetaInfo();
				smInfo.Name		= "Xml Unified Storage";
				smInfo.Guid		= "282e801e-4b17-56fa-f9d0-15e0175f0e06";
				smInfo.CLSID	= "Xml Unified Resource Storage Writer";
				smInfo.Description	= "";
				smInfo.Type		= (int)StorageTypes.XmlUnifiedStorage;
				smInfo.Extensions = GetFileExtensions(StorageTypes.XmlUnifiedStorage);
				a.Add(smInfo);
				m_RootsCache[smInfo.Type] = smInfo;
			}
			else
			{
				foreach(DictionaryEntry e in m_RootsCache)
					a.Add(e.Value as StorageMetaInfo);
			}

			return a.ToArray(typeof(StorageMetaInfo)) as StorageMetaInfo[];
		}

		/// <summary>
		/// Forwards to the open backend and requires m_Storage to be set.
		/// </summary>
		public override void SetStorageRoot(string strRoot)
		{
			m_Storage.SetStorageRoot(strRoot);
		}

		public override void SetPreserveOrder(bool bPreserve)
		{
		}

		/// <summary>
		/// Setting StorageType first moves the old type into m_nStorageTypeLast.
		/// SaveStateOfStorageRoot can then persist and close a storage that is still open, before
		/// the next create or load.
		/// </summary>
		public override void ChangeStorageType(StorageTypes st)
		{
			StorageType = st;
			SaveStateOfStorageRoot();
		}

		#endregion

		public override void CreateStorage(string strPIDPath)
		{
			CreateStorage(strPIDPath, false);
		}

		/// <summary>
		/// Throws for Unknown before anything else. Because this calls SaveStateOfStorageRoot and
		/// the overload it calls does so again, an open storage is persisted and shut down by the
		/// first call; the second then returns early because the keys were cleared.
		/// </summary>
		public override void CreateStorage(string strPIDPath, bool bClosed)
		{
			StorageMetaInfo smInfo = null;
			if(m_nStorageType == StorageTypes.Unknown)
				throw new Exception("The storage type is not yet specified");

			SaveStateOfStorageRoot();
			// If no entry matches, smInfo is reset to null after the loop, so the check below
			// throws.
			foreach(DictionaryEntry de in _htBackOfficeStorageMeta)
			{
				smInfo = de.Value as StorageMetaInfo;
				if(smInfo.Type == (int)m_nStorageType) break;
			}
			if(smInfo != null && smInfo.Type != (int)m_nStorageType) smInfo = null;
			if(smInfo == null) throw new Exception("Resource storage type: " + strPIDPath + " is unknown!");

			CreateStorage(strPIDPath, bClosed, smInfo);
		}

		public override void CreateStorage(string strPIDPath, StorageMetaInfo smInfo)
		{
			CreateStorage(strPIDPath, false, smInfo);
		}

		/// <summary>
		/// Opens or creates the backend for smInfo.Type. Every exception inside the try, including
		/// the throw for types without a handler, becomes an alert. When that happens the key, root
		/// folder and open flag are left unchanged.
		/// </summary>
		public override void CreateStorage(string strPIDPath, bool bClosed, StorageMetaInfo smInfo)
		{
			// Message count before the call; a larger count afterwards means this call failed.
			int nMessages = m_vProcessedData.Count;
			try
			{
				m_iID			= smInfo.Type;
				// Runs before StorageType changes, so it still sees the previous type in
				// m_nStorageTypeLast and can flush the old backend.
				SaveStateOfStorageRoot();
				StorageType		= (StorageTypes)smInfo.Type;

				// Fails for a null or unknown default culture, which becomes an alert. A valid
				// name sets CultureState.CurrentLcid before any factory runs, for example "en-US"
				// gives 1033.
				CultureInfo ci = new CultureInfo(m_strDefaultCulture);
				CultureState.CurrentLcid = ci.LCID;

				switch(StorageType)
				{
					case StorageTypes.UnifiedStorage:
					{
						// Only this backend takes a page size, which comes from the metadata
						// entry.
						m_Storage		= UnifiedLiteStorage.Create(strPIDPath, m_Cultures, smInfo.PageSize);
						break;
					}
					case StorageTypes.XmlUnifiedStorage:
					{
						m_Storage		= XmlStorage.Create(strPIDPath, m_Cultures);
						break;
					}
					case StorageTypes.DotNetResources:
					{
						IsFileBased = true;
						m_Storage	= ResourcesFileStorage.Create(strPIDPath, true, bClosed, m_Cultures);
						break;
					}
					case StorageTypes.DotNetResourcesDll:
					{
						IsFileBased = false;
						m_Storage	= ResourcesFileStorage.Create(strPIDPath, false, bClosed, m_Cultures);
						break;
					}
					case StorageTypes.ResX:
					{
						IsFileBased = true;
						m_Storage	= ResxFileStorage.Create(strPIDPath, true, bClosed, m_Cultures);
						break;
					}
					case StorageTypes.ResXDll:
					{
						IsFileBased = false;
						m_Storage	= ResxFileStorage.Create(strPIDPath, false, bClosed, m_Cultures);
						break;
					}
					// External keeps the current m_Storage but still marks the provider as open
					// and records the key.
					case StorageTypes.External:
					{
						break;
					}

					default:
					{
						throw new Exception("The storage type: <<" + StorageType + ">> does not has a handler at present");
					}
				}

				// The key is recorded only when this call added no alert, so a failed create
				// is not treated as loaded and can be retried. Keys have the form "path:Type", for
				// example "C:\\res\\proj:ResX".
				if(m_vProcessedData.Count == nMessages)
					m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
				m_strRootFolder		= strPIDPath;
				m_bClosed			= false;
				m_nStorageTypeLast	= m_nStorageType;
			}
			catch(Exception ex)
			{
				// Walks the InnerException chain from outermost to innermost. For each exception
				// it appends the type name, message and stack trace on separate CRLF-ended lines.
				string	strMsg = "";

				for (; ex != null; ex = ex.InnerException)
				{
					strMsg += "Exception: " + ex.GetType().Name + "\r\n";
					strMsg += ex.Message + "\r\n";
					strMsg += ex.StackTrace + "\r\n";
				}

				CreateErrorAlert(strMsg);
			}
		}

		/// <summary>
		/// Returns true as soon as m_vProcessedData holds a non-blank string or an ImportMessage
		/// with a non-blank Description. Other entries are ignored.
		/// </summary>
		bool HasData()
		{
			foreach(object o in m_vProcessedData)
			{
				if(o is string)
				{
					if((o as string).Trim() != "") return true;
				}
				else if(o is ImportMessage)
				{
					ImportMessage ab = o as ImportMessage;
					if(ab.Description != null && ab.Description.Trim() != "") return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns at once if this path and type were already loaded without alerts. Otherwise it
		/// runs CreateOrLoad. If that produced alerts, the path is kept as root folder and no key
		/// is recorded, so the next call tries again.
		/// </summary>
		public override void ScheduleCompleteStorage(string strPIDPath)
		{
			if(m_nStorageType == StorageTypes.Unknown)
				throw new Exception("The storage type is not yet specified");

			// The key uses the enum's name, for example "C:\res\proj:ResX".
			Object o = m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType];
			if(o != null) return;

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		/// <summary>
		/// Same checks as ScheduleCompleteStorage, but passes bLoadPage as true, so the backend is
		/// opened with Load instead of CreateOrLoad.
		/// </summary>
		public override void LoadCompleteStorageForUpdate(string strPIDPath)
		{
			if(m_nStorageType == StorageTypes.Unknown)
				throw new Exception("The storage type is not yet specified");

			Object o = m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType];
			if(o != null) return;

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath, true);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		/// <summary>
		/// Has no loaded-key check, so it always reopens. Its inner SaveStateOfStorageRoot persists
		/// and shuts down the current storage first when one is open.
		/// </summary>
		public override void EnsureStorage(string strPIDPath)
		{
			if(m_nStorageType == StorageTypes.Unknown)
				throw new Exception("The storage type is not yet specified");

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		void LoadCompleteStorage(string strPIDPath)
		{
			LoadCompleteStorage(strPIDPath, false);
		}

		/// <summary>
		/// Looks up the metadata for the current type; as in CreateStorage, the null check
		/// fires when no entry matches the type.
		/// </summary>
		void LoadCompleteStorage(string strPIDPath, bool bLoadPage)
		{
			// Types without a metadata entry (ResXDll, External) throw here, outside any catch, so
			// callers of the path-only overloads get an exception instead of an alert.
			StorageMetaInfo smInfo = null;
			foreach(DictionaryEntry de in _htBackOfficeStorageMeta)
			{
				smInfo = de.Value as StorageMetaInfo;
				if(smInfo.Type == (int)m_nStorageType) break;
			}
			if(smInfo != null && smInfo.Type != (int)m_nStorageType) smInfo = null;
			if(smInfo == null) throw new Exception("Resource storage type: " + strPIDPath + " is unknown!");

			LoadCompleteStorage(strPIDPath, smInfo, bLoadPage);
		}

		/// <summary>
		/// Assigns the field directly instead of using StorageType, so m_nStorageTypeLast is not
		/// moved here. The key is computed with the new type.
		/// </summary>
		public override void ScheduleCompleteStorage(string strPIDPath, StorageMetaInfo smInfo)
		{
			m_nStorageType = (StorageTypes)smInfo.Type;

			Object o = m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType];
			if(o != null) return;

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath, smInfo);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		public override void LoadCompleteStorageForUpdate(string strPIDPath, StorageMetaInfo smInfo)
		{
			m_nStorageType = (StorageTypes)smInfo.Type;

			Object o = m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType];
			if(o != null) return;

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath, smInfo, true);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		/// <summary>
		/// Like ScheduleCompleteStorage with metadata, but it reloads even when the key already
		/// exists.
		/// </summary>
		public override void EnsureStorage(string strPIDPath, StorageMetaInfo smInfo)
		{
			m_nStorageType = (StorageTypes)smInfo.Type;

			int nMessages = m_vProcessedData.Count;
			LoadCompleteStorage(strPIDPath, smInfo);

			if(m_vProcessedData.Count == nMessages)
				m_htLoadedStorageKeys[strPIDPath + ":" + m_nStorageType] = 1;
			else
				m_strRootFolder = strPIDPath;
		}

		void LoadCompleteStorage(string strPIDPath, StorageMetaInfo smInfo)
		{
			LoadCompleteStorage(strPIDPath, smInfo, false);
		}

		/// <summary>
		/// bLoadPage chooses Load, which expects existing storage, over CreateOrLoad. Exceptions
		/// become alerts, so callers compare the message count from before the call.
		/// </summary>
		void LoadCompleteStorage(string strPIDPath, StorageMetaInfo smInfo, bool bLoadPage)
		{
			try
			{
				// Here the old storage is flushed before m_iID and the type change; CreateStorage
				// does these steps in the other order, which gives the same result.
				SaveStateOfStorageRoot();
				m_iID			= smInfo.Type;
				StorageType		= (StorageTypes)smInfo.Type;

				CultureInfo ci = new CultureInfo(m_strDefaultCulture);
				CultureState.CurrentLcid = ci.LCID;

				switch(StorageType)
				{
					case StorageTypes.UnifiedStorage:
					{
						// A path ending in the first registered extension loses that suffix,
						// because the Unified backends take the path without it. CreateOrLoad uses
						// UnifiedLiteStorage with page size 50, while Load uses LiteStorage.
						if(strPIDPath.EndsWith(smInfo.Extensions[0]))
							strPIDPath = strPIDPath.Substring(0, strPIDPath.Length - smInfo.Extensions[0].Length);

						if(!bLoadPage)
							m_Storage = UnifiedLiteStorage.CreateOrLoad(strPIDPath, m_Cultures, 50);
						else
							m_Storage = LiteStorage.Load(strPIDPath, m_Cultures);
						break;
					}
					case StorageTypes.XmlUnifiedStorage:
					{
						if(!bLoadPage)
							m_Storage		= XmlStorage.CreateOrLoad(strPIDPath, m_Cultures);
						else
							m_Storage		= XmlStorage.Load(strPIDPath, m_Cultures);
						break;
					}
					case StorageTypes.DotNetResources:
					{
						IsFileBased = true;
						if(!bLoadPage)
							m_Storage	= ResourcesFileStorage.CreateOrLoad(strPIDPath, true, m_Cultures);
						else
							m_Storage	= ResourcesFileStorage.Load(strPIDPath, true, m_Cultures);
						break;
					}
					case StorageTypes.DotNetResourcesDll:
					{
						IsFileBased = false;
						if(!bLoadPage)
							m_Storage	= ResourcesFileStorage.CreateOrLoad(strPIDPath, false, m_Cultures);
						else
							m_Storage	= ResourcesFileStorage.Load(strPIDPath, false, m_Cultures);
						break;
					}
					case StorageTypes.ResX:
					{
						IsFileBased = true;
						if(!bLoadPage)
							m_Storage	= ResxFileStorage.CreateOrLoad(strPIDPath, true, m_Cultures);
						else
							m_Storage	= ResxFileStorage.Load(strPIDPath, true, m_Cultures);
						break;
					}
					case StorageTypes.ResXDll:
					{
						IsFileBased = false;
						if(!bLoadPage)
							m_Storage	= ResxFileStorage.CreateOrLoad(strPIDPath, false, m_Cultures);
						else
							m_Storage	= ResxFileStorage.Load(strPIDPath, false, m_Cultures);
						break;
					}
					case StorageTypes.External:
					{
						break;
					}

					// Unlike CreateStorage, an unhandled type adds an alert without throwing. The
					// state below is still set, but the callers' message-count check then skips
					// recording the key.
					default:
					{
						CreateErrorAlert("The storage type: <<" + StorageType + ">> does not has a handler at present");
						break;
					}
				}

				// Reached only when the switch finished without an exception.
				m_bClosed				= false;
				m_strRootFolder			= strPIDPath;
				m_nStorageTypeLast		= m_nStorageType;
			}
			catch(Exception ex)
			{
				string	strMsg	= "";

				for (; ex != null; ex = ex.InnerException)
				{
					strMsg += "Exception: " + ex.GetType().Name + "\r\n";
					strMsg += ex.Message + "\r\n";
					strMsg += ex.StackTrace + "\r\n";
				}

				CreateErrorAlert(strMsg);
			}
		}

		/// <summary>
		/// Wraps a text as an ImportMessage and appends it, which is the alert the callers detect
		/// by comparing counts.
		/// </summary>
		void CreateErrorAlert(string strMsg)
		{
			ImportMessage ab = new ImportMessage();
			ab.Description = strMsg;
			m_vProcessedData.Add(ab);
		}
		
		/// <summary>
		/// Does nothing unless a previous type is known, a backend exists and at least one key is
		/// recorded. If the backend is open it is persisted and then closed by Shutdown. Shutdown
		/// clears the keys and sets m_nStorageTypeLast to Unknown, and the last line here
		/// overwrites that with the current type.
		/// </summary>
		void SaveStateOfStorageRoot()
		{
			if(m_nStorageTypeLast == StorageTypes.Unknown || m_Storage == null || m_htLoadedStorageKeys.Count == 0) return;

			if(!m_bClosed)
			{
				m_Storage.Persist();
				Shutdown();
			}

			m_nStorageTypeLast = m_nStorageType;
		}

		/// <summary>
		/// A failed delete adds the storage's message as an alert. The key is removed either way,
		/// so the next Schedule or LoadForUpdate call for this path reloads it.
		/// </summary>
		public override void DeletePage(string strPIDPath)
		{
			m_lastSavedStorageData	= m_Storage.DeletePage(strPIDPath);

			if(!m_lastSavedStorageData.Success)
			{
				ImportMessage ab		= new ImportMessage();
				ab.Description			= m_lastSavedStorageData.Message;
				m_vProcessedData.Add(ab);
			}

			m_htLoadedStorageKeys.Remove(strPIDPath + ":" + m_nStorageType);
		}

		/// <summary>
		/// From here to ItemExists, members forward to m_Storage unchanged and need an open
		/// backend.
		/// </summary>
		public override void Commit(ResourceCriteria criteria)
		{
			m_Storage.Commit(criteria);
		}

		public override void AttachWebService(SoapHttpClientProtocol service)
		{
			m_Storage.AttachWebService(service);
		}

		public override long[] GetAllIds()
		{
			return m_Storage.GetAllIds();
		}

		/// <summary>
		/// The backend may return one message; it is added only when non-null. Rebuild follows the
		/// same pattern.
		/// </summary>
		public override void Optimize(bool bFull)
		{
			ImportMessage ab;
			m_Storage.Optimize(bFull, out ab);
			if(ab != null) m_vProcessedData.Add(ab);
		}

		public override void Rebuild(bool Add)
		{
			ImportMessage ab;
			m_Storage.Rebuild(Add, out ab);
			if(ab != null) m_vProcessedData.Add(ab);
		}

		public override ItemLookup FindItem(ItemLookup item, out ImportMessage errVal)
		{
			return m_Storage.FindItem(item, out errVal);
		}

		public override ItemLookup[] ListMissingItems(bool bAll, out bool bMore)
		{
			return m_Storage.ListMissingItems(bAll, out bMore);
		}

		public override void ImportItems(ItemLookup[] items, bool Append)
		{
			m_Storage.ImportItems(items, Append);
		}

		/// <summary>
		/// Loads a page only once. When the page is already in m_htCultures, nothing happens and
		/// the message list is not cleared. Otherwise the list is cleared, and the query is stored
		/// even when the backend returned a message.
		/// </summary>
		public override void PrepareForPage(string page, string culture)
		{
			if(m_htCultures[page] != null) return;

			m_vProcessedData.Clear();
			ImportMessage ab;
			CultureInfo ci = new CultureInfo(culture);
			PageQuery query = m_Storage.LoadPage(page, ci.LCID, out ab);
			m_htCultures[page] = query;
			if(ab != null) m_vProcessedData.Add(ab);
		}

		public override void InitializeProcessCache()
		{
			if(m_htProcessCache == null) m_htProcessCache = new Hashtable();
		}

		/// <summary>
		/// Always returns true; a load failure shows only as a message from PrepareForPage.
		/// </summary>
		public override bool TryLoadPage(string page, string culture)
		{
			PrepareForPage(page, culture);
			return true;
		}

		public override LanguageStats[] GetTranslationStats()
		{
			return m_Storage.GetTranslationStats();
		}

		public override ItemReference[] GetItemReferences(bool bAll)
		{
			return m_Storage.GetItemReferences(bAll, false);
		}

		public override void ReorderIds(long[] ids, long[] order)
		{
			m_Storage.ReorderIds(ids, order);
		}

		public override ItemReference[] GetItemReferences(bool bAll, bool bLinked)
		{
			return m_Storage.GetItemReferences(bAll, bLinked);
		}

		public override ItemReference[] GetItemsById(long id)
		{
			return m_Storage.GetItemsById(id);
		}

		public override string TransferItems(long id, bool Delete, ref ItemRef[] items, out LinkedItem[] linkedItems)
		{
			return m_Storage.TransferItems(id, Delete, ref items, out linkedItems);
		}

		public override LinkedItem[] GetLinkedItems(long id)
		{
			return m_Storage.GetLinkedItems(id);
		}

		public override long[] FilterIds(long[] ids, bool bInclude, ItemReference reference)
		{
			return m_Storage.FilterIds(ids, bInclude, reference);
		}

		public override void DeleteIds(long[] ids)
		{
			m_Storage.DeleteIds(ids);
		}

		/// <summary>
		/// Converts the culture name to an LCID. Note that the storage takes the id before the
		/// page, the reverse of this method's order.
		/// </summary>
		public override bool ItemExists(string culture, string page, string strXmlId)
		{
			CultureInfo ci = new CultureInfo(culture);
			return m_Storage.ItemExists(ci.LCID, strXmlId, page);
		}

		public override bool ItemExists(int lcid, string page, string strXmlId)
		{
			return m_Storage.ItemExists(lcid, strXmlId, page);
		}

		/// <summary>
		/// Chooses the reader by source type; .resources and ResX are read as file based and the
		/// Dll variants are not. None, Remote, External and unlisted types do nothing and add no
		/// message.
		/// </summary>
		public override void ImportFrom(string strFileIO, StorageTypes stSource, int[] alLangsToUse, bool bUpdate)
		{
			switch(stSource)
			{
				case StorageTypes.None:
				{
					break;
				}
				case StorageTypes.UnifiedStorage:
				{
					ImportProject_UnifiedFlatStorage(strFileIO, alLangsToUse, bUpdate);
					break;
				}
				case StorageTypes.XmlUnifiedStorage:
				{
					ImportProject_XmlUnifiedFlatStorage(strFileIO, alLangsToUse, bUpdate);
					break;
				}
				case StorageTypes.DotNetResources:
				case StorageTypes.ResX:
				{
					ImportProject_FileStorage(strFileIO, stSource, true, alLangsToUse, bUpdate);
					break;
				}
				case StorageTypes.DotNetResourcesDll:
				case StorageTypes.ResXDll:
				{
					ImportProject_FileStorage(strFileIO, stSource, false, alLangsToUse, bUpdate);
					break;
				}
			}
		}

		/// <summary>
		/// Strips only the first extension that matches the end of the path, then loads the Lite
		/// storage from the stripped path.
		/// </summary>
		void ImportProject_UnifiedFlatStorage(string strFileIO, int[] alLangsToUse, bool bUpdate)
		{
			LiteStorage r = new LiteStorage();
			string[] astr = r.FileExtensions;
			foreach(string str in astr)
			{
				if(strFileIO.EndsWith(str))
				{
					strFileIO = strFileIO.Substring(0, strFileIO.Length - str.Length);
					break;
				}
			}

			r = LiteStorage.Load(strFileIO, m_Cultures);

			ImportFromPrimaryData(r, strFileIO, alLangsToUse, bUpdate);
		}

		void ImportProject_XmlUnifiedFlatStorage(string strFileIO, int[] alLangsToUse, bool bUpdate)
		{
			XmlStorage r = XmlStorage.Load(strFileIO, m_Cultures);
			ImportFromPrimaryData(r, strFileIO, alLangsToUse, bUpdate);
		}

		/// <summary>
		/// Loads the source with Load, never CreateOrLoad, so the source must already exist.
		/// </summary>
		void ImportProject_FileStorage(string strFileIO, StorageTypes st, bool bFileBased, int[] alLangsToUse, bool bUpdate)
		{
			IResourceStorage r;
			if(st == StorageTypes.DotNetResources || st == StorageTypes.DotNetResourcesDll) r = ResourcesFileStorage.Load(strFileIO, bFileBased, m_Cultures);
			else r = ResxFileStorage.Load(strFileIO, bFileBased, m_Cultures);
			ImportFromPrimaryData(r, strFileIO, alLangsToUse, bUpdate);
		}

		/// <summary>
		/// Reads r item by item and writes the selected items into the open m_Storage in sorted
		/// batches. The first item whose abContent is null ends the read. Special items are always
		/// kept; others must match alLangsToUse. The finally block always closes r.
		/// </summary>
		void ImportFromPrimaryData(IResourceStorage r, string strFileIO, int[] alLangsToUse, bool bUpdate)
		{
			byte[] abContent;
			List<ResourceItem> list			= new List<ResourceItem>();
			Hashtable		htSpecialIds	= new Hashtable();
			// Cleared at the start, so afterwards the list holds only this import's alerts.
			m_vProcessedData.Clear();

			ImportMessage[] alerts;
			bool get = false;

			ReportProgress("Resource DB Import, Counting ...", "_137987154", 0, 0);
			// GetItemCount(-1) gives the total used for percentages, for example 400 saved of 1600
			// reports 25.
			decimal total	= r.GetItemCount(-1);
			int count		= 0;

			ReportProgress("Resource DB Import", "_137987154", total, 0);
			try
			{
				try
				{
					ResourceItem absMaster = r.GetFirstItem(out abContent);
					// The first item is used only when abContent shows there is data.
					if(abContent != null)
					{
						// The first item gets its text trimmed and the range stamped before the
						// loop; later items are prepared the same way after each GetNextItem.
						if(absMaster is TextItem) ((TextValue)(absMaster as TextItem)).Text = ((TextValue)(absMaster as TextItem)).Text.TrimEnd(m_achrDBTrimChars);
						absMaster.RangeStart	= RangeStart;
						absMaster.RangeEnd		= RangeEnd;
					}
					while(!get && abContent != null)
					{
						// The Special flag is read from TextItem, and any other item is taken as a
						// DataItem.
						bool bSpecial = absMaster is TextItem ? (absMaster as TextItem).Special : (absMaster as DataItem).Special;

						absMaster.Update = bUpdate;
						if(bSpecial || IsSelected(absMaster.Lang, alLangsToUse)) list.Add(absMaster);
						if(bSpecial) htSpecialIds[absMaster.ID] = 1;

						// Flushes only when the batch has reached BatchSize and the current item's
						// ID matches a special item already in this batch. With BatchSize 100, a
						// batch that reaches 100 on a non-special ID keeps growing until an item
						// sharing a special item's ID arrives.
						if(list.Count >= BatchSize && htSpecialIds[absMaster.ID] != null)
						{
							count += list.Count;
							decimal percentageCompleted = (decimal)(PercentScale * count) / total;
							ReportProgress("Resource DB Import", "_137987154", total, percentageCompleted);

							list.Sort();
							alerts = null;
							m_Storage.SaveItems(list.ToArray(), out alerts);
							if(alerts != null)
							{
								for(int i = 0; i < alerts.Length; i++)
								{
									m_vProcessedData.Add(alerts[i]);
									// An alert whose Description is anything but the empty string
									// (null included) sets get. That ends the loop and skips the
									// final flush; the items still in the list are dropped.
									if(!get) get = alerts[i].Description != "";
								}
							}

							list.Clear();
							htSpecialIds.Clear();
						}
						absMaster = r.GetNextItem(out abContent);
						if(abContent != null) 
						{
							if(absMaster is TextItem) ((TextValue)(absMaster as TextItem)).Text = ((TextValue)(absMaster as TextItem)).Text.TrimEnd(m_achrDBTrimChars);
							if(absMaster.Translation != null && absMaster.Translation.Trim() != "") absMaster.Translation = absMaster.Translation.TrimEnd(m_achrDBTrimChars);
							absMaster.RangeStart	= RangeStart;
							absMaster.RangeEnd		= RangeEnd;
						}
					}

					// Saves the remainder after the last item unless a blocking alert occurred.
					if(!get && list.Count > 0)
					{
						count += list.Count;
						decimal percentageCompleted = (decimal)(PercentScale * count) / total;
						ReportProgress("Resource DB Import", "_137987154", total, percentageCompleted);

						list.Sort();
						alerts = null;
						m_Storage.SaveItems(list.ToArray(), out alerts);
						if(alerts != null)
						{
							for(int i = 0; i < alerts.Length; i++)
							{
								m_vProcessedData.Add(alerts[i]);
								if(!get) get = alerts[i].Description != "";
							}
						}
						list.Clear();
						htSpecialIds.Clear();
					}
				}
				catch(Exception ex)
				{
					// Dumps the Text of each pending item, one per line in UTF-8, to "__tmp.dat"
					// in the source path's folder, overwriting it. Each pending item is cast to
					// TextItem. With "C:\in\p.res" the file is "C:\in\__tmp.dat"; a path without a
					// backslash gives the relative name "__tmp.dat". The original exception is
					// then rethrown as the inner exception.
					if(list.Count > 0)
					{
						string srcRootFolderTmp = strFileIO.Substring(0, strFileIO.LastIndexOf('\\') + 1);
						StreamWriter s = new StreamWriter(srcRootFolderTmp + "__tmp.dat", false, Encoding.UTF8);
						foreach(TextItem ab in list)
							s.WriteLine(((TextValue)ab).Text);
						s.Close();
					}
					throw new Exception("Exception caught", ex);
				}
			}
			finally
			{
				r.Close();
			}
		}

		/// <summary>
		/// A null list selects every language; an empty array selects none, so only special items
		/// pass.
		/// </summary>
		bool IsSelected(int lcid, int[] alLangsToUse)
		{
			if(alLangsToUse == null) return true;
			foreach(int i in alLangsToUse)
			{
				if(i == lcid) return true;
			}

			return false;
		}

		/// <summary>
		/// Chooses the writer by destination type. Remote only adds an advisory message; None and
		/// unlisted types do nothing.
		/// </summary>
		public override void ExportTo(string strRSID, StorageTypes stDestination, bool bCompressed, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			switch(stDestination)
			{
				case StorageTypes.None:
				{
					break;
				}
				case StorageTypes.UnifiedStorage:
				{
					ExportProject_UnifiedFlatStorage(strRSID, bCompressed, alLangsToUse, selectFilter, bUpdate);
					break;
				}
				case StorageTypes.XmlUnifiedStorage:
				{
					ExportProject_XmlUnifiedFlatStorage(strRSID, bCompressed, alLangsToUse, selectFilter, bUpdate);
					break;
				}
				case StorageTypes.DotNetResources:
				case StorageTypes.ResX:
				{
					ExportProject_FileStorage(strRSID, stDestination, bCompressed, true, alLangsToUse, selectFilter, bUpdate);
					break;
				}
				case StorageTypes.DotNetResourcesDll:
				case StorageTypes.ResXDll:
				{
					ExportProject_FileStorage(strRSID, stDestination, bCompressed, false, alLangsToUse, selectFilter, bUpdate);
					break;
				}
				case StorageTypes.Remote:
				{
					ImportMessage m						= new ImportMessage();
					m.Description						= "One should do it the other way around. Please log into the remote website, select suitable projects and import it within desired context.";
					m_vProcessedData.Add(m);
					break;
				}
			}
		}

		/// <summary>
		/// Strips the first matching extension, then opens the destination with Create when
		/// bCompressed is set, otherwise with CreateOrLoad, both using page size 50.
		/// </summary>
		void ExportProject_UnifiedFlatStorage(string strRSID, bool bCompressed, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			UnifiedLiteStorage r = new UnifiedLiteStorage();
			string[] astr = r.FileExtensions;
			foreach(string str in astr)
			{
				if(strRSID.EndsWith(str))
				{
					strRSID = strRSID.Substring(0, strRSID.Length - str.Length);
					break;
				}
			}

			if(bCompressed) r = UnifiedLiteStorage.Create(strRSID, m_Cultures, 50);
			else r = UnifiedLiteStorage.CreateOrLoad(strRSID, m_Cultures, 50);

			ExportToStorage(r, strRSID, alLangsToUse, selectFilter, bUpdate);
		}

		void ExportProject_XmlUnifiedFlatStorage(string strRSID, bool bCompressed, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			XmlStorage r;
			if(bCompressed) r = XmlStorage.Create(strRSID, m_Cultures);
			else r = XmlStorage.CreateOrLoad(strRSID, m_Cultures);
			ExportToStorage(r, strRSID, alLangsToUse, selectFilter, bUpdate);
		}

		void ExportProject_FileStorage(string strRSID, StorageTypes st, bool bCompressed, bool bFileBased, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			IResourceStorage r;
			if(st == StorageTypes.DotNetResourcesDll || st == StorageTypes.DotNetResources)
			{
				if(bCompressed) r = ResourcesFileStorage.Create(strRSID, bFileBased, true, m_Cultures);
				else r = ResourcesFileStorage.CreateOrLoad(strRSID, bFileBased, m_Cultures);
			}
			else
			{
				if(bCompressed) r = ResxFileStorage.Create(strRSID, bFileBased, true, m_Cultures);
				else r = ResxFileStorage.CreateOrLoad(strRSID, bFileBased, m_Cultures);
			}
			ExportToStorage(r, strRSID, alLangsToUse, selectFilter, bUpdate);
		}

		/// <summary>
		/// Despite its name, source is the destination: items are read from the open m_Storage and
		/// written to source. The finally block always persists and closes the destination, even
		/// after a failure.
		/// </summary>
		void ExportToStorage(IResourceStorage source, string strRSID, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			m_vProcessedData.Clear();
			List<ResourceItem> list = new List<ResourceItem>();

			try
			{
				try
				{
					// Without a filter the whole storage is copied; with one, only the resource
					// ids that the filter yields.
					if(selectFilter == null) ExportToStorage(source, list, alLangsToUse, bUpdate);
					else ExportToStorage(source, list, alLangsToUse, selectFilter, bUpdate);
				}
				catch(Exception ex)
				{
					if(list.Count > 0)
					{
						string srcRootFolderTmp = strRSID.Substring(0, strRSID.LastIndexOf('\\') + 1);
						StreamWriter s = new StreamWriter(srcRootFolderTmp + "__tmp.dat", false, Encoding.UTF8);
						foreach(TextItem ab in list)
							s.WriteLine(((TextValue)ab).Text);
						s.Close();
					}
					throw new Exception("Exception caught", ex);
				}
			}
			finally
			{
				source.Persist();
				source.Close();
			}
		}
		
		/// <summary>
		/// Uses the same special-item batching as ImportFromPrimaryData, but reads from m_Storage
		/// and saves into source.
		/// </summary>
		void ExportToStorage(IResourceStorage source, List<ResourceItem> list, int[] alLangsToUse, bool bUpdate)
		{
			byte[] abContent;
			Hashtable		htSpecialIds	= new Hashtable();
			ImportMessage[] alerts;
			bool get = false;

			ReportProgress("Resource DB Export, Counting ...", "_137987154", 0, 0);
			decimal total	= m_Storage.GetItemCount(-1);
			int count		= 0;

			ReportProgress("Resource DB Export", "_137987154", total, 0);

			ResourceItem absMaster = m_Storage.GetFirstItem(out abContent);
			if(abContent != null)
			{
				if(absMaster is TextItem) ((TextValue)(absMaster as TextItem)).Text = ((TextValue)(absMaster as TextItem)).Text.TrimEnd(m_achrDBTrimChars);
				absMaster.RangeStart	= RangeStart;
				absMaster.RangeEnd		= RangeEnd;
			}
			while(!get && abContent != null)
			{
				bool bSpecial = absMaster is TextItem ? (absMaster as TextItem).Special : (absMaster as DataItem).Special;
				absMaster.Update = bUpdate;
				bool bSelected = bSpecial || IsSelected(absMaster.Lang, alLangsToUse);
				if(bSelected)
				{
					list.Add(absMaster);
					if(bSpecial) htSpecialIds[absMaster.ID] = 1;
				}

				if(list.Count >= BatchSize && htSpecialIds[absMaster.ID] != null)
				{
					count += list.Count;
					decimal percentageCompleted = (decimal)(PercentScale * count) / total;
					ReportProgress("Resource DB Export", "_137987154", total, percentageCompleted);

					list.Sort();
					alerts = null;
					source.SaveItems(list.ToArray(), out alerts);
					if(alerts != null)
					{
						for(int i = 0; i < alerts.Length; i++)
						{
							m_vProcessedData.Add(alerts[i]);
							if(!get) get = alerts[i].Description != "";
						}
					}
					list.Clear();

					// Destinations that are a CultureState are also persisted partway through, but
					// only when the running count lands exactly on a multiple of PercentScale *
					// BatchSize; with BatchSize 50 that is 5000, 10000 and so on. Batches can
					// exceed BatchSize, so a multiple can be skipped.
					if(source is CultureState)
					{
						if(count > 0 && count % (PercentScale * BatchSize) == 0)
						{
							ReportProgress("Resource DB Export, commiting ... ", "_137987154", total, percentageCompleted);
							source.Persist();
						}
					}
				}

				absMaster = m_Storage.GetNextItem(out abContent);
				if(abContent != null) 
				{
					if(absMaster is TextItem) ((TextValue)(absMaster as TextItem)).Text = ((TextValue)(absMaster as TextItem)).Text.TrimEnd(m_achrDBTrimChars);
					if(absMaster.Translation != null && absMaster.Translation.Trim() != "") absMaster.Translation = absMaster.Translation.TrimEnd(m_achrDBTrimChars);
					absMaster.RangeStart	= RangeStart;
					absMaster.RangeEnd		= RangeEnd;
				}
			}

			if(!get && list.Count > 0)
			{
				alerts = null;
				list.Sort();
				count += list.Count;
				decimal percentageCompleted = (decimal)(PercentScale * count) / total;
				ReportProgress("Resource DB Export", "_137987154", total, percentageCompleted);

				source.SaveItems(list.ToArray(), out alerts);
				if(alerts != null)
				{
					for(int i = 0; i < alerts.Length; i++)
					{
						m_vProcessedData.Add(alerts[i]);
						if(!get) get = alerts[i].Description != "";
					}
				}
				list.Clear();
			}
			htSpecialIds.Clear();
		}
		
		/// <summary>
		/// Reads Special from TextItem, and from DataItem for any other item.
		/// </summary>
		bool IsSpecial(ResourceItem absMaster)
		{
			return absMaster is TextItem ? (absMaster as TextItem).Special : (absMaster as DataItem).Special;
		}

		/// <summary>
		/// Walks the filter's cursor with a do-while, so the first cursor from GetFirst is used
		/// before any MoveNext check. A continue inside the loop jumps to the MoveNext condition.
		/// </summary>
		void ExportToStorage(IResourceStorage source, List<ResourceItem> list, int[] alLangsToUse, 
			ItemSource selectFilter, bool bUpdate)
		{
			Hashtable		htSpecialIds	= new Hashtable();
			ImportMessage[] alerts;
			bool get = false;

			ReportProgress("Resource DB Export, Counting ...", "_137987154", 0, 0);
			decimal total	= selectFilter.Count();
			int count		= 0;

			ReportProgress("Resource DB Export", "_137987154", total, 0);

			ItemCursor sc = selectFilter.GetFirst();

			do
			{
				TextItem key = new TextItem();
				((ResourceItem)key).ID = ResourceIdHelper.ToId(sc.resid);

				ResourceItem[] abs = m_Storage.GetItems(key);
				if(abs == null || abs.Length == 0) continue;

				// Moves the special seed item to index 0 so it is batched ahead of its
				// translations. For example [fr, en-special, de] becomes [en-special, fr, de].
				// When no item is special, the throw reaches ExportToStorage, which dumps the
				// pending items and rethrows.
				if(!IsSpecial(abs[0]))
				{
					ResourceItem absT = abs[0];
					bool isSeed = false;
					for(int i = 0; i < abs.Length; i++)
					{
						if(IsSpecial(abs[i]))
						{
							abs[0] = abs[i];
							abs[i] = absT;
							isSeed = true;
							break;
						}
					}

					if(!isSeed) throw new Exception("The seed item is not found for \"" + absT.ID + "\"");
				}

				foreach(ResourceItem absMaster in abs)
				{
					if(!IsSpecial(absMaster) && !IsSelected(absMaster.Lang, alLangsToUse)) continue;

					list.Add(absMaster);

					if(absMaster is TextItem) ((TextValue)(absMaster as TextItem)).Text = ((TextValue)(absMaster as TextItem)).Text.TrimEnd(m_achrDBTrimChars);
					if(absMaster.Translation != null && absMaster.Translation.Trim() != "") absMaster.Translation = absMaster.Translation.TrimEnd(m_achrDBTrimChars);
					absMaster.RangeStart	= RangeStart;
					absMaster.RangeEnd		= RangeEnd;
					absMaster.Update		= bUpdate;
					// Registers the id so that the flush check below can end a batch on this item.
					if(IsSpecial(absMaster)) htSpecialIds[absMaster.ID] = 1;

					if(list.Count >= BatchSize && htSpecialIds[absMaster.ID] != null)
					{
						count += list.Count;
						decimal percentageCompleted = (decimal)(PercentScale * count) / total;
						ReportProgress("Resource DB Export", "_137987154", total, percentageCompleted);

						list.Sort();
						alerts = null;
						source.SaveItems(list.ToArray(), out alerts);
						if(alerts != null)
						{
							for(int i = 0; i < alerts.Length; i++)
							{
								m_vProcessedData.Add(alerts[i]);
								if(!get) get = alerts[i].Description != "";
							}
						}
						list.Clear();
						htSpecialIds.Clear();

						if(source is CultureState)
						{
							if(count > 0 && count % (PercentScale * BatchSize) == 0)
							{
								ReportProgress("Resource DB Export, commiting ... ", "_137987154", total, percentageCompleted);
								source.Persist();
							}
						}
					}
				}
			}
			while(selectFilter.MoveNext(ref sc));

			// The remainder is saved unless an earlier alert blocked the run.
			if(!get && list.Count > 0)
			{
				alerts = null;
				list.Sort();
				count += list.Count;
				decimal percentageCompleted = (decimal)(PercentScale * count) / total;
				ReportProgress("Resource DB Export", "_137987154", total, percentageCompleted);
				source.SaveItems(list.ToArray(), out alerts);
				if(alerts != null)
				{
					for(int i = 0; i < alerts.Length; i++)
					{
						m_vProcessedData.Add(alerts[i]);
						if(!get) get = alerts[i].Description != "";
					}
				}
				list.Clear();
				htSpecialIds.Clear();
			}
		}
		
		/// <summary>
		/// Returns an empty array with ObjectNotCreated when no backend is open or the type is
		/// Unknown. Otherwise m_htCultures is rebuilt from scratch, so queries from earlier calls
		/// and from PrepareForPage are dropped.
		/// </summary>
		public override string[] GetPages(string culture, ItemSource cps, out ResultCode grs, bool? bTranslating = default(bool?))
		{
			if(m_Storage == null || m_nStorageType == StorageTypes.Unknown)
			{
				grs = ResultCode.ObjectNotCreated;
				return new string[0];
			}

			const string cstrDefaultResourcePage = "Resource Page ";
			int iDefaultResourcePageNameIndex = 0;

			ArrayList arList			= new ArrayList();
			m_htCultures.Clear();

			grs = m_Storage.QueryPages(cps);

			if(grs != ResultCode.Success) return new string[0];

			string page;
			PageQuery nextPage;
			string resPageName;
			// Pages without a name are numbered in order: "Resource Page 1", "Resource Page 2" and
			// so on. A repeated name replaces the stored query but appears twice in the result.
			while(m_Storage.ReadNextPage(PercentScale, out nextPage, out page, bTranslating))
			{
				if(page == null) resPageName = cstrDefaultResourcePage + (++iDefaultResourcePageNameIndex);
				else resPageName = page;

				m_htCultures[resPageName] = nextPage;
				arList.Add(resPageName);
			}

			// After the loop, nextPage and page hold the outputs of the read that returned false.
			// That last result is added when it has Data or Source and either has no Translations
			// or has a name. If it is not added, no pages were listed and it has no name, one
			// numbered page is listed anyway, so an unnamed storage still shows a single page.
			if((nextPage.Translations == null || page != null) && (nextPage.Data != null || nextPage.Source != null))
			{
				if(page == null) resPageName = cstrDefaultResourcePage + (++iDefaultResourcePageNameIndex);
				else resPageName = page;
				m_htCultures[resPageName] = nextPage;
				arList.Add(resPageName);
			}
			else if(page == null && arList.Count == 0)
			{
				resPageName = cstrDefaultResourcePage + (++iDefaultResourcePageNameIndex);
				m_htCultures[resPageName] = nextPage;
				arList.Add(resPageName);
			}

			return arList.ToArray(typeof(string)) as string[];
		}

		/// <summary>
		/// Uses the default culture set in the constructor.
		/// </summary>
		public override void GetTranslations(string page, ref Hashtable htData, ArrayList alData, out Hashtable htProccesedData, bool? bTranslating = default(bool?))
		{
			GetTranslations(m_strDefaultCulture, page, ref htData, alData, out htProccesedData, bTranslating);
		}

		/// <summary>
		/// A null or blank page returns at once, with htData unchanged and htProccesedData null.
		/// The query comes from m_htCultures and is null for pages that GetPages or PrepareForPage
		/// has not recorded. Exceptions become an alert that carries only the message.
		/// </summary>
		public override void GetTranslations(string culture, string page, ref Hashtable htData, ArrayList alData, 
			out Hashtable htProccesedData, bool? bTranslating = default(bool?))
		{
			htProccesedData = null;

			if(page == null || page.Trim() == "") return;

			try
			{
				PageQuery query	= m_htCultures[page] as PageQuery;
				CultureInfo ci	= new CultureInfo(culture);

				// A null bTranslating reads all page items; true and false choose the translating
				// and not-translating reads.
				if(!bTranslating.HasValue)
					htData				= m_Storage.GetPageItems(query, ci.LCID, out htProccesedData);
				else if(bTranslating == true)
					htData				= m_Storage.GetPageItemsTranslating(query, ci.LCID, out htProccesedData);
				else htData				= m_Storage.GetPageItemsNotTranslating(query, ci.LCID, out htProccesedData);

				if(alData != null) alData.Clear();
				TransactionMode atm = TransactionMode.None;

				// The appSetting must equal "atomic" or "reversible" exactly, case included; any
				// other value or no setting leaves None.
				if(ConfigurationManager.AppSettings["default_resitem_transaction_mode"] != null)
				{
					if(ConfigurationManager.AppSettings["default_resitem_transaction_mode"] == "atomic")
						atm = TransactionMode.Atomic;
					else if(ConfigurationManager.AppSettings["default_resitem_transaction_mode"] == "reversible")
						atm = TransactionMode.Reversible;
				}

				// A table value is a TextItem, a DataItem, which is skipped, or an ArrayList of
				// overflow TextItems. Each TextItem gets the transaction mode, and alData, when
				// given, gets a PageEntry keyed by the table key.
				foreach(DictionaryEntry de in htData)
				{
					if(de.Value is TextItem)
					{
						TextItem me						= de.Value as TextItem;
						((ResourceItem)me).TransactionMode	= atm;
						if(alData != null)
						{
							PageEntry rar					= new PageEntry();
							rar.Key							= de.Key as string;
							rar.Value						= me;
							alData.Add(rar);
							// Sorting after every single add keeps alData ordered at each step;
							// overflow lists are sorted once after their items are added.
							alData.Sort();
						}
					}
					else
					{
						if(de.Value is DataItem) continue;

						ArrayList alOverflow = de.Value as ArrayList;
										
						foreach(object o in alOverflow)
						{
							TextItem me						= (TextItem)o;
							((ResourceItem)me).TransactionMode	= atm;
							if(alData != null)
							{
								PageEntry rar					= new PageEntry();
								rar.Key							= de.Key as string;
								rar.Value						= me;
								alData.Add(rar);
							}
						}

						if(alData != null) alData.Sort();
					}
				}
			}
			catch(Exception ex)
			{
				ImportMessage m		= new ImportMessage();
				m.Description		= ex.Message;
				m_vProcessedData.Add(m);
			}
		}

		public override void CheckItem(long id, bool bChecked, out ImportMessage errVal)
		{
			m_Storage.CheckItem(id, bChecked, out errVal);
		}

		public override void UpdateComment(long id, string Comment, bool bAppend)
		{
			m_Storage.UpdateComment(id, Comment, bAppend);
		}

		public override ItemHistory[] GetHistory(long id)
		{
			return m_Storage.GetHistory(id);
		}

		/// <summary>
		/// Collects changed items from the page table and saves them in batches through SaveTexts
		/// and SaveDataItems. The items are reset to clean only when no alert blocked the run, so
		/// after a failure they stay dirty and a retry can resend them.
		/// </summary>
		public override void ApplyPageItems(string culture, string page, Hashtable htData)
		{
			if(culture == null || culture.Trim() == null || htData == null) return;

			ArrayList alKeys			= new ArrayList();
			List<ResourceItem> list		= new List<ResourceItem>();
			m_vProcessedData.Clear();
			ImportMessage[] alerts;
			bool get = false;
			// A reusable one-element list, so a single TextItem or DataItem goes through the same
			// loop as an overflow ArrayList. The inner loop ends before it is cleared again.
			ArrayList alSingle			= new ArrayList();

			foreach(DictionaryEntry de in htData)
			{
				ArrayList alItems;
				if(de.Value is TextItem)
				{
					alSingle.Clear();
					alSingle.Add(de.Value as TextItem);
					alItems = alSingle;
				}
				else if(de.Value is DataItem)
				{
					alSingle.Clear();
					alSingle.Add(de.Value as DataItem);
					alItems = alSingle;
				}
				else alItems = de.Value as ArrayList;

				foreach(object o in alItems)
				{
					ResourceItem item = (ResourceItem)o;
					if(item is TextItem)
					{
						TextItem changes;
						// The change set from TryGetChanges and the item itself when IsModified
						// can both be added, so one item may add two entries and add its key
						// twice.
						if((item as TextItem).TryGetChanges(out changes))
						{
							list.Add(changes);
							alKeys.Add(de.Key as string);
						}
					}
					else if(item is DataItem)
					{
						DataItem changes;
						if((item as DataItem).TryGetChanges(out changes))
						{
							list.Add(changes);
							alKeys.Add(de.Key as string);
						}
					}
					if(item.IsModified)
					{
						list.Add(item);
						alKeys.Add(de.Key as string);
					}

					// Texts go to SaveTexts even when none are present; SaveDataItems is called
					// only when there is at least one DataItem. A blocking alert from either ends
					// both loops.
					if(list.Count >= BatchSize)
					{
						alerts = null;
						TextItem[] texts = list.Where(d => d is TextItem).Select(d => d as TextItem).ToArray();
						m_Storage.SaveTexts(texts, out alerts);
						if(alerts != null)
						{
							for(int i = 0; i < alerts.Length; i++)
							{
								m_vProcessedData.Add(alerts[i]);
								if(!get) get = alerts[i].Description != "";
							}
						}
						DataItem[] data = list.Where(d => d is DataItem).Select(d => d as DataItem).ToArray();
						if(data.Length > 0)
						{
							m_Storage.SaveDataItems(data, out alerts);
							if(alerts != null)
							{
								for(int i = 0; i < alerts.Length; i++)
								{
									m_vProcessedData.Add(alerts[i]);
									if(!get) get = alerts[i].Description != "";
								}
							}
						}
						list.Clear();
					}
					if(get) break;
				}
				if(get) break;
			}

			if(!get && list.Count > 0)
			{
				alerts = null;
				TextItem[] texts = list.Where(d => d is TextItem).Select(d => d as TextItem).ToArray();
				m_Storage.SaveTexts(texts, out alerts);
				if(alerts != null)
				{
					for(int i = 0; i < alerts.Length; i++)
					{
						m_vProcessedData.Add(alerts[i]);
						if(!get) get = alerts[i].Description != "";
					}
				}
				DataItem[] data = list.Where(d => d is DataItem).Select(d => d as DataItem).ToArray();
				if(data.Length > 0)
				{
					m_Storage.SaveDataItems(data, out alerts);
					if(alerts != null)
					{
						for(int i = 0; i < alerts.Length; i++)
						{
							m_vProcessedData.Add(alerts[i]);
							if(!get) get = alerts[i].Description != "";
						}
					}
				}
				list.Clear();
			}

			// Every collected key is reset, including keys whose item was only modified. A key
			// listed twice is reset twice, which changes nothing because each reset checks the
			// flags first.
			if(!get)
			{
				foreach(string key in alKeys)
				{
					if(htData[key] is TextItem)
					{
						ResetTextItem(htData[key] as TextItem);
					}
					else if(htData[key] is DataItem)
					{
						ResetDataItem(htData[key] as DataItem);
					}
					else
					{
						ArrayList alOverflow = htData[key] as ArrayList;
						foreach(object o in alOverflow)
						{
							ResourceItem item = (ResourceItem)o;
							if(item is TextItem) ResetTextItem(item as TextItem);
							else ResetDataItem(item as DataItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears IsDirty and calls ResetState only when the item is dirty, then clears IsModified.
		/// Children get the dirty reset only; their IsModified is left alone.
		/// </summary>
		void ResetTextItem(TextItem item)
		{
			if(((ResourceItem)item).IsDirty)
			{
				((ResourceItem)item).IsDirty = false;
				((ResourceItem)item).ResetState();
			}
			if(((ResourceItem)item).IsModified) ((ResourceItem)item).IsModified = false;
			if(item.Children != null)
			{
				foreach(ResourceChildItem child in item.Children)
				{
					if(((ResourceItem)child).IsDirty)
					{
						((ResourceItem)child).IsDirty = false;
						((ResourceItem)child).ResetState();
					}
				}
			}
		}

		/// <summary>
		/// Same steps as ResetTextItem, applied to a DataItem and its ResourceNode children.
		/// </summary>
		void ResetDataItem(DataItem item)
		{
			if(((ResourceItem)item).IsDirty)
			{
				((ResourceItem)item).IsDirty = false;
				((ResourceItem)item).ResetState();
			}
			if(((ResourceItem)item).IsModified) ((ResourceItem)item).IsModified = false;
			if(item.Children != null)
			{
				foreach(ResourceNode child in item.Children)
				{
					if(((ResourceItem)child).IsDirty)
					{
						((ResourceItem)child).IsDirty = false;
						((ResourceItem)child).ResetState();
					}
				}
			}
		}

		/// <summary>
		/// Derives CultureName from the item's LCID, for example 1031 gives "de-DE", and sets it
		/// before TryGetChanges is called. The item is saved only when it reports changes. A
		/// returned message becomes an alert; otherwise the item is reset to clean.
		/// </summary>
		public override void SetItemCulture(TextItem message)
		{
			CultureInfo ci = new CultureInfo(((ResourceItem)message).Lang);
			m_vProcessedData.Clear();
			((ResourceItem)message).CultureName = ci.Name;

			ImportMessage ma;
			TextItem changes;
			if(message.TryGetChanges(out changes))
			{
				m_Storage.SaveTextItem(changes, out ma);
				if(ma != null) m_vProcessedData.Add(ma);
				else ResetTextItem(message);
			}
		}

		/// <summary>
		/// Same flow as SetItemCulture, but for a DataItem through SaveDataItem.
		/// </summary>
		public override void SetDataCulture(DataItem message)
		{
			CultureInfo ci = new CultureInfo(((ResourceItem)message).Lang);
			m_vProcessedData.Clear();
			((ResourceItem)message).CultureName = ci.Name;

			ImportMessage ma;
			DataItem changes;
			if(message.TryGetChanges(out changes))
			{
				m_Storage.SaveDataItem(changes, out ma);
				if(ma != null) m_vProcessedData.Add(ma);
				else ResetDataItem(message);
			}
		}

		/// <summary>
		/// Writes message.Value under the byte form of its ID. IsModified is cleared only when the
		/// storage returned no message.
		/// </summary>
		public override void UpdateValue(ResourceItem message, string value)
		{
			m_vProcessedData.Clear();

			ImportMessage ma;
			byte[] id = ResourceIdHelper.ToBytes(message.ID);
			m_Storage.SetValue(id, message.Value, out ma);

			if(ma != null) m_vProcessedData.Add(ma);
			else message.IsModified = false;
		}

		public override string GetMemberText(ResourceItem Member)
		{
			return m_Storage.GetMemberText(Member);
		}
		
		public override string NormalizePage(string page)
		{
			return page;
		}

		/// <summary>
		/// The probe sets only Page and ID, no language.
		/// </summary>
		public override ResourceItem[] ListItems(string page, string strXmlId)
		{
			TextItem re = new TextItem();
			((ResourceItem)re).Page = page;
			((ResourceItem)re).ID = strXmlId;
			return m_Storage.GetItems(re);
		}

		/// <summary>
		/// Converts the culture name to an LCID and looks up the text by page, id and language.
		/// </summary>
		public override TextItem GetText(string culture, string page, string strXmlId)
		{
			CultureInfo ci = new CultureInfo(culture);
			TextItem re = new TextItem();
			((ResourceItem)re).Page = page;
			((ResourceItem)re).ID = strXmlId;
			((ResourceItem)re).Lang = ci.LCID;

			return m_Storage.GetText(re);
		}

		public override void SaveText(TextItem item)
		{
			m_Storage.SaveText(item);
		}

		public override ResourceItem GetData(string culture, string page, string strXmlId)
		{
			CultureInfo ci = new CultureInfo(culture);
			DataItem re = new DataItem();
			((ResourceItem)re).Page = page;
			((ResourceItem)re).ID = strXmlId;
			((ResourceItem)re).Lang = ci.LCID;

			return m_Storage.GetData(re);
		}

		public override void DeleteData(ResourceItem item)
		{
			m_Storage.RemoveData(item);
		}

		/// <summary>
		/// Returns false until the process cache exists. The .resources types look the name up in
		/// the page's own table, and every other type uses the flat cache, matching how Process
		/// fills it.
		/// </summary>
		public override bool ContainsKey(string strRuntimeName, string page)
		{
			if(m_htProcessCache == null) return false;
			if(StorageType != StorageTypes.DotNetResources && StorageType != StorageTypes.DotNetResourcesDll)
				return m_htProcessCache[strRuntimeName] != null;

			Hashtable ht = m_htProcessCache[page] as Hashtable;
			if(ht == null) return false;
			return ht[strRuntimeName] != null;
		}

		public override TextItem GetTextById(long lResourceElementID)
		{
			return m_Storage.FindText(lResourceElementID);
		}

		public override TextItem GetTextById(long lResourceElementID, long lCultureID)
		{
			return m_Storage.FindText(lResourceElementID, lCultureID);
		}

		/// <summary>
		/// Special items are written with true as the second argument, all others with false.
		/// </summary>
		public override void UpdateItem(ResourceItem message, string page, string strModifier)
		{
			m_vProcessedData.Clear();

			ImportMessage ma;
			if((message is TextItem && ((TextItem)message).Special) 
				|| (message is DataItem && ((DataItem)message).Special))
				m_Storage.WriteItem(message, true, out ma);
			else m_Storage.WriteItem(message, false, out ma);

			if(ma != null) m_vProcessedData.Add(ma);
		}

		public override decimal GetScore(long lResourceElementID)
		{
			return m_Storage.GetScore(lResourceElementID);
		}

		public override void SetScore(long lResourceElementID, decimal Score, string Comment, out ImportMessage errVal)
		{
			m_Storage.SetScore(lResourceElementID, Score, Comment, out errVal);
		}

		public override QualityReport[] GetQualityReports()
		{
			return m_Storage.GetQualityReports();
		}

		public override void SetFlags(long[] iDs, bool[] vals)
		{
			m_Storage.SetFlags(iDs, vals);
		}

		public override void SetFlag(long iD, bool val)
		{
			m_Storage.SetFlag(iD, val);
		}

		/// <summary>
		/// Clears messages and makes sure the cache exists. For the .resources types a per-page
		/// table is created on first use and passed instead of the whole cache. Messages the
		/// backend returns are appended.
		/// </summary>
		public override void Process(string page, System.Xml.XmlNode n, System.Text.RegularExpressions.Match m, int nPerformanceTempAutoInc, ArrayList alRemapedIds, string culture, ref string strWS, ref bool bDirty)
		{
			m_vProcessedData.Clear();
			if(m_htProcessCache == null) InitializeProcessCache();

			ImportMessage[] MA = null;
			if(StorageType == StorageTypes.DotNetResourcesDll || StorageType == StorageTypes.DotNetResources)
			{
				Hashtable h = m_htProcessCache[page] as Hashtable;
				if(h == null)
				{
					h = new Hashtable();
					m_htProcessCache[page] = h;
				}
				m_Storage.Process(page, m_strDefaultCulture, h, n, m, nPerformanceTempAutoInc, alRemapedIds, culture, ref strWS, ref bDirty, ref MA);
			}
			else m_Storage.Process(page, m_strDefaultCulture, m_htProcessCache, n, m, nPerformanceTempAutoInc, alRemapedIds, culture, ref strWS, ref bDirty, ref MA);
			if(MA != null && MA.Length > 0) m_vProcessedData.AddRange(MA);
		}

		/// <summary>
		/// Adds, as special items in the default culture, the CDATA text of each control/text and
		/// menu/text node under resource elements of type='class' whose guid is not yet stored. The
		/// check covers stored items only, so a guid repeated in the document is queued twice.
		/// </summary>
		public override void ImportXmlDocument(XmlDocument docRes, string page)
		{
			CultureInfo ci = new CultureInfo(m_strDefaultCulture);
			XmlNodeList class_resources = docRes.SelectNodes("//*[@type='class']/resource");
			ArrayList al		= new ArrayList();
			m_vProcessedData.Clear();
			ImportMessage[] MA;
			bool get = false;
			foreach(XmlNode class_resource in class_resources)
			{
				XmlNodeList class_controls = class_resource.SelectNodes(".//control/text");
				foreach(XmlNode class_control in class_controls)
				{
					string strXmlId	= class_control.Attributes["guid"].Value;
					// Stops at the first CDATA child once it is queued. If that id already exists,
					// later CDATA children are checked against the same id.
					foreach(XmlNode xmlText in class_control.ChildNodes)
					{
						if(xmlText.NodeType == XmlNodeType.CDATA)
						{
							if(!ItemExists(ci.LCID, page, strXmlId))
							{
								TextItem re		= new TextItem();
								((ResourceItem)re).ID		= strXmlId;
								((TextValue)re).Text		= xmlText.Value;
								((ResourceItem)re).Lang		= ci.LCID;
								re.Special					= true;
								((ResourceItem)re).Update	= false;
								al.Add(re);
								break;
							}
						}
					}
				}

				XmlNodeList class_menus = class_resource.SelectNodes(".//menu/text");
				foreach(XmlNode class_menu in class_menus)
				{
					string strXmlId	= class_menu.Attributes["guid"].Value;
					foreach(XmlNode xmlText in class_menu.ChildNodes)
					{
						if(xmlText.NodeType == XmlNodeType.CDATA)
						{
							if(!ItemExists(ci.LCID, page, strXmlId))
							{
								TextItem re		= new TextItem();
								((ResourceItem)re).ID		= strXmlId;
								((TextValue)re).Text		= xmlText.Value;
								((ResourceItem)re).Lang		= ci.LCID;
								re.Special					= true;
								((ResourceItem)re).Update	= false;
								al.Add(re);
								break;
							}
						}
					}
				}

				// Checked once per class resource after both passes, so a batch can exceed
				// BatchSize. A blocking alert stops the remaining class resources; the final save
				// below does not set get.
				if(al.Count >= BatchSize)
				{
					m_Storage.SaveTexts(al.ToArray(typeof(TextItem)) as TextItem[], out MA);
					if(MA != null)
					{
						foreach(ImportMessage mtmTmp in MA)
						{
							m_vProcessedData.Add(mtmTmp);
							if(!get) get = mtmTmp.Description != "";
						}
					}
					al.Clear();
					if(get) break;
				}
			}
			if(!get && al.Count > 0)
			{
				m_Storage.SaveTexts(al.ToArray(typeof(TextItem)) as TextItem[], out MA);
				if(MA != null)
				{
					foreach(ImportMessage mtmTmp in MA)
					{
						m_vProcessedData.Add(mtmTmp);
					}
				}
				al.Clear();
			}
		}

		public override bool CanEditPages()
		{
			return true;
		}

		/// <summary>
		/// Empties the process cache, then persists the backend if it is open.
		/// </summary>
		public override void ClearPageCache()
		{
			if(m_htProcessCache != null) m_htProcessCache.Clear();
			if(!m_bClosed && m_Storage != null) m_Storage.Persist();
		}

		/// <summary>
		/// Empties the process cache, then aborts pending backend work instead of persisting it.
		/// </summary>
		public override void AbortPending()
		{
			if(m_htProcessCache != null) m_htProcessCache.Clear();
			if(!m_bClosed && m_Storage != null) m_Storage.Abort();
		}

		public override bool IsPageAvailable(string page)
		{
			return true;
		}

		/// <summary>
		/// Trims trailing backslashes like the constructor and leaves the open storage alone.
		/// </summary>
		public override void SetBasePath(string strNewRoot)
		{
			m_strResourceRootPath	= strNewRoot.TrimEnd(new char[] { '\\' });
		}

		/// <summary>
		/// Closes the backend only when it is open and a key is recorded. It always marks the
		/// provider as closed and resets the previous type, so SaveStateOfStorageRoot does nothing
		/// until the next create or load.
		/// </summary>
		public override void Shutdown()
		{
			if(!m_bClosed && m_htLoadedStorageKeys.Count > 0)
			{
				m_Storage.Close();
				m_htLoadedStorageKeys.Clear();
			}

			m_nStorageTypeLast			= StorageTypes.Unknown;
			m_bClosed					= true;
		}

		/// <summary>
		/// Prints only while a backend is open; otherwise the call is silently ignored.
		/// </summary>
		public override void Print(string strTitle, string strContent)
		{
			if(!m_bClosed) m_Storage.Print(strTitle, strContent);
		}
	}
}
