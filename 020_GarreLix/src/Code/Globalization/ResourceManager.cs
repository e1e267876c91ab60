namespace GarreLix.Code.Globalization
{
	using System;
	using System.Collections;
	using System.Xml;
	using System.Web.Services.Protocols;

	using GarreLix.Resources.Shared;
	using GarreLix.Resources.Storage;

	/// <summary>
	/// Front of a translation resource store (ResourceProvider is the one in use): the state it
	/// shares with its subclasses, and the members they implement.
	/// </summary>
	public abstract class ResourceManager
	{
		/// <summary>
		/// Items are saved to the storage in batches of this size.
		/// </summary>
		public int BatchSize = 100;

		/// <summary>
		/// Raised by long imports and exports: section, message, total and percentage done.
		/// </summary>
		public event ProgressReportHandler ProgressChanged;

		protected StorageTypes		m_nStorageType			= StorageTypes.Unknown;
		protected string			m_strDefaultCulture		= null;
		protected string			m_strResourceRootPath	= "";
		protected int				m_iID					= -1;
		protected StorageResult		m_lastSavedStorageData	= null;

		/// <summary>
		/// The messages (ImportMessage) of the last operation; none when it went well.
		/// </summary>
		protected ArrayList			m_vProcessedData		= new ArrayList();

		public ImportMessage[] Messages
		{
			get { return m_vProcessedData.ToArray(typeof(ImportMessage)) as ImportMessage[]; }
		}

		protected void ReportProgress(string section, string message, decimal total, decimal percentage)
		{
			if(ProgressChanged != null) ProgressChanged(section, message, total, percentage);
		}

		public abstract event StorageChangedHandler StorageChanged;
		public abstract event ErrorRaisedHandler ErrorRaised;
		public abstract bool UpdateNeeded { get; set; }
		public abstract bool IsWritable { get; }
		public abstract bool SupportsSearch { get; }
		public abstract StorageTypes StorageType { get; set; }
		public abstract bool IsSavable { get; }
		public abstract string this[string key] { get; }
		public abstract bool IsFileBased { get; set; }
		public abstract long RangeStart { get; set; }
		public abstract long RangeEnd { get; set; }
		public abstract string[] FileExtensions { get; }
		public abstract bool IsLoaded { get; }
		public abstract string CurrentPageName { get; }
		public abstract void SetCultures(TargetDesc[] targets);
		public abstract string[] GetFileExtensions(StorageTypes st);
		public abstract void Configure(string config);
		public abstract StorageMetaInfo[] GetStorageTypes();
		public abstract void SetStorageRoot(string strRoot);
		public abstract void SetPreserveOrder(bool bPreserve);
		public abstract void ChangeStorageType(StorageTypes st);
		public abstract void CreateStorage(string strPIDPath);
		public abstract void CreateStorage(string strPIDPath, bool bClosed);
		public abstract void CreateStorage(string strPIDPath, StorageMetaInfo smInfo);
		public abstract void CreateStorage(string strPIDPath, bool bClosed, StorageMetaInfo smInfo);
		public abstract void ScheduleCompleteStorage(string strPIDPath);
		public abstract void LoadCompleteStorageForUpdate(string strPIDPath);
		public abstract void EnsureStorage(string strPIDPath);
		public abstract void ScheduleCompleteStorage(string strPIDPath, StorageMetaInfo smInfo);
		public abstract void LoadCompleteStorageForUpdate(string strPIDPath, StorageMetaInfo smInfo);
		public abstract void EnsureStorage(string strPIDPath, StorageMetaInfo smInfo);
		public abstract void DeletePage(string strPIDPath);
		public abstract void Commit(ResourceCriteria criteria);
		public abstract void AttachWebService(SoapHttpClientProtocol service);
		public abstract long[] GetAllIds();
		public abstract void Optimize(bool bFull);
		public abstract void Rebuild(bool Add);
		public abstract ItemLookup FindItem(ItemLookup item, out ImportMessage errVal);
		public abstract ItemLookup[] ListMissingItems(bool bAll, out bool bMore);
		public abstract void ImportItems(ItemLookup[] items, bool Append);
		public abstract void PrepareForPage(string page, string culture);
		public abstract void InitializeProcessCache();
		public abstract bool TryLoadPage(string page, string culture);
		public abstract LanguageStats[] GetTranslationStats();
		public abstract ItemReference[] GetItemReferences(bool bAll);
		public abstract void ReorderIds(long[] ids, long[] order);
		public abstract ItemReference[] GetItemReferences(bool bAll, bool bLinked);
		public abstract ItemReference[] GetItemsById(long id);
		public abstract string TransferItems(long id, bool Delete, ref ItemRef[] items, out LinkedItem[] linkedItems);
		public abstract LinkedItem[] GetLinkedItems(long id);
		public abstract long[] FilterIds(long[] ids, bool bInclude, ItemReference reference);
		public abstract void DeleteIds(long[] ids);
		public abstract bool ItemExists(string culture, string page, string strXmlId);
		public abstract bool ItemExists(int lcid, string page, string strXmlId);
		public abstract void ImportFrom(string strFileIO, StorageTypes stSource, int[] alLangsToUse, bool bUpdate);
		public abstract void ExportTo(string strRSID, StorageTypes stDestination, bool bCompressed, int[] alLangsToUse, ItemSource selectFilter, bool bUpdate);
		public abstract string[] GetPages(string culture, ItemSource cps, out ResultCode grs, bool? bTranslating = default(bool?));
		public abstract void GetTranslations(string page, ref Hashtable htData, ArrayList alData, out Hashtable htProccesedData, bool? bTranslating = default(bool?));
		public abstract void GetTranslations(string culture, string page, ref Hashtable htData, ArrayList alData, out Hashtable htProccesedData, bool? bTranslating = default(bool?));
		public abstract void CheckItem(long id, bool bChecked, out ImportMessage errVal);
		public abstract void UpdateComment(long id, string Comment, bool bAppend);
		public abstract ItemHistory[] GetHistory(long id);
		public abstract void ApplyPageItems(string culture, string page, Hashtable htData);
		public abstract void SetItemCulture(TextItem message);
		public abstract void SetDataCulture(DataItem message);
		public abstract void UpdateValue(ResourceItem message, string value);
		public abstract string GetMemberText(ResourceItem Member);
		public abstract string NormalizePage(string page);
		public abstract ResourceItem[] ListItems(string page, string strXmlId);
		public abstract TextItem GetText(string culture, string page, string strXmlId);
		public abstract void SaveText(TextItem item);
		public abstract ResourceItem GetData(string culture, string page, string strXmlId);
		public abstract void DeleteData(ResourceItem item);
		public abstract bool ContainsKey(string strRuntimeName, string page);
		public abstract TextItem GetTextById(long lResourceElementID);
		public abstract TextItem GetTextById(long lResourceElementID, long lCultureID);
		public abstract void UpdateItem(ResourceItem message, string page, string strModifier);
		public abstract decimal GetScore(long lResourceElementID);
		public abstract void SetScore(long lResourceElementID, decimal Score, string Comment, out ImportMessage errVal);
		public abstract QualityReport[] GetQualityReports();
		public abstract void SetFlags(long[] iDs, bool[] vals);
		public abstract void SetFlag(long iD, bool val);
		public abstract void Process(string page, System.Xml.XmlNode n, System.Text.RegularExpressions.Match m, int nPerformanceTempAutoInc, ArrayList alRemapedIds, string culture, ref string strWS, ref bool bDirty);
		public abstract void ImportXmlDocument(XmlDocument docRes, string page);
		public abstract bool CanEditPages();
		public abstract void ClearPageCache();
		public abstract void AbortPending();
		public abstract bool IsPageAvailable(string page);
		public abstract void SetBasePath(string strNewRoot);
		public abstract void Shutdown();
		public abstract void Print(string strTitle, string strContent);
	}
}
