/*
 * Builds sorted and filtered sequences of file entries for FileListFilter. Each of the three
 * flag-sort queries does the same steps in order. It sorts Source by one FileEntry2 member,
 * ascending or descending according to QueryContext._566407612, and lets QueryContext._909329986
 * rework the result. It then appends entries from named FileNodes not already present and applies
 * a predicate from BuildPredicate, ANDed with FilterExpression when that is set. IQueryable
 * sources stay IQueryable so their filter remains an expression tree, while other sources get
 * compiled delegates. AscendingFilter only stores excluded names and can clone itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data; 
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using Expression = System.Linq.Expressions.Expression;
	
	
	public partial class FileListFilter : DependencyObject, IPagedDocument
	{
		public partial class FirstFlagSortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Sorts by DeviceProperty, then appends and filters; whenever a step reports failure
			/// it returns null and succeeded is left false.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				
				IEnumerable<FileNode> file_systems;
				FileNode[] storages;
				bool fs_exists;
				AppendResult media_query_result;
				
				// Starts as true so a run where no step reports failure ends with success.
				succeeded = true;
				
				// True gives OrderBy and false gives OrderByDescending; an IQueryable source is
				// kept as a query so the later Where can still take an expression tree.
				if (QueryContext._566407612) {
					if (Source is IQueryable<ItemType>)
						result = (Source as IQueryable<ItemType>)
							.OrderBy(d => (d as FileEntry2).DeviceProperty) as IEnumerable<ItemType>;
					else result = Source.OrderBy(d => (d as FileEntry2).DeviceProperty);
				}
				else {
					if (Source is IQueryable<ItemType>)
						result = ((Source as IQueryable<ItemType>)
							.OrderByDescending(d => (d as FileEntry2).DeviceProperty) as IEnumerable<ItemType>);
					else result = Source.OrderByDescending(d => (d as FileEntry2).DeviceProperty);
				}
				
				// The result is passed by ref, so this call may replace the sequence before the
				// name-based appends.
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				
				// With null or empty FilterNames no nodes are appended and only sorting and
				// filtering apply.
				if (FilterNames != null && FilterNames.Length > 0) {
					storages = QueryContext._976691184;
					// Where binds the array read from _976691184 now, so reusing the storages
					// variable on the next line does not change which nodes are tested.
					file_systems = storages.Where(d => FilterNames.Contains(d.Name));
					
					storages = QueryContext.__1125584296;
					
					foreach (FileNode filesystem in file_systems)
					{
						// A node is skipped when its own _213761316 is true or when its non-null
						// _426120368 has _213761316 true.
						if (filesystem._213761316 || (filesystem._426120368 != null && filesystem._426120368._213761316)) continue;
						
						fs_exists = false;
						// Linear name match against __1125584296; for example, with FilterNames
						// {"A","B"} and that array holding B, only A is appended.
						foreach (FileNode fs in storages)
							if (fs.Name == filesystem.Name) { fs_exists = true; break; }
						
						// Append receives the same direction flag as the sort and may replace
						// result through ref; the AppendResult it returns is not read here.
						if (!fs_exists) {
							filesystem._377027632.Append(ref result, QueryContext._566407612
							                      , out media_query_result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				
				// first_query is the expression form for IQueryable results, second_query the
				// delegate form, and combined_query the delegate used when both filters exist.
				Expression<Func<ItemType, bool>> first_query = null;
				Func<ItemType, bool> second_query = null;
				Func<ItemType, bool> combined_query = null;
				
				ParameterExpression parameter;
				// Reusing FilterExpression's parameter lets the AndAlso below join both bodies
				// under one lambda with a single parameter; without a FilterExpression a "d"
				// parameter is created once and cached on the instance.
				if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
				else parameter = this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d"));
				
				BuildPredicate(entry, FilterNames, parameter
				           , out first_query, out second_query, out succeeded);
				if (!succeeded) return null;
				
				// Either filter alone is used as is; both together are ANDed in expression and
				// delegate form.
				if (FilterExpression != null) {
					if (first_query != null) {
						first_query = Expression.Lambda<Func<ItemType, bool>>
							(Expression.AndAlso(first_query.Body, FilterExpression.Body), parameter);
						
						// The lambda reads second_query when it runs, so it uses the delegate
						// BuildPredicate produced.
						combined_query = (d) => second_query(d) && FilterPredicate(d);
					}
					else { first_query = FilterExpression; second_query = FilterPredicate; }
				}
				
				// When neither BuildPredicate nor FilterExpression yields a predicate, the sorted
				// and appended sequence is returned unfiltered.
				if (first_query != null) {
					// Checks result rather than Source because the earlier ref calls may have
					// changed its type; a non-queryable sequence with only a BuildPredicate filter
					// uses second_query.
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(first_query);
					else result = result.Where(combined_query ?? second_query);
				}
				
				return result;
			}
		}
		
		/// <summary>
		/// Same pipeline as FirstFlagSortQuery, sorting by __1455719150 and keeping its own
		/// FilterNames.
		/// </summary>
		public class SecondFlagSortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Names used to pick FileNodes from QueryContext._976691184 for appending and passed
			/// on to BuildPredicate.
			/// </summary>
			protected string[] FilterNames = null;
			
			public SecondFlagSortQuery(string[] filterNames)
			{ FilterNames = filterNames; }
			
			/// <summary>
			/// The copy shares the same FilterNames array and ParameterExpr; only those two are
			/// passed on in this call.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SecondFlagSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				
				IEnumerable<FileNode> file_systems;
				FileNode[] storages;
				bool fs_exists;
				AppendResult media_query_result;
				
				succeeded = true;
				
				// The key is __1455719150; every step after the sort matches FirstFlagSortQuery.
				if (QueryContext._566407612) {
					if (Source is IQueryable<ItemType>)
						result = (Source as IQueryable<ItemType>)
							.OrderBy(d => (d as FileEntry2).__1455719150) as IEnumerable<ItemType>;
					else result = Source.OrderBy(d => (d as FileEntry2).__1455719150);
				}
				else {
					if (Source is IQueryable<ItemType>)
						result = ((Source as IQueryable<ItemType>)
							.OrderByDescending(d => (d as FileEntry2).__1455719150) as IEnumerable<ItemType>);
					else result = Source.OrderByDescending(d => (d as FileEntry2).__1455719150);
				}
				
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				
				if (FilterNames != null && FilterNames.Length > 0) {
					storages = QueryContext._976691184;
					file_systems = storages.Where(d => FilterNames.Contains(d.Name));
					
					storages = QueryContext.__1125584296;
					
					foreach (FileNode filesystem in file_systems)
					{
						if (filesystem._213761316 || (filesystem._426120368 != null && filesystem._426120368._213761316)) continue;
						
						fs_exists = false;
						foreach (FileNode fs in storages)
							if (fs.Name == filesystem.Name) { fs_exists = true; break; }
						
						if (!fs_exists) {
							filesystem._377027632.Append(ref result, QueryContext._566407612
							                      , out media_query_result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				
				Expression<Func<ItemType, bool>> first_query = null;
				Func<ItemType, bool> second_query = null;
				Func<ItemType, bool> combined_query = null;
				
				ParameterExpression parameter;
				if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
				else parameter = this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d"));
				
				BuildPredicate(entry, FilterNames, parameter
				           , out first_query, out second_query, out succeeded);
				if (!succeeded) return null;
				
				if (FilterExpression != null) {
					if (first_query != null) {
						first_query = Expression.Lambda<Func<ItemType, bool>>
							(Expression.AndAlso(first_query.Body, FilterExpression.Body), parameter);
						
						combined_query = (d) => second_query(d) && FilterPredicate(d);
					}
					else { first_query = FilterExpression; second_query = FilterPredicate; }
				}
				
				if (first_query != null) {
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(first_query);
					else result = result.Where(combined_query ?? second_query);
				}
				
				return result;
			}
		}
		
		/// <summary>
		/// Same pipeline again, keyed on _226531243.
		/// </summary>
		public class ThirdFlagSortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Same role as in SecondFlagSortQuery: selects nodes for appending and feeds
			/// BuildPredicate.
			/// </summary>
			protected string[] FilterNames = null;
			
			public ThirdFlagSortQuery(string[] filterNames)
			{ FilterNames = filterNames; }
			
			public override IQueryCopy Clone()
			{
				// Shares FilterNames and ParameterExpr with the copy, as the other clones do.
				return new ThirdFlagSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				
				IEnumerable<FileNode> file_systems;
				FileNode[] storages;
				bool fs_exists;
				AppendResult media_query_result;
				
				succeeded = true;
				
				// The key is _226531243; the appends and filter steps below match the other two
				// queries.
				if (QueryContext._566407612) {
					if (Source is IQueryable<ItemType>)
						result = (Source as IQueryable<ItemType>)
							.OrderBy(d => (d as FileEntry2)._226531243) as IEnumerable<ItemType>;
					else result = Source.OrderBy(d => (d as FileEntry2)._226531243);
				}
				else {
					if (Source is IQueryable<ItemType>)
						result = ((Source as IQueryable<ItemType>)
							.OrderByDescending(d => (d as FileEntry2)._226531243) as IEnumerable<ItemType>);
					else result = Source.OrderByDescending(d => (d as FileEntry2)._226531243);
				}
				
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				
				if (FilterNames != null && FilterNames.Length > 0) {
					storages = QueryContext._976691184;
					file_systems = storages.Where(d => FilterNames.Contains(d.Name));
					
					storages = QueryContext.__1125584296;
					
					foreach (FileNode filesystem in file_systems)
					{
						if (filesystem._213761316 || (filesystem._426120368 != null && filesystem._426120368._213761316)) continue;
						
						fs_exists = false;
						foreach (FileNode fs in storages)
							if (fs.Name == filesystem.Name) { fs_exists = true; break; }
						
						if (!fs_exists) {
							filesystem._377027632.Append(ref result, QueryContext._566407612
							                      , out media_query_result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				
				Expression<Func<ItemType, bool>> first_query = null;
				Func<ItemType, bool> second_query = null;
				Func<ItemType, bool> combined_query = null;
				
				ParameterExpression parameter;
				if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
				else parameter = this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d"));
				
				BuildPredicate(entry, FilterNames, parameter
				           , out first_query, out second_query, out succeeded);
				if (!succeeded) return null;
				
				if (FilterExpression != null) {
					if (first_query != null) {
						first_query = Expression.Lambda<Func<ItemType, bool>>
							(Expression.AndAlso(first_query.Body, FilterExpression.Body), parameter);
						
						combined_query = (d) => second_query(d) && FilterPredicate(d);
					}
					else { first_query = FilterExpression; second_query = FilterPredicate; }
				}
				
				if (first_query != null) {
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(first_query);
					else result = result.Where(combined_query ?? second_query);
				}
				
				return result;
			}
		}
		
		public partial class AscendingFilter<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Names stored by the constructor; none of the code here reads them.
			/// </summary>
			protected string[] ExcludedNames = null;
			
			public AscendingFilter(string[] excludedNames)
			{ ExcludedNames = excludedNames; }
			
			/// <summary>
			/// The clone keeps the same ExcludedNames array and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new AscendingFilter<ItemType>(ExcludedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
