/*
 * Query classes nested in FileListView8 turn their Source into an ordered and filtered sequence of
 * file entries. DescriptorQueryOne, Two and Three each sort on a different nullable-bool key read
 * through a FileRecord13 as-cast. ApplyOrderingAndFilter then lets QueryContext._909329986 and
 * matching lookup entries rework the result, and finally applies a Where built from _147161953
 * and, when set, __1510851633. Each stage uses expression trees while the sequence is an
 * IQueryable and delegates otherwise. Any stage that fails sets success to false and makes the
 * method return null.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  /// <summary>
  /// Provides LINQ sorting and filtering queries over the data collection of an owner data object.
  /// </summary>
  public partial class FileListView8 : DependencyObject, IPagedDocument
  {

    /// <summary>
    /// Provides sorting for the query with the given key.
    /// </summary>
    /// <typeparam name="ItemType">Type of the data element in the data collection</typeparam>
    public partial class DescriptorQueryOne<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
    {
      /// <summary>
      /// Sorts the query.
      /// </summary>
      /// <returns>Source collection for chained LINQ queries</returns>
      /// <param name="owner">Owner data object for this collection</param>
      /// <param name="success">Set to false when a step of the query fails</param>
      public override System.Collections.Generic.IEnumerable<ItemType> ApplyOrderingAndFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry owner, out bool success)
      {
        // Starts as true; only a failing stage below flips it, and each such stage returns null at
        // once.
        success = true;
        System.Collections.Generic.IEnumerable<ItemType> result;

        // True selects an ascending sort and false a descending one. With a bool? key the default
        // comparer puts null first, so keys {true, null, false} come out null, false, true
        // ascending and true, false, null descending.
        if (QueryContext._566407612)
        {
          // A queryable source gets an expression-tree key so its provider can translate the sort;
          // any other source is sorted in memory by the lambda in the else branch.
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              // The getter is found on IFileEntry by accessor name. NonPublic is included so a
              // non-public accessor matches, and the empty Type array selects the parameterless
              // overload. The parameter is as-cast to FileRecord13 before the property is read.
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1906627346",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              // Expression.Lambda rejects a body whose type does not fit the delegate, so the
              // getter must return bool? for Func<ItemType, bool?> to be accepted.
              result = System.Linq.Queryable.OrderBy(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderBy(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))._1906627346); 
        }
        else
        {
          // Descending branch, built the same way as the ascending one above but ending in
          // OrderByDescending.
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1906627346",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              result = System.Linq.Queryable.OrderByDescending(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderByDescending(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))._1906627346); 
        }

        // Optional stage that may replace result through the ref argument; if it reports failure,
        // the whole query yields null.
        if (QueryContext._909329986!=null) {
          QueryContext._909329986._377027632.__1968430632(ref result, out success);
          if (! success) return null;
        }
          
        //Add other Lookup propertys
        if (Names != null && Names.Length > 0)
        {
          // Only entries of QueryContext._976691184 whose Name appears in Names are visited; two
          // entries that share a Name are both visited.
          foreach (var p in QueryContext._976691184.Where(d => Names.Contains(d.Name)))
          {
            // An entry is skipped when its own _213761316 is true, or when its _426120368 is
            // present and that object's _213761316 is true.
            if (p._213761316 || (p._426120368!=null && p._426120368._213761316)) continue;

            bool found = false;
            // Linear search by Name through QueryContext.__1125584296; any match means this entry
            // is not appended here.
            foreach (var pp in QueryContext.__1125584296)
            {
              if (pp.Name == p.Name) { found = true; break; }
            }


            if(!found)
            {
              // Result is passed by ref, so each appended entry works on the output of the
              // previous one; the sort-direction flag is passed along as well.
              AppendResult appendResult; p._377027632.Append(ref result, QueryContext._566407612, out appendResult, out success);
              if (! success) return null;
            }
          }
        }

        // filterFunction is the delegate form of filterExpression. combinedFunction is set only
        // when both filter sources are present.
        System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> filterFunction;
        Func<ItemType, bool> combinedFunction = null;

        System.Linq.Expressions.ParameterExpression filterParameter;
        // Reusing the parameter of __1510851633 lets both filter bodies sit under one lambda
        // parameter. Otherwise _1860837233 is created on first use and kept for later calls.
        if (__1510851633 != null) filterParameter = __1510851633.Parameters[0];
        else filterParameter = (_1860837233 == null) ? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : _1860837233;

        // Produces the filter for this owner and Names in both expression and delegate form, bound
        // to filterParameter.
        _147161953(owner, Names, filterParameter, out filterExpression, out filterFunction, out success);
        if (! success) return null;
          
        // Three outcomes: both filters are joined with AND, __1510851633 is used alone, or the
        // output of _147161953 is used unchanged.
        if (__1510851633 != null)
        {
          if (filterExpression != null)
          {
            // AndAlso short-circuits, so the _147161953 condition is tested first and __1510851633
            // is tested only for items that pass it.
            System.Linq.Expressions.Expression combinedBody; combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterParameter);

            // In-memory twin of the combined expression, testing the two conditions in the same
            // order.
            combinedFunction = (d) => filterFunction(d) && this.__1488656347(d);
          }
          else
          {
            filterExpression = __1510851633;
            filterFunction = __1488656347;
          }
        }

        // A delegate never filters on its own. When filterExpression ends up null, filterFunction
        // is ignored and the sorted result goes out unfiltered.
        if (filterExpression != null) 
        {
          // Tests result rather than Source, because the stages after the sort may have changed
          // what kind of sequence it is.
          if ( result as IQueryable<ItemType> != null)
            result = System.Linq.Queryable.Where(result.AsQueryable() , filterExpression);
          else
            result = System.Linq.Enumerable.Where(result , combinedFunction ?? filterFunction);
        }

        return result;
      }
    }

    /// <summary>
    /// Provides sorting for the query with the given key.
    /// </summary>
    /// <typeparam name="ItemType">Data type being sorted.</typeparam>
    public partial class DescriptorQueryFour<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
    {
      /// <summary>
      /// Holds the names given to the constructor. Clone passes the same array reference on, so the
      /// original and the copy share one array.
      /// </summary>
      protected string[] RequestedNames = null;
      public DescriptorQueryFour(string[] fixedPropertyList)
      {
        RequestedNames = fixedPropertyList;
      }


      /// <summary>
      /// The copy gets the name list through the constructor and ParameterExpr through the
      /// initializer.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new DescriptorQueryFour<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
      }
    }

    /// <summary>
    /// Provides sorting for the query with the given key.
    /// </summary>
    /// <typeparam name="ItemType">Data type being sorted.</typeparam>
    public class DescriptorQueryTwo<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
    {
      /// <summary>
      /// Serves both to choose which lookup entries are appended and as the names passed to
      /// _147161953 for the filter.
      /// </summary>
      protected string[] SelectedNames = null;
      public DescriptorQueryTwo(string[] fixedPropertyList)
      {
        SelectedNames = fixedPropertyList;
      }


      /// <summary>
      /// Shares SelectedNames by reference with the new instance and copies ParameterExpr over.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new DescriptorQueryTwo<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
      }
        
      /// <summary>
      /// Sorts the query.
      /// </summary>
      /// <returns>Source collection for chained LINQ queries</returns>
      /// <param name="owner">Owner data object for this collection</param>
      /// <param name="success">Set to false when a step of the query fails</param>
      public override System.Collections.Generic.IEnumerable<ItemType> ApplyOrderingAndFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry owner, out bool success)
      {
        success = true;
        System.Collections.Generic.IEnumerable<ItemType> result;

        // Runs the same pipeline as DescriptorQueryOne, except that it sorts on the __1455719150
        // key and uses SelectedNames in place of Names.
        if (QueryContext._566407612)
        {
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              // Accessor lookup by name, as in DescriptorQueryOne; the getter must return bool? to
              // fit the lambda built below.
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1455719150",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              result = System.Linq.Queryable.OrderBy(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderBy(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).__1455719150); 
        }
        else
        {
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1455719150",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              result = System.Linq.Queryable.OrderByDescending(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderByDescending(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).__1455719150); 
        }

        // If _909329986 reports failure, the caller gets null with success false, before any
        // lookup entry is appended.
        if (QueryContext._909329986!=null) {
          QueryContext._909329986._377027632.__1968430632(ref result, out success);
          if (! success) return null;
        }
        
        //Add other Lookup propertys
        if (SelectedNames != null && SelectedNames.Length > 0)
        {
          // An empty or null SelectedNames skips this whole block, so no lookup entry is appended.
          foreach (var p in QueryContext._976691184.Where(d => SelectedNames.Contains(d.Name)))
          {
            if (p._213761316 || (p._426120368!=null && p._426120368._213761316)) continue;

            bool found = false;
            foreach (var pp in QueryContext.__1125584296)
            {
              if (pp.Name == p.Name) { found = true; break; }
            }


            if(!found)
            {
              // Each Append sees the result of the previous one; the first failure stops the loop
              // and returns null.
              AppendResult appendResult; p._377027632.Append(ref result, QueryContext._566407612, out appendResult, out success);
              if (! success) return null;
            }
          }
        }

        System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> filterFunction;
        Func<ItemType, bool> combinedFunction = null;

        System.Linq.Expressions.ParameterExpression filterParameter;
        // Sharing one ParameterExpression keeps the AndAlso body below bound to the parameter of
        // the lambda that wraps it.
        if (__1510851633 != null) filterParameter = __1510851633.Parameters[0];
        else filterParameter = (_1860837233 == null) ? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : _1860837233;

        // The filter is built only after ordering and appending, so it applies to the reworked
        // sequence.
        _147161953(owner, SelectedNames, filterParameter, out filterExpression, out filterFunction, out success);
        if (! success) return null;
          
        if (__1510851633 != null)
        {
          if (filterExpression != null)
          {
            // The combined body keeps the parameter from __1510851633, which is why
            // filterParameter was taken from it above.
            System.Linq.Expressions.Expression combinedBody; combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterParameter);

            combinedFunction = (d) => filterFunction(d) && this.__1488656347(d);
          }
          else
          {
            filterExpression = __1510851633;
            filterFunction = __1488656347;
          }
        }

        // With neither filter source present, the sorted and appended sequence is returned as is.
        if (filterExpression != null) 
        {
          if ( result as IQueryable<ItemType> != null)
            result = System.Linq.Queryable.Where(result.AsQueryable() , filterExpression);
          else
            result = System.Linq.Enumerable.Where(result , combinedFunction ?? filterFunction);
        }

        return result;
      }
    }

    /// <summary>
    /// Provides sorting for the query with the given key.
    /// </summary>
    /// <typeparam name="ItemType">Data type being sorted.</typeparam>
    public class DescriptorQueryThree<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
    {
      /// <summary>
      /// Name list used to choose lookup entries and to build the filter; it is kept by reference,
      /// not copied.
      /// </summary>
      protected string[] SelectedNames = null;
      public DescriptorQueryThree(string[] fixedPropertyList)
      {
        SelectedNames = fixedPropertyList;
      }


      /// <summary>
      /// ParameterExpr is carried into the copy; SelectedNames is the same array instance.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new DescriptorQueryThree<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
      }
        
      /// <summary>
      /// Sorts the query.
      /// </summary>
      /// <returns>Source collection for chained LINQ queries</returns>
      /// <param name="owner">Owner data object for this collection</param>
      /// <param name="success">Set to false when a step of the query fails</param>
      public override System.Collections.Generic.IEnumerable<ItemType> ApplyOrderingAndFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry owner, out bool success)
      {
        success = true;
        System.Collections.Generic.IEnumerable<ItemType> result;

        // Sorts on the _226531243 key, ascending when QueryContext._566407612 is true; the rest
        // follows DescriptorQueryOne.
        if (QueryContext._566407612)
        {
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              // Key accessor found by reflection on IFileEntry; an item is read through its
              // FileRecord13 as-cast.
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              result = System.Linq.Queryable.OrderBy(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderBy(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))._226531243); 
        }
        else
        {
          if(Source as IQueryable<ItemType> != null) 
          {
            var _Source = Source.AsQueryable();
            {
              var parameter = Expression.Parameter(typeof(ItemType), "d");
              var fieldExpression = Expression.Property(Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243",
                 BindingFlags.NonPublic |
                BindingFlags.Public |
                BindingFlags.Instance, null, new Type[] {}, null));

              result = System.Linq.Queryable.OrderByDescending(_Source ,Expression.Lambda<Func<ItemType, bool?>>(fieldExpression, parameter));
            }
          }
          else
            result = System.Linq.Enumerable.OrderByDescending(Source ,d => ((IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13))._226531243); 
        }

        if (QueryContext._909329986!=null) {
          QueryContext._909329986._377027632.__1968430632(ref result, out success);
          if (! success) return null;
        }
          
        //Add other Lookup propertys
        if (SelectedNames != null && SelectedNames.Length > 0)
        {
          // Visits each _976691184 entry whose Name is in SelectedNames; names in SelectedNames
          // with no matching entry are simply not visited.
          foreach (var p in QueryContext._976691184.Where(d => SelectedNames.Contains(d.Name)))
          {
            if (p._213761316 || (p._426120368!=null && p._426120368._213761316)) continue;

            bool found = false;
            foreach (var pp in QueryContext.__1125584296)
            {
              if (pp.Name == p.Name) { found = true; break; }
            }


            if(!found)
            {
              // Append may change result through ref; the failure check must stay right after it
              // so a failed step never reaches the filter.
              AppendResult appendResult; p._377027632.Append(ref result, QueryContext._566407612, out appendResult, out success);
              if (! success) return null;
            }
          }
        }

        System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> filterFunction;
        Func<ItemType, bool> combinedFunction = null;

        System.Linq.Expressions.ParameterExpression filterParameter;
        // Whichever parameter is chosen here also becomes the parameter of the lambda built when
        // the filters are combined.
        if (__1510851633 != null) filterParameter = __1510851633.Parameters[0];
        else filterParameter = (_1860837233 == null) ? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : _1860837233;

        _147161953(owner, SelectedNames, filterParameter, out filterExpression, out filterFunction, out success);
        if (! success) return null;
          
        if (__1510851633 != null)
        {
          if (filterExpression != null)
          {
            // The _147161953 condition comes first, so __1510851633 runs only on items that
            // already passed it.
            System.Linq.Expressions.Expression combinedBody; combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterParameter);

            combinedFunction = (d) => filterFunction(d) && this.__1488656347(d);
          }
          else
          {
            filterExpression = __1510851633;
            filterFunction = __1488656347;
          }
        }

        // The queryable path needs the expression form, while the in-memory path prefers
        // combinedFunction and falls back to filterFunction.
        if (filterExpression != null) 
        {
          if ( result as IQueryable<ItemType> != null)
            result = System.Linq.Queryable.Where(result.AsQueryable() , filterExpression);
          else
            result = System.Linq.Enumerable.Where(result , combinedFunction ?? filterFunction);
        }

        return result;
      }
    }
  }
}
