/*
 * Nested query classes that turn FileListView's Source into a sorted, filtered sequence of file
 * entries. Each Enumerate first orders Source by a property read through an AudioRecord cast
 * (Label, Key or Date). When Source is an IQueryable, it builds the ordering as an expression tree
 * so the provider can translate it; otherwise it uses a delegate. It then applies the primary
 * node's sort chain from QueryContext, appends the sort rules of matching named nodes, and finally
 * narrows the result with a predicate from BuildPredicate joined to any FilterExpression. Whenever
 * a step reports canParticipate false, Enumerate returns null instead of a sequence.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using global::System;

	using global::System.Collections.Generic;

	using global::System.Linq;

	using global::System.Linq.Expressions;

	using Expression = global::System.Linq.Expressions.Expression;

	using global::System.Windows;

	using global::GarreLix.FileSystem.Data.FileSystemVShellDB;


	public partial class FileListView : DependencyObject, IPagedDocument
	{
		#region Os

		public partial class NameSortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Returns a lazy pipeline rather than materialised items; only the node lookup below
			/// is enumerated during this call.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool canParticipate)
			{
				IEnumerable<ItemType> Result;

				IEnumerable<FileNode> fsel;
				FileNode[] fslvsePC;
				bool fseSLVSEP;
				AppendResult spvs;

				Expression<Func<ItemType, bool>> pls;
				Func<ItemType, bool> clse;
				Func<ItemType, bool> mstd;

				ParameterExpression pl_x;

				// Starts true so the method reports participation when no later step turns it off.
				canParticipate = true;

				if (QueryContext.IsAscending)
				{
					if (this.Source is IQueryable<ItemType>)
					{
						// AsQueryable hands back an IQueryable source as it is, so the provider
						// stays in charge of the query.
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						// This tree is the expression form of d => (d as AudioRecord).Label in the
						// delegate branch. The member comes from the IFileEntry PropertyInfo and
						// is accessed on the AudioRecord-typed TypeAs result.
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), typeof(IFileEntry).GetProperty("Label"));
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						// OrderBy on IQueryable keeps the result an IQueryable, so later steps can
						// still take the expression path.
						Result = il_sd.OrderBy<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderBy<ItemType, System.String>(d => (d as AudioRecord).Label);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), typeof(IFileEntry).GetProperty("Label"));
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						// Same tree as the ascending branch; only the LINQ operator differs.
						Result = il_sd.OrderByDescending<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderByDescending<ItemType, System.String>(d => (d as AudioRecord).Label);
				}

				if (QueryContext.PrimaryNode != null)
				{
					// Result is passed by ref so the rule can replace it with an extended
					// sequence. A false canParticipate aborts the whole query before any
					// filtering.
					QueryContext.PrimaryNode.SortRule.ApplyChain<ItemType>(ref Result, out canParticipate);
					if (!canParticipate)
						return null;
				}

				// A null or empty names array skips the node step but is still passed to
				// BuildPredicate below.
				if (NameFilters != null && NameFilters.Length > 0)
				{
					// Contains on the array uses default string equality, so matching is exact and
					// case-sensitive. For example, "Music" does not match "music".
					fsel = QueryContext.AllNodes.Where<FileNode>((d => NameFilters.Contains(d.Name)));

					fslvsePC = QueryContext.AppliedNodes;
					foreach (var slvsep in fsel)
					{
						// Only the node itself and its direct parent are checked for exclusion;
						// grandparents are not consulted.
						if (slvsep.IsExcluded
							|| (slvsep.Parent != null
							&& slvsep.Parent.IsExcluded))
							continue;

						fseSLVSEP = false;
						// Linear scan of AppliedNodes by name. With NameFilters {"A","B"} and "A"
						// already applied, only B's rule is appended. AppliedNodes is not changed
						// here, so two unapplied nodes that share a name both append.
						foreach (var fslvsep in fslvsePC)
							if (fslvsep.Name == slvsep.Name)
							{
								fseSLVSEP = true;

								break;
							}

						if (!fseSLVSEP)
						{
							// Each appended rule follows the current direction, so secondary sorts
							// match the primary order.
							slvsep.SortRule.Append<ItemType>(ref Result, QueryContext.IsAscending, out spvs, out canParticipate);
							if (!canParticipate)
								return null;
						}
					}
				}

				// Reset so the later null checks can tell which predicate parts were actually
				// produced.
				pls = null;
				clse = null;
				mstd = null;

				// FilterExpression's own parameter is reused so its Body can be combined with the
				// built predicate under one lambda. With a different ParameterExpression, the
				// combined body would reference an unbound parameter.
				if (FilterExpression != null)
					pl_x = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and kept in the field, so repeated calls build
					// predicates over the same ParameterExpression.
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					pl_x = parameter;
				}
				// Produces both a tree (pls) and a delegate (clse) from the entry and names, so
				// either the expression path or the in-memory path can filter.
				BuildPredicate(entry, NameFilters, pl_x, out pls, out clse, out canParticipate);
				if (!canParticipate)
					return null;

				if (FilterExpression != null)
				{
					if (pls != null)
					{
						// AndAlso evaluates the built predicate first and skips FilterExpression's
						// body when it is false.
						pls = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pls.Body, FilterExpression.Body), new ParameterExpression[] { pl_x });

						// Delegate twin of the combined tree, used when Result is not an
						// IQueryable.
						mstd = dsl => clse(dsl) && FilterPredicate(dsl);
					}
					else
					{
						// No built predicate was produced, so the external filter is used alone in
						// both forms.
						pls = FilterExpression;
						clse = FilterPredicate;
					}
				}
				// When there is neither a built predicate nor a FilterExpression, Result stays
				// sorted but unfiltered.
				if (pls != null)
				{
					// Checked again because ApplyChain or Append may have changed the sequence
					// type. On the delegate path the combined mstd is preferred, and clse is used
					// otherwise.
					if (Result is IQueryable<ItemType>)
						Result = (Result as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(pls);
					else
						Result = Result.Where<ItemType>((mstd != null ? mstd : clse));
				}

				return Result;
			}
		}

		/// <summary>
		/// Sorts by the Key property; after that first sort, the pipeline is the same as in
		/// NameSortedFilter.
		/// </summary>
		public class KeySortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Stored as given, without copying; null is allowed and disables the node-append step.
			/// </summary>
			protected string[] NameFilters = null;

			public KeySortedFilter(string[] names)
			{
				NameFilters = names;
			}

			public override IQueryCopy Clone()
			{
				// The clone shares the same names array reference and carries over ParameterExpr.
				return new KeySortedFilter<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool canParticipate)
			{
				IEnumerable<ItemType> Result;

				IEnumerable<FileNode> fsel;
				FileNode[] fslvsePC;
				bool fseSLVSEP;
				AppendResult spvs;

				Expression<Func<ItemType, bool>> pls;
				Func<ItemType, bool> clse;
				Func<ItemType, bool> mstd;

				ParameterExpression pl_x;

				canParticipate = true;

				if (QueryContext.IsAscending)
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						// Key is resolved by name with Expression.Property. Lookup happens on
						// AudioRecord's type when the tree is built, not through IFileEntry as
						// with Label.
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), "Key");
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						Result = il_sd.OrderBy<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderBy<ItemType, System.String>(d => (d as AudioRecord).Key);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), "Key");
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						Result = il_sd.OrderByDescending<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderByDescending<ItemType, System.String>(d => (d as AudioRecord).Key);
				}

				if (QueryContext.PrimaryNode != null)
				{
					// Runs after the Key ordering, so the chain extends that ordering rather than
					// replacing it.
					QueryContext.PrimaryNode.SortRule.ApplyChain<ItemType>(ref Result, out canParticipate);
					if (!canParticipate)
						return null;
				}

				if (NameFilters != null && NameFilters.Length > 0)
				{
					fsel = QueryContext.AllNodes.Where<FileNode>((d => NameFilters.Contains(d.Name)));

					fslvsePC = QueryContext.AppliedNodes;
					foreach (var slvsep in fsel)
					{
						if (slvsep.IsExcluded
							|| (slvsep.Parent != null
							&& slvsep.Parent.IsExcluded))
							continue;

						fseSLVSEP = false;
						foreach (var fslvsep in fslvsePC)
							if (fslvsep.Name == slvsep.Name)
							{
								fseSLVSEP = true;

								break;
							}

						if (!fseSLVSEP)
						{
							// Appended rules extend the Key ordering in the direction given by
							// QueryContext.IsAscending.
							slvsep.SortRule.Append<ItemType>(ref Result, QueryContext.IsAscending, out spvs, out canParticipate);
							if (!canParticipate)
								return null;
						}
					}
				}

				pls = null;
				clse = null;
				mstd = null;

				if (FilterExpression != null)
					pl_x = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					pl_x = parameter;
				}
				// Same predicate construction as in the other filters; only the primary sort key
				// differs.
				BuildPredicate(entry, NameFilters, pl_x, out pls, out clse, out canParticipate);
				if (!canParticipate)
					return null;

				if (FilterExpression != null)
				{
					if (pls != null)
					{
						pls = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pls.Body, FilterExpression.Body), new ParameterExpression[] { pl_x });

						mstd = dsl => clse(dsl) && FilterPredicate(dsl);
					}
					else
					{
						pls = FilterExpression;
						clse = FilterPredicate;
					}
				}
				if (pls != null)
				{
					if (Result is IQueryable<ItemType>)
						Result = (Result as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(pls);
					else
						Result = Result.Where<ItemType>((mstd != null ? mstd : clse));
				}

				return Result;
			}
		}

		/// <summary>
		/// Orders by the Date property, using the same pipeline as the name and key variants.
		/// </summary>
		public class DateSortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilters = null;

			public DateSortedFilter(string[] names)
			{
				NameFilters = names;
			}

			public override IQueryCopy Clone()
			{
				// Copies only the names and ParameterExpr into a fresh instance; the result is not
				// shared.
				return new DateSortedFilter<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool canParticipate)
			{
				IEnumerable<ItemType> Result;

				IEnumerable<FileNode> fsel;
				FileNode[] fslvsePC;
				bool fseSLVSEP;
				AppendResult spvs;

				Expression<Func<ItemType, bool>> pls;
				Func<ItemType, bool> clse;
				Func<ItemType, bool> mstd;

				ParameterExpression pl_x;

				canParticipate = true;

				if (QueryContext.IsAscending)
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						// Expression.Lambda checks that the body type is String, so Date must be a
						// string property for this tree to build. As a string, it sorts by text,
						// not by time.
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), "Date");
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						Result = il_sd.OrderBy<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderBy<ItemType, System.String>(d => (d as AudioRecord).Date);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> il_sd = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();

						ParameterExpression pl_d = Expression.Parameter(typeof(ItemType), "d");
						ParameterExpression[] exwd__pl_d = new ParameterExpression[] { pl_d };
						MemberExpression wqeasd__pl_ord = Expression.Property(Expression.TypeAs(pl_d, typeof(AudioRecord)), "Date");
						Expression<Func<ItemType, System.String>> pl_ord = Expression.Lambda<Func<ItemType, System.String>>(wqeasd__pl_ord, exwd__pl_d);

						Result = il_sd.OrderByDescending<ItemType, System.String>(pl_ord);
					}
					else
						Result = this.Source.OrderByDescending<ItemType, System.String>(d => (d as AudioRecord).Date);
				}

				if (QueryContext.PrimaryNode != null)
				{
					QueryContext.PrimaryNode.SortRule.ApplyChain<ItemType>(ref Result, out canParticipate);
					if (!canParticipate)
						return null;
				}

				if (NameFilters != null && NameFilters.Length > 0)
				{
					fsel = QueryContext.AllNodes.Where<FileNode>((d => NameFilters.Contains(d.Name)));

					fslvsePC = QueryContext.AppliedNodes;
					foreach (var slvsep in fsel)
					{
						if (slvsep.IsExcluded
							|| (slvsep.Parent != null
							&& slvsep.Parent.IsExcluded))
							continue;

						fseSLVSEP = false;
						foreach (var fslvsep in fslvsePC)
							if (fslvsep.Name == slvsep.Name)
							{
								fseSLVSEP = true;

								break;
							}

						if (!fseSLVSEP)
						{
							slvsep.SortRule.Append<ItemType>(ref Result, QueryContext.IsAscending, out spvs, out canParticipate);
							if (!canParticipate)
								return null;
						}
					}
				}

				pls = null;
				clse = null;
				mstd = null;

				if (FilterExpression != null)
					pl_x = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					pl_x = parameter;
				}
				// NameFilters is the same array that selected nodes above, so node sorting and
				// filtering use one set of names.
				BuildPredicate(entry, NameFilters, pl_x, out pls, out clse, out canParticipate);
				if (!canParticipate)
					return null;

				if (FilterExpression != null)
				{
					if (pls != null)
					{
						pls = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pls.Body, FilterExpression.Body), new ParameterExpression[] { pl_x });

						mstd = dsl => clse(dsl) && FilterPredicate(dsl);
					}
					else
					{
						pls = FilterExpression;
						clse = FilterPredicate;
					}
				}
				if (pls != null)
				{
					// A query provider receives the combined tree; in-memory sequences get the
					// compiled delegates instead.
					if (Result is IQueryable<ItemType>)
						Result = (Result as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(pls);
					else
						Result = Result.Where<ItemType>((mstd != null ? mstd : clse));
				}

				return Result;
			}
		}

		public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Names held for this query; they are stored and cloned without any processing.
			/// </summary>
			protected string[] FilterNames = null;

			public NameSortQuery(string[] names)
			{
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				// Keeps the same FilterNames array and ParameterExpr in the clone.
				return new NameSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}

		#endregion
	}
}
