/*
 * Builds sorted and filtered views of file entries for FileListView10, with one query class per
 * sort key. Each Enumerate sorts Source by its key, ascending when QueryContext._566407612 is true
 * and descending otherwise. It then lets QueryContext._909329986 and the named nodes in
 * QueryContext._976691184 change the sequence through ref calls. After that it joins the predicate
 * from BuildPredicate with the inherited FilterExpression and applies the result with Where. Any
 * step that reports failure makes the call return null with success false, so callers must check
 * success before using the result.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.Data;

  
  public partial class FileListView10 : DependencyObject, IPagedDocument
  {
    #region DateOrderQuery
    /// <summary>
    /// Sorts on __2089201813. The node and filter steps after the sort are the same as in the other
    /// two query classes here.
    /// </summary>
    public class DateOrderQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Names of the nodes to apply. When this is null or empty the node step is skipped, and the
      /// value is also passed to BuildPredicate.
      /// </summary>
      protected string[] NameFilters = null;
      
      public DateOrderQuery(string[] names)
      {
        NameFilters = names;
      }
      
      /// <summary>
      /// Only the array reference is copied, so the clone and this instance share one NameFilters
      /// array and changing an element in one changes it in both.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new DateOrderQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr, };
      }
      
      /// <summary>
      /// Only builds the query and does not enumerate it. For example, keys 3, 1, 2 come out as 1,
      /// 2, 3 when QueryContext._566407612 is true and as 3, 2, 1 when it is false.
      /// </summary>
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
      {
        success = true;
        IEnumerable<ItemType> items;
        
        if (QueryContext._566407612)
        {
          // Keeping the IQueryable type lets the query provider translate the sort instead of
          // running it in memory.
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => d.__2089201813);
            items = ordered;
          }
          else
          {
            items = Source.OrderBy(d => d.__2089201813);
          }
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => d.__2089201813);
            items = ordered;
          }
          else
          {
            items = Source.OrderByDescending(d => d.__2089201813);
          }
        }
        
        if (QueryContext._909329986 != null)
        {
          // Items may be replaced through ref. The success value this call sets decides whether
          // the method goes on.
          QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
          
          if (! success)
          {
            return null;
          }
        }
        
        if (NameFilters != null && NameFilters.Length > 0)
        {
          // Only nodes whose Name is in NameFilters qualify. With filters {"a","b"}, only nodes
          // named "a" or "b" are visited.
          var nodes = QueryContext._976691184.Where(d => NameFilters.Contains(d.Name));
          var appliedNodes = QueryContext.__1125584296;
          
          foreach (var node in nodes)
          {
            // A node is passed over when its own _213761316 is set, or when its _426120368 exists
            // and has _213761316 set.
            if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
            {
              continue;
            }
            
            var found = false;
            
            // Compares names with the nodes in QueryContext.__1125584296. If "a" is already listed
            // there, only the "b" node reaches Append.
            foreach (var applied in appliedNodes)
            {
              if (applied.Name == node.Name)
              {
                found = true;
                break;
              }
            }
            
            if (! found)
            {
              AppendResult appendResult;
              // Passes the current sort direction along with items. A failure from any single node
              // ends the whole query.
              node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
              
              if (! success)
              {
                return null;
              }
            }
          }
        }
        
        Expression<Func<ItemType, bool>> expression = default(Expression<Func<ItemType, bool>>);
        Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
        Func<ItemType, bool> combined = default(Func<ItemType, bool>);
        ParameterExpression parameterExpression;
        
        if (FilterExpression != null)
        {
          // Reusing FilterExpression's own parameter lets its body be joined with the built body
          // under one lambda below. With a different parameter, the joined body would refer to a
          // parameter that the new lambda does not declare.
          parameterExpression = FilterExpression.Parameters[0];
        }
        else
        {
          // The fallback parameter is created on the first call and reused on later calls of this
          // instance.
          if (parameter == null)
          {
            parameter = Expression.Parameter(typeof(ItemType), "d");
          }
          
          parameterExpression = parameter;
        }
        
          
        // Produces the same test in two forms: an expression tree for queryable sources and a
        // delegate for in-memory ones.
        BuildPredicate(entry, NameFilters, parameterExpression, out expression, out predicate, out success);
        
        if (! success)
        {
          return null;
        }
        
        if (FilterExpression != null)
        {
          if (expression != null)
          {
            // Both tests must pass. AndAlso short-circuits, so FilterExpression is evaluated only
            // for items that pass the built predicate, and the delegate form below mirrors this.
            expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpression);
            combined = item => (predicate(item) && FilterPredicate(item));
          }
          else
          {
            // With no built predicate, the inherited filter alone is used, in both of its forms.
            expression = FilterExpression;
            predicate = FilterPredicate;
          }
        }
      
        // When neither BuildPredicate nor FilterExpression yields a test, the sorted sequence is
        // returned without filtering.
        if (expression != null)
        {
          if (items is IQueryable<ItemType>)
          {
            items = ((IQueryable<ItemType>)items).AsQueryable().Where(expression);
          }
          else
          {
            // Enumerable.Where keeps the order set by the sort above. Combined is used when both
            // tests exist; otherwise predicate is used alone.
            items = items.Where(combined ?? predicate);
          }
        }
        
        return items;
      }
    }
    #endregion
    #region SizeOrderQuery
    /// <summary>
    /// Same pipeline as DateOrderQuery, but sorts on __1918805074.
    /// </summary>
    public class SizeOrderQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      protected string[] NameFilters = null;
      
      public SizeOrderQuery(string[] names)
      {
        NameFilters = names;
      }
      
      /// <summary>
      /// Shares the NameFilters array with the new instance rather than copying it.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new SizeOrderQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr, };
      }
      
      /// <summary>
      /// With __1918805074 values 10, 30, 20, a run where QueryContext._566407612 is false yields
      /// 30, 20, 10 before any filtering.
      /// </summary>
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
      {
        success = true;
        IEnumerable<ItemType> items;
        
        if (QueryContext._566407612)
        {
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => d.__1918805074);
            items = ordered;
          }
          else
          {
            items = Source.OrderBy(d => d.__1918805074);
          }
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => d.__1918805074);
            items = ordered;
          }
          else
          {
            items = Source.OrderByDescending(d => d.__1918805074);
          }
        }
        
        // A failure reported here returns null before the node step and the filter step are
        // reached.
        if (QueryContext._909329986 != null)
        {
          QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
          
          if (! success)
          {
            return null;
          }
        }
        
        if (NameFilters != null && NameFilters.Length > 0)
        {
          var nodes = QueryContext._976691184.Where(d => NameFilters.Contains(d.Name));
          var appliedNodes = QueryContext.__1125584296;
          
          foreach (var node in nodes)
          {
            // Nodes whose _213761316 is set, directly or on their _426120368, are never appended.
            if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
            {
              continue;
            }
            
            var found = false;
            
            foreach (var applied in appliedNodes)
            {
              if (applied.Name == node.Name)
              {
                found = true;
                break;
              }
            }
            
            if (! found)
            {
              AppendResult appendResult;
              // Runs only for nodes not already named in QueryContext.__1125584296. This avoids
              // appending a node that is already listed there a second time.
              node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
              
              if (! success)
              {
                return null;
              }
            }
          }
        }
        
        Expression<Func<ItemType, bool>> expression = default(Expression<Func<ItemType, bool>>);
        Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
        Func<ItemType, bool> combined = default(Func<ItemType, bool>);
        ParameterExpression parameterExpression;
        
        // The parameter comes from FilterExpression when it exists, so the two bodies can be
        // merged safely below.
        if (FilterExpression != null)
        {
          parameterExpression = FilterExpression.Parameters[0];
        }
        else
        {
          if (parameter == null)
          {
            parameter = Expression.Parameter(typeof(ItemType), "d");
          }
          
          parameterExpression = parameter;
        }
        
          
        BuildPredicate(entry, NameFilters, parameterExpression, out expression, out predicate, out success);
        
        if (! success)
        {
          return null;
        }
        
        if (FilterExpression != null)
        {
          if (expression != null)
          {
            // Joins the two bodies with AndAlso under the shared parameter, and builds the
            // matching delegate pair for the in-memory path.
            expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpression);
            combined = item => (predicate(item) && FilterPredicate(item));
          }
          else
          {
            expression = FilterExpression;
            predicate = FilterPredicate;
          }
        }
      
        if (expression != null)
        {
          if (items is IQueryable<ItemType>)
          {
            // Queryable input gets the expression tree so the provider can translate the combined
            // test.
            items = ((IQueryable<ItemType>)items).AsQueryable().Where(expression);
          }
          else
          {
            items = items.Where(combined ?? predicate);
          }
        }
        
        return items;
      }
    }
    #endregion
    #region AltDateOrderQuery
    /// <summary>
    /// Same pipeline as DateOrderQuery, but sorts on _380215588.
    /// </summary>
    public class AltDateOrderQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      protected string[] NameFilters = null;
      
      public AltDateOrderQuery(string[] names)
      {
        NameFilters = names;
      }
      
      public override IQueryCopy Clone()
      {
        // The clone keeps ParameterExpr and shares the NameFilters array.
        return new AltDateOrderQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr, };
      }
      
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
      {
        success = true;
        IEnumerable<ItemType> items;
        
        // True selects ascending order on _380215588, and false selects descending order. The same
        // flag is later passed to each node's Append.
        if (QueryContext._566407612)
        {
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => d._380215588);
            items = ordered;
          }
          else
          {
            items = Source.OrderBy(d => d._380215588);
          }
        }
        else
        {
          if (Source is IQueryable<ItemType>)
          {
            var ordered = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => d._380215588);
            items = ordered;
          }
          else
          {
            items = Source.OrderByDescending(d => d._380215588);
          }
        }
        
        if (QueryContext._909329986 != null)
        {
          // Runs before the name-filtered nodes, so those nodes receive the sequence as already
          // changed here.
          QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
          
          if (! success)
          {
            return null;
          }
        }
        
        if (NameFilters != null && NameFilters.Length > 0)
        {
          var nodes = QueryContext._976691184.Where(d => NameFilters.Contains(d.Name));
          var appliedNodes = QueryContext.__1125584296;
          
          foreach (var node in nodes)
          {
            // Skip rule: a node is ignored if its _213761316 is set, or if its _426120368 is
            // non-null with _213761316 set.
            if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
            {
              continue;
            }
            
            var found = false;
            
            foreach (var applied in appliedNodes)
            {
              if (applied.Name == node.Name)
              {
                found = true;
                break;
              }
            }
            
            if (! found)
            {
              AppendResult appendResult;
              // Each qualifying node may replace items through ref. Later nodes and the final
              // Where therefore work on that replacement.
              node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
              
              if (! success)
              {
                return null;
              }
            }
          }
        }
        
        Expression<Func<ItemType, bool>> expression = default(Expression<Func<ItemType, bool>>);
        Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
        Func<ItemType, bool> combined = default(Func<ItemType, bool>);
        ParameterExpression parameterExpression;
        
        if (FilterExpression != null)
        {
          parameterExpression = FilterExpression.Parameters[0];
        }
        else
        {
          if (parameter == null)
          {
            parameter = Expression.Parameter(typeof(ItemType), "d");
          }
          
          parameterExpression = parameter;
        }
        
          
        // If BuildPredicate reports failure, the method returns null and success stays false for
        // the caller.
        BuildPredicate(entry, NameFilters, parameterExpression, out expression, out predicate, out success);
        
        if (! success)
        {
          return null;
        }
        
        if (FilterExpression != null)
        {
          if (expression != null)
          {
            expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpression);
            combined = item => (predicate(item) && FilterPredicate(item));
          }
          else
          {
            // Takes FilterExpression and FilterPredicate as they are when BuildPredicate yields no
            // expression.
            expression = FilterExpression;
            predicate = FilterPredicate;
          }
        }
      
        if (expression != null)
        {
          if (items is IQueryable<ItemType>)
          {
            items = ((IQueryable<ItemType>)items).AsQueryable().Where(expression);
          }
          else
          {
            // Filters in memory, keeping the sort order set above.
            items = items.Where(combined ?? predicate);
          }
        }
        
        return items;
      }
    }
    #endregion
    #region DateOrderingFilter
    public partial class DateOrderingFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Names handed in by the constructor. Clone passes the same array to the new instance.
      /// </summary>
      protected string[] NameFilters = null;
      
      public DateOrderingFilter(string[] names)
      {
        NameFilters = names;
      }
      
      public override IQueryCopy Clone()
      {
        // Keeps ParameterExpr on the new instance and shares the same NameFilters array.
        return new DateOrderingFilter<ItemType>(NameFilters) { ParameterExpr = ParameterExpr, };
      }
    }
    #endregion
  }
}
