/*
 * Builds ordered, filtered sequences of file entries for the list view. Each query class sorts on
 * a different nullable boolean flag: PrimaryFlagOrder uses the property behind get___1947635438,
 * SecondFlagOrder the one behind get___208263238, and TertiaryFlagOrder the one behind
 * get__575200213. Each Enumerate runs the same steps in order: it orders Source in the direction
 * QueryContext.IsAscending gives, lets QueryContext.PrimaryNode's sorter continue, and lets named
 * nodes not yet in QueryContext.SortedNodes append their results. It then applies the filter from
 * BuildPredicate and FilterExpression. A step that reports ok false ends the call with null, so
 * callers must test ok before using the sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10 : DependencyObject, IPagedDocument
	{
		public partial class PrimaryFlagOrder<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Returns the sequence with ok true, or null with ok false as soon as ContinueSort, a
			/// node's Append or BuildPredicate fails. Filtering is applied last, to whatever the
			/// sorter and append steps left in items, not to Source directly.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items;
				ok = true;
				// Nullable bools compare with null lowest, so ascending yields null, false, true
				// and descending yields true, false, null. OrderBy and OrderByDescending are
				// stable, so entries with equal flags keep Source order.
				if ((QueryContext.IsAscending))
				{
					// The runtime type decides the form. An IQueryable source gets an expression
					// tree, so a LINQ provider can translate the key into its own query instead of
					// running a delegate over every entry in memory.
					if ((Source is IQueryable<ItemType>))
					{
						// Builds d => d.flag by hand. Expression.Property receives the getter
						// MethodInfo looked up on IFileEntry by name, with public, non-public and
						// instance flags and an empty parameter-type array, so it matches only the
						// parameterless getter.
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						items = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get___1947635438", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						// The delegate is created on first use and kept in the static
						// ascKeySelector, then reused. Static fields of a generic class are
						// separate for each closed ItemType, so each entry type gets its own
						// cached delegate.
						items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, PrimaryFlagOrder<ItemType>.ascKeySelector ?? (PrimaryFlagOrder<ItemType>.ascKeySelector = new System.Func<ItemType, System.Nullable<bool>>(PrimaryFlagOrder<ItemType>.SelectAscendingFlag)));
					}
				}
				else
				{
					if ((Source is IQueryable<ItemType>))
					{
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Same hand-built key tree as the ascending branch; only OrderByDescending
						// differs.
						items = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get___1947635438", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						// Uses the separate descKeySelector cache. SelectDescendingFlag reads the
						// same property as SelectAscendingFlag, so the direction comes only from
						// OrderByDescending.
						items = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, PrimaryFlagOrder<ItemType>.descKeySelector ?? (PrimaryFlagOrder<ItemType>.descKeySelector = new System.Func<ItemType, System.Nullable<bool>>(PrimaryFlagOrder<ItemType>.SelectDescendingFlag)));
					}
				}
				// When a primary node exists, its sorter gets items by ref and may replace the
				// sequence. If it reports ok false, the flag ordering is discarded and the call
				// returns null.
				if ((QueryContext.PrimaryNode != null))
				{
					QueryContext.PrimaryNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
					if ((ok == false))
						return null;
				}
				// Null or empty FilterNames skips the append step, so only nodes named in
				// FilterNames can add results here.
				if (((FilterNames != null) 
							&& (0 < this.FilterNames.Length)))
				{
					IEnumerable<FileNode> matchedNodes;
					FileNode[] sortedNodes;
					bool found;
					AppendResult appendResult;
					// Picks every node in QueryContext.AllNodes whose Name is in FilterNames,
					// using ordinal, case-sensitive string equality. A name repeated in
					// FilterNames does not pick a node twice, but two nodes sharing one name are
					// both picked.
					matchedNodes = System.Linq.Enumerable.Where<FileNode>(((System.Collections.Generic.IEnumerable<FileNode>)(QueryContext.AllNodes)), ((System.Func<FileNode, bool>)(delegate(FileNode node)
					{
						bool isListed;
						isListed = System.Linq.Enumerable.Contains<System.String>(((System.Collections.Generic.IEnumerable<System.String>)(this.FilterNames)), node.Name);
						return isListed;
					})));
					// Nodes whose name already appears in SortedNodes count as handled and are not
					// appended again.
					sortedNodes = QueryContext.SortedNodes;
					foreach (FileNode node in matchedNodes)
					{
						// Skips a node that is excluded or whose direct parent is excluded. Only
						// one parent level is checked, so an excluded grandparent does not skip
						// it.
						if ((node.IsExcluded || ((node.Parent != null) 
									&& node.Parent.IsExcluded)))
						{
						}
						else
						{
							found = false;
							// Linear name scan, so cost grows with picked nodes times sorted
							// nodes. Example: FilterNames {"a","b"}, SortedNodes holding a node
							// named a, nothing excluded; only the node named b reaches Append.
							foreach (FileNode sorted in sortedNodes)
							{
								if ((sorted.Name == node.Name))
								{
									found = true;
									break;
								}
							}
							if ((found == false))
							{
								// The node's sorter may replace items by ref and is given the
								// current direction as a nullable bool. Appends run in AllNodes
								// order, and the first failing one returns null, dropping all
								// earlier work.
								node.Sorter.Append<ItemType>(ref items, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
								if ((ok == false))
									return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> combined;
				System.Linq.Expressions.ParameterExpression param;
				filterExpr = null;
				Func<ItemType, bool> extraPredicate = null;
				combined = null;
				// Reusing FilterExpression's own parameter matters. When its body is joined with
				// the BuildPredicate body under AndAlso, both bodies then refer to the single
				// parameter the new lambda declares; a fresh parameter would leave one body
				// unbound and the lambda would not compile. Otherwise the parameter field is
				// created once and reused.
				if ((this.FilterExpression != null))
					param = this.FilterExpression.Parameters[0];
				else
					param = (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// BuildPredicate yields an expression form and a delegate form of the entry-based
				// filter; either may be null. If it reports ok false, the call aborts with null.
				this.BuildPredicate(entry, this.FilterNames, param, out filterExpr, out extraPredicate, out ok);
				if ((ok == false))
					return null;
				if ((this.FilterExpression != null))
				{
					// With both filters present, the expression becomes one lambda joining the two
					// bodies with AndAlso. The delegate becomes a closure needing extraPredicate
					// and then FilterPredicate to be true.
					if ((filterExpr != null))
					{
						filterExpr = ((System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
													param})));
						combined = (Func<ItemType, bool>)new Func<ItemType, bool>(((System.Func<ItemType, bool>)(delegate(ItemType item)
						{
							bool matches;
							matches = extraPredicate(item) && this.FilterPredicate(item);
							return matches;
						})));
					}
					else
					{
						// When only FilterExpression exists, it and FilterPredicate are used
						// alone. When there is no FilterExpression, the BuildPredicate results
						// pass through unchanged.
						filterExpr = this.FilterExpression;
						extraPredicate = this.FilterPredicate;
					}
				}
				// Only filterExpr decides whether any Where is added; if it is null, no filter
				// runs even if a delegate is set. The IQueryable test is on items, not Source,
				// because the steps above may have reassigned it.
				if ((filterExpr != null))
				{
					if ((items is IQueryable<ItemType>))
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? extraPredicate);
				}
				return items;
			}
			/// <summary>
			/// Reads the flag for the in-memory ascending sort.
			/// </summary>
			private static System.Nullable<bool> SelectAscendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item.__1947635438;
				return value;
			}
			/// <summary>
			/// Identical body to SelectAscendingFlag; it backs the separate descending cache.
			/// </summary>
			private static System.Nullable<bool> SelectDescendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item.__1947635438;
				return value;
			}
		}
		/// <summary>
		/// Same pipeline as PrimaryFlagOrder, keyed on the property behind get___208263238, which
		/// the in-memory selectors read as __208263238.
		/// </summary>
		public class SecondFlagOrder<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Lazily filled delegate caches, one pair per closed ItemType, null until the first
			/// in-memory sort in each direction.
			/// </summary>
			private static System.Func<ItemType, System.Nullable<bool>> ascKeySelector;
			private static System.Func<ItemType, System.Nullable<bool>> descKeySelector;
			/// <summary>
			/// Names of nodes whose sorters may append results; null or empty turns the append step
			/// off.
			/// </summary>
			protected String[] FilterNames = null;
			public SecondFlagOrder(String[] filterNames)
			{
				// Stores the caller's array itself, not a copy.
				this.FilterNames = filterNames;
			}
			/// <summary>
			/// The copy shares the same FilterNames array and carries over ParameterExpr, so later
			/// edits to that array show in both instances.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new SecondFlagOrder<ItemType>(this.FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
			/// <summary>
			/// Follows PrimaryFlagOrder.Enumerate step for step, returning null with ok false on
			/// the first failing step.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items;
				ok = true;
				// Ascending puts null first, then false, then true; descending reverses that.
				if ((QueryContext.IsAscending))
				{
					if ((Source is IQueryable<ItemType>))
					{
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Expression tree over the get___208263238 getter so an IQueryable
						// provider can translate the sort key.
						items = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						// Created once per ItemType, then reused from ascKeySelector.
						items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, SecondFlagOrder<ItemType>.ascKeySelector ?? (SecondFlagOrder<ItemType>.ascKeySelector = new System.Func<ItemType, System.Nullable<bool>>(SecondFlagOrder<ItemType>.SelectAscendingFlag)));
					}
				}
				else
				{
					if ((Source is IQueryable<ItemType>))
					{
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						items = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						items = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, SecondFlagOrder<ItemType>.descKeySelector ?? (SecondFlagOrder<ItemType>.descKeySelector = new System.Func<ItemType, System.Nullable<bool>>(SecondFlagOrder<ItemType>.SelectDescendingFlag)));
					}
				}
				if ((QueryContext.PrimaryNode != null))
				{
					// ContinueSort may replace items; failure drops the flag ordering and returns
					// null.
					QueryContext.PrimaryNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
					if ((ok == false))
						return null;
				}
				if (((FilterNames != null) 
							&& (0 < this.FilterNames.Length)))
				{
					IEnumerable<FileNode> matchedNodes;
					FileNode[] sortedNodes;
					bool found;
					AppendResult appendResult;
					// Picks nodes from AllNodes whose exact, case-sensitive name appears in
					// FilterNames.
					matchedNodes = System.Linq.Enumerable.Where<FileNode>(((System.Collections.Generic.IEnumerable<FileNode>)(QueryContext.AllNodes)), ((System.Func<FileNode, bool>)(delegate(FileNode node)
					{
						bool isListed;
						isListed = System.Linq.Enumerable.Contains<System.String>(((System.Collections.Generic.IEnumerable<System.String>)(this.FilterNames)), node.Name);
						return isListed;
					})));
					sortedNodes = QueryContext.SortedNodes;
					foreach (FileNode node in matchedNodes)
					{
						// Only the node and its direct parent are checked for exclusion.
						if ((node.IsExcluded || ((node.Parent != null) 
									&& node.Parent.IsExcluded)))
						{
						}
						else
						{
							found = false;
							foreach (FileNode sorted in sortedNodes)
							{
								// Name equality here is ordinal, so "A" and "a" count as different
								// nodes.
								if ((sorted.Name == node.Name))
								{
									found = true;
									break;
								}
							}
							if ((found == false))
							{
								// Appends in AllNodes order; the first failure returns null.
								node.Sorter.Append<ItemType>(ref items, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
								if ((ok == false))
									return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> combined;
				System.Linq.Expressions.ParameterExpression param;
				filterExpr = null;
				Func<ItemType, bool> extraPredicate = null;
				combined = null;
				// FilterExpression's parameter is reused so the AndAlso-joined bodies share one
				// bound parameter.
				if ((this.FilterExpression != null))
					param = this.FilterExpression.Parameters[0];
				else
					param = (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				this.BuildPredicate(entry, this.FilterNames, param, out filterExpr, out extraPredicate, out ok);
				if ((ok == false))
					return null;
				if ((this.FilterExpression != null))
				{
					if ((filterExpr != null))
					{
						// Both parts must hold, in the expression and in the delegate, with
						// extraPredicate checked first.
						filterExpr = ((System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
													param})));
						combined = (Func<ItemType, bool>)new Func<ItemType, bool>(((System.Func<ItemType, bool>)(delegate(ItemType item)
						{
							bool matches;
							matches = extraPredicate(item) && this.FilterPredicate(item);
							return matches;
						})));
					}
					else
					{
						filterExpr = this.FilterExpression;
						extraPredicate = this.FilterPredicate;
					}
				}
				// Without filterExpr no Where is applied; provider or in-memory form follows the
				// current type of items.
				if ((filterExpr != null))
				{
					if ((items is IQueryable<ItemType>))
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? extraPredicate);
				}
				return items;
			}
			/// <summary>
			/// Both selectors read __208263238; direction comes from the LINQ call that uses them.
			/// </summary>
			private static System.Nullable<bool> SelectAscendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item.__208263238;
				return value;
			}
			private static System.Nullable<bool> SelectDescendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item.__208263238;
				return value;
			}
		}
		/// <summary>
		/// Same pipeline again, keyed on the property behind get__575200213, which the in-memory
		/// selectors read as _575200213.
		/// </summary>
		public class TertiaryFlagOrder<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Separate caches per closed ItemType, filled on first use in each direction.
			/// </summary>
			private static System.Func<ItemType, System.Nullable<bool>> ascKeySelector;
			private static System.Func<ItemType, System.Nullable<bool>> descKeySelector;
			/// <summary>
			/// Null or empty disables the append step in Enumerate.
			/// </summary>
			protected String[] FilterNames = null;
			public TertiaryFlagOrder(String[] filterNames)
			{
				this.FilterNames = filterNames;
			}
			/// <summary>
			/// Shares the FilterNames array by reference and carries over ParameterExpr.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new TertiaryFlagOrder<ItemType>(this.FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
			/// <summary>
			/// Same steps and failure handling as the two classes above; only the flag property
			/// differs.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items;
				ok = true;
				// Ascending yields null, false, true order; descending yields true, false, null.
				if ((QueryContext.IsAscending))
				{
					if ((Source is IQueryable<ItemType>))
					{
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Hand-built d => d.flag tree using the getter found by name on
						// IFileEntry.
						items = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get__575200213", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						// Reuses the cached ascending delegate after the first in-memory call.
						items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, TertiaryFlagOrder<ItemType>.ascKeySelector ?? (TertiaryFlagOrder<ItemType>.ascKeySelector = new System.Func<ItemType, System.Nullable<bool>>(TertiaryFlagOrder<ItemType>.SelectAscendingFlag)));
					}
				}
				else
				{
					if ((Source is IQueryable<ItemType>))
					{
						System.Linq.Expressions.ParameterExpression keyParam = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						items = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), ((System.Linq.Expressions.Expression<System.Func<ItemType, System.Nullable<bool>>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(System.Linq.Expressions.Expression.Property(((System.Linq.Expressions.Expression)(keyParam)), typeof(IFileEntry).GetMethod("get__575200213", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new Type[0], null)), new System.Linq.Expressions.ParameterExpression[] {
												keyParam}))));
					}
					else
					{
						items = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, TertiaryFlagOrder<ItemType>.descKeySelector ?? (TertiaryFlagOrder<ItemType>.descKeySelector = new System.Func<ItemType, System.Nullable<bool>>(TertiaryFlagOrder<ItemType>.SelectDescendingFlag)));
					}
				}
				if ((QueryContext.PrimaryNode != null))
				{
					// The primary sorter may swap the sequence; ok false aborts with null.
					QueryContext.PrimaryNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
					if ((ok == false))
						return null;
				}
				if (((FilterNames != null) 
							&& (0 < this.FilterNames.Length)))
				{
					IEnumerable<FileNode> matchedNodes;
					FileNode[] sortedNodes;
					bool found;
					AppendResult appendResult;
					// Picks nodes named in FilterNames; nodes sharing a name are all picked.
					matchedNodes = System.Linq.Enumerable.Where<FileNode>(((System.Collections.Generic.IEnumerable<FileNode>)(QueryContext.AllNodes)), ((System.Func<FileNode, bool>)(delegate(FileNode node)
					{
						bool isListed;
						isListed = System.Linq.Enumerable.Contains<System.String>(((System.Collections.Generic.IEnumerable<System.String>)(this.FilterNames)), node.Name);
						return isListed;
					})));
					sortedNodes = QueryContext.SortedNodes;
					foreach (FileNode node in matchedNodes)
					{
						// An excluded node or one with an excluded direct parent adds nothing.
						if ((node.IsExcluded || ((node.Parent != null) 
									&& node.Parent.IsExcluded)))
						{
						}
						else
						{
							found = false;
							foreach (FileNode sorted in sortedNodes)
							{
								if ((sorted.Name == node.Name))
								{
									found = true;
									break;
								}
							}
							if ((found == false))
							{
								// Each node not found in SortedNodes by name appends through its
								// own sorter, in AllNodes order.
								node.Sorter.Append<ItemType>(ref items, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
								if ((ok == false))
									return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> combined;
				System.Linq.Expressions.ParameterExpression param;
				filterExpr = null;
				Func<ItemType, bool> extraPredicate = null;
				combined = null;
				// The shared parameter keeps the combined lambda bound to one variable.
				if ((this.FilterExpression != null))
					param = this.FilterExpression.Parameters[0];
				else
					param = (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				this.BuildPredicate(entry, this.FilterNames, param, out filterExpr, out extraPredicate, out ok);
				if ((ok == false))
					return null;
				if ((this.FilterExpression != null))
				{
					if ((filterExpr != null))
					{
						// Joins the BuildPredicate and FilterExpression bodies with AndAlso; the
						// delegate twin checks both predicates.
						filterExpr = ((System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
													param})));
						combined = (Func<ItemType, bool>)new Func<ItemType, bool>(((System.Func<ItemType, bool>)(delegate(ItemType item)
						{
							bool matches;
							matches = extraPredicate(item) && this.FilterPredicate(item);
							return matches;
						})));
					}
					else
					{
						filterExpr = this.FilterExpression;
						extraPredicate = this.FilterPredicate;
					}
				}
				if ((filterExpr != null))
				{
					// Provider translation for queryables; otherwise combined if built, else
					// extraPredicate.
					if ((items is IQueryable<ItemType>))
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? extraPredicate);
				}
				return items;
			}
			/// <summary>
			/// Both selectors read _575200213 and differ only in the cache that holds them.
			/// </summary>
			private static System.Nullable<bool> SelectAscendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item._575200213;
				return value;
			}
			private static System.Nullable<bool> SelectDescendingFlag(ItemType item)
			{
				System.Nullable<bool> value;
				value = item._575200213;
				return value;
			}
		}
		public partial class FilterOnlyList<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			private static System.Func<ItemType, System.Nullable<bool>> ascKeySelector;
			private static System.Func<ItemType, System.Nullable<bool>> FirstFlagDescendingKey;
			protected String[] FilterNames = null;
			/// <summary>
			/// Stores the caller's array itself, not a copy.
			/// </summary>
			public FilterOnlyList(String[] filterNames)
			{
				this.FilterNames = filterNames;
			}
			/// <summary>
			/// Copies share FilterNames by reference and carry over ParameterExpr.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new FilterOnlyList<ItemType>(this.FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
		}
	}
}
