/*
 * Nested query classes of FileListControl that turn a source sequence of file entries into a
 * sorted, extended and filtered sequence. StringKeyQuery, LongKeyQuery and FilteredFileQuery run
 * the same Execute pipeline and differ only in their sort key. Execute sorts Source by a flag in
 * QueryContext, optionally rewrites the result through a context step, appends results from nodes
 * whose names are in FilterNames, builds a filter from the entry, ANDs it with any external filter
 * and applies it. A failed step sets succeeded to false and makes Execute return null at once.
 * Clone gives a new query with the same FilterNames array and __1768156952 value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FilterOnlyQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry 
        {
            #region Methods

            /// <summary>
            /// Names that pick which QueryContext nodes are appended in Execute and that are passed
            /// to the filter builder; null or empty skips the append loop.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// The array reference is stored as is, so later changes to the caller's array show up
            /// in this query.
            /// </summary>
            public FilterOnlyQuery(string[] filterNames) 
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares the FilterNames array with this instance, and __1768156952 is
                // copied through the object initializer after construction.
                var query = new FilterOnlyQuery<ItemType>(FilterNames) { __1768156952 = __1768156952 };
                return query;
            }

            #endregion
        }

        /// <summary>
        /// Same pipeline as the other Execute methods, keyed on __1325259344 of the entry.
        /// </summary>
        public class StringKeyQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry 
        {
            #region Methods

            protected string[] FilterNames = null;

            public StringKeyQuery(string[] filterNames) 
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares the FilterNames array with the original, so both queries see
                // the same names.
                var query = new StringKeyQuery<ItemType>(FilterNames) { __1768156952 = __1768156952 };
                return query;
            }

            /// <summary>
            /// Returns a lazily evaluated sequence, so sorting, appending and filtering run when
            /// the caller enumerates it; succeeded reports only failures found while the pipeline
            /// is built.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
              IEnumerable<ItemType> result;
          
              succeeded = true;

              // One flag picks ascending or descending order here and is also passed to each
              // node's Append below, so appended results follow the same direction.
              if (QueryContext._566407612) // SortByMethod1
              {
                // An IQueryable source stays IQueryable, so the ordering and later Where are kept
                // as expression trees for the provider rather than run in memory.
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderBy(d => ((IFileEntry)(d as FileRecord7)).__1325259344);
                }
                else
                result = Source
                                       .OrderBy(d => ((IFileEntry)(d as FileRecord7)).__1325259344);
              }
              else // SortByMethod2
              {
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).__1325259344);
                }
                else
                result = Source
                                       .OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).__1325259344);
              }

              // This optional step may replace result through ref; if it fails, the whole query
              // returns null instead of a partial result.
              if (QueryContext._909329986 != null)
              {
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                if (!succeeded)  return null;
              }

                  // For each context node whose Name is in FilterNames, the node is skipped when
                  // its own flag or the flag on its _426120368 is set, or when its name appears in
                  // the exclusion list. Otherwise the node appends to result.
                  if (FilterNames != null && FilterNames.Length > 0)
                  {
              // Where contain
                    foreach (var node in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
                    {
                      if (node._213761316) continue;
                      if (node._426120368 != null && node._426120368._213761316) continue;
                      var isExcluded = false;
                      // Linear scan comparing names with string equality, which is ordinal and
                      // case-sensitive; one match is enough to exclude the node.
                      foreach(var excluded in QueryContext.__1125584296)
                      {
                        if(excluded.Name == node.Name) 
                        {
                          isExcluded = true;
                          break;
                        }
                      }
                      if (isExcluded) continue;
                  
                      // appendResult is not used after this call; only succeeded decides whether
                      // the loop continues.
                      node._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
                    if (!succeeded) return null;
                    }
                  }
                  Expression<Func<ItemType, bool>> filterExpression = null;
                  Func<ItemType, bool> filterFunc = null;
                  Func<ItemType, bool> combinedFunc = null;
                  // The external filter's parameter is reused when there is one, so the built body
                  // and the external body refer to the same ParameterExpression and can be joined
                  // under one lambda. Otherwise a parameter cached on the query is used, created
                  // once on first need.
                  var parameter = __1510851633 != null 
                                     ? __1510851633.Parameters[0]
                                     : _1860837233 != null 
                                        ? _1860837233 
                                        : _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                  // The builder yields both an expression form for IQueryable results and a
                  // delegate form for in-memory results; either may come back null when there is
                  // nothing to filter.
                  _147161953(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);
                  if (!succeeded) return null;
              
              // If both filters exist, the expressions are joined with AndAlso and a delegate
              // calls both with short-circuit. For example, a built filter that keeps 10 of 100
              // items and an external filter that keeps 50 give only the items passing both. If
              // only the external filter exists, it is used on its own.
              if (__1510851633 != null) // if (Source has external filter - With AND)
              {
                if (filterExpression != null)
                {
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(
                               Expression.AndAlso(filterExpression.Body, __1510851633.Body),
                               parameter);
                  combinedFunc = d => filterFunc(d) && 
                                      __1488656347(d);
                }
                else
                {
                filterExpression = __1510851633;
                filterFunc = __1488656347;
                }
              }

              if (filterExpression != null) // if (Soure has filtering)
              {
                // The query form gets the expression; in-memory sequences get the combined
                // delegate when one was made, else the single filter delegate. Where keeps the
                // order set above.
                if (result is IQueryable<ItemType>)
                  result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpression);
                else
                  result = result.Where(combinedFunc == null ? filterFunc : combinedFunc);
              }
              return result;
            }

            #endregion
        }

        /// <summary>
        /// Same pipeline as StringKeyQuery, but sorted on __446967716 of the entry.
        /// </summary>
        public class LongKeyQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry 
        {
            #region Methods

            protected string[] FilterNames = null;

            public LongKeyQuery(string[] filterNames) 
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // Like the other clones, this shares FilterNames with the original and copies
                // __1768156952.
                var query = new LongKeyQuery<ItemType>(FilterNames) { __1768156952 = __1768156952 };
                return query;
            }

            public override System.Collections.Generic.IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
              IEnumerable<ItemType> result;
          
              succeeded = true;

              // The flag sets the sort direction and is passed again to Append below, so both stay
              // in step.
              if (QueryContext._566407612) // SortByMethod1
              {
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderBy(d => ((IFileEntry)(d as FileRecord7)).__446967716);
                }
                else
                result = Source
                                       .OrderBy(d => ((IFileEntry)(d as FileRecord7)).__446967716);
              }
              else // SortByMethod2
              {
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).__446967716);
                }
                else
                result = Source
                                       .OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).__446967716);
              }

              // An optional context step may rewrite result; its failure makes Execute return
              // null.
              if (QueryContext._909329986 != null)
              {
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                if (!succeeded)  return null;
              }

                  // Matching nodes are appended unless a node's flag, the flag on its _426120368,
                  // or a name match in the exclusion list skips them.
                  if (FilterNames != null && FilterNames.Length > 0)
                  {
              // Where contain
                    foreach (var node in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
                    {
                      if (node._213761316) continue;
                      if (node._426120368 != null && node._426120368._213761316) continue;
                      var isExcluded = false;
                      foreach(var excluded in QueryContext.__1125584296)
                      {
                        if(excluded.Name == node.Name) 
                        {
                          isExcluded = true;
                          break;
                        }
                      }
                      if (isExcluded) continue;
                  
                      node._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
                    if (!succeeded) return null;
                    }
                  }
                  Expression<Func<ItemType, bool>> filterExpression = null;
                  Func<ItemType, bool> filterFunc = null;
                  Func<ItemType, bool> combinedFunc = null;
                  // A shared ParameterExpression lets the built filter and the external filter be
                  // joined under one lambda; the fallback is created once and cached.
                  var parameter = __1510851633 != null 
                                     ? __1510851633.Parameters[0]
                                     : _1860837233 != null 
                                        ? _1860837233 
                                        : _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                  _147161953(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);
                  if (!succeeded) return null;
              
              // Both filters are ANDed in expression and delegate form, or the external one is
              // used alone.
              if (__1510851633 != null) // if (Source has external filter - With AND)
              {
                if (filterExpression != null)
                {
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(
                               Expression.AndAlso(filterExpression.Body, __1510851633.Body),
                               parameter);
                  combinedFunc = d => filterFunc(d) && 
                                      __1488656347(d);
                }
                else
                {
                filterExpression = __1510851633;
                filterFunc = __1488656347;
                }
              }

              if (filterExpression != null) // if (Soure has filtering)
              {
                // The expression is used for IQueryable results and the delegate for in-memory
                // sequences.
                if (result is IQueryable<ItemType>)
                  result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpression);
                else
                  result = result.Where(combinedFunc == null ? filterFunc : combinedFunc);
              }
              return result;
            }

            #endregion
        }

        public partial class FilteredFileQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry 
        {
            #region Methods

            /// <summary>
            /// Same pipeline as the other queries, but the sort key __411199474 is read through a
            /// cast to FileRecord31.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
              IEnumerable<ItemType> result;
          
              succeeded = true;

              // The flag sets ascending or descending order and is passed to Append so appended
              // items follow the same direction.
              if (QueryContext._566407612) // SortByMethod1
              {
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderBy(d => ((FileRecord31)(d as FileRecord7)).__411199474);
                }
                else
                result = Source
                                       .OrderBy(d => ((FileRecord31)(d as FileRecord7)).__411199474);
              }
              else // SortByMethod2
              {
                if (Source is IQueryable<ItemType>)
                {
                result = (Source as IQueryable<ItemType>).AsQueryable()
                                       .OrderByDescending(d => ((FileRecord31)(d as FileRecord7)).__411199474);
                }
                else
                result = Source
                                       .OrderByDescending(d => ((FileRecord31)(d as FileRecord7)).__411199474);
              }

              // A context step may replace result through ref; if it fails, Execute returns null.
              if (QueryContext._909329986 != null)
              {
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                if (!succeeded)  return null;
              }

                  // Nodes named in FilterNames append their results unless flagged, excluded by
                  // name, or under a flagged _426120368.
                  if (FilterNames != null && FilterNames.Length > 0)
                  {
              // Where contain
                    foreach (var node in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
                    {
                      if (node._213761316) continue;
                      if (node._426120368 != null && node._426120368._213761316) continue;
                      var isExcluded = false;
                      foreach(var excluded in QueryContext.__1125584296)
                      {
                        if(excluded.Name == node.Name) 
                        {
                          isExcluded = true;
                          break;
                        }
                      }
                      if (isExcluded) continue;
                  
                      node._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
                    if (!succeeded) return null;
                    }
                  }
                  Expression<Func<ItemType, bool>> filterExpression = null;
                  Func<ItemType, bool> filterFunc = null;
                  Func<ItemType, bool> combinedFunc = null;
                  // The external filter's parameter, or a cached one, is reused so both filter
                  // bodies share it when joined.
                  var parameter = __1510851633 != null 
                                     ? __1510851633.Parameters[0]
                                     : _1860837233 != null 
                                        ? _1860837233 
                                        : _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                  _147161953(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);
                  if (!succeeded) return null;
              
              // AND-combines the built and external filters, or falls back to the external filter
              // alone.
              if (__1510851633 != null) // if (Source has external filter - With AND)
              {
                if (filterExpression != null)
                {
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(
                               Expression.AndAlso(filterExpression.Body, __1510851633.Body),
                               parameter);
                  combinedFunc = d => filterFunc(d) && 
                                      __1488656347(d);
                }
                else
                {
                filterExpression = __1510851633;
                filterFunc = __1488656347;
                }
              }

              // The expression filter goes to IQueryable results; in-memory results use the
              // combined delegate if present.
              if (filterExpression != null) // if (Soure has filtering)
              {
                if (result is IQueryable<ItemType>)
                  result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpression);
                else
                  result = result.Where(combinedFunc == null ? filterFunc : combinedFunc);
              }
              return result;
            }

            #endregion
        }
    }
}
