/*
 * Builds sorted and filtered item sequences for a file view, plus one sort key that orders by a
 * "Label" member. Each of the three QueryItems methods orders Source by its own int? key, then
 * appends the QueryContext.NextSort chain, then appends sorters for requested fields that are not
 * excluded and not already in QueryContext.SortedFields. Last, each combines BuildPredicate's
 * result with FilterExpression and applies it with Where. An IQueryable source gets expression
 * trees so its provider can translate them; any other source gets compiled delegates.
 * DefaultColumnSet picks ThenBy or OrderBy from whether the incoming sequence is already ordered.
 */
using System;
using System.Windows.Controls;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileStreamViewModel
    {
        public partial class BasicFileQuery<ItemType>:FileQueryBase<ItemType>
            where ItemType:CertificateEntry
        {
            /// <summary>
            /// Returns a deferred query, or null with success false when the next-sort chain, a
            /// requested-field sorter or BuildPredicate fails. Ordering comes first and filtering
            /// last, and Where keeps the order already set.
            /// </summary>
            public override IEnumerable<ItemType> QueryItems(CertificateRecord record,out bool success)
			{
                IEnumerable<ItemType> _result;
                // QueryContext.IsAscending sets the direction of the primary key here, and it is
                // passed on to the requested-field sorters below.
                if(QueryContext.IsAscending)
                {
                    // An IQueryable source needs an expression tree rather than a delegate so that
                    // its provider can translate the ordering instead of running it in memory.
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        // The lambda d => d._310031648 is built by hand. The getter is found on
                        // CertificateRecord by name with public, non-public and instance flags and
                        // no parameters, then passed to Expression.Property, which takes a
                        // property accessor method. If no such getter is found,
                        // Expression.Property throws ArgumentNullException.
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get__310031648",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        // Queryable.OrderBy returns an IOrderedQueryable whose Expression.Type is
                        // IOrderedQueryable, so sorters appended later, such as
                        // DefaultColumnSet.Append, see it as ordered and add ThenBy keys.
                        _result=queryable.OrderBy(func);
                    }
                    else
                    {
                        // Enumerable.OrderBy yields an IOrderedEnumerable, so sorters appended
                        // later extend it with ThenBy instead of replacing this key.
                        _result=Source.OrderBy(d=>d._310031648);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get__310031648",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        _result=queryable.OrderByDescending(func);
                    }
                    else
                    {
                        _result=Source.OrderByDescending(d=>d._310031648);
                    }
                }
		        // Set before the optional steps so that a query with no next sort, no requested
		        // names and a successful predicate reports success.
		        success=true;
                if(QueryContext.NextSort!=null)
                {
                    // The next-sort chain may set success to false; the early return then hands
                    // back null with that false value.
                    QueryContext.NextSort.Sorter.AppendChain<ItemType>(ref _result,out success);
                    if(!success)return null;
                }
                // Fields come from QueryContext.AllFields in AllFields order, not in
                // requestedNames order. For example, with requestedNames {"B","A"} and AllFields
                // [A,B], A is appended before B.
                if(requestedNames!=null && requestedNames.Length>0)
                {
                    FileNode[] _b_foreign=QueryContext.AllFields;
                    var _flds=from d in _b_foreign where requestedNames.Contains(d.Name)select d;
                    var _flds_ary=QueryContext.SortedFields;
                    foreach(var _fld in _flds)
                    {
                        // && binds tighter than ||, so a field is skipped when it is excluded
                        // itself, or when it has a foreign field and that field is excluded; the
                        // null check keeps ForeignField from being read when absent.
                        if(_fld.IsExcluded || _fld.ForeignField !=null && _fld.ForeignField.IsExcluded)continue;
                        // A field already listed in SortedFields is skipped so that it is not
                        // sorted twice. With requestedNames {"A","B"} and SortedFields holding B,
                        // only A is appended.
                        bool find=false;
                        foreach(var _fld_ary in _flds_ary)
                            if(_fld_ary.Name==_fld.Name)
                            {find=true;break;}
                        if(find)continue;
                        // Extra keys follow the primary key's direction. The returned last sorter
                        // is not used, and any failure ends the query with null.
                        _fld.Sorter.Append<ItemType>(ref _result,QueryContext.IsAscending,out var _s2,out success);
                        if(!success)return null;
                    }
                }
                Expression<Func<ItemType,bool>> _whereLambda=null;
                Func<ItemType,bool> _whereFunc=null;
                // The predicate must use the same ParameterExpression as FilterExpression so that
                // both bodies can be joined in one lambda.
                ParameterExpression __where_instance;
                if(FilterExpression!=null)
                    __where_instance=FilterExpression.Parameters[0];
                else
                {
                    // With no filter, a parameter is created once and kept in the parameter field,
                    // so later calls on the same object reuse it.
                    if(parameter==null)parameter=Expression.Parameter(typeof(ItemType),"d");
                    __where_instance=parameter;
                }
                // BuildPredicate returns the predicate in two forms: an expression for IQueryable
                // results and a delegate for in-memory results. A null lambda means there is no
                // condition to add.
                BuildPredicate(record,requestedNames, //returnFieldName
                    __where_instance,
                    out _whereLambda,
                    out _whereFunc,
                    out success
                );
                if(!success)return null;
                if(FilterExpression!=null)
                {
                    // Here both BuildPredicate and FilterExpression supply conditions, and they
                    // are joined with a short-circuit AND, built-predicate first.
                    if(_whereLambda!=null)//加入手工编码锁晒
                    {
                        // Joining the two bodies works only because both refer to
                        // __where_instance. A body built over another parameter would leave an
                        // unbound parameter in the new lambda.
                        _whereLambda=Expression.Lambda<Func<ItemType,bool>>(Expression.AndAlso(_whereLambda.Body,FilterExpression.Body),new ParameterExpression[]{__where_instance});
                        // The delegate is copied into its own local before the new lambda is made.
                        // A lambda that read _whereFunc would capture that variable, see the
                        // reassigned value and call itself without end.
                        Func<ItemType,bool> _basePredicate=_whereFunc;
                        _whereFunc=d=>_basePredicate(d)&&FilterPredicate(d);
                    }
                    else
                    {
                        // With no built predicate, the filter's own expression and delegate are
                        // used as they are.
                        _whereLambda=FilterExpression;
                        _whereFunc=FilterPredicate;
                    }
                }
                if(_whereLambda!=null)
                {
                    // The IQueryable branch keeps the filter translatable. Any other sequence,
                    // such as an IOrderedEnumerable, is filtered in memory with the delegate.
                    if(_result is IQueryable<ItemType>)
                        _result=(_result as IQueryable<ItemType>).Where(_whereLambda);
                    else
                        _result=_result.Where(_whereFunc);
                }
                // Nothing has been run yet: ordering and filtering happen only when the caller
                // enumerates the result.
                return _result;
			}
		}

		/// <summary>
		/// Same pipeline as BasicFileQuery.QueryItems, with __1495611533 as the primary key.
		/// </summary>
		public class SecondaryKeyOrderFilter<ItemType>:FileQueryBase<ItemType>
            where ItemType:CertificateEntry
        {
            /// <summary>
            /// Names of fields to append as extra sort keys and to pass to BuildPredicate. Null or
            /// empty skips the field step.
            /// </summary>
            protected string[] requestedNames=null;
            public SecondaryKeyOrderFilter(string[] names)
            {
                requestedNames=names;
            }
            public override IQueryCopy Clone()
            {
                // The clone shares the same names array and carries over ParameterExpr. No other
                // state is copied here.
                return new SecondaryKeyOrderFilter<ItemType>(requestedNames){ParameterExpr=this.ParameterExpr};
            }
            public override IEnumerable<ItemType> QueryItems(CertificateRecord record,out bool success)
			{
                IEnumerable<ItemType> _result;
                if(QueryContext.IsAscending)
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        // Builds d => d.__1495611533 from the getter found on CertificateRecord by
                        // reflection, as in BasicFileQuery.
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get___1495611533",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        _result=queryable.OrderBy(func);
                    }
                    else
                    {
                        // The in-memory path orders by the same member directly.
                        _result=Source.OrderBy(d=>d.__1495611533);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get___1495611533",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        _result=queryable.OrderByDescending(func);
                    }
                    else
                    {
                        _result=Source.OrderByDescending(d=>d.__1495611533);
                    }
                }
		        success=true;
                if(QueryContext.NextSort!=null)
                {
                    // A failure in the next-sort chain ends the query with null.
                    QueryContext.NextSort.Sorter.AppendChain<ItemType>(ref _result,out success);
                    if(!success)return null;
                }
                if(requestedNames!=null && requestedNames.Length>0)
                {
                    FileNode[] _b_foreign=QueryContext.AllFields;
                    var _flds=from d in _b_foreign where requestedNames.Contains(d.Name)select d;
                    var _flds_ary=QueryContext.SortedFields;
                    foreach(var _fld in _flds)
                    {
                        // Skips excluded fields and fields whose foreign field is excluded.
                        if(_fld.IsExcluded || _fld.ForeignField !=null && _fld.ForeignField.IsExcluded)continue;
                        bool find=false;
                        foreach(var _fld_ary in _flds_ary)
                            if(_fld_ary.Name==_fld.Name)
                            {find=true;break;}
                        // Skips fields already sorted through QueryContext.SortedFields.
                        if(find)continue;
                        _fld.Sorter.Append<ItemType>(ref _result,QueryContext.IsAscending,out var _s2,out success);
                        if(!success)return null;
                    }
                }
                Expression<Func<ItemType,bool>> _whereLambda=null;
                Func<ItemType,bool> _whereFunc=null;
                ParameterExpression __where_instance;
                if(FilterExpression!=null)
                    __where_instance=FilterExpression.Parameters[0];
                else
                {
                    if(parameter==null)parameter=Expression.Parameter(typeof(ItemType),"d");
                    __where_instance=parameter;
                }
                BuildPredicate(record,requestedNames, //returnFieldName
                    __where_instance,
                    out _whereLambda,
                    out _whereFunc,
                    out success
                );
                if(!success)return null;
                if(FilterExpression!=null)
                {
                    if(_whereLambda!=null)//加入手工编码锁晒
                    {
                        // Both bodies share __where_instance, so joining them under one lambda is
                        // valid.
                        _whereLambda=Expression.Lambda<Func<ItemType,bool>>(Expression.AndAlso(_whereLambda.Body,FilterExpression.Body),new ParameterExpression[]{__where_instance});
                        // The local copy keeps the new delegate from capturing and calling itself.
                        Func<ItemType,bool> _basePredicate=_whereFunc;
                        _whereFunc=d=>_basePredicate(d)&&FilterPredicate(d);
                    }
                    else
                    {
                        _whereLambda=FilterExpression;
                        _whereFunc=FilterPredicate;
                    }
                }
                if(_whereLambda!=null)
                {
                    if(_result is IQueryable<ItemType>)
                        _result=(_result as IQueryable<ItemType>).Where(_whereLambda);
                    else
                        _result=_result.Where(_whereFunc);
                }
                return _result;
			}
		}

		/// <summary>
		/// Same pipeline as BasicFileQuery.QueryItems, with __1437866590 as the primary key.
		/// </summary>
		public class TertiaryKeyOrderFilter<ItemType>:FileQueryBase<ItemType>
            where ItemType:CertificateEntry
        {
            protected string[] requestedNames=null;
            public TertiaryKeyOrderFilter(string[] names)
            {
                requestedNames=names;
            }
            public override IQueryCopy Clone()
            {
                // The clone shares the names array and ParameterExpr with this instance.
                return new TertiaryKeyOrderFilter<ItemType>(requestedNames){ParameterExpr=this.ParameterExpr};
            }
            public override IEnumerable<ItemType> QueryItems(CertificateRecord record,out bool success)
			{
                IEnumerable<ItemType> _result;
                if(QueryContext.IsAscending)
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        // Builds d => d.__1437866590 from the getter found on CertificateRecord by
                        // reflection.
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get___1437866590",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        _result=queryable.OrderBy(func);
                    }
                    else
                    {
                        // The in-memory path orders by the same member directly.
                        _result=Source.OrderBy(d=>d.__1437866590);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable=Source as IQueryable<ItemType>;
                        ParameterExpression _instance=Expression.Parameter(typeof(ItemType),"d");
                        Expression<Func<ItemType,int?>> func=Expression.Lambda<Func<ItemType,int?>>(
                            Expression.Property(_instance,typeof(CertificateRecord).GetMethod("get___1437866590",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),
                            _instance);
                        _result=queryable.OrderByDescending(func);
                    }
                    else
                    {
                        _result=Source.OrderByDescending(d=>d.__1437866590);
                    }
                }
		        success=true;
                if(QueryContext.NextSort!=null)
                {
                    QueryContext.NextSort.Sorter.AppendChain<ItemType>(ref _result,out success);
                    if(!success)return null;
                }
                if(requestedNames!=null && requestedNames.Length>0)
                {
                    FileNode[] _b_foreign=QueryContext.AllFields;
                    var _flds=from d in _b_foreign where requestedNames.Contains(d.Name)select d;
                    var _flds_ary=QueryContext.SortedFields;
                    foreach(var _fld in _flds)
                    {
                        // Same exclusion test as above: the field itself, or its foreign field
                        // when present.
                        if(_fld.IsExcluded || _fld.ForeignField !=null && _fld.ForeignField.IsExcluded)continue;
                        bool find=false;
                        foreach(var _fld_ary in _flds_ary)
                            if(_fld_ary.Name==_fld.Name)
                            {find=true;break;}
                        if(find)continue;
                        // Appended keys use the primary direction; a failure ends the query with
                        // null.
                        _fld.Sorter.Append<ItemType>(ref _result,QueryContext.IsAscending,out var _s2,out success);
                        if(!success)return null;
                    }
                }
                Expression<Func<ItemType,bool>> _whereLambda=null;
                Func<ItemType,bool> _whereFunc=null;
                ParameterExpression __where_instance;
                if(FilterExpression!=null)
                    __where_instance=FilterExpression.Parameters[0];
                else
                {
                    if(parameter==null)parameter=Expression.Parameter(typeof(ItemType),"d");
                    __where_instance=parameter;
                }
                BuildPredicate(record,requestedNames, //returnFieldName
                    __where_instance,
                    out _whereLambda,
                    out _whereFunc,
                    out success
                );
                if(!success)return null;
                if(FilterExpression!=null)
                {
                    if(_whereLambda!=null)//加入手工编码锁晒
                    {
                        // Conditions from BuildPredicate come before FilterExpression in the
                        // joined body.
                        _whereLambda=Expression.Lambda<Func<ItemType,bool>>(Expression.AndAlso(_whereLambda.Body,FilterExpression.Body),new ParameterExpression[]{__where_instance});
                        Func<ItemType,bool> _basePredicate=_whereFunc;
                        // Reads the copied delegate, not _whereFunc, so there is no
                        // self-reference.
                        _whereFunc=d=>_basePredicate(d)&&FilterPredicate(d);
                    }
                    else
                    {
                        _whereLambda=FilterExpression;
                        _whereFunc=FilterPredicate;
                    }
                }
                if(_whereLambda!=null)
                {
                    if(_result is IQueryable<ItemType>)
                        _result=(_result as IQueryable<ItemType>).Where(_whereLambda);
                    else
                        _result=_result.Where(_whereFunc);
                }
                return _result;
			}
		}

		public partial class DefaultColumnSet<ItemType>:AppendResult
		{
			/// <summary>
			/// Used by CreateEmpty. All flags keep their defaults.
			/// </summary>
			public DefaultColumnSet(){}

			/// <summary>
			/// Leaves IsRequired at its default.
			/// </summary>
			public DefaultColumnSet(bool isFileAttribute,bool isSet,bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsNegated=isNegated;
			}
			public DefaultColumnSet(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsRequired=isRequired;
				this.IsNegated=isNegated;
			}
			/// <summary>
			/// Returns a new instance with default flags. The current flags are not copied.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new DefaultColumnSet<ItemType>();
			}

			/// <summary>
			/// Name reports "FileID", while the Append methods sort on the member named "Label"
			/// (the value Property reports).
			/// </summary>
			public override string Name
			{
				get
				{
					return "FileID";
				}
			}

			public override string Property
			{
				get
				{
					return "Label";
				}
			}
			
			/// <summary>
			/// Next is always null and assignments are discarded. A chain continues only through
			/// NextSort on the last sorter, as AppendChain shows.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			/// <summary>
			/// Appends this key, then continues with last.NextSort only when the append succeeded.
			/// Here last is this instance.
			/// </summary>
			public override void AppendChain<TItem>(ref IEnumerable<TItem> Enum,out bool success)
			{
                this.Append(ref Enum,out var last,out success);
                if((last.NextSort!=null && success))last.NextSort.AppendChain(ref Enum,out success);
			}
			
			public override void Append<TItem>(ref IEnumerable<TItem> Enum,out AppendResult last,out bool success)
			{
                // A null direction makes the three-argument Append use DefaultAscending.
                this.Append(ref Enum,null,out last,out success);
			}
			
			/// <summary>
			/// Appends a key on "Label". The key is the primary sort key if the sequence is
			/// unordered, or a ThenBy key if it is already ordered. This overload always reports
			/// success.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum,bool? ascending,out AppendResult last,out bool success)
			{
				success=true;
				last=this;
				bool _up=ascending==null?this.DefaultAscending:ascending.Value;
                // Reuses SortContext.CachedParameter when present, such as one stored by the
                // overload below, so the key lambda shares a parameter with expressions built
                // earlier.
                ParameterExpression _xParameter=SortContext.CachedParameter==null ? Expression.Parameter(typeof(ItemType),"d"):SortContext.CachedParameter;
                Expression<Func<TItem,string>> _kFunc;
                // With no cached member source, Label is read straight from the parameter (d =>
                // d.Label). Otherwise it is read from the cached expression, which is meant to be
                // built over the same parameter.
                if(SortContext.CachedMemberSource==null)
                {
                    _kFunc=
                        Expression.Lambda(
                            Expression.PropertyOrField(
                                _xParameter,//_xInstanceParameter
                                "Label"
                            ),
                            new ParameterExpression[]{
                                _xParameter
                            }
                        ) as Expression<Func<TItem,string>>;
                }
                else
                {
                    _kFunc=
                        Expression.Lambda(
                            Expression.PropertyOrField(
                                SortContext.CachedMemberSource,
                                "Label"
                            ),
                            new ParameterExpression[]{
                                _xParameter
                            }
                        ) as Expression<Func<TItem,string>>;
                }
                // The delegate form serves the two in-memory branches; the queryable branches use
                // the expression.
                Func<TItem,string> _kFunc_=_kFunc.Compile();
				// The interface test alone does not show that a queryable is ordered, so the
				// expression's static type must also be IOrderedQueryable. After OrderBy it is,
				// and this key becomes a ThenBy key. After a Where it is IQueryable, and the key
				// falls to the OrderBy branch, which starts a new order.
				if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if(_up)
					    Enum=(Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(_kFunc);
                    else
					    Enum=(Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(_kFunc);
				}
				else if(Enum is System.Linq.IQueryable<TItem>)
				{
					if(_up)
					    Enum=(Enum as System.Linq.IQueryable<TItem>).OrderBy(_kFunc);
                    else
					    Enum=(Enum as System.Linq.IQueryable<TItem>).OrderByDescending(_kFunc);
				}
				else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
					if(_up)
					    Enum=(Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(_kFunc_);
                    else
					    Enum=(Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(_kFunc_);
				}
				else
				{
					if(_up)
					    Enum=Enum.OrderBy(_kFunc_);
                    else
					    Enum=Enum.OrderByDescending(_kFunc_);
				}
			}
			
			/// <summary>
			/// Sorts by Label read from the given instance expression, as a lambda over the given
			/// parameter. The instance must be built from that parameter, or compiling fails with
			/// an unbound parameter.
			/// </summary>
			public override void Append<TItem>(ParameterExpression parameterExpression,Expression instance,ref IEnumerable<TItem> Enum,bool? ascending,out AppendResult last,out bool success)
			{
				success=true;
				last=this;
				bool _up=ascending==null?this.DefaultAscending:ascending.Value;
                // Stores the parameter for later calls of the overload above, so that the store
                // must happen before those calls to take effect.
                SortContext.CachedParameter=parameterExpression;
                Expression<Func<TItem,string>> _kFunc=
                    Expression.Lambda(
                        Expression.PropertyOrField(instance,"Label"),
                        new ParameterExpression[]{parameterExpression}
                    ) as Expression<Func<TItem,string>>;
                Func<TItem,string> _kFunc_=_kFunc.Compile();
				// Same ordered-or-not dispatch as the overload above: ThenBy on an ordered
				// queryable or enumerable, OrderBy otherwise.
				if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if(_up)
					    Enum=(Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(_kFunc);
                    else
					    Enum=(Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(_kFunc);
				}
				else if(Enum is System.Linq.IQueryable<TItem>)
				{
					if(_up)
					    Enum=(Enum as System.Linq.IQueryable<TItem>).OrderBy(_kFunc);
                    else
					    Enum=(Enum as System.Linq.IQueryable<TItem>).OrderByDescending(_kFunc);
				}
				else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
					if(_up)
					    Enum=(Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(_kFunc_);
                    else
					    Enum=(Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(_kFunc_);
				}
				else
				{
					if(_up)
					    Enum=Enum.OrderBy(_kFunc_);
                    else
					    Enum=Enum.OrderByDescending(_kFunc_);
				}
			}
		}
	}
}
