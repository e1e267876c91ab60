namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    public partial class ImageSortColumns : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class ImageAuthorSort<ItemType> : AppendResult {
            
            /// <summary>
            /// Author column variant taking an explicit parameter and member source. It records the
            /// parameter in SortContext for later calls and always reports itself as the result
            /// with continueChain set to true.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                SortContext.CachedParameter = ParameterExpr;
                // The key is a string member of memberSource. If TElement or the member type does
                // not match the lambda's signature, the "as" cast gives null and Compile throws.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1935100339"), new System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keyFunc = keySelector.Compile();
                // The ordered query must be checked first, because an IOrderedQueryable is also an
                // IQueryable. Reversing the tests would restart the sort with OrderBy and drop the
                // previous keys.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        // The expression tree, not the delegate, goes to Queryable so the provider
                        // can translate it into SQL.
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        // In-memory sequences use the compiled delegate. An existing ordering gets
                        // this key as a tie-breaker through ThenBy.
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Builds the list of other columns that can follow this one. Each column's list names
            /// every base column except itself, so a column is never offered as its own follow-up.
            /// </summary>
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                // The base columns always appear, in this fixed order. The position in Items is
                // the order in which they are offered.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)});
                // These columns are only offered once FileSystemSyncView is initialized. The list
                // is built at call time, so calling this before initialization leaves them out
                // until it is rebuilt.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                                new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                                new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                                new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)});
                }
                // AdvancedMenuItem is added in its own step under the same condition, so it always
                // comes after the block above.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // When default sorting is allowed on this column, it is also allowed on every
                // listed column, so each one overrides whatever flag it was constructed with.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker found in ColumnSource is appended, and it goes at
                    // the very end of the list. With no ColumnSource, or no marker in it, nothing
                    // is appended.
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            column = item;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives an array copy, so later changes to the local list do not reach
                // it.
                this.Items = columns.ToArray();
            }
        }
        
        public class CopyrightColumn<ItemType> : AppendResult {
            
            public CopyrightColumn() {
            }
            
            /// <summary>
            /// IsRequired keeps its default here; only the four-argument form sets it.
            /// </summary>
            public CopyrightColumn(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public CopyrightColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// The clone is built with the parameterless constructor, so IsFileAttribute, IsSet,
            /// IsRequired and IsNegated are not carried over from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new ImageSortColumns.CopyrightColumn<ItemType>();
            }
            
            public override string Name {
                get {
                    return "ImageCopyright";
                }
            }
            
            /// <summary>
            /// Member name looked up by PropertyOrField on each sort. Renaming the member on the
            /// record type requires changing this string and the literals in the Append overloads.
            /// </summary>
            public override string Property {
                get {
                    return "__766415880";
                }
            }
            
            /// <summary>
            /// This column never reports a successor through Next, and assignments to it are
            /// ignored. Chaining goes through NextInChain instead.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Applies this column, then hands the sorted sequence to NextInChain. Because the
            /// sequence is ordered by then, the next column adds its key with ThenBy, so this
            /// column stays the primary key.
            /// </summary>
            public override void AppendAndContinue<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) {
                AppendResult last;
                this.Append<TElement>(ref Enum, out last, out continueChain);
                // The chain stops at the first column that sets continueChain to false, or when
                // there is no NextInChain. Append always sets it to true, so here only a missing
                // NextInChain ends it.
                if (((last.NextInChain != null) 
                            && (continueChain == true))) {
                    last.NextInChain.AppendAndContinue<TElement>(ref Enum, out continueChain);
                }
            }
            
            /// <summary>
            /// Passing a null direction makes the column fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain) {
                this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out continueChain);
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // A parameter cached by the memberSource overload is reused. The lambda must be
                // built over the same ParameterExpression that any cached member source refers to,
                // or Expression.Lambda fails because that parameter is not in scope.
                if ((SortContext.CachedParameter 
                            == null)) {
                    // With no cached parameter, a fresh one of type ItemType is made. The lambda
                    // is then only usable if TElement is ItemType; otherwise the "as" cast below
                    // yields null and Compile throws.
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TElement, string> keyFunc;
                // With a cached member source, the property is read from that expression rather
                // than straight from the element. This allows sorting by a member of a nested
                // object reached from the element.
                if ((SortContext.CachedMemberSource 
                            == null)) {
                    // PropertyOrField throws ArgumentException if ItemType has no member with this
                    // name. The name must match Property above.
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__766415880"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                else {
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__766415880"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                // The compiled delegate is used only by the in-memory branches. The query branches
                // need the expression tree itself, so that LINQ to SQL can turn the key into an
                // ORDER BY term instead of running it on the client.
                keyFunc = keySelector.Compile();
                // IOrderedQueryable must be tested before IQueryable, because every ordered query
                // is also an IQueryable. Testing in the other order would call OrderBy on an
                // already sorted query and throw away the earlier keys instead of adding this one
                // with ThenBy.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        // The same ordering rule applies in memory: IOrderedEnumerable is checked
                        // before falling back to OrderBy, so an earlier column's sort stays the
                        // primary key. For strings, Enumerable uses Comparer<string>.Default,
                        // which compares by the current culture and puts null before any value
                        // when ascending.
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            // Plain sequences, including an empty one, start a new ordering here.
                            // An empty input simply yields an empty ordered sequence.
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Overload used when the caller supplies the lambda parameter and the expression to
            /// read the property from. It stores the parameter in SortContext.CachedParameter, so
            /// later calls to the other overload build lambdas over the same parameter.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                // This assignment persists after the call. It changes which parameter the short
                // overloads use from then on, until something else replaces it.
                SortContext.CachedParameter = ParameterExpr;
                // memberSource must be built on ParameterExpr and must expose a string member with
                // this name. A different member type makes the "as" cast return null, and Compile
                // then throws NullReferenceException.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__766415880"), new System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keyFunc = keySelector.Compile();
                // Same dispatch as the other overload: ordered query, then query, then ordered
                // sequence, then plain sequence. The order of the type tests is what keeps earlier
                // sort keys intact.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                                new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                                new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                                new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // Resets DisableDefaultSort on every listed column and appends at most one
                // GroupMarker from ColumnSource, at the end.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            column = item;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Sort column for image height, keyed by a nullable double. Records without a height still
        /// sort; in memory, Comparer&lt;double?&gt;.Default places null before every number when
        /// ascending and after every number when descending.
        /// </summary>
        public class FavoritesEntry<ItemType> : AppendResult {
            
            public FavoritesEntry() {
            }
            
            public FavoritesEntry(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public FavoritesEntry(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// The new instance uses the parameterless constructor, so the flags of this instance
            /// are not copied.
            /// </summary>
            public override AppendResult Clone() {
                return new ImageSortColumns.FavoritesEntry<ItemType>();
            }
            
            public override string Name {
                get {
                    return "ImageHeight";
                }
            }
            
            /// <summary>
            /// Must match the member name used in every PropertyOrField call of this class.
            /// </summary>
            public override string Property {
                get {
                    return "__1567855178";
                }
            }
            
            /// <summary>
            /// Next always reads as null, and writes are discarded.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Runs this column and then continues into NextInChain while continueChain stays true,
            /// so later columns become secondary keys.
            /// </summary>
            public override void AppendAndContinue<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) {
                AppendResult last;
                this.Append<TElement>(ref Enum, out last, out continueChain);
                if (((last.NextInChain != null) 
                            && (continueChain == true))) {
                    last.NextInChain.AppendAndContinue<TElement>(ref Enum, out continueChain);
                }
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain) {
                this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out continueChain);
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // The cached parameter is reused, so that a cached member source and the lambda
                // share one ParameterExpression.
                if ((SortContext.CachedParameter 
                            == null)) {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TElement, System.Nullable<double>> keyFunc;
                if ((SortContext.CachedMemberSource 
                            == null)) {
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1567855178"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                }
                else {
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1567855178"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                }
                keyFunc = keySelector.Compile();
                // The ordered types are tested before their unordered bases, so an existing sort
                // is extended rather than replaced.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Records ParameterExpr in SortContext for later short-form calls, then sorts by the
            /// height member read from memberSource.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                SortContext.CachedParameter = ParameterExpr;
                // memberSource must expose a double? member of this name and be built on
                // ParameterExpr.
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1567855178"), new System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                System.Func<TElement, System.Nullable<double>> keyFunc = keySelector.Compile();
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Offers every base column except this one, in fixed order, with the conditional
            /// columns only after FileSystemSyncView is initialized.
            /// </summary>
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                                new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                                new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                                new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                                new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                                new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                                new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                                new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                                new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                                new ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                                new ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)});
                }
                // When default sort is not disabled, it is re-enabled on each offered column and
                // the first GroupMarker of ColumnSource is appended last.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult item in this.ColumnSource.Columns) {
                            column = item;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                this.Items = columns.ToArray();
            }
        }
        
        public partial class HistoryEntry<ItemType> : AppendResult {
            
            public HistoryEntry() {
            }
            
            /// <summary>
            /// Leaves IsRequired at its default value.
            /// </summary>
            public HistoryEntry(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public HistoryEntry(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Returns a fresh column; flag values set on this instance are not copied.
            /// </summary>
            public override AppendResult Clone() {
                return new ImageSortColumns.HistoryEntry<ItemType>();
            }
            
            public override string Name {
                get {
                    return "ImageWidth";
                }
            }
            
            /// <summary>
            /// Member name used by every lambda in this class; it must match the literals below.
            /// </summary>
            public override string Property {
                get {
                    return "_629840058";
                }
            }
            
            /// <summary>
            /// Next is fixed at null and its setter does nothing. Follow-up columns are reached
            /// through NextInChain.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Sorts by width, then passes the ordered sequence on to NextInChain as long as
            /// continueChain is true.
            /// </summary>
            public override void AppendAndContinue<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) {
                AppendResult last;
                this.Append<TElement>(ref Enum, out last, out continueChain);
                if (((last.NextInChain != null) 
                            && (continueChain == true))) {
                    last.NextInChain.AppendAndContinue<TElement>(ref Enum, out continueChain);
                }
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain) {
                this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out continueChain);
            }
            
            /// <summary>
            /// A null sortAscending falls back to DefaultAscending. Null widths sort first when
            /// ascending in memory; in a query, null ordering is left to the database.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing the cached parameter keeps the lambda consistent with a cached member
                // source built on it.
                if ((SortContext.CachedParameter 
                            == null)) {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TElement, System.Nullable<double>> keyFunc;
                if ((SortContext.CachedMemberSource 
                            == null)) {
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_629840058"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                }
                else {
                    keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_629840058"), new System.Linq.Expressions.ParameterExpression[] {
                                                    parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                }
                keyFunc = keySelector.Compile();
                // The ordered query is checked before the plain query, so earlier columns remain
                // the leading keys.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
            
#if false // Repeated member: ImageSortColumns.RecordColumns.cs holds the same Append over the parameter and member source.
            /// <summary>
            /// Stores ParameterExpr for later short-form calls, then sorts by the width member read
            /// from memberSource. That member must be a double?, or the lambda cast gives null and
            /// Compile throws.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult result, out bool continueChain) {
                continueChain = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                SortContext.CachedParameter = ParameterExpr;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>> keySelector = System.Linq.Expressions.Expression.Lambda(((System.Linq.Expressions.Expression)(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_629840058"))), new System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
                System.Func<TElement, System.Nullable<double>> keyFunc = keySelector.Compile();
                // Queryable receives the expression tree for translation to SQL, while the
                // enumerable branches below use the compiled delegate.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (ascending) {
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (ascending) {
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), keyFunc);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
                            }
                        }
                    }
                }
            }
#endif
        }
    }
}
