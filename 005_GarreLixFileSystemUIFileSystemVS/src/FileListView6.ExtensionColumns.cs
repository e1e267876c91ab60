/*
 * Sorts a sequence by one fixed int? member of the item type, through column objects nested in
 * FileListView6, and adds one column set that only forwards to a base class. A caller hands a
 * sequence to Apply or Append. Append builds a lambda that reads the member, then starts an
 * ordering with OrderBy/OrderByDescending or extends an existing one with ThenBy/ThenByDescending,
 * using the Queryable or Enumerable operators according to what the sequence really is. Apply then
 * follows NextInChain, so several columns stack into one multi-key sort. Both Append forms share
 * SortContext.CachedParameter and CachedMemberSource, so a parameter stored by one call is reused
 * by later calls. BuildRules fills Items with sibling columns, and which ones it adds depends on
 * FileSystemSyncView.IsInitialized and on DisableDefaultSort.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView6
    {
        /// <summary>
        /// Sort column whose key is the member named by Property. Its BuildRules list holds the
        /// other columns but never an AccessedColumn itself.
        /// </summary>
        public class AccessedColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves every flag at the value the base class gives it. CreateCopy builds its copies
            /// with this constructor.
            /// </summary>
            public AccessedColumn() {}
            /// <summary>
            /// Three-flag form. IsRequired is not assigned here, so it keeps whatever value the
            /// base class starts it with.
            /// </summary>
            public AccessedColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Four-flag form, used by the BuildRules lists. The arguments map in order to
            /// IsFileAttribute, IsSet, IsRequired and IsNegated, so (true, true, false, false)
            /// gives a file attribute that is set, not required and not negated.
            /// </summary>
            public AccessedColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a new column made by the parameterless constructor, so the four flags and
            /// any other state of this instance do not reach the copy.
            /// </summary>
            public override AppendResult CreateCopy() { return new FileListView6.AccessedColumn<ItemType>(); }
            /// <summary>
            /// Name is a label only. The member actually read as the sort key is the one in
            /// Property and in the PropertyOrField calls below.
            /// </summary>
            public override string Name {
                get { return "VideoFrameRate"; }
            }
            /// <summary>
            /// Same literal as the PropertyOrField calls in both Append overloads. All three must
            /// name the same member, or the reported property and the real sort key no longer
            /// match.
            /// </summary>
            public override string Property {
                get { return "__1495611533"; }
            }
            /// <summary>
            /// Reading always gives null and any assignment is dropped. Apply chains through
            /// NextInChain, not through this property.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            /// <summary>
			/// Стабильное при совпадении Сортировка по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="succeeded">Достижимость получившегося перечисления</param>
            public override void Apply<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                // Append always sets result to this column, so result.NextInChain below is this
                // column's own chain link.
                AppendResult result;
                // No direction is passed, so this step sorts by DefaultAscending.
                this.Append(ref Enum, out result, out succeeded);
                
                // Recursion stops at the first column whose NextInChain is null. The sequence
                // handed on is already ordered, so the next column extends it with ThenBy: columns
                // A then B yield OrderBy(A).ThenBy(B).
                if(result.NextInChain != null && succeeded)
                    result.NextInChain.Apply(ref Enum, out succeeded);
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                // Passes a null direction, which the next overload turns into DefaultAscending.
                Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="ascending">Направление сортировки, true сортировка по возрастанию, false - по убыванию, null - по умолчанию.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // Success is set before any work and never cleared. A failure shows up as an
                // exception instead, for example ArgumentNullException from OrderBy when Enum is
                // null.
                succeeded = true;
                result = this;
                
                // Null means use DefaultAscending. An explicit true or false overrides it for this
                // call only.
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Reuses the parameter stored by the overload that takes one, so lambdas built
                // across calls share a single parameter. If none is stored, a new parameter of
                // type ItemType named d is made.
                System.Linq.Expressions.ParameterExpression parameter =
                    (SortContext.CachedParameter == null ?
                        System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                        : SortContext.CachedParameter);
                
                // When CachedMemberSource is set, the key is read from that expression instead of
                // directly from the parameter. The cached expression must be built on the same
                // parameter, or Compile throws because the lambda body refers to an undefined
                // variable.
                System.Linq.Expressions.Expression memberSource;
                if(SortContext.CachedMemberSource == null)
                    memberSource = parameter;
                else
                    memberSource = SortContext.CachedMemberSource;
                
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                memberSource, 
                                "__1495611533"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                // The compiled delegate serves the in-memory branches. The queryable branches pass
                // the expression tree itself so that a query provider can translate it.
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // Extends an ordering only when the query's expression is typed
                // IOrderedQueryable<TElement>, which is what a Queryable OrderBy call produces. A
                // source can implement IOrderedQueryable without having been sorted, so the
                // interface check alone cannot tell whether a primary ordering exists.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    // Enum is replaced by a new deferred query, not sorted in place. Nothing runs
                    // until the caller enumerates the result.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    // A queryable that is not yet ordered starts a new ordering with the
                    // expression-tree overloads.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    // An in-memory sequence already sorted by an earlier column keeps that order,
                    // and this key only breaks its ties.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    // Any other sequence starts a new stable ordering. With Comparer<int?>.Default
                    // nulls sort first, so keys 3, null, 1 give null, 1, 3 ascending and 3, 1,
                    // null descending.
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="parameter">Параметр-идентификатор (параметр вызова лямбда функции).</param>
			/// <param name="source">Выражение свойства объекта, права часть по которому производить сортировку.</param>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="ascending">Направление сортировки, true сортировка по возрастанию, false - по убыванию, null - по умолчанию.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            /// <typeparam name="TElement">Тип элементов перечисления.</typeparam>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // Same contract as the shorter overload: succeeded is set to true and result is
                // this column.
                succeeded = true;
                result = this;
                
                // Same direction rule as above: null falls back to DefaultAscending.
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Stores the caller's parameter so later calls of the shorter overload build their
                // lambdas on it. CachedMemberSource is left untouched here.
                SortContext.CachedParameter = parameter;
                
                // The key is read from the given source rather than from the parameter, so source
                // must be built on parameter. The as-cast rule above applies, with the parameter's
                // own type taking the place of ItemType.
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                source, 
                                "__1495611533"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                // Compiled for the enumerable branches. The queryable branches below use the tree
                // form.
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // The branch order is the same as in the shorter overload: ordered queryable,
                // plain queryable, ordered enumerable, then any other sequence.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    // An earlier ordering stays primary, and this key only orders items that
                    // compare equal under it.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    // An unordered in-memory sequence gets a fresh stable sort on this key.
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            /// <summary>
            /// Fills Items with this column's sibling columns. Six base entries always go in. When
            /// FileSystemSyncView.IsInitialized is true, the three blocks below add 3, 15 and 1
            /// more, for 25 entries, and a GroupMarker can make it 26.
            /// </summary>
            protected override void BuildRules()
            {
                // The base list is FileId, Icon, Thumbnail, Modified, Created and Extension, and
                // leaves out AccessedColumn. For ExtensionColumn, (true, true, false, false) sets
                // IsFileAttribute and IsSet and clears IsRequired and IsNegated.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView6.IconColumn<ItemType>(true, false, false, true),
						new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
						new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
						new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
						new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)
                    }
                );
                
                // Each of the three blocks reads IsInitialized by itself, so each addition is
                // decided at the moment it is reached.
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.FolderItem<ItemType>(true, false, false, false),
                        new FileListView6.FileItem<ItemType>(true, false, false, false),
                        new FileListView6.ArchiveItem<ItemType>(true, true, false, false)
                    });
                
                // Adds fifteen entries after the three item entries. Their positions in Items
                // follow this order.
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.DateColumn<ItemType>(false, false, false, true),
						new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
						new FileListView6.PathColumn<ItemType>(true, false, false, true),
						new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
						new FileListView6.CommentColumn<ItemType>(true, false, false, false),
						new FileListView6.ExportColumn<ItemType>(true, true, false, true),
						new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListView6.CachedItem<ItemType>(false, false, true, false),
						new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
						new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FileListView6.FlagColumn<ItemType>(true, true, true, false),
						new FileListView6.FlatLayout<ItemType>(true, true, false, false),
						new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
						new FileListView6.ColumnSet<ItemType>(true, true, false, false),
						new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)
                    });
                
                // ActionColumn is built with a three-argument constructor, unlike the
                // four-argument calls above.
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.ActionColumn<ItemType>(false, false, false)
                    });
                
                // When this column's own DisableDefaultSort is true, the built columns keep
                // whatever their constructors set and no GroupMarker is appended.
                if(!DisableDefaultSort)
                {
                    // Clears the flag on each entry built so far. Any GroupMarker is appended
                    // after this loop, so the marker keeps its own flag.
                    foreach(AppendResult column in columns)
                    {
						((AppendResult)column).DisableDefaultSort = false;
					}
                    
                    // Only the first GroupMarker in SortSource.Criteria is appended, because the
                    // break ends the scan. With two markers the list still grows by just one, for
                    // example from 25 to 26.
                    if(SortSource != null)
                        foreach(AppendResult column in SortSource.Criteria)
                        {
                            if(column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                }
                
                // Items receives an array built from the list. The list itself is not kept.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Same structure as AccessedColumn but keyed on the member in its own Property. Its
        /// BuildRules list puts AccessedColumn in the sixth slot and holds no ExtensionColumn.
        /// </summary>
        public class ExtensionColumn<ItemType> : AppendResult
        {
            public ExtensionColumn() {}
            /// <summary>
            /// IsRequired is not assigned by this three-flag form.
            /// </summary>
            public ExtensionColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Arguments map in order to IsFileAttribute, IsSet, IsRequired and IsNegated.
            /// </summary>
            public ExtensionColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The copy comes from the parameterless constructor, so this instance's flags are not
            /// carried over.
            /// </summary>
            public override AppendResult CreateCopy() { return new FileListView6.ExtensionColumn<ItemType>(); }
            /// <summary>
            /// A label only. The sort key is the member named in Property.
            /// </summary>
            public override string Name {
                get { return "VideoFrameWidth"; }
            }
            /// <summary>
            /// Must stay equal to the literal in both PropertyOrField calls below.
            /// </summary>
            public override string Property {
                get { return "__1437866590"; }
            }
            /// <summary>
            /// Always reads null and ignores assignment. Chaining uses NextInChain.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            /// <summary>
			/// Стабильное при совпадении Сортировка по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="succeeded">Достижимость получившегося перечисления</param>
            public override void Apply<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                // Sorts with DefaultAscending and sets result to this column.
                this.Append(ref Enum, out result, out succeeded);
                
                // Hands the now ordered sequence to the next column, which adds its key as a
                // ThenBy. The chain ends at a null NextInChain.
                if(result.NextInChain != null && succeeded)
                    result.NextInChain.Apply(ref Enum, out succeeded);
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                // A null direction is later replaced by DefaultAscending.
                Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="ascending">Направление сортировки, true сортировка по возрастанию, false - по убыванию, null - по умолчанию.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // The method never sets succeeded to false. Errors surface as exceptions.
                succeeded = true;
                result = this;
                
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Shares the parameter cached in SortContext by an earlier call. If none is
                // cached, it makes one of type ItemType.
                System.Linq.Expressions.ParameterExpression parameter =
                    (SortContext.CachedParameter == null ?
                        System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                        : SortContext.CachedParameter);
                
                // A cached member source takes the place of the bare parameter as the object whose
                // member is read.
                System.Linq.Expressions.Expression memberSource;
                if(SortContext.CachedMemberSource == null)
                    memberSource = parameter;
                else
                    memberSource = SortContext.CachedMemberSource;
                
                // The lambda is Func<TElement, int?> only if TElement equals the parameter type
                // and the member is int?. Otherwise the cast yields null and Compile throws.
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                memberSource, 
                                "__1437866590"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                // The delegate form is used by the Enumerable branches, and the tree form by the
                // Queryable branches.
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // Checks the expression's static type, not just the interface, so an unsorted
                // source that happens to implement IOrderedQueryable starts with OrderBy.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    // Starts the primary ordering of a queryable with this key.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    // Adds this key as a tie-breaker under the existing in-memory ordering.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    // A new stable sort with nulls first ascending. For example, 5, null, 5 keeps
                    // the two 5s in their input order.
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            /// <summary>
			/// Добавить сортировку по свойству
			/// </summary>
			/// <param name="parameter">Параметр-идентификатор (параметр вызова лямбда функции).</param>
			/// <param name="source">Выражение свойства объекта, права часть по которому производить сортировку.</param>
			/// <param name="Enum">Перечисление для сортировки.</param>
			/// <param name="ascending">Направление сортировки, true сортировка по возрастанию, false - по убыванию, null - по умолчанию.</param>
			/// <param name="succeeded">Признак успешного добавления сортировки.</param>
			/// <param name="result"> Результирующий объект настроек</param>
            /// <typeparam name="TElement">Тип элементов перечисления.</typeparam>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // Same contract as the shorter overload: success is set first and result is this
                // column.
                succeeded = true;
                result = this;
                
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Caches the caller's parameter for later calls of the shorter overload.
                // CachedMemberSource is not changed here.
                SortContext.CachedParameter = parameter;
                
                // Reads the member from source, which must be built on parameter for Compile to
                // succeed. The cast rule matches the other overload.
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                source, 
                                "__1437866590"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                // Compiled for the Enumerable branches below.
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // Same four-way choice as the shorter overload.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            /// <summary>
            /// Builds Items in the same way as AccessedColumn.BuildRules: 6 entries, or 25 when
            /// FileSystemSyncView.IsInitialized is true, plus at most one GroupMarker.
            /// </summary>
            protected override void BuildRules()
            {
                // The base list puts AccessedColumn where AccessedColumn's own list puts
                // ExtensionColumn. No ExtensionColumn is added.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView6.IconColumn<ItemType>(true, false, false, true),
						new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
						new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
						new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
						new FileListView6.AccessedColumn<ItemType>(true, true, false, false)
                    }
                );
                
                // Each IsInitialized check is made separately, once per block.
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.FolderItem<ItemType>(true, false, false, false),
                        new FileListView6.FileItem<ItemType>(true, false, false, false),
                        new FileListView6.ArchiveItem<ItemType>(true, true, false, false)
                    });
                
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.DateColumn<ItemType>(false, false, false, true),
						new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
						new FileListView6.PathColumn<ItemType>(true, false, false, true),
						new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
						new FileListView6.CommentColumn<ItemType>(true, false, false, false),
						new FileListView6.ExportColumn<ItemType>(true, true, false, true),
						new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListView6.CachedItem<ItemType>(false, false, true, false),
						new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
						new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FileListView6.FlagColumn<ItemType>(true, true, true, false),
						new FileListView6.FlatLayout<ItemType>(true, true, false, false),
						new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
						new FileListView6.ColumnSet<ItemType>(true, true, false, false),
						new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)
                    });
                
                // The last conditional entry, built with the three-argument constructor.
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.ActionColumn<ItemType>(false, false, false)
                    });
                
                // If this column disables default sorting, the entries are left as built and no
                // GroupMarker is added.
                if(!DisableDefaultSort)
                {
                    // Propagates the enabled state to each entry built above.
                    foreach(AppendResult column in columns)
                    {
						((AppendResult)column).DisableDefaultSort = false;
					}
                    
                    // Appends at most one GroupMarker, the first one met in SortSource.Criteria.
                    if(SortSource != null)
                        foreach(AppendResult column in SortSource.Criteria)
                        {
                            if(column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                }
                
                // The finished list becomes the Items array.
                Items = columns.ToArray();
            }
        }
        public partial class CreatedColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Same algorithm as the other columns' Append, keyed on the member "_310031648".
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // The method always reports success and returns this column.
                succeeded = true;
                result = this;
                
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Reuses SortContext.CachedParameter, or makes a fresh ItemType parameter named d.
                System.Linq.Expressions.ParameterExpression parameter =
                    (SortContext.CachedParameter == null ?
                        System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                        : SortContext.CachedParameter);
                
                // A cached member source replaces the parameter as the object the key is read
                // from.
                System.Linq.Expressions.Expression memberSource;
                if(SortContext.CachedMemberSource == null)
                    memberSource = parameter;
                else
                    memberSource = SortContext.CachedMemberSource;
                
                // The cast to Func<TElement, int?> needs TElement to equal the parameter type and
                // "_310031648" to be int?. Otherwise keySelector is null.
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                memberSource, 
                                "_310031648"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                // Used only by the Enumerable branches.
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // Extends only a query whose expression is typed IOrderedQueryable<TElement>.
                // Other queryables start a new OrderBy.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    // Keeps the earlier ordering and breaks its ties with this key.
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    // A fresh stable sort in which null keys come first when ascending.
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            
            /// <summary>
            /// Overload that takes the parameter and source from the caller instead of from
            /// SortContext.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                
                // Stores the caller's parameter in SortContext for later calls of the shorter
                // overload.
                SortContext.CachedParameter = parameter;
                
                // Reads "_310031648" from source. Source must be built on parameter, and the
                // lambda must come out as Func<TElement, int?>.
                System.Linq.Expressions.Expression<System.Func<TElement, int?>> keySelector =
                    (
                        System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.PropertyOrField(
                                source, 
                                "_310031648"
                            ), 
                            parameter
                        )
                        as
                        System.Linq.Expressions.Expression<System.Func<TElement, int?>>
                    );
                
                System.Func<TElement, int?> compiledKeySelector = keySelector.Compile();
                
                // Same branch order as the other overloads: ordered queryable, queryable, ordered
                // enumerable, then any sequence.
                if((Enum as System.Linq.IOrderedQueryable<TElement>) != null && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if((Enum as System.Linq.IQueryable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if((Enum as System.Linq.IOrderedEnumerable<TElement>) != null)
                {
                    if(isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(compiledKeySelector);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(compiledKeySelector);
                }
                else
                {
                    if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else
                        Enum = Enum.OrderByDescending(compiledKeySelector);
                }
            }
            
            /// <summary>
            /// Fills Items as the other columns' BuildRules do: 6 entries, or 25 when IsInitialized
            /// is true, plus at most one GroupMarker.
            /// </summary>
            protected override void BuildRules()
            {
                // The base list holds Modified, Accessed and Extension but no CreatedColumn.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView6.IconColumn<ItemType>(true, false, false, true),
						new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
						new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
						new FileListView6.AccessedColumn<ItemType>(true, true, false, false),
						new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)
                    }
                );
                
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.FolderItem<ItemType>(true, false, false, false),
                        new FileListView6.FileItem<ItemType>(true, false, false, false),
                        new FileListView6.ArchiveItem<ItemType>(true, true, false, false)
                    });
                
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.DateColumn<ItemType>(false, false, false, true),
						new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
						new FileListView6.PathColumn<ItemType>(true, false, false, true),
						new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
						new FileListView6.CommentColumn<ItemType>(true, false, false, false),
						new FileListView6.ExportColumn<ItemType>(true, true, false, true),
						new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListView6.CachedItem<ItemType>(false, false, true, false),
						new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
						new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FileListView6.FlagColumn<ItemType>(true, true, true, false),
						new FileListView6.FlatLayout<ItemType>(true, true, false, false),
						new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
						new FileListView6.ColumnSet<ItemType>(true, true, false, false),
						new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)
                    });
                
                if(FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileListView6.ActionColumn<ItemType>(false, false, false)
                    });
                
                // With DisableDefaultSort true on this column, the entries keep their constructor
                // settings and no GroupMarker is added.
                if(!DisableDefaultSort)
                {
                    foreach(AppendResult column in columns)
                    {
						((AppendResult)column).DisableDefaultSort = false;
					}
                    
                    // Only the first GroupMarker from SortSource.Criteria is added, after the
                    // flags are reset.
                    if(SortSource != null)
                        foreach(AppendResult column in SortSource.Criteria)
                        {
                            if(column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                }
                
                // The final list becomes the Items array.
                Items = columns.ToArray();
            }
        }
        public partial class DefaultColumnSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MediaUriSortColumn<ItemType>
        {
            /// <summary>
            /// Each of the three constructors passes its flags unchanged to
            /// FileListView9.MediaUriSortColumn and sets nothing else.
            /// </summary>
            public DefaultColumnSet() : base() {}
            public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) {}
            public DefaultColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) {}

            /// <summary>
            /// Overrides CreateInstance, not CreateCopy. It returns an instance from the
            /// parameterless constructor, so this instance's flags are not passed on.
            /// </summary>
            public override AppendResult CreateInstance() { return new FileListView6.DefaultColumnSet<ItemType>(); }
        }
    }
}
