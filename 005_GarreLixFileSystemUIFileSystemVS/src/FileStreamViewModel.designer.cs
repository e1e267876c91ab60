namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileStreamViewModel : System.Windows.DependencyObject, IPagedDocument {
        public partial class VideoDataRateSortStep<ItemType> : AppendResult {
            public override void Append<T>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
                succeeded = true;
                last = this;
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = ParameterExpr;
                System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>> keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.PropertyOrField(source, "__1467036747"), new System.Linq.Expressions.ParameterExpression[] {
                            ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                System.Func<T, System.Nullable<int>> compiledKey = keySelector.Compile();
                if ((object)Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>)) {
                    if (sortAscending)
                        Enum = System.Linq.Queryable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                } else
                    if ((object)Enum is System.Linq.IQueryable<T>) {
                        if (sortAscending)
                            Enum = System.Linq.Queryable.OrderBy<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                        else
                            Enum = System.Linq.Queryable.OrderByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                    } else
                        if ((object)Enum is System.Linq.IOrderedEnumerable<T>) {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                        } else {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.OrderBy<T, System.Nullable<int>>(Enum, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<int>>(Enum, compiledKey);
                        }
            }
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false),
                            new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true),
                            new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true),
                            new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false),
                            new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true),
                            new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false),
                            new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false),
                            new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false),
                            new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }

        public class ColumnSortStep20<ItemType> : AppendResult {
            public ColumnSortStep20() {
            }
            public ColumnSortStep20(
                        bool isFileAttribute,
                        bool isSet,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsNegated
                                        = isNegated;
            }
            public ColumnSortStep20(
                        bool isFileAttribute,
                        bool isSet,
                        bool isRequired,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsRequired
                                        = isRequired;
                IsNegated
                                        = isNegated;
            }
            public override AppendResult Clone() {
                return new FileStreamViewModel.ColumnSortStep20<ItemType>();
            }
            public override string Name {
                get {
                    return "VideoFrameHeight";
                }
            }
            public override string Property {
                get {
                    return "_310031648";
                }
            }
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            public override void Sort<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded) {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (!(last.Successor == null
                            || !succeeded))
                    last.Successor
                            .Sort<T>(ref Enum, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool succeeded) {
                this.Append<T>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
                succeeded = true;
                last = this;
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                if (SortContext.CachedParameter == null)
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                System.Func<T, System.Nullable<int>> compiledKey;
                if (SortContext.CachedMemberSource == null) {
                    System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField((System.Linq.Expressions.Expression)parameter, "_310031648");
                    keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)member, new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                } else {
                    System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_310031648");
                    keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)member, new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                }
                compiledKey = keySelector.Compile();
                if ((object)Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>)) {
                    if (sortAscending)
                        Enum = System.Linq.Queryable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                } else
                    if ((object)Enum is System.Linq.IQueryable<T>) {
                        if (sortAscending)
                            Enum = System.Linq.Queryable.OrderBy<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                        else
                            Enum = System.Linq.Queryable.OrderByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                    } else
                        if ((object)Enum is System.Linq.IOrderedEnumerable<T>) {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                        } else {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.OrderBy<T, System.Nullable<int>>(Enum, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<int>>(Enum, compiledKey);
                        }
            }
            public override void Append<T>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
                succeeded = true;
                last = this;
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = ParameterExpr;
                System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>> keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.PropertyOrField(source, "_310031648"), new System.Linq.Expressions.ParameterExpression[] {
                            ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                System.Func<T, System.Nullable<int>> compiledKey = keySelector.Compile();
                if ((object)Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>)) {
                    if (sortAscending)
                        Enum = System.Linq.Queryable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                } else
                    if ((object)Enum is System.Linq.IQueryable<T>) {
                        if (sortAscending)
                            Enum = System.Linq.Queryable.OrderBy<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                        else
                            Enum = System.Linq.Queryable.OrderByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                    } else
                        if ((object)Enum is System.Linq.IOrderedEnumerable<T>) {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                        } else {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.OrderBy<T, System.Nullable<int>>(Enum, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<int>>(Enum, compiledKey);
                        }
            }
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false),
                            new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true),
                            new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false),
                            new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true),
                            new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false),
                            new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true),
                            new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false),
                            new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false),
                            new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false),
                            new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }

                public class ColumnSortStep21<ItemType> : AppendResult {
            public ColumnSortStep21() {
            }
            public ColumnSortStep21(
                        bool isFileAttribute,
                        bool isSet,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsNegated
                                        = isNegated;
            }
            public ColumnSortStep21(
                        bool isFileAttribute,
                        bool isSet,
                        bool isRequired,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsRequired
                                        = isRequired;
                IsNegated
                                        = isNegated;
            }
            public override AppendResult Clone() {
                return new FileStreamViewModel.ColumnSortStep21<ItemType>();
            }
            public override string Name {
                get {
                    return "VideoFrameRate";
                }
            }
            public override string Property {
                get {
                    return "__1495611533";
                }
            }
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            public override void Sort<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded) {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (!(last.Successor == null
                            || !succeeded))
                    last.Successor
                            .Sort<T>(ref Enum, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool succeeded) {
                this.Append<T>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
                succeeded = true;
                last = this;
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                if (SortContext.CachedParameter == null)
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                System.Func<T, System.Nullable<int>> compiledKey;
                if (SortContext.CachedMemberSource == null) {
                    System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField((System.Linq.Expressions.Expression)parameter, "__1495611533");
                    keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)member, new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                } else {
                    System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1495611533");
                    keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)member, new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                }
                compiledKey = keySelector.Compile();
                if ((object)Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>)) {
                    if (sortAscending)
                        Enum = System.Linq.Queryable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                } else
                    if ((object)Enum is System.Linq.IQueryable<T>) {
                        if (sortAscending)
                            Enum = System.Linq.Queryable.OrderBy<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                        else
                            Enum = System.Linq.Queryable.OrderByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                    } else
                        if ((object)Enum is System.Linq.IOrderedEnumerable<T>) {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                        } else {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.OrderBy<T, System.Nullable<int>>(Enum, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<int>>(Enum, compiledKey);
                        }
            }
            public override void Append<T>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
                succeeded = true;
                last = this;
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = ParameterExpr;
                System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>> keySelector = (object)System.Linq.Expressions.Expression.Lambda((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.PropertyOrField(source, "__1495611533"), new System.Linq.Expressions.ParameterExpression[] {
                            ParameterExpr}) as System.Linq.Expressions.Expression<System.Func<T, System.Nullable<int>>>;
                System.Func<T, System.Nullable<int>> compiledKey = keySelector.Compile();
                if ((object)Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>)) {
                    if (sortAscending)
                        Enum = System.Linq.Queryable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedQueryable<T>, keySelector);
                } else
                    if ((object)Enum is System.Linq.IQueryable<T>) {
                        if (sortAscending)
                            Enum = System.Linq.Queryable.OrderBy<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                        else
                            Enum = System.Linq.Queryable.OrderByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IQueryable<T>, keySelector);
                    } else
                        if ((object)Enum is System.Linq.IOrderedEnumerable<T>) {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.ThenBy<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.ThenByDescending<T, System.Nullable<int>>((object)Enum as System.Linq.IOrderedEnumerable<T>, compiledKey);
                        } else {
                            if (sortAscending)
                                Enum = System.Linq.Enumerable.OrderBy<T, System.Nullable<int>>(Enum, compiledKey);
                            else
                                Enum = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<int>>(Enum, compiledKey);
                        }
            }
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false),
                            new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true),
                            new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false),
                            new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false),
                            new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true),
                            new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true),
                            new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false),
                            new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true),
                            new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false),
                            new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false),
                            new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false),
                            new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false),
                            new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false),
                            new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }

                public partial class ColumnSortStep22<ItemType>:AppendResult {
            public ColumnSortStep22() {
            }
            public ColumnSortStep22(
                        bool isFileAttribute,
                        bool isSet,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsNegated
                                        = isNegated;
            }
            public ColumnSortStep22(
                        bool isFileAttribute,
                        bool isSet,
                        bool isRequired,
                        bool isNegated) {
                IsFileAttribute
                                        = isFileAttribute;
                IsSet
                                        = isSet;
                IsRequired
                                        = isRequired;
                IsNegated
                                        = isNegated;
            }
            public override AppendResult Clone() {
                return new FileStreamViewModel.ColumnSortStep22<ItemType>();
            }
            public override string Name {
                get {
                    return "VideoFrameWidth";
                }
            }
            public override string Property {
                get {
                    return "__1437866590";
                }
            }
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            public override void Sort<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded) {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (!(last.Successor == null
                            || !succeeded))
                    last.Successor
                            .Sort<T>(ref Enum, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool succeeded) {
                this.Append<T>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
            }
        }
    }
}
