/*
 * Declares the contracts shared by the globalization code: an enumeration of resource store kinds,
 * a progress callback signature, a narrow processor interface and a broad localizer interface.
 * Nothing here runs; behavior, state and any required call order belong to the implementing
 * classes. The localizer interface repeats the processor's SaveAs, SaveResourceAs and Process
 * signatures without inheriting from it, so one class can implement both and satisfy each pair
 * with a single public method.
 */
using System;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections;
using GarreLix.Resources.Shared;

namespace GarreLix.Code.Globalization
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members does not change the
    /// numbers of existing ones; Unknown sits below zero and External is set far above the
    /// consecutive 0 to 7 range, leaving 8 to 9999 unassigned.
    /// </summary>
    public enum ResourceStoreKind
    {
        Unknown = -1,
        BplusTree = 0,
        WebMultiUser = 1,
        UniResLite = 2,
        DotNetFileRes = 3,
        DotNetDllRes = 4,
        DotNetFileResX = 5,
        DotNetDllResX = 6,
        Xml = 7,
        External = 10000
    }

    /// <summary>
    /// current and total are decimal rather than integer, so a handler dividing one by the other
    /// gets an exact fraction; decimal division by a zero total throws DivideByZeroException, so a
    /// handler must check total before dividing.
    /// </summary>
    public delegate void ProgressReportHandler(string section, string message, decimal current, decimal total);

    public interface IResourceProcessor
    {
        void SaveAs(string Filename, ResourceStoreKind Type, int[] timeout, bool Overwrite);
        void SaveResourceAs(string Filename, ResourceStoreKind Type, bool Append, int[] timeout, IRecordSet Resource, bool Overwrite);

        /// <summary>
        /// lang and dirty are passed by ref, so whatever an implementation assigns to them is
        /// visible in the caller's variables after the call returns; callers must pass initialized
        /// variables, as C# requires for ref arguments.
        /// </summary>
        void Process(string page , XmlNode n , Match exp , int idx , ArrayList nm , string culture , ref string lang , ref bool dirty );
    }

    /// <summary>
    /// Properties declared with only a getter cannot be assigned through this interface, even when
    /// an implementing class adds a setter of its own.
    /// </summary>
    public interface ILocalizer
    {
        bool IsEnabled
        {
            get;
            set;
        }
        bool AddGuiGuid
        {
            get;
            set;
        }
        bool DefaultResourceRightToLeft
        {
            get;
        }

        bool DefaultResourceDropDownHasAddGuiGuid
        {
            get;
        }
        long DefaultResourceNumberOfItems
        {
            get;
            set;
        }
        long DefaultResourceMaxId
        {
            get;
            set;
        }
        string DefaultResourceUsageAgreement
        {
            get;
            set;
        }
        string DefaultResourceContact
        {
            get;
            set;
        }
        ResourceStoreKind ResourceSource
        {
            get; set;
        }
        string[] AvailableCultures
        {
            get;
        }
        bool IsLoaded
        {
            get;
        }
        string Version
        {
            get;
        }

        event ProgressReportHandler ProgressChanged;
        event ItemChangedHandler ResourceFileChanged;
        event ItemSavedHandler FilterChanged;


        SearchCriteria Source
        {
            get;
            set;
        }
        ArrayList Sections
        {
            get;
        }
        string[] GetCulturesInResourceFile(ResourceStoreKind Type);

        void SetFilterToOverride(bool set);
        void SetConfiguration(string config);
        LanguageSettings[] _RestoreOverride();
        void _RestoreFilter(CultureEntry[] filter);
        void SetCommentFilter(string comment);
        void RestoreOverride(bool LoadSavedCopy);

        /// <summary>
        /// Override is an out parameter, so every implementation must assign it before returning,
        /// alongside the returned array.
        /// </summary>
        Project[] GetOverride(bool Current, out bool Override);
        void SetOverride(Project[] res, bool Append);
        void SetSource(ResourceStoreKind _Source);
        /// <summary>
        /// The four LoadFile overloads differ only in whether the caller supplies the read-only
        /// flag, the language settings, or both; overload resolution picks by argument count and
        /// types.
        /// </summary>
        void LoadFile(string FileName);
        void LoadFile(string FileName, bool RO);
        void LoadFile(string FileName, LanguageSettings res);
        void LoadFile(string FileName, bool RO, LanguageSettings res);
        void OverrideFile(string FileName);
        void OverrideFile(string FileName, LanguageSettings res);
        void AppendFile(string FileName);
        void AppendFile(string FileName, LanguageSettings res);
        void UseCulture(string pathname , bool MergeWithPreviousCulture, string culture);
        void ReloadFile(string FileName);
        void ReloadCulture(string __FileName, string culture);
        void LoadWebInstance(SoapHttpClientProtocol _WebMultiUser);
        void UnloadFile();
        bool FileLoaded(string __FileName, string culture);
        void SaveAs(string Filename, ResourceStoreKind Type, int[] timeout, bool Overwrite);
        void SaveResourceAs(string Filename, ResourceStoreKind Type, bool Append, int[] timeout, IRecordSet Resource, bool Overwrite);
        AccessRecord[] GetClipBoard();
        bool IsCodeBasedUsage(string culture, string page, string code);
        bool IsCodeBasedUsage(int lcid, string page, string code);

        void Process(string page , XmlNode n , Match exp , int idx , ArrayList nm , string culture , ref string lang , ref bool dirty );

        void TestDuplicateIds(XmlDocument doc, string page);

        bool Loaded();
        void CloseWebResource();
        void FillCbxAreaWithResources();
        bool HasNoComment(string page);

        /// <summary>
        /// strict is an optional nullable bool defaulting to null; a caller going through this
        /// interface gets the default from this declaration, so omitting it passes null, a third
        /// value distinct from true and false.
        /// </summary>
        string[] GetUnfiltered(string culture, IRecordSet resource, out ValidationResult status, bool? strict=null);
        /// <summary>
        /// trans is ref and may come back as a different Hashtable instance, while nonpage is out
        /// and must be assigned by the implementation on every normal return.
        /// </summary>
        void GetPage(string page, ref Hashtable trans, ArrayList p, out Hashtable nonpage, bool? strict=null);
        void GetPage(string culture, string page, ref Hashtable trans, ArrayList p, out Hashtable nonpage, bool? strict=null);

        void WColAddItem(ContentBase item, string page, string item_name);
        void SetResource(string culture, string page, Hashtable trans);
        void SetGlobal(TextItemSet Items);
        void SetLocal(MediaCollection _Items);
        void SetItemType(ContentBase item, string ContentType);
        ContentBase[] ListItems(string culture, string page);
        TextItemSet GetItems(string culture, string page, string item);
        ContentBase GetAndLoadItem(string culture, string page, string item);
        void AddItem(ContentBase item);
        void AddItems(TextItemSet item);
        string GetItemSQL(string page);
        void Restart(string lang);
        void Shutdown();

        long[] GetSelection();
        void Selection(bool Add);
        void SetSelection(MessageContent sel);
        Project GetSelectedResource(Project item, out SortEntry _Ex);

        DirectMessage[] OverridePoints(bool bk);

        void RestoreOverridePoints(long[] points, long[] bkpoints);

        DirectMessage[] Resolutions(long Id);

        DirectMessage[] OverridePoints(bool bk, bool All);

        /// <summary>
        /// p is ref, so it enters with a value and may leave with a different array, while r is out
        /// and is assigned by the implementation on every normal return.
        /// </summary>
        string GetResolutionComment(long ResolutionId, bool Delete, ref ReadOnlyActivity[] p, out UserLink[] r);

        UserLink[] GetResolutionPoints(long ResolutionId);

        MessageBundle GetResolutionSelection(long ResolutionId);

        long[] GetResolutionIds(long[] ResolutionIds, bool Add, DirectMessage r);

        void RestoreResolution(long[] ResolutionIds);

        TextItemSet ItemFromPoint(long resolId);

        TextItemSet ItemFromPoint(long Id, long resId);

        void RestorePoint(long Id, bool Delete, out SortEntry _Ex);

        void LoadPointComment(long Id, string Comment, bool Alternate);

        Invitation[] GetResolution(long Id);

        void LoadResolutionComment(long Id, decimal Score, string Comment, out SortEntry _Ex);

        AuditEntry[] GetCompleted();

        void ResolutionToggle(long[] Id, bool[] fold);

        void ResolutionAddRemove(long Id, bool fold);

        decimal GetResolutionScore(long Id);

        void PrintPage(string PageTitle);
        string GetTxtBoxForComment(ContentBase Member);
        void Print(string type, string msg);
	bool IsCodeFound (string Code, string page);
    }
}
