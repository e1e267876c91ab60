#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class ColumnSorting : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class CombinedFilter<ItemType> : PageFilter<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord {
            
            internal sealed class PredicateScope {
                
                public System.Func<ItemType, bool> Predicate;
                
                public CombinedFilter<ItemType> Owner;
                
                public PredicateScope() {
                }
                
                public bool Matches(ItemType d) {
                    return Predicate(d) && Owner.compiledFilter(d);
                }
            }
        }
        
        public partial class ChildKeySpec<ItemType> : PageFilter<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord {
            protected string[] RequestedNames = null;
            
            public ChildKeySpec(string[] names) : 
                    base() {
                this.RequestedNames = names;
            }
            
            /// <summary>
            /// Explicit clone method.
            /// </summary>
            /// <returns>Always a new instance with the same parameters.</returns>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Copy() {
                return new ChildKeySpec<ItemType>(this.RequestedNames) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord record, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> sorted;
                System.Collections.Generic.IEnumerable<FileNode> requested;
                FileNode[] applied;
                bool alreadyApplied;
                AppendResult appended;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                success = true;
                if (QueryContext.IsAscending) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression flag = System.Linq.Expressions.Expression.Property(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord).GetMethod("get__889596124", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        sorted = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(flag, itemParameter));
                    }
                    else {
                        sorted = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, item => item._889596124);
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression flag = System.Linq.Expressions.Expression.Property(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord).GetMethod("get__889596124", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        sorted = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(flag, itemParameter));
                    }
                    else {
                        sorted = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, item => item._889596124);
                    }
                }
                if ((QueryContext.Successor != null)) {
                    QueryContext.Successor.Sorter.ApplyTo<ItemType>(ref sorted, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if (((this.RequestedNames != null) 
                            && (this.RequestedNames.Length > 0))) {
                    requested = System.Linq.Enumerable.Where<FileNode>(QueryContext.Columns, node => System.Linq.Enumerable.Contains(this.RequestedNames, node.Name));
                    applied = QueryContext.AppliedColumns;
                    foreach (FileNode column in requested) {
                        if (!(column.IsExcluded 
                                    || ((column.ColumnSource != null) 
                                    && column.ColumnSource.IsExcluded))) {
                            alreadyApplied = false;
                            foreach (FileNode appliedColumn in applied) {
                                if ((appliedColumn.Name == column.Name)) {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if ((alreadyApplied == false)) {
                                column.Sorter.Append<ItemType>(ref sorted, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out success);
                                if ((success == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                filter = null;
                combined = null;
                if ((this.filterExpression != null)) {
                    parameter = this.filterExpression.Parameters[0];
                }
                else {
                    if ((defaultParameter == null)) {
                        defaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = defaultParameter;
                }
                this.BuildPredicate(record, this.RequestedNames, parameter, out filter, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((this.filterExpression != null)) {
                    if ((filter != null)) {
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.filterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, parameter);
                        combined = item => (predicate(item) && compiledFilter(item));
                    }
                    else {
                        filter = this.filterExpression;
                        predicate = this.compiledFilter;
                    }
                }
                if ((filter != null)) {
                    if ((sorted is System.Linq.IQueryable<ItemType>)) {
                        sorted = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(sorted), filter);
                    }
                    else {
                        sorted = System.Linq.Enumerable.Where<ItemType>(sorted, (combined ?? predicate));
                    }
                }
                return sorted;
            }
        }
        
        public partial class ItemsSpec<ItemType> : PageFilter<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord {
            public override string Title {
                get {
                    return "__1107162288";
                }
            }
            
            public override string Code {
                get {
                    return "_444095422";
                }
            }
            protected FileNode[] RequestedItems = null;
            
            public ItemsSpec(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] items) : 
                    base() {
                this.RequestedItems = items;
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Copy() {
                return new ItemsSpec<ItemType>(this.RequestedItems) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord record, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> items;
                AppendResult appended;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Collections.Generic.List<string> names;
                success = true;
                if (QueryContext.IsAscending) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        items = System.Linq.Queryable.Select<ItemType, ItemType>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(itemParameter, itemParameter));
                    }
                    else {
                        items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        items = System.Linq.Queryable.Select<ItemType, ItemType>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(itemParameter, itemParameter));
                    }
                    else {
                        items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                QueryContext.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out success);
                if ((success == false)) {
                    return null;
                }
                if ((appended != null) && (appended.Successor != null)) {
                    appended.Successor.ApplyTo<ItemType>(ref items, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if (((this.RequestedItems != null) 
                            && (this.RequestedItems.Length > 0))) {
                    foreach (FileNode node in this.RequestedItems) {
                        node.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out success);
                        if ((success == false)) {
                            return null;
                        }
                    }
                }
                filter = null;
                combined = null;
                if ((this.filterExpression != null)) {
                    parameter = this.filterExpression.Parameters[0];
                }
                else {
                    if ((defaultParameter == null)) {
                        defaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = defaultParameter;
                }
                names = new System.Collections.Generic.List<string>();
                if ((this.RequestedItems != null)) {
                    foreach (FileNode requested in this.RequestedItems) {
                        names.Add(requested.Name);
                    }
                }
                this.BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((this.filterExpression != null)) {
                    if ((filter != null)) {
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.filterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, parameter);
                        combined = d => (predicate(d) && compiledFilter(d));
                    }
                    else {
                        filter = this.filterExpression;
                        predicate = this.compiledFilter;
                    }
                }
                if ((filter != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filter);
                    }
                    else {
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combined ?? predicate));
                    }
                }
                return items;
            }
        }
        
        public partial class GroupSpec<ItemType> : PageFilter<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord {
            public override string Title {
                get {
                    return "__1040545276";
                }
            }
            
            public override string Code {
                get {
                    return "_444095422";
                }
            }
            protected FileNode[] RequestedItems = null;
            
            public GroupSpec(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] items) : 
                    base() {
                this.RequestedItems = items;
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Copy() {
                return new GroupSpec<ItemType>(this.RequestedItems) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord record, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> items;
                AppendResult appended;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Collections.Generic.List<string> names;
                success = true;
                if (QueryContext.IsAscending) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        items = System.Linq.Queryable.Select<ItemType, ItemType>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(itemParameter, itemParameter));
                    }
                    else {
                        items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        items = System.Linq.Queryable.Select<ItemType, ItemType>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(itemParameter, itemParameter));
                    }
                    else {
                        items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                QueryContext.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out success);
                if ((success == false)) {
                    return null;
                }
                if ((appended != null) && (appended.Successor != null)) {
                    appended.Successor.ApplyTo<ItemType>(ref items, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if (((this.RequestedItems != null) 
                            && (this.RequestedItems.Length > 0))) {
                    foreach (FileNode node in this.RequestedItems) {
                        node.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out success);
                        if ((success == false)) {
                            return null;
                        }
                    }
                }
                filter = null;
                combined = null;
                if ((this.filterExpression != null)) {
                    parameter = this.filterExpression.Parameters[0];
                }
                else {
                    if ((defaultParameter == null)) {
                        defaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = defaultParameter;
                }
                names = new System.Collections.Generic.List<string>();
                if ((this.RequestedItems != null)) {
                    foreach (FileNode requested in this.RequestedItems) {
                        names.Add(requested.Name);
                    }
                }
                this.BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((this.filterExpression != null)) {
                    if ((filter != null)) {
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.filterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, parameter);
                        combined = d => (predicate(d) && compiledFilter(d));
                    }
                    else {
                        filter = this.filterExpression;
                        predicate = this.compiledFilter;
                    }
                }
                if ((filter != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filter);
                    }
                    else {
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combined ?? predicate));
                    }
                }
                return items;
            }
        }
        
        public partial class ApplicationIdSort<ItemType> : AppendResult {
            public ApplicationIdSort() : 
                    base() {
            }
            
            public ApplicationIdSort(bool isFileAttribute, 
                        bool isSet, 
                        bool isNegated) : 
                    base() {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public ApplicationIdSort(bool isFileAttribute, 
                        bool isSet, 
                        bool isRequired, 
                        bool isNegated) : 
                    base() {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateNew() {
                return new ApplicationIdSort<ItemType>();
            }
            
            public override string Name {
                get {
                    return "ApplicationID";
                }
            }
            
            public override string Property {
                get {
                    return "Name2";
                }
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool success) {
                AppendResult appended;
                this.Append<TElement>(ref Enum, out appended, out success);
                if (((appended.Successor != null) 
                            && (success == true))) {
                    appended.Successor.ApplyTo<TElement>(ref Enum, out success);
                }
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool success) {
                this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out success);
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult result, out bool success) {
                success = true;
                result = this;
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((SortContext.CachedParameter == null)) {
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    parameter = SortContext.CachedParameter;
                }
                if ((SortContext.CachedMemberSource == null)) {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "Name2"), new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
                }
                else {
                    keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Name2"), new System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
                }
                System.Func<TElement, string> compiledSelector = keySelector.Compile();
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if ((isAscending == true)) {
                        Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if ((isAscending == true)) {
                            Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if ((isAscending == true)) {
                                Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), compiledSelector);
                            }
                        }
                        else {
                            if ((isAscending == true)) {
                                Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, compiledSelector);
                            }
                        }
                    }
                }
            }
            
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult result, out bool success) {
                success = true;
                result = this;
                bool isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Name2"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
                System.Func<TElement, string> compiledSelector = keySelector.Compile();
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if ((isAscending == true)) {
                        Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if ((isAscending == true)) {
                            Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if ((isAscending == true)) {
                                Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), compiledSelector);
                            }
                        }
                        else {
                            if ((isAscending == true)) {
                                Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, compiledSelector);
                            }
                        }
                    }
                }
            }
            
            protected override void BuildSortList() {
                System.Collections.Generic.List<AppendResult> steps;
                AppendResult step;
                steps = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new AppIdFlags<ItemType>(false, false, false, false),
                            new AssocWeightSort<ItemType>(true, true, false, false),
                            new CmdLineParametersSort<ItemType>(true, false, false, false),
                            new ChildFlags<ItemType>(true, true, true, false)});
                if (FileSystemSyncView.IsInitialized) {
                    steps.AddRange(new AppendResult[] {
                                new DataProcApplicationRefNode<ItemType>(false, false, false),
                                new ArchiveSort<ItemType>(false, false, false)});
                }
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult existing in steps) {
                        step = existing;
                        step.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            step = column;
                            if ((step is SortMarker)) {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }
        
        public partial class AppIdFlags<ItemType> : AppendResult {
            /// <summary>
            /// Default Constructor
            /// </summary>
            public AppIdFlags() : 
                    base() {
            }
            
            public AppIdFlags(bool isFileAttribute, bool isSet, bool isNegated) : 
                    base() {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public AppIdFlags(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : 
                    base() {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateNew() {
                return new AppIdFlags<ItemType>();
            }
            
            public override string Name {
                get {
                    return "FileID";
                }
            }
            
            public override string Property {
                get {
                    return "Label";
                }
            }
            
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool success) {
                AppendResult appended;
                this.Append<TElement>(ref Enum, out appended, out success);
                if (((appended.Successor != null) 
                            && (success == true))) {
                    appended.Successor.ApplyTo<TElement>(ref Enum, out success);
                }
            }
            
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool success) {
                this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out result, out success);
            }
        }
    }
}

#pragma warning restore 1591
