/*
 * Nested query classes of FileQueryView each build a filtered, ordered sequence of file entries
 * from Source. Every ApplyFilter shown runs one pipeline. It sorts Source by a per-class key,
 * ascending or descending by __223378760._566407612, then lets __223378760._909329986 rework the
 * sequence. Next it calls Append for each named entry of __223378760._976691184 that passes the
 * skip checks, and finally narrows the result with a predicate from _147161953, joined with
 * __1510851633 when that is set. A failing step sets ok to false and returns null, and staying on
 * IQueryable when Source is one keeps the chain as expression trees for the query provider.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class FileQueryView : DependencyObject, IPagedDocument
  {
    public partial class FlagQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Returns null with ok false as soon as a step reports failure; otherwise ok holds the value
      /// set by _147161953 and the result is a deferred query that has not been enumerated yet.
      /// </summary>
      public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> e;

        // True selects ascending order, and the same flag is handed to each Append call below so
        // appended steps follow that direction.
        if (__223378760._566407612)
        {
          // Queryable.OrderBy keeps the key as an expression tree the provider can translate; the
          // else branch uses Enumerable ordering for plain sequences.
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderBy(d => (d as FileRecord26).__1539410377);
          }
          else e = Source.OrderBy(d => (d as FileRecord26).__1539410377);
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderByDescending(d => (d as FileRecord26).__1539410377);
          }
          else e = Source.OrderByDescending(d => (d as FileRecord26).__1539410377);
        }

        if (__223378760._909329986 != null)
        {
          // e is passed by ref so this call can replace the sequence; every later step builds on
          // whatever it leaves.
          __223378760._909329986._377027632.__1968430632(ref e, out ok);
          if (!ok) return null;
        }

        if (FilterNames != null && FilterNames.Length > 0)
        {
          // Only entries whose Name appears in FilterNames are visited, in the order of
          // __223378760._976691184 rather than the order of FilterNames.
          var r = from d in __223378760._976691184 where FilterNames.Contains(d.Name) select d;
          var o = __223378760.__1125584296;

          foreach (var z in r)
          {
            // Entries with _213761316 set, or whose _426120368 has it set, get no Append step.
            if ((z._213761316) || (z._426120368 != null && z._426120368._213761316)) continue;

            bool f = false;

            // Linear scan of o by name: an entry already named there is skipped. For FilterNames
            // {"A","B"} with "B" present in o, only A's Append runs.
            foreach (var x in o)
            {
              if (x.Name == z.Name) { f = true; break; }
            }

            if (!f)
            {
              z._377027632.Append(ref e, __223378760._566407612, out AppendResult result, out ok);
              if (!ok) return null;
            }
          }
        }

        System.Linq.Expressions.Expression<Func<ItemType, bool>> whereexpr = null;
        Func<ItemType, bool> whereexpf = null;

        // Joining two lambda bodies with AndAlso needs both to refer to one ParameterExpression,
        // so the parameter of __1510851633 is reused when it exists; otherwise a "d" parameter is
        // created once and cached in _1860837233 for later calls.
        System.Linq.Expressions.ParameterExpression param = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

        // Gets the same param so the expression it returns can be merged with __1510851633 below;
        // it yields both an expression and a delegate, one for each kind of sequence.
        _147161953(entry, FilterNames, param, out whereexpr, out Func<ItemType, bool> whereexpf2, out ok);
        if (!ok) return null;

        if (__1510851633 != null)
        {
          if (whereexpr != null)
          {
            // Both predicates must hold; the delegate built two lines down mirrors this for
            // sequences that are not queryable.
            var body = System.Linq.Expressions.Expression.AndAlso(whereexpr.Body, __1510851633.Body);
            whereexpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
            whereexpf = d => whereexpf2(d) && __1488656347(d);
          }
          else { whereexpr = __1510851633; whereexpf2 = __1488656347; }
        }
        // Filtering happens only when an expression exists; a delegate without an expression is
        // not applied.
        if (whereexpr != null)
        {
          // Queryable sequences get the expression tree, others the delegate, where the combined
          // whereexpf is taken over whereexpf2 when set.
          e = (e is IQueryable<ItemType>) ? (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where(whereexpr) : e.Where(whereexpf ?? whereexpf2);
        }

        return e;
      }
    }
    /// <summary>
    /// Same pipeline as FlagQuery.ApplyFilter, sorting on _1278711427 and using NameFilter as the
    /// name list.
    /// </summary>
    public class NameOrderQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Read by both the Append loop and _147161953; null or empty skips only the Append loop.
      /// </summary>
      protected string[] NameFilter = null;
      public NameOrderQuery(string[] names) { NameFilter = names; }

      public override IQueryCopy Clone()
      {
        // Passes the same NameFilter reference, so original and clone share one array, and carries
        // over __1768156952.
        return new NameOrderQuery<ItemType>(NameFilter) { __1768156952 = __1768156952 };
      }

      public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> e;

        if (__223378760._566407612)
        {
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderBy(d => (d as FileRecord26)._1278711427);
          }
          else e = Source.OrderBy(d => (d as FileRecord26)._1278711427);
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderByDescending(d => (d as FileRecord26)._1278711427);
          }
          else e = Source.OrderByDescending(d => (d as FileRecord26)._1278711427);
        }

        if (__223378760._909329986 != null)
        {
          __223378760._909329986._377027632.__1968430632(ref e, out ok);
          if (!ok) return null;
        }

        // Same append rule as FlagQuery: named entries not excluded by the _213761316 checks and
        // not already named in __1125584296 get an Append step.
        if (NameFilter != null && NameFilter.Length > 0)
        {
          var r = from d in __223378760._976691184 where NameFilter.Contains(d.Name) select d;
          var o = __223378760.__1125584296;

          foreach (var z in r)
          {
            if ((z._213761316) || (z._426120368 != null && z._426120368._213761316)) continue;
            bool f = false;
            foreach (var x in o)
            {
              if (x.Name == z.Name) { f = true; break; }
            }
            if (!f)
            {
              z._377027632.Append(ref e, __223378760._566407612, out AppendResult result, out ok);
              if (!ok) return null;
            }
          }
        }

        System.Linq.Expressions.Expression<Func<ItemType, bool>> whereexpr = null;
        Func<ItemType, bool> whereexpf = null;

        // Reusing the parameter keeps the AndAlso merge below valid.
        System.Linq.Expressions.ParameterExpression param = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

        _147161953(entry, NameFilter, param, out whereexpr, out Func<ItemType, bool> whereexpf2, out ok);
        if (!ok) return null;

        if (__1510851633 != null)
        {
          if (whereexpr != null)
          {
            var body = System.Linq.Expressions.Expression.AndAlso(whereexpr.Body, __1510851633.Body);
            whereexpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
            whereexpf = d => whereexpf2(d) && __1488656347(d);
          }
          else { whereexpr = __1510851633; whereexpf2 = __1488656347; }
        }
        if (whereexpr != null)
        {
          // Same choice as in FlagQuery: expression tree for queryables, delegate otherwise.
          e = (e is IQueryable<ItemType>) ? (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where(whereexpr) : e.Where(whereexpf ?? whereexpf2);
        }

        return e;
      }
    }
    /// <summary>
    /// Sorts on IsReadOnly; ascending puts false before true, so writable entries come first and
    /// read-only ones last, and descending reverses that.
    /// </summary>
    public class ReadOnlyOrderQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      protected string[] NameFilter = null;
      public ReadOnlyOrderQuery(string[] names) { NameFilter = names; }

      public override IQueryCopy Clone()
      {
        // The array is shared with the copy, not duplicated.
        return new ReadOnlyOrderQuery<ItemType>(NameFilter) { __1768156952 = __1768156952 };
      }

      public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> e;

        if (__223378760._566407612)
        {
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderBy(d => (d as FileRecord26).IsReadOnly);
          }
          else e = Source.OrderBy(d => (d as FileRecord26).IsReadOnly);
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            IQueryable<ItemType> query = (Source as IQueryable<ItemType>).AsQueryable<ItemType>();
            e = query.OrderByDescending(d => (d as FileRecord26).IsReadOnly);
          }
          else e = Source.OrderByDescending(d => (d as FileRecord26).IsReadOnly);
        }

        if (__223378760._909329986 != null)
        {
          // A failure here returns null before any Append or filtering runs.
          __223378760._909329986._377027632.__1968430632(ref e, out ok);
          if (!ok) return null;
        }

        if (NameFilter != null && NameFilter.Length > 0)
        {
          var r = from d in __223378760._976691184 where NameFilter.Contains(d.Name) select d;
          var o = __223378760.__1125584296;

          foreach (var z in r)
          {
            if ((z._213761316) || (z._426120368 != null && z._426120368._213761316)) continue;
            bool f = false;
            foreach (var x in o)
            {
              if (x.Name == z.Name) { f = true; break; }
            }
            if (!f)
            {
              z._377027632.Append(ref e, __223378760._566407612, out AppendResult result, out ok);
              if (!ok) return null;
            }
          }
        }

        System.Linq.Expressions.Expression<Func<ItemType, bool>> whereexpr = null;
        Func<ItemType, bool> whereexpf = null;

        System.Linq.Expressions.ParameterExpression param = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

        // The ok written here replaces any value from earlier steps and is what the caller sees on
        // success.
        _147161953(entry, NameFilter, param, out whereexpr, out Func<ItemType, bool> whereexpf2, out ok);
        if (!ok) return null;

        if (__1510851633 != null)
        {
          if (whereexpr != null)
          {
            var body = System.Linq.Expressions.Expression.AndAlso(whereexpr.Body, __1510851633.Body);
            whereexpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
            whereexpf = d => whereexpf2(d) && __1488656347(d);
          }
          else { whereexpr = __1510851633; whereexpf2 = __1488656347; }
        }
        if (whereexpr != null)
        {
          e = (e is IQueryable<ItemType>) ? (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where(whereexpr) : e.Where(whereexpf ?? whereexpf2);
        }

        return e;
      }
    }
    public partial class NumericOrderedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Name list given at construction; Clone hands the same array to the copy.
      /// </summary>
      protected string[] FilterNames = null;

      public NumericOrderedFilter(string[] names)
      {
        FilterNames = names;
      }

      /// <summary>
      /// Builds a new filter over the same FilterNames array and copies __1768156952; no other
      /// field is set by this initializer.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new NumericOrderedFilter<ItemType>(FilterNames) { __1768156952 = __1768156952 };
      }
    }
  }
}
