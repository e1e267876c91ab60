/*
 * Builds deferred result sequences for a file list view. Each query sorts its Source by one
 * file-entry property, narrows it with the scope node's query, appends the sorters of named nodes,
 * and then filters it. NameFilterSortQuery, FlagSortQuery and StarSortQuery run the same
 * BuildQuery pipeline and differ only in the sort key (CompressedProperty, DeviceProperty or
 * StarredProperty) and in whether the node names come from FilterNames or a Names field. Each
 * stage passes the growing sequence on by ref or by reassignment, and a false success from any
 * stage ends the pipeline with a null result. PlainSortQuery carries names and a Clone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  #region Class FileListView13
  public partial class FileListView13 : DependencyObject, IPagedDocument
  {
    #region Class NameFilterSortQuery
    public partial class NameFilterSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
    {
    
      #region Method BuildQuery
      ///<summary>
      ///<para>Searches this view element.</para>
      ///</summary>
      public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool success)
      {
        // Only a deferred query is built here. Nothing in Source is read until the caller
        // enumerates the returned sequence.
        IEnumerable<ItemType> results;

        // Starts as true, so a run with no scope node, no names and no failing filter step reports
        // success.
        success = true;

        // The sort direction comes from the shared QueryContext. The same flag also sets the
        // direction passed to every appended sorter below.
        if (QueryContext.SortAscending)
        {
          // The IQueryable test keeps the orderby inside the provider's expression tree. The
          // IEnumerable cast only gives both branches of the conditional one type. Each item is
          // cast with as to FileEntry4 before its key is read.
          results = Source is IQueryable<ItemType> 
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).CompressedProperty ascending select d)
                         : (from d in Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).CompressedProperty ascending select d);
        }
        else
        {
          results = Source is IQueryable<ItemType>
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).CompressedProperty descending select d)
                         : (from d in Source orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).CompressedProperty descending select d);
        }
                          
        // The scope query runs on the already sorted sequence and may replace it through the ref
        // parameter.
        if (QueryContext.ScopeNode != null)
        {
          QueryContext.ScopeNode.Query.Apply<ItemType>(ref results, out success);

          // Failure is reported both as a null result and through success, which is already false
          // here.
          if (!success) return null;
        }
    
        //Add to the criteria any namespaces that were specified.
        if (FilterNames != null && FilterNames.Length > 0)
        {
          AppendResult appendResult;
          // Every node in AllNodes whose Name appears in FilterNames is visited, so two nodes that
          // share a listed name are both considered.
          foreach(FileNode nsp in (from d in QueryContext.AllNodes where FilterNames.Contains(d.Name) select d))
          {//Skip namespaces that are restricted themselves or through their parent.
            // Only the node and its direct parent are checked. A node whose grandparent is
            // restricted still passes this test.
            if (nsp.IsRestricted || (nsp.Parent != null && nsp.Parent.IsRestricted)) continue;

            // Skips a node whose name matches any node already in use, so its sorter is not added
            // again. For example, if Names is {"A","B"} and a node named "A" is in NodesInUse,
            // only B's sorter is appended.
            bool used = false;
            foreach(FileNode nsinuse in QueryContext.NodesInUse)
              if (nsinuse.Name == nsp.Name) {used = true; break;}
                
              // Each sorter receives the sequence left by the previous one, so the order of
              // AllNodes sets the order in which sorters are added. A failing append returns null
              // at once.
              if (!used) {nsp.Sorter.Append<ItemType>(ref results, QueryContext.SortAscending, out appendResult, out success); if (!success) return null;}
          }
        }

        // These hold BuildFilter's filter in expression form and in delegate form. combinedFilter
        // is set only when a base filter is ANDed with it.
        Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> predicate = null;
        Func<ItemType, bool> combinedFilter = null;

        // The built filter must use the same ParameterExpression as BaseFilterExpression, because
        // the two bodies are joined into one lambda below. Without a base filter, one
        // DefaultParameter is created the first time and reused on later builds.
        ParameterExpression parameter = (BaseFilterExpression != null
                                             ? BaseFilterExpression.Parameters[0]
                                                 : DefaultParameter == null
                                                     ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d")
                                                     : DefaultParameter);

        // BuildFilter receives the chosen parameter so that its expression body refers to that
        // parameter.
        BuildFilter(filterEntry, FilterNames, parameter, out filterExpression, out predicate, out success);
        if (!success)  return null;

        if (BaseFilterExpression != null)
        {
          if (filterExpression != null)
          {
            // AndAlso short-circuits, so the base body is evaluated for an item only when the
            // built body is true. For example, d => X(d) and d => Y(d) become d => X(d) && Y(d).
            BinaryExpression andExpression = Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body);

            // This works only because both bodies share the parameter. A body that refers to a
            // different ParameterExpression has no binding in this lambda.
            filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExpression, new ParameterExpression[1]{parameter});

            // This is the delegate form of the combined expression, used on the in-memory path. It
            // checks in the same order: the built predicate first, then the base filter.
            combinedFilter = (Func<ItemType, bool>)
                            ((ItemType d) => 
                                                { 
                                                  return predicate(d) && BaseFilterFunc(d); 
                                                });
          }
          else
          {
            // When BuildFilter produces no expression, the base filter alone is applied, in both
            // expression and delegate form.
            filterExpression =BaseFilterExpression;

            predicate = BaseFilterFunc;
                                 
          }
        }

        if (filterExpression != null)
        {
          // An IQueryable receives the expression tree so the provider can translate it. Any other
          // sequence runs a delegate in memory.
          if (results is IQueryable<ItemType>)  
          {
            results = (results as IQueryable<ItemType>).Where<ItemType>(filterExpression);
          }
          else
          {
            // combinedFilter exists only when both filters were present. Otherwise predicate holds
            // the single filter that applies.
            results = results.Where<ItemType>(combinedFilter != null ? combinedFilter : predicate);
          }
        }

        // With neither a built filter nor a base filter, the sorted and scoped sequence is
        // returned unfiltered.
        return results;
          
    
      }
      #endregion
  
    }
    #endregion
  
    #region Class FlagSortQuery
    /// <summary>
    /// Runs the same pipeline as NameFilterSortQuery but sorts by DeviceProperty. It takes node
    /// names from its own Names array.
    /// </summary>
    public class FlagSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// When this is null or empty, no node sorters are appended. The array is also passed to
      /// BuildFilter. Clone gives its copy the same array reference, so clones share it.
      /// </summary>
      protected string[] Names = null;

      /// <summary>
      /// The array is stored by reference, so later changes the caller makes to it are seen by this
      /// query.
      /// </summary>
      public FlagSortQuery(string[] names)
      {
        Names = names;
      }
    
      #region Method Clone
      ///<summary>
      ///<para>Clones this instance.</para>
      ///</summary>
      public override IQueryCopy Clone() {return new FileListView13.FlagSortQuery<ItemType>(Names){ParameterExpr = ParameterExpr};}
      #endregion

    
      #region Method BuildQuery
      ///<summary>
      ///<para>Searches this view element.</para>
      ///</summary>
      public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool success)
      {
        IEnumerable<ItemType> results;

        success = true;

        if (QueryContext.SortAscending)
        {
          // Same ordering as NameFilterSortQuery with DeviceProperty as the key. Each item still
          // goes through the FileEntry4 cast.
          results = Source is IQueryable<ItemType> 
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).DeviceProperty ascending select d)
                         : (from d in Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).DeviceProperty ascending select d);
        }
        else
        {
          results = Source is IQueryable<ItemType>
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).DeviceProperty descending select d)
                         : (from d in Source orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).DeviceProperty descending select d);
        }
                          
        // The scope query runs after the sort, as in the other queries, and may replace results.
        if (QueryContext.ScopeNode != null)
        {
          QueryContext.ScopeNode.Query.Apply<ItemType>(ref results, out success);

          if (!success) return null;
        }
    
        //Add to the criteria any namespaces that were specified.
        if (Names != null && Names.Length > 0)
        {
          AppendResult appendResult;
          // Contains on a string array uses default string equality, so names match exactly and
          // case-sensitively.
          foreach(FileNode nsp in (from d in QueryContext.AllNodes where Names.Contains(d.Name) select d))
          {//Skip namespaces that are restricted themselves or through their parent.
            if (nsp.IsRestricted || (nsp.Parent != null && nsp.Parent.IsRestricted)) continue;

            bool used = false;
            foreach(FileNode nsinuse in QueryContext.NodesInUse)
              if (nsinuse.Name == nsp.Name) {used = true; break;}
                
              // Sorters are appended in AllNodes order, skipping restricted nodes and names
              // already in use, with the primary sort's direction.
              if (!used) {nsp.Sorter.Append<ItemType>(ref results, QueryContext.SortAscending, out appendResult, out success); if (!success) return null;}
          }
        }

        Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> predicate = null;
        Func<ItemType, bool> combinedFilter = null;

        // Same shared-parameter rule: the AND below needs BuildFilter's body and the base body to
        // use one ParameterExpression.
        ParameterExpression parameter = (BaseFilterExpression != null
                                             ? BaseFilterExpression.Parameters[0]
                                                 : DefaultParameter == null
                                                     ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d")
                                                     : DefaultParameter);

        BuildFilter(filterEntry, Names, parameter, out filterExpression, out predicate, out success);
        if (!success)  return null;

        if (BaseFilterExpression != null)
        {
          if (filterExpression != null)
          {
            // The built condition comes first, so the base condition is checked only for items
            // that pass it.
            BinaryExpression andExpression = Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body);

            filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExpression, new ParameterExpression[1]{parameter});

            combinedFilter = (Func<ItemType, bool>)
                            ((ItemType d) => 
                                                { 
                                                  return predicate(d) && BaseFilterFunc(d); 
                                                });
          }
          else
          {
            filterExpression =BaseFilterExpression;

            predicate = BaseFilterFunc;
                                 
          }
        }

        // No Where is added when both BuildFilter and the base filter yield nothing.
        if (filterExpression != null)
        {
          if (results is IQueryable<ItemType>)  
          {
            results = (results as IQueryable<ItemType>).Where<ItemType>(filterExpression);
          }
          else
          {
            // On the in-memory path the combined delegate is used when present, otherwise the
            // single predicate.
            results = results.Where<ItemType>(combinedFilter != null ? combinedFilter : predicate);
          }
        }

        return results;
          
    
      }
      #endregion
  
    }
    #endregion
  
    #region Class StarSortQuery
    /// <summary>
    /// Runs the same pipeline keyed on StarredProperty. Names plays the same role as in
    /// FlagSortQuery.
    /// </summary>
    public class StarSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Null or empty means no node sorters are appended. Clone passes this same array to its
      /// copy.
      /// </summary>
      protected string[] Names = null;

      public StarSortQuery(string[] names)
      {
        Names = names;
      }
    
      #region Method Clone
      ///<summary>
      ///<para>Clones this instance.</para>
      ///</summary>
      public override IQueryCopy Clone() {return new FileListView13.StarSortQuery<ItemType>(Names){ParameterExpr = ParameterExpr};}
      #endregion

    
      #region Method BuildQuery
      ///<summary>
      ///<para>Searches this view element.</para>
      ///</summary>
      public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool success)
      {
        IEnumerable<ItemType> results;

        success = true;

        if (QueryContext.SortAscending)
        {
          // StarredProperty is the sort key here. A provider-backed Source keeps the ordering in
          // its expression tree.
          results = Source is IQueryable<ItemType> 
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).StarredProperty ascending select d)
                         : (from d in Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).StarredProperty ascending select d);
        }
        else
        {
          results = Source is IQueryable<ItemType>
                         ? (IEnumerable<ItemType>)(from d in (Source as IQueryable<ItemType>) orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).StarredProperty descending select d)
                         : (from d in Source orderby((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).StarredProperty descending select d);
        }
                          
        if (QueryContext.ScopeNode != null)
        {
          // The scope node's query may rewrite results or report failure through success.
          QueryContext.ScopeNode.Query.Apply<ItemType>(ref results, out success);

          if (!success) return null;
        }
    
        //Add to the criteria any namespaces that were specified.
        if (Names != null && Names.Length > 0)
        {
          AppendResult appendResult;
          // Exact, case-sensitive name matching against AllNodes, as in FlagSortQuery.
          foreach(FileNode nsp in (from d in QueryContext.AllNodes where Names.Contains(d.Name) select d))
          {//Skip namespaces that are restricted themselves or through their parent.
            if (nsp.IsRestricted || (nsp.Parent != null && nsp.Parent.IsRestricted)) continue;

            bool used = false;
            foreach(FileNode nsinuse in QueryContext.NodesInUse)
              if (nsinuse.Name == nsp.Name) {used = true; break;}
                
              // Appended only for nodes whose names are not already in use. A failure stops the
              // build with null.
              if (!used) {nsp.Sorter.Append<ItemType>(ref results, QueryContext.SortAscending, out appendResult, out success); if (!success) return null;}
          }
        }

        Expression<Func<ItemType, bool>> filterExpression = null;
        Func<ItemType, bool> predicate = null;
        Func<ItemType, bool> combinedFilter = null;

        ParameterExpression parameter = (BaseFilterExpression != null
                                             ? BaseFilterExpression.Parameters[0]
                                                 : DefaultParameter == null
                                                     ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d")
                                                     : DefaultParameter);

        // Names doubles as the filter names given to BuildFilter, alongside filterEntry.
        BuildFilter(filterEntry, Names, parameter, out filterExpression, out predicate, out success);
        if (!success)  return null;

        if (BaseFilterExpression != null)
        {
          if (filterExpression != null)
          {
            // The joined body keeps the built condition on the left, so short-circuiting skips the
            // base check for rejected items.
            BinaryExpression andExpression = Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body);

            filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExpression, new ParameterExpression[1]{parameter});

            combinedFilter = (Func<ItemType, bool>)
                            ((ItemType d) => 
                                                { 
                                                  return predicate(d) && BaseFilterFunc(d); 
                                                });
          }
          else
          {
            filterExpression =BaseFilterExpression;

            predicate = BaseFilterFunc;
                                 
          }
        }

        if (filterExpression != null)
        {
          if (results is IQueryable<ItemType>)  
          {
            results = (results as IQueryable<ItemType>).Where<ItemType>(filterExpression);
          }
          else
          {
            // Items are filtered in memory here because results is not an IQueryable.
            results = results.Where<ItemType>(combinedFilter != null ? combinedFilter : predicate);
          }
        }

        // The caller receives a deferred sequence; sorting, scoping and filtering all run when it
        // is enumerated.
        return results;
          
    
      }
      #endregion
  
    }
    #endregion
  
    #region Class PlainSortQuery
    public partial class PlainSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Holds the names given to the constructor. Clone hands the same array reference, together
      /// with ParameterExpr, to the copy.
      /// </summary>
      protected string[] Names = null;

      public PlainSortQuery(string[] names)
      {
        // Stored without copying, so the caller's array and this query share one instance.
        Names = names;
      }
    
      #region Method Clone
      ///<summary>
      ///<para>Clones this instance.</para>
      ///</summary>
      public override IQueryCopy Clone() {return new FileListView13.PlainSortQuery<ItemType>(Names){ParameterExpr = ParameterExpr};}
      #endregion

  
    }
    #endregion
  
  }
  #endregion

}
