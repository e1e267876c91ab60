/*
 * Builds the ordered and filtered item sequences for FileListView8's query objects. Each
 * ApplyQuery sorts Source by one key (the folder flag, the item name or the item date) in the
 * direction QueryContext.IsAscending gives. It then lets the partition column chain narrow the
 * sequence, appends the writable field columns the query names, and finally filters with the
 * predicate from BuildPredicate, joined with any FilterExpression. Each stage keeps the IQueryable
 * form when Source has it, so a provider can translate the whole chain; otherwise it uses
 * in-memory delegates. A stage that reports IsFiltered false ends the pipeline with a null result.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView8 : System.Windows.DependencyObject, IPagedDocument
    {
        #region "Flag"
        public partial class FlagSortQuery<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region "Query"
            /// <summary>
            /// Returns null whenever a stage sets IsFiltered to false, so callers must check the
            /// flag or the null before enumerating.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry root, out bool IsFiltered)
            {
                System.Collections.Generic.IEnumerable<ItemType> ret_ = null;
                // Starts true so the early returns below fire only when a stage reports false;
                // BuildPredicate sets the final value on the normal path.
                IsFiltered = true;
                #region "Sort_Final"
                // The key is a bool, and false orders before true: ascending lists files before
                // folders, descending lists folders first.
                if (QueryContext.IsAscending)
                {
                    // Going through AsQueryable keeps the sort as an expression tree a provider
                    // can translate, instead of running it in memory.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        ret_ = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).IsFolder);
                    else
                        ret_ = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).IsFolder);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        ret_ = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).IsFolder);
                    else
                        ret_ = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).IsFolder);
                }
                #region "Partition"
                // ApplyChain takes the sorted sequence by ref and may replace it; its IsFiltered
                // result decides whether the pipeline goes on.
                if (QueryContext.PartitionNode != null)
                {
                    QueryContext.PartitionNode.Column.ApplyChain<ItemType>(ref ret_, out IsFiltered);
                    if (!IsFiltered) return null;
                }
                #endregion
                #region "DataSet"
                // A null or empty name list skips column appending entirely; the filter stage
                // still runs.
                if (fileNames != null && fileNames.Length > 0)
                {
                    // Contains on a string array uses default string equality, so field names must
                    // match exactly, including case.
                    var src_fieldinfo = QueryContext.FieldInfos.Where(d => fileNames.Contains(d.Name));
                    var existing_fields = QueryContext.UpdatedFields;
                    foreach (var fi in src_fieldinfo)
                    {
                        // A field is skipped when it is read-only itself or when its table field
                        // is read-only.
                        if (fi.IsReadOnly || (fi.TableField != null && fi.TableField.IsReadOnly)) continue;
                        var already_exists = false;
                        // Linear scan by name, so fields already in UpdatedFields are not appended
                        // twice. Example: for names {"Size","Type"} where UpdatedFields already
                        // holds Type, only Size is appended.
                        foreach (var ef in existing_fields)
                        {
                            if (ef.Name == fi.Name)
                            {
                                already_exists = true;
                                break;
                            }
                        }
                        if (already_exists) continue;
                        AppendResult appresult;
                        // Append also receives the sort direction and may rewrite ret_ by ref; the
                        // AppendResult it gives back is not used afterwards.
                        fi.Column.Append<ItemType>(ref ret_, QueryContext.IsAscending, out appresult, out IsFiltered);
                        if (!IsFiltered)
                        {
                            return null;
                        }
                    }
                }
                #endregion
                #region "Where"
                // ret_where_ is the expression form for IQueryable sources, ret_where_func_ is the
                // delegate form, and ret_where_both_ is set only when both predicates must be
                // joined in memory.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> ret_where_ = null;
                System.Func<ItemType, bool> ret_where_func_ = null;
                System.Func<ItemType, bool> ret_where_both_ = null;
                System.Linq.Expressions.ParameterExpression ret_where_prmExp = null;
                // Reusing FilterExpression's own parameter lets BuildPredicate build a body over
                // the same ParameterExpression, so the two bodies can be joined with AndAlso below
                // without rebinding.
                if (FilterExpression != null)
                    ret_where_prmExp = FilterExpression.Parameters[0];
                else
                {
                    // Created once and cached on the instance, so repeated calls build predicates
                    // over one shared parameter named d.
                    if (_ret_where_prmExp_ == null)
                        _ret_where_prmExp_ = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    ret_where_prmExp = _ret_where_prmExp_;
                }
                // BuildPredicate may leave ret_where_ null, meaning no name-based condition; a
                // false IsFiltered aborts like the earlier stages.
                this.BuildPredicate(root, fileNames, ret_where_prmExp, out ret_where_, out ret_where_func_, out IsFiltered);
                if (!IsFiltered) return null;
                {
                    if (FilterExpression != null)
                    {
                        if (ret_where_ != null)
                        {
                            // Joining the bodies keeps one lambda, so a provider sees a single
                            // Where whose condition requires both parts.
                            System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(ret_where_.Body, FilterExpression.Body);
                            ret_where_ = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, ret_where_prmExp);
                            // Delegate counterpart of the joined expression for in-memory
                            // sequences; FilterFunc is called only when ret_where_func_ returns
                            // true.
                            ret_where_both_ = d => ret_where_func_(d) && FilterFunc(d);
                        }
                        else { ret_where_ = FilterExpression; ret_where_func_ = FilterFunc; }
                    }
                    // When neither BuildPredicate nor FilterExpression yields a predicate, the
                    // sorted sequence is returned without a Where.
                    if (ret_where_ != null)
                    {
                        // Checks ret_ rather than Source because the partition and append stages
                        // may have replaced the sequence.
                        if (ret_ is System.Linq.IQueryable<ItemType>)
                            ret_ = ret_.AsQueryable().Where(ret_where_);
                        else
                            ret_ = ret_.Where(ret_where_both_ != null ? ret_where_both_ : ret_where_func_);
                    }
                }
                #endregion
                #endregion
                // The result is still deferred; no sorting or filtering has run until the caller
                // enumerates it.
                return ret_;
            }
            #endregion
        }
        #endregion
        #region "Path"
        /// <summary>
        /// Query that orders entries by item name and restricts them with the names given at
        /// construction.
        /// </summary>
        public class FileIdPathQuery<T> : FileListView8.FileQueryBase<T> where T : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names that choose which fields get appended and that feed BuildPredicate.
            /// </summary>
            protected string[] selectedNames = null;
            #region "Constructor"
            /// <summary>
            /// The array is stored by reference, so later changes to it by the caller show up in
            /// this query.
            /// </summary>
            public FileIdPathQuery(string[] names)
            {
                selectedNames = names;
            }
            #endregion
            /// <summary>
            /// The clone shares the same names array and carries over ParameterExpr, so predicates
            /// built from it can use the same parameter.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileIdPathQuery<T>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            #region "Query"
            /// <summary>
            /// Same pipeline as the folder-flag sort but keyed on ItemName; a null result again
            /// means a stage returned IsFiltered false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<T> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry root, out bool IsFiltered)
            {
                System.Collections.Generic.IEnumerable<T> ret_ = null;
                IsFiltered = true;
                #region "Sort_Final"
                // With the default string comparer, ascending puts A before B and descending
                // reverses it.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<T>)
                        ret_ = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemName);
                    else
                        ret_ = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemName);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<T>)
                        ret_ = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemName);
                    else
                        ret_ = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemName);
                }
                #region "Partition"
                // The partition stage runs after sorting, so the chain always receives an ordered
                // sequence.
                if (QueryContext.PartitionNode != null)
                {
                    QueryContext.PartitionNode.Column.ApplyChain<T>(ref ret_, out IsFiltered);
                    if (!IsFiltered) return null;
                }
                #endregion
                #region "DataSet"
                // selectedNames drives both the column appending here and the predicate built
                // further down.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var src_fieldinfo = QueryContext.FieldInfos.Where(d => selectedNames.Contains(d.Name));
                    var existing_fields = QueryContext.UpdatedFields;
                    foreach (var fi in src_fieldinfo)
                    {
                        if (fi.IsReadOnly || (fi.TableField != null && fi.TableField.IsReadOnly)) continue;
                        var already_exists = false;
                        foreach (var ef in existing_fields)
                        {
                            if (ef.Name == fi.Name)
                            {
                                already_exists = true;
                                break;
                            }
                        }
                        if (already_exists) continue;
                        AppendResult appresult;
                        // Each appended column may replace ret_ by ref; the first one that reports
                        // IsFiltered false makes the whole query return null.
                        fi.Column.Append<T>(ref ret_, QueryContext.IsAscending, out appresult, out IsFiltered);
                        if (!IsFiltered)
                        {
                            return null;
                        }
                    }
                }
                #endregion
                #region "Where"
                System.Linq.Expressions.Expression<System.Func<T, bool>> ret_where_ = null;
                System.Func<T, bool> ret_where_func_ = null;
                System.Func<T, bool> ret_where_both_ = null;
                System.Linq.Expressions.ParameterExpression ret_where_prmExp = null;
                // The parameter must come from FilterExpression when one exists; otherwise the
                // AndAlso join below would mix two different parameters.
                if (FilterExpression != null)
                    ret_where_prmExp = FilterExpression.Parameters[0];
                else
                {
                    if (_ret_where_prmExp_ == null)
                        _ret_where_prmExp_ = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                    ret_where_prmExp = _ret_where_prmExp_;
                }
                // Passing the same names here ties the filter to the fields chosen above.
                this.BuildPredicate(root, selectedNames, ret_where_prmExp, out ret_where_, out ret_where_func_, out IsFiltered);
                if (!IsFiltered) return null;
                {
                    if (FilterExpression != null)
                    {
                        if (ret_where_ != null)
                        {
                            // Both lambdas share ret_where_prmExp, which is why the bodies can be
                            // joined directly.
                            System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(ret_where_.Body, FilterExpression.Body);
                            ret_where_ = System.Linq.Expressions.Expression.Lambda<System.Func<T, bool>>(body, ret_where_prmExp);
                            ret_where_both_ = d => ret_where_func_(d) && FilterFunc(d);
                        }
                        else { ret_where_ = FilterExpression; ret_where_func_ = FilterFunc; }
                    }
                    if (ret_where_ != null)
                    {
                        // Expression form for queryable sequences; the joined delegate or the
                        // single delegate otherwise.
                        if (ret_ is System.Linq.IQueryable<T>)
                            ret_ = ret_.AsQueryable().Where(ret_where_);
                        else
                            ret_ = ret_.Where(ret_where_both_ != null ? ret_where_both_ : ret_where_func_);
                    }
                }
                #endregion
                #endregion
                // Deferred sequence; the caller's enumeration triggers the sort, chain, appends
                // and filter.
                return ret_;
            }
            #endregion
        }
        #endregion
        #region "Date"
        /// <summary>
        /// Query that orders entries by item date and otherwise runs the same partition, append and
        /// filter stages as the name query.
        /// </summary>
        public class DateSortQuery<T> : FileListView8.FileQueryBase<T> where T : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names used for column appending and for BuildPredicate, stored as given.
            /// </summary>
            protected string[] selectedNames = null;
            #region "Constructor"
            public DateSortQuery(string[] names)
            {
                selectedNames = names;
            }
            #endregion
            public override IQueryCopy Clone()
            {
                return new DateSortQuery<T>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            #region "Query"
            public override System.Collections.Generic.IEnumerable<T> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry root, out bool IsFiltered)
            {
                System.Collections.Generic.IEnumerable<T> ret_ = null;
                IsFiltered = true;
                #region "Sort_Final"
                // Ascending puts the earliest ItemDate first; descending puts the latest first.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<T>)
                        ret_ = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemDate);
                    else
                        ret_ = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemDate);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<T>)
                        ret_ = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemDate);
                    else
                        ret_ = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13)).ItemDate);
                }
                #region "Partition"
                // A partition that rejects the sequence ends the query here with null.
                if (QueryContext.PartitionNode != null)
                {
                    QueryContext.PartitionNode.Column.ApplyChain<T>(ref ret_, out IsFiltered);
                    if (!IsFiltered) return null;
                }
                #endregion
                #region "DataSet"
                // An empty array acts like null: no columns are appended.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    var src_fieldinfo = QueryContext.FieldInfos.Where(d => selectedNames.Contains(d.Name));
                    var existing_fields = QueryContext.UpdatedFields;
                    foreach (var fi in src_fieldinfo)
                    {
                        if (fi.IsReadOnly || (fi.TableField != null && fi.TableField.IsReadOnly)) continue;
                        var already_exists = false;
                        foreach (var ef in existing_fields)
                        {
                            if (ef.Name == fi.Name)
                            {
                                already_exists = true;
                                break;
                            }
                        }
                        if (already_exists) continue;
                        AppendResult appresult;
                        // Append gets the same direction as the date sort, so appended columns
                        // follow that order.
                        fi.Column.Append<T>(ref ret_, QueryContext.IsAscending, out appresult, out IsFiltered);
                        if (!IsFiltered)
                        {
                            return null;
                        }
                    }
                }
                #endregion
                #region "Where"
                System.Linq.Expressions.Expression<System.Func<T, bool>> ret_where_ = null;
                System.Func<T, bool> ret_where_func_ = null;
                System.Func<T, bool> ret_where_both_ = null;
                System.Linq.Expressions.ParameterExpression ret_where_prmExp = null;
                // Falls back to the cached parameter only when there is no FilterExpression to
                // share one with.
                if (FilterExpression != null)
                    ret_where_prmExp = FilterExpression.Parameters[0];
                else
                {
                    if (_ret_where_prmExp_ == null)
                        _ret_where_prmExp_ = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                    ret_where_prmExp = _ret_where_prmExp_;
                }
                // A false IsFiltered from predicate building aborts before any Where is attached.
                this.BuildPredicate(root, selectedNames, ret_where_prmExp, out ret_where_, out ret_where_func_, out IsFiltered);
                if (!IsFiltered) return null;
                {
                    if (FilterExpression != null)
                    {
                        if (ret_where_ != null)
                        {
                            // Joins the name-based condition and the external filter into one
                            // lambda over the shared parameter.
                            System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(ret_where_.Body, FilterExpression.Body);
                            ret_where_ = System.Linq.Expressions.Expression.Lambda<System.Func<T, bool>>(body, ret_where_prmExp);
                            ret_where_both_ = d => ret_where_func_(d) && FilterFunc(d);
                        }
                        else { ret_where_ = FilterExpression; ret_where_func_ = FilterFunc; }
                    }
                    if (ret_where_ != null)
                    {
                        // ret_where_both_ is chosen only when both predicates exist; otherwise
                        // whichever single delegate was set is used.
                        if (ret_ is System.Linq.IQueryable<T>)
                            ret_ = ret_.AsQueryable().Where(ret_where_);
                        else
                            ret_ = ret_.Where(ret_where_both_ != null ? ret_where_both_ : ret_where_func_);
                    }
                }
                #endregion
                #endregion
                // Returns the deferred, ordered and filtered sequence.
                return ret_;
            }
            #endregion
        }
        #endregion
        #region "FlagAscending"
        public partial class FlagAscendingQuery<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names given at construction, held for this query's own use.
            /// </summary>
            protected string[] nameFilter = null;
            #region "Constructor"
            /// <summary>
            /// Keeps the caller's array reference without copying it.
            /// </summary>
            public FlagAscendingQuery(string[] names)
            {
                nameFilter = names;
            }
            #endregion
            /// <summary>
            /// The new instance reuses the same name array and ParameterExpr, so both copies filter
            /// on the same names.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FlagAscendingQuery<ItemType>(nameFilter) { ParameterExpr = ParameterExpr };
            }
        }
        #endregion
    }
}
