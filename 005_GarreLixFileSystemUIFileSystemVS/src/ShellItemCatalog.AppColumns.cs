/*
 * Builds the ordered, filtered item sequence for a keyed source query, and defines sort nodes that
 * order items by the __390303800 key and by other columns. ReadItems first orders Source by that
 * key in the direction QueryContext.Ascending gives. It then lets QueryContext.ThenBy and any
 * requested key columns not already in QueryContext.OrderedColumns append further sort levels, and
 * finally applies a Where clause that joins the BuildFilter result with the query's own
 * FilterExpression. Sort nodes such as BaseItem extend a sequence through Append, which adds
 * ThenBy when a sort is already in place and OrderBy otherwise, using expression trees for
 * IQueryable sources and compiled delegates for in-memory ones. BaseItem, NameColumn, CheckItem
 * and DateColumn each fill Items with a fresh set of sibling column nodes, gated on
 * FileSystemSyncView.IsInitialized.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Reflection;
using System.Windows;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellItemCatalog : DependencyObject, IPagedDocument
    {
        public partial class KeyedSourceQuery<ItemType> : SourceQuery<ItemType> where ItemType : RecordBase, LinkEntity
        {
            /// <summary>
            /// Returns a deferred query: nothing here enumerates Source, so the sorts and the
            /// filter run only when the caller iterates. succeeded starts true and turns false only
            /// when the ThenBy chain, a key column's Append or BuildFilter reports failure; in that
            /// case the method returns null at once instead of a partial sequence. The entity
            /// argument is used only to build the filter.
            /// </summary>
            public override IEnumerable<ItemType> ReadItems(LinkEntity entity, out bool succeeded)
            {
                // Each later step wraps Enum, so the order of the steps below is the order of the
                // sort levels, and the filter wraps the sorted sequence.
                IEnumerable<ItemType> Enum;


                // Snapshot of QueryContext.OrderedColumns, used to tell which key columns are
                // already sorted.
                FileNode[] PropertyNamesArray;
                bool IsFound;
                AppendResult Appender;

                // lambdaExpr is the expression form of the filter, used for IQueryable sources;
                // PredicateClause and CombinedClause are the delegate forms, used for in-memory
                // sequences.
                Expression<Func<ItemType, bool>> lambdaExpr = null;
                Func<ItemType, bool> PredicateClause = null;
                Func<ItemType, bool> CombinedClause = null;
                ParameterExpression ParameterExpr;


                succeeded = true;


                // In both branches the primary sort is the __390303800 key; QueryContext.Ascending
                // only picks its direction.
                if (QueryContext.Ascending)
                {
                    // A queryable source needs the key selector as an expression tree so the
                    // provider can translate it, instead of the compiled lambda used in the else
                    // branch.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        Expression<Func<ItemType, string>> OrderByExpr;
                        {
                            var keyParameter = Expression.Parameter(typeof(ItemType), "d");

                            // Expression.Property accepts the property's get accessor method and
                            // yields the same member access the compiler would emit for
                            // d.__390303800.
                            var selectExpression = Expression.Property(keyParameter, typeof(LinkEntity).GetMethod("get___390303800", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)); // ItemType must be LinkEntity
                            // The untyped Expression.Lambda infers its delegate type from the
                            // parameter and body types, so the as cast produces Func<ItemType,
                            // string> when the key property is a string.
                            OrderByExpr = (Expression.Lambda(selectExpression, new ParameterExpression[] { keyParameter })) as Expression<Func<ItemType, string>>;
                        }
                        // The OrderBy call node gives the query expression the type
                        // IOrderedQueryable<ItemType>, which Append checks later before choosing
                        // ThenBy.
                        Enum = queryable.OrderBy(OrderByExpr);
                    }
                    else
                    {
                        // The in-memory result is an IOrderedEnumerable, which later Append calls
                        // detect so they add ThenBy levels rather than replacing this sort.
                        Enum = Source.OrderBy(d => d.__390303800);

                    }


                }
                else
                {
                    // Mirrors the ascending branch step for step, with only OrderByDescending in
                    // place of OrderBy, so a change to the key has to be made in both branches.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
                        Expression<Func<ItemType, string>> OrderByExpr;
                        {
                            var keyParameter = Expression.Parameter(typeof(ItemType), "d");

                            var selectExpression = Expression.Property(keyParameter, typeof(LinkEntity).GetMethod("get___390303800", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)); // ItemType must be LinkEntity
                            OrderByExpr = (Expression.Lambda(selectExpression, new ParameterExpression[] { keyParameter })) as Expression<Func<ItemType, string>>;
                        }
                        Enum = queryable.OrderByDescending(OrderByExpr);
                    }
                    else
                    {
                        Enum = Source.OrderByDescending(d => d.__390303800);


                    }
                }


                // A configured ThenBy chain adds levels directly after the primary key and before
                // any key columns, so its levels outrank theirs.
                if (QueryContext.ThenBy != null)
                {
                    // ApplySortChain takes Enum by reference and replaces it with the extended
                    // sequence.
                    QueryContext.ThenBy.Sorter.ApplySortChain<ItemType>(ref Enum, out succeeded);
                    if (!succeeded) return null;
                }




                // Key columns named in Keys also get sort levels unless they are excluded or
                // already listed in OrderedColumns; a null or empty Keys skips this step.
                if (Keys != null && Keys.Length > 0)
                {
                    // Columns are matched by Name against Keys. A name in Keys that matches no
                    // column is ignored, and every matching column is visited.
                    IEnumerable<FileNode> OrderBy_NotExpect =
                        QueryContext.Columns.Where(d => Keys.Contains(d.Name));
                    PropertyNamesArray = QueryContext.OrderedColumns;

                    foreach (FileNode column in OrderBy_NotExpect)
                    {
                        // A column is skipped if it or its ColumnSource is excluded. Because &&
                        // binds tighter than ||, ColumnSource.IsExcluded is read only when
                        // ColumnSource is non-null.
                        if (column.IsExcluded ||
                            column.ColumnSource != null && column.ColumnSource.IsExcluded) continue;

                        IsFound = false;
                        // Linear search by Name. For example, with Keys = {A, B} and
                        // OrderedColumns holding B, only A gets a new level.
                        foreach (FileNode orderedColumn in PropertyNamesArray)
                        {
                            if (orderedColumn.Name == column.Name)
                            {
                                IsFound = true;
                                break;
                            }
                        }

                        if (!IsFound)
                        {
                            // The direction comes from QueryContext.Ascending rather than the
                            // column's own default, so key columns sort the same way as the
                            // primary key.
                            column.Sorter.Append<ItemType>(
                                ref Enum,
                                new bool?(QueryContext.Ascending), out Appender, out succeeded);

                            if (!succeeded) return null;
                        }


                    }
                }

                lambdaExpr = null;
                PredicateClause = null;
                CombinedClause = null;

                // The filter parts must share one ParameterExpression, because bodies joined with
                // AndAlso below are valid only if they refer to the same parameter instance.
                // BuildFilter is therefore given FilterExpression's own parameter when one exists;
                // otherwise a parameter is created once and kept in Parameter for later calls.
                if (FilterExpression != null)
                    ParameterExpr = FilterExpression.Parameters[0];
                else
                    ParameterExpr = (Parameter ?? (Parameter = Expression.Parameter(typeof(ItemType), "d")));

                // BuildFilter produces the keyed filter in both expression and delegate form. A
                // null lambdaExpr from it, with no FilterExpression, leaves the sequence
                // unfiltered.
                BuildFilter(entity, Keys, ParameterExpr, out lambdaExpr, out PredicateClause, out succeeded);

                if (!succeeded) return null;

                // Combine with the query's own filter
                {
                    // Three outcomes: both filters exist and are joined with AND; only
                    // FilterExpression exists and is used alone; or FilterExpression is null and
                    // the BuildFilter result stands unchanged.
                    if (FilterExpression != null)
                    {
                        if (lambdaExpr != null)
                        {
                            // Joining the bodies keeps the combined filter a single translatable
                            // expression instead of one lambda invoking another.
                            var BinaryExpr = Expression.AndAlso(lambdaExpr.Body, FilterExpression.Body);
                            var lambdaParams = new ParameterExpression[] { ParameterExpr };
                            lambdaExpr = Expression.Lambda<Func<ItemType, bool>>(BinaryExpr,
                                    lambdaParams);

                            // Delegate counterpart for in-memory sources. && short-circuits, so
                            // FilterDelegate runs only for items that pass PredicateClause.
                            CombinedClause = d => PredicateClause(d) && FilterDelegate(d);
                        }
                        else
                        {
                            // With no keyed filter, the query's own filter is used in both forms,
                            // so the Where below still applies it.
                            lambdaExpr = FilterExpression;
                            PredicateClause = FilterDelegate;
                        }
                    }

                }


                // When no filter exists in either form, no Where is added and the sorted sequence
                // is returned as is.
                if (lambdaExpr != null)
                {
                    // Queryable source
                    if (Enum is IQueryable<ItemType>)
                    {
                        // The queryable path passes the expression tree so the provider translates
                        // the whole filter together with the sorts already in the query.
                        Enum = (Enum as IQueryable<ItemType>).Where(lambdaExpr);
                    }
                    else
                    {
                        // CombinedClause is set only when both filters exist; otherwise
                        // PredicateClause holds whichever single filter applies.
                        Enum = Enum.Where(CombinedClause ?? PredicateClause);
                    }
                }



                return Enum;
            }
        }


        /// <summary>
        /// Sort node for the __390303800 key property: Name reports FileID, and the Append
        /// overloads add an OrderBy or ThenBy level by that key. BuildSortNodes also gives it the
        /// other column nodes as children.
        /// </summary>
        public class BaseItem<ItemType> : AppendResult
        {
            public BaseItem() { }
            /// <summary>
            /// The three-flag form leaves IsRequired at its default; the four-flag form sets all
            /// four flags.
            /// </summary>
            public BaseItem(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public BaseItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a node from the parameterless constructor, so flags set through the other
            /// constructors are not carried over.
            /// </summary>
            public override AppendResult CreateNode() { return new BaseItem<ItemType>(); }

            public override string Name
            {
                get { return "FileID"; }
            }

            public override string Property
            {
                get { return "__390303800"; }
            }

            /// <summary>
            /// Next always reads null and ignores assignment, so no node can be linked after this
            /// one through Next.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Appends this node's level in its default direction, then follows ThenBy recursively.
            /// Append returns this node as result, so the chain walked is this node's own ThenBy. A
            /// failure stops the walk and leaves succeeded false.
            /// </summary>
            public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.ThenBy != null && succeeded)
                    result.ThenBy.ApplySortChain<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passes no direction, so the next overload falls back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }

            /// <summary>
            /// Adds one sort level by the key, using the parameter and member source that earlier
            /// calls left in SortContext, and reports this node as result. It sets succeeded to
            /// true and nowhere sets it to false.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // Example: ascending = false sorts descending, and ascending = null uses
                // DefaultAscending.
                bool IsAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                Expression<Func<TElement, string>> OrderByExpr;
                ParameterExpression ParameterExpr;
                // Reusing the cached parameter keeps this lambda bound to the same parameter as
                // the member source cached with it.
                if (SortContext.CachedParameter == null)
                    ParameterExpr = Expression.Parameter(typeof(ItemType), "d");
                else
                    ParameterExpr = SortContext.CachedParameter;

                Func<TElement, string> KeySelector;
                // With no cached member source the key is read from the element itself as
                // d.__390303800; otherwise it is read from the cached expression, while the lambda
                // still takes the element as its parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    var selectExpression = Expression.PropertyOrField(ParameterExpr, "__390303800");
                    OrderByExpr = Expression.Lambda(selectExpression, new ParameterExpression[] { ParameterExpr }) as Expression<Func<TElement, string>>;
                }
                else
                {
                    var selectExpression = Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800");
                    OrderByExpr = Expression.Lambda(selectExpression, new ParameterExpression[] { ParameterExpr }) as Expression<Func<TElement, string>>;
                }
                // The compiled delegate serves the in-memory branches; the queryable branches pass
                // the expression tree.
                KeySelector = OrderByExpr.Compile();

                // The interface check alone is not enough, since a queryable can implement
                // IOrderedQueryable without being sorted. An expression of type
                // IOrderedQueryable<TElement> shows that the query already ends in an OrderBy or
                // ThenBy, so ThenBy is valid there and adds a secondary level.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (IsAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(OrderByExpr);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(OrderByExpr);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    // An unsorted queryable starts a new primary sort instead.
                    if (IsAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(OrderByExpr);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(OrderByExpr);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // An in-memory sequence that is already ordered, such as the result of the
                    // primary OrderBy in ReadItems, gets a secondary level through the compiled
                    // selector.
                    if (IsAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(KeySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(KeySelector);
                }
                else
                {
                    // Otherwise this level becomes the first sort of an unordered in-memory
                    // sequence.
                    if (IsAscending)
                        Enum = Enum.OrderBy(KeySelector);
                    else
                        Enum = Enum.OrderByDescending(KeySelector);
                }
            }

            /// <summary>
            /// Same dispatch as the overload above, except that the caller supplies the parameter
            /// and the expression the key is read from.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool IsAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // This write is shared state: a later call of the overload above builds its lambda
                // over this parameter, and pairs it with SortContext.CachedMemberSource when that
                // is set.
                SortContext.CachedParameter = parameterExpr;

                // Example: with parameter p and a member source p.X, this builds p =>
                // p.X.__390303800.
                Expression<Func<TElement, string>> OrderByExpr = Expression.Lambda(Expression.PropertyOrField(memberSource, "__390303800"),
                    new ParameterExpression[] { parameterExpr }) as Expression<Func<TElement, string>>;
                Func<TElement, string> KeySelector = OrderByExpr.Compile();

                // Same four-way choice as above: a sorted queryable gets ThenBy, another queryable
                // OrderBy, an ordered in-memory sequence ThenBy, and anything else OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (IsAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(OrderByExpr);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(OrderByExpr);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (IsAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(OrderByExpr);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(OrderByExpr);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (IsAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(KeySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(KeySelector);
                }
                else
                {
                    if (IsAscending)
                        Enum = Enum.OrderBy(KeySelector);
                    else
                        Enum = Enum.OrderByDescending(KeySelector);
                }
            }

            /// <summary>
            /// Fills Items with one new node per column, leaving out BaseItem itself, plus at most
            /// one GroupMarker from ColumnSource. All three groups test the same
            /// FileSystemSyncView.IsInitialized flag, so either all 24 nodes are added or none are.
            /// When the flag is false, Items holds only the optional GroupMarker or is empty.
            /// </summary>
            protected override void BuildSortNodes()
            {

                System.Collections.Generic.List<AppendResult> PropertyNames;
                AppendResult PropertyName;

                // Starts from an empty list, unlike the column classes below, whose lists begin
                // with a BaseItem.
                PropertyNames = new System.Collections.Generic.List<AppendResult>((new AppendResult[]
                {
                }));


                if (FileSystemSyncView.IsInitialized)
                {
                    // First group of 8 nodes. For the classes whose constructors appear here, the
                    // four flags are isFileAttribute, isSet, isRequired and isNegated, in that
                    // order.
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new NameColumn<ItemType>(true, false, false, true),

                        new CheckItem<ItemType>(true, false, false, true),

                        new DateColumn<ItemType>(true, false, false, false),

                        new ButtonItem<ItemType>(true, false, false, false),

                        new ExplorerContextCatalog<ItemType>(true, false, false, true),

                        new OwnerColumn<ItemType>(true, false, false, true),

                        new FlagColumn<ItemType>(true, false, false, true),

                        new IconItem<ItemType>(true, false, false, true),
                        }));
                }


                if (FileSystemSyncView.IsInitialized)
                {
                    // Second group of 15 nodes, in the same order in every list in this file.
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new HiddenColumn<ItemType>(false, false, false, true),

                        new HeaderItem<ItemType>(false, false, false, true),

                        new FooterItem<ItemType>(true, false, false, true),

                        new AccessColumn<ItemType>(true, true, true, false),

                        new ChecksumColumn<ItemType>(true, false, false, false),

                        new LayoutVariantD<ItemType>(true, true, false, true),

                        new ContextItem<ItemType>(false, false, true, false),

                        new ChildColumn<ItemType>(false, false, true, false),

                        new LayoutVariantH<ItemType>(false, false, false, false),

                        new ExtendedItemGroup<ItemType>(true, true, true, false),

                        new EncodingColumn<ItemType>(true, true, true, false),

                        new ProgressItem<ItemType>(true, true, false, false),

                        new ShortcutItem<ItemType>(true, true, false, false),

                        new DropdownItem<ItemType>(true, true, false, false),

                        new CheckableMenuItem<ItemType>(true, true, false, true),
                        }));
                }



                if (FileSystemSyncView.IsInitialized)
                {
                    // FallbackItem closes the list and is built with the three-flag constructor.
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new FallbackItem<ItemType>(false, false, false)
                        }));
                }

                // Unless this node disables default sorting, every child gets DisableDefaultSort =
                // false, overriding what its constructor set. When this node disables it, the
                // children keep their own values and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    foreach (var item in PropertyNames)
                    {
                        PropertyName = item;
                        PropertyName.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is appended, at the
                        // end of the list; break ends the scan, so later markers are ignored.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            PropertyName = column;
                            if (PropertyName is GroupMarker)
                            {
                                PropertyNames.Add(PropertyName); break;
                            }
                        }
                    }

                }


                // Items is replaced by a new array on each call, so repeated calls do not
                // accumulate nodes.
                Items = PropertyNames.ToArray();
            }
        }


        /// <summary>
        /// Column node built on FileQueryView.AppTitleColumn. Its children are a BaseItem followed
        /// by every other column node in the same order as in BaseItem's list, leaving out
        /// NameColumn itself.
        /// </summary>
        public class NameColumn<ItemType> : FileQueryView.AppTitleColumn<ItemType>
        {
            public NameColumn() { }
            /// <summary>
            /// The flag constructors pass their values straight to the base class.
            /// </summary>
            public NameColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public NameColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Returns a NameColumn built with the parameterless constructor, so flag values are
            /// not copied.
            /// </summary>
            public override AppendResult CreateInstance() { return new NameColumn<ItemType>(); }


            /// <summary>
            /// Built like BaseItem.BuildSortNodes except for the leading BaseItem. Example: with
            /// FileSystemSyncView.IsInitialized true, the list holds 1 + 7 + 15 + 1 = 24 nodes
            /// before any GroupMarker; with it false, only the BaseItem.
            /// </summary>
            protected override void BuildChildren()
            {

                System.Collections.Generic.List<AppendResult> PropertyNames;
                AppendResult PropertyName;

                // BaseItem is added first and unconditionally, with all flags false, so this list
                // is never empty.
                PropertyNames = new System.Collections.Generic.List<AppendResult>((new AppendResult[]
                {
                    new BaseItem<ItemType>(false, false, false, false),
                }));


                // This first group leaves out NameColumn, the node being built, and so has 7
                // entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new CheckItem<ItemType>(true, false, false, true),

                        new DateColumn<ItemType>(true, false, false, false),

                        new ButtonItem<ItemType>(true, false, false, false),

                        new ExplorerContextCatalog<ItemType>(true, false, false, true),

                        new OwnerColumn<ItemType>(true, false, false, true),

                        new FlagColumn<ItemType>(true, false, false, true),

                        new IconItem<ItemType>(true, false, false, true),
                        }));
                }


                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new HiddenColumn<ItemType>(false, false, false, true),

                        new HeaderItem<ItemType>(false, false, false, true),

                        new FooterItem<ItemType>(true, false, false, true),

                        new AccessColumn<ItemType>(true, true, true, false),

                        new ChecksumColumn<ItemType>(true, false, false, false),

                        new LayoutVariantD<ItemType>(true, true, false, true),

                        new ContextItem<ItemType>(false, false, true, false),

                        new ChildColumn<ItemType>(false, false, true, false),

                        new LayoutVariantH<ItemType>(false, false, false, false),

                        new ExtendedItemGroup<ItemType>(true, true, true, false),

                        new EncodingColumn<ItemType>(true, true, true, false),

                        new ProgressItem<ItemType>(true, true, false, false),

                        new ShortcutItem<ItemType>(true, true, false, false),

                        new DropdownItem<ItemType>(true, true, false, false),

                        new CheckableMenuItem<ItemType>(true, true, false, true),
                        }));
                }



                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new FallbackItem<ItemType>(false, false, false)
                        }));
                }

                // Default-sort handling and the GroupMarker lookup work as in
                // BaseItem.BuildSortNodes.
                if (!DisableDefaultSort)
                {
                    foreach (var item in PropertyNames)
                    {
                        PropertyName = item;
                        PropertyName.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            PropertyName = column;
                            if (PropertyName is GroupMarker)
                            {
                                PropertyNames.Add(PropertyName); break;
                            }
                        }
                    }

                }


                Items = PropertyNames.ToArray();
            }
        }


        /// <summary>
        /// Column node built on FileQueryView.AppVersionColumn. Its children follow the same layout
        /// as NameColumn's, with NameColumn listed and CheckItem left out.
        /// </summary>
        public class CheckItem<ItemType> : FileQueryView.AppVersionColumn<ItemType>
        {
            public CheckItem() { }
            public CheckItem(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public CheckItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Returns a CheckItem built with the parameterless constructor, so flag values are not
            /// copied.
            /// </summary>
            public override AppendResult CreateInstance() { return new CheckItem<ItemType>(); }

            protected override void BuildChildren()
            {

                System.Collections.Generic.List<AppendResult> PropertyNames;
                AppendResult PropertyName;

                // BaseItem comes first and is added whether or not the view is initialized.
                PropertyNames = new System.Collections.Generic.List<AppendResult>((new AppendResult[]
                {
                    new BaseItem<ItemType>(false, false, false, false),
                }));

                if (FileSystemSyncView.IsInitialized)
                {
                    // NameColumn takes the place that CheckItem holds in the other lists.
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new NameColumn<ItemType>(true, false, false, true),

                        new DateColumn<ItemType>(true, false, false, false),

                        new ButtonItem<ItemType>(true, false, false, false),

                        new ExplorerContextCatalog<ItemType>(true, false, false, true),

                        new OwnerColumn<ItemType>(true, false, false, true),

                        new FlagColumn<ItemType>(true, false, false, true),

                        new IconItem<ItemType>(true, false, false, true),
                        }));
                }


                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new HiddenColumn<ItemType>(false, false, false, true),

                        new HeaderItem<ItemType>(false, false, false, true),

                        new FooterItem<ItemType>(true, false, false, true),

                        new AccessColumn<ItemType>(true, true, true, false),

                        new ChecksumColumn<ItemType>(true, false, false, false),

                        new LayoutVariantD<ItemType>(true, true, false, true),

                        new ContextItem<ItemType>(false, false, true, false),

                        new ChildColumn<ItemType>(false, false, true, false),

                        new LayoutVariantH<ItemType>(false, false, false, false),

                        new ExtendedItemGroup<ItemType>(true, true, true, false),

                        new EncodingColumn<ItemType>(true, true, true, false),

                        new ProgressItem<ItemType>(true, true, false, false),

                        new ShortcutItem<ItemType>(true, true, false, false),

                        new DropdownItem<ItemType>(true, true, false, false),

                        new CheckableMenuItem<ItemType>(true, true, false, true),
                        }));
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new FallbackItem<ItemType>(false, false, false)
                        }));
                }

                // Same default-sort and GroupMarker handling as in the lists above.
                if (!DisableDefaultSort)
                {
                    foreach (var item in PropertyNames)
                    {
                        PropertyName = item;
                        PropertyName.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            PropertyName = column;
                            if (PropertyName is GroupMarker)
                            {
                                PropertyNames.Add(PropertyName); break;
                            }
                        }
                    }

                }

                Items = PropertyNames.ToArray();
            }
        }


        /// <summary>
        /// Column node built on FileQueryView.AppCopyrightColumn. Its children follow the shared
        /// layout with DateColumn left out.
        /// </summary>
        public class DateColumn<ItemType> : FileQueryView.AppCopyrightColumn<ItemType>
        {
            public DateColumn() { }
            public DateColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public DateColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Returns a DateColumn built with the parameterless constructor, so flag values are
            /// not copied.
            /// </summary>
            public override AppendResult CreateInstance() { return new DateColumn<ItemType>(); }

            protected override void BuildChildren()
            {

                System.Collections.Generic.List<AppendResult> PropertyNames;
                AppendResult PropertyName;

                PropertyNames = new System.Collections.Generic.List<AppendResult>((new AppendResult[]
                {
                    new BaseItem<ItemType>(false, false, false, false),
                }));

                if (FileSystemSyncView.IsInitialized)
                {
                    // Group of 7: NameColumn and CheckItem appear here, and DateColumn does not.
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new NameColumn<ItemType>(true, false, false, true),

                        new CheckItem<ItemType>(true, false, false, true),

                        new ButtonItem<ItemType>(true, false, false, false),

                        new ExplorerContextCatalog<ItemType>(true, false, false, true),

                        new OwnerColumn<ItemType>(true, false, false, true),

                        new FlagColumn<ItemType>(true, false, false, true),

                        new IconItem<ItemType>(true, false, false, true),
                        }));
                }


                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new HiddenColumn<ItemType>(false, false, false, true),

                        new HeaderItem<ItemType>(false, false, false, true),

                        new FooterItem<ItemType>(true, false, false, true),

                        new AccessColumn<ItemType>(true, true, true, false),

                        new ChecksumColumn<ItemType>(true, false, false, false),

                        new LayoutVariantD<ItemType>(true, true, false, true),

                        new ContextItem<ItemType>(false, false, true, false),

                        new ChildColumn<ItemType>(false, false, true, false),

                        new LayoutVariantH<ItemType>(false, false, false, false),

                        new ExtendedItemGroup<ItemType>(true, true, true, false),

                        new EncodingColumn<ItemType>(true, true, true, false),

                        new ProgressItem<ItemType>(true, true, false, false),

                        new ShortcutItem<ItemType>(true, true, false, false),

                        new DropdownItem<ItemType>(true, true, false, false),

                        new CheckableMenuItem<ItemType>(true, true, false, true),
                        }));
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    PropertyNames.AddRange((new AppendResult[]
                        {
                        new FallbackItem<ItemType>(false, false, false)
                        }));
                }

                // Same default-sort and GroupMarker handling as in the lists above.
                if (!DisableDefaultSort)
                {
                    foreach (var item in PropertyNames)
                    {
                        PropertyName = item;
                        PropertyName.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            PropertyName = column;
                            if (PropertyName is GroupMarker)
                            {
                                PropertyNames.Add(PropertyName); break;
                            }
                        }
                    }

                }

                Items = PropertyNames.ToArray();
            }
        }


        public partial class ButtonItem<ItemType> : FileQueryView.DescriptionNode<ItemType>
        {
            /// <summary>
            /// Only constructors and Clone are declared here. The flag constructors forward to
            /// FileQueryView.DescriptionNode.
            /// </summary>
            public ButtonItem() { }
            public ButtonItem(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
            public ButtonItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Clone builds a default instance, so flag values set through the other constructors
            /// are not carried into the copy.
            /// </summary>
            public override AppendResult Clone() { return new ButtonItem<ItemType>(); }
        }
    }
}
