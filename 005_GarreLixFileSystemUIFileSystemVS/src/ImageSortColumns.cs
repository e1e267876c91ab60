/*
 * Nested column classes that each sort a sequence by one string member, read through a LINQ
 * expression tree, and can list the sibling columns a view offers. Append picks the operator from
 * the runtime shape of the incoming sequence. An already ordered query gets Queryable.ThenBy, any
 * other query gets Queryable.OrderBy, an ordered in-memory sequence gets Enumerable.ThenBy and
 * anything else gets Enumerable.OrderBy, so chained columns give one primary key followed by
 * tie-breakers. ApplySortChain runs a column's Append and then follows NextInChain while proceed
 * stays true. The overload taking an explicit parameter and source stores that parameter in
 * SortContext.CachedParameter, and the shorter overloads reuse it, along with
 * SortContext.CachedMemberSource, when those are set.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    public partial class ImageSortColumns : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DefaultSortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by the member named Label, read from source rather than from the parameter
            /// itself, while the lambda still takes the parameter as its one argument. The
            /// parameter is also recorded for the shorter Append overloads. On every path result is
            /// set to this and proceed to true, so a chain driven through ApplySortChain never
            /// stops at this column.
            /// </summary>
            public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                // A null override falls back to DefaultAscending; passing false sorts descending
                // even when DefaultAscending is true.
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Stored before the key is built, so later calls of the shorter Append overloads,
                // which use SortContext.CachedParameter whenever it is non-null, build their
                // lambdas over this same ParameterExpression.
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "Label"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>;
                // Delegate form of the key for the Enumerable branches; the Queryable branches
                // take the expression tree instead, so a query provider can translate it.
                System.Func<TEntity, string> compiledKey = keySelector.Compile();
                // The interface check alone is not enough, because a queryable can implement
                // IOrderedQueryable without having been sorted. The expression's static type is
                // IOrderedQueryable only after an ordering operator such as OrderBy or ThenBy.
                // Example: the first column turns an unsorted query into OrderBy(...), and a
                // second column then sees that type and adds ThenBy instead of replacing the
                // primary key.
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    // Any other query, including one whose type implements IOrderedQueryable but
                    // whose expression is not an ordering call, gets a new primary ordering.
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        // An IOrderedEnumerable already carries a sort, so ThenBy keeps the
                        // earlier keys as primary and uses Label only to order items that tie on
                        // them.
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            // Plain sequences such as lists or arrays get Enumerable.OrderBy. It
                            // is deferred, so nothing is sorted until the caller enumerates Enum.
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Fills Items with the columns offered alongside this one. There are eight fixed
            /// siblings, not including DefaultSortColumn itself, then fifteen more and one
            /// AdvancedMenuItem when FileSystemSyncView.IsInitialized holds. Worked count:
            /// initialized, with a GroupMarker present in ColumnSource, gives 8 + 15 + 1 + 1 = 25
            /// entries. Not initialized gives 8, or 9 with the GroupMarker.
            /// </summary>
            protected override void BuildColumnList()
            {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                // Each sibling is a new instance. The four flags follow the order the shown
                // four-argument constructors assign them: IsFileAttribute, IsSet, IsRequired,
                // IsNegated.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new TitleSortColumn<ItemType>(true, false, false, false),
                            new CodeColumn<ItemType>(true, false, false, false),
                            new AlternateImageSort<ItemType>(true, false, false, false),
                            new DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageAuthorSort<ItemType>(true, false, false, false),
                            new CopyrightColumn<ItemType>(true, false, false, false),
                            new FavoritesEntry<ItemType>(true, true, false, false),
                            new HistoryEntry<ItemType>(true, true, false, false)});
                // The fifteen extra columns appear only once FileSystemSyncView reports
                // initialization. AddRange appends them, so they always follow the fixed eight.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new ArchiveEntry<ItemType>(false, false, false, true),
                                new ClipboardEntry<ItemType>(false, false, false, true),
                                new CompressMenuItem<ItemType>(true, false, false, true),
                                new ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new AuditRecordColumns<ItemType>(true, true, false, true),
                                new CompactItemLayout<ItemType>(false, false, true, false),
                                new ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new DetailItemLayout<ItemType>(true, true, true, false),
                                new BackupMenuItem<ItemType>(true, true, true, false),
                                new ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new DefaultColumnSet<ItemType>(true, true, false, false),
                                new AuditColumnSet<ItemType>(true, true, false, false),
                                new DesktopEntry<ItemType>(true, true, false, true)});
                }
                // Checked on its own, so AdvancedMenuItem, built with three flags, lands after the
                // fifteen-column block whenever the flag is set.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // The entries are cleared and a GroupMarker added only when this column's own
                // DisableDefaultSort is false; otherwise Items is the list exactly as built.
                if ((DisableDefaultSort == false))
                {
                    // Clears DisableDefaultSort on every entry built above, including the
                    // conditional ones. The GroupMarker appended next is added after this loop and
                    // is not touched by it.
                    foreach (AppendResult item in columns)
                    {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // With no ColumnSource, the list ends without a GroupMarker.
                    if ((ColumnSource != null))
                    {
                        // Takes the first GroupMarker in ColumnSource.Columns and stops. The list
                        // holds the same object that ColumnSource holds, not a new one, so a
                        // change made through either is seen by both.
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            column = item;
                            if ((column is GroupMarker))
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // ToArray makes a new array, so Items does not follow later changes to the local
                // list.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column reported under the Name ImageTitle. Its Append overloads look up the string
        /// member given by Property, by that literal name, on the item or on the cached member
        /// source.
        /// </summary>
        public class TitleSortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateEmpty; every flag keeps its default value.
            /// </summary>
            public TitleSortColumn()
            {
            }
            /// <summary>
            /// The three-flag form leaves IsRequired at whatever default AppendResult gives it.
            /// </summary>
            public TitleSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Four-flag form used by the BuildColumnList lists. For example, (true, false, false,
            /// false) sets only IsFileAttribute.
            /// </summary>
            public TitleSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a new instance of the same closed generic type with no flags set, not a copy
            /// of this one's settings.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new TitleSortColumn<ItemType>();
            }
            /// <summary>
            /// Display key only; the key selectors use the Property string, not Name.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "ImageTitle";
                }
            }
            /// <summary>
            /// The Append overloads repeat this literal rather than reading Property, so a change
            /// here must be made in them too. The member must exist on the item type and be a
            /// string, or the key cannot be built.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__1473732534";
                }
            }
            /// <summary>
            /// Always reads null and discards assignments. Chaining instead goes through
            /// NextInChain, which ApplySortChain follows.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(AppendResult);
                }
                set
                {
                }
            }
            /// <summary>
            /// Sorts with the default direction, then recurses into NextInChain while proceed is
            /// true. A chain A, B, C applied to an unsorted query therefore becomes
            /// OrderBy(A).ThenBy(B).ThenBy(C), because each later column sees an ordered
            /// expression. The proceed value returned is the one from the last call that ran.
            /// </summary>
            public override void ApplySortChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult result;
                Append<TEntity>(ref Enum, out result, out proceed);
                // result is this, so the NextInChain read here is this column's own link.
                if (((result.NextInChain != null)
                            && proceed))
                {
                    result.NextInChain.ApplySortChain<TEntity>(ref Enum, out proceed);
                }
            }
            /// <summary>
            /// Passes a null override, so the direction comes from DefaultAscending.
            /// </summary>
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                Append<TEntity>(ref Enum, default(System.Nullable<bool>), out result, out proceed);
            }
            /// <summary>
            /// Builds the key over the cached parameter and member source when SortContext holds
            /// them, and otherwise over a new parameter of ItemType named d. It then reorders Enum
            /// in place with the same four-way choice as the other overload.
            /// </summary>
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // A new parameter is typed ItemType, so without a cached parameter the key cast
                // succeeds only when TEntity is ItemType.
                if ((SortContext.CachedParameter == null))
                {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TEntity, string> compiledKey;
                // With a cached member source, the member is read from that expression instead of
                // from the parameter. The source must be built over the same parameter, or Compile
                // fails with an InvalidOperationException for a variable that is not in scope.
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1473732534"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                else
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1473732534"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                // Serves the Enumerable branches below; a new delegate is compiled on each call.
                compiledKey = keySelector.Compile();
                // Same ordered-expression test as elsewhere. A query just returned by
                // Queryable.OrderBy has an expression typed IOrderedQueryable<TEntity> and chains
                // with ThenBy, while an unsorted query's expression has another type and falls
                // through to OrderBy.
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        // An in-memory sequence sorted earlier keeps those keys as primary, and
                        // this member only breaks ties.
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            // Enumerable.OrderBy is a stable sort, so items with equal keys keep
                            // their input order in either direction.
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Keyed on this column's member read from source, with the lambda over parameter. Like
            /// the DefaultSortColumn overload, it records parameter in SortContext.CachedParameter
            /// before doing anything that can fail.
            /// </summary>
            public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Written before the key is built, so if the cast or Compile later fails, the
                // cached parameter stays set for the next call.
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__1473732534"), new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                System.Func<TEntity, string> compiledKey = keySelector.Compile();
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Same layout as DefaultSortColumn's list, except that the first slot holds
            /// DefaultSortColumn with every flag false and TitleSortColumn itself is left out.
            /// </summary>
            protected override void BuildColumnList()
            {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new DefaultSortColumn<ItemType>(false, false, false, false),
                            new CodeColumn<ItemType>(true, false, false, false),
                            new AlternateImageSort<ItemType>(true, false, false, false),
                            new DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageAuthorSort<ItemType>(true, false, false, false),
                            new CopyrightColumn<ItemType>(true, false, false, false),
                            new FavoritesEntry<ItemType>(true, true, false, false),
                            new HistoryEntry<ItemType>(true, true, false, false)});
                // Fifteen extra columns, only after FileSystemSyncView initialization.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new ArchiveEntry<ItemType>(false, false, false, true),
                                new ClipboardEntry<ItemType>(false, false, false, true),
                                new CompressMenuItem<ItemType>(true, false, false, true),
                                new ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new AuditRecordColumns<ItemType>(true, true, false, true),
                                new CompactItemLayout<ItemType>(false, false, true, false),
                                new ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new DetailItemLayout<ItemType>(true, true, true, false),
                                new BackupMenuItem<ItemType>(true, true, true, false),
                                new ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new DefaultColumnSet<ItemType>(true, true, false, false),
                                new AuditColumnSet<ItemType>(true, true, false, false),
                                new DesktopEntry<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // When this column's DisableDefaultSort is true, the entries keep their flags and
                // no GroupMarker is added.
                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in columns)
                    {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker found is shared into this list.
                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            column = item;
                            if ((column is GroupMarker))
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives a new array built from the list.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Same shape as TitleSortColumn, but reported as ImageSubject and keyed on its own member
        /// name; the code differs only in those literals.
        /// </summary>
        public class CodeColumn<ItemType> : AppendResult
        {
            public CodeColumn()
            {
            }
            /// <summary>
            /// IsRequired is not assigned here and keeps its default.
            /// </summary>
            public CodeColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public CodeColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Lets a caller get a blank column of the same kind without naming ItemType.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new CodeColumn<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "ImageSubject";
                }
            }
            /// <summary>
            /// Must name a string member of the item type; the Append overloads below repeat the
            /// same literal.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__2032496829";
                }
            }
            /// <summary>
            /// Reads null and ignores assignments; ApplySortChain uses NextInChain instead.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(AppendResult);
                }
                set
                {
                }
            }
            /// <summary>
            /// Applies this column with its default direction and then hands the reordered Enum to
            /// the next link, stopping at the first null link or false proceed.
            /// </summary>
            public override void ApplySortChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult result;
                Append<TEntity>(ref Enum, out result, out proceed);
                if (((result.NextInChain != null)
                            && proceed))
                {
                    result.NextInChain.ApplySortChain<TEntity>(ref Enum, out proceed);
                }
            }
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                Append<TEntity>(ref Enum, default(System.Nullable<bool>), out result, out proceed);
            }
            /// <summary>
            /// Sorts by this column's member. The lambda parameter is the cached one or a new
            /// ItemType parameter, and the member is read from the cached member source when one
            /// exists, otherwise from the parameter.
            /// </summary>
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((SortContext.CachedParameter == null))
                {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TEntity, string> compiledKey;
                // Choosing the cached member source changes only where the member is read from;
                // the lambda still takes a single parameter.
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__2032496829"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                else
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__2032496829"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                compiledKey = keySelector.Compile();
                // An expression typed IOrderedQueryable means an earlier column has already
                // ordered the query, so this key becomes a tie-breaker.
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        // Interface test only; in-memory sequences have no expression to inspect.
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Explicit form that reads the member from source and stores parameter for the other
            /// overloads of these columns.
            /// </summary>
            public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Later parameterless Append calls see this parameter as long as nothing replaces
                // it.
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__2032496829"), new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                System.Func<TEntity, string> compiledKey = keySelector.Compile();
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// This list puts TitleSortColumn second and leaves CodeColumn out; the rest matches
            /// the other lists.
            /// </summary>
            protected override void BuildColumnList()
            {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new DefaultSortColumn<ItemType>(false, false, false, false),
                            new TitleSortColumn<ItemType>(true, false, false, false),
                            new AlternateImageSort<ItemType>(true, false, false, false),
                            new DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageAuthorSort<ItemType>(true, false, false, false),
                            new CopyrightColumn<ItemType>(true, false, false, false),
                            new FavoritesEntry<ItemType>(true, true, false, false),
                            new HistoryEntry<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new ArchiveEntry<ItemType>(false, false, false, true),
                                new ClipboardEntry<ItemType>(false, false, false, true),
                                new CompressMenuItem<ItemType>(true, false, false, true),
                                new ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new AuditRecordColumns<ItemType>(true, true, false, true),
                                new CompactItemLayout<ItemType>(false, false, true, false),
                                new ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new DetailItemLayout<ItemType>(true, true, true, false),
                                new BackupMenuItem<ItemType>(true, true, true, false),
                                new ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new DefaultColumnSet<ItemType>(true, true, false, false),
                                new AuditColumnSet<ItemType>(true, true, false, false),
                                new DesktopEntry<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                                new AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // The entry flags are cleared only when this column's own DisableDefaultSort is
                // false.
                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in columns)
                    {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            column = item;
                            if ((column is GroupMarker))
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }
        public partial class AlternateImageSort<ItemType> : AppendResult
        {
            /// <summary>
            /// Parameterless form for CreateEmpty.
            /// </summary>
            public AlternateImageSort()
            {
            }
            /// <summary>
            /// The three-flag form leaves IsRequired unset.
            /// </summary>
            public AlternateImageSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public AlternateImageSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a blank AlternateImageSort of the same ItemType.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new AlternateImageSort<ItemType>();
            }
            /// <summary>
            /// Reported as ImageTakenOn, but the key is cast to a string selector. Values therefore
            /// sort as text, so "10" sorts before "9" because '1' comes before '9'.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "ImageTakenOn";
                }
            }
            /// <summary>
            /// String member looked up by name in the Append overload below.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_1588596689";
                }
            }
            /// <summary>
            /// Always null on read, and writes are dropped.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(AppendResult);
                }
                set
                {
                }
            }
            /// <summary>
            /// Recurses through NextInChain after sorting, so columns earlier in the chain give the
            /// primary keys.
            /// </summary>
            public override void ApplySortChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult result;
                Append<TEntity>(ref Enum, out result, out proceed);
                if (((result.NextInChain != null)
                            && proceed))
                {
                    result.NextInChain.ApplySortChain<TEntity>(ref Enum, out proceed);
                }
            }
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                Append<TEntity>(ref Enum, default(System.Nullable<bool>), out result, out proceed);
            }
            /// <summary>
            /// The direction comes from the override if given, otherwise from DefaultAscending. The
            /// key is built over the cached parameter and member source when present, else over a
            /// new parameter of ItemType.
            /// </summary>
            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, System.Nullable<bool> ascendingOverride, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TEntity, string>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing the cached parameter keeps this lambda on the same ParameterExpression
                // as a member source built by the explicit overload.
                if ((SortContext.CachedParameter == null))
                {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TEntity, string> compiledKey;
                if ((SortContext.CachedMemberSource == null))
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1588596689"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                else
                {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1588596689"), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TEntity, string>>);
                }
                compiledKey = keySelector.Compile();
                // Chains with Queryable.ThenBy only when the query's expression is already an
                // ordering call.
                if ((Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>)))
                {
                    if (ascending)
                    {
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                    else
                    {
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    }
                }
                else
                {
                    if ((Enum is System.Linq.IQueryable<TEntity>))
                    {
                        if (ascending)
                        {
                            Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                        else
                        {
                            Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                        }
                    }
                    else
                    {
                        // Ordered in-memory input keeps its earlier keys; this member breaks ties.
                        if ((Enum is System.Linq.IOrderedEnumerable<TEntity>))
                        {
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledKey);
                            }
                        }
                        else
                        {
                            // Unsorted in-memory input gets a fresh, deferred, stable ordering by
                            // this member.
                            if (ascending)
                            {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, compiledKey);
                            }
                            else
                            {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledKey);
                            }
                        }
                    }
                }
            }
        }
    }
}
