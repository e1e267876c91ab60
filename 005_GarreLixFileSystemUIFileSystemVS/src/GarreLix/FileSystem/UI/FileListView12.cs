/*
 * Orders and filters sequences of file entries for a paged file list. Each BuildSortedQuery sorts
 * Source on one key of the entry, then lets QueryContext's preceding node add its ordering, then
 * appends the ordering of each enabled named sort node not yet applied, and finally narrows the
 * result with a predicate from BuildFilter joined to FilterExpression. The steps run in that order
 * so that later orderings refine the earlier ones and the Where runs on the fully ordered
 * sequence. A queryable Source gets expression trees a provider can translate, and any other
 * source gets in-memory delegates. Any failing step sets outSuccessStatus to false and returns
 * null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI
{
  namespace FileSystemVShellDB
  {
    public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument
    {
      public partial class DateOrderedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
      {
        // Its own order, first in a page's continuation: the root's CreateTime (__1124629653).
        protected override string[] SortFields { get { return new[] { "CreateTime" }; } }
        /// <summary>
        /// Builds a deferred query that is not enumerated here. On success outSuccessStatus stays
        /// true and the ordered, filtered sequence is returned. If the preceding node, an appended
        /// node or BuildFilter reports failure, the method returns null at once and keeps the
        /// failed status, so callers must check the flag before using the result.
        /// </summary>
        public override IEnumerable<ItemType> BuildSortedQuery(IFileEntry dataContext, out bool outSuccessStatus)
        {
          IEnumerable<ItemType> ResultCollection;
          System.Linq.Expressions.Expression<System.Func<ItemType, bool>> QueryExpr = null;
          System.Func<ItemType, bool> CompiledExpr = null;
          System.Func<ItemType, bool> CombinedExpr = null;
          System.Linq.Expressions.ParameterExpression parameter;
          outSuccessStatus = true;
          // The primary direction comes from QueryContext.SortAscending. The same flag is later
          // passed to every appended node, so all orderings added by this method share one
          // direction.
          if(QueryContext.SortAscending)
          {
            // For an IQueryable source the key selector is built as an expression tree instead of
            // a lambda delegate. That lets the query provider translate the ordering rather than
            // pulling every entry into memory.
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              // Converts the parameter with TypeAs to FileEntry15 and reads the key through the
              // IFileEntry accessor found by reflection. This yields a member access node a
              // provider can inspect, equivalent to the in-memory selector in the else branch.
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              ResultCollection = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              // In-memory path: Enumerable.OrderBy with the default comparer for DateTime?.
              // Entries whose value is null sort before every dated entry when ascending and after
              // them when descending.
              ResultCollection = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, d => ((IFileEntry)((object)d as FileEntry15)).__1124629653);
            }
          }
          else
          {
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              ResultCollection = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              ResultCollection = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, d => ((IFileEntry)((object)d as FileEntry15)).__1124629653);
            }
          }
          // The preceding node's sorter may replace ResultCollection through the ref argument, so
          // its ordering is layered onto the primary sort. A failure there aborts the whole query.
          if(QueryContext.PrecedingNode != null)
          {
            QueryContext.PrecedingNode.Sorter.ApplyOrdering<ItemType>(ref ResultCollection, out outSuccessStatus);
            if(!outSuccessStatus)
              return null;
          }
          // Only nodes from QueryContext.SortNodes whose Name is in FilterNames are considered.
          // For example, with names {"Size","Name"}, SortNodes Name, Size and Type, and
          // AppliedNodes holding Size, only Name is appended, provided neither it nor its parent
          // is disabled.
          if(FilterNames != null && FilterNames.Length > 0)
          {
            System.Collections.Generic.IEnumerable<FileNode> SelectedNodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name));
            FileNode[] AppliedNodes = QueryContext.AppliedNodes;
            foreach(FileNode node in SelectedNodes)
            {
              // A node is skipped when it or its direct parent is disabled. Ancestors further up
              // are not checked.
              if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                continue;
              bool IsApplied = false;
              // A node counts as already applied when any node in AppliedNodes has the same Name.
              // This keeps an ordering from being appended twice; the scan is linear per node.
              foreach(FileNode appliedNode in AppliedNodes)
              {
                if(appliedNode.Name == node.Name)
                {
                  IsApplied = true;
                  break;
                }
              }
              if(!IsApplied)
              {
                AppendResult appendResult;
                // Each append uses the current direction wrapped in a nullable bool. The node's
                // sorter may replace ResultCollection, and a reported failure ends the method with
                // null.
                node.Sorter.Append<ItemType>(ref ResultCollection, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out outSuccessStatus);
                if(!outSuccessStatus)
                  return null;
              }
            }
          }
          // When a FilterExpression exists, its own parameter is reused so that its body and the
          // body built by BuildFilter refer to the same ParameterExpression. Otherwise the AndAlso
          // below would produce a lambda with an unbound parameter.
          if(FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            // Without a FilterExpression, one parameter is created lazily and kept in
            // cachedParameter, so repeated calls pass the same instance to BuildFilter.
            if(cachedParameter == null)
              cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            parameter = cachedParameter;
          }
          // BuildFilter returns the expression form and the compiled form of the name-based
          // predicate. Either may be null when there is nothing to filter.
          BuildFilter(dataContext, FilterNames, parameter, out QueryExpr, out CompiledExpr, out outSuccessStatus);
          if(!outSuccessStatus)
            return null;
          // Three cases follow. If both predicates exist, they are joined with AND. If only
          // FilterExpression exists, it is used alone with FilterPredicate as its delegate. If
          // only BuildFilter produced one, it passes through unchanged. If neither exists,
          // QueryExpr stays null and no Where is added.
          if(FilterExpression != null)
          {
            if(QueryExpr != null)
            {
              System.Linq.Expressions.BinaryExpression BinExpr = System.Linq.Expressions.Expression.AndAlso(QueryExpr.Body, FilterExpression.Body);
              QueryExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(BinExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
              // The delegate form short-circuits like the expression form: FilterPredicate runs
              // only for entries that CompiledExpr accepts.
              CombinedExpr = d => CompiledExpr(d) && FilterPredicate(d);
            }
            else
            {
              QueryExpr = FilterExpression;
              CompiledExpr = FilterPredicate;
            }
          }
          // The Where matches the kind of sequence left after ordering. A queryable gets the
          // expression, and an in-memory sequence gets CombinedExpr when both filters exist,
          // otherwise CompiledExpr.
          if(QueryExpr != null)
          {
            if(ResultCollection is System.Linq.IQueryable<ItemType>)
              ResultCollection = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(ResultCollection), QueryExpr);
            else
              ResultCollection = System.Linq.Enumerable.Where<ItemType>(ResultCollection, CombinedExpr ?? CompiledExpr);
          }
          // The returned sequence is still deferred, so sorting and filtering run only when the
          // caller enumerates it.
          return ResultCollection;
        }
      }

      /// <summary>
      /// Same pipeline as the date-ordered query, but the primary key is the nullable bool
      /// __1539410377, and the names used for node selection and filtering come from the
      /// constructor.
      /// </summary>
      public class NullableBoolOrderedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
      {
        // Its own order, first in a page's continuation: the root's IsDirectory (__1539410377).
        protected override string[] SortFields { get { return new[] { "IsDirectory" }; } }
        /// <summary>
        /// Set by the constructor and read by both the sort-node selection and BuildFilter. A null
        /// or empty array skips the node appending but is still handed to BuildFilter.
        /// </summary>
        protected string[] fileNames = null;

        public NullableBoolOrderedFilter(string[] names)
        {
          fileNames = names;
        }

        /// <summary>
        /// The copy receives the same names array reference, not a copy of the array, along with
        /// ParameterExpr. Changing an element therefore affects both instances.
        /// </summary>
        public override IQueryCopy CreateCopy()
        {
          return new FileListView12.NullableBoolOrderedFilter<ItemType>(fileNames){ParameterExpr = ParameterExpr};
        }

        /// <summary>
        /// Step for step identical to the date-ordered BuildSortedQuery, except for the key type
        /// and the use of fileNames. It returns null with outSuccessStatus false on any failed
        /// step.
        /// </summary>
        public override IEnumerable<ItemType> BuildSortedQuery(IFileEntry dataContext, out bool outSuccessStatus)
        {
          IEnumerable<ItemType> ResultCollection;
          System.Linq.Expressions.Expression<System.Func<ItemType, bool>> QueryExpr = null;
          System.Func<ItemType, bool> CompiledExpr = null;
          System.Func<ItemType, bool> CombinedExpr = null;
          System.Linq.Expressions.ParameterExpression parameter;
          outSuccessStatus = true;
          if(QueryContext.SortAscending)
          {
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              // With the default comparer for bool? in memory, ascending order puts null first,
              // then false, then true; descending reverses this. A queryable source follows its
              // provider's rules.
              ResultCollection = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              ResultCollection = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, d => ((IFileEntry)((object)d as FileEntry15)).__1539410377);
            }
          }
          else
          {
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              ResultCollection = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              ResultCollection = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, d => ((IFileEntry)((object)d as FileEntry15)).__1539410377);
            }
          }
          if(QueryContext.PrecedingNode != null)
          {
            QueryContext.PrecedingNode.Sorter.ApplyOrdering<ItemType>(ref ResultCollection, out outSuccessStatus);
            if(!outSuccessStatus)
              return null;
          }
          // The constructor-supplied names pick which enabled, not-yet-applied sort nodes append
          // their ordering.
          if(fileNames != null && fileNames.Length > 0)
          {
            System.Collections.Generic.IEnumerable<FileNode> SelectedNodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(fileNames, d.Name));
            FileNode[] AppliedNodes = QueryContext.AppliedNodes;
            foreach(FileNode node in SelectedNodes)
            {
              if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                continue;
              bool IsApplied = false;
              foreach(FileNode appliedNode in AppliedNodes)
              {
                if(appliedNode.Name == node.Name)
                {
                  IsApplied = true;
                  break;
                }
              }
              if(!IsApplied)
              {
                AppendResult appendResult;
                node.Sorter.Append<ItemType>(ref ResultCollection, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out outSuccessStatus);
                if(!outSuccessStatus)
                  return null;
              }
            }
          }
          if(FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            if(cachedParameter == null)
              cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            parameter = cachedParameter;
          }
          BuildFilter(dataContext, fileNames, parameter, out QueryExpr, out CompiledExpr, out outSuccessStatus);
          if(!outSuccessStatus)
            return null;
          if(FilterExpression != null)
          {
            if(QueryExpr != null)
            {
              System.Linq.Expressions.BinaryExpression BinExpr = System.Linq.Expressions.Expression.AndAlso(QueryExpr.Body, FilterExpression.Body);
              QueryExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(BinExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
              CombinedExpr = d => CompiledExpr(d) && FilterPredicate(d);
            }
            else
            {
              QueryExpr = FilterExpression;
              CompiledExpr = FilterPredicate;
            }
          }
          if(QueryExpr != null)
          {
            if(ResultCollection is System.Linq.IQueryable<ItemType>)
              ResultCollection = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(ResultCollection), QueryExpr);
            else
              ResultCollection = System.Linq.Enumerable.Where<ItemType>(ResultCollection, CombinedExpr ?? CompiledExpr);
          }
          return ResultCollection;
        }
      }

      /// <summary>
      /// Same pipeline again, keyed on the non-nullable bool _1278711427, so every entry yields a
      /// definite value for the primary sort.
      /// </summary>
      public class BoolOrderedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
      {
        // Its own order, first in a page's continuation: the root's FileExists (_1278711427).
        protected override string[] SortFields { get { return new[] { "FileExists" }; } }
        protected string[] fileNames = null;

        public BoolOrderedFilter(string[] names)
        {
          fileNames = names;
        }

        public override IQueryCopy CreateCopy()
        {
          return new FileListView12.BoolOrderedFilter<ItemType>(fileNames){ParameterExpr = ParameterExpr};
        }

        /// <summary>
        /// Mirrors the other BuildSortedQuery methods; only the key accessor and its bool type
        /// differ.
        /// </summary>
        public override IEnumerable<ItemType> BuildSortedQuery(IFileEntry dataContext, out bool outSuccessStatus)
        {
          IEnumerable<ItemType> ResultCollection;
          System.Linq.Expressions.Expression<System.Func<ItemType, bool>> QueryExpr = null;
          System.Func<ItemType, bool> CompiledExpr = null;
          System.Func<ItemType, bool> CombinedExpr = null;
          System.Linq.Expressions.ParameterExpression parameter;
          outSuccessStatus = true;
          if(QueryContext.SortAscending)
          {
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              // Ascending bool order puts false before true, so descending lists the true entries
              // first.
              ResultCollection = System.Linq.Queryable.OrderBy<ItemType, bool>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              ResultCollection = System.Linq.Enumerable.OrderBy<ItemType, bool>(Source, d => ((IFileEntry)((object)d as FileEntry15))._1278711427);
            }
          }
          else
          {
            if(Source is System.Linq.IQueryable<ItemType>)
            {
              System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);
              System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
              System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
              }, null));
              ResultCollection = System.Linq.Queryable.OrderByDescending<ItemType, bool>(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(keyAccess, new System.Linq.Expressions.ParameterExpression[] { itemParameter }));
            }
            else
            {
              ResultCollection = System.Linq.Enumerable.OrderByDescending<ItemType, bool>(Source, d => ((IFileEntry)((object)d as FileEntry15))._1278711427);
            }
          }
          if(QueryContext.PrecedingNode != null)
          {
            QueryContext.PrecedingNode.Sorter.ApplyOrdering<ItemType>(ref ResultCollection, out outSuccessStatus);
            if(!outSuccessStatus)
              return null;
          }
          if(fileNames != null && fileNames.Length > 0)
          {
            System.Collections.Generic.IEnumerable<FileNode> SelectedNodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(fileNames, d.Name));
            FileNode[] AppliedNodes = QueryContext.AppliedNodes;
            foreach(FileNode node in SelectedNodes)
            {
              if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                continue;
              bool IsApplied = false;
              foreach(FileNode appliedNode in AppliedNodes)
              {
                if(appliedNode.Name == node.Name)
                {
                  IsApplied = true;
                  break;
                }
              }
              if(!IsApplied)
              {
                AppendResult appendResult;
                node.Sorter.Append<ItemType>(ref ResultCollection, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out outSuccessStatus);
                if(!outSuccessStatus)
                  return null;
              }
            }
          }
          if(FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            if(cachedParameter == null)
              cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            parameter = cachedParameter;
          }
          // fileNames also drives BuildFilter here, so the same names both select sort nodes and
          // shape the filter.
          BuildFilter(dataContext, fileNames, parameter, out QueryExpr, out CompiledExpr, out outSuccessStatus);
          if(!outSuccessStatus)
            return null;
          if(FilterExpression != null)
          {
            if(QueryExpr != null)
            {
              System.Linq.Expressions.BinaryExpression BinExpr = System.Linq.Expressions.Expression.AndAlso(QueryExpr.Body, FilterExpression.Body);
              QueryExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(BinExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
              CombinedExpr = d => CompiledExpr(d) && FilterPredicate(d);
            }
            else
            {
              QueryExpr = FilterExpression;
              CompiledExpr = FilterPredicate;
            }
          }
          if(QueryExpr != null)
          {
            if(ResultCollection is System.Linq.IQueryable<ItemType>)
              ResultCollection = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(ResultCollection), QueryExpr);
            else
              ResultCollection = System.Linq.Enumerable.Where<ItemType>(ResultCollection, CombinedExpr ?? CompiledExpr);
          }
          return ResultCollection;
        }
      }

      public partial class NameFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
      {
        protected string[] fileNames = null;

        /// <summary>
        /// Keeps the given array by reference; null is accepted as is.
        /// </summary>
        public NameFilter(string[] names)
        {
          fileNames = names;
        }

        /// <summary>
        /// Like the other copies, the clone shares the names array and carries over ParameterExpr.
        /// </summary>
        public override IQueryCopy CreateCopy()
        {
          return new FileListView12.NameFilter<ItemType>(fileNames){ParameterExpr = ParameterExpr};
        }
      }

    }

  }

}
