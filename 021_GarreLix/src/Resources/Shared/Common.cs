/*
 * Holds shared contracts for the resource layer: event delegates, an audit-record shape, several
 * enums, a text parser, a broad resource service and a cursor-style resource collection.
 * AccessFlags, ValidationFlags and PermissionFlags use power-of-two values so members can be
 * combined with bitwise OR. IResourceService overlaps heavily with ILocalizationStore but differs
 * in detail, for example Reset and SetTracking here return an out result and AddCultures takes
 * CultureInfo values. Most write operations report status through out parameters, a single value
 * for one item and an array for batches.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Text.RegularExpressions;
using GarreLix.Resources.Shared;
using GarreLix.Resources;
using GarreLix.Code;
using System.Web.Services;
using System.Xml;
using GarreLix.Code.Transform;
using GarreLix.Code.Globalization;
using System.Web.Services.Protocols;

namespace GarreLix.Resources.Shared
{
    public delegate void StateChangedHandler(__1293179894 source, bool changed);
    /// <summary>
    /// Both handlers take a GarreLixExceptionBase; ILocalizationStore's ItemAdded and ItemChanged
    /// events are typed by them.
    /// </summary>
    public delegate void ItemAddedHandler(GarreLixExceptionBase error);
    public delegate void ItemChangedHandler(GarreLixExceptionBase error);

    public interface IAuditRecord
    {
        long Id { get; set; }

        _890932001 Kind { get; set; }

        DateTime Timestamp { get; set; }

        string UserName { get; set; }
        string Message { get; set; }
    }

    public enum ChangeKind
    {
        TextChanged,
        Added,
        Renamed,
        Deleted
    }

    /// <summary>
    /// Numbering skips zero, so default(ResourceKind), which is 0, matches no named member; code
    /// casting stored integers must handle 0 as well as -1.
    /// </summary>
    public enum ResourceKind
    {
        Unknown = -1,
        Page = 1,
        Item = 2,
        Block = 3,
        Dictionary = 4
    }

    /// <summary>
    /// Returned through the out status of ILocalizationStore.Lookup and directly by
    /// IResourceService.GetStatus.
    /// </summary>
    public enum ImportStatus
    {
        OK,
        Empty,
        Partial,
        Failed
    }

    public enum SearchScope
    {
        Current,
        Archived,
        Both
    }

    /// <summary>
    /// Values combine bitwise: Read|Write is 3 and all four rights together are 15, with None as
    /// the empty set.
    /// </summary>
    public enum AccessFlags
    {
        None = 0,
        Read = 1,
        Write = 2,
        Delete = 4,
        Admin = 8,
    }

    public enum FilterMode
    {
        All,
        Published,
        Draft,
        Query,
    }

    /// <summary>
    /// Ten separate bits from View (1) to Administer (512), so every permission together is 1023;
    /// there is no zero member, so an empty set has no name.
    /// </summary>
    public enum PermissionFlags
    {
        View = 1,

        Edit = 2,

        Create = 4,

        Remove = 8,

        Publish = 16,

        Translate = 32,

        Review = 64,

        Approve = 128,

        Export = 256,

        Administer = 512
    }

    public enum ContentState
    {
        Null,
        Loaded,
        Modified,
        Saved
    }

    /// <summary>
    /// Checks combine bitwise, for example Required|Numeric is 5.
    /// </summary>
    public enum ValidationFlags
    {
        None = 0,
        Required = 1,
        Unique = 2,
        Numeric = 4,
        Length = 8
    }

    public enum EditMode
    {
        None,
        Text,
        Binary
    }

    /// <summary>
    /// Used as the direction argument of IResourceCollection.Slice.
    /// </summary>
    public enum MoveDirection
    {
        None,
        Up,
        Left,
        Right,
        Down,
        Home
    }

    /// <summary>
    /// ForKind returns a parser for a given ResourceKind; TryParse reports the match position
    /// through its out parameter.
    /// </summary>
    public interface ITextParser
    {
        bool TryParse(string text, string pattern, out int position);
        ITextParser ForKind(ResourceKind type);
        __991595242[] GetTokens();

        string Replace(string Source, string From, string To);

        string Replace(string Source, int mode);
    }

    /// <summary>
    /// Backend service contract; most writes report status through an out __866270924, or an array
    /// of them for batch methods.
    /// </summary>
    public interface IResourceService
    {
        bool IsActive { get; set; }
        bool IsBusy { get; }
        bool HasChanges { get; }
        bool IsReady { get; }
        string[] Cultures { get; }
        void AddCultures(CultureInfo[] cultures);
        void Unregister(string name);
        _611227034 Open(string name);
        void SetOptions(__80412626 options);
        _611227034 Find(string name);
        void BindClient(SoapHttpClientProtocol client);
        void Import(_1677926912[] items, bool Append);
        _1677926912 Convert(_1677926912 item, out __866270924 result);
        _1677926912[] Fetch(bool force, out bool changed);
        long[] GetIds();
        void Reset(bool full, out __866270924 result);
        void SetTracking(bool Add, out __866270924 result);
        void SetLanguages(int[] languages);
        _1050230906[] GetDetails();
        _1285904013[] Query(bool current, bool archived);
        void ReplaceIds(long[] oldIds, long[] newIds);
        _1285904013[] GetByKey(long id);
        string Export(long id, bool Delete, ref __1682275489[] fields, out _1183310081[] attachments);
        _1183310081[] GetAttachments(long id);
        __1821074988 GetMetadata(long id);
        long[] Filter(long[] ids, bool exclude, _1285904013 criteria);
        void DeleteIds(long[] ids);
        ImportStatus GetStatus(IResourceCollection collection);
        /// <summary>
        /// The bool return signals success, with resource and name valid only then; cached follows
        /// the same nullable default as the store's lookups.
        /// </summary>
        bool TryGetItem(int index, out _401201000 resource, out string name, bool? cached = null);
        _401201000 GetResult(string name, int lcid, out __866270924 result);
        /// <summary>
        /// Parameter order is lcid, key, page; ILocalizationStore.HasPage takes page before key, so
        /// arguments must be swapped when forwarding.
        /// </summary>
        bool HasPage(int lcid, string key, string page);
        int ResolveLcid(int lcid);
        _1033699255 LoadBinary(out byte[] key);
        _1033699255 LoadBinaryAlt(out byte[] key);
        _958291466 GetText(_1033699255 item);
        void AppendText(_958291466 item);
        _1033699255 GetData(_1033699255 item);
        void SetData(_1033699255 item);

        _958291466 GetRevision(long itemId);
        _958291466 GetRevision(long itemId, long revision);
        /// <summary>
        /// Each read kind comes in two overloads, with and without an explicit lcid, and returns
        /// found values while reporting absent keys in the out missing table.
        /// </summary>
        Hashtable ReadTexts(_401201000 resource, out Hashtable missing);
        Hashtable ReadTexts(_401201000 resource, int lcid, out Hashtable missing);
        Hashtable ReadValues(_401201000 resource, out Hashtable missing);
        Hashtable ReadValues(_401201000 resource, int lcid, out Hashtable missing);
        Hashtable ReadDefaults(_401201000 resource, out Hashtable missing);
        Hashtable ReadDefaults(_401201000 resource, int lcid, out Hashtable missing);

        _1033699255[] GetChildren(_1033699255 item);
        int GetHash(byte[] guid);
        void Restore(long itemId, bool force, out __866270924 result);
        decimal GetScore(long itemId);
        void Annotate(long itemId, string Comment, bool isPrivate);
        _678866285[] GetComments(long itemId);
        void SetActive(long itemId, bool enabled);
        void Initialize();

        /// <summary>
        /// Extends the renderer's Process with a culture and a values table, and adds an out
        /// results array for per-step status.
        /// </summary>
        void Process(string page, string culture, System.Collections.Hashtable values, System.Xml.XmlNode n, System.Text.RegularExpressions.Match match, int index, System.Collections.ArrayList errors, string text, ref string result, ref bool handled, out __866270924[] results);

        /// <summary>
        /// Singular writers return one out result; plural writers taking arrays return an out
        /// results array.
        /// </summary>
        void WriteItem(_958291466 entry, out __866270924 result);
        void WriteBlock(_958291466[] block, out __866270924[] results);
        void WriteRecord(byte[] guid, int lcid, long key, _1033699255 item, out __866270924 result);
        void WriteBlockItem(__786581905 entry, out __866270924 result);
        void WriteBlocks(_881260795[] block, out __866270924[] results);
        void WriteEntry(_958291466 entry, out __866270924 result);
        void WriteEntries(_1033699255[] block, out __866270924[] results);

        void WriteKey(byte[] guid, string value, out __866270924 result);

        string GetDisplayName(_1033699255 Member);

        void UpdateItem(_1033699255 item, bool overwrite, out __866270924 result);
        void Rate(long itemId, decimal Score, string Comment, out __866270924 result);
        void SetFlags(long[] itemIds, bool[] enabled);
        __1360314013[] GetStatistics();
        /// <summary>
        /// Commit and Abort form a pair for ending pending work either way.
        /// </summary>
        void Commit();

        void Abort();

        void Print(string title, string text);
    }

    /// <summary>
    /// Cursor over resource ids: Current is the position, MoveFirst and MoveLast jump to the ends,
    /// and Count returns a long.
    /// </summary>
    public interface IResourceCollection
    {
        string ShortName { get; }
        string Description { get; }
        FilterMode Mode { get; }
        string Filter { get; set; }
        __1945185883 Current { get; }
        __1945185883 MoveFirst();
        __1945185883 MoveLast();
        /// <summary>
        /// resid is ref, so the caller's position is advanced in place; wrap selects whether moving
        /// past the end may wrap.
        /// </summary>
        bool MoveNext(ref __1945185883 resid, bool wrap);
        bool Contains(__1945185883 resid);
        bool TryMovePrevious(out __1945185883 resid);
        bool TryMoveNext(out __1945185883 resid);
        long Count();
        /// <summary>
        /// Combines this collection with another in the given MoveDirection and returns a new
        /// collection.
        /// </summary>
        IResourceCollection Slice(IResourceCollection other, MoveDirection direction);
        IResourceCollection Next();
    }
}
