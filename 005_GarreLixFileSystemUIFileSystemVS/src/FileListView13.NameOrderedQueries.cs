/*
 * Orders and filters a sequence of file entries for the view. Three query classes share one Apply
 * pipeline and differ only in the key used for the first sort. NameOrderedQuery uses a string read
 * through IFileEntry, NameQuery a Boolean? read through FileEntry4, and CategoryOrderedQuery a
 * string read through FileRecord31. The pipeline runs in a fixed order. First comes the primary
 * sort, whose direction is set by QueryContext.Ascending. Next the QueryContext sort field chains
 * its ordering onto the result, then each named data field not already in the hull fields appends
 * its own. Last comes a filter built by PrepareSearchExpressions and joined with
 * ResultantSearchExpression. Any step that reports false through the out flag makes Apply return
 * null. DefaultOrderedQuery only stores its selected names and clones itself.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.Animation;
    using System.Linq.Expressions;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    public partial class FileListView13 : System.Windows.DependencyObject, IPagedDocument
    {
                /// <summary>
                /// Sorts first by the string key __390303800. fieldNames both limits which data
                /// fields add extra ordering and is passed to PrepareSearchExpressions.
                /// </summary>
                public class NameOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
                {
                    /// <summary>
                    /// A null or empty array skips the extra-ordering step entirely. The array is
                    /// kept as given, not copied.
                    /// </summary>
                    protected string[] fieldNames = null;
                    public NameOrderedQuery(string[] fieldNames) { this.fieldNames = fieldNames; }

                    /// <summary>
                    /// The clone shares the same fieldNames array and copies ParameterExpr.
                    /// Anything else, such as Source or QueryContext, is not set by this method.
                    /// </summary>
                    public override IQueryCopy Clone() { return new FileListView13.NameOrderedQuery<ItemType>(fieldNames) { ParameterExpr = ParameterExpr }; }

                    public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry PreComputedResultantScope, out Boolean __passableAfterPostSearchingOperationToParentLevel)
                    {
                        // Starts as true, so a run in which no step fails returns the sorted and
                        // filtered sequence.
                        __passableAfterPostSearchingOperationToParentLevel = true;
                        System.Collections.Generic.IEnumerable<ItemType> _altered;
                        {
                            // The ascending and descending branches are identical except for
                            // OrderBy versus OrderByDescending.
                            if(QueryContext.Ascending)
                            {
                                // An IQueryable source gets an expression tree rather than a
                                // compiled delegate, so its query provider can translate the key
                                // selector instead of running it in memory.
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    // This builds the lambda d => (d as FileEntry4).__390303800.
                                    // The getter is found by reflection on IFileEntry as a
                                    // parameterless instance method, and Expression.Property
                                    // accepts that accessor MethodInfo to form the property
                                    // access.
                                    _altered = _alteredOnSource.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderBy(_altEntity => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__390303800);
                            } else {
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    _altered = _alteredOnSource.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderByDescending(_altEntity => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__390303800);
                            }
                        }
                        {
                            // The appender receives the sequence by ref and may replace it with a
                            // further-ordered one. If it reports false, Apply gives up and returns
                            // null before any field appends or filtering.
                            if(QueryContext.SortField != null) { QueryContext.SortField.Appender.AppendChained(ref _altered, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                        }
                        {
                            if(fieldNames != null && fieldNames.Length > 0)
                            {
                                // This Where runs lazily and keeps DataFields order. A field is
                                // selected when its name appears anywhere in fieldNames.
                                System.Collections.Generic.IEnumerable<FileNode> _toRefractoredDisplayFields = QueryContext.DataFields.Where(_field => fieldNames.Contains(_field.Name));
                                FileNode[] _hullDataFields = QueryContext.HullFields;
                                foreach (FileNode _dataField in _toRefractoredDisplayFields)
                                {
                                    // Fields marked GeneratedDistinctly, or whose parent is, never
                                    // add ordering here.
                                    if(_dataField.GeneratedDistinctly || (_dataField.ParentField != null && _dataField.ParentField.GeneratedDistinctly)) continue;
                                    {
                                        bool _alreadyPresentInHullFields = false;
                                        // A linear scan by name. With fieldNames {"A","B"} and a
                                        // hull field named "B", only A's appender runs.
                                        foreach(FileNode _hullField in _hullDataFields)
                                        {
                                            if(_hullField.Name == _dataField.Name) { _alreadyPresentInHullFields = true; break; }
                                        }

                                        // Each appender gets the current sequence by ref, so
                                        // orderings stack in DataFields order. The first one that
                                        // reports false ends Apply with null.
                                        if(!_alreadyPresentInHullFields) { AppendResult _appendResult; _dataField.Appender.Append(ref _altered, QueryContext.Ascending, out _appendResult, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                                    }
                                }
                            }
                        }
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, Boolean>> __enquiryPostComputationalConjunctedSearchPredicateXExpression = null;
                            System.Func<ItemType, Boolean> __postSearchingLacksConjunctingPredicateXExp = null;
                            System.Func<ItemType, Boolean> __conjunctedPostSearchingPredicate = null;
                            System.Linq.Expressions.ParameterExpression __passingPostSearchingParameterX;
                            // Reusing the parameter of ResultantSearchExpression keeps one
                            // parameter across both predicates, which the AndAlso join below
                            // needs. Otherwise a parameter is created once and cached in
                            // this.Parameter for later calls.
                            if(ResultantSearchExpression != null) __passingPostSearchingParameterX = ResultantSearchExpression.Parameters[0]; else __passingPostSearchingParameterX = this.Parameter ?? (this.Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                            // PrepareSearchExpressions produces the scope-based predicate both as
                            // an expression and as a delegate. It may leave them null or set the
                            // flag false, which ends Apply with null.
                            PrepareSearchExpressions(PreComputedResultantScope, fieldNames, __passingPostSearchingParameterX, out __enquiryPostComputationalConjunctedSearchPredicateXExpression, out __postSearchingLacksConjunctingPredicateXExp, out  __passableAfterPostSearchingOperationToParentLevel);
                            if(!__passableAfterPostSearchingOperationToParentLevel) return null;
                            {
                                if(ResultantSearchExpression != null)
                                {
                                    // If both predicates exist, they are joined into one. If only
                                    // the resultant search exists, it is used alone, both as
                                    // expression and as function.
                                    if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null)
                                    {
                                        // The two bodies are joined with AndAlso, and the result
                                        // is wrapped in a new lambda over the shared parameter.
                                        System.Linq.Expressions.BinaryExpression __andAlsopairedLogicalExpressionBody = System.Linq.Expressions.Expression.AndAlso(__enquiryPostComputationalConjunctedSearchPredicateXExpression.Body, ResultantSearchExpression.Body);
                                        __enquiryPostComputationalConjunctedSearchPredicateXExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, Boolean>>(__andAlsopairedLogicalExpressionBody, new System.Linq.Expressions.ParameterExpression[] { __passingPostSearchingParameterX });
                                        // The delegate form mirrors the expression with
                                        // short-circuiting. If the prepared predicate returns
                                        // false for an item, ResultantSearchFunction is not called
                                        // for it.
                                        __conjunctedPostSearchingPredicate = (d) => { return __postSearchingLacksConjunctingPredicateXExp(d) && ResultantSearchFunction(d); };
                                    } else { __enquiryPostComputationalConjunctedSearchPredicateXExpression = ResultantSearchExpression; __postSearchingLacksConjunctingPredicateXExp = ResultantSearchFunction; }
                                }
                                // The kind of sequence picks the filter form. An IQueryable gets
                                // the expression. Anything else gets the joined delegate, or the
                                // single delegate if there was nothing to join. When no expression
                                // exists at all, no filter is applied.
                                if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null) { if(_altered is IQueryable<ItemType>) _altered = (_altered as IQueryable<ItemType>).Where(__enquiryPostComputationalConjunctedSearchPredicateXExpression); else _altered = _altered.Where(__conjunctedPostSearchingPredicate ?? __postSearchingLacksConjunctingPredicateXExp); }
                            }
                            // The LINQ operators applied in this method are deferred, so sorting
                            // and filtering happen when the caller enumerates the result.
                            return _altered;
                        }
                    }
                }

                /// <summary>
                /// Same pipeline as NameOrderedQuery, but the first sort uses the nullable Boolean
                /// key __528715903.
                /// </summary>
                public class NameQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
                {
                    /// <summary>
                    /// Null or empty skips the extra-ordering step and is also passed to
                    /// PrepareSearchExpressions.
                    /// </summary>
                    protected string[] fieldNames = null;
                    public NameQuery(string[] fieldNames) { this.fieldNames = fieldNames; }

                    /// <summary>
                    /// Shares fieldNames with the original and copies only ParameterExpr.
                    /// </summary>
                    public override IQueryCopy Clone() { return new FileListView13.NameQuery<ItemType>(fieldNames) { ParameterExpr = ParameterExpr }; }

                    public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry PreComputedResultantScope, out Boolean __passableAfterPostSearchingOperationToParentLevel)
                    {
                        // Stays true unless a later step reports failure.
                        __passableAfterPostSearchingOperationToParentLevel = true;
                        System.Collections.Generic.IEnumerable<ItemType> _altered;
                        {
                            if(QueryContext.Ascending)
                            {
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    // The key type here is Boolean?, and the getter is looked up
                                    // on FileEntry4 itself rather than on IFileEntry.
                                    _altered = _alteredOnSource.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, Boolean?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).GetMethod("get___528715903", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderBy(_altEntity => ((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).__528715903);
                            } else {
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    // Descending counterpart of the expression built above. A
                                    // queryable provider decides where null values fall.
                                    _altered = _alteredOnSource.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, Boolean?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).GetMethod("get___528715903", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderByDescending(_altEntity => ((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).__528715903);
                            }
                        }
                        {
                            // The sort field's chained ordering comes after the primary key. A
                            // false report returns null.
                            if(QueryContext.SortField != null) { QueryContext.SortField.Appender.AppendChained(ref _altered, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                        }
                        {
                            if(fieldNames != null && fieldNames.Length > 0)
                            {
                                // Selects the data fields whose names appear in fieldNames.
                                System.Collections.Generic.IEnumerable<FileNode> _toRefractoredDisplayFields = QueryContext.DataFields.Where(_field => fieldNames.Contains(_field.Name));
                                FileNode[] _hullDataFields = QueryContext.HullFields;
                                foreach (FileNode _dataField in _toRefractoredDisplayFields)
                                {
                                    // Skips fields that are, or whose parent is,
                                    // GeneratedDistinctly.
                                    if(_dataField.GeneratedDistinctly || (_dataField.ParentField != null && _dataField.ParentField.GeneratedDistinctly)) continue;
                                    {
                                        bool _alreadyPresentInHullFields = false;
                                        foreach(FileNode _hullField in _hullDataFields)
                                        {
                                            // A name match with any hull field stops that field
                                            // from appending.
                                            if(_hullField.Name == _dataField.Name) { _alreadyPresentInHullFields = true; break; }
                                        }

                                        // A failed append ends Apply with null.
                                        if(!_alreadyPresentInHullFields) { AppendResult _appendResult; _dataField.Appender.Append(ref _altered, QueryContext.Ascending, out _appendResult, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                                    }
                                }
                            }
                        }
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, Boolean>> __enquiryPostComputationalConjunctedSearchPredicateXExpression = null;
                            System.Func<ItemType, Boolean> __postSearchingLacksConjunctingPredicateXExp = null;
                            System.Func<ItemType, Boolean> __conjunctedPostSearchingPredicate = null;
                            System.Linq.Expressions.ParameterExpression __passingPostSearchingParameterX;
                            // Uses the same parameter selection as NameOrderedQuery, sharing the
                            // search expression's parameter or caching one in this.Parameter.
                            if(ResultantSearchExpression != null) __passingPostSearchingParameterX = ResultantSearchExpression.Parameters[0]; else __passingPostSearchingParameterX = this.Parameter ?? (this.Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                            // A false flag here ends Apply with null before any filter is
                            // attached.
                            PrepareSearchExpressions(PreComputedResultantScope, fieldNames, __passingPostSearchingParameterX, out __enquiryPostComputationalConjunctedSearchPredicateXExpression, out __postSearchingLacksConjunctingPredicateXExp, out  __passableAfterPostSearchingOperationToParentLevel);
                            if(!__passableAfterPostSearchingOperationToParentLevel) return null;
                            {
                                if(ResultantSearchExpression != null)
                                {
                                    if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null)
                                    {
                                        System.Linq.Expressions.BinaryExpression __andAlsopairedLogicalExpressionBody = System.Linq.Expressions.Expression.AndAlso(__enquiryPostComputationalConjunctedSearchPredicateXExpression.Body, ResultantSearchExpression.Body);
                                        __enquiryPostComputationalConjunctedSearchPredicateXExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, Boolean>>(__andAlsopairedLogicalExpressionBody, new System.Linq.Expressions.ParameterExpression[] { __passingPostSearchingParameterX });
                                        // The joined delegate evaluates the prepared predicate
                                        // first and skips ResultantSearchFunction when it fails.
                                        __conjunctedPostSearchingPredicate = (d) => { return __postSearchingLacksConjunctingPredicateXExp(d) && ResultantSearchFunction(d); };
                                    } else { __enquiryPostComputationalConjunctedSearchPredicateXExpression = ResultantSearchExpression; __postSearchingLacksConjunctingPredicateXExp = ResultantSearchFunction; }
                                }
                                // Queryable sequences are filtered by expression and all others by
                                // delegate. With no predicate at all, the sorted sequence is
                                // returned unfiltered.
                                if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null) { if(_altered is IQueryable<ItemType>) _altered = (_altered as IQueryable<ItemType>).Where(__enquiryPostComputationalConjunctedSearchPredicateXExpression); else _altered = _altered.Where(__conjunctedPostSearchingPredicate ?? __postSearchingLacksConjunctingPredicateXExp); }
                            }
                            return _altered;
                        }
                    }
                }

                /// <summary>
                /// Same pipeline, with the first sort on the string key __411199474.
                /// </summary>
                public class CategoryOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
                {
                    protected string[] fieldNames = null;
                    /// <summary>
                    /// Null or empty names skip field appends.
                    /// </summary>
                    public CategoryOrderedQuery(string[] fieldNames) { this.fieldNames = fieldNames; }

                    /// <summary>
                    /// The clone shares fieldNames and copies ParameterExpr.
                    /// </summary>
                    public override IQueryCopy Clone() { return new FileListView13.CategoryOrderedQuery<ItemType>(fieldNames) { ParameterExpr = ParameterExpr }; }

                    public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry PreComputedResultantScope, out Boolean __passableAfterPostSearchingOperationToParentLevel)
                    {
                        __passableAfterPostSearchingOperationToParentLevel = true;
                        System.Collections.Generic.IEnumerable<ItemType> _altered;
                        {
                            if(QueryContext.Ascending)
                            {
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    // The item is converted with TypeAs to FileEntry4, but the
                                    // getter is taken from FileRecord31. The built lambda
                                    // therefore reads the FileRecord31 key through that converted
                                    // value.
                                    _altered = _alteredOnSource.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31).GetMethod("get___411199474", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderBy(_altEntity => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__411199474);
                            } else {
                                if(Source is IQueryable<ItemType>)
                                {
                                    IQueryable<ItemType> _alteredOnSource = (Source as IQueryable<ItemType>).AsQueryable();
                                    System.Linq.Expressions.ParameterExpression _dx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                    _altered = _alteredOnSource.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(_dx, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31).GetMethod("get___411199474", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{ }, null)), new System.Linq.Expressions.ParameterExpression[] { _dx }));
                                } else _altered = Source.OrderByDescending(_altEntity => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)((object)_altEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__411199474);
                            }
                        }
                        {
                            // Secondary ordering comes from the QueryContext sort field when one
                            // is set.
                            if(QueryContext.SortField != null) { QueryContext.SortField.Appender.AppendChained(ref _altered, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                        }
                        {
                            if(fieldNames != null && fieldNames.Length > 0)
                            {
                                System.Collections.Generic.IEnumerable<FileNode> _toRefractoredDisplayFields = QueryContext.DataFields.Where(_field => fieldNames.Contains(_field.Name));
                                FileNode[] _hullDataFields = QueryContext.HullFields;
                                foreach (FileNode _dataField in _toRefractoredDisplayFields)
                                {
                                    if(_dataField.GeneratedDistinctly || (_dataField.ParentField != null && _dataField.ParentField.GeneratedDistinctly)) continue;
                                    {
                                        bool _alreadyPresentInHullFields = false;
                                        foreach(FileNode _hullField in _hullDataFields)
                                        {
                                            if(_hullField.Name == _dataField.Name) { _alreadyPresentInHullFields = true; break; }
                                        }

                                        // The remaining named fields append their orderings in
                                        // turn, and any failure returns null.
                                        if(!_alreadyPresentInHullFields) { AppendResult _appendResult; _dataField.Appender.Append(ref _altered, QueryContext.Ascending, out _appendResult, out __passableAfterPostSearchingOperationToParentLevel); if(!__passableAfterPostSearchingOperationToParentLevel) return null; }
                                    }
                                }
                            }
                        }
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, Boolean>> __enquiryPostComputationalConjunctedSearchPredicateXExpression = null;
                            System.Func<ItemType, Boolean> __postSearchingLacksConjunctingPredicateXExp = null;
                            System.Func<ItemType, Boolean> __conjunctedPostSearchingPredicate = null;
                            System.Linq.Expressions.ParameterExpression __passingPostSearchingParameterX;
                            // The parameter comes from the resultant search expression when
                            // present, or is cached in this.Parameter.
                            if(ResultantSearchExpression != null) __passingPostSearchingParameterX = ResultantSearchExpression.Parameters[0]; else __passingPostSearchingParameterX = this.Parameter ?? (this.Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                            PrepareSearchExpressions(PreComputedResultantScope, fieldNames, __passingPostSearchingParameterX, out __enquiryPostComputationalConjunctedSearchPredicateXExpression, out __postSearchingLacksConjunctingPredicateXExp, out  __passableAfterPostSearchingOperationToParentLevel);
                            if(!__passableAfterPostSearchingOperationToParentLevel) return null;
                            {
                                if(ResultantSearchExpression != null)
                                {
                                    if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null)
                                    {
                                        System.Linq.Expressions.BinaryExpression __andAlsopairedLogicalExpressionBody = System.Linq.Expressions.Expression.AndAlso(__enquiryPostComputationalConjunctedSearchPredicateXExpression.Body, ResultantSearchExpression.Body);
                                        __enquiryPostComputationalConjunctedSearchPredicateXExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, Boolean>>(__andAlsopairedLogicalExpressionBody, new System.Linq.Expressions.ParameterExpression[] { __passingPostSearchingParameterX });
                                        // Short-circuits the same way as the other two classes.
                                        __conjunctedPostSearchingPredicate = (d) => { return __postSearchingLacksConjunctingPredicateXExp(d) && ResultantSearchFunction(d); };
                                    } else { __enquiryPostComputationalConjunctedSearchPredicateXExpression = ResultantSearchExpression; __postSearchingLacksConjunctingPredicateXExp = ResultantSearchFunction; }
                                }
                                // The filter form follows the sequence kind, and nothing is
                                // filtered when no predicate exists.
                                if(__enquiryPostComputationalConjunctedSearchPredicateXExpression != null) { if(_altered is IQueryable<ItemType>) _altered = (_altered as IQueryable<ItemType>).Where(__enquiryPostComputationalConjunctedSearchPredicateXExpression); else _altered = _altered.Where(__conjunctedPostSearchingPredicate ?? __postSearchingLacksConjunctingPredicateXExp); }
                            }
                            // The result is returned deferred, as in the other two classes.
                            return _altered;
                        }
                    }
                }

                public partial class DefaultOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
                {
                    /// <summary>
                    /// Names stored as given and handed on unchanged by Clone.
                    /// </summary>
                    protected string[] SelectedNames = null;
                    public DefaultOrderedQuery(string[] selectedNames) { this.SelectedNames = selectedNames; }

                    /// <summary>
                    /// The clone shares SelectedNames and copies ParameterExpr.
                    /// </summary>
                    public override IQueryCopy Clone() { return new FileListView13.DefaultOrderedQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr }; }
                }
    }
}
