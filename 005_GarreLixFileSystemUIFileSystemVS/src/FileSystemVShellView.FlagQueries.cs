/*
 * Builds filtered, sorted file-entry queries over a shared source, each query keyed on one
 * flag-like property of the entry. Every ApplyFilter runs the same pipeline: sort by the class's
 * property, apply the context's join chain, append column nodes named in ColumnNames that are not
 * yet present, then add a where predicate. Each stage may report through _continue that the query
 * should stop, in which case null comes back instead of a sequence. QueryContext, Source,
 * FilterExpression and FilterFunc come from the base class and are read on every call.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  using System.Linq;
  using System.Linq.Expressions;
  using Expression = System.Linq.Expressions.Expression;
  using System.Windows;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Data.FileSystemVShellDB;
  using FileSystem;
  using FileSystem.Data;

  public partial class FileSystemVShellView : DependencyObject, IPagedDocument
  {
    public partial class NullableFlagQuery<ItemType> : FileQueryBase<ItemType>
      where ItemType : IFileEntry
    {
      /// <summary>
      /// Orders by ArchiveProperty, then joins, appends and filters, returning the composed but not
      /// yet enumerated sequence, or null whenever any stage clears _continue.
      /// </summary>
      public override IEnumerable<ItemType> ApplyFilter(IFileEntry _realEntity, out bool _continue)
      {
        #region ORDERING
        IEnumerable<ItemType> enumerable;
        // IsOrderByBool true gives ascending order and false gives descending. The IQueryable
        // branch keeps the sort as an expression tree so a query provider can run it, while plain
        // enumerables sort in memory.
        if (QueryContext.IsOrderByBool)
          if (Source is IQueryable<ItemType>)
            enumerable = Source.AsQueryable<ItemType>().OrderBy(d => ((IFileEntry) (d as FileEntry12)).ArchiveProperty);
          else
            enumerable = Source.OrderBy(d => ((IFileEntry) (d as FileEntry12)).ArchiveProperty);
        else if (Source is IQueryable<ItemType>)
          enumerable = Source.AsQueryable<ItemType>().OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).ArchiveProperty);
        else
          enumerable = Source.OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).ArchiveProperty);
        #endregion

        #region JOINING
        if (QueryContext.Join != null)
        {
          // ApplyChain may swap in a new sequence through ref, so later stages build on the joined
          // result.
          QueryContext.Join.Operator.ApplyChain<ItemType>(ref enumerable, out _continue);
          // Null here means "stop", not "no rows"; callers must test _continue before using the
          // result.
          if (!_continue) return null;
        }
        #endregion

        #region APPENDS
        // With no column names the append stage is skipped entirely.
        if (ColumnNames != null && ColumnNames.Length > 0)
        {
          FileNode[] colAppends = QueryContext.AppendsForRead;
          // Picks the readable append nodes whose Name appears in ColumnNames; for example, names
          // {"A","B"} against nodes A, B, C select A and B.
          IEnumerable<FileNode> colPAs = colAppends.Where(d => ColumnNames.Contains(d.Name));
          FileNode[] colExistsAppends = QueryContext.Appends;
          foreach (FileNode pa in colPAs)
          {
            // Eager nodes, or children of an eager parent, are not appended here.
            if (pa.Eager || (pa.Parent != null && pa.Parent.Eager)) continue;
            bool IsOk = false;
            // Linear scan by name over the appends already in the context; continuing the example,
            // if Appends holds B, only A goes on to be appended.
            foreach (FileNode pae in colExistsAppends)
              if (pae.Name == pa.Name)
              {
                IsOk = true;
                break;
              }
            if (!IsOk)
            {
              // The sort direction is passed along so the appended data follows the same order;
              // the first out value is discarded.
              pa.Operator.Append<ItemType>(ref enumerable, QueryContext.IsOrderByBool, out _, out _continue);
              if (!_continue) return null;
            }
          }
        }
        #endregion

        #region WHERE
        Expression<Func<ItemType, bool>> wherePredicate=null;
        Func<ItemType, bool> query=null;
        Func<ItemType, bool> wherePredicateFunc = null;
        ParameterExpression pe;
        // Reusing the filter's own parameter lets both predicate bodies refer to one
        // ParameterExpression, which the combined lambda below needs for them to bind. Without a
        // filter, one parameter named "d" is created once and cached for later calls.
        if (FilterExpression != null)
          pe = FilterExpression.Parameters[0];
        else pe = ParameterCache ?? (ParameterCache=Expression.Parameter(typeof(ItemType), "d"));
        // Produces the column-based predicate both as an expression tree and as a compiled
        // delegate, either of which may come back null.
        ReadOnSQLServer(_realEntity, ColumnNames, pe, out wherePredicate, out query, out _continue);
        if (!_continue) return null;
        if (FilterExpression != null)
          if (wherePredicate != null)
          {
            // Both bodies are joined with a short-circuit AND; the column predicate is tested
            // first.
            BinaryExpression be = Expression.AndAlso(wherePredicate.Body, FilterExpression.Body);
            wherePredicate = Expression.Lambda<Func<ItemType, bool>>(be, pe);
            // The delegate form mirrors the expression so in-memory sequences filter by the same
            // two conditions.
            wherePredicateFunc = new Func<ItemType, bool>(xyz => query(xyz) && FilterFunc(xyz));
          }
          else { wherePredicate = FilterExpression; query = FilterFunc; }
        // An IQueryable gets the expression tree; otherwise the combined delegate is used when one
        // was built, falling back to query.
        if (wherePredicate != null)
          if (enumerable is IQueryable<ItemType>)
            enumerable = ((IQueryable<ItemType>)enumerable).Where(wherePredicate);
          else
            enumerable = enumerable.Where(wherePredicateFunc ?? query);
        #endregion

        return enumerable;
      }
    }

    /// <summary>
    /// Same pipeline as above, keyed on CompressedProperty instead of ArchiveProperty.
    /// </summary>
    public class ProductSource<ItemType> : FileQueryBase<ItemType>
      where ItemType : IFileEntry
    {
      // Its own order, first in a page's continuation: the root's IsCompressed (__1149270320).
      protected override string[] SortFields { get { return new[] { "IsCompressed" }; } }
      /// <summary>
      /// Names of columns whose append nodes this query may need; null or empty skips the append
      /// stage.
      /// </summary>
      protected string[] ColumnNames = null;

      /// <summary>
      /// Stores the array as given; no copy or check is made.
      /// </summary>
      public ProductSource(string[] columnNames)
      {
        ColumnNames = columnNames;
      }

      public override IQueryCopy Clone()
      {
        // The copy shares the same column-name array and carries over ParameterExpr, but not other
        // state set on this instance.
        return new ProductSource<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
      }

      /// <summary>
      /// Orders, joins, appends and filters exactly like the archive query, differing only in the
      /// ordering property.
      /// </summary>
      public override IEnumerable<ItemType> ApplyFilter(IFileEntry _realEntity, out bool _continue)
      {
        #region ORDERING
        IEnumerable<ItemType> enumerable;
        // Ascending when IsOrderByBool is true, descending otherwise, on CompressedProperty.
        if (QueryContext.IsOrderByBool)
          if (Source is IQueryable<ItemType>)
            enumerable = Source.AsQueryable<ItemType>().OrderBy(d => ((IFileEntry) (d as FileEntry12)).CompressedProperty);
          else
            enumerable = Source.OrderBy(d => ((IFileEntry) (d as FileEntry12)).CompressedProperty);
        else if (Source is IQueryable<ItemType>)
          enumerable = Source.AsQueryable<ItemType>().OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).CompressedProperty);
        else
          enumerable = Source.OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).CompressedProperty);
        #endregion

        #region JOINING
        if (QueryContext.Join != null)
        {
          QueryContext.Join.Operator.ApplyChain<ItemType>(ref enumerable, out _continue);
          // A stopped join chain ends the whole filter with null.
          if (!_continue) return null;
        }
        #endregion

        #region APPENDS
        if (ColumnNames != null && ColumnNames.Length > 0)
        {
          FileNode[] colAppends = QueryContext.AppendsForRead;
          IEnumerable<FileNode> colPAs = colAppends.Where(d => ColumnNames.Contains(d.Name));
          FileNode[] colExistsAppends = QueryContext.Appends;
          foreach (FileNode pa in colPAs)
          {
            // Eager columns and children of eager parents are left to be loaded elsewhere.
            if (pa.Eager || (pa.Parent != null && pa.Parent.Eager)) continue;
            bool IsOk = false;
            foreach (FileNode pae in colExistsAppends)
              if (pae.Name == pa.Name)
              {
                IsOk = true;
                break;
              }
            if (!IsOk)
            {
              pa.Operator.Append<ItemType>(ref enumerable, QueryContext.IsOrderByBool, out _, out _continue);
              if (!_continue) return null;
            }
          }
        }
        #endregion

        #region WHERE
        Expression<Func<ItemType, bool>> wherePredicate=null;
        Func<ItemType, bool> query=null;
        Func<ItemType, bool> wherePredicateFunc = null;
        ParameterExpression pe;
        if (FilterExpression != null)
          pe = FilterExpression.Parameters[0];
        else pe = ParameterCache ?? (ParameterCache=Expression.Parameter(typeof(ItemType), "d"));
        // The shared parameter is handed in so the returned predicate can be joined with
        // FilterExpression.
        ReadOnSQLServer(_realEntity, ColumnNames, pe, out wherePredicate, out query, out _continue);
        if (!_continue) return null;
        if (FilterExpression != null)
          if (wherePredicate != null)
          {
            BinaryExpression be = Expression.AndAlso(wherePredicate.Body, FilterExpression.Body);
            wherePredicate = Expression.Lambda<Func<ItemType, bool>>(be, pe);
            wherePredicateFunc = new Func<ItemType, bool>(xyz => query(xyz) && FilterFunc(xyz));
          }
          else { wherePredicate = FilterExpression; query = FilterFunc; }
        // Expression trees go to IQueryable sources and delegates to in-memory ones.
        if (wherePredicate != null)
          if (enumerable is IQueryable<ItemType>)
            enumerable = ((IQueryable<ItemType>)enumerable).Where(wherePredicate);
          else
            enumerable = enumerable.Where(wherePredicateFunc ?? query);
        #endregion

        return enumerable;
      }
    }

    /// <summary>
    /// Third variant of the pipeline, ordered by DeviceProperty.
    /// </summary>
    public class TertiaryFlagQuery<ItemType> : FileQueryBase<ItemType>
      where ItemType : IFileEntry
    {
      // Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
      protected override string[] SortFields { get { return new[] { "IsDevice" }; } }
      /// <summary>
      /// Column names driving the append stage, as in the other queries.
      /// </summary>
      protected string[] ColumnNames = null;

      public TertiaryFlagQuery(string[] columnNames)
      {
        ColumnNames = columnNames;
      }

      public override IQueryCopy Clone()
      {
        // Clones keep the column array and ParameterExpr.
        return new TertiaryFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
      }

      /// <summary>
      /// Same stages and stop rules as the other two queries, with DeviceProperty as the sort key.
      /// </summary>
      public override IEnumerable<ItemType> ApplyFilter(IFileEntry _realEntity, out bool _continue)
      {
        #region ORDERING
        IEnumerable<ItemType> enumerable;
        // Sort direction comes from QueryContext.IsOrderByBool, the same flag later handed to
        // Append.
        if (QueryContext.IsOrderByBool)
          if (Source is IQueryable<ItemType>)
            enumerable = Source.AsQueryable<ItemType>().OrderBy(d => ((IFileEntry) (d as FileEntry12)).DeviceProperty);
          else
            enumerable = Source.OrderBy(d => ((IFileEntry) (d as FileEntry12)).DeviceProperty);
        else if (Source is IQueryable<ItemType>)
          enumerable = Source.AsQueryable<ItemType>().OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).DeviceProperty);
        else
          enumerable = Source.OrderByDescending(d => ((IFileEntry) (d as FileEntry12)).DeviceProperty);
        #endregion

        #region JOINING
        if (QueryContext.Join != null)
        {
          QueryContext.Join.Operator.ApplyChain<ItemType>(ref enumerable, out _continue);
          if (!_continue) return null;
        }
        #endregion

        #region APPENDS
        if (ColumnNames != null && ColumnNames.Length > 0)
        {
          FileNode[] colAppends = QueryContext.AppendsForRead;
          IEnumerable<FileNode> colPAs = colAppends.Where(d => ColumnNames.Contains(d.Name));
          FileNode[] colExistsAppends = QueryContext.Appends;
          foreach (FileNode pa in colPAs)
          {
            // Only non-eager nodes whose parent is also not eager are candidates for appending.
            if (pa.Eager || (pa.Parent != null && pa.Parent.Eager)) continue;
            bool IsOk = false;
            foreach (FileNode pae in colExistsAppends)
              if (pae.Name == pa.Name)
              {
                IsOk = true;
                break;
              }
            if (!IsOk)
            {
              // Each missing column is appended in turn, and each call may replace the sequence.
              pa.Operator.Append<ItemType>(ref enumerable, QueryContext.IsOrderByBool, out _, out _continue);
              if (!_continue) return null;
            }
          }
        }
        #endregion

        #region WHERE
        Expression<Func<ItemType, bool>> wherePredicate=null;
        Func<ItemType, bool> query=null;
        Func<ItemType, bool> wherePredicateFunc = null;
        ParameterExpression pe;
        if (FilterExpression != null)
          pe = FilterExpression.Parameters[0];
        else pe = ParameterCache ?? (ParameterCache=Expression.Parameter(typeof(ItemType), "d"));
        ReadOnSQLServer(_realEntity, ColumnNames, pe, out wherePredicate, out query, out _continue);
        if (!_continue) return null;
        // If FilterExpression is null, the predicate from ReadOnSQLServer is used alone.
        if (FilterExpression != null)
          if (wherePredicate != null)
          {
            BinaryExpression be = Expression.AndAlso(wherePredicate.Body, FilterExpression.Body);
            wherePredicate = Expression.Lambda<Func<ItemType, bool>>(be, pe);
            wherePredicateFunc = new Func<ItemType, bool>(xyz => query(xyz) && FilterFunc(xyz));
          }
          else { wherePredicate = FilterExpression; query = FilterFunc; }
        // A null predicate leaves the joined and appended sequence unfiltered.
        if (wherePredicate != null)
          if (enumerable is IQueryable<ItemType>)
            enumerable = ((IQueryable<ItemType>)enumerable).Where(wherePredicate);
          else
            enumerable = enumerable.Where(wherePredicateFunc ?? query);
        #endregion

        return enumerable;
      }
    }

    public partial class PrimarySortedFilter<ItemType> : FileQueryBase<ItemType>
      where ItemType : IFileEntry
    {
      /// <summary>
      /// Column names given at construction and passed on to clones.
      /// </summary>
      protected string[] ColumnNames = null;

      public PrimarySortedFilter(string[] columnNames)
      {
        ColumnNames = columnNames;
      }

      public override IQueryCopy Clone()
      {
        // Builds a new instance with the same column array and ParameterExpr.
        return new PrimarySortedFilter<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
      }
    }
  }
}
