/*
 * Declares the contracts for a localization layer: a page renderer, a much larger localization
 * store, and the delegate behind the store's ValueChanged event. ILocalizationStore repeats
 * IPageRenderer's Render, RenderAll and Process with identical signatures but does not inherit
 * from it, so a class must list both interfaces to be usable as either. The store combines status
 * properties and events, logging overloads, page-text reading and writing through Hashtables, and
 * item operations keyed by long ids. Its text-processing members hand results back through ref and
 * out parameters rather than return values.
 */
using System;
using System.Web.Services;
using System.Collections;
using GarreLix.Resources.Shared;
using GarreLix.Resources;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;
using GarreLix.Code.Transform;
using System.Text.RegularExpressions;

namespace GarreLix.Code.Globalization
{
    /// <summary>
    /// Rendering contract on its own; a store implementation can expose it by also declaring this
    /// interface, since the shared members match exactly.
    /// </summary>
    public interface IPageRenderer
    {
        void Render(string path, _778923108 layout, int[] languages, bool preview);
        void RenderAll(string folder, _778923108 layout, bool overwrite, int[] languages, GarreLix.Resources.Shared.IResourceCollection collection, bool preview);
        /// <summary>
        /// result and handled are passed by ref, so one call can both replace the matched text and
        /// mark the match as consumed; the caller keeps ownership of the errors list, which may
        /// gain entries.
        /// </summary>
        void Process(string page, XmlNode n, Match match, int index, System.Collections.ArrayList errors, string text, ref string result, ref bool handled);
    }

    public interface ILocalizationStore
    {
        /// <summary>
        /// ValueChanged uses the ValueChangedHandler declared at the end of this file, while
        /// ItemChanged and ItemAdded use the shared-namespace handlers that carry a
        /// GarreLixExceptionBase.
        /// </summary>
        event GarreLix.Code.Globalization.ValueChangedHandler ValueChanged;
        event GarreLix.Resources.Shared.ItemChangedHandler ItemChanged;
        event GarreLix.Resources.Shared.ItemAddedHandler ItemAdded;

        bool CanEdit { get; set; }
        bool IsActive { get; set; }
        GarreLix.Resources.Shared._611227034 CurrentResource { get; set; }
        long CurrentId { get; set; }
        long DefaultId { get; set; }
        string Label { get; set; }
        string Title { get; set; }
        /// <summary>
        /// These members have getters only, so callers can read but never assign them through this
        /// interface.
        /// </summary>
        bool HasChanges { get; }
        bool IsReady { get; }
        _778923108 Layout { get; set; }
        string[] Cultures { get; }
        bool IsLoaded { get; }
        string Source { get; }
        System.Collections.ArrayList Items { get; }
        string[] GetNames(_778923108 layout);
        void Refresh(bool enabled);
        void Load(string config);
        _613893860[] GetEntries();
        void AddCultures(_1639701158[] cultures);
        void Unregister(string name);
        void Reset(bool full);
        /// <summary>
        /// Besides the array, the out flag reports whether anything changed; force is a
        /// caller-supplied switch, and the interface does not define what it does.
        /// </summary>
        GarreLix.Resources.Shared._1677926912[] Fetch(bool force, out bool changed);
        void Import(GarreLix.Resources.Shared._1677926912[] items, bool Append);
        void Apply(_778923108 layout);
        void Info(string text);
        /// <summary>
        /// Info has four overloads covering every mix of the optional show flag and entry; Warning
        /// and Error offer only the plain and entry-bearing forms.
        /// </summary>
        void Info(string text, bool show);
        void Info(string text, _613893860 entry);
        void Info(string text, bool show, _613893860 entry);
        void Warning(string text);
        void Warning(string text, _613893860 entry);
        void Error(string text);
        void Error(string text, _613893860 entry);
        void Localize(string source, bool overwrite, string culture);
        void Find(string text);
        void Register(string name, string culture);
        void BindClient(SoapHttpClientProtocol client);
        void Flush();
        bool Exists(string name, string culture);
        void Render(string path, _778923108 layout, int[] languages, bool preview);
        void RenderAll(string folder, _778923108 layout, bool overwrite, int[] languages, GarreLix.Resources.Shared.IResourceCollection collection, bool preview);
        _1050230906[] GetDetails();
        /// <summary>
        /// Page lookup by culture name or by numeric LCID; both take page before key, the reverse
        /// of IResourceService.HasPage, which takes key before page.
        /// </summary>
        bool HasPage(string culture, string page, string key);
        bool HasPage(int lcid, string page, string key);
        void Process(string page, XmlNode n, Match match, int index, System.Collections.ArrayList errors, string text, ref string result, ref bool handled);
        void Transform(XmlDocument doc, string page);
        bool Validate();
        void Compact();
        void Optimize();

