namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.UI;

    public partial class FileListView8
    {
        public partial class PlainQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region ElementLinq
            public override IEnumerable<ItemType> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (this.QueryContext.SortAscending)
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).PrimaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).PrimaryFlag));
                }
                else
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).PrimaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).PrimaryFlag));
                }
                if (this.QueryContext.PagingNode != null)
                {
                    this.QueryContext.PagingNode.Operations.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (RequestedNames != null && RequestedNames.Length > 0)
                {
                    FileNode[] formElements = this.QueryContext.FormNodes;
                    var oteherFormElements =
                        from d in formElements
                        where this.RequestedNames.Contains(d.Name)
                        select d;
                    FileNode[] toolStripElements = this.QueryContext.ToolStripNodes;
                    foreach (var otherFormElement in oteherFormElements)
                    {
                        if (otherFormElement.IsExcluded ||
                            (otherFormElement.Parent != null && otherFormElement.Parent.IsExcluded))
                            continue;
                        Boolean containsToolStripElement = false;
                        foreach (var toolStripElement in toolStripElements)
                        {
                            if (toolStripElement.Name == otherFormElement.Name)
                            {
                                containsToolStripElement = true;
                                break;
                            }
                        }
                        if (!containsToolStripElement)
                        {
                            AppendResult appendResult;
                            otherFormElement.Operations.Append<ItemType>(ref result, this.QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                Func<ItemType, bool> predicate = null;
                System.Linq.Expressions.ParameterExpression fCParameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : (this.FilterParameter ?? (this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                BuildFilter(entry, RequestedNames, fCParameter, out predicateExpression, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { fCParameter });
                        Func<ItemType, bool> builtPredicate = predicate;
                        predicate = (d) => builtPredicate.Invoke(d) && this.FilterFunc.Invoke(d);
                    }
                    else
                    {
                        predicateExpression = this.FilterExpression;
                        predicate = this.FilterFunc;
                    }
                }
                if (predicateExpression != null)
                    if (result is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(result)).Where(predicateExpression);
                    else
                        result = ((IEnumerable<ItemType>)(result)).Where(predicate);
                return result;
            }
            #endregion
        }

        public class SecondaryKeyQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected String[] RequestedNames = null;
            public SecondaryKeyQuery(System.String[] names)
            {
                this.RequestedNames = names;
            }

            public override IQueryCopy Clone()
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SecondaryKeyQuery<ItemType> result =
                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SecondaryKeyQuery<ItemType>(this.RequestedNames);
                result.ParameterExpr = this.ParameterExpr;
                return result;
            }

            #region ElementLinq
            public override IEnumerable<ItemType> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (this.QueryContext.SortAscending)
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).SecondaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).SecondaryFlag));
                }
                else
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).SecondaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).SecondaryFlag));
                }
                if (this.QueryContext.PagingNode != null)
                {
                    this.QueryContext.PagingNode.Operations.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (RequestedNames != null && RequestedNames.Length > 0)
                {
                    FileNode[] formElements = this.QueryContext.FormNodes;
                    var oteherFormElements =
                        from d in formElements
                        where this.RequestedNames.Contains(d.Name)
                        select d;
                    FileNode[] toolStripElements = this.QueryContext.ToolStripNodes;
                    foreach (var otherFormElement in oteherFormElements)
                    {
                        if (otherFormElement.IsExcluded ||
                            (otherFormElement.Parent != null && otherFormElement.Parent.IsExcluded))
                            continue;
                        Boolean containsToolStripElement = false;
                        foreach (var toolStripElement in toolStripElements)
                        {
                            if (toolStripElement.Name == otherFormElement.Name)
                            {
                                containsToolStripElement = true;
                                break;
                            }
                        }
                        if (!containsToolStripElement)
                        {
                            AppendResult appendResult;
                            otherFormElement.Operations.Append<ItemType>(ref result, this.QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                Func<ItemType, bool> predicate = null;
                System.Linq.Expressions.ParameterExpression fCParameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : (this.FilterParameter ?? (this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                BuildFilter(entry, RequestedNames, fCParameter, out predicateExpression, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { fCParameter });
                        Func<ItemType, bool> builtPredicate = predicate;
                        predicate = (d) => builtPredicate.Invoke(d) && this.FilterFunc.Invoke(d);
                    }
                    else
                    {
                        predicateExpression = this.FilterExpression;
                        predicate = this.FilterFunc;
                    }
                }
                if (predicateExpression != null)
                    if (result is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(result)).Where(predicateExpression);
                    else
                        result = ((IEnumerable<ItemType>)(result)).Where(predicate);
                return result;
            }
            #endregion
        }

        public class TertiaryKeyQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected String[] RequestedNames = null;
            public TertiaryKeyQuery(System.String[] names)
            {
                this.RequestedNames = names;
            }

            public override IQueryCopy Clone()
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.TertiaryKeyQuery<ItemType> result =
                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.TertiaryKeyQuery<ItemType>(this.RequestedNames);
                result.ParameterExpr = this.ParameterExpr;
                return result;
            }

            #region ElementLinq
            public override IEnumerable<ItemType> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (this.QueryContext.SortAscending)
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).TertiaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderBy(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).TertiaryFlag));
                }
                else
                {
                    if (this.Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).TertiaryFlag));
                    else
                        result = ((IEnumerable<ItemType>)(this.Source)).OrderByDescending(d => ((((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))).TertiaryFlag));
                }
                if (this.QueryContext.PagingNode != null)
                {
                    this.QueryContext.PagingNode.Operations.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (RequestedNames != null && RequestedNames.Length > 0)
                {
                    FileNode[] formElements = this.QueryContext.FormNodes;
                    var oteherFormElements =
                        from d in formElements
                        where this.RequestedNames.Contains(d.Name)
                        select d;
                    FileNode[] toolStripElements = this.QueryContext.ToolStripNodes;
                    foreach (var otherFormElement in oteherFormElements)
                    {
                        if (otherFormElement.IsExcluded ||
                            (otherFormElement.Parent != null && otherFormElement.Parent.IsExcluded))
                            continue;
                        Boolean containsToolStripElement = false;
                        foreach (var toolStripElement in toolStripElements)
                        {
                            if (toolStripElement.Name == otherFormElement.Name)
                            {
                                containsToolStripElement = true;
                                break;
                            }
                        }
                        if (!containsToolStripElement)
                        {
                            AppendResult appendResult;
                            otherFormElement.Operations.Append<ItemType>(ref result, this.QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                Func<ItemType, bool> predicate = null;
                System.Linq.Expressions.ParameterExpression fCParameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : (this.FilterParameter ?? (this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                BuildFilter(entry, RequestedNames, fCParameter, out predicateExpression, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { fCParameter });
                        Func<ItemType, bool> builtPredicate = predicate;
                        predicate = (d) => builtPredicate.Invoke(d) && this.FilterFunc.Invoke(d);
                    }
                    else
                    {
                        predicateExpression = this.FilterExpression;
                        predicate = this.FilterFunc;
                    }
                }
                if (predicateExpression != null)
                    if (result is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)(result)).Where(predicateExpression);
                    else
                        result = ((IEnumerable<ItemType>)(result)).Where(predicate);
                return result;
            }
            #endregion
        }

        public partial class FlagSortedQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileQueryBase<ItemType>
            where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected String[] FileNames = null;
            public FlagSortedQuery(System.String[] names)
            {
                this.FileNames = names;
            }

            public override IQueryCopy Clone()
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FlagSortedQuery<ItemType> result =
                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FlagSortedQuery<ItemType>(this.FileNames);
                result.ParameterExpr = this.ParameterExpr;
                return result;
            }
        }
    }
}
