/*
 * Defines query objects nested in FileListView13 that turn a source sequence of file entries into
 * an ordered, extended and filtered result. Each BuildQuery shown runs the same pipeline: order
 * Source by a nullable boolean property of FileEntry4, let the current node's column apply itself,
 * append columns for named nodes not yet applied, then AND the filter from BuildFilter with any
 * existing FilterExpression. Queryable sources get expression trees so their provider can
 * translate them, and other sequences get delegates. Any step that reports ok = false stops the
 * pipeline and makes BuildQuery return null. SortedNameFilterAlt, PlainSortQuery and
 * SortedNameFilterThird differ only in which property serves as the sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;



namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
	#region SortHelper types


	#region DirSortHelper

	#region SortedNameFilterAlt
	/// <summary>
	/// Query that sorts by one FileEntry4 flag and then applies the node and name steps shared with
	/// the other query classes here.
	/// </summary>
	public class SortedNameFilterAlt<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
	{
		/// <summary>
		/// Node names whose columns BuildQuery appends and which are passed on to BuildFilter; null
		/// or empty skips the append step.
		/// </summary>
		protected string[] Names = null;
		public SortedNameFilterAlt(string[] names) 
		{ 
			Names = names; 
		}
		
		
		/// <summary>
		/// The clone keeps the same Names array reference and ParameterExpr, so later changes to
		/// the array's contents show up in both objects.
		/// </summary>
		public override IQueryCopy Clone() 
		{
			return new FileListView13.SortedNameFilterAlt<ItemType>(Names) { ParameterExpr = ParameterExpr};
		}
		
		
		/// <summary>
		/// Returns a deferred sequence, or null as soon as ApplyTo, Append or BuildFilter sets ok
		/// to false.
		/// </summary>
		public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok) 
		{
			ok = true;
			
			IEnumerable<ItemType> result = null;

			// Keys are bool?, so the default comparer ranks null below false below true: keys
			// {true, null, false} sort to null, false, true ascending and to true, false, null
			// descending.
			if (QueryContext.IsAscending) 
			{
				// Only a queryable Source gets an expression tree; AsQueryable hands an existing
				// IQueryable straight back.
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					// The getter is found on IFileEntry by name with an empty parameter list; if
					// GetMethod returns null, Expression.Property throws ArgumentNullException,
					// and the property must be bool? or Expression.Lambda rejects the body.
					result = Queryable.OrderBy(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get___1947635438", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderBy(Source, d => (d as Data.FileSystemVShellDB.FileEntry4).__1947635438);
			}
			else 
			{
				// Same as the ascending branch except for OrderByDescending.
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					result = Queryable.OrderByDescending(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get___1947635438", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderByDescending(Source, d => (d as Data.FileSystemVShellDB.FileEntry4).__1947635438);
			}


			// Receives Append's status but is not read afterwards.
			AppendResult appendResult;

			// check current node
			if (QueryContext.CurrentNode != null)
			{
				// ApplyTo may replace result by reference, so every later step works on the
				// sequence it produces.
				QueryContext.CurrentNode.Column.ApplyTo<ItemType>(ref result, out ok);
				if (!ok) return null;
			}


			// append selected nodes
			if (Names != null && Names.Length > 0)
			{
				FileNode[] allNodes = QueryContext.AllNodes;
				// Matches nodes by exact name against Names; duplicate names in AllNodes give one
				// item each.
				IEnumerable<FileNode> items = Enumerable.Where(allNodes, d => Enumerable.Contains(Names, d.Name));

				FileNode[] appliedNodes = QueryContext.AppliedNodes;
				foreach (FileNode item in items)
				{
					// Skips a node that is disabled itself or whose direct parent is disabled; &&
					// binds tighter than ||, so Parent is null-checked before use.
					if (item.IsDisabled || item.Parent != null && item.Parent.IsDisabled) continue;
					bool found = false;
					// Nodes already applied, matched by name, are not appended again. Example:
					// Names {A, B}, AllNodes {A, B, C}, AppliedNodes {A} appends only B.
					foreach (FileNode applied in appliedNodes)
						if (applied.Name == item.Name)
						{ found = true; break; }
					if (!found)
					{
						// Each append builds on the result of the previous one, so node order in
						// AllNodes decides the order of the appends.
						item.Column.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
						if (!ok) return null;
					}
				}
			}



			/* Q1
			* Data directories source preprocessing for actual query filter generation only
			* Replaces query source request by used in filter incorporated request
			* Does not change actual order info options
			*/
			var filter=(Expression<Func<ItemType, bool>>)null;
			Func<ItemType, bool> predicate=null;
			Func<ItemType, bool> combinedPredicate=null;
			// The combined lambda must reuse FilterExpression's own parameter, because its body
			// refers to that ParameterExpression; otherwise a "d" parameter is created once and
			// cached in FilterParameter for later calls.
			var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"));
			// Supplies both an expression form and a delegate form of the filter, so either kind
			// of sequence can be filtered below.
			BuildFilter(entry, Names, parameter, out filter, out predicate, out ok);
			if (!ok) return null;

			if (FilterExpression != null)
			{
				if (filter != null)
				{
					// Joins both conditions with a short-circuit AND; the new filter comes first.
					var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
					filter = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
          // Delegate counterpart of the joined expression, used for sequences that are not
          // queryable.
          combinedPredicate = d => predicate(d) && FilterPredicate(d);
				}
				else
				{
					// With no new filter, the existing expression and delegate are used unchanged.
					filter = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			/* end Q1 */
			if (filter != null) if (result is IQueryable<ItemType>) result = Queryable.Where(Queryable.AsQueryable(result), filter); else result = Enumerable.Where(result, combinedPredicate ?? predicate);

			// No Where is added when both filters are absent, leaving the sort and node steps as
			// the whole query.
			return result;
		
		}
	}
	#endregion

	#region FirstFlagQuery
	public partial class FirstFlagQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
	{
		/// <summary>
		/// Names given to the constructor and copied into clones.
		/// </summary>
		protected string[] Names = null;
		public FirstFlagQuery(string[] names) 
		{ 
			Names = names; 
		}
		
		
		/// <summary>
		/// Like the other clones, this shares Names by reference.
		/// </summary>
		public override IQueryCopy Clone() 
		{
			return new FileListView13.FirstFlagQuery<ItemType>(Names) { ParameterExpr = ParameterExpr};
		}
	}
	#endregion

	#region PlainSortQuery

	public partial class PlainSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
	{
		/// <summary>
		/// Same pipeline as SortedNameFilterAlt.BuildQuery, but the sort key is the _226531243
		/// property.
		/// </summary>
		public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok) 
		{
			ok = true;
			
			IEnumerable<ItemType> result = null;

			if (QueryContext.IsAscending) 
			{
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					// Key lookup by getter name, as in the other classes; the property must be
					// bool? to fit the lambda type.
					result = Queryable.OrderBy(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get__226531243", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderBy(Source, d => (d as Data.FileSystemVShellDB.FileEntry4)._226531243);
			}
			else 
			{
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					result = Queryable.OrderByDescending(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get__226531243", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderByDescending(Source, d => (d as Data.FileSystemVShellDB.FileEntry4)._226531243);
			}


			AppendResult appendResult;

			// check current node
			if (QueryContext.CurrentNode != null) 
			{
				// A failure from the current node's column aborts before any names are appended.
				QueryContext.CurrentNode.Column.ApplyTo<ItemType>(ref result, out ok);
				if (!ok) return null;
			}


			// append selected nodes
			if (Names != null && Names.Length > 0)
			{
				FileNode[] allNodes = QueryContext.AllNodes;
				IEnumerable<FileNode> items = Enumerable.Where(allNodes, d => Enumerable.Contains(Names, d.Name));

				FileNode[] appliedNodes = QueryContext.AppliedNodes;
				foreach (FileNode item in items)
				{
          // A disabled node, or one with a disabled parent, contributes no column.
          if (item.IsDisabled || item.Parent != null && item.Parent.IsDisabled) continue;
					bool found = false;
					foreach (FileNode applied in appliedNodes)
						if (applied.Name == item.Name)
						{ found = true; break; }
					if (!found)
					{
						item.Column.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
						if (!ok) return null;
					}
				}
			}



			/* Q1
			* Data directories source preprocessing for actual query filter generation only
			* Replaces query source request by used in filter incorporated request
			* Does not change actual order info options
			*/
			var filter=(Expression<Func<ItemType, bool>>)null;
			Func<ItemType, bool> predicate=null;
			Func<ItemType, bool> combinedPredicate=null;
			// Parameter choice keeps the joined expression bound to a single ParameterExpression.
			var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"));
			BuildFilter(entry, Names, parameter, out filter, out predicate, out ok);
			if (!ok) return null;

			if (FilterExpression != null)
			{
				if (filter != null)
				{
					var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
					filter = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
          // Evaluates the new predicate first, so FilterPredicate runs only for items that pass
          // it.
          combinedPredicate = d => predicate(d) && FilterPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			/* end Q1 */
			if (filter != null) if (result is IQueryable<ItemType>) result = Queryable.Where(Queryable.AsQueryable(result), filter); else result = Enumerable.Where(result, combinedPredicate ?? predicate);

			// Queryable results stay queryable through every step, so filtering can still be
			// translated by the provider.
			return result;
		}
	}
	#endregion

	#region SortedNameFilterThird
	/// <summary>
	/// Third variant of the sorted name query; only the sort key property differs.
	/// </summary>
	public class SortedNameFilterThird<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
	{
		protected string[] Names = null;
		public SortedNameFilterThird(string[] names) 
		{ 
			Names = names; 
		}
		
		
		public override IQueryCopy Clone() 
		{
			return new FileListView13.SortedNameFilterThird<ItemType>(Names) { ParameterExpr = ParameterExpr};
		}
		
		
		/// <summary>
		/// Pipeline order: sort, current node, appended nodes, then filter; moving the filter
		/// earlier would change what ApplyTo and Append receive.
		/// </summary>
		public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok) 
		{
			ok = true;
			
			IEnumerable<ItemType> result = null;

			if (QueryContext.IsAscending) 
			{
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					// Sort key is the __208263238 property, read through a TypeAs cast to
					// FileEntry4.
					result = Queryable.OrderBy(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get___208263238", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderBy(Source, d => (d as Data.FileSystemVShellDB.FileEntry4).__208263238);
			}
			else 
			{
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> vTemp = Queryable.AsQueryable<ItemType>(Source);
					ParameterExpression pp = Expression.Parameter(typeof(ItemType), "d");
					result = Queryable.OrderByDescending(vTemp, Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(pp, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(IFileEntry).GetMethod("get___208263238", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new[] { pp }));
				}
				else
					result = Enumerable.OrderByDescending(Source, d => (d as Data.FileSystemVShellDB.FileEntry4).__208263238);
			}


			AppendResult appendResult;

			// check current node
			if (QueryContext.CurrentNode != null)
			{
				QueryContext.CurrentNode.Column.ApplyTo<ItemType>(ref result, out ok);
				if (!ok) return null;
			}


			// append selected nodes
			if (Names != null && Names.Length > 0)
			{
				// AllNodes is read once per call, so the append loop sees a single snapshot of the
				// array.
				FileNode[] allNodes = QueryContext.AllNodes;
				IEnumerable<FileNode> items = Enumerable.Where(allNodes, d => Enumerable.Contains(Names, d.Name));

				FileNode[] appliedNodes = QueryContext.AppliedNodes;
				foreach (FileNode item in items)
				{
          // Disabled checks come before the applied-name scan, so skipped nodes are never
          // compared.
          if (item.IsDisabled || item.Parent != null && item.Parent.IsDisabled) continue;
					bool found = false;
					foreach (FileNode applied in appliedNodes)
						if (applied.Name == item.Name)
						{ found = true; break; }
					if (!found)
					{
						item.Column.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
						if (!ok) return null;
					}
				}
			}



			/* Q1
			* Data directories source preprocessing for actual query filter generation only
			* Replaces query source request by used in filter incorporated request
			* Does not change actual order info options
			*/
			var filter=(Expression<Func<ItemType, bool>>)null;
			Func<ItemType, bool> predicate=null;
			Func<ItemType, bool> combinedPredicate=null;
			// Reusing or caching the parameter keeps repeated calls on this object using the same
			// ParameterExpression.
			var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"));
			BuildFilter(entry, Names, parameter, out filter, out predicate, out ok);
			if (!ok) return null;

			if (FilterExpression != null)
			{
				if (filter != null)
				{
					var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
					filter = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
          // The lambda captures predicate, which is not reassigned after this line, so it calls
          // BuildFilter's delegate.
          combinedPredicate = d => predicate(d) && FilterPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			/* end Q1 */
			if (filter != null) if (result is IQueryable<ItemType>) result = Queryable.Where(Queryable.AsQueryable(result), filter); else result = Enumerable.Where(result, combinedPredicate ?? predicate);

			// Nothing is enumerated here; the query runs when the caller iterates the result.
			return result;
		
		}
	}
	#endregion

	#endregion

	#endregion
	}
}
