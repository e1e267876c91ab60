/*
 * Orders a source of file entries by one key (a long, a string or a flag value), extends it with a
 * child query and with the queries of named nodes not yet loaded, then narrows it with a filter
 * built from the name list and an optional LINQ filter. Each BuildQuery reports through one out
 * flag, loaded, and returns null as soon as any step reports unloaded data, so callers must test
 * the flag before using the result. IQueryable sources stay IQueryable and are filtered with
 * expression trees, while other sources get compiled delegates. Clone builds a new query with the
 * same name list and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : DependencyObject, IPagedDocument
	{
		public partial class LongSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Builds the query in four steps: sort, child query, node appends, filter. Any step
			/// that sets loaded to false ends the build with null.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry fsinfo, out Boolean loaded)
			{
				IEnumerable<ItemType> filtered;
				IEnumerable<FileNode> nodes;
				FileNode[] loadedNodes;
				Boolean isLoaded;
				AppendResult t;
				Expression<Func<ItemType, bool>> filter;
				Func<ItemType, bool> fub;
				Func<ItemType, bool> cff;
				ParameterExpression par;
				loaded = true;
				// Each appended node query gets the same direction flag, so its results follow the
				// same order.
				if (QueryContext.Ascending)
				{
					// The expression-tree branch keeps the query IQueryable so its provider
					// receives the ordering. Inside the tree the key is read through FileRecord23,
					// while the enumerable branch casts straight to IFileEntry.
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).LongValue);
					else filtered = this.Source.OrderBy(d => ((IFileEntry)d).LongValue);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).LongValue);
					else filtered = this.Source.OrderByDescending(d => ((IFileEntry)d).LongValue);
				}
				// Apply may replace filtered through the ref parameter, so every later step builds
				// on the child's result.
				if (QueryContext.Child != null)
				{
					QueryContext.Child.Query.Apply<ItemType>(ref filtered, out loaded);
					if (!loaded) return null;
				}
				// Example: NameFilter is {"a","b"}. Node a is unloaded with no parent, and node b
				// is unloaded but its parent is loaded. If no entry in LoadedNodes is named "a",
				// only a's query is appended. b is skipped because its loaded parent already
				// covers it.
				if (NameFilter != null && NameFilter.Length > 0)
				{
					nodes = QueryContext.Nodes.Where(d => NameFilter.Contains(d.Name));
					loadedNodes = QueryContext.LoadedNodes;
					foreach (FileNode si in nodes)
						if (!si.IsLoaded)
						{
							if (si.Parent == null || !si.Parent.IsLoaded)
							{
								isLoaded = false;
								// A linear scan matched by name only, so a loaded node with the
								// same name anywhere in LoadedNodes stops the append.
								foreach (FileNode ln in loadedNodes)
									if (ln.Name == si.Name)
									{
										isLoaded = true;
										break;
									}
								if (!isLoaded)
								{
									si.Query.Append<ItemType>(ref filtered, new bool?(QueryContext.Ascending), out t, out loaded);
									if (!loaded) return null;
								}
							}
						}
				}
				filter = null;
				fub = null;
				cff = null;
				// Using linqFilter's own parameter lets its body be joined with the built filter
				// in one lambda. Without a LINQ filter, one default parameter is created on first
				// use and cached in defaultParameter for later builds.
				if (linqFilter != null) par = linqFilter.Parameters[0]; else { if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d"); par = defaultParameter; }
				BuildFilter(fsinfo, NameFilter, par, out filter, out fub, out loaded);
				if (!loaded) return null;
				if (linqFilter != null)
				{
					if (filter != null)
					{
						// AndAlso over the two bodies only works because both refer to the same
						// par.
						var body = Expression.AndAlso(filter.Body, linqFilter.Body);
						var pee = new ParameterExpression[] { par
						};
						filter = Expression.Lambda<Func<ItemType, System.Boolean>>(body, pee);
						// The in-memory counterpart of the combined expression. linqFilter2 runs
						// only for items that fub accepts.
						cff = o => fub.Invoke(o) && this.linqFilter2.Invoke(o);
					}
					else
					{
						// With no built filter, the LINQ filter is used alone, in both its
						// expression and its compiled form.
						filter = linqFilter;
						fub = linqFilter2;
					}
				}
				if (filter != null)
				{
					// The same choice as in sorting: providers get the expression, and in-memory
					// sequences get the combined delegate when one exists, otherwise fub.
					if (filtered is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)filtered).AsQueryable().Where(filter);
					else
						filtered = filtered.Where(cff != null ? cff : fub);
				}
				// If no filter was produced, the ordered (and possibly extended) sequence is
				// returned as it is. OrderBy and Where are deferred, so they run only when the
				// caller enumerates.
				return filtered;
			}
		}
		/// <summary>
		/// The same pipeline as LongSortedQuery, keyed on StringValue.
		/// </summary>
		public class StringSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Names of nodes whose unloaded queries are appended, also passed to BuildFilter. A
			/// null or empty array skips the append step.
			/// </summary>
			protected System.String[] NameFilter = null;
			public StringSortedQuery(System.String[] nameFilter)
			{
				NameFilter = nameFilter;
			}
			/// <summary>
			/// The clone shares the same NameFilter array reference and copies ParameterExpr.
			/// </summary>
			public override IQueryClone Clone()
			{
				return new FileListControl2.StringSortedQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
			}
			public override IEnumerable<ItemType> BuildQuery(IFileEntry fsinfo, out Boolean loaded)
			{
				IEnumerable<ItemType> filtered;
				IEnumerable<FileNode> nodes;
				FileNode[] loadedNodes;
				Boolean isLoaded;
				AppendResult t;
				Expression<Func<ItemType, bool>> filter;
				Func<ItemType, bool> fub;
				Func<ItemType, bool> cff;
				ParameterExpression par;
				loaded = true;
				// From here the method matches LongSortedQuery step for step. Only the sort key
				// differs.
				if (QueryContext.Ascending)
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).StringValue);
					else filtered = this.Source.OrderBy(d => ((IFileEntry)d).StringValue);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).StringValue);
					else filtered = this.Source.OrderByDescending(d => ((IFileEntry)d).StringValue);
				}
				if (QueryContext.Child != null)
				{
					QueryContext.Child.Query.Apply<ItemType>(ref filtered, out loaded);
					if (!loaded) return null;
				}
				// Unloaded named nodes are appended only when their parent is missing or unloaded
				// and no loaded node has the same name.
				if (NameFilter != null && NameFilter.Length > 0)
				{
					nodes = QueryContext.Nodes.Where(d => NameFilter.Contains(d.Name));
					loadedNodes = QueryContext.LoadedNodes;
					foreach (FileNode si in nodes)
						if (!si.IsLoaded)
						{
							if (si.Parent == null || !si.Parent.IsLoaded)
							{
								isLoaded = false;
								foreach (FileNode ln in loadedNodes)
									if (ln.Name == si.Name)
									{
										isLoaded = true;
										break;
									}
								if (!isLoaded)
								{
									si.Query.Append<ItemType>(ref filtered, new bool?(QueryContext.Ascending), out t, out loaded);
									if (!loaded) return null;
								}
							}
						}
				}
				filter = null;
				fub = null;
				cff = null;
				// The parameter choice must come before BuildFilter, since the built filter and
				// linqFilter have to share it to be combined.
				if (linqFilter != null) par = linqFilter.Parameters[0]; else { if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d"); par = defaultParameter; }
				BuildFilter(fsinfo, NameFilter, par, out filter, out fub, out loaded);
				if (!loaded) return null;
				if (linqFilter != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, linqFilter.Body);
						var pee = new ParameterExpression[] { par
						};
						filter = Expression.Lambda<Func<ItemType, System.Boolean>>(body, pee);
						// Both compiled checks must pass, in the same order as the combined
						// expression.
						cff = o => fub.Invoke(o) && this.linqFilter2.Invoke(o);
					}
					else
					{
						filter = linqFilter;
						fub = linqFilter2;
					}
				}
				if (filter != null)
				{
					if (filtered is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)filtered).AsQueryable().Where(filter);
					else
						filtered = filtered.Where(cff != null ? cff : fub);
				}
				return filtered;
			}
		}
		/// <summary>
		/// The same pipeline again, keyed on FlagValue.
		/// </summary>
		public class BoolSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Name list used as in StringSortedQuery.
			/// </summary>
			protected System.String[] NameFilter = null;
			public BoolSortedQuery(System.String[] nameFilter)
			{
				NameFilter = nameFilter;
			}
			/// <summary>
			/// Copies the name list reference and ParameterExpr into a new BoolSortedQuery.
			/// </summary>
			public override IQueryClone Clone()
			{
				return new FileListControl2.BoolSortedQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
			}
			public override IEnumerable<ItemType> BuildQuery(IFileEntry fsinfo, out Boolean loaded)
			{
				IEnumerable<ItemType> filtered;
				IEnumerable<FileNode> nodes;
				FileNode[] loadedNodes;
				Boolean isLoaded;
				AppendResult t;
				Expression<Func<ItemType, bool>> filter;
				Func<ItemType, bool> fub;
				Func<ItemType, bool> cff;
				ParameterExpression par;
				loaded = true;
				// For in-memory sources the default bool comparer puts false before true, so
				// ascending lists unflagged entries first.
				if (QueryContext.Ascending)
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).FlagValue);
					else filtered = this.Source.OrderBy(d => ((IFileEntry)d).FlagValue);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).FlagValue);
					else filtered = this.Source.OrderByDescending(d => ((IFileEntry)d).FlagValue);
				}
				if (QueryContext.Child != null)
				{
					QueryContext.Child.Query.Apply<ItemType>(ref filtered, out loaded);
					if (!loaded) return null;
				}
				// Node appends stop at the first unloaded result, leaving loaded false and
				// returning null.
				if (NameFilter != null && NameFilter.Length > 0)
				{
					nodes = QueryContext.Nodes.Where(d => NameFilter.Contains(d.Name));
					loadedNodes = QueryContext.LoadedNodes;
					foreach (FileNode si in nodes)
						if (!si.IsLoaded)
						{
							if (si.Parent == null || !si.Parent.IsLoaded)
							{
								isLoaded = false;
								foreach (FileNode ln in loadedNodes)
									if (ln.Name == si.Name)
									{
										isLoaded = true;
										break;
									}
								if (!isLoaded)
								{
									si.Query.Append<ItemType>(ref filtered, new bool?(QueryContext.Ascending), out t, out loaded);
									if (!loaded) return null;
								}
							}
						}
				}
				filter = null;
				fub = null;
				cff = null;
				// The parameter is taken from linqFilter or from the cached default, as in the
				// other queries.
				if (linqFilter != null) par = linqFilter.Parameters[0]; else { if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d"); par = defaultParameter; }
				BuildFilter(fsinfo, NameFilter, par, out filter, out fub, out loaded);
				if (!loaded) return null;
				if (linqFilter != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, linqFilter.Body);
						var pee = new ParameterExpression[] { par
						};
						filter = Expression.Lambda<Func<ItemType, System.Boolean>>(body, pee);
						cff = o => fub.Invoke(o) && this.linqFilter2.Invoke(o);
					}
					else
					{
						filter = linqFilter;
						fub = linqFilter2;
					}
				}
				// Where is applied once, after all appends, so appended rows are filtered too.
				if (filter != null)
				{
					if (filtered is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)filtered).AsQueryable().Where(filter);
					else
						filtered = filtered.Where(cff != null ? cff : fub);
				}
				return filtered;
			}
		}
		public partial class BoolSortedQueryBase<ItemType> : FileListControl2.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Holds only the name list. This part defines no BuildQuery.
			/// </summary>
			protected System.String[] NameFilter = null;
			public BoolSortedQueryBase(System.String[] nameFilter)
			{
				NameFilter = nameFilter;
			}
			/// <summary>
			/// Cloning carries over the name list and ParameterExpr, like the other query classes.
			/// </summary>
			public override IQueryClone Clone()
			{
				return new FileListControl2.BoolSortedQueryBase<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
			}
		}
	}
}
