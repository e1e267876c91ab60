/*
 * Supplies the data side of the access-security view model: it passes loaded records to the sync
 * view as page changes, declares its bindable properties and paging commands, and defines filter
 * data sources. RefreshPages runs on the object's dispatcher thread and sends unpinned records as
 * new items before pinned ones as dirty updates. The DataProvider Evaluate overloads map each
 * known field name to a member-path string built from the shared Path prefix. For reference fields
 * they first set a child data source's Path and then recurse into it. BuildPredicate parses filter
 * text into an expression tree, compiles it, and caches the expression, delegate and parameter
 * under a key built from the record and the filter text.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;
    using Expression = System.Linq.Expressions.Expression;

    public partial class AccessSecurityViewModel : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Turns a loaded list of records into page changes for FileSystemSyncView.Current. Its
        /// signature matches ListLoadedHandler&lt;FileRecord4&gt;, so it can re-invoke itself
        /// through the dispatcher.
        /// </summary>
        private void RefreshPages(RecordBase sender, List<FileRecord4> records, string listName)
        {
            // Only this one list name is handled; any other name returns at once and nothing is
            // sent.
            if (!(listName == "_1661460496"))
            {
                return;
            }
            // When called off the owning thread, the method re-enters itself through
            // Dispatcher.Invoke with the same three arguments. Invoke blocks until that call
            // finishes, so the else branch always runs on the thread that owns this object.
            if (!base.Dispatcher.CheckAccess())
            {
                ListLoadedHandler<FileRecord4> d = new ListLoadedHandler<FileRecord4>(this.RefreshPages);
                object[] args = new object[] { sender, records, listName };
                this.Dispatcher.Invoke(d, args);
            }
            else
            {
                // One list serves both batches: it holds the additions first, is cleared once they
                // are sent, and then collects the updates.
                List<PageChange> list = new List<PageChange>();
                // Records that are not pinned are sent as additions; each gets a change from
                // PageChange.Create(true) with the record as its Entity.
                foreach (FileRecord4 record in from d in records
                                               where !((RecordBase)d).IsPinned
                                               select d)
                {
                    PageChange item = PageChange.Create(true);
                    item.Entity = record;
                    list.Add(item);
                }
                // Empty batches are not sent; with no unpinned records the list is already empty
                // for the second pass.
                if (list.Count > 0)
                {
                    FileSystemSyncView.Current.AddItems(list.ToArray());
                    list.Clear();
                }
                // Pinned records are handled second, so the sync view receives additions before
                // updates from the same load.
                foreach (FileRecord4 record in from d in records
                                               where ((RecordBase)d).IsPinned
                                               select d)
                {
                    // Each pinned record is cast to PageRecord and wrapped. It is flagged dirty on
                    // the change itself and through the static PageChange.IsGlobalDirty, which
                    // stays set after this method returns.
                    PageChange item = new PageChange((PageRecord)record);
                    item.IsDirty = true;
                    PageChange.IsGlobalDirty = true;
                    list.Add(item);
                }
                if (list.Count > 0)
                {
                    FileSystemSyncView.Current.UpdateItems(list.ToArray());
                }
            }
        }

        /// <summary>
        /// IsFileVisible and CanShowFile apply the same test, as do the two folder methods: an item
        /// passes only while IsDeleted is false.
        /// </summary>
        private static bool IsFileVisible(Data.FileSystemVShellDB.FileItem2 d)
        {
            return !d.IsDeleted;
        }

        private static bool IsFolderVisible(FolderItem2 d)
        {
            return !d.IsDeleted;
        }

        private static bool CanShowFile(Data.FileSystemVShellDB.FileItem2 d)
        {
            return !d.IsDeleted;
        }

        private static bool CanShowFolder(FolderItem2 d)
        {
            return !d.IsDeleted;
        }

        /// <summary>
        /// Title, Name and Caption are string dependency properties that default to null, so
        /// bindings read null until a value is set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(AccessSecurityViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(AccessSecurityViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(AccessSecurityViewModel), new UIPropertyMetadata(null));

        /// <summary>
        /// PageCount defaults to 0, and its change callback copies each new value into this
        /// instance's PageCount member.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(AccessSecurityViewModel), new UIPropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((o as AccessSecurityViewModel)).PageCount = (int)e.NewValue;
        }));

        /// <summary>
        /// IsAscending defaults to true.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(AccessSecurityViewModel), new UIPropertyMetadata(true));

        /// <summary>
        /// The paging commands are static and owned by this type, so one command object of each
        /// kind is shared by every instance.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(AccessSecurityViewModel));

        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(AccessSecurityViewModel));

        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(AccessSecurityViewModel));

        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(AccessSecurityViewModel));

        public static readonly RoutedCommand GoToPageCommand = new RoutedCommand("GoToPageCommand", typeof(AccessSecurityViewModel));

        /// <summary>
        /// Both fields are static, so their contents are shared by all view model instances for the
        /// life of the process.
        /// </summary>
        private static FilterExpression lastSelection = null;

        private static Dictionary<string, FolderNode> filterCache = new Dictionary<string, FolderNode>();

        /// <summary>
        /// Abstract base for record data sources. Key and Label both return the same constant, and
        /// subclasses must supply ResolveTarget to turn a key string into a DataRecord8.
        /// </summary>
        public abstract class DataProviderBase : FilterClone
        {
            public override string Key
            {
                get
                {
                    return "__1004685357";
                }
            }

            public override string Label
            {
                get
                {
                    return "__1004685357";
                }
            }

            public abstract DataRecord8 ResolveTarget(string key);
        }

        /// <summary>
        /// Pass-through data source: it produces no filter node, and for field lookups it adds one
        /// level of depth and hands the work to the child field's own data source.
        /// </summary>
        public class AccessSummarySource : FilterClone
        {
            public override string Key
            {
                get
                {
                    return "__1004685357";
                }
            }

            public override string Label
            {
                get
                {
                    return "__1004685357";
                }
            }

            public override FilterExpression CreateNode()
            {
                return null;
            }

            /// <summary>
            /// Holds the clauses given to the constructor; Clone gives the same array reference to
            /// the copy.
            /// </summary>
            private SortField[] filterClauses = null;

            public AccessSummarySource(SortField[] clauses)
            {
                this.filterClauses = clauses;
            }

            /// <summary>
            /// The clone shares filterClauses with this instance and copies ParameterExpr, so both
            /// resolve against the same parameter.
            /// </summary>
            public override FilterClone Clone()
            {
                AccessSummarySource clone = new AccessSummarySource(this.filterClauses);
                clone.ParameterExpr = this.ParameterExpr;
                return clone;
            }

            /// <summary>
            /// A bare name always reports found and hasValue as true and yields an empty string,
            /// while still counting one level in depth.
            /// </summary>
            public override string Evaluate(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                found = true;
                hasValue = true;
                depth++;
                return "";
            }

            /// <summary>
            /// Both field overloads count one level and forward to field.Child's data source, so
            /// field.Child must be non-null. The second overload passes the Prefix flag through
            /// unchanged.
            /// </summary>
            public override string Evaluate(RecordBase item, SortField field, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                depth++;
                return field.Child.DataSource.Evaluate(item, field.Child, ref depth, ref isMember, out hasValue, out found);
            }

            public override string Evaluate(RecordBase item, SortField field, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                depth++;
                return field.Child.DataSource.Evaluate(item, field.Child, Prefix, ref depth, ref isMember, out hasValue, out found);
            }
        }

        public abstract partial class DataProvider<ItemType> : AccessSecurityViewModel.DataProviderBase where ItemType : class, DataRecord8
        {
            /// <summary>
            /// Static per closed generic type, so each ItemType has its own pair of these.
            /// </summary>
            private static Func<ItemType, ItemType> cachedSelector;
            private static Func<ItemType, ItemType> cachedPredicate;

            /// <summary>
            /// Subclasses produce the items for a given record and set found themselves.
            /// </summary>
            public abstract IEnumerable<ItemType> GetItems(DataRecord8 record, out bool found);

            /// <summary>
            /// This is the item sequence the provider works on. It is null until assigned, and
            /// while it is null CanModify is false.
            /// </summary>
            public IEnumerable<ItemType> Source = null;

            protected ParameterExpression RootParameter = null;

            protected FilterExpression ActiveKey = null;

            protected FilterExpression LastKey = null;

            /// <summary>
            /// BuildPredicate does not write these fields; it returns its results only through out
            /// parameters.
            /// </summary>
            protected Expression<Func<ItemType, bool>> FilterExpression = null;

            protected Func<ItemType, bool> CompiledPredicate = null;

            public string FilterPath = "";

            public DataProvider()
            {
            }

            /// <summary>
            /// True only when Source is an IQueryable or a List of ItemType; arrays, other
            /// enumerables and null all give false.
            /// </summary>
            public bool CanModify
            {
                get
                {
                    return this.Source is IQueryable<ItemType> || this.Source is List<ItemType>;
                }
            }

            /// <summary>
            /// Each DataProvider begins a parse from a fresh AccessFilter root node.
            /// </summary>
            public override FilterExpression CreateNode()
            {
                return new AccessFilter();
            }

            /// <summary>
            /// Builds a compiled filter for record from the filter text that GetFilterKey derives
            /// from Keys, with d as the lambda parameter. A null record gives null outputs with
            /// found true. A failed GetFilterKey gives nulls with found false. A parse that does
            /// not return the root gives nulls with found true.
            /// </summary>
            protected virtual void BuildPredicate(DataRecord8 record, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool found)
            {
                found = true;
                expression = null;
                predicate = null;
                if (record != null)
                {
                    string filterText = this.GetFilterKey(record, Keys, out found);
                    if (!found)
                    {
                        return;
                    }
                    // The cache key joins the record's _1903819935 value with the filter text; for
                    // example, values 7 and A>1 give 7_(A>1). The cache is reached through the
                    // generic type, so all provider instances of one ItemType share its entries.
                    string key = record._1903819935 + "_(" + filterText + ")";
                    ArrayList entry = null;
                    // A hit counts only when the stored parameter is the same ParameterExpression
                    // instance as d. An entry made with a different parameter object is rebuilt
                    // and its slots are overwritten.
                    if (!AccessSecurityViewModel.DataProvider<ItemType>.CompiledCache2.TryGetValue(key, out entry) || (entry[2] as ParameterExpression) != d)
                    {
                        FilterExpression root = this.CreateNode();
                        FilterExpression parsed = this.ParseFilter(root, filterText);
                        // Only a parse that hands back the very root node becomes a lambda. A null
                        // or different result leaves both outputs null and caches nothing.
                        if (parsed != null && root == parsed)
                        {
                            // The record is embedded in the tree as a constant, so the compiled
                            // predicate is bound to this particular record object.
                            ConstantExpression constant = Expression.Constant(record);
                            string text;
                            Expression body = parsed.ToExpression(d, constant, false, out text);
                            expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[]
                            {
                                d
                            });
                            predicate = expression.Compile();
                            // The entry layout is fixed: index 0 holds the expression, 1 the
                            // delegate and 2 the parameter. The cache-hit branch and the parameter
                            // check both read these positions.
                            if (entry == null)
                            {
                                entry = new ArrayList();
                                entry.Add(expression);
                                entry.Add(predicate);
                                entry.Add(d);
                                AccessSecurityViewModel.DataProvider<ItemType>.CompiledCache2.Add(key, entry);
                                return;
                            }
                            entry[0] = expression;
                            entry[1] = predicate;
                            entry[2] = d;
                            return;
                        }
                    }
                    else
                    {
                        // On a cache hit the outputs come straight from the stored entry, and
                        // nothing is parsed or compiled.
                        expression = entry[0] as Expression<Func<ItemType, bool>>;
                        predicate = entry[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a bare field name to a member path made of '_2049591891.', then this.Path, then
            /// the member name. Fields that are null on the current value return 'null' with
            /// hasValue false. An unknown name returns an empty string with found false, and depth
            /// never changes here.
            /// </summary>
            public override string Evaluate(RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                // value comes from GetPathValue without nesting and is read only in the nullable
                // cases, so those cases need a non-null result.
                ItemType value = this.GetPathValue(item, false);
                switch (Name)
                {
                    case "AccessID":
                        isMember = true;
                        // For example, with Path 'a.' this returns '_2049591891.a._1903819935'.
                        return "_2049591891." + this.Path + "_1903819935";
                    case "SystemID":
                        isMember = true;
                        return "_2049591891." + this.Path + "_92802998";
                    case "AccessorID":
                        isMember = true;
                        if (value.__786262904 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "__786262904";
                    case "GlobalID":
                        isMember = true;
                        if (value.__477368715 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "__477368715";
                    case "ContainerID":
                        isMember = true;
                        if (value._1462804541 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "_1462804541";
                    case "ControlType":
                        isMember = true;
                        return "_2049591891." + this.Path + "_1400332094";
                    case "IsDataRecovered":
                        isMember = true;
                        return "_2049591891." + this.Path + "__538537694";
                    case "TokenName":
                        isMember = true;
                        return "_2049591891." + this.Path + "__1804580148";
                    case "KeyData":
                        isMember = true;
                        if (value._557062667 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "_557062667";
                    case "SessionState":
                        isMember = true;
                        if (value._1578177539 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "_1578177539";
                    case "UserNote":
                        isMember = true;
                        if (value.__429632376 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "_2049591891." + this.Path + "__429632376";
                }
                found = false;
                return "";
            }

            /// <summary>
            /// The overload without a flag always asks for the '_2049591891.' prefix.
            /// </summary>
            public override string Evaluate(RecordBase item, SortField field, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                return this.Evaluate(item, field, true, ref depth, ref isMember, out hasValue, out found);
            }

            /// <summary>
            /// Uses the same member names as the bare-name overload, but adds the prefix only when
            /// Prefix is true. It also handles four reference fields that recurse into field.Child.
            /// </summary>
            public override string Evaluate(RecordBase item, SortField field, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                bool isNested;
                // When Options is missing, value is resolved as not nested.
                if (field.Options != null)
                {
                    isNested = field.Options.IsNested;
                }
                else
                {
                    isNested = false;
                }
                ItemType value = this.GetPathValue(item, isNested);
                string prefix = Prefix ? "_2049591891." : "";
                string inner;
                string text;
                switch (field.Name)
                {
                    case "AccessID":
                        isMember = true;
                        return prefix + this.Path + "_1903819935";
                    case "SystemID":
                        isMember = true;
                        return prefix + this.Path + "_92802998";
                    case "AccessorID":
                        isMember = true;
                        if (value.__786262904 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "__786262904";
                    case "GlobalID":
                        isMember = true;
                        if (value.__477368715 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "__477368715";
                    case "ContainerID":
                        isMember = true;
                        if (value._1462804541 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "_1462804541";
                    case "ControlType":
                        isMember = true;
                        return prefix + this.Path + "_1400332094";
                    case "IsDataRecovered":
                        isMember = true;
                        return prefix + this.Path + "__538537694";
                    case "TokenName":
                        isMember = true;
                        return prefix + this.Path + "__1804580148";
                    case "KeyData":
                        isMember = true;
                        if (value._557062667 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "_557062667";
                    case "SessionState":
                        isMember = true;
                        if (value._1578177539 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "_1578177539";
                    case "UserNote":
                        isMember = true;
                        if (value.__429632376 == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return prefix + this.Path + "__429632376";
                    // Reference fields need a child field. Without one the result is null with
                    // found false, unlike the empty string returned for unknown names.
                    case "AccessIdentityRef":
                        if (field.Child == null)
                        {
                            found = false;
                            return null;
                        }
                        depth++;
                        // The child's Path is overwritten before it evaluates, so it builds its
                        // member path under this member. The child data source keeps this Path
                        // after the call.
                        field.Child.DataSource.Path = this.Path + "_679058750.";
                        // FileSystemSyncView.IsInitialized decides how value is read: as
                        // FolderItem2 when initialized, otherwise as FileItem2. A null reference
                        // short-circuits to 'null' with isMember false, while hasValue and found
                        // stay true.
                        if ((FileSystemSyncView.IsInitialized ? (value as FolderItem2)._679058750 : (object)(value as Data.FileSystemVShellDB.FileItem2)._679058750) == null)
                        {
                            isMember = false;
                            inner = "null";
                        }
                        else
                        {
                            // The child runs with Prefix false, so the prefix is added once, here,
                            // and only when the child reports a value. For example, with an empty
                            // Path and a DataProvider child asked for SystemID, the child gives
                            // '_679058750._92802998', and with Prefix true this returns
                            // '_2049591891._679058750._92802998'.
                            text = field.Child.DataSource.Evaluate((RecordBase)(object)value, field.Child, false, ref depth, ref isMember, out hasValue, out found);
                            inner = Prefix && hasValue ? "_2049591891." + text : text;
                        }
                        // If the child did not find its field, the whole result becomes null.
                        return found ? inner : null;
                    case "FolderEntryRef":
                        if (field.Child == null)
                        {
                            found = false;
                            return null;
                        }
                        depth++;
                        // Same steps as AccessIdentityRef, using member _1300151266 as the path
                        // segment and null test.
                        field.Child.DataSource.Path = this.Path + "_1300151266.";
                        if ((FileSystemSyncView.IsInitialized ? (value as FolderItem2)._1300151266 : (object)(value as Data.FileSystemVShellDB.FileItem2)._1300151266) == null)
                        {
                            isMember = false;
                            inner = "null";
                        }
                        else
                        {
                            text = field.Child.DataSource.Evaluate((RecordBase)(object)value, field.Child, false, ref depth, ref isMember, out hasValue, out found);
                            inner = Prefix && hasValue ? "_2049591891." + text : text;
                        }
                        return found ? inner : null;
                    case "GlobalIdentityRef":
                        if (field.Child == null)
                        {
                            found = false;
                            return null;
                        }
                        depth++;
                        // Same steps again, using member _1919860472.
                        field.Child.DataSource.Path = this.Path + "_1919860472.";
                        if ((FileSystemSyncView.IsInitialized ? (value as FolderItem2)._1919860472 : (object)(value as Data.FileSystemVShellDB.FileItem2)._1919860472) == null)
                        {
                            isMember = false;
                            inner = "null";
                        }
                        else
                        {
                            text = field.Child.DataSource.Evaluate((RecordBase)(object)value, field.Child, false, ref depth, ref isMember, out hasValue, out found);
                            inner = Prefix && hasValue ? "_2049591891." + text : text;
                        }
                        return found ? inner : null;
                    case "SecuritySystemRef":
                        if (field.Child == null)
                        {
                            found = false;
                            return null;
                        }
                        depth++;
                        field.Child.DataSource.Path = this.Path + "_520696112.";
                        // SecuritySystemRef has no null test on its member; the child is always
                        // evaluated against value.
                        text = field.Child.DataSource.Evaluate((RecordBase)(object)value, field.Child, false, ref depth, ref isMember, out hasValue, out found);
                        inner = Prefix && hasValue ? "_2049591891." + text : text;
                        return found ? inner : null;
                }
                // Unrecognized field names end here with an empty string and found false.
                found = false;
                return "";
            }
        }
    }
}
