/*
 * Builds the item sequence a file list shows: each query's Execute orders QueryContext's Source by
 * one key per entry, in the direction given by QueryContext.SortAscending, and then hands the
 * result to the primary sort field's sorter. It then appends a sorter for each named field that is
 * not an index and not already in the ordered fields, and finally applies a filter. That filter is
 * built by BuildFilter and joined with any preset FilterExpression. Each step works on IQueryable
 * sources as expression trees and on other sources as delegates. Any failing step ends Execute
 * with null and succeeded false.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB { 

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

public partial class FileListView3 : DependencyObject, IFileListView
{
    public partial class ListQueryBuilder<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
    {
        /// <summary>
        /// Output is null whenever succeeded comes back false. The callers must check the flag
        /// before they use the sequence.
        /// </summary>
        public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
        {
            IEnumerable<ItemType> e;
            succeeded = true;
            // The first ordering key is the entry's Label, read through a FileEntry13 cast. Source
            // is sorted by it before any field sorter runs.
            if (QueryContext.SortAscending)
            {
                // An IQueryable source keeps its expression-tree form, so the ordering can be
                // turned into the provider's own query and need not run in memory.
                if (Source is IQueryable<ItemType>)
                    e = Source.AsQueryable().OrderBy((ItemType d) => ((IFileEntry)((object)d as FileEntry13)).Label);
                else
                    e = Source.OrderBy((ItemType d) => ((IFileEntry)((object)d as FileEntry13)).Label);
            }
            else
            {
                if (Source is IQueryable<ItemType>)
                    e = Source.AsQueryable().OrderByDescending((ItemType d) => ((IFileEntry)((object)d as FileEntry13)).Label);
                else
                    e = Source.OrderByDescending((ItemType d) => ((IFileEntry)((object)d as FileEntry13)).Label);
            }
            // The primary sorter gets the sequence by ref. It may replace e, so every later step
            // works on whatever this call leaves in it.
            if (QueryContext.PrimarySortField != null)
            {
                QueryContext.PrimarySortField.Sorter.ApplySort<ItemType>(ref e, out succeeded);
                if (!succeeded)
                    return null;
            }
            // Null or empty FileNames skips all field sorting. Execution then goes straight to
            // filtering.
            if (FileNames != null && FileNames.Length > 0)
            {
                // Each field in AllFields is picked by exact name match against FileNames. The
                // fields keep AllFields order, not FileNames order.
                IEnumerable<FileNode> fields = QueryContext.AllFields.Where((FileNode d) => FileNames.Contains(d.Name));
                FileNode[] orderedFields = QueryContext.OrderedFields;
                foreach (FileNode field in fields)
                {
                    // Fields that are indexes, or whose association table is an index, get no
                    // sorter appended here.
                    if (field.IsIndex || (field.AssociationTable != null && field.AssociationTable.IsIndex))
                        continue;
                    bool alreadySorted = false;
                    // A linear name scan of OrderedFields. A field named there is already part of
                    // the ordering, so appending it again would add a duplicate key.
                    foreach (FileNode sorted in orderedFields)
                    {
                        if (sorted.Name == field.Name)
                        {
                            alreadySorted = true;
                            break;
                        }
                    }
                    if (!alreadySorted)
                    {
                        AppendResult result;
                        // Each appended sorter uses the same direction as the Label ordering. The
                        // AppendResult it reports is not read afterwards.
                        field.Sorter.Append<ItemType>(ref e, new bool?(QueryContext.SortAscending), out result, out succeeded);
                        if (!succeeded)
                            return null;
                    }
                }
            }
            // Three parts are built here. BuildFilter supplies the expression tree and its
            // delegate form. combined is set only when that filter and the preset FilterFunc must
            // both hold.
            Expression<Func<ItemType, bool>> expression = null;
            Func<ItemType, bool> filter = null;
            Func<ItemType, bool> combined = null;
            ParameterExpression parameter;
            // An expression tree must use one ParameterExpression instance throughout. When
            // FilterExpression exists, its own parameter is used so that BuildFilter's body can
            // later be merged with it under AndAlso.
            if (FilterExpression != null)
                parameter = FilterExpression.Parameters[0];
            else
            {
                // The parameter is created once and kept in FilterParameter. Later Execute calls
                // on the same query then build filters over the same instance.
                if (FilterParameter == null)
                    FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                parameter = FilterParameter;
            }
            // BuildFilter may leave expression null, meaning the entry and names give no filter of
            // its own. A failure here discards all sorting done above.
            BuildFilter(entry, FileNames, parameter, out expression, out filter, out succeeded);
            if (!succeeded)
                return null;
            if (FilterExpression != null)
            {
                // Both filters exist, so they are joined. The tree and the delegate are combined
                // separately, because only one of them is used later, depending on the sequence
                // type.
                if (expression != null)
                {
                    // AndAlso short-circuits. For example, if the built filter rejects an item,
                    // FilterExpression's body is not evaluated for it.
                    BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                    expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
                    // The lambda captures the local filter variable. The delegate path therefore
                    // tests the built filter first and FilterFunc second, in the same order as the
                    // tree.
                    combined = (ItemType d) => filter(d) && FilterFunc(d);
                }
                else
                {
                    // With no built filter, the preset pair is used unchanged. combined stays
                    // null, so filter alone carries the delegate form.
                    expression = FilterExpression;
                    filter = FilterFunc;
                }
            }
            if (expression != null)
            {
                // After sorting, e may still be IQueryable. Then the tree is used; otherwise
                // combined is taken when set and filter when it is not.
                if (e is IQueryable<ItemType>)
                    e = e.AsQueryable().Where(expression);
                else
                    e = e.Where(combined ?? filter);
            }
            // The returned sequence is deferred. Sorting and filtering run only when the caller
            // enumerates it.
            return e;
        }
    }

    /// <summary>
    /// Runs the same pipeline as ListQueryBuilder, but the first ordering key is SecondaryKey, read
    /// through a FileRecord26 cast in place of Label.
    /// </summary>
    public class SecondarySortQuery<TItem> : QueryBase<TItem> where TItem : IFileEntry
    {
        /// <summary>
        /// Set only through the constructor. It limits which fields get sorters and is passed to
        /// BuildFilter.
        /// </summary>
        protected string[] FileNames = null;
        public SecondarySortQuery(string[] fileNames)
        {
this.FileNames = fileNames;
        }
        /// <summary>
        /// The copy shares the same FileNames array reference and carries over ParameterExpr. Other
        /// state, such as FilterParameter, is not copied here.
        /// </summary>
        public override IQueryCopy Clone()
        {
            return new SecondarySortQuery<TItem>(this.FileNames) {ParameterExpr = this.ParameterExpr};
        }
        public override IEnumerable<TItem> Execute(IFileEntry entry, out bool succeeded)
        {
            IEnumerable<TItem> e;
            succeeded = true;
            // SecondaryKey decides the first ordering. The later sorters then work on this ordered
            // sequence.
            if (QueryContext.SortAscending)
            {
                if (Source is IQueryable<TItem>)
                    e = Source.AsQueryable().OrderBy((TItem d) => ((FileRecord26)((object)d as FileEntry13)).SecondaryKey);
                else
                    e = Source.OrderBy((TItem d) => ((FileRecord26)((object)d as FileEntry13)).SecondaryKey);
            }
            else
            {
                if (Source is IQueryable<TItem>)
                    e = Source.AsQueryable().OrderByDescending((TItem d) => ((FileRecord26)((object)d as FileEntry13)).SecondaryKey);
                else
                    e = Source.OrderByDescending((TItem d) => ((FileRecord26)((object)d as FileEntry13)).SecondaryKey);
            }
            if (QueryContext.PrimarySortField != null)
            {
                QueryContext.PrimarySortField.Sorter.ApplySort<TItem>(ref e, out succeeded);
                if (!succeeded)
                    return null;
            }
            // Same field selection as ListQueryBuilder: names match exactly, indexes are skipped,
            // and fields already in OrderedFields get no new sorter.
            if (this.FileNames != null && this.FileNames.Length > 0)
            {
                IEnumerable<FileNode> fields = QueryContext.AllFields.Where((FileNode d) => this.FileNames.Contains(d.Name));
                FileNode[] orderedFields = QueryContext.OrderedFields;
                foreach (FileNode field in fields)
                {
                    if (field.IsIndex || (field.AssociationTable != null && field.AssociationTable.IsIndex))
                        continue;
                    bool alreadySorted = false;
                    foreach (FileNode sorted in orderedFields)
                    {
                        if (sorted.Name == field.Name)
                        {
                            alreadySorted = true;
                            break;
                        }
                    }
                    if (!alreadySorted)
                    {
                        AppendResult result;
                        field.Sorter.Append<TItem>(ref e, new bool?(QueryContext.SortAscending), out result, out succeeded);
                        if (!succeeded)
                            return null;
                    }
                }
            }
            Expression<Func<TItem, bool>> expression = null;
            Func<TItem, bool> filter = null;
            Func<TItem, bool> combined = null;
            ParameterExpression parameter;
            // A preset FilterExpression's parameter takes priority. Otherwise the cached
            // FilterParameter is created once on first use.
            if (FilterExpression != null)
                parameter = FilterExpression.Parameters[0];
            else
            {
                if (FilterParameter == null)
                    FilterParameter = Expression.Parameter(typeof(TItem), "d");
                parameter = FilterParameter;
            }
            BuildFilter(entry, this.FileNames, parameter, out expression, out filter, out succeeded);
            if (!succeeded)
                return null;
            if (FilterExpression != null)
            {
                if (expression != null)
                {
                    // Joins BuildFilter's body with the preset body under one shared parameter.
                    // This only works because parameter was taken from FilterExpression above.
                    BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                    expression = Expression.Lambda<Func<TItem, bool>>(body, new ParameterExpression[] { parameter });
                    combined = (TItem d) => filter(d) && FilterFunc(d);
                }
                else
                {
                    expression = FilterExpression;
                    filter = FilterFunc;
                }
            }
            if (expression != null)
            {
                // The tree form is used only for IQueryable sequences. Otherwise the delegate pair
                // runs in memory.
                if (e is IQueryable<TItem>)
                    e = e.AsQueryable().Where(expression);
                else
                    e = e.Where(combined ?? filter);
            }
            return e;
        }
    }

    /// <summary>
    /// Runs the same pipeline as the other two queries, but the first ordering key is TertiaryKey,
    /// read through a FileRecord26 cast.
    /// </summary>
    public class TertiarySortQuery<TItem> : QueryBase<TItem> where TItem : IFileEntry
    {
        protected string[] FileNames = null;
        public TertiarySortQuery(string[] fileNames)
        {
this.FileNames = fileNames;
        }
        /// <summary>
        /// Like the other clones, it shares the FileNames array and copies only ParameterExpr.
        /// </summary>
        public override IQueryCopy Clone()
        {
            return new TertiarySortQuery<TItem>(this.FileNames) {ParameterExpr = this.ParameterExpr};
        }
        /// <summary>
        /// The result is null with succeeded false if the primary sort, any appended sorter or
        /// BuildFilter fails.
        /// </summary>
        public override IEnumerable<TItem> Execute(IFileEntry entry, out bool succeeded)
        {
            IEnumerable<TItem> e;
            succeeded = true;
            // TertiaryKey orders Source first, ascending or descending as
            // QueryContext.SortAscending says.
            if (QueryContext.SortAscending)
            {
                if (Source is IQueryable<TItem>)
                    e = Source.AsQueryable().OrderBy((TItem d) => ((FileRecord26)((object)d as FileEntry13)).TertiaryKey);
                else
                    e = Source.OrderBy((TItem d) => ((FileRecord26)((object)d as FileEntry13)).TertiaryKey);
            }
            else
            {
                if (Source is IQueryable<TItem>)
                    e = Source.AsQueryable().OrderByDescending((TItem d) => ((FileRecord26)((object)d as FileEntry13)).TertiaryKey);
                else
                    e = Source.OrderByDescending((TItem d) => ((FileRecord26)((object)d as FileEntry13)).TertiaryKey);
            }
            if (QueryContext.PrimarySortField != null)
            {
                QueryContext.PrimarySortField.Sorter.ApplySort<TItem>(ref e, out succeeded);
                if (!succeeded)
                    return null;
            }
            if (this.FileNames != null && this.FileNames.Length > 0)
            {
                IEnumerable<FileNode> fields = QueryContext.AllFields.Where((FileNode d) => this.FileNames.Contains(d.Name));
                FileNode[] orderedFields = QueryContext.OrderedFields;
                foreach (FileNode field in fields)
                {
                    if (field.IsIndex || (field.AssociationTable != null && field.AssociationTable.IsIndex))
                        continue;
                    bool alreadySorted = false;
                    foreach (FileNode sorted in orderedFields)
                    {
                        if (sorted.Name == field.Name)
                        {
                            alreadySorted = true;
                            break;
                        }
                    }
                    if (!alreadySorted)
                    {
                        AppendResult result;
                        field.Sorter.Append<TItem>(ref e, new bool?(QueryContext.SortAscending), out result, out succeeded);
                        if (!succeeded)
                            return null;
                    }
                }
            }
            Expression<Func<TItem, bool>> expression = null;
            Func<TItem, bool> filter = null;
            Func<TItem, bool> combined = null;
            ParameterExpression parameter;
            if (FilterExpression != null)
                parameter = FilterExpression.Parameters[0];
            else
            {
                if (FilterParameter == null)
                    FilterParameter = Expression.Parameter(typeof(TItem), "d");
                parameter = FilterParameter;
            }
            // BuildFilter receives this query's FileNames and the chosen parameter. An empty or
            // null FileNames still goes through this call.
            BuildFilter(entry, this.FileNames, parameter, out expression, out filter, out succeeded);
            if (!succeeded)
                return null;
            if (FilterExpression != null)
            {
                if (expression != null)
                {
                    BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                    expression = Expression.Lambda<Func<TItem, bool>>(body, new ParameterExpression[] { parameter });
                    combined = (TItem d) => filter(d) && FilterFunc(d);
                }
                else
                {
                    expression = FilterExpression;
                    filter = FilterFunc;
                }
            }
            // When neither BuildFilter nor a preset FilterExpression gives an expression, the
            // sorted sequence is returned without any filter.
            if (expression != null)
            {
                if (e is IQueryable<TItem>)
                    e = e.AsQueryable().Where(expression);
                else
                    e = e.Where(combined ?? filter);
            }
            return e;
        }
    }

    public partial class FilterOnlyQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
    {
        /// <summary>
        /// Passed in through the constructor. It is shared with clones made by Clone.
        /// </summary>
        protected string[] FileNames = null;
        public FilterOnlyQuery(string[] fileNames)
        {
this.FileNames = fileNames;
        }
        /// <summary>
        /// Builds a new FilterOnlyQuery over the same FileNames array and copies ParameterExpr into
        /// it.
        /// </summary>
        public override IQueryCopy Clone()
        {
            return new FilterOnlyQuery<ItemType>(this.FileNames) {ParameterExpr = this.ParameterExpr};
        }
    }
}
}
