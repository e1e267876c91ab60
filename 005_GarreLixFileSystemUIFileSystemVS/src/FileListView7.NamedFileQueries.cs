/*
 * Turns a source sequence of file entries into an ordered, filtered sequence through query classes
 * nested in FileListView7. Each Enumerate orders Source by one entry flag (primary, secondary or
 * tertiary), in the direction given by QueryContext.SortAscending. It then lets the context's
 * current sort node refine that order and appends sorters for the named sort nodes that are not
 * yet applied. Last, it filters with the predicate from BuildPredicate, joined with any
 * FilterExpression. IQueryable inputs keep expression trees and other sequences use delegates; a
 * failed step makes Enumerate return null with succeeded false.
 */
#pragma warning disable 109

using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Linq;

using Windows = System.Windows;
using Controls = System.Windows.Controls;
using Documents = System.Windows.Documents;
using Navigation = System.Windows.Navigation;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{    
    public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class NamedFileQueryByPrimary<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Produces the ordered, filtered sequence for the given entry. succeeded starts true
            /// and becomes false only through a sorter or BuildPredicate; at that point the method
            /// returns null at once rather than a partly built sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {
                succeeded = true;
                
                System.Collections.Generic.IEnumerable<ItemType> result;
                // The flag ordering is the base order, so the current sort node and the appended
                // sorters refine it and do not replace it.
                if (QueryContext.SortAscending)
                {
                     // An IQueryable source goes through Queryable.OrderBy, so the key lambda
                     // stays an expression tree that a query provider can translate. Any other
                     // sequence uses Enumerable.OrderBy with a compiled delegate; both stay
                     // deferred.
                     if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
                     else
                         result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
                }
                else
                {
                    if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
                    else
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
                };

                // The current sort node's sorter gets the sequence by ref and may swap in a new
                // one. If it reports failure, the whole query stops with null.
                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }
                

                // Extra sorters are appended only when names were supplied; a null or empty name
                // array skips this whole block.
                if (FileNames != null && FileNames.Length > 0)
                {
                    #region 
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    // Lazy Where over SortNodes, so the append order follows SortNodes and not
                    // FileNames. For example, names {"Size","Date"} against SortNodes [Date, Name,
                    // Size] append Date first, then Size.
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = sortNodes.Where(d => FileNames.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in selectedNodes)
                    {
                        // A disabled node is skipped, and so is a node whose immediate parent is
                        // disabled. Only the direct parent is checked, not higher ancestors.
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;

                        AppendResult appendResult;
                        bool found = false;
                        // Linear scan by name, so a node already in AppliedSortNodes is not
                        // appended a second time. appliedNodes is read once before the loop, and
                        // nodes appended in this loop are not added to it.
                        foreach (FileNode appliedNode in appliedNodes)
                            if (appliedNode.Name == node.Name) { found = true; break; }
                        if (!found)
                        {
                            // The appended sorter uses the same direction as the base order.
                            // appendResult is received but not read afterwards.
                            node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                    #endregion

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                // The predicate must be built on the same ParameterExpression that
                // FilterExpression uses. That is what lets the two bodies be joined under one
                // lambda below. Without a filter, a parameter named "d" is created once and cached
                // in the parameter field.
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                // BuildPredicate returns both an expression tree and a compiled delegate for the
                // same test, one for each of the two filtering paths below.
                BuildPredicate(entry, FileNames, lambdaParameter, out expression, out predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // Both bodies share lambdaParameter, so AndAlso gives one valid lambda for
                        // IQueryable. The delegate path gets a matching combined delegate that
                        // calls predicate first and FilterPredicate only when that passes.
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), lambdaParameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // When BuildPredicate yields no expression, the external filter is used
                        // alone in both its tree and delegate forms.
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // With neither a built expression nor a FilterExpression, no Where is added and
                // every ordered item is returned.
                if (expression != null)
                {
                    // The check is on result, not Source, because a sorter may have replaced the
                    // sequence above. The queryable path then uses the tree and the other path
                    // uses combined when set, otherwise predicate.
                    if (result as System.Linq.IQueryable<ItemType>!=null)
                        result = ((System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                         result = System.Linq.Enumerable.Where<ItemType>(result, combined != null ? combined : predicate);
                }
                // The LINQ operators added in this method are deferred, so sorting and filtering
                // take effect when the caller enumerates the result.
                return result;
            }
        }
        /// <summary>
        /// Runs the same pipeline as the primary query, but the base order comes from SecondaryFlag
        /// and the names come from NameFilter.
        /// </summary>
        public class NamedFileQueryBySecondary<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names that pick which sort nodes are appended and that are passed to BuildPredicate.
            /// A null or empty array skips the appending step.
            /// </summary>
            protected string[] NameFilter = null;
            
            public NamedFileQueryBySecondary(string[] names)
            {
                // Stores the array reference as given, so later changes to that array by the
                // caller are seen by this query.
                NameFilter = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares the same NameFilter array. Of the other members, the
                // initializer carries over only ParameterExpr.
                return new NamedFileQueryBySecondary<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Same steps and failure rules as the primary Enumerate: flag order, current sorter,
            /// appended named sorters, then the filter. Any failure returns null.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {

                succeeded = true;

                System.Collections.Generic.IEnumerable<ItemType> result;
                // The base order key is SecondaryFlag, read through the FileEntry3 cast, ascending
                // or descending according to the context.
                if (QueryContext.SortAscending)
                {
                     if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
                     else
                         result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
                }
                else
                {
                    if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
                    else
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
                };

                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }

                // Appends sorters only for nodes named in NameFilter, in SortNodes order, skipping
                // disabled ones and those already applied.
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    #region 
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = sortNodes.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in selectedNodes)
                    {
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;

                        AppendResult appendResult;
                        bool found = false;
                        foreach (FileNode appliedNode in appliedNodes)
                            if (appliedNode.Name == node.Name) { found = true; break; }
                        if (!found)
                        {
                            node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                    #endregion

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                // Reuses FilterExpression's parameter when one exists, so the two lambda bodies
                // can be joined below.
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                BuildPredicate(entry, NameFilter, lambdaParameter, out expression, out predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), lambdaParameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null)
                {
                    // Chooses the tree or the delegate according to whether the current sequence
                    // is still IQueryable.
                    if (result as System.Linq.IQueryable<ItemType>!=null)
                        result = ((System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                         result = System.Linq.Enumerable.Where<ItemType>(result, combined != null ? combined : predicate);
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline again, with TertiaryFlag as the base order key.
        /// </summary>
        public class NamedFileQueryByTertiary<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Name list for the tertiary query, with the same null and empty handling as in the
            /// secondary query.
            /// </summary>
            protected string[] NameFilter = null;
            
            public NamedFileQueryByTertiary(string[] names)
            {
                NameFilter = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares the name array and takes ParameterExpr through the initializer.
                return new NamedFileQueryByTertiary<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Orders by TertiaryFlag and then follows the same refine, append and filter sequence.
            /// A failed step returns null with succeeded false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {

                succeeded = true;

                System.Collections.Generic.IEnumerable<ItemType> result;
                if (QueryContext.SortAscending)
                {
                     if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).TertiaryFlag);
                     else
                         result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).TertiaryFlag);
                }
                else
                {
                    if (Source as System.Linq.IQueryable<ItemType>!=null)
                         result = ((System.Linq.IQueryable<ItemType>)Source).OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).TertiaryFlag);
                    else
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).TertiaryFlag);
                };

                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }

                // Named sorters are appended only for enabled nodes, not under a disabled direct
                // parent, and not already applied.
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    #region 
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = sortNodes.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in selectedNodes)
                    {
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;

                        AppendResult appendResult;
                        bool found = false;
                        foreach (FileNode appliedNode in appliedNodes)
                            if (appliedNode.Name == node.Name) { found = true; break; }
                        if (!found)
                        {
                            node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                    #endregion

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else
                {
                    // The cached parameter is created on first use and reused on later calls while
                    // no FilterExpression is set.
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                BuildPredicate(entry, NameFilter, lambdaParameter, out expression, out predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), lambdaParameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // No filter is added when both the built expression and FilterExpression are
                // absent.
                if (expression != null)
                {
                    if (result as System.Linq.IQueryable<ItemType>!=null)
                        result = ((System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                         result = System.Linq.Enumerable.Where<ItemType>(result, combined != null ? combined : predicate);
                }
                return result;
            }
        }
        public partial class NamedFileQueryPlain<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Name list for the plain query, stored by reference through the constructor.
            /// </summary>
            protected string[] NameFilter = null;
            
            public NamedFileQueryPlain(string[] names)
            {
                NameFilter = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares NameFilter and copies ParameterExpr, as the secondary and
                // tertiary clones do.
                return new NamedFileQueryPlain<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
        }
    }    
}
