/*
 * Describes one level of a filter query over CacheItem entities, or over FileRecord25 entities
 * when FileSystemSyncView.IsInitialized is false. The constructor fills a token list with text
 * fields, numeric fields parsed through ValueResolver callbacks, a nullable date and four
 * reference prefixes. Grammar returns that list or a shorter one, according to the pending-token
 * state held by the base class. IsKnownOperator recognises the dotted prefixes, and FindOperator
 * lazily creates and keeps one nested filter per prefix, including another EntryFilter for
 * UpperRef. CompileNode emits a LINQ expression through the first nested filter present, otherwise
 * through First.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class EntryFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode
    {
        /// <summary>
        /// Parameterless form used by CreateNode and CreateChild. It builds a non-detached node, so
        /// the "(" and "!" entries are offered.
        /// </summary>
        public EntryFilter()
            : this(false)
        {
        }

        /// <summary>
        /// Full token list, built once in the constructor. Grammar hands out this same instance
        /// whenever no token is pending.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;

        /// <summary>
        /// Entity type this node filters, fixed at construction: CacheItem when the sync view is
        /// initialised, FileRecord25 otherwise.
        /// </summary>
        protected System.Type EntityType = null;

        /// <summary>
        /// Fills both token lists in a fixed sequence. Each field gets a descriptor whose
        /// ContainingNode is this node, and that descriptor is wrapped in a FieldDescriptor pairing
        /// a member name with the token text. Each descriptor repeats the IsInitialized test, so
        /// its entity type is picked the same way as EntityType. Detached nodes, which FindOperator
        /// creates for prefixes, skip "(" and "!". No nested filter is built here, which is what
        /// lets UpperRef name EntryFilter itself without endless construction.
        /// </summary>
        public EntryFilter(bool isDetached)
        {
            this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem);
            else
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25);
            // vld, item, item0 and item2 are reused for several entries. Each Add has already
            // stored the previous instance, so reassigning these locals does not disturb earlier
            // entries.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor vld = default(GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor);
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 item;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(string), "_1416302395", "EntryID", false, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(string), "_1416302395", "EntryID", false, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1416302395", "EntryID", item));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(string), "_1537474387", "DisplayLabel", false, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(string), "_1537474387", "DisplayLabel", false, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1537474387", "DisplayLabel", item));
            this.grammarItems.Add(vld);
            // DisplayOrder is a non-nullable int read with int.Parse, so "12" resolves to 12. Text
            // that is not a whole number, such as "abc", a value outside the int range, or null
            // throws instead of yielding a value. The nullable numeric fields further down use
            // TryParse instead.
            GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode item0;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(int), "__2045281002", "DisplayOrder", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => int.Parse(v))));
            else
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(int), "__2045281002", "DisplayOrder", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => int.Parse(v))));
            item0.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__2045281002", "DisplayOrder", item0));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(string), "_860114865", "EntryLabel", false, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(string), "_860114865", "EntryLabel", false, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_860114865", "EntryLabel", item));
            this.grammarItems.Add(vld);
            // LastVisit is a nullable DateTime built as a FieldCondition, which receives
            // DateTimeKind.Utc as an extra argument alongside its two flags.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition item1;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item1 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(System.Nullable<DateTime>), "_380215588", "LastVisit", true, true, System.DateTimeKind.Utc));
            else
                item1 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(System.Nullable<DateTime>), "_380215588", "LastVisit", true, true, System.DateTimeKind.Utc));
            item1.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_380215588", "LastVisit", item1));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(string), "_1800041906", "SchemaUri", true, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(string), "_1800041906", "SchemaUri", true, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1800041906", "SchemaUri", item));
            this.grammarItems.Add(vld);
            // Score is a nullable double whose resolver returns null instead of throwing when
            // TryParse fails: "abc" or an empty string yields null, while "2" yields 2.0. TryParse
            // without a culture argument uses the current culture, so whether "2.5" or "2,5"
            // parses depends on the machine's settings. Score is the only entry whose member name
            // equals its token text.
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(System.Nullable<double>), "Score", "Score", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                double test;
                                if(double.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            else
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(System.Nullable<double>), "Score", "Score", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                double test;
                                if(double.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            item0.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("Score", "Score", item0));
            this.grammarItems.Add(vld);
            // TimeOfStay and TotalBytes share one resolver shape for nullable long. "4096" gives
            // 4096, while "4.5", "abc" or a value beyond the long range gives null, because
            // TryParse reports failure rather than throwing.
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(System.Nullable<long>), "_2055796050", "TimeOfStay", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                long test;
                                if(long.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            else
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(System.Nullable<long>), "_2055796050", "TimeOfStay", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                long test;
                                if(long.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            item0.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_2055796050", "TimeOfStay", item0));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(System.Nullable<long>), "_1368088964", "TotalBytes", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                long test;
                                if(long.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            else
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(System.Nullable<long>), "_1368088964", "TotalBytes", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver((string v) => {
                                long test;
                                if(long.TryParse(v, out test))
                                    return test;
                                return null;
                            })));
            item0.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1368088964", "TotalBytes", item0));
            this.grammarItems.Add(vld);
            // From here on, each reference appears twice. The dotted prefix has no descriptor and
            // is handled by IsKnownOperator and FindOperator. The undotted PropertyExpression
            // entry has a target type that switches with the entity type, for example
            // CategoryRecord for CacheItem and CategoryLegacyRecord for FileRecord25.
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1065859392", "EntryCategoryRef.", null));
            this.grammarItems.Add(vld);
            GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression item2;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), "_1759530107", "EntryCategoryRef", true, false));
            else
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), "_1759530107", "EntryCategoryRef", true, false));
            item2.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1759530107", "EntryCategoryRef", item2));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__489503626", "FileSysTypeRef.", null));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord), "_2053307170", "FileSysTypeRef", true, false));
            else
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry), "_2053307170", "FileSysTypeRef", true, false));
            item2.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_2053307170", "FileSysTypeRef", item2));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1728964060", "UpperRef.", null));
            this.grammarItems.Add(vld);
            // UpperRef points back to the same entity type on both branches, CacheItem to
            // CacheItem and FileRecord25 to FileRecord25. Its matching prefix therefore leads to
            // another EntryFilter.
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), "_1243042837", "UpperRef", true, false));
            else
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), "_1243042837", "UpperRef", true, false));
            item2.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1243042837", "UpperRef", item2));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1528403422", "RemoteSiteRef.", null));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.RemoteSiteRecord), "__421688089", "RemoteSiteRef", true, false));
            else
                item2 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyRemoteSiteRecord), "__421688089", "RemoteSiteRef", true, false));
            item2.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__421688089", "RemoteSiteRef", item2));
            this.grammarItems.Add(vld);
            // A detached node, which is how FindOperator builds every nested filter, offers no "("
            // or "!". Its list therefore ends with the last reference property.
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null));
                vld.Description = "Sub-expression";
                this.grammarItems.Add(vld);
            }
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null));
                vld.Description = "Not";
                this.grammarItems.Add(vld);
            }
            // Short list that Grammar uses while a token is pending. It holds only "(" on a normal
            // node and is empty on a detached one, so a detached node with a pending token offers
            // nothing.
            this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null));
                vld.Description = "Sub-expression";
                this.Entries.Add(vld);
            }
            this.IsDetached = isDetached;
        }

        /// <summary>
        /// Nested CategoryNode that stays null until FindOperator sees "EntryCategoryRef.". Once
        /// set, it wins over every other branch of CompileNode.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.CategoryNode entryCategoryRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.CategoryNode EntryCategoryRefFilter
        {
            get
            {
                return this.entryCategoryRefFilter;
            }
            set
            {
                this.entryCategoryRefFilter = value;
            }
        }

        /// <summary>
        /// Created for "FileSysTypeRef.". CompileNode uses it only when the category filter is
        /// null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileSysFilter fileSysTypeRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileSysFilter FileSysTypeRefFilter
        {
            get
            {
                return this.fileSysTypeRefFilter;
            }
            set
            {
                this.fileSysTypeRefFilter = value;
            }
        }

        /// <summary>
        /// Nested EntryFilter for "UpperRef.", created only on demand. Each nested EntryFilter has
        /// its own null field and can create its own UpperRef filter when asked, one level per
        /// request, so an unused chain costs nothing. CompileNode uses this filter only when the
        /// category and type filters are null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter upperRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter UpperRefFilter
        {
            get
            {
                return this.upperRefFilter;
            }
            set
            {
                this.upperRefFilter = value;
            }
        }

        /// <summary>
        /// Created for "RemoteSiteRef.". It comes last in CompileNode's order and is used only when
        /// the other three are null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.RemoteSiteFilter remoteSiteRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.RemoteSiteFilter RemoteSiteRefFilter
        {
            get
            {
                return this.remoteSiteRefFilter;
            }
            set
            {
                this.remoteSiteRefFilter = value;
            }
        }

        /// <summary>
        /// Returns a fresh, non-detached EntryFilter that shares this node's Context but none of
        /// its nested filters. IsRoot is not set here.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode()
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter();
            node.Context = this.Context;
            return node;
        }

        /// <summary>
        /// Like CreateNode, but also sets IsRoot from the argument before returning.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot)
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter();
            node.IsRoot = isRoot;
            node.Context = this.Context;
            return node;
        }

        public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries when an opening token is pending, or when another token is
                // pending and no group is open; otherwise it returns grammarItems. With
                // PendingOpenToken null, PendingToken set and IsOpenGroup true, the full list
                // comes back. Flip IsOpenGroup to false and only Entries comes back. With nothing
                // pending, the full list is returned.
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && !this.IsOpenGroup)))
                {
                    return this.Entries;
                }
                else
                {
                    return this.grammarItems;
                }
            }
        }

        public override bool IsKnownOperator(string token)
        {
            // Matches only the four dotted prefixes, exactly and case-sensitively. Undotted names
            // such as "UpperRef", the field tokens and null all give false.
            return ((((token == "EntryCategoryRef.") 
                        || (token == "FileSysTypeRef.")) 
                        || (token == "UpperRef.")) 
                        || (token == "RemoteSiteRef."));
        }

        /// <summary>
        /// Maps a dotted prefix to its nested filter. The filter is created detached on first
        /// request, with RootNode set to this node, and the same instance is returned on every
        /// later request. Unknown tokens give null. Asking for two different prefixes leaves two
        /// filters set, and CompileNode then uses only the one earliest in its order.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token)
        {
            switch (token)
            {
                case "EntryCategoryRef.":
                {
                    if ((this.EntryCategoryRefFilter == null))
                    {
                        this.EntryCategoryRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.CategoryNode(true);
                        this.EntryCategoryRefFilter.RootNode = this;
                    }
                    return this.EntryCategoryRefFilter;
                }
                case "FileSysTypeRef.":
                {
                    if ((this.FileSysTypeRefFilter == null))
                    {
                        this.FileSysTypeRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSysFilter(true);
                        this.FileSysTypeRefFilter.RootNode = this;
                    }
                    return this.FileSysTypeRefFilter;
                }
                case "UpperRef.":
                {
                    if ((this.UpperRefFilter == null))
                    {
                        this.UpperRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter(true);
                        this.UpperRefFilter.RootNode = this;
                    }
                    return this.UpperRefFilter;
                }
                case "RemoteSiteRef.":
                {
                    if ((this.RemoteSiteRefFilter == null))
                    {
                        this.RemoteSiteRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.RemoteSiteFilter(true);
                        this.RemoteSiteRefFilter.RootNode = this;
                    }
                    return this.RemoteSiteRefFilter;
                }
                default:
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the expression through exactly one branch, tried in the order category,
        /// file-system type, upper, remote site, then First. For a nested filter, source is wrapped
        /// in a member access on the name used in that branch, and reference is wrapped the same
        /// way when it is not null. The nested filter thus compiles against the related object. Its
        /// expression is returned unchanged; only the description is wrapped.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression reference, bool describe, out string description)
        {
            string tempMbrName;
            System.Linq.Expressions.Expression expr;
            if ((this.EntryCategoryRefFilter != null))
            {
                if ((reference != null))
                {
                    reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "_1759530107");
                }
                expr = this.EntryCategoryRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "_1759530107"), reference, describe, out tempMbrName);
                // With describe true, MemberAccessFmt is filled with the resource string for the
                // undotted prefix name and the nested filter's description. With describe false,
                // the out value is the empty string, not null.
                description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("EntryCategoryRef", null), tempMbrName) : "");
                return expr;
            }
            else
            {
                if ((this.FileSysTypeRefFilter != null))
                {
                    if ((reference != null))
                    {
                        reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "_2053307170");
                    }
                    expr = this.FileSysTypeRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "_2053307170"), reference, describe, out tempMbrName);
                    description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FileSysTypeRef", null), tempMbrName) : "");
                    return expr;
                }
                else
                {
                    if ((this.UpperRefFilter != null))
                    {
                        if ((reference != null))
                        {
                            reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "_1243042837");
                        }
                        expr = this.UpperRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "_1243042837"), reference, describe, out tempMbrName);
                        description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("UpperRef", null), tempMbrName) : "");
                        return expr;
                    }
                    else
                    {
                        if ((this.RemoteSiteRefFilter != null))
                        {
                            if ((reference != null))
                            {
                                reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "__421688089");
                            }
                            expr = this.RemoteSiteRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "__421688089"), reference, describe, out tempMbrName);
                            description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("RemoteSiteRef", null), tempMbrName) : "");
                            return expr;
                        }
                        else
                        {
                            // No prefix was used on this level, so First compiles source and
                            // reference unchanged and supplies the description directly.
                            return First.ToExpression(source, reference, describe, out description);
                        }
                    }
                }
            }
        }
    }
}
