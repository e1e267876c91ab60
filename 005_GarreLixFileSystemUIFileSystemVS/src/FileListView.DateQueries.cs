/*
 * Builds sort-and-filter pipelines over file entries for a file list view. Each query first orders
 * its Source, then lets other sorters add more orderings, then joins a name predicate with an
 * optional filter expression into a single Where. When the sequence is IQueryable, expression
 * trees are kept so the provider can translate them; otherwise compiled delegates run in memory.
 * FileIdOrdering is one such appended sorter: it uses ThenBy when the sequence is already ordered
 * and OrderBy when it is not, so earlier sort keys stay primary. Its overload that takes a
 * parameter stores it in SortContext.CachedParameter, and the other overload later reuses it.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Collections.Generic;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	public partial class FileListView : DependencyObject, IPagedDocument
	{
	#region Extensions
		public partial class FirstDateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Orders by FirstDate, appends the chained sorter and any extra node sorters, then
			/// filters. It returns null with ok false as soon as any appended step or
			/// BuildPredicate reports failure.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				ok = true;
				IEnumerable<ItemType> Enum;
				AppendResult result;
				if (QueryContext.IsAscending)
				{
					// The IQueryable test picks Queryable.OrderBy so the key stays an expression
					// tree the provider can translate; the other branch sorts in memory with a
					// delegate.
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().OrderBy((d) => (d as AudioRecord).FirstDate);
					else Enum = Source.OrderBy((d) => (d as AudioRecord).FirstDate);
				}
				else
				{
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().OrderByDescending((d) => (d as AudioRecord).FirstDate);
					else Enum = Source.OrderByDescending((d) => (d as AudioRecord).FirstDate);
				}
				// The chained sorter's keys are appended after FirstDate, so they only break ties
				// between equal dates.
				if (QueryContext.Chained != null)
				{
					QueryContext.Chained.Sorter.AppendChain(ref Enum, out ok);
					if (!ok) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					// This is deferred: AllNodes is scanned when the foreach below runs, keeping
					// nodes whose Name appears in NameFilter.
					IEnumerable<FileNode> nodes = from d in QueryContext.AllNodes where NameFilter.Contains(d.Name) select d;
					FileNode[] sortedNodes = QueryContext.SortedNodes;
					foreach (FileNode node in nodes)
					{
						// A node is skipped when it or its direct parent is excluded; only one
						// level up is checked.
						if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded) continue;
						bool found = false;
						// A linear scan by name means a node already in SortedNodes gets no second
						// sort key. For example, with NameFilter {"a","b"} and SortedNodes holding
						// "a", only b's sorter is appended.
						foreach (FileNode sorted in sortedNodes) if (sorted.Name == node.Name)
							{
								found = true;
								break;
							}
						if (!found)
						{
							node.Sorter.Append(ref Enum, QueryContext.IsAscending, out result, out ok);
							if (!ok) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> wh = null;
				ParameterExpression param;
				// The filter's own parameter must be reused, because AndAlso below joins both
				// bodies under one lambda. A body that referenced a different ParameterExpression
				// would fail when compiled or translated.
				if (FilterExpression != null) param = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and cached in the field, so later calls build
					// predicates on the same instance.
					if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				// BuildPredicate returns the name predicate in both forms: as an expression for
				// queryables and as a delegate for in-memory sequences.
				BuildPredicate(entry, NameFilter, param, out expr, out predicate, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						// Both forms are combined, so whichever Where branch runs applies the name
						// predicate and the filter together.
						BinaryExpression both = Expression.AndAlso(expr.Body, FilterExpression.Body);
						expr = Expression.Lambda<Func<ItemType, bool>>(both, param);
						if (wh == null) wh = delegate (ItemType d) { return predicate(d) && FilterPredicate(d); };
					}
					else
					{
						// With no name predicate, the filter alone is applied.
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expr != null)
				{
					// Enum is still IQueryable only if Source was and every appended step kept it
					// that way; otherwise the combined delegate wh, or else predicate, is used.
					if (Enum is IQueryable<ItemType>) Enum = (Enum as IQueryable<ItemType>).Where(expr);
					else Enum = Enum.Where(wh != null ? wh : predicate);
				}
				return Enum;
			}
		}
		/// <summary>
		/// Runs the same pipeline as the first date query but keys on SecondDate, with the name
		/// filter supplied at construction.
		/// </summary>
		public class SecondDateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;
			public SecondDateQuery(string[] filters)
			{
				NameFilter = filters;
			}
			/// <summary>
			/// The copy receives the same NameFilter array reference and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SecondDateQuery<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				ok = true;
				IEnumerable<ItemType> Enum;
				AppendResult result;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().OrderBy((d) => (d as AudioRecord).SecondDate);
					else Enum = Source.OrderBy((d) => (d as AudioRecord).SecondDate);
				}
				else
				{
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().OrderByDescending((d) => (d as AudioRecord).SecondDate);
					else Enum = Source.OrderByDescending((d) => (d as AudioRecord).SecondDate);
				}
				// Tie-breaking keys from the chained sorter follow SecondDate.
				if (QueryContext.Chained != null)
				{
					QueryContext.Chained.Sorter.AppendChain(ref Enum, out ok);
					if (!ok) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					IEnumerable<FileNode> nodes = from d in QueryContext.AllNodes where NameFilter.Contains(d.Name) select d;
					FileNode[] sortedNodes = QueryContext.SortedNodes;
					foreach (FileNode node in nodes)
					{
						if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded) continue;
						bool found = false;
						// A name already in SortedNodes is not appended again.
						foreach (FileNode sorted in sortedNodes) if (sorted.Name == node.Name)
							{
								found = true;
								break;
							}
						if (!found)
						{
							node.Sorter.Append(ref Enum, QueryContext.IsAscending, out result, out ok);
							if (!ok) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> wh = null;
				ParameterExpression param;
				// The shared parameter lets the AndAlso below combine both lambda bodies.
				if (FilterExpression != null) param = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				BuildPredicate(entry, NameFilter, param, out expr, out predicate, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						BinaryExpression both = Expression.AndAlso(expr.Body, FilterExpression.Body);
						expr = Expression.Lambda<Func<ItemType, bool>>(both, param);
						if (wh == null) wh = delegate (ItemType d) { return predicate(d) && FilterPredicate(d); };
					}
					else
					{
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expr != null)
				{
					if (Enum is IQueryable<ItemType>) Enum = (Enum as IQueryable<ItemType>).Where(expr);
					else Enum = Enum.Where(wh != null ? wh : predicate);
				}
				return Enum;
			}
		}
		/// <summary>
		/// The primary ordering comes from QueryContext.Sorter instead of a date. Its chained
		/// sorter follows, then one sorter per ItemFilter node, all in the context's direction.
		/// </summary>
		public class NameFilteredQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			public override string FilterLabel { get { return "_602201007"; } }
			protected FileNode[] ItemFilter = null;
			public NameFilteredQuery(FileNode[] filters)
			{
				ItemFilter = filters;
			}
			public override IQueryCopy Clone()
			{
				return new NameFilteredQuery<ItemType>(ItemFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				ok = true;
				IEnumerable<ItemType> Enum;
				AppendResult result;
				if (QueryContext.IsAscending)
				{
					// The identity Select only wraps Source; ordering is applied by the sorters
					// below. Both direction branches therefore build the same sequence.
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().Select((d) => d);
					else Enum = Source.Select((d) => d);
				}
				else
				{
					if (Source is IQueryable<ItemType>) Enum = Source.AsQueryable().Select((d) => d);
					else Enum = Source.Select((d) => d);
				}
				// result receives the AppendResult the sorter produced, and its Chained sorter is
				// appended next.
				QueryContext.Sorter.Append(ref Enum, QueryContext.IsAscending, out result, out ok);
				if (!ok) return null;
				if (result != null && result.Chained != null)
				{
					result.Chained.AppendChain(ref Enum, out ok);
					if (!ok) return null;
				}
				// Unlike the date queries, every node in ItemFilter is appended, with no exclusion
				// or duplicate check.
				if (ItemFilter != null && ItemFilter.Length > 0)
					foreach (FileNode node in ItemFilter)
					{
						node.Sorter.Append(ref Enum, QueryContext.IsAscending, out result, out ok);
						if (!ok) return null;
					}
				Expression<Func<ItemType, bool>> expr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> wh = null;
				ParameterExpression param;
				if (FilterExpression != null) param = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				// The name predicate is built from the ItemFilter node names; an empty array is
				// passed when ItemFilter is null.
				List<string> names = new List<string>();
				if (ItemFilter != null)
					foreach (FileNode node in ItemFilter) names.Add(node.Name);
				BuildPredicate(entry, names.ToArray(), param, out expr, out predicate, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						BinaryExpression both = Expression.AndAlso(expr.Body, FilterExpression.Body);
						expr = Expression.Lambda<Func<ItemType, bool>>(both, param);
						if (wh == null) wh = delegate (ItemType d) { return predicate(d) && FilterPredicate(d); };
					}
					else
					{
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expr != null)
				{
					if (Enum is IQueryable<ItemType>) Enum = (Enum as IQueryable<ItemType>).Where(expr);
					else Enum = Enum.Where(wh != null ? wh : predicate);
				}
				return Enum;
			}
		}
		public partial class FileIdOrdering<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorter step that orders by the member named in Property. Next reads as null and
			/// ignores assignment, so continuation happens only through Chained.
			/// </summary>
			public FileIdOrdering() { }
			public FileIdOrdering(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Same as the three-flag constructor but also sets IsRequired.
			/// </summary>
			public FileIdOrdering(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateEmpty() { return new FileIdOrdering<ItemType>(); }
			public override string Name { get { return "FileID"; } }
			public override string Property { get { return "__390303800"; } }
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Append sets result to this, so this follows this object's own Chained sorter
			/// recursively, stopping at the first failure.
			/// </summary>
			public override void AppendChain<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out ok);
				if (result.Chained != null && ok)
					result.Chained.AppendChain(ref Enum, out ok);
			}
			/// <summary>
			/// A null direction makes DefaultAscending decide the order.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ok) { this.Append(ref Enum, null, out result, out ok); }

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				// For example, a null direction with DefaultAscending true sorts ascending.
				bool ascending = direction.HasValue ? direction.Value : DefaultAscending;
				Expression<Func<TElement, string>> expr;
				ParameterExpression param;
				// Reusing the cached parameter keeps this key lambda on the same parameter as
				// expressions built by the other overload.
				if (SortContext.CachedParameter == null) param = Expression.Parameter(typeof(ItemType), "d");
				else param = SortContext.CachedParameter;
				// When set, CachedMemberSource is the expression the member is read from, instead
				// of the parameter itself.
				if (SortContext.CachedMemberSource == null)
					expr = Expression.Lambda(Expression.PropertyOrField(param, "__390303800"), param) as Expression<Func<TElement, string>>;
				else
					expr = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), param) as Expression<Func<TElement, string>>;
				// The compiled delegate serves the in-memory branches; the tree is used for
				// queryables.
				Func<TElement, string> wh = expr.Compile();
				// ThenBy is only valid after an ordering. Checking Expression.Type separates a
				// real OrderBy result, whose type is IOrderedQueryable, from a query such as the
				// identity Select above, whose type is IQueryable even if the object implements
				// the ordered interface.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if (ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
					else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr);
				}
				else if (Enum is IQueryable<TElement>)
				{
					// If the queryable is not yet ordered, this key becomes the primary ordering.
					if (ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
					else Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory ordered sequence keeps its earlier keys primary through ThenBy.
					if (ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(wh);
					else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(wh);
				}
				else
				{
					// An unordered in-memory sequence is sorted by this key alone.
					if (ascending) Enum = Enum.OrderBy(wh);
					else Enum = Enum.OrderByDescending(wh);
				}
			}
			/// <summary>
			/// Builds the key from a caller-supplied parameter and source expression, and stores
			/// the parameter in SortContext. Later calls to the parameterless overload then build
			/// on that same parameter.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameterExpr, Expression source, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = direction.HasValue ? direction.Value : DefaultAscending;
				SortContext.CachedParameter = parameterExpr;
				Expression<Func<TElement, string>> expr = Expression.Lambda(Expression.PropertyOrField(source, "__390303800"), parameterExpr) as Expression<Func<TElement, string>>;
				Func<TElement, string> wh = expr.Compile();
				// Branches the same way as the other overload: ThenBy on a genuinely ordered
				// queryable, OrderBy on any other queryable, then the in-memory equivalents.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if (ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
					else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr);
				}
				else if (Enum is IQueryable<TElement>)
				{
					if (ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
					else Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					if (ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(wh);
					else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(wh);
				}
				else
				{
					if (ascending) Enum = Enum.OrderBy(wh);
					else Enum = Enum.OrderByDescending(wh);
				}
			}
		}
	#endregion
	}
}
