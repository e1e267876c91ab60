/*
 * Builds search-condition strings, filter predicates and record lookups for a generic binding over
 * a record type. Each binding has a dot-separated Path: BuildCondition turns column or token names
 * into property-path text under that Path, and ResolveTarget follows the same Path by reflection
 * to reach the record being tested. Static fields hold one global CombinedFilter per closed
 * ItemType, which ApplyCriteria extends and SetCriteria merges with a per-instance criteria
 * filter. SetCriteria also caches each built filter in CriteriaCache. Because ApplyCriteria clears
 * that cache without touching instance fields, SetCriteria must be called again afterwards for a
 * binding to pick up the new global filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections;
using System.Windows;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Data;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataView : DependencyObject, IPagedDocument
    {
        public abstract partial class DataSourceBinding<ItemType> : RecordFinder
            where ItemType : Data.FileSystemVShellDB.RecordBase, DataRecord2
        {
            #region Static parameter caching

            /// <summary>
            /// Stands in as the cache key when SetCriteria gets null criteria, so every null
            /// criteria call shares a single CriteriaCache slot.
            /// </summary>
            private static FilterExpression DefaultCriteria = new ApplicationCriteria3();
            /// <summary>
            /// Each entry holds three items in a fixed order: the filter expression, the OrderKey
            /// string and the compiled delegate. SetCriteria reads them back by index 0, 1 and 2.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> CriteriaCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> PathCache = new Dictionary<string, ArrayList>();

            //property search caching
            protected static Expression<Func<ItemType, bool>> CombinedFilter = null;
            /// <summary>
            /// Compiled form of CombinedFilter, used for in-memory sources that take a delegate
            /// rather than an expression tree. ApplyCriteria always sets or clears both together.
            /// </summary>
            protected static Func<ItemType, bool> CombinedPredicate = null;

            /// <summary>
            /// Maps a column name to property-path text under this binding's Path. For example,
            /// Path "DataProcApplication." with Name "FileID" gives
            /// "dobj.DataProcApplication.Label". Unknown names return "" with _recalled false.
            /// _existvar is not changed here.
            /// </summary>
            public override string BuildCondition(Data.FileSystemVShellDB.RecordBase item,
                                       string Name, ref int _existvar, ref bool _prefix,
                                       out bool _flagged, out bool _recalled)
            {
                // Both outputs start true, and only the cases that need to clear them do so.
                _flagged = true;
                _recalled = true;

                //this is in desperate expectation of a code generator
                ItemType DataSpecial = ResolveTarget(item, false);

                switch (Name)
                {
                    case "ApplicationID": 
                        _prefix = true;
                        // No value check is made for this column, so the path text is returned
                        // whatever Name2 holds.
                        return "dobj." + Path + @"Name2";
                        
                    case "FileID": 
                        _prefix = true;
                        return "dobj." + Path + @"Label";
                        
                    case "AssocWeight": 
                        _prefix = true;
                        // The test reads the live record, so the same name can yield a path on one
                        // record and the literal "null" on another.
                        if (!DataSpecial.Size.HasValue)
                        {
                            _flagged = false;
                            return "null";
                        }

                        return "dobj." + Path + @"Size";
                        
                    case "CmdLineParameters": 
                        _prefix = true;
                        if (DataSpecial.Path2 == null)
                        {
                            _flagged = false;
                            return "null";
                        }

                        return "dobj." + Path + @"Path2";
                        
                    case "RunAsAdmin": 
                        _prefix = true;
                        if (!DataSpecial.IsSelected.HasValue)
                        {
                            _flagged = false;
                            return "null";
                        }

                        return "dobj." + Path + @"IsSelected";
                        
                    default: _recalled = false; return "";
                }
            }

            /// <summary>
            /// Same as the next overload with Prefix set to true, so the outermost call gets the
            /// "dobj." prefix.
            /// </summary>
            public override string BuildCondition(Data.FileSystemVShellDB.RecordBase item,
                                                       FileNode token, ref int _existvar, ref bool _prefix,
                                                       out bool _flagged, out bool _recalled)
            {
                return BuildCondition(item, token, true, ref _existvar, ref _prefix, out _flagged, out _recalled);
            }


            /// <summary>
            /// Token form of the lookup. Prefix decides whether "dobj." is prepended. Nested
            /// reference tokens recurse with Prefix false, so the prefix appears at most once, at
            /// the outermost level.
            /// </summary>
            public override string BuildCondition(Data.FileSystemVShellDB.RecordBase item,
                                                       FileNode token, bool Prefix, ref int _existvar, ref bool _prefix,
                                                       out bool _flagged, out bool _recalled)
            {
                _flagged = true;
                _recalled = true;

                // When the token's options mark it as last, only the final Path segment is read
                // off item instead of walking the full chain.
                ItemType DataSpecial = ResolveTarget(item, (token.Options != null) ? token.Options.IsLast : false);

                switch (token.Name)
                {
                    //hardcoded to the depth of one
                    case "ApplicationID":
                        _prefix = true;
                        if (!Prefix) return Path + @"Name2";
                        else return @"dobj." + Path + @"Name2";

                    //hardcoded to the depth of one
                    case "FileID":
                        _prefix = true;
                        if (!Prefix) return Path + @"Label";
                        else return @"dobj." + Path + @"Label";

                    //hardcoded to the depth of one
                    case "AssocWeight":
                        _prefix = true;
                        if (!DataSpecial.Size.HasValue)
                        {
                            _flagged = false;
                            return "null";
                        }

                        if (!Prefix) return Path + @"Size";
                        else return @"dobj." + Path + @"Size";

                    //hardcoded to the depth of one
                    case "CmdLineParameters":
                        _prefix = true;
                        if (DataSpecial.Path2 == null)
                        {
                            _flagged = false;
                            return "null";
                        }

                        if (!Prefix) return Path + @"Path2";
                        else return @"dobj." + Path + @"Path2";

                    //hardcoded to the depth of one
                    case "RunAsAdmin":
                        _prefix = true;
                        if (!DataSpecial.IsSelected.HasValue)
                        {
                            _flagged = false;
                            return "null";
                        }

                        if (!Prefix) return Path + @"IsSelected";
                        else return @"dobj." + Path + @"IsSelected";

                    //we suppose that these cases may only be thrown with virtual tokens
                    case "DataProcApplicationRef":
                        // A reference token with no child has nothing to resolve, so it yields
                        // null and reports itself as unrecognised.
                        if (token.SubNode == null)
                        {
                            _recalled = false;
                            return null;
                        }
                        // Counts reference hops across the recursion: a chain
                        // DataProcApplicationRef, then FileExecutableRef, then FileID adds two.
                        _existvar = _existvar + 1; //no need to set _recalled any more, since Search() use is non-explicit
                        // Rewrites the child binding's Path so the child's result extends this
                        // level's path. With Path "" and child token "FileID", the child returns
                        // "DataProcApplication.Label", and with Prefix true the result becomes
                        // "dobj.DataProcApplication.Label".
                        token.SubNode.Binding.Path = Path + @"DataProcApplication.";
                        string __instres;
                        if (FileSystemSyncView.IsInitialized)
                        {
                            // "dobj." is added only when the child reports _flagged true, so a
                            // bare "null" literal from a missing value stays unprefixed.
                            if (Prefix)
                            {
                                // The child gets the already resolved DataSpecial as its item. Its
                                // ResolveTarget walks the child's full Path from that object,
                                // unless the child token's options mark it last.
                                string __inststr = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                                if (_flagged)
                                {
                                    __instres = @"dobj." + __inststr;
                                }
                                else __instres = __inststr;
                            }
                            else __instres = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                        }
                        else
                        {
                            if (Prefix)
                            {
                                string __inststr = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                                if (_flagged)
                                {
                                    __instres = @"dobj." + __inststr;
                                }
                                else __instres = __inststr;
                            }
                            else __instres = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                        }

                        // The child's _recalled decides the outcome: an unrecognised name deeper
                        // down makes this whole reference yield null.
                        if (_recalled)
                        {
                            return __instres;
                        }
                        else
                        {
                            return null;
                        }

                    case "FileExecutableRef":
                        if (token.SubNode == null)
                        {
                            _recalled = false;
                            return null;
                        }
                        _existvar = _existvar + 1; //no need to set _recalled any more, since Search() use is non-explicit
                        // Same scheme as the DataProcApplication reference, extending the path
                        // with "FileExecutable.".
                        token.SubNode.Binding.Path = Path + @"FileExecutable.";
                        string __instres1;
                        if (FileSystemSyncView.IsInitialized)
                        {
                            if (Prefix)
                            {
                                string __inststr = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                                if (_flagged)
                                {
                                    __instres1 = @"dobj." + __inststr;
                                }
                                else __instres1 = __inststr;
                            }
                            else __instres1 = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                        }
                        else
                        {
                            if (Prefix)
                            {
                                string __inststr = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                                if (_flagged)
                                {
                                    __instres1 = @"dobj." + __inststr;
                                }
                                else __instres1 = __inststr;
                            }
                            else __instres1 = token.SubNode.Binding.BuildCondition(DataSpecial, token.SubNode, false, ref _existvar, ref _prefix, out _flagged, out _recalled);
                        }

                        if (_recalled)
                        {
                            return __instres1;
                        }
                        else
                        {
                            return null;
                        }
                        
                    // Unknown token names give "" rather than null, unlike a reference token whose
                    // child failed.
                    default:
                        _recalled = false;
                        return "";
                }
            }

            /// <summary>
            /// Returns item itself when Path is blank or whitespace. Otherwise it trims trailing
            /// dots, splits on dots and reads each named property by reflection. For example,
            /// "DataProcApplication.FileExecutable." gives two segments: with last false both are
            /// read in turn, and with last true only FileExecutable is read directly on item. A
            /// missing property or a null intermediate value throws, and a final object that is not
            /// an ItemType yields null.
            /// </summary>
            protected ItemType ResolveTarget(Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                if (Path.Trim() == "")
                {
                    return (object)item as ItemType;
                }
                else
                {
                    string[] _split = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });
                    object _ref = item;

                    if (last)
                    {
                        PropertyInfo _key = _ref.GetType().GetProperty(_split[_split.Length - 1]);
                        _ref = _key.GetValue(_ref, null);
                    }
                    else
                    {
                        for (int i = 0; i < _split.Length; i++)
                        {
                            PropertyInfo _key = _ref.GetType().GetProperty(_split[i]);
                            _ref = _key.GetValue(_ref, null);
                        }
                    }

                    //throws exception if incorrect Path is provided
                    return _ref as ItemType;
                }
            }

            /// <summary>
            /// Uses a cached filter when one exists for these criteria.
            /// </summary>
            public void SetCriteria(FilterExpression criteria)
            {
                SetCriteria(criteria, false);
            }

            /// <summary>
            /// Sets filterExpression, OrderKey and compiledFilter for this binding. They come
            /// either from CriteriaCache or, on a miss or when overwrite is true, from a new build
            /// that is then stored. activeCriteria is set before the lookup and lastCriteria after
            /// it.
            /// </summary>
            public void SetCriteria(FilterExpression criteria, bool overwrite)
            {
                activeCriteria = criteria;
                ArrayList _ref;
                // A null key is not allowed in Dictionary, hence the substitution.
                FilterExpression _key = (criteria != null) ? criteria : DefaultCriteria;
                if (overwrite || !CriteriaCache.TryGetValue(_key, out _ref))
                {
                    _ref = new ArrayList();

                    Expression<Func<ItemType, bool>> _delg;
                    if (criteria != null)
                    {
                        // Reuses CombinedFilter's parameter so both bodies refer to the same
                        // ParameterExpression and can be joined into one lambda below.
                        ParameterExpression _param = (CombinedFilter == null) ?
                            Expression.Parameter(typeof(ItemType), "d") : CombinedFilter.Parameters[0];
                        // ToExpression also writes the sort key into OrderKey, which is cached
                        // alongside the filter.
                        _delg = Expression.Lambda<Func<ItemType, bool>>(criteria.ToExpression(_param, out OrderKey), _param);
                    }
                    else _delg = null;

                    // With no global filter, the instance filter is just the criteria's own
                    // lambda, or null when there are no criteria.
                    if (CombinedFilter == null)
                    {
                        filterExpression = _delg;
                        compiledFilter = (filterExpression == null) ? null : filterExpression.Compile();
                    }
                    else if (_delg != null)
                    {
                        // Builds (!IsHidden || CombinedFilter) && criteria. A record with IsHidden
                        // false passes the first half whatever the global filter says, so the
                        // global filter only restricts hidden records.
                        ParameterExpression _dobj = CombinedFilter.Parameters[0];
                        UnaryExpression _target = Expression.Not(Expression.PropertyOrField(_dobj, "IsHidden"));
                        BinaryExpression _exprot = Expression.OrElse(_target, CombinedFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(_exprot, _delg.Body), _dobj);
                        compiledFilter = filterExpression.Compile();
                    }
                    else
                    {
                        // No instance criteria, so only the hidden-record gate over the global
                        // filter remains.
                        ParameterExpression _dobj = CombinedFilter.Parameters[0];
                        UnaryExpression _target = Expression.Not(Expression.PropertyOrField(_dobj, "IsHidden"));
                        BinaryExpression _exprot = Expression.OrElse(_target, CombinedFilter.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(_exprot, _dobj);
                        compiledFilter = filterExpression.Compile();
                    }

                    // The order must match the index reads in the cache-hit branch below.
                    _ref.Add(filterExpression);
                    _ref.Add(OrderKey);
                    _ref.Add(compiledFilter);

                    // Add throws on an existing key, so the indexer replaces the entry when
                    // overwriting one that is already present.
                    if (!(overwrite && CriteriaCache.ContainsKey(_key)))
                        CriteriaCache.Add(_key, _ref);
                    else
                        CriteriaCache[_key] = _ref;
                }
                else
                {
                    // A cache hit restores all three fields without rebuilding or recompiling.
                    filterExpression = _ref[0] as Expression<Func<ItemType, bool>>;
                    OrderKey = _ref[1] as string;
                    compiledFilter = _ref[2] as Func<ItemType, bool>;
                }

                lastCriteria = criteria;
            }

            /// <summary>
            /// Static, so it affects every binding of this ItemType. Null criteria reset the global
            /// filter and return "". Otherwise the criteria are ANDed onto CombinedFilter: applying
            /// A and then B gives d =&gt; A &amp;&amp; B. The return value is the string produced
            /// by ToExpression.
            /// </summary>
            public static string ApplyCriteria(FilterExpression criteria)
            {
                if (criteria == null)
                {
                    if (CriteriaCache != null)
                        CriteriaCache.Clear();
                    CombinedFilter = null;
                    CombinedPredicate = null;
                    return "";
                }

                // Cached instance filters embed the previous CombinedFilter, so they are
                // discarded. Bindings keep their current fields until SetCriteria runs again.
                if (CriteriaCache != null)
                    CriteriaCache.Clear();

                string _inst;
                ParameterExpression _dobj;

                if (CombinedFilter == null)
                {
                    _dobj = Expression.Parameter(typeof(ItemType), "d");
                    Expression expr = criteria.ToExpression(_dobj, true, out _inst);
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(expr, _dobj);
                    CombinedPredicate = CombinedFilter.Compile();
                }
                else
                {
                    // The existing parameter is reused so the old body and the new expression
                    // share one parameter.
                    _dobj = CombinedFilter.Parameters[0];
                    Expression expr = criteria.ToExpression(_dobj, true, out _inst);
                    BinaryExpression _exprot = Expression.AndAlso(CombinedFilter.Body, expr);
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(_exprot, _dobj);
                    CombinedPredicate = CombinedFilter.Compile();
                }

                return _inst;
            }

            /// <summary>
            /// The key must be the criteria object used in SetCriteria. A null key makes
            /// Dictionary.Remove throw rather than remove the DefaultCriteria entry.
            /// </summary>
            public void RemoveCriteria(FilterExpression key)
            {
                CriteriaCache.Remove(key);
            }

            #endregion

            #region List control access & storage

            //searching
            public int CountItems()
            {
                // Queryable sources get the expression tree so the provider can evaluate the
                // filter itself. Other sources run the compiled delegate in memory. Any exception
                // is shown in a message box and counted as 0.
                try
                {
                    if (filterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Count();
                        else return Source.Select(d => d).Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Where(filterExpression).Count();
                        else return Source.Select(d => d).Where(compiledFilter).Count();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }


            /// <summary>
            /// Does nothing unless CanModify is true. A LINQ to SQL Table only queues the insert
            /// until the context submits changes, while a List gets the item at once. Other source
            /// types are ignored without error.
            /// </summary>
            public void InsertOnSubmit(ItemType dobj)
            {
                if (CanModify)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(dobj);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(dobj);
                }
            }

            /// <summary>
            /// Same dispatch as InsertOnSubmit. List.Remove drops only the first equal item and
            /// does nothing if none matches.
            /// </summary>
            public void DeleteOnSubmit19(ItemType dobj)
            {
                if (CanModify)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(dobj);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(dobj);
                }
            }

            //meaningless for non-EntityRef collections?|loading storage links is a reasonless loss
            public void AddToEntitySet(ItemType dobj)
            {
                // For any source other than an EntitySet, and for an EntitySet with no loaded or
                // assigned values, the call has no effect.
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> _link = Source as EntitySet<ItemType>;
                    if (_link.HasLoadedOrAssignedValues) _link.Add(dobj); //use HasLoadedOrAssignedValues to update set
                }
            }

            //meaningless for non-EntityRef collections?
            public void RemoveFromEntitySet(ItemType dobj)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> _link = Source as EntitySet<ItemType>;
                    if (_link.HasLoadedOrAssignedValues) _link.Remove(dobj);
                }
            }

            /// <summary>
            /// Matches Name2 to appId and Label to fileId among records that are not deleted, then
            /// applies the global filter. Unlike SetCriteria, there is no IsHidden exemption here.
            /// SingleOrDefault gives the default of ItemType when nothing matches and throws when
            /// more than one record does.
            /// </summary>
            public override Data.FileSystemVShellDB.DataRecord2 FindRecord(string appId, string fileId)
            {
                ItemType dobj = default(ItemType);

                if (CombinedFilter == null)
                    dobj = Source.Where(d => d.Name2 == appId && d.Label == fileId && !d.IsDeleted).SingleOrDefault();
                else if (Source is IQueryable<ItemType>)
                    dobj = Source.AsQueryable().Where(d => d.Name2 == appId && d.Label == fileId && !d.IsDeleted)
                        .Where(CombinedFilter).SingleOrDefault();
                else dobj = Source.Where(d => d.Name2 == appId && d.Label == fileId && !d.IsDeleted)
                               .Where(CombinedPredicate).SingleOrDefault();

                // An explicit cast back to the interface type, which ItemType is constrained to
                // implement.
                return (Data.FileSystemVShellDB.DataRecord2)dobj;
            }
            #endregion

        }

        public partial class FileIdKeyBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : Data.FileSystemVShellDB.RecordBase, DataRecord2
        {
            private static Func<ItemType, string> NameAscKey;
            private static Func<ItemType, string> NameDescKey;
            /// <summary>
            /// Column names passed in at construction and handed unchanged to copies.
            /// </summary>
            protected string[] SelectedColumns = null;

            public FileIdKeyBinding(string[] selectedColumns)
            {
                SelectedColumns = selectedColumns;
            }

            /// <summary>
            /// The copy shares the same SelectedColumns array reference and takes ParameterExpr
            /// from this binding. Only those two values are set here.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new FileIdKeyBinding<ItemType>(SelectedColumns) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
