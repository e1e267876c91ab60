/*
 * Builds filtered and ordered record sequences for a paged file view, plus sort criteria that
 * order records by one named member. Each query source's QueryRecords runs the same pipeline: it
 * starts from Source, applies a primary ordering, appends secondary orderings from the query
 * context and from selected field nodes, then filters with a condition from BuildPredicate,
 * optionally combined with the table's own predicate. Queryable sources keep expression trees so a
 * provider can translate them, while plain enumerables get compiled delegates. Any failing step
 * sets succeeded to false and makes QueryRecords return null. GroupKeySource and GroupPathSource
 * run identical pipelines and differ only in their Key value.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Data.Linq;
    using System.Reflection;
    using System.Data.SqlTypes;

    public partial class PagedFileView2 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class CompositeKeyFilterSource<ItemType> : 
                QueryTable<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Combines two in-memory tests for one record. Predicate must be assigned before
            /// Matches runs, or the call throws a NullReferenceException.
            /// </summary>
            internal sealed class FilterClosure
            {
                /// <summary>
                /// The condition produced for this query, tested before the owner's predicate.
                /// </summary>
                public Func<ItemType, bool> Predicate;
                /// <summary>
                /// The query table whose own Predicate is the second test.
                /// </summary>
                public CompositeKeyFilterSource<ItemType> Owner;

                public FilterClosure()
                {
                }

                /// <summary>
                /// Short-circuits: the owner's predicate is not evaluated for records that already
                /// fail the first test.
                /// </summary>
                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.Predicate(d);
                }
            }
        }

        /// <summary>
        /// Query source whose first ordering key is a fixed boolean member of FileRecord2. It then
        /// adds the context's ThenBy chain, then one criterion per named column that is neither
        /// excluded nor a key field, and finally filters the result.
        /// </summary>
        public class CompositeKeyOrderSource<ItemType> : 
                QueryTable<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Static fields belong to each closed generic type, so each ItemType gets its own
            /// cached delegate, built on first use and then reused.
            /// </summary>
            private static Func<ItemType, System.Nullable<System.Boolean>> ascendingKeySelector;
            private static Func<ItemType, System.Nullable<System.Boolean>> descendingKeySelector;
            /// <summary>
            /// Column names that choose which columns add secondary sort keys and which names go to
            /// BuildPredicate. Null or empty skips the column step.
            /// </summary>
            protected string[] Names = null;
            /// <summary>
            /// Stores the array reference as given, without copying it.
            /// </summary>
            public CompositeKeyOrderSource(string[] SetFieldsNames) 
            {
                this.Names = SetFieldsNames;
            }
            
            /// <summary>
            /// The clone shares the same Names array and ParameterExpr with the original, so
            /// changing the array's contents affects both.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new CompositeKeyOrderSource<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
            
            /// <summary>
            /// Returns null with succeeded false whenever a chained criterion or BuildPredicate
            /// fails. Otherwise it returns a lazily built query, and nothing is enumerated here.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> Enum;
                // The closure is created up front because BuildPredicate writes its delegate
                // directly into closure.Predicate, and the filter step later reads it.
                SortClosure closure = new SortClosure();
                closure.Owner = this;
                succeeded = true;
                // Direction picks OrderBy or OrderByDescending for the primary key. The same key
                // is used either way.
                if (QueryContext.IsAscending)
                {
                    // A queryable source gets an expression-tree key so the provider can translate
                    // the ordering. Any other source is sorted in memory by a delegate.
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        // The accessor method is looked up on FileRecord2 itself and turned into a
                        // property access on the parameter. Because ItemType derives from
                        // FileRecord2, the access is valid for every item.
                        Enum = Queryable.OrderBy(_AsQueryableEnum, Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(Expression.Property(param, typeof(FileRecord2).GetMethod("get__889596124", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null)), param));
                    }
                    else
                    {
                        // Lazy initialisation: the first ascending in-memory query creates the
                        // delegate, and later queries reuse it.
                        if ((ascendingKeySelector == null))
                        {
                            ascendingKeySelector = new Func<ItemType, System.Nullable<System.Boolean>>(SelectSortKey);
                        }
                        // Nullable booleans sort with null first, then false, then true, in
                        // ascending order.
                        Enum = Enumerable.OrderBy<ItemType, System.Nullable<System.Boolean>>(Source, ascendingKeySelector);
                    }
                }
                else
                {
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        Enum = Queryable.OrderByDescending(_AsQueryableEnum, Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(Expression.Property(param, typeof(FileRecord2).GetMethod("get__889596124", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null)), param));
                    }
                    else
                    {
                        if ((descendingKeySelector == null))
                        {
                            descendingKeySelector = new Func<ItemType, System.Nullable<System.Boolean>>(SelectDescendingSortKey);
                        }
                        // The descending selector reads the same member as the ascending one. Only
                        // the sort call changes, putting true first and null last.
                        Enum = Enumerable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(Source, descendingKeySelector);
                    }
                }
                // The context's ThenBy criterion is applied to the already ordered sequence, so
                // its keys only break ties in the primary key.
                if ((QueryContext.ThenBy != null))
                {
                    // Enum is passed by ref, so the criterion replaces it with its extended
                    // ordering.
                    QueryContext.ThenBy.Criterion.ApplyTo<ItemType>(ref Enum, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                // Only columns whose names appear in Names take part. For example, with Names
                // {"A","B"}, columns A, B and C, and key fields {A}, only B's criterion is
                // appended.
                if (((Names != null) 
                            && (Names.Length > 0)))
                {
                    // NameIsSelected reads the instance's Names, so this delegate is bound to this
                    // source.
                    Func<FileNode, bool> isSelected = new Func<FileNode, bool>(NameIsSelected);
                    IEnumerable<FileNode> selectedFields = Enumerable.Where<FileNode>(QueryContext.Columns, isSelected);
                    // Read once before the loop so every column is checked against the same
                    // key-field array.
                    FileNode[] keyFields = QueryContext.KeyFields;
                    foreach (FileNode field in selectedFields)
                    {
                        // A column is skipped when it is excluded itself or when its column source
                        // is excluded. A null column source counts as not excluded.
                        if ((field.IsExcluded 
                                    || ((field.ColumnSource != null) 
                                    && field.ColumnSource.IsExcluded)))
                        {
                            continue;
                        }
                        // Key fields match by Name only, in a linear scan, and the first match
                        // ends the scan.
                        bool _isKeyField = false;
                        foreach (FileNode keyField in keyFields)
                        {
                            if ((keyField.Name == field.Name))
                            {
                                _isKeyField = true;
                                break;
                            }
                        }
                        // Key fields are left out, so they never add a second ordering on top of
                        // the one the context already gives.
                        if ((_isKeyField == false))
                        {
                            SortCriterion appended;
                            // The direction is always given explicitly from the context, so each
                            // appended column follows the query's direction rather than its own
                            // default.
                            field.Criterion.Append<ItemType>(ref Enum, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out succeeded);
                            if ((succeeded == false))
                            {
                                return null;
                            }
                        }
                    }
                }
                // The filter step has two outputs: an expression used for queryable sequences and
                // a delegate used for in-memory ones. They must describe the same test.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _condition = null;
                closure.Predicate = null;
                Func<ItemType, bool> _combinedCondition = null;
                System.Linq.Expressions.ParameterExpression _lambaParam;
                // The new condition must share the parameter object of any existing
                // PredicateExpression, because the two bodies are joined below. Otherwise the
                // shared Parameter is created once and reused.
                if ((PredicateExpression != null))
                {
                    _lambaParam = PredicateExpression.Parameters[0];
                }
                else
                {
                    // Parameter is created lazily and stored on the table, so later calls reuse
                    // the same parameter instance.
                    if ((Parameter == null))
                    {
                        Parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    _lambaParam = Parameter;
                }
                // BuildPredicate fills both the expression and closure.Predicate from the given
                // record and names. Either may come back null when there is nothing to filter.
                BuildPredicate(record, Names, _lambaParam, out _condition, out closure.Predicate, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                // When the table has its own predicate, it is ANDed with the built condition. If
                // nothing was built, the table's predicate is used alone.
                if ((PredicateExpression != null))
                {
                    if ((_condition != null))
                    {
                        // AndAlso joins the bodies directly. That is valid only because both use
                        // the same parameter, _lambaParam.
                        System.Linq.Expressions.BinaryExpression _both = Expression.AndAlso(_condition.Body, PredicateExpression.Body);
                        _condition = Expression.Lambda<Func<ItemType, bool>>(_both, _lambaParam);
                        // The in-memory version of the combined test runs the built delegate
                        // first, then the owner's Predicate.
                        _combinedCondition = new Func<ItemType, bool>(closure.Matches);
                    }
                    else
                    {
                        // With no built condition, both forms fall back to the table's own
                        // expression and delegate.
                        _condition = PredicateExpression;
                        closure.Predicate = Predicate;
                    }
                }
                // With no condition at all, the ordered sequence is returned unfiltered.
                if (_condition != null)
                {
                    // A queryable sequence is filtered with the expression so the filter stays
                    // translatable. Anything else uses the delegate.
                    if ((Enum is System.Linq.IQueryable<ItemType>))
                    {
                        Enum = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(Enum), _condition);
                    }
                    else
                    {
                        // The combined delegate is used only when both a built condition and the
                        // table's predicate exist. Otherwise closure.Predicate alone is used.
                        Enum = Enumerable.Where<ItemType>(Enum, _combinedCondition != null
                                    ? _combinedCondition
                                    : closure.Predicate);
                    }
                }
                return Enum;
            }

            /// <summary>
            /// Selector used for the ascending in-memory sort. It returns the record's nullable
            /// boolean member unchanged.
            /// </summary>
            private static System.Nullable<System.Boolean> SelectSortKey(ItemType d)
            {
                return d._889596124;
            }

            /// <summary>
            /// Returns the same value as SelectSortKey. Descending order comes from the
            /// OrderByDescending call that uses it.
            /// </summary>
            private static System.Nullable<System.Boolean> SelectDescendingSortKey(ItemType d)
            {
                return d._889596124;
            }

            /// <summary>
            /// Exact, case-sensitive match of the node's Name against Names. It requires Names to
            /// be non-null, which the caller checks first.
            /// </summary>
            private bool NameIsSelected(FileNode d)
            {
                return Enumerable.Contains<string>(Names, d.Name);
            }

            /// <summary>
            /// Holds the built delegate and this source for the in-memory combined test. Predicate
            /// must be set before Matches is called.
            /// </summary>
            internal sealed class SortClosure
            {
                public Func<ItemType, bool> Predicate;
                public CompositeKeyOrderSource<ItemType> Owner;

                public SortClosure()
                {
                }

                /// <summary>
                /// True only when both the built condition and the owner's table predicate accept
                /// the record. Evaluation stops at the first false.
                /// </summary>
                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.Predicate(d);
                }
            }
        }

        /// <summary>
        /// Query source that orders by the context's criterion, its ThenBy chain, and then by each
        /// given field node in array order, before filtering on those nodes' names.
        /// </summary>
        public class GroupKeySource<ItemType> : 
                QueryTable<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Field nodes, in array order, whose criteria become secondary sort keys and whose
            /// names go to BuildPredicate.
            /// </summary>
            protected FileNode[] Names = null;
            public GroupKeySource(FileNode[] PrivateFields) 
            {
                this.Names = PrivateFields;
            }
            
            /// <summary>
            /// Fixed identifying key for this source. It is the only member that differs from
            /// GroupPathSource.
            /// </summary>
            public override string Key
            {
                get
                {
                    return "__1107162288";
                }
            }
            
            /// <summary>
            /// The same Kind value as GroupPathSource.
            /// </summary>
            public override string Kind
            {
                get
                {
                    return "_1243372748";
                }
            }
            
            /// <summary>
            /// The copy shares the same FileNode array and ParameterExpr as the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new GroupKeySource<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
            
            /// <summary>
            /// Returns null with succeeded false as soon as any criterion or the predicate build
            /// fails. Otherwise it returns the composed query, unevaluated.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> Enum;
                SelectClosure closure = new SelectClosure();
                closure.Owner = this;
                succeeded = true;
                // Both directions build the same identity projection. Direction is applied later,
                // when the criteria are appended with QueryContext.IsAscending.
                if (QueryContext.IsAscending)
                {
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        // The identity Select gives a queryable whose expression type is plain
                        // IQueryable, not IOrderedQueryable. A criterion such as
                        // ApplicationIdSortOrder below therefore starts a fresh OrderBy instead of
                        // a ThenBy.
                        Enum = Queryable.Select<ItemType, ItemType>(_AsQueryableEnum, Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else
                    {
                        // The in-memory identity projection is not an IOrderedEnumerable, so the
                        // first appended criterion orders instead of adding a tie-breaker.
                        Enum = Enumerable.Select<ItemType, ItemType>(Source, new Func<ItemType, ItemType>(d => d));
                    }
                }
                else
                {
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        Enum = Queryable.Select<ItemType, ItemType>(_AsQueryableEnum, Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else
                    {
                        Enum = Enumerable.Select<ItemType, ItemType>(Source, new Func<ItemType, ItemType>(d => d));
                    }
                }
                SortCriterion appended;
                // The context's criterion becomes the primary ordering. appended reports which
                // criterion was applied, so its ThenBy chain can follow.
                QueryContext.Criterion.Append<ItemType>(ref Enum, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                // The chained criteria of the appended one are applied next. A null appended or a
                // null ThenBy skips this step.
                if ((appended != null) && (appended.ThenBy != null))
                {
                    appended.ThenBy.ApplyTo<ItemType>(ref Enum, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                // Each field node adds its own sort key after the context's keys. appended is
                // overwritten in the loop, and its value is not read afterwards.
                if (((Names != null) 
                            && (Names.Length > 0)))
                {
                    FileNode[] fields = Names;
                    for (int i = 0; (i < fields.Length); i = (i + 1))
                    {
                        FileNode _privateField = fields[i];
                        // All field criteria share the query's direction. A failure on any field
                        // stops the loop and aborts the query.
                        _privateField.Criterion.Append<ItemType>(ref Enum, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out succeeded);
                        if ((succeeded == false))
                        {
                            return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _condition = null;
                closure.Predicate = null;
                Func<ItemType, bool> _combinedCondition = null;
                System.Linq.Expressions.ParameterExpression _lambaParam;
                // Parameter selection and predicate combination follow the same rules as in
                // CompositeKeyOrderSource. The parameter must match PredicateExpression's for the
                // AndAlso join to be valid.
                if ((PredicateExpression != null))
                {
                    _lambaParam = PredicateExpression.Parameters[0];
                }
                else
                {
                    if ((Parameter == null))
                    {
                        Parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    _lambaParam = Parameter;
                }
                // BuildPredicate takes names, so the nodes are reduced to their Name values in
                // order. A null Names passes an empty array.
                List<string> _namesToChecks = new List<string>();
                if ((Names != null))
                {
                    for (int i = 0; (i < Names.Length); i = (i + 1))
                    {
                        _namesToChecks.Add(Names[i].Name);
                    }
                }
                // The built delegate goes straight into the closure so Matches can use it if the
                // table predicate is combined.
                BuildPredicate(record, _namesToChecks.ToArray(), _lambaParam, out _condition, out closure.Predicate, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                // With both conditions present, the expression is ANDed and the delegate goes
                // through Matches. With only the table's, that predicate is used for both forms.
                if ((PredicateExpression != null))
                {
                    if ((_condition != null))
                    {
                        System.Linq.Expressions.BinaryExpression _both = Expression.AndAlso(_condition.Body, PredicateExpression.Body);
                        _condition = Expression.Lambda<Func<ItemType, bool>>(_both, _lambaParam);
                        _combinedCondition = new Func<ItemType, bool>(closure.Matches);
                    }
                    else
                    {
                        _condition = PredicateExpression;
                        closure.Predicate = Predicate;
                    }
                }
                // Queryable sequences get the expression form and others get the delegate. A null
                // condition leaves the sequence unfiltered.
                if (_condition != null)
                {
                    if ((Enum is System.Linq.IQueryable<ItemType>))
                    {
                        Enum = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(Enum), _condition);
                    }
                    else
                    {
                        Enum = Enumerable.Where<ItemType>(Enum, _combinedCondition != null
                                    ? _combinedCondition
                                    : closure.Predicate);
                    }
                }
                return Enum;
            }

            /// <summary>
            /// Pairs the built delegate with this source so the in-memory filter can also apply the
            /// table's own Predicate.
            /// </summary>
            internal sealed class SelectClosure
            {
                public Func<ItemType, bool> Predicate;
                public GroupKeySource<ItemType> Owner;

                public SelectClosure()
                {
                }

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.Predicate(d);
                }
            }
        }

        /// <summary>
        /// Query source with the same pipeline as GroupKeySource. It orders by the context
        /// criterion, its ThenBy chain and the given field nodes, then filters on their names, and
        /// differs only in its Key value.
        /// </summary>
        public class GroupPathSource<ItemType> : 
                QueryTable<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            protected FileNode[] Names = null;
            public GroupPathSource(FileNode[] PrivateFields) 
            {
                this.Names = PrivateFields;
            }
            
            public override string Key
            {
                get
                {
                    return "__1505500569";
                }
            }
            
            public override string Kind
            {
                get
                {
                    return "_1243372748";
                }
            }
            
            /// <summary>
            /// The clone shares the FileNode array and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new GroupPathSource<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
            
            /// <summary>
            /// Mirrors GroupKeySource.QueryRecords step for step. Any failure returns null with
            /// succeeded false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> Enum;
                ProjectClosure closure = new ProjectClosure();
                closure.Owner = this;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        Enum = Queryable.Select<ItemType, ItemType>(_AsQueryableEnum, Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else
                    {
                        Enum = Enumerable.Select<ItemType, ItemType>(Source, new Func<ItemType, ItemType>(d => d));
                    }
                }
                else
                {
                    System.Linq.IQueryable<ItemType> _AsQueryableEnum = Source as System.Linq.IQueryable<ItemType>;
                    if ((_AsQueryableEnum != null))
                    {
                        System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        Enum = Queryable.Select<ItemType, ItemType>(_AsQueryableEnum, Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else
                    {
                        Enum = Enumerable.Select<ItemType, ItemType>(Source, new Func<ItemType, ItemType>(d => d));
                    }
                }
                SortCriterion appended;
                // The primary ordering comes from the context criterion, always with an explicit
                // direction.
                QueryContext.Criterion.Append<ItemType>(ref Enum, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                if ((appended != null) && (appended.ThenBy != null))
                {
                    appended.ThenBy.ApplyTo<ItemType>(ref Enum, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                if (((Names != null) 
                            && (Names.Length > 0)))
                {
                    FileNode[] fields = Names;
                    for (int i = 0; (i < fields.Length); i = (i + 1))
                    {
                        FileNode _privateField = fields[i];
                        _privateField.Criterion.Append<ItemType>(ref Enum, new System.Nullable<bool>(QueryContext.IsAscending), out appended, out succeeded);
                        if ((succeeded == false))
                        {
                            return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _condition = null;
                closure.Predicate = null;
                Func<ItemType, bool> _combinedCondition = null;
                System.Linq.Expressions.ParameterExpression _lambaParam;
                if ((PredicateExpression != null))
                {
                    _lambaParam = PredicateExpression.Parameters[0];
                }
                else
                {
                    if ((Parameter == null))
                    {
                        Parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    _lambaParam = Parameter;
                }
                // Node names are gathered in array order for BuildPredicate. A null Names gives an
                // empty list.
                List<string> _namesToChecks = new List<string>();
                if ((Names != null))
                {
                    for (int i = 0; (i < Names.Length); i = (i + 1))
                    {
                        _namesToChecks.Add(Names[i].Name);
                    }
                }
                // Fills both the expression and the in-memory delegate. Either may be null when no
                // filter is needed.
                BuildPredicate(record, _namesToChecks.ToArray(), _lambaParam, out _condition, out closure.Predicate, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                if ((PredicateExpression != null))
                {
                    if ((_condition != null))
                    {
                        System.Linq.Expressions.BinaryExpression _both = Expression.AndAlso(_condition.Body, PredicateExpression.Body);
                        _condition = Expression.Lambda<Func<ItemType, bool>>(_both, _lambaParam);
                        _combinedCondition = new Func<ItemType, bool>(closure.Matches);
                    }
                    else
                    {
                        _condition = PredicateExpression;
                        closure.Predicate = Predicate;
                    }
                }
                // Only a queryable sequence can take the expression. In-memory sequences get the
                // combined or the built delegate.
                if (_condition != null)
                {
                    if ((Enum is System.Linq.IQueryable<ItemType>))
                    {
                        Enum = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(Enum), _condition);
                    }
                    else
                    {
                        Enum = Enumerable.Where<ItemType>(Enum, _combinedCondition != null
                                    ? _combinedCondition
                                    : closure.Predicate);
                    }
                }
                return Enum;
            }

            /// <summary>
            /// In-memory combined test of the built condition and the owner's table predicate.
            /// Predicate must be assigned first.
            /// </summary>
            internal sealed class ProjectClosure
            {
                public Func<ItemType, bool> Predicate;
                public GroupPathSource<ItemType> Owner;

                public ProjectClosure()
                {
                }

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.Predicate(d);
                }
            }
        }

        /// <summary>
        /// Sort criterion that orders elements by their string member Name2. It chooses OrderBy or
        /// ThenBy depending on whether the incoming sequence is already sorted, and on whether it
        /// is queryable.
        /// </summary>
        public class ApplicationIdSortOrder<ItemType> : 
                SortCriterion
        {
            public ApplicationIdSortOrder()
            {
            }
            
            /// <summary>
            /// Sets the flags without setting IsRequired, which keeps whatever value the base type
            /// gives it.
            /// </summary>
            public ApplicationIdSortOrder(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated) 
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Sets all four flags explicitly.
            /// </summary>
            public ApplicationIdSortOrder(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated) 
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy is built with the parameterless constructor, so flags set by the other
            /// constructors are not carried over.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new ApplicationIdSortOrder<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    return "ApplicationID";
                }
            }
            
            public override string Property
            {
                get
                {
                    return "Name2";
                }
            }
            
            /// <summary>
            /// Next always reads as null, and any value assigned to it is discarded.
            /// </summary>
            public override SortCriterion Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            
            /// <summary>
            /// Appends this criterion using its default direction, then applies the ThenBy chain of
            /// the returned criterion. The chain runs only after a successful append.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                SortCriterion result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (((result.ThenBy != null) 
                            && (succeeded == true)))
                {
                    result.ThenBy.ApplyTo<TElement>(ref Enum, out succeeded);
                }
            }
            
            /// <summary>
            /// Passes a null direction, so the full overload falls back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out SortCriterion result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, default(Nullable<bool>), out result, out succeeded);
            }
            
            /// <summary>
            /// The ascending argument overrides DefaultAscending when it has a value. result is
            /// always this instance, and succeeded is always true in the shown code.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortCriterion result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending;
                // Callers that pass new Nullable<bool>(value) always take this branch. Only the
                // two-argument Append reaches the default.
                if (ascending.HasValue)
                {
                    isAscending = ascending.Value;
                }
                else
                {
                    isAscending = this.DefaultAscending;
                }
                System.Linq.Expressions.ParameterExpression param;
                // A parameter cached by the parameter-taking overload is reused. Otherwise a fresh
                // one of type ItemType is created.
                if ((SortContext.CachedParameter == null))
                {
                    param = Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    param = SortContext.CachedParameter;
                }
                System.Linq.Expressions.Expression<System.Func<TElement, string>> _lmbdata;
                // Without a cached member source, Name2 is read straight from the element
                // parameter. With one, it is read from that cached expression.
                if ((SortContext.CachedMemberSource == null))
                {
                    System.Linq.Expressions.MemberExpression member = Expression.PropertyOrField(param, "Name2");
                    System.Linq.Expressions.LambdaExpression lambda = Expression.Lambda(member, new System.Linq.Expressions.ParameterExpression[] { param });
                    _lmbdata = lambda as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                else
                {
                    // The cached source expression must expose a Name2 member, or PropertyOrField
                    // throws.
                    System.Linq.Expressions.MemberExpression member = Expression.PropertyOrField(SortContext.CachedMemberSource, "Name2");
                    System.Linq.Expressions.LambdaExpression lambda = Expression.Lambda(member, new System.Linq.Expressions.ParameterExpression[] { param });
                    _lmbdata = lambda as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                Func<TElement, string> _getValueFunc;
                // The lambda's type comes from the parameter's type, so the as-cast gives a usable
                // lambda only when TElement matches that type and Name2 is a string. The compiled
                // delegate serves the in-memory paths.
                _getValueFunc = _lmbdata.Compile();
                IOrderedQueryable<TElement> _asOrderedQueryableEnum;
                _asOrderedQueryableEnum = Enum as System.Linq.IOrderedQueryable<TElement>;
                // A query object can implement IOrderedQueryable without having been sorted. Only
                // an earlier OrderBy or ThenBy call gives the expression that static type, so
                // ThenBy is used only on a query that is truly sorted.
                if ((_asOrderedQueryableEnum != null) && _asOrderedQueryableEnum.Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                    {
                        Enum = Queryable.ThenBy<TElement, string>(_asOrderedQueryableEnum, _lmbdata);
                    }
                    else
                    {
                        Enum = Queryable.ThenByDescending<TElement, string>(_asOrderedQueryableEnum, _lmbdata);
                    }
                }
                else
                {
                    // An unsorted queryable gets OrderBy, so Name2 becomes its primary key.
                    IQueryable<TElement> _AsQueryableEnum;
                    _AsQueryableEnum = Enum as System.Linq.IQueryable<TElement>;
                    if ((_AsQueryableEnum != null))
                    {
                        if (isAscending)
                        {
                            Enum = Queryable.OrderBy<TElement, string>(_AsQueryableEnum, _lmbdata);
                        }
                        else
                        {
                            Enum = Queryable.OrderByDescending<TElement, string>(_AsQueryableEnum, _lmbdata);
                        }
                    }
                    else
                    {
                        // An in-memory sequence that is already sorted keeps its order, and Name2
                        // only breaks ties. For example, elements (1,"b"), (1,"a"), (0,"c")
                        // ordered by number then ThenBy Name2 give (0,"c"), (1,"a"), (1,"b").
                        IOrderedEnumerable<TElement> _asOrderedEnum;
                        _asOrderedEnum = Enum as System.Linq.IOrderedEnumerable<TElement>;
                        if ((_asOrderedEnum != null))
                        {
                            if (isAscending)
                            {
                                Enum = Enumerable.ThenBy<TElement, string>(_asOrderedEnum, _getValueFunc);
                            }
                            else
                            {
                                Enum = Enumerable.ThenByDescending<TElement, string>(_asOrderedEnum, _getValueFunc);
                            }
                        }
                        else
                        {
                            // An unsorted in-memory sequence is ordered by Name2 alone, using the
                            // default string comparer.
                            if (isAscending)
                            {
                                Enum = Enumerable.OrderBy<TElement, string>(Enum, _getValueFunc);
                            }
                            else
                            {
                                Enum = Enumerable.OrderByDescending<TElement, string>(Enum, _getValueFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Like the direction-taking overload, but the caller supplies the parameter and the
            /// member source. The parameter is cached in SortContext, so later appends without
            /// these arguments reuse it.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> ascending, out SortCriterion result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending;
                if (ascending.HasValue)
                {
                    isAscending = ascending.Value;
                }
                else
                {
                    isAscending = this.DefaultAscending;
                }
                // Storing the parameter here lets the overload without a parameter build lambdas
                // over the same parameter instance.
                SortContext.CachedParameter = parameter;
                // Name2 is read from the supplied member source, which may be the parameter itself
                // or an expression reached through it.
                System.Linq.Expressions.MemberExpression member = Expression.PropertyOrField(memberSource, "Name2");
                System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                parameters[0] = parameter;
                System.Linq.Expressions.LambdaExpression lambda = Expression.Lambda(member, parameters);
                Expression<Func<TElement, string>> _lmbdata;
                _lmbdata = lambda as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                Func<TElement, string> _getValueFunc;
                _getValueFunc = _lmbdata.Compile();
                IOrderedQueryable<TElement> _asOrderedQueryableEnum;
                _asOrderedQueryableEnum = Enum as System.Linq.IOrderedQueryable<TElement>;
                // The same dispatch as the other overload: ThenBy on a truly sorted query, OrderBy
                // on another queryable, and the Enumerable equivalents for in-memory sequences.
                if ((_asOrderedQueryableEnum != null) && _asOrderedQueryableEnum.Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                    {
                        Enum = Queryable.ThenBy<TElement, string>(_asOrderedQueryableEnum, _lmbdata);
                    }
                    else
                    {
                        Enum = Queryable.ThenByDescending<TElement, string>(_asOrderedQueryableEnum, _lmbdata);
                    }
                }
                else
                {
                    IQueryable<TElement> _AsQueryableEnum;
                    _AsQueryableEnum = Enum as System.Linq.IQueryable<TElement>;
                    if ((_AsQueryableEnum != null))
                    {
                        if (isAscending)
                        {
                            Enum = Queryable.OrderBy<TElement, string>(_AsQueryableEnum, _lmbdata);
                        }
                        else
                        {
                            Enum = Queryable.OrderByDescending<TElement, string>(_AsQueryableEnum, _lmbdata);
                        }
                    }
                    else
                    {
                        IOrderedEnumerable<TElement> _asOrderedEnum;
                        _asOrderedEnum = Enum as System.Linq.IOrderedEnumerable<TElement>;
                        if ((_asOrderedEnum != null))
                        {
                            if (isAscending)
                            {
                                Enum = Enumerable.ThenBy<TElement, string>(_asOrderedEnum, _getValueFunc);
                            }
                            else
                            {
                                Enum = Enumerable.ThenByDescending<TElement, string>(_asOrderedEnum, _getValueFunc);
                            }
                        }
                        else
                        {
                            if (isAscending)
                            {
                                Enum = Enumerable.OrderBy<TElement, string>(Enum, _getValueFunc);
                            }
                            else
                            {
                                Enum = Enumerable.OrderByDescending<TElement, string>(Enum, _getValueFunc);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Builds the ordered list of criteria that becomes Items. Four criteria are always
            /// present, two more are added when FileSystemSyncView is initialized, and a group
            /// marker may follow, giving at most seven entries.
            /// </summary>
            protected override void BuildOrders()
            {
                // List order is the order stored in Items.
                System.Collections.Generic.List<SortCriterion> _vals = new List<SortCriterion>(new SortCriterion[] {
                            new ApplicationIdBehavior<ItemType>(false, false, false, false), 
                            new AssocWeightSortCriterion<ItemType>(true, true, false, false), 
                            new CmdLineParametersSortCriterion<ItemType>(true, false, false, false), 
                            new CompositeKeyOrderBehavior<ItemType>(true, true, true, false)});
                // _ordersForChained is the same list object as _vals, so AddRange extends _vals
                // itself.
                if (FileSystemSyncView.IsInitialized)
                {
                    List<SortCriterion> _ordersForChained = _vals;
                    _ordersForChained.AddRange(new SortCriterion[] {
                                new ApplicationRefNode<ItemType>(false, false, false), 
                                new FileImageRefNode<ItemType>(false, false, false)});
                }
                // When the default sort is enabled, every criterion in the list is switched on.
                // After that, at most one GroupMarker is added: the first one found in the
                // column source.
                if ((DisableDefaultSort == false))
                {
                    // Every criterion in the list is switched on, including the two that may have
                    // been added just above.
                    foreach (SortCriterion _order in _vals)
                    {
                        _order.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null))
                    {
                        foreach (SortCriterion _candidate in ColumnSource.Columns)
                        {
                            if ((_candidate is GroupMarker))
                            {
                                _vals.Add(_candidate);
                                break;
                            }
                        }
                    }
                }
                // The array is fixed at this point, so later changes to the list do not reach
                // Items.
                Items = _vals.ToArray();
            }
        }

        public partial class ApplicationIdBehavior<ItemType> : 
                SortCriterion
        {
            /// <summary>
            /// Leaves all flags at their base defaults.
            /// </summary>
            public ApplicationIdBehavior()
            {
            }
            
            public ApplicationIdBehavior(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated) 
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            public ApplicationIdBehavior(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated) 
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy is built with the parameterless constructor, so flags passed to the other
            /// constructors are not carried over.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new ApplicationIdBehavior<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }
            
            public override string Property
            {
                get
                {
                    return "Label";
                }
            }
            
            /// <summary>
            /// Always reads as null, and assignments are ignored.
            /// </summary>
            public override SortCriterion Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            
            /// <summary>
            /// Appends with the default direction, then runs the chained ThenBy criteria, but only
            /// when the append succeeded.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                SortCriterion result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (((result.ThenBy != null) 
                            && (succeeded == true)))
                {
                    result.ThenBy.ApplyTo<TElement>(ref Enum, out succeeded);
                }
            }
            
            /// <summary>
            /// Forwards with a null direction to the overload that takes ascending, which then
            /// decides the direction.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out SortCriterion result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, default(Nullable<bool>), out result, out succeeded);
            }
        }
    }
}
