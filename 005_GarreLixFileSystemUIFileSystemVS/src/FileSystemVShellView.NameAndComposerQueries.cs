/*
 * Nested query classes of FileSystemVShellView turn a source sequence of file entries into a
 * sorted, filtered result for a page. Each Apply first sorts Source by one entry property. The
 * sort is ascending when QueryContext.IsQueryResultAllowOrdering is set and descending otherwise,
 * using an expression tree when Source is an IQueryable and a delegate otherwise. It then lets the
 * context's bDbObject roll back its operations onto the result and lets each selected non-key
 * FileNode append its own. Last, it narrows the result with the predicate from
 * BuildQueryableWherePredicate, joined to FilterExpression. Any stage that reports IsResultReturn
 * false ends the chain with a null result, and the constructors and Clone carry the name array
 * that picks which FileNodes take part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemVShellView : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's FileExt (__1301504490).
            protected override string[] SortFields { get { return new[] { "FileExt" }; } }
            /// <summary>
            /// Returns the sorted, rolled-back, appended and filtered sequence, or null with
            /// IsResultReturn false when the rollback, an append or the predicate build refuses the
            /// result. The entry argument is used only by BuildQueryableWherePredicate, and node
            /// selection here uses NameFilters.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool IsResultReturn)
            {
                // result is reassigned at every stage and handed by ref to the operation sets, so
                // each later stage checks its runtime type again before choosing the IQueryable or
                // in-memory path.
                IEnumerable<ItemType> result;
                // dbObjects is a deferred query over dbObjects0, evaluated only when the foreach
                // below enumerates it.
                IEnumerable<FileNode> dbObjects; FileNode[] dbObjects0;
                FileNode[] keyNodes;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> mainPredicate;
                Func<ItemType, bool> mainPredicateFunc;
                Func<ItemType, bool> combinedFunc;
                ParameterExpression al;

                // Starts true so that, when no later stage reports a refusal, the caller is told a
                // result was produced.
                IsResultReturn = true;

                // 依參數設定結果排序。
                if (QueryContext.IsQueryResultAllowOrdering)
                {
                    // An IQueryable source gets an expression tree so its provider can translate
                    // the sort; any other source is sorted in memory by a delegate.
                    if (Source is IQueryable<ItemType>)
                    {
                        // Queryable.AsQueryable returns a value that already implements
                        // IQueryable<T> as is, so the sort stays with the same provider.
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        // Builds "d as FileEntry12" and reads __1301504490 through its getter,
                        // looked up on IFileEntry by reflection. The flags also admit a non-public
                        // getter, and the empty Type array selects the parameterless overload. If
                        // no such getter existed, GetMethod would return null and
                        // Expression.Property would throw.
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get___1301504490",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        // The lambda's result type must equal the property's type, string here, or
                        // Expression.Lambda throws.
                        result = Queryable.OrderBy(
                            qSource,
                            Expression.Lambda<Func<ItemType, string>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        // Enumerable.OrderBy is a stable sort, so entries with equal keys keep
                        // their order from Source.
                        result = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).__1301504490);
                    }
                }
                else
                {
                    // When ordering is not allowed, the same key is still applied, only descending
                    // instead of ascending.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get___1301504490",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        // Same key expression as the ascending branch, handed to
                        // OrderByDescending.
                        result = Queryable.OrderByDescending(
                            qSource,
                            Expression.Lambda<Func<ItemType, string>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        result = Source.OrderByDescending(
                            d => ((IFileEntry)(d as FileEntry12)).__1301504490);
                    }
                }

                // 處理指令後續功能項目。
                if (QueryContext.bDbObject != null)
                {
                    // Rollback runs on the sorted result before any node appends, so the appended
                    // operations work on the rolled-back sequence; result may be replaced through
                    // the ref.
                    QueryContext.bDbObject._OperationSet.ApplyByRollback<ItemType>(
                        ref result,
                        out IsResultReturn);

                    // A refused rollback ends Apply at once with null; the node loop and the
                    // predicate are never reached.
                    if (!IsResultReturn)
                        return null;
                }
                // A null or empty name array skips the append stage, leaving the sorted,
                // rolled-back result for the predicate.
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    // Keeps only context nodes whose Name is in the array, using default string
                    // equality, which is exact and case-sensitive. For names {A, B} and nodes A,
                    // B, C, only A and B go on.
                    dbObjects0 = QueryContext.bDbObjects; dbObjects = from d in dbObjects0 where NameFilters.Contains(d.Name) select d;
                    // KeyObjects is read once and searched for every selected node.
                    keyNodes = QueryContext.KeyObjects;

                    foreach (FileNode model in dbObjects)
                    {
                        // Key nodes never append: a node that is itself a primary key, or whose
                        // bForeignKey is a primary key, is skipped. If A is a primary key, only B
                        // goes on.
                        if (model.bPrimaryKey || (model.bForeignKey != null && model.bForeignKey.bPrimaryKey))
                            continue;

                        bool bFindKeys = false;

                        // Linear search by exact name; the first match settles it.
                        foreach (FileNode Key in keyNodes)
                        {
                            if (Key.Name == model.Name)
                            {
                                bFindKeys = true;
                                break;
                            }
                        }

                        // Only a node with no same-named key node appends. If B is absent from
                        // KeyObjects, B's operations are applied to result, and the ordering flag
                        // is passed along.
                        if (!bFindKeys)
                        {
                            model._OperationSet.Append<ItemType>(
                                ref result,
                                QueryContext.IsQueryResultAllowOrdering,
                                out appendResult,
                                out IsResultReturn);
                            // A refused append stops both the loop and Apply, so nodes after it
                            // are never visited.
                            if (!IsResultReturn)
                                return null;
                        }
                    }
                }

                // Cleared so that combinedFunc stays null unless both predicates exist, which lets
                // the delegate path below fall back to mainPredicateFunc.
                mainPredicate = null; mainPredicateFunc = null; combinedFunc = null;
                // The main predicate and FilterExpression's body must share one
                // ParameterExpression, because their bodies are joined under a single lambda
                // below. A separate parameter would be left unbound and fail when the lambda is
                // compiled or translated. _pe0 caches the fallback so repeated calls reuse the
                // same parameter.
                if (FilterExpression != null) al = FilterExpression.Parameters[0];
                else if (_pe0 == null) al = _pe0 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else al = _pe0;

                // Builds the where-clause from entry and the same name array as an expression and
                // a matching delegate, with al as the expression's parameter. mainPredicate may
                // come back null, which the steps below handle.
                BuildQueryableWherePredicate(entry, NameFilters, al, out mainPredicate, out mainPredicateFunc, out IsResultReturn);
                // On refusal, result becomes null and reaches the return with IsResultReturn
                // false, instead of returning straight away as the earlier stages do.
                if (!IsResultReturn) result = null;
                else
                {
                    // 處理主要查詢條件。
                    if (FilterExpression != null)
                    {
                        if (mainPredicate != null)
                        {
                            // AndAlso short-circuits, so FilterExpression's body is only evaluated
                            // for entries the built predicate already accepts.
                            mainPredicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                System.Linq.Expressions.Expression.AndAlso(
                                    mainPredicate.Body,
                                    FilterExpression.Body),
                                al);
                            // In-memory counterpart of the AndAlso. The closure reads
                            // mainPredicateFunc when it is called, after that variable has reached
                            // its final value.
                            combinedFunc = (d) => (mainPredicateFunc(d) && mainPredicatePredicate(d));   //且
                        }
                        else
                        {
                            // Only FilterExpression applies, so it and mainPredicatePredicate
                            // become the predicate pair.
                            mainPredicate = FilterExpression;
                            mainPredicateFunc = mainPredicatePredicate;
                        }
                    }

                    // With neither predicate, result is returned sorted and appended but
                    // unfiltered.
                    if (mainPredicate != null)
                    {
                        // An IQueryable result takes the expression so the provider can translate
                        // it. Otherwise combinedFunc is used when set, with mainPredicateFunc as
                        // the fallback. Where keeps the earlier sort order either way.
                        if (result is IQueryable<ItemType>)
                            result = result.AsQueryable().Where(mainPredicate);
                        else
                            result = result.Where(combinedFunc ?? mainPredicateFunc);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sorts by _1216886533 and selects FileNodes by the FilterNames given at construction;
        /// otherwise it runs the same stages as NameSortQuery in the same order.
        /// </summary>
        public class ComposerSource<ItemType> : FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's HasBackup (_1216886533).
            protected override string[] SortFields { get { return new[] { "HasBackup" }; } }
            /// <summary>
            /// Names of context nodes whose operations may be appended, also passed to
            /// BuildQueryableWherePredicate; null or empty disables the append stage.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the caller's array reference, not a copy, so later changes to that array show
            /// up in this query.
            /// </summary>
            public ComposerSource(string[] TypeName)
            {
                FilterNames = TypeName;
            }

            /// <summary>
            /// The clone shares the FilterNames array and ParameterExpr with this query, so both
            /// select nodes and build predicates from the same values.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.ComposerSource<ItemType>(
                    FilterNames)
                    {
                        ParameterExpr = ParameterExpr,
                    };
            }

            /// <summary>
            /// Matches NameSortQuery.Apply step for step. It differs only in the sort key
            /// _1216886533, a bool?, and in drawing node names from FilterNames.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool IsResultReturn)
            {
                IEnumerable<ItemType> result;
                IEnumerable<FileNode> dbObjects; FileNode[] dbObjects0;
                FileNode[] keyNodes;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> mainPredicate;
                Func<ItemType, bool> mainPredicateFunc;
                Func<ItemType, bool> combinedFunc;
                ParameterExpression al;

                IsResultReturn = true;

                // 依參數設定結果排序。
                if (QueryContext.IsQueryResultAllowOrdering)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        // The getter read here is _1216886533's, whose type is bool?, which is why
                        // the lambda below is typed Func<ItemType, bool?>.
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get__1216886533",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        result = Queryable.OrderBy(
                            qSource,
                            Expression.Lambda<Func<ItemType, bool?>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        // The default comparer for bool? ranks null before false before true, so
                        // an in-memory ascending sort gives null, false, true.
                        result = Source.OrderBy(
                            d => ((IFileEntry)(d as FileEntry12))._1216886533);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get__1216886533",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        result = Queryable.OrderByDescending(
                            qSource,
                            Expression.Lambda<Func<ItemType, bool?>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        // Descending in memory reverses that to true, false, null, again stable
                        // for equal keys.
                        result = Source.OrderByDescending(
                            d => ((IFileEntry)(d as FileEntry12))._1216886533);
                    }
                }

                // 處理指令後續功能項目。
                if (QueryContext.bDbObject != null)
                {
                    // Rollback before appends, for the same reason as in NameSortQuery; a refusal
                    // returns null at once.
                    QueryContext.bDbObject._OperationSet.ApplyByRollback<ItemType>(
                        ref result,
                        out IsResultReturn);

                    if (!IsResultReturn)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // For FilterNames {A, C} and nodes A, B, C, A and C are selected before the
                    // key checks.
                    dbObjects0 = QueryContext.bDbObjects; dbObjects = from d in dbObjects0 where FilterNames.Contains(d.Name) select d;
                    keyNodes = QueryContext.KeyObjects;

                    foreach (FileNode model in dbObjects)
                    {
                        // A primary-key node, or one whose foreign key is a primary key, never
                        // appends.
                        if (model.bPrimaryKey || (model.bForeignKey != null && model.bForeignKey.bPrimaryKey))
                            continue;

                        bool bFindKeys = false;

                        foreach (FileNode Key in keyNodes)
                        {
                            if (Key.Name == model.Name)
                            {
                                bFindKeys = true;
                                break;
                            }
                        }

                        if (!bFindKeys)
                        {
                            // Appends only for nodes with no same-named entry in KeyObjects.
                            model._OperationSet.Append<ItemType>(
                                ref result,
                                QueryContext.IsQueryResultAllowOrdering,
                                out appendResult,
                                out IsResultReturn);
                            if (!IsResultReturn)
                                return null;
                        }
                    }
                }

                mainPredicate = null; mainPredicateFunc = null; combinedFunc = null;
                // Reuses FilterExpression's parameter or the cached _pe0 so the joined bodies
                // share one parameter, as explained in NameSortQuery.
                if (FilterExpression != null) al = FilterExpression.Parameters[0];
                else if (_pe0 == null) al = _pe0 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else al = _pe0;

                // On refusal result is set to null and returned with IsResultReturn false.
                BuildQueryableWherePredicate(entry, FilterNames, al, out mainPredicate, out mainPredicateFunc, out IsResultReturn);
                if (!IsResultReturn) result = null;
                else
                {
                    // 處理主要查詢條件。
                    if (FilterExpression != null)
                    {
                        if (mainPredicate != null)
                        {
                            mainPredicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                System.Linq.Expressions.Expression.AndAlso(
                                    mainPredicate.Body,
                                    FilterExpression.Body),
                                al);
                            // Delegate form of the AndAlso join, used when result is not an
                            // IQueryable.
                            combinedFunc = (d) => (mainPredicateFunc(d) && mainPredicatePredicate(d));   //且
                        }
                        else
                        {
                            mainPredicate = FilterExpression;
                            mainPredicateFunc = mainPredicatePredicate;
                        }
                    }

                    if (mainPredicate != null)
                    {
                        // Expression for IQueryable results, delegate otherwise; the sort order
                        // from the first stage is kept.
                        if (result is IQueryable<ItemType>)
                            result = result.AsQueryable().Where(mainPredicate);
                        else
                            result = result.Where(combinedFunc ?? mainPredicateFunc);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sorts by __945901087, a bool?, and otherwise runs the same stages as ComposerSource,
        /// selecting nodes by FilterNames.
        /// </summary>
        public class SecondFlagSortQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsUptodate (__945901087).
            protected override string[] SortFields { get { return new[] { "IsUptodate" }; } }
            /// <summary>
            /// Node names for the append stage and for BuildQueryableWherePredicate; null or empty
            /// skips appends.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Keeps the caller's array reference; it is not copied.
            /// </summary>
            public SecondFlagSortQuery(string[] TypeName)
            {
                FilterNames = TypeName;
            }

            /// <summary>
            /// The clone shares FilterNames and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.SecondFlagSortQuery<ItemType>(
                    FilterNames)
                    {
                        ParameterExpr = ParameterExpr,
                    };
            }

            /// <summary>
            /// Same sequence as the other Apply methods: sort, rollback, node appends, then the
            /// joined predicate, returning null on any refusal.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool IsResultReturn)
            {
                IEnumerable<ItemType> result;
                IEnumerable<FileNode> dbObjects; FileNode[] dbObjects0;
                FileNode[] keyNodes;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> mainPredicate;
                Func<ItemType, bool> mainPredicateFunc;
                Func<ItemType, bool> combinedFunc;
                ParameterExpression al;

                IsResultReturn = true;

                // 依參數設定結果排序。
                if (QueryContext.IsQueryResultAllowOrdering)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        // Reads __945901087 through its getter found on IFileEntry; its bool? type
                        // fixes the lambda type below.
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get___945901087",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        result = Queryable.OrderBy(
                            qSource,
                            Expression.Lambda<Func<ItemType, bool?>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        // In memory, null keys sort first, then false, then true.
                        result = Source.OrderBy(
                            d => ((IFileEntry)(d as FileEntry12)).__945901087);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> qSource = Source.AsQueryable();
                        ParameterExpression parameterExpression = Expression.Parameter(
                            typeof(ItemType),
                            "d");
                        MemberExpression memberExpression = Expression.Property(
                            Expression.TypeAs(
                                parameterExpression,
                                typeof(FileEntry12)),
                            typeof(IFileEntry).GetMethod(
                                "get___945901087",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                new Type[] { },
                                null));
                        result = Queryable.OrderByDescending(
                            qSource,
                            Expression.Lambda<Func<ItemType, bool?>>(
                                memberExpression,
                                parameterExpression));
                    }
                    else
                    {
                        // Descending in memory gives true, false, then null.
                        result = Source.OrderByDescending(
                            d => ((IFileEntry)(d as FileEntry12)).__945901087);
                    }
                }

                // 處理指令後續功能項目。
                if (QueryContext.bDbObject != null)
                {
                    // A refused rollback returns null before any node is looked at.
                    QueryContext.bDbObject._OperationSet.ApplyByRollback<ItemType>(
                        ref result,
                        out IsResultReturn);

                    if (!IsResultReturn)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Selects context nodes by exact, case-sensitive name match against
                    // FilterNames.
                    dbObjects0 = QueryContext.bDbObjects; dbObjects = from d in dbObjects0 where FilterNames.Contains(d.Name) select d;
                    keyNodes = QueryContext.KeyObjects;

                    foreach (FileNode model in dbObjects)
                    {
                        // Skips key nodes, including those whose foreign key is a primary key.
                        if (model.bPrimaryKey || (model.bForeignKey != null && model.bForeignKey.bPrimaryKey))
                            continue;

                        bool bFindKeys = false;

                        foreach (FileNode Key in keyNodes)
                        {
                            if (Key.Name == model.Name)
                            {
                                bFindKeys = true;
                                break;
                            }
                        }

                        if (!bFindKeys)
                        {
                            // Appends only for nodes with no same-named key node; a refusal ends
                            // Apply with null.
                            model._OperationSet.Append<ItemType>(
                                ref result,
                                QueryContext.IsQueryResultAllowOrdering,
                                out appendResult,
                                out IsResultReturn);
                            if (!IsResultReturn)
                                return null;
                        }
                    }
                }

                mainPredicate = null; mainPredicateFunc = null; combinedFunc = null;
                // One shared parameter for both predicate bodies, reused from FilterExpression or
                // _pe0.
                if (FilterExpression != null) al = FilterExpression.Parameters[0];
                else if (_pe0 == null) al = _pe0 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else al = _pe0;

                // A refusal here leaves result null for the return, with IsResultReturn false.
                BuildQueryableWherePredicate(entry, FilterNames, al, out mainPredicate, out mainPredicateFunc, out IsResultReturn);
                if (!IsResultReturn) result = null;
                else
                {
                    // 處理主要查詢條件。
                    if (FilterExpression != null)
                    {
                        if (mainPredicate != null)
                        {
                            mainPredicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                System.Linq.Expressions.Expression.AndAlso(
                                    mainPredicate.Body,
                                    FilterExpression.Body),
                                al);
                            // Delegate form of the joined predicate, for in-memory results.
                            combinedFunc = (d) => (mainPredicateFunc(d) && mainPredicatePredicate(d));   //且
                        }
                        else
                        {
                            mainPredicate = FilterExpression;
                            mainPredicateFunc = mainPredicatePredicate;
                        }
                    }

                    if (mainPredicate != null)
                    {
                        // IQueryable results get the expression; others get combinedFunc or, when
                        // it is null, mainPredicateFunc.
                        if (result is IQueryable<ItemType>)
                            result = result.AsQueryable().Where(mainPredicate);
                        else
                            result = result.Where(combinedFunc ?? mainPredicateFunc);
                    }
                }
                return result;
            }
        }

        public partial class BitrateSource<ItemType> : FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Node names given at construction, shared with any clone.
            /// </summary>
            protected string[] SelectedNames = null;

            /// <summary>
            /// Keeps the caller's array reference without copying it.
            /// </summary>
            public BitrateSource(string[] TypeName)
            {
                SelectedNames = TypeName;
            }

            /// <summary>
            /// The clone receives the same SelectedNames array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.BitrateSource<ItemType>(
                    SelectedNames)
                    {
                        ParameterExpr = ParameterExpr,
                    };
            }
        }
    }
}
