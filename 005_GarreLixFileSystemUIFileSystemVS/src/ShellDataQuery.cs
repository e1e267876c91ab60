/*
 * Produces sorted and filtered item sequences for a query. FileNameSortFilter and
 * ProfileNameSortFilter order their Source by one key in the direction given by
 * QueryContext._566407612. They then add further sort criteria and finally narrow the result with
 * a predicate. ColumnSelection starts from an unordered projection and builds its order from
 * QueryContext._377027632 and the selected columns. Sort criteria derive from AppendResult, and
 * their Append methods pick OrderBy or ThenBy from the sequence's runtime type, using expression
 * trees for IQueryable and compiled delegates otherwise; a false success at any step stops the
 * pipeline and yields null.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using Expression = System.Linq.Expressions.Expression;

	public partial class  ShellDataQuery {
		
		#region Orders

		public partial class FileNameSortFilter<ItemType> : ShellDataQuery._1084730206<ItemType> where ItemType : FileChangeItem
		{

			/// <summary>
			/// Ordering comes first because ApplyTo and Append below decide between starting and
			/// extending an order by whether en is already ordered. Reordering these steps would
			/// change which key is primary.
			/// </summary>
			public override IEnumerable<ItemType> Execute(FileChangeItem current, out bool success) {
				
				success = true;
				IEnumerable<ItemType> en;

				// True sorts ascending. The same flag is handed to every appended criterion, so
				// secondary keys follow the primary direction.
				if (QueryContext._566407612)
				{
					// For an IQueryable the key stays an expression tree a query provider can
					// translate, while plain sequences sort in memory. The cast to IEnumerable
					// lets both conditional branches share one type.
					en = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => d._611387507) : Source.OrderBy(d => d._611387507);
				}
				else {
					en = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending( d => d._611387507) : Source.OrderByDescending(d => d._611387507);
				}
				
				// An optional follow-on criterion extends the order just built; on failure the
				// whole result is null.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.ApplyTo<ItemType>(ref en, out success);
					if (!success) return null;
				}				
				
				
				// Appends one criterion per entry of _976691184 whose Name is in filterNames. An
				// entry is skipped when it or its ColumnSource has _213761316 set, or when its
				// name already appears in __1125584296. For example, with names {"A","B"} and "B"
				// listed in __1125584296, only A is appended.
				if (filterNames != null && filterNames.Length > 0) {
					
					var selected = QueryContext._976691184.Where(d => filterNames.Contains(d.Name));
					var subOrderBys = QueryContext.__1125584296;
					AppendResult next;
					
					foreach(var s in selected) {
						
						if (!s._213761316 && !(s.ColumnSource != null && s.ColumnSource._213761316)) {
							
							var found = false;
							
							// Matching is by Name only, so an entry counts as present however many
							// times it is listed.
							foreach(var f in subOrderBys) {
								
								if (f.Name == s.Name) {
									
									found = true;
									break;
								}
							}
							
							if (!found)
							{
								
								s._377027632.Append<ItemType>(ref en, QueryContext._566407612, out next, out success);
								if (!success) return null;
							}
						}
					}
				}
				
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				// Reusing the parameter of __1510851633 lets both lambda bodies refer to one
				// ParameterExpression. Joining bodies that use different parameters would leave an
				// unbound parameter in the combined lambda.
				if (__1510851633 != null)
					parameter = __1510851633.Parameters[0];
				else {
					// Created once and cached, so repeated Execute calls build filters over the
					// same parameter.
					if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
					parameter = _1860837233;
				}
				// Either output may be null, which means this step adds no filter.
				_147161953(current, filterNames, parameter, out filterExpression, out predicate, out success);
				if (!success) return null;
				
				if (__1510851633 != null)
				{
					// Both filters exist: the expression side ANDs the bodies, and the delegate
					// side short-circuits predicate before __1488656347.
					if (filterExpression != null) {
						var andExp = Expression.AndAlso(filterExpression.Body, __1510851633.Body);						
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExp, parameter);
						combinedPredicate = d => predicate(d) && __1488656347(d);
					} else {
						// Only the extra filter exists, so it is used alone in both forms.
						filterExpression = __1510851633;
						predicate = __1488656347;
					}
				}
				
				// With no filter at all the ordered sequence is returned unchanged. A queryable
				// receives the expression, and other sequences receive the combined delegate when
				// one was built.
				if (filterExpression != null) {
					en = en is IQueryable<ItemType> ? (en as IQueryable<ItemType>).Where(filterExpression) : en.Where(combinedPredicate ?? predicate);
				}
				
				return en;
			}
		}
		
		/// <summary>
		/// Runs the same pipeline as FileNameSortFilter, keyed on __1507389540 and using the names
		/// passed to its constructor.
		/// </summary>
		public class ProfileNameSortFilter<ItemType> : ShellDataQuery._1084730206<ItemType> where ItemType : FileChangeItem
		{
			public ProfileNameSortFilter(string[] names) {
				// The array is kept by reference; null or empty skips the name-based appends but
				// still runs the filter step.
				filterNames = names;
			}

			public override IQueryCopy Clone() {
				
				// The copy shares the names array and ParameterExpr with this instance.
				return new ProfileNameSortFilter<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
			}
			protected string[] filterNames = null;

			/// <summary>
			/// Returns null with success false when any appended criterion or the filter builder
			/// fails.
			/// </summary>
			public override IEnumerable<ItemType> Execute(FileChangeItem current, out bool success) {
				
				success = true;
				IEnumerable<ItemType> en;

				if (QueryContext._566407612)
				{
					en = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => d.__1507389540) : Source.OrderBy(d => d.__1507389540);
				}
				else {
					en = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending( d => d.__1507389540) : Source.OrderByDescending(d => d.__1507389540);
				}
				
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.ApplyTo<ItemType>(ref en, out success);
					if (!success) return null;
				}				
				
				
				if (filterNames != null && filterNames.Length > 0) {
					
					var selected = QueryContext._976691184.Where(d => filterNames.Contains(d.Name));
					var subOrderBys = QueryContext.__1125584296;
					AppendResult next;
					
					foreach(var s in selected) {
						
						if (!s._213761316 && !(s.ColumnSource != null && s.ColumnSource._213761316)) {
							
							var found = false;
							
							foreach(var f in subOrderBys) {
								
								if (f.Name == s.Name) {
									
									found = true;
									break;
								}
							}
							
							if (!found)
							{
								
								s._377027632.Append<ItemType>(ref en, QueryContext._566407612, out next, out success);
								if (!success) return null;
							}
						}
					}
				}
				
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				if (__1510851633 != null)
					parameter = __1510851633.Parameters[0];
				else {
					if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
					parameter = _1860837233;
				}
				_147161953(current, filterNames, parameter, out filterExpression, out predicate, out success);
				if (!success) return null;
				
				if (__1510851633 != null)
				{
					if (filterExpression != null) {
						var andExp = Expression.AndAlso(filterExpression.Body, __1510851633.Body);						
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExp, parameter);
						combinedPredicate = d => predicate(d) && __1488656347(d);
					} else {
						filterExpression = __1510851633;
						predicate = __1488656347;
					}
				}
				
				if (filterExpression != null) {
					en = en is IQueryable<ItemType> ? (en as IQueryable<ItemType>).Where(filterExpression) : en.Where(combinedPredicate ?? predicate);
				}
				
				return en;
			}
		}
		
		public class ColumnSelection<ItemType> : ShellDataQuery._1084730206<ItemType> where ItemType : FileChangeItem
		{
			public override string DisplayName {
				get {
					
				return "__758433638";
				}
			}
			public override string Description {
				get {
					
				return "__1107162288";
				}
			}

			public ColumnSelection(FileNode[] selectedColumns) {
				columns = selectedColumns;
			}

			public override IQueryCopy Clone() {
				
				return new ColumnSelection<ItemType>(columns) { ParameterExpr = ParameterExpr };
			}
			protected FileNode[] columns = null;

			/// <summary>
			/// The identity Select hides any ordered type Source had. Criteria that test for
			/// IOrderedQueryable or IOrderedEnumerable, like those below, therefore begin a fresh
			/// ordering here.
			/// </summary>
			public override IEnumerable<ItemType> Execute(FileChangeItem current, out bool success) {
				
				success = true;
				IEnumerable<ItemType> en;

				if (QueryContext._566407612)
				{
					en = Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).Select(d => d) : Source.Select(d => d);
				}
				else {
					en = Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).Select( d => d) : Source.Select( d => d);
				}
				
				AppendResult next;
				// The context's own criterion goes first. Its next output may carry a follow-on
				// criterion that is applied right after it.
				QueryContext._377027632.Append<ItemType>(ref en, QueryContext._566407612, out next, out success);
				if (!success) return null;
				
				if (next != null && next._909329986 != null)
				{
					next._909329986.ApplyTo<ItemType>(ref en, out success);
					if (!success) return null;
				}				
				
				// Each selected column appends its criterion in array order. A failure from any of
				// them aborts the whole query.
				if (columns != null && columns.Length > 0) {
					foreach(var f in columns) {
						
						f._377027632.Append<ItemType>(ref en, QueryContext._566407612, out next, out success);
						if (!success) return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				if (__1510851633 != null)
					parameter = __1510851633.Parameters[0];
				else {
					if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
					parameter = _1860837233;
				}
				// Column names feed the filter builder; null columns give an empty array rather
				// than null.
				var columnNames = new List<string>();
				if (columns != null) {
					foreach(var f in columns) {
						columnNames.Add(f.Name);
					}
				}
				_147161953(current, columnNames.ToArray(), parameter, out filterExpression, out predicate, out success);
				if (!success) return null;
				
				if (__1510851633 != null)
				{
					if (filterExpression != null) {
						var andExp = Expression.AndAlso(filterExpression.Body, __1510851633.Body);						
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(andExp, parameter);
						combinedPredicate = d => predicate(d) && __1488656347(d);
					} else {
						filterExpression = __1510851633;
						predicate = __1488656347;
					}
				}
				
				if (filterExpression != null) {
					en = en is IQueryable<ItemType> ? (en as IQueryable<ItemType>).Where(filterExpression) : en.Where(combinedPredicate ?? predicate);
				}
				
				return en;
			}
		}

		/// <summary>
		/// A sort criterion that reads member "__2074010347" as a string key. Because Next is fixed
		/// to null, it always ends a chain.
		/// </summary>
		public class ApplIdSortCriterion<ItemType> : AppendResult
		{

			public ApplIdSortCriterion() {}
	                    
	        public ApplIdSortCriterion(bool isFileAttribute,bool isSet,bool isNegated) {
	            IsFileAttribute = isFileAttribute;
	            IsSet = isSet;
	            IsNegated = isNegated;
	        }
					
	        public ApplIdSortCriterion(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) {
	            IsFileAttribute = isFileAttribute;
	            IsSet = isSet;
	            IsRequired = isRequired;
	            IsNegated = isNegated;
	        }
					
			public override AppendResult Clone() {
				return new ApplIdSortCriterion<ItemType>();
			}
			public override string Name {
				get {
					return "ApplID";
				}
			}
			public override string Property {
				get{
					return "__2074010347";
				}
			}
			
			public override AppendResult Next {
				get {
					return null;
				}
				// Assignments are discarded, so Next always reads null.
				set {
				}
			}

			/// <summary>
			/// Append sets next to this instance, so the follow-on applied is this criterion's own
			/// _909329986.
			/// </summary>
			public override void ApplyTo<T1>(ref IEnumerable<T1> Enum, out bool success) {
				AppendResult next;
				
				Append(ref Enum, out next, out success);
				if (next._909329986 != null && success)
					next._909329986.ApplyTo(ref Enum, out success);
			}

			public override void Append<T1>(ref IEnumerable<T1> Enum,out AppendResult next, out bool success) {
			
				// A null direction makes the next overload fall back to DefaultAscending.
				Append(ref Enum, null, out next, out success);
			}
			
			public override void Append<T1>(ref IEnumerable<T1> Enum, bool? ascending, out AppendResult next,out bool success) {
				
				success = true;
				next = this;
				var IsOrderBy = ascending.HasValue ? ascending.Value : DefaultAscending;

				Expression<Func<T1,string>> OrderExpression;
				// The cached parameter comes from the memberSource overload, so lambdas built
				// later share it with earlier ones.
				var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				
				// When a member source is cached, the key is read through that path instead of
				// directly from the item. The as cast needs T1 to match the parameter's type and
				// the member to be a string.
				if (SortContext.CachedMemberSource == null)
					OrderExpression = Expression.Lambda(Expression.PropertyOrField(parameter, "__2074010347"), parameter) as Expression<Func<T1,string>>;
				else
					OrderExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2074010347"), parameter) as Expression<Func<T1,string>>;
				
				// The delegate form serves the in-memory branches.
				var compiledExpr = OrderExpression.Compile();
				
				// Many query providers return objects implementing IOrderedQueryable before any
				// OrderBy, so the expression's static type is checked too. Only a real prior
				// ordering gets ThenBy. After OrderBy on a name, for example, this key becomes the
				// secondary one.
				if (Enum is IOrderedQueryable<T1> && (Enum as IQueryable<T1>).Expression.Type == typeof(IOrderedQueryable<T1>))
				{
					if (IsOrderBy)
						Enum = (Enum as IOrderedQueryable<T1>).ThenBy(OrderExpression);
					else
						Enum = (Enum as IOrderedQueryable<T1>).ThenByDescending(OrderExpression);
				}
				else if (Enum is IQueryable<T1>)
				{
					if (IsOrderBy)
						Enum = (Enum as IQueryable<T1>).OrderBy(OrderExpression);
					else
						Enum = (Enum as IQueryable<T1>).OrderByDescending(OrderExpression);
				}
				else if (Enum is IOrderedEnumerable<T1>)
				{
					// A LINQ to Objects ordering is extended, keeping earlier keys primary.
					if (IsOrderBy)
						Enum = (Enum as IOrderedEnumerable<T1>).ThenBy(compiledExpr);
					else
						Enum = (Enum as IOrderedEnumerable<T1>).ThenByDescending(compiledExpr);
				}
				else
				{
					// An unordered sequence starts a new ordering on this key.
					if (IsOrderBy)
						Enum = Enum.OrderBy(compiledExpr);
					else
						Enum = Enum.OrderByDescending(compiledExpr);
				}			
			}
			
			/// <summary>
			/// Builds the key from an explicit member source and records the parameter in
			/// SortContext. Later calls to the other overload then bind to the same parameter.
			/// </summary>
			public override void Append<T1>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T1> Enum, bool? ascending, out AppendResult next, out bool success) {
				
				 success = true;
				next = this;

				var IsOrderBy = ascending.HasValue ? ascending.Value : DefaultAscending;

				SortContext.CachedParameter = parameter;
				
				Expression<Func<T1,string>> OrderExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, "__2074010347"), parameter) as Expression<Func<T1,string>>;
				
				var compiledExpr = OrderExpression.Compile();
				
				if (Enum is IOrderedQueryable<T1> && (Enum as IQueryable<T1>).Expression.Type == typeof(IOrderedQueryable<T1>))
				{
					if (IsOrderBy)
						Enum = (Enum as IOrderedQueryable<T1>).ThenBy(OrderExpression);
					else
						Enum = (Enum as IOrderedQueryable<T1>).ThenByDescending(OrderExpression);
				}
				else if (Enum is IQueryable<T1>)
				{
					if (IsOrderBy)
						Enum = (Enum as IQueryable<T1>).OrderBy(OrderExpression);
					else
						Enum = (Enum as IQueryable<T1>).OrderByDescending(OrderExpression);
				}
				else if (Enum is IOrderedEnumerable<T1>)
				{
					if (IsOrderBy)
						Enum = (Enum as IOrderedEnumerable<T1>).ThenBy(compiledExpr);
					else
						Enum = (Enum as IOrderedEnumerable<T1>).ThenByDescending(compiledExpr);
				}
				else
				{
					if (IsOrderBy)
						Enum = Enum.OrderBy(compiledExpr);
					else
						Enum = Enum.OrderByDescending(compiledExpr);
				}			
			}

	        /// <summary>
	        /// Items gets four fixed criteria, plus a fifth when FileSystemSyncView.IsInitialized.
	        /// Unless DisableDefaultSort is set, it also gets the first GroupMarker found in
	        /// ColumnSource.Columns.
	        /// </summary>
	        protected override void BuildCriteria() {
	            List<AppendResult> criteria;
	            AppendResult criterion;

	            criteria = new List<AppendResult>(new AppendResult[]{new DataAppNameSortCriterion<ItemType>(false,false,false,false),
	                                                                new __550865498<ItemType>(false,false,false,false),
	                                                                new __1964225221<ItemType>(true,false,false,false),
	                                                                new __874436483<ItemType>(true,false,false,false)});
	            if (FileSystemSyncView.IsInitialized)
	               criteria.AddRange(new AppendResult[]{new __290274475<ItemType>(false,false,false)});
	            if (!DisableDefaultSort) {
	                // This loop runs before the GroupMarker is added, so the marker's own
	                // DisableDefaultSort stays as it was.
	                foreach (var item in criteria) {
	                    criterion = item;
	                    criterion.DisableDefaultSort = false;
	                }
	                if (ColumnSource != null)
	                    foreach (var o in ColumnSource.Columns) {
	                        criterion = o;
	                        // Stops at the first GroupMarker, so at most one column is added.
	                        if (o is GroupMarker){
	                            criteria.Add(criterion);
	                            break;
	                        }
	                    }
	            }
	            Items = criteria.ToArray();
	        }
		}

		public partial class DataAppNameSortCriterion<ItemType> : AppendResult
		{

			public DataAppNameSortCriterion() {}
	                    
	        public DataAppNameSortCriterion(bool isFileAttribute,bool isSet,bool isNegated) {
	            IsFileAttribute = isFileAttribute;
	            IsSet = isSet;
	            IsNegated = isNegated;
	        }
					
	        public DataAppNameSortCriterion(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) {
	            IsFileAttribute = isFileAttribute;
	            IsSet = isSet;
	            IsRequired = isRequired;
	            IsNegated = isNegated;
	        }
					
			public override AppendResult Clone() {
				return new DataAppNameSortCriterion<ItemType>();
			}
			public override string Name {
				get {
					return "DataAppName";
				}
			}
			public override string Property {
				get{
					return "_247287060";
				}
			}
			
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Follows the same pattern as ApplIdSortCriterion.ApplyTo, chaining to the _909329986
			/// of the next result returned by Append.
			/// </summary>
			public override void ApplyTo<T1>(ref IEnumerable<T1> Enum, out bool success) {
				AppendResult next;
				
				Append(ref Enum, out next, out success);
				if (next._909329986 != null && success)
					next._909329986.ApplyTo(ref Enum, out success);
			}

			public override void Append<T1>(ref IEnumerable<T1> Enum,out AppendResult next, out bool success) {
			
				// A null direction selects DefaultAscending in the overload taking ascending.
				Append(ref Enum, null, out next, out success);
			}
		}
		#endregion 
	}
}
#pragma warning restore 1591
