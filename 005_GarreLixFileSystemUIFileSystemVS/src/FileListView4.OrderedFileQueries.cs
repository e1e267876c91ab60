#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView4 : DependencyObject, IPagedDocument
    {
        public partial class BoolOrderedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry5)).PrimaryFlag);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry5)).PrimaryFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).PrimaryFlag);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).PrimaryFlag);
                }
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Sorter.ApplyAppendChain<ItemType>(ref items, out success);
                    if (!success)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] excluded = QueryContext.ExcludedNodes;
                    foreach (FileNode node in nodes)
                    {
                        if (node.IsSuppressed || node.Parent != null && node.Parent.IsSuppressed)
                            continue;
                        bool found = false;
                        foreach (FileNode other in excluded)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            node.Sorter.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                    parameter = ExtraFilterExpression.Parameters[0];
                else
                {
                    if (cachedParameter == null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = cachedParameter;
                }
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                        combined = d => predicate(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        filterExpression = ExtraFilterExpression;
                        predicate = ExtraFilterFunc;
                    }
                }
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        public class FlagOrderedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;

            public FlagOrderedFileQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new FileListView4.FlagOrderedFileQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry5)).SecondaryFlag);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry5)).SecondaryFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).SecondaryFlag);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).SecondaryFlag);
                }
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Sorter.ApplyAppendChain<ItemType>(ref items, out success);
                    if (!success)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] excluded = QueryContext.ExcludedNodes;
                    foreach (FileNode node in nodes)
                    {
                        if (node.IsSuppressed || node.Parent != null && node.Parent.IsSuppressed)
                            continue;
                        bool found = false;
                        foreach (FileNode other in excluded)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            node.Sorter.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                    parameter = ExtraFilterExpression.Parameters[0];
                else
                {
                    if (cachedParameter == null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = cachedParameter;
                }
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                        combined = d => predicate(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        filterExpression = ExtraFilterExpression;
                        predicate = ExtraFilterFunc;
                    }
                }
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        public class DateOrderedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;

            public DateOrderedFileQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new FileListView4.DateOrderedFileQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool success)
            {
                success = true;
                IEnumerable<ItemType> items;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry5)).EntryDate);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry5)).EntryDate);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).EntryDate);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry5)).EntryDate);
                }
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Sorter.ApplyAppendChain<ItemType>(ref items, out success);
                    if (!success)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] excluded = QueryContext.ExcludedNodes;
                    foreach (FileNode node in nodes)
                    {
                        if (node.IsSuppressed || node.Parent != null && node.Parent.IsSuppressed)
                            continue;
                        bool found = false;
                        foreach (FileNode other in excluded)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            node.Sorter.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                    parameter = ExtraFilterExpression.Parameters[0];
                else
                {
                    if (cachedParameter == null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = cachedParameter;
                }
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                        combined = d => predicate(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        filterExpression = ExtraFilterExpression;
                        predicate = ExtraFilterFunc;
                    }
                }
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        public partial class BySizeQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;

            public BySizeQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new FileListView4.BySizeQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}

#pragma warning restore 1591