        bool IsPublished(string page);

        /// <summary>
        /// status reports the ImportStatus outcome next to the returned names; cached is a nullable
        /// flag that defaults to null when omitted, a third state distinct from true and false.
        /// </summary>
        string[] Lookup(string culture, GarreLix.Resources.Shared.IResourceCollection collection, out GarreLix.Resources.Shared.ImportStatus status, bool? cached = null);

        /// <summary>
        /// values is passed by ref, so an implementation may replace the Hashtable instance and
        /// callers must reread their variable afterwards; entries not found come back in the out
        /// missing table. The second overload adds an explicit culture first.
        /// </summary>
        void Fill(string page, ref Hashtable values, System.Collections.ArrayList keys, out Hashtable missing, bool? cached = null);
        void Fill(string culture, string page, ref Hashtable values, System.Collections.ArrayList keys, out Hashtable missing, bool? cached = null);

        void Write(GarreLix.Resources.Shared._1033699255 item, string page, string key);
        void Store(string culture, string page, Hashtable values);
        void Update(GarreLix.Resources.Shared._958291466 item);
        void Insert(GarreLix.Resources.Shared._881260795 block);
        void Rename(GarreLix.Resources.Shared._1033699255 item, string newName);

        GarreLix.Resources.Shared._1033699255[] ListItems(string name, string filter);
        GarreLix.Resources.Shared._958291466 GetItem(string culture, string page, string filter);
        GarreLix.Resources.Shared._1033699255 LoadItem(string culture, string page, string filter);

        void AddItem(GarreLix.Resources.Shared._1033699255 item);
        void AppendText(GarreLix.Resources.Shared._958291466 item);
        string GetPath(string page);

        void Discard(string name);

        void Shutdown();

        long[] GetIds();

        void SetTracking(bool Add);

        void SetOptions(__80412626 options);
        /// <summary>
        /// The converted item is the return value, and the separate out result carries status.
        /// </summary>
        GarreLix.Resources.Shared._1677926912 Convert(GarreLix.Resources.Shared._1677926912 item, out __866270924 result);
        GarreLix.Resources.Shared._1285904013[] Query(bool current);
        void ReplaceIds(long[] oldIds, long[] newIds);
        GarreLix.Resources.Shared._1285904013[] GetByKey(long id);
        GarreLix.Resources.Shared._1285904013[] Query(bool current, bool archived);
        /// <summary>
        /// fields is ref, so it is both input and possibly replaced output, while attachments is
        /// out only and always assigned by the implementation.
        /// </summary>
        string Export(long id, bool Delete, ref GarreLix.Resources.Shared.__1682275489[] fields, out GarreLix.Resources.Shared._1183310081[] attachments);
        GarreLix.Resources.Shared._1183310081[] GetAttachments(long id);
        GarreLix.Resources.Shared.__1821074988 GetMetadata(long id);
        /// <summary>
        /// exclude selects whether ids matching criteria are kept or dropped from the returned
        /// subset.
        /// </summary>
        long[] Filter(long[] ids, bool exclude, GarreLix.Resources.Shared._1285904013 criteria);
        void DeleteIds(long[] ids);
        /// <summary>
        /// One overload takes no revision argument, the other names a specific revision of the same
        /// item.
        /// </summary>
        GarreLix.Resources.Shared._958291466 GetRevision(long itemId);
        GarreLix.Resources.Shared._958291466 GetRevision(long itemId, long revision);
        void Restore(long itemId, bool force, out __866270924 result);
        void Annotate(long itemId, string Comment, bool isPrivate);
        GarreLix.Resources.Shared._678866285[] GetComments(long itemId);
        void Rate(long itemId, decimal Score, string Comment, out __866270924 result);
        GarreLix.Resources.Shared.__1360314013[] GetStatistics();
        void SetFlags(long[] itemIds, bool[] enabled);
        void SetActive(long itemId, bool enabled);
        decimal GetScore(long itemId);

        void Forget(string name);
        string GetDisplayName(GarreLix.Resources.Shared._1033699255 Member);

        void Print(string title, string text);
        bool Contains(string text, string page);
    }

    /// <summary>
    /// Carries the key and label plus the old and new decimal values, so handlers can compute the
    /// delta, for example 2.5 to 4.0 gives 1.5.
    /// </summary>
    public delegate void ValueChangedHandler(string key, string label, decimal oldValue, decimal newValue);
}
