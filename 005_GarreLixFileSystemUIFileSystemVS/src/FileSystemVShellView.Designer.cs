using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections;

using System.Windows;

using GarreLix.FileSystem.UI.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemVShellView: DependencyObject, IPagedDocument
    {
        public partial class FlagOneQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsSparseFile (_258222084).
            protected override string[] SortFields { get { return new[] { "IsSparseFile" }; } }
            public override System.Collections.Generic.IEnumerable<ItemType> ApplyFilter(IFileEntry X, out bool handled)
            {
                var X_source = this.Source;

                handled = true;

                System.Collections.Generic.IEnumerable<ItemType> X_IQueryable;

                if (QueryContext.SortAscending)
                {
                    if (X_source is IQueryable<ItemType>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<ItemType>);
                        var X_param_d = Expression.Parameter(typeof(ItemType), "d");

                        X_IQueryable = System.Linq.Queryable.OrderBy
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<ItemType, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderBy(X_source, d => ((IFileEntry)(d as FileEntry12))._258222084);
                    }
                }
                else
                {
                    if (X_source is IQueryable<ItemType>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<ItemType>);
                        var X_param_d = Expression.Parameter(typeof(ItemType), "d");

                        X_IQueryable = System.Linq.Queryable.OrderByDescending
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<ItemType, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );//OrderByDescending;
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderByDescending(X_source, d => ((IFileEntry)(d as FileEntry12))._258222084);
                    }
                }

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Operations.ApplyTo<ItemType>(ref X_IQueryable, out handled);
                    if (!handled)
                        return null;
                }

                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    var X_childrenDependenceProperty = QueryContext.ChildrenDependenceProperty;

                    var X_childrenDependencePIList = from d in X_childrenDependenceProperty where this.FilterNames.Contains(d.Name) select d;

                    var X_preLoadArray = QueryContext.PreLoadArray;

                    foreach (var X_childrenPI in X_childrenDependencePIList)
                    {
                        if ((X_childrenPI.IsIgnoreForSaveMode) ||
                                (X_childrenPI.AssociatedNode != null && X_childrenPI.AssociatedNode.IsIgnoreForSaveMode))
                            continue;

                        Boolean X_isPreLoaded = false;

                        foreach (var X_pi in X_preLoadArray)
                        {
                            if (X_pi.Name == X_childrenPI.Name)
                            {
                                X_isPreLoaded = true;
                                break;
                            }
                        }

                        if (!X_isPreLoaded)
                        {
                            AppendResult _appendResult;
                            X_childrenPI.Operations.Append<ItemType>(ref X_IQueryable, QueryContext.SortAscending, out _appendResult, out handled);
                            if (!handled)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<ItemType, Boolean>> X_expressionWhere = null;
                Func<ItemType, bool> X_funcExpressionWhere = null;
                Func<ItemType, bool> X_funcCombinedWhere = null;
                System.Linq.Expressions.ParameterExpression X_exparam_d;
                if (this.Where != null)
                    X_exparam_d = this.Where.Parameters[0];
                else
                {
                    if (this._whereParameter == null)
                        this._whereParameter = Expression.Parameter(typeof(ItemType), "d");
                    X_exparam_d = this._whereParameter;
                }

                CriterionCopmarer_Where(
                    X, this.FilterNames,
                    X_exparam_d,
                    out X_expressionWhere,
                    out X_funcExpressionWhere,
                    out handled);
                if (!handled)
                    return null;

                if (this.Where != null)
                {
                    if (X_expressionWhere != null)
                    {
                        var X_bodyBinary = Expression.AndAlso(X_expressionWhere.Body, this.Where.Body);
                        X_expressionWhere = Expression.Lambda<Func<ItemType, bool>>(X_bodyBinary, X_exparam_d);
                        X_funcCombinedWhere = (ItemType d)
                            => X_funcExpressionWhere(d) && this.__funcWhere(d);
                    }
                    else
                    {
                        X_expressionWhere = this.Where;
                        X_funcExpressionWhere = this.__funcWhere;
                    }
                }

                if (X_expressionWhere != null)
                {
                    if (X_IQueryable is IQueryable<ItemType>)
                        X_IQueryable = System.Linq.Queryable.Where(X_IQueryable as IQueryable<ItemType>, X_expressionWhere);
                    else
                        X_IQueryable = System.Linq.Enumerable.Where(X_IQueryable, X_funcCombinedWhere ?? X_funcExpressionWhere);
                }
                return X_IQueryable;
            }
        }

        public class FlagTwoQuery<TSubject> : FileQueryBase<TSubject> where TSubject : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsSystem (_1349288798).
            protected override string[] SortFields { get { return new[] { "IsSystem" }; } }
            protected string[] FilterNames = null;

            public FlagTwoQuery(String[] childrenLoadStatePList)
            {
                this.FilterNames = childrenLoadStatePList;
            }

            public override IQueryCopy Clone()
            {
                var result = new FlagTwoQuery<TSubject>(this.FilterNames) { AggregatedNodeContainer = this.AggregatedNodeContainer };

                return result;
            }

            public override System.Collections.Generic.IEnumerable<TSubject> ApplyFilter(IFileEntry X, out bool handled)
            {
                var X_source = this.Source;

                handled = true;

                System.Collections.Generic.IEnumerable<TSubject> X_IQueryable;

                if (QueryContext.SortAscending)
                {
                    if (X_source is IQueryable<TSubject>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<TSubject>);
                        var X_param_d = Expression.Parameter(typeof(TSubject), "d");

                        X_IQueryable = System.Linq.Queryable.OrderBy
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<TSubject, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderBy(X_source, d => ((IFileEntry)(d as FileEntry12))._1349288798);
                    }
                }
                else
                {
                    if (X_source is IQueryable<TSubject>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<TSubject>);
                        var X_param_d = Expression.Parameter(typeof(TSubject), "d");

                        X_IQueryable = System.Linq.Queryable.OrderByDescending
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<TSubject, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );//OrderByDescending;
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderByDescending(X_source, d => ((IFileEntry)(d as FileEntry12))._1349288798);
                    }
                }

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Operations.ApplyTo<TSubject>(ref X_IQueryable, out handled);
                    if (!handled)
                        return null;
                }

                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    
                    var X_childrenDependenceProperty = QueryContext.ChildrenDependenceProperty;
                    

                    var X_childrenDependencePIList = from d in X_childrenDependenceProperty where this.FilterNames.Contains(d.Name) select d;

      var X_preLoadArray = QueryContext.PreLoadArray;

     foreach (var X_childrenPI in X_childrenDependencePIList)
                {
                        if ((X_childrenPI.IsIgnoreForSaveMode) ||
                                (X_childrenPI.AssociatedNode !=null && X_childrenPI.AssociatedNode.IsIgnoreForSaveMode))
                        continue;

                        Boolean X_isPreLoaded = false;

                        foreach(var X_pi in X_preLoadArray)
                        {
                            if (X_pi.Name == X_childrenPI.Name)
                            {
                                X_isPreLoaded = true;
                                    break;
                            }
                           }

                        if (!X_isPreLoaded)
                        {
                            AppendResult _appendResult;
                            X_childrenPI.Operations.Append<TSubject>(ref X_IQueryable, QueryContext.SortAscending, out _appendResult, out handled);
                            if (!handled)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<TSubject, Boolean>> X_expressionWhere = null;
                Func<TSubject, bool> X_funcExpressionWhere = null;
                Func<TSubject, bool> X_funcCombinedWhere = null;
                System.Linq.Expressions.ParameterExpression X_exparam_d;
                if (this.Where != null)
                    X_exparam_d = this.Where.Parameters[0];
                else
                {
                    if (this._whereParameter == null)
                        this._whereParameter = Expression.Parameter(typeof(TSubject), "d");
                    X_exparam_d = this._whereParameter;
                }

                CriterionCopmarer_Where(
                    X, this.FilterNames,
                    X_exparam_d,
                    out X_expressionWhere,
                    out X_funcExpressionWhere,
                    out handled);
                if (!handled)
                    return null;

                if (this.Where != null)
                {
                    if (X_expressionWhere != null)
                    {
                        var X_bodyBinary = Expression.AndAlso(X_expressionWhere.Body, this.Where.Body);
                        X_expressionWhere = Expression.Lambda<Func<TSubject, bool>>(X_bodyBinary, X_exparam_d);
                        X_funcCombinedWhere = (TSubject d)
                            => X_funcExpressionWhere(d) && this.__funcWhere(d);
                    }
                    else
                    {
                        X_expressionWhere = this.Where;
                        X_funcExpressionWhere = this.__funcWhere;
                    }
                }

                if (X_expressionWhere != null)
                {
                    if (X_IQueryable is IQueryable<TSubject>)
                        X_IQueryable = System.Linq.Queryable.Where(X_IQueryable as IQueryable<TSubject>, X_expressionWhere);
                    else
                        X_IQueryable = System.Linq.Enumerable.Where(X_IQueryable, X_funcCombinedWhere ?? X_funcExpressionWhere);
                }
                return X_IQueryable;
            }
        }

        public class FlagThreeQuery<TSubject> : FileQueryBase<TSubject> where TSubject : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsTemporary (_1614066864).
            protected override string[] SortFields { get { return new[] { "IsTemporary" }; } }
            protected string[] FilterNames = null;

            public FlagThreeQuery(String[] childrenLoadStatePList)
            {
                this.FilterNames = childrenLoadStatePList;
            }

            public override IQueryCopy Clone()
            {
                var result = new FlagThreeQuery<TSubject>(this.FilterNames) { AggregatedNodeContainer = this.AggregatedNodeContainer };

                return result;
            }

            public override System.Collections.Generic.IEnumerable<TSubject> ApplyFilter(IFileEntry X, out bool handled)
            {
                var X_source = this.Source;

                handled = true;

                System.Collections.Generic.IEnumerable<TSubject> X_IQueryable;

                if (QueryContext.SortAscending)
                {
                    if (X_source is IQueryable<TSubject>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<TSubject>);
                        var X_param_d = Expression.Parameter(typeof(TSubject), "d");

                        X_IQueryable = System.Linq.Queryable.OrderBy
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<TSubject, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__1614066864", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderBy(X_source, d => ((IFileEntry)(d as FileEntry12))._1614066864);
                    }
                }
                else
                {
                    if (X_source is IQueryable<TSubject>)
                    {
                        var X_preSourceIQueryable = (X_source as IQueryable<TSubject>);
                        var X_param_d = Expression.Parameter(typeof(TSubject), "d");

                        X_IQueryable = System.Linq.Queryable.OrderByDescending
                        (
                        X_preSourceIQueryable,

                Expression.Lambda<Func<TSubject, Nullable<bool>>>(
                       Expression.Property(
                       Expression.TypeAs(X_param_d, typeof(FileEntry12)),
                       typeof(IFileEntry).GetMethod("get__1614066864", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null)),
                       X_param_d)

                        );//OrderByDescending;
                    }
                    else
                    {
                        X_IQueryable = System.Linq.Enumerable.OrderByDescending(X_source, d => ((IFileEntry)(d as FileEntry12))._1614066864);
                    }
                }

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Operations.ApplyTo<TSubject>(ref X_IQueryable, out handled);
                    if (!handled)
                        return null;
                }

                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    
                    var X_childrenDependenceProperty = QueryContext.ChildrenDependenceProperty;
                    

                    var X_childrenDependencePIList = from d in X_childrenDependenceProperty where this.FilterNames.Contains(d.Name) select d;

      var X_preLoadArray = QueryContext.PreLoadArray;

     foreach (var X_childrenPI in X_childrenDependencePIList)
                {
                        if ((X_childrenPI.IsIgnoreForSaveMode) ||
                                (X_childrenPI.AssociatedNode !=null && X_childrenPI.AssociatedNode.IsIgnoreForSaveMode))
                        continue;

                        Boolean X_isPreLoaded = false;

                        foreach(var X_pi in X_preLoadArray)
                        {
                            if (X_pi.Name == X_childrenPI.Name)
                            {
                                X_isPreLoaded = true;
                                    break;
                            }
                           }

                        if (!X_isPreLoaded)
                        {
                            AppendResult _appendResult;
                            X_childrenPI.Operations.Append<TSubject>(ref X_IQueryable, QueryContext.SortAscending, out _appendResult, out handled);
                            if (!handled)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<TSubject, Boolean>> X_expressionWhere = null;
                Func<TSubject, bool> X_funcExpressionWhere = null;
                Func<TSubject, bool> X_funcCombinedWhere = null;
                System.Linq.Expressions.ParameterExpression X_exparam_d;
                if (this.Where != null)
                    X_exparam_d = this.Where.Parameters[0];
                else
                {
                    if (this._whereParameter == null)
                        this._whereParameter = Expression.Parameter(typeof(TSubject), "d");
                    X_exparam_d = this._whereParameter;
                }

                CriterionCopmarer_Where(
                    X, this.FilterNames,
                    X_exparam_d,
                    out X_expressionWhere,
                    out X_funcExpressionWhere,
                    out handled);
                if (!handled)
                    return null;

                if (this.Where != null)
                {
                    if (X_expressionWhere != null)
                    {
                        var X_bodyBinary = Expression.AndAlso(X_expressionWhere.Body, this.Where.Body);
                        X_expressionWhere = Expression.Lambda<Func<TSubject, bool>>(X_bodyBinary, X_exparam_d);
                        X_funcCombinedWhere = (TSubject d)
                            => X_funcExpressionWhere(d) && this.__funcWhere(d);
                    }
                    else
                    {
                        X_expressionWhere = this.Where;
                        X_funcExpressionWhere = this.__funcWhere;
                    }
                }

                if (X_expressionWhere != null)
                {
                    if (X_IQueryable is IQueryable<TSubject>)
                        X_IQueryable = System.Linq.Queryable.Where(X_IQueryable as IQueryable<TSubject>, X_expressionWhere);
                    else
                        X_IQueryable = System.Linq.Enumerable.Where(X_IQueryable, X_funcCombinedWhere ?? X_funcExpressionWhere);
                }
                return X_IQueryable;
            }
        }

        public partial class DateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FileNames = null;

            public DateQuery(String[] childrenLoadStatePList)
            {
                this.FileNames = childrenLoadStatePList;
            }

            public override IQueryCopy Clone()
            {
                var result = new DateQuery<ItemType>(this.FileNames) { AggregatedNodeContainer = this.AggregatedNodeContainer };

                return result;
            }
        }

    }
}
