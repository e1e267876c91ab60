/*
 * Builds the sort columns of a file list: each nested column class sorts a sequence by one member
 * of its items and also lists the other columns it works alongside. The `Append` overloads build a
 * key selector as an expression tree over `memberSource`. They then pick `OrderBy` or `ThenBy`, in
 * queryable or in-memory form, from what the incoming sequence already is. The explicit-parameter
 * overload writes its parameter into `SortContext.CachedParameter`, and the parameterless
 * overloads read it back, so the two must share one `SortContext`. `ApplyOrdering` applies one
 * column and then follows `NextInChain`. `InitializeColumns` fills `Items` with companion columns.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    
    
    public partial class FileListView6 : DependencyObject, IPagedDocument
    {
        public partial class IconColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by this column's member using a parameter and member source chosen by the
            /// caller. It always reports itself as `result` and sets `proceed` to true.
            /// </summary>
            public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                // A null `ascending` falls back to `DefaultAscending`. For example, null with
                // `DefaultAscending` false sorts descending, while an explicit true sorts
                // ascending whatever the default is.
                bool isAscending = (ascending.HasValue? ascending.Value : DefaultAscending);
                // Only the parameter is cached, not `memberSource`. A later parameterless `Append`
                // on the same `SortContext` reuses this parameter, but it reads its member from
                // `CachedMemberSource` or from the parameter itself.
                this.SortContext.CachedParameter = parameter;
                // `Expression.Lambda` infers the delegate type from the parameter type and the
                // member type. The `as` cast only succeeds when the parameter is of type `TSource`
                // and the member is a string; otherwise `keySelector` is null and `Compile` fails.
                // `PropertyOrField` throws if `memberSource` has no member of that name.
                System.Linq.Expressions.Expression<System.Func<TSource, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_773793236"), parameter) as System.Linq.Expressions.Expression<System.Func<TSource, string>>);
                // The compiled delegate is what the in-memory branches below sort with. The
                // queryable branches take the expression tree instead, so a query provider can
                // translate it.
                System.Func<TSource, string> compiledKey = keySelector.Compile();
                // Implementing `IOrderedQueryable` alone does not prove a sort has happened,
                // because some unsorted queryables implement it too. A queryable returned by
                // `Queryable.OrderBy` has an expression whose `Type` is exactly
                // `IOrderedQueryable<TSource>`, so only then is this key added as a secondary key.
                if ((Enum as System.Linq.IOrderedQueryable<TSource>) != null && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))
                {
                    // `ThenBy` keeps the earlier sort keys, and this column only breaks ties among
                    // items those keys rank equal.
                    if (isAscending) Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IQueryable<TSource>) != null)
                {
                    // The queryable had no ordering yet, so this member becomes the primary key.
                    if (isAscending) Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IOrderedEnumerable<TSource>) != null)
                {
                    // An in-memory sequence that is already ordered gets this key as a
                    // tie-breaker, evaluated through the compiled delegate.
                    if (isAscending) Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKey);
                    else Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKey);
                }
                else
                {
                    // A plain sequence such as a list starts a new ordering here. Calling `Append`
                    // again on the result reaches the `IOrderedEnumerable` branch, so the second
                    // key is added with `ThenBy` rather than replacing the first.
                    if (isAscending) Enum = Enum.OrderBy(compiledKey);
                    else Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            
            /// <summary>
            /// Fills `Items` with instances of the other column types; the list never includes
            /// `IconColumn` itself. The order in which entries are added becomes their order in
            /// `Items`.
            /// </summary>
            protected override void InitializeColumns()
            {
                // These six entries are always present. The constructor arguments are, in order,
                // `isFileAttribute`, `isSet`, `isRequired` and `isNegated`.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileIdColumn<ItemType>(false, false, false, false),
                            new ThumbnailColumn<ItemType>(true, true, false, false),
                            new ModifiedColumn<ItemType>(true, true, false, false),
                            new CreatedColumn<ItemType>(true, true, false, false),
                            new AccessedColumn<ItemType>(true, true, false, false),
                            new ExtensionColumn<ItemType>(true, true, false, false)});
                // Each optional group is gated by its own read of
                // `FileSystemSyncView.IsInitialized`; this first group adds three entries.
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new FolderItem<ItemType>(true, false, false, false),
                            new FileItem<ItemType>(true, false, false, false),
                            new ArchiveItem<ItemType>(true, true, false, false)});
                }
                // Second gated group, fifteen entries.
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new DateColumn<ItemType>(false, false, false, true),
                            new GroupedColumn<ItemType>(false, false, false, true),
                            new PathColumn<ItemType>(true, false, false, true),
                            new AttributesColumn<ItemType>(true, true, true, false),
                            new CommentColumn<ItemType>(true, false, false, false),
                            new ExportColumn<ItemType>(true, true, false, true),
                            new ChecksumColumn<ItemType>(false, false, true, false),
                            new CachedItem<ItemType>(false, false, true, false),
                            new DebugToolbarLayout<ItemType>(false, false, false, false),
                            new ArchiveToolbarLayout<ItemType>(true, true, true, false),
                            new FlagColumn<ItemType>(true, true, true, false),
                            new FlatLayout<ItemType>(true, true, false, false),
                            new MaskedColumn<ItemType>(true, true, false, false),
                            new ColumnSet<ItemType>(true, true, false, false),
                            new AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // `ActionColumn` is built with the three-argument form, which leaves `IsRequired`
                // untouched.
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new ActionColumn<ItemType>(false, false, false)});
                }
                // Runs only while this column's own `DisableDefaultSort` is false. When it is
                // true, the listed columns keep whatever value they had, and no group marker is
                // taken over from `SortSource`.
                if ((this.DisableDefaultSort == false))
                {
                    foreach (AppendResult column in columns)
                    {
                        // Clears the flag on every listed column, whatever their constructors set.
                        column.DisableDefaultSort = false;
                    }
                    // When `SortSource` is null this scan is skipped, and `Items` holds only the
                    // columns built above.
                    if (SortSource != null)
                    foreach (AppendResult candidate in SortSource.Criteria)
                    {
                        if (candidate is GroupMarker)
                        {
                            columns.Add(candidate);
                            // Stopping at the first match means at most one `GroupMarker` is
                            // appended, even when `Criteria` holds several.
                            break;
                        }
                    }
                }
                // Worked count: with `IsInitialized` false, `Items` has 6 entries. With it true it
                // has 6 + 3 + 15 + 1 = 25, and 26 if default sorting is on and
                // `SortSource.Criteria` holds a `GroupMarker`.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column whose sort key is a nullable `TimeSpan` read from the member named by `Property`.
        /// </summary>
        public class ThumbnailColumn<ItemType> : AppendResult
        {

            /// <summary>
            /// Leaves every flag at its default; `Clone` uses this constructor.
            /// </summary>
            public ThumbnailColumn()
            {
            }

            /// <summary>
            /// Sets three flags and leaves `IsRequired` at its default.
            /// </summary>
            public ThumbnailColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public ThumbnailColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance built with the parameterless constructor, so flags set
            /// through the other constructors are not carried over to the copy.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ThumbnailColumn<ItemType>();
            }

            public override System.String Name { get { return "VideoLength"; } }
            /// <summary>
            /// This is the same member name the key selectors below read, so a change here must be
            /// made in both `Append` bodies as well.
            /// </summary>
            public override System.String Property { get { return "_1675596880"; } }
            /// <summary>
            /// `Next` always reports null and drops any value assigned to it; chaining goes through
            /// `NextInChain` instead.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Applies this column in its default direction, then hands the sequence to
            /// `NextInChain`, which does the same in turn. A chain of three columns therefore
            /// yields a primary sort followed by two `ThenBy` keys.
            /// </summary>
            public override void ApplyOrdering<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out bool proceed)
            {
                AppendResult result;
                Append(ref Enum, out result, out proceed);
                // The walk ends when there is no next column, or when a step sets `proceed` to
                // false.
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ApplyOrdering(ref Enum, out proceed);
            }

            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult result, out bool proceed)
            {
                // Passing null for the direction makes the next overload use `DefaultAscending`.
                Append(ref Enum, null, out result, out proceed);
            }

            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool isAscending = (ascending.HasValue? ascending.Value : DefaultAscending);
                // With nothing cached, a fresh parameter of type `ItemType` named "d" is created.
                // The lambda cast below then only succeeds when `TSource` is `ItemType`.
                System.Linq.Expressions.ParameterExpression parameter = this.SortContext.CachedParameter==null?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):this.SortContext.CachedParameter;
                // A cached member source lets the key be read from an expression reached through
                // the parameter. Without one, the member is read directly off the parameter, as in
                // `d => d.member`.
                System.Linq.Expressions.Expression memberSource = this.SortContext.CachedMemberSource==null?(System.Linq.Expressions.Expression)parameter:this.SortContext.CachedMemberSource;
                // The key is a nullable `TimeSpan`. In the in-memory branches the default comparer
                // ranks null below any value, so items with no value come first when ascending and
                // last when descending.
                System.Linq.Expressions.Expression<System.Func<TSource, System.TimeSpan?>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1675596880"), parameter) as System.Linq.Expressions.Expression<System.Func<TSource, System.TimeSpan?>>);
                System.Func<TSource, System.TimeSpan?> compiledKey = keySelector.Compile();
                // Same branch order as the explicit-parameter overload: queryable `ThenBy` only
                // after a real `OrderBy`, then queryable `OrderBy`, then the in-memory `ThenBy`,
                // then the in-memory `OrderBy`.
                if ((Enum as System.Linq.IOrderedQueryable<TSource>) != null && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))
                {
                    if (isAscending) Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IQueryable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IOrderedEnumerable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKey);
                    else Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending) Enum = Enum.OrderBy(compiledKey);
                    else Enum = Enum.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// Variant that takes the parameter and member source from the caller; it reads the
            /// same member as the overload above.
            /// </summary>
            public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool isAscending = (ascending.HasValue? ascending.Value : DefaultAscending);
                // Stores the parameter for later parameterless calls on this `SortContext`;
                // `memberSource` is used only for this call.
                this.SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TSource, System.TimeSpan?>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1675596880"), parameter) as System.Linq.Expressions.Expression<System.Func<TSource, System.TimeSpan?>>);
                System.Func<TSource, System.TimeSpan?> compiledKey = keySelector.Compile();
                if ((Enum as System.Linq.IOrderedQueryable<TSource>) != null && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))
                {
                    if (isAscending) Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IQueryable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IOrderedEnumerable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKey);
                    else Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending) Enum = Enum.OrderBy(compiledKey);
                    else Enum = Enum.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// Same assembly of `Items` as in `IconColumn`, except this list leaves out
            /// `ThumbnailColumn` and includes `IconColumn` in its place.
            /// </summary>
            protected override void InitializeColumns()
            {
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileIdColumn<ItemType>(false, false, false, false),
                            new IconColumn<ItemType>(true, false, false, true),
                            new ModifiedColumn<ItemType>(true, true, false, false),
                            new CreatedColumn<ItemType>(true, true, false, false),
                            new AccessedColumn<ItemType>(true, true, false, false),
                            new ExtensionColumn<ItemType>(true, true, false, false)});
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new FolderItem<ItemType>(true, false, false, false),
                            new FileItem<ItemType>(true, false, false, false),
                            new ArchiveItem<ItemType>(true, true, false, false)});
                }
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new DateColumn<ItemType>(false, false, false, true),
                            new GroupedColumn<ItemType>(false, false, false, true),
                            new PathColumn<ItemType>(true, false, false, true),
                            new AttributesColumn<ItemType>(true, true, true, false),
                            new CommentColumn<ItemType>(true, false, false, false),
                            new ExportColumn<ItemType>(true, true, false, true),
                            new ChecksumColumn<ItemType>(false, false, true, false),
                            new CachedItem<ItemType>(false, false, true, false),
                            new DebugToolbarLayout<ItemType>(false, false, false, false),
                            new ArchiveToolbarLayout<ItemType>(true, true, true, false),
                            new FlagColumn<ItemType>(true, true, true, false),
                            new FlatLayout<ItemType>(true, true, false, false),
                            new MaskedColumn<ItemType>(true, true, false, false),
                            new ColumnSet<ItemType>(true, true, false, false),
                            new AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new ActionColumn<ItemType>(false, false, false)});
                }
                if ((this.DisableDefaultSort == false))
                {
                    foreach (AppendResult column in columns)
                    {
                        // Every listed column gets default sorting enabled here, including the
                        // `IconColumn` entry.
                        column.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                    foreach (AppendResult candidate in SortSource.Criteria)
                    {
                        if (candidate is GroupMarker)
                        {
                            columns.Add(candidate);
                            break;
                        }
                    }
                }
                // `Items` ends with 6, 25 or 26 entries, under the same conditions as in
                // `IconColumn`.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column whose sort key is a nullable `int` read from the member named by `Property`.
        /// </summary>
        public class ModifiedColumn<ItemType> : AppendResult
        {
            public ModifiedColumn()
            {
            }

            public ModifiedColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// The four-argument form is the one `InitializeColumns` uses for this type.
            /// </summary>
            public ModifiedColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            public override AppendResult Clone()
            {
                // As with the other columns, the copy starts with default flags.
                return new ModifiedColumn<ItemType>();
            }

            public override System.String Name { get { return "VideoDataRate"; } }
            /// <summary>
            /// Must stay equal to the member name used in both key selectors of this class.
            /// </summary>
            public override System.String Property { get { return "__1467036747"; } }
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Walks the sort chain in the same way as `ThumbnailColumn.ApplyOrdering`.
            /// </summary>
            public override void ApplyOrdering<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out bool proceed)
            {
                AppendResult result;
                Append(ref Enum, out result, out proceed);
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ApplyOrdering(ref Enum, out proceed);
            }

            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult result, out bool proceed)
            {
                Append(ref Enum, null, out result, out proceed);
            }

            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool isAscending = (ascending.HasValue? ascending.Value : DefaultAscending);
                // Falls back to a new parameter "d" of type `ItemType` when `SortContext` has none
                // cached.
                System.Linq.Expressions.ParameterExpression parameter = this.SortContext.CachedParameter==null?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):this.SortContext.CachedParameter;
                System.Linq.Expressions.Expression memberSource = this.SortContext.CachedMemberSource==null?(System.Linq.Expressions.Expression)parameter:this.SortContext.CachedMemberSource;
                // Nullable `int` key. The cast fails, and `Compile` then fails, if the member is
                // of any other type, including a non-nullable `int`.
                System.Linq.Expressions.Expression<System.Func<TSource, System.Int32?>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1467036747"), parameter) as System.Linq.Expressions.Expression<System.Func<TSource, System.Int32?>>);
                System.Func<TSource, System.Int32?> compiledKey = keySelector.Compile();
                if ((Enum as System.Linq.IOrderedQueryable<TSource>) != null && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))
                {
                    if (isAscending) Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IQueryable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IOrderedEnumerable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKey);
                    else Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending) Enum = Enum.OrderBy(compiledKey);
                    else Enum = Enum.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// The caller's parameter is cached and reused by later parameterless calls that share
            /// this `SortContext`.
            /// </summary>
            public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool isAscending = (ascending.HasValue? ascending.Value : DefaultAscending);
                this.SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TSource, System.Int32?>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1467036747"), parameter) as System.Linq.Expressions.Expression<System.Func<TSource, System.Int32?>>);
                System.Func<TSource, System.Int32?> compiledKey = keySelector.Compile();
                if ((Enum as System.Linq.IOrderedQueryable<TSource>) != null && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))
                {
                    if (isAscending) Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IQueryable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if ((Enum as System.Linq.IOrderedEnumerable<TSource>) != null)
                {
                    if (isAscending) Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKey);
                    else Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending) Enum = Enum.OrderBy(compiledKey);
                    else Enum = Enum.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// Builds `Items` without a `ModifiedColumn`, listing `IconColumn` and
            /// `ThumbnailColumn` ahead of the date columns.
            /// </summary>
            protected override void InitializeColumns()
            {
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileIdColumn<ItemType>(false, false, false, false),
                            new IconColumn<ItemType>(true, false, false, true),
                            new ThumbnailColumn<ItemType>(true, true, false, false),
                            new CreatedColumn<ItemType>(true, true, false, false),
                            new AccessedColumn<ItemType>(true, true, false, false),
                            new ExtensionColumn<ItemType>(true, true, false, false)});
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new FolderItem<ItemType>(true, false, false, false),
                            new FileItem<ItemType>(true, false, false, false),
                            new ArchiveItem<ItemType>(true, true, false, false)});
                }
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new DateColumn<ItemType>(false, false, false, true),
                            new GroupedColumn<ItemType>(false, false, false, true),
                            new PathColumn<ItemType>(true, false, false, true),
                            new AttributesColumn<ItemType>(true, true, true, false),
                            new CommentColumn<ItemType>(true, false, false, false),
                            new ExportColumn<ItemType>(true, true, false, true),
                            new ChecksumColumn<ItemType>(false, false, true, false),
                            new CachedItem<ItemType>(false, false, true, false),
                            new DebugToolbarLayout<ItemType>(false, false, false, false),
                            new ArchiveToolbarLayout<ItemType>(true, true, true, false),
                            new FlagColumn<ItemType>(true, true, true, false),
                            new FlatLayout<ItemType>(true, true, false, false),
                            new MaskedColumn<ItemType>(true, true, false, false),
                            new ColumnSet<ItemType>(true, true, false, false),
                            new AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                            new ActionColumn<ItemType>(false, false, false)});
                }
                if ((this.DisableDefaultSort == false))
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    // Only the first `GroupMarker` found in `SortSource.Criteria` is carried over.
                    if (SortSource != null)
                    foreach (AppendResult candidate in SortSource.Criteria)
                    {
                        if (candidate is GroupMarker)
                        {
                            columns.Add(candidate);
                            break;
                        }
                    }
                }
                // The array is created fresh on each call, so later changes to the local list do
                // not reach `Items`.
                Items = columns.ToArray();
            }
        }
        
        public partial class CreatedColumn<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Leaves every flag at its default; `Clone` relies on this constructor.
            /// </summary>
            public CreatedColumn()
            {
            }
            
            public CreatedColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// `InitializeColumns` in the other classes builds this column with `isFileAttribute`
            /// and `isSet` true and `isRequired` and `isNegated` false.
            /// </summary>
            public CreatedColumn(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override AppendResult Clone()
            {
                // The copy does not keep the flags passed to the original.
                return new CreatedColumn<ItemType>();
            }
            
            public override System.String Name { get { return "VideoFrameHeight"; } }
            public override System.String Property { get { return "_310031648"; } }
            /// <summary>
            /// Always reports null and drops assignments; `ApplyOrdering` follows `NextInChain`
            /// instead.
            /// </summary>
            public override AppendResult Next { get { return null; } set {} }
            
            /// <summary>
            /// Sorts by this column in its default direction, then continues along `NextInChain`
            /// for as long as `proceed` stays true.
            /// </summary>
            public override void ApplyOrdering<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out bool proceed)
            {
                AppendResult result;
                Append(ref Enum, out result, out proceed);
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ApplyOrdering(ref Enum, out proceed);
            }
            
            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult result, out bool proceed)
            {
                // Forwards with a null direction, so `DefaultAscending` decides the order.
                Append(ref Enum, null, out result, out proceed);
            }
        }
    }
}
