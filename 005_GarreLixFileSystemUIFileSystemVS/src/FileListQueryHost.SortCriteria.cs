/*
 * Sorts a sequence of items by one member, read through a LINQ expression tree: Label, Size, Path2
 * or IsSelected. Each Append call builds a one-parameter lambda over that member. It then either
 * starts an ordering with OrderBy or extends an existing one with ThenBy, so criteria applied one
 * after another form a multi-key sort; IQueryable sources get the expression tree and in-memory
 * ones a compiled delegate. The overload that takes a parameter and member source stores the
 * parameter in SortContext, and the simpler overload reuses it when it builds its own lambda.
 * ApplyChain runs Append with the default direction and then follows NextInChain.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections;


	public partial class FileListQueryHost : DependencyObject, IPagedDocument
	{
		// ----------------------------------------------------------------
		//
		//	ApplicationIdSortSpec.
		//
		// ----------------------------------------------------------------
		public partial class ApplicationIdSortSpec<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts Enum in place by the string member Label, read from SortContext's cached
			/// member source when one is set and otherwise straight from the lambda parameter.
			/// succeeded is always true and result is always this instance.
			/// </summary>
			public override void Append<TEntity> (
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				// A null ascending means no direction was given, so DefaultAscending decides; an
				// explicit true or false overrides it.
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// The cached ParameterExpression is reused because a lambda must declare the very
				// same parameter instance that its body refers to, and a cached member source
				// built on that parameter would not compile against a new one. When nothing is
				// cached, a fresh parameter named d of type ItemType is made.
				ParameterExpression parameter = SortContext.CachedParameter == null
					? Expression.Parameter (typeof (ItemType), "d")
					: SortContext.CachedParameter;

				// The non-generic Expression.Lambda infers the delegate type from the parameter
				// and member types. The as cast is therefore non-null only when the parameter is
				// typed TEntity and Label is exactly string; otherwise keyExpression is null and
				// Compile below throws.
				Expression<Func<TEntity, string>> keyExpression = Expression.Lambda (Expression.PropertyOrField
			
							(	SortContext.CachedMemberSource == null
								?
									(Expression) parameter

								:
									(SortContext.CachedMemberSource)

							, "Label")
						
						,new ParameterExpression[]
						{
								parameter
						}

						) as Expression<Func<TEntity, string>>;

				// The compiled delegate feeds the in-memory branches, while the queryable branches
				// pass the expression tree so the query provider can translate the sort.
				Func<TEntity, string> keySelector = keyExpression.Compile ();

				// A query source may implement IOrderedQueryable before any sort is applied, so
				// the type test alone can't decide. Only a query whose expression is itself typed
				// IOrderedQueryable, as the output of an earlier OrderBy or ThenBy is, gets
				// ThenBy. A fresh query over its source falls through to OrderBy, while the result
				// of a previous criterion's OrderBy gains Label as a tie-breaking key.
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending (keyExpression);
				}
				else
						if (Enum is IQueryable<TEntity>)
				{
					// An IQueryable with no ordering yet gets Label as its primary key.
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending (keyExpression);
				}
				else
						if (Enum is IOrderedEnumerable<TEntity>)
				{
					// An in-memory sequence already sorted by an earlier OrderBy keeps that order
					// and uses Label only to break ties.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending (keySelector);
				}
				else
				{
					// Any other sequence, such as a list or array, starts a fresh in-memory
					// ordering. The result is an IOrderedEnumerable, which sends the next
					// criterion into the ThenBy branch above.
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Variant for callers that supply their own parameter and member source, so Label can
			/// be read from an expression other than the bare item. memberSource must be built on
			/// parameterExpr, since that is the only parameter the lambda declares.
			/// </summary>
			public override void Append<TEntity> (
				ParameterExpression parameterExpr,
				Expression memberSource,
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Caching the parameter lets later calls of the shorter overload build on the same
				// instance. The member source is not cached here, so those calls still read Label
				// from SortContext's cached member source or from the parameter itself.
				SortContext.CachedParameter = parameterExpr;

				// Same delegate-type rule as the other overload: the cast is non-null only when
				// parameterExpr is typed TEntity and the member is exactly string.
				Expression<Func<TEntity, string>> keyExpression =
					Expression.Lambda (Expression.PropertyOrField (memberSource, "Label"),

						new ParameterExpression[]
						{
							parameterExpr
						}) as Expression<Func<TEntity, string>>;

				Func<TEntity, string> keySelector = keyExpression.Compile ();

				// Branch choice is the same as in the other overload. ThenBy is used only after an
				// earlier ordering and OrderBy otherwise; queryables get the expression tree and
				// plain sequences get the compiled delegate.
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending (keyExpression);
				}
				else
					if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending (keyExpression);
				}
				else
					if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending
							(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Fills Items with the criteria that can be combined with this one, excluding itself.
			/// There are four fixed entries, two more when FileSystemSyncView is initialized, and
			/// at most one GroupMarker column, so Items ends up with four to seven entries.
			/// </summary>
			protected override void BuildCriteria ()
			{
				List<AppendResult> criteria = new List<AppendResult> 
				(

					new AppendResult[]
                    {
						new FileIdSortSpec<ItemType> (false, false, false, false),

						new AssocWeightSortCriterion<ItemType> (true, true, false, false),

						new CmdLineSortCriterion<ItemType> (true, false, false, false),

						new CompositeKeyOrder<ItemType> (true, true, true, false),
                    }
				);

				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange
					(
						new AppendResult[] 
						{
							new DataProcApplicationRefNode<ItemType> (false, false, false),
							new FileWebUrlRefNode<ItemType> (false, false, false)
						}
					);
				}

				// When this criterion allows default sorting, every collected criterion has
				// default sorting re-enabled too, and a grouping column may join. When
				// DisableDefaultSort is true, the criteria keep their own values and no
				// GroupMarker is added.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in criteria)
					{
						item.DisableDefaultSort = false;
					}

					// A null ColumnSource adds nothing. Otherwise only the first GroupMarker among
					// the columns is taken, because break ends the scan.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item in this.ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								criteria.Add (item);
								break;
							}
						}
					}
				}

				// ToArray copies the list, so later changes to ColumnSource's columns do not alter
				// Items.
				this.Items = criteria.ToArray ();
			}
		}

		// ----------------------------------------------------------------
		//
		//	AssocWeightSortCriterion.
		//
		// ----------------------------------------------------------------
		public class AssocWeightSortCriterion<ItemType> : AppendResult
		{
			public AssocWeightSortCriterion ()
			{
			}


			/// <summary>
			/// This three-flag constructor leaves IsRequired at its default; the four-flag form
			/// below also sets it.
			/// </summary>
			public AssocWeightSortCriterion (
				bool isFileAttribute,
				bool isSet,
				bool isNegated
				)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public AssocWeightSortCriterion (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// The clone is made with the parameterless constructor, so the four flags are not
			/// carried over and start at their defaults.
			/// </summary>
			public override AppendResult Clone ()
			{
				return new FileListQueryHost.AssocWeightSortCriterion <ItemType> ();
			}


			public override string Name
			{
				get
				{

					return "AssocWeight";
				}
			}


			/// <summary>
			/// This string matches the member name hard-coded in both Append overloads, so renaming
			/// one means renaming the others.
			/// </summary>
			public override string Property
			{
				get
				{
					return "Size";
				}
			}

			/// <summary>
			/// Next always reads as null and ignores assignments; chaining goes through NextInChain
			/// in ApplyChain instead.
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
			/// Applies this criterion in the default direction, then passes the sorted sequence to
			/// NextInChain. That link sees an ordered input and adds its key with ThenBy. Because
			/// Append returns this as result and always reports success, the chain continues
			/// whenever NextInChain is set. For example, with links A then B over a list, the
			/// result is list.OrderBy(A).ThenBy(B).
			/// </summary>
			public override void ApplyChain<TEntity>
				(
				ref IEnumerable<TEntity> Enum,
				out bool succeeded
				)
			{
				AppendResult result;
				this.Append (ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded)
					result.NextInChain.ApplyChain (ref Enum, out succeeded);
			}

			/// <summary>
			/// Passing null for ascending lets DefaultAscending pick the direction.
			/// </summary>
			public override void Append<TEntity>
				(
				ref IEnumerable<TEntity> Enum,
				out AppendResult result,
				out bool succeeded
				)
			{ this.Append (ref Enum, null, out result, out succeeded); }

			/// <summary>
			/// Sorts by Size as a double?. Unless the parameter is typed TEntity and Size is
			/// exactly double?, not double or int, the cast below yields null and Compile throws.
			/// </summary>
			public override void Append<TEntity>
				(
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Reuses the cached parameter so that a cached member source built on it stays
				// valid inside the new lambda.
				ParameterExpression parameter = SortContext.CachedParameter == null
					? Expression.Parameter (typeof (ItemType), "d")
					: SortContext.CachedParameter;

				Expression<Func<TEntity, double?>> keyExpression = Expression.Lambda (Expression.PropertyOrField

							(	SortContext.CachedMemberSource == null
								?
									(Expression) parameter

								:
									(SortContext.CachedMemberSource)

							, "Size")

						,new ParameterExpression[]
						{
								parameter
						}

					) as Expression<Func<TEntity, double?>>;

				// In memory, the default comparer puts null before any value. Ascending keys 2.5,
				// null, 1.0 come out as null, 1.0, 2.5, and descending gives 2.5, 1.0, null.
				Func<TEntity, double?> keySelector = keyExpression.Compile();

				// ThenBy is chosen only when the query's expression already has the ordered type,
				// which is true after an earlier OrderBy or ThenBy; a source that is merely
				// ordered-capable gets OrderBy.
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending (keyExpression);
				}
				else
						if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending (keyExpression);
				}
				else
						if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending (keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Overload with a caller-supplied member source. It records parameterExpr in
			/// SortContext so that later calls of the shorter overload build their lambdas on the
			/// same instance.
			/// </summary>
			public override void Append<TEntity> (
				ParameterExpression parameterExpr,
				Expression memberSource,
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				SortContext.CachedParameter = parameterExpr;

				// The cast requires parameterExpr to be typed TEntity and the member read from
				// memberSource to be exactly double?.
				Expression<Func<TEntity, double?>> keyExpression =
					Expression.Lambda (
							Expression.PropertyOrField (memberSource, "Size"),

								new ParameterExpression[]
					{
						parameterExpr
					}) as Expression<Func<TEntity, double?>>;

				Func<TEntity, double?> keySelector = keyExpression.Compile ();

				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending 
						(keyExpression);
				}
				else
					if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending 
							(keyExpression);
				}
				else
					if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending (keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Same shape as ApplicationIdSortSpec's list, with ApplicationIdSortSpec taking this
			/// class's place among the fixed criteria.
			/// </summary>
			protected override void BuildCriteria ()
			{
				List<AppendResult> criteria = new List<AppendResult>
				(

					new AppendResult[]
                    {
						new FileIdSortSpec<ItemType> (false, false, false, false),

						new ApplicationIdSortSpec<ItemType> (false, false, false, false),

						new CmdLineSortCriterion<ItemType> (true, false, false, false),

						new CompositeKeyOrder<ItemType> (true, true, true, false),
                    }
				);

				// The two sync-view criteria join only when FileSystemSyncView reports that it is
				// initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange
					(
						new AppendResult[] 
						{
							new DataProcApplicationRefNode<ItemType> (false, false, false),
							new FileWebUrlRefNode<ItemType> (false, false, false)
						}
					);
				}

				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in criteria)
					{
						item.DisableDefaultSort = false;
					}

					// A GroupMarker column joins only while default sorting is enabled, and only
					// the first one found.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item in this.ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								criteria.Add (item);
								break;
							}
						}
					}
				}

				this.Items = criteria.ToArray ();
			}
		}

		// ----------------------------------------------------------------
		//
		//	CmdLineSortCriterion.
		//
		// ----------------------------------------------------------------
		public class CmdLineSortCriterion<ItemType> : AppendResult
		{
			public CmdLineSortCriterion ()
			{
			}


			/// <summary>
			/// The three-flag constructor does not touch IsRequired.
			/// </summary>
			public CmdLineSortCriterion 
				(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
				)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public CmdLineSortCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Returns an unconfigured instance; flags from the constructors are not copied.
			/// </summary>
			public override AppendResult Clone ()
			{
				return new FileListQueryHost.CmdLineSortCriterion <ItemType> ();
			}


			public override string Name
			{
				get
				{

					return "CmdLineParameters";
				}
			}

			/// <summary>
			/// Must match the Path2 member read by both Append overloads.
			/// </summary>
			public override string Property
			{
				get
				{
					return "Path2";
				}
			}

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
			/// Each link is one call deeper. With n linked criteria, n keys are applied: the first
			/// as OrderBy unless the input was already ordered, the rest as ThenBy.
			/// </summary>
			public override void ApplyChain<TEntity>
				(
				ref IEnumerable<TEntity> Enum,
				out bool succeeded
				)
			{
				AppendResult result;
				this.Append (ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded)
					result.NextInChain.ApplyChain (ref Enum, out succeeded);
			}

			public override void Append<TEntity> 
				(
				ref IEnumerable<TEntity> Enum,
				out AppendResult result,
				out bool succeeded
				)
			{ this.Append (ref Enum, null, out result, out succeeded); }

			/// <summary>
			/// Sorts by the string member Path2. In memory, the default string comparer treats null
			/// as smallest, so items with no Path2 come first when ascending and last when
			/// descending.
			/// </summary>
			public override void Append<TEntity> 
				(
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// A cached parameter keeps the lambda consistent with any cached member source;
				// without one, a new parameter typed ItemType is created.
				ParameterExpression parameter = SortContext.CachedParameter == null
					? Expression.Parameter (typeof (ItemType), "d")
					: SortContext.CachedParameter;

				// The cast succeeds only when the parameter is typed TEntity and Path2 is exactly
				// string.
				Expression<Func<TEntity, string>> keyExpression = Expression.Lambda (Expression.PropertyOrField

							(	SortContext.CachedMemberSource == null
								?
									(Expression) parameter

								:
									(SortContext.CachedMemberSource)

							, "Path2")
						
						,new ParameterExpression[]
						{
								parameter
						}

						) as Expression<Func<TEntity, string>>;

				Func<TEntity, string> keySelector = keyExpression.Compile ();

				// ThenBy only follows an earlier ordering on the query; an unsorted query starts
				// with OrderBy.
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending 
						(keyExpression);
				}
				else
						if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending 
							(keyExpression);
				}
				else
						if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy 
							(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending 
							(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Lets a caller read Path2 from its own member source. memberSource must use
			/// parameterExpr, the lambda's only parameter.
			/// </summary>
			public override void Append<TEntity> 
				(
				ParameterExpression parameterExpr,
				Expression memberSource,
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Stored for reuse by the shorter overload, which then builds its lambdas on this
				// same parameter.
				SortContext.CachedParameter = parameterExpr;

				Expression<Func<TEntity, string>> keyExpression =
					Expression.Lambda (
							Expression.PropertyOrField (memberSource, "Path2"),
								
								new ParameterExpression[]
					{
						parameterExpr
					}) as Expression<Func<TEntity, string>>;

				Func<TEntity, string> keySelector = keyExpression.Compile ();

				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending 
						(keyExpression);
				}
				else
					if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending 
							(keyExpression);
				}
				else
					if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending 
							(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// AssocWeightSortCriterion takes this class's place in the fixed list, still built
			/// with IsFileAttribute and IsSet true.
			/// </summary>
			protected override void BuildCriteria ()
			{
				List<AppendResult> criteria = new List<AppendResult>
				(

					new AppendResult[]
                    {
						new FileIdSortSpec<ItemType> (false, false, false, false),

						new ApplicationIdSortSpec<ItemType> (false, false, false, false),

						new AssocWeightSortCriterion<ItemType> (true, true, false, false),

						new CompositeKeyOrder<ItemType> (true, true, true, false),
                    }
				);

				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange
					(
						new AppendResult[] 
						{
							new DataProcApplicationRefNode<ItemType> (false, false, false),
							new FileWebUrlRefNode<ItemType> (false, false, false)
						}
					);
				}

				// Default sorting is re-enabled on the listed criteria and a grouping column is
				// considered only when this criterion has not disabled default sorting.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in criteria)
					{
						item.DisableDefaultSort = false;
					}

					if (this.ColumnSource != null)
					{
						foreach (AppendResult item in this.ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								criteria.Add (item);
								break;
							}
						}
					}
				}

				this.Items = criteria.ToArray ();
			}
		}

		// ----------------------------------------------------------------
		//
		//	CompositeKeyOrder.
		//
		// ----------------------------------------------------------------
		public partial class CompositeKeyOrder<ItemType> : AppendResult
		{
			public CompositeKeyOrder ()
			{
			}


			/// <summary>
			/// Like the other criteria, the three-flag form leaves IsRequired untouched.
			/// </summary>
			public CompositeKeyOrder 
				(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
				)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public CompositeKeyOrder 
				(bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
				)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// The clone starts with default flags because it is built with the parameterless
			/// constructor.
			/// </summary>
			public override AppendResult Clone ()
			{
				return new FileListQueryHost.CompositeKeyOrder <ItemType> ();
			}

			public override string Name
			{
				get
				{

					return "RunAsAdmin";
				}
			}

			/// <summary>
			/// Must match the IsSelected member hard-coded in both Append overloads.
			/// </summary>
			public override string Property
			{
				get
				{
					return "IsSelected";
				}
			}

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
			/// Continues through NextInChain only while Append reports success, which it always
			/// does here, so only a null NextInChain ends the chain.
			/// </summary>
			public override void ApplyChain<TEntity>
				(
				ref IEnumerable<TEntity> Enum,
				out bool succeeded
				)
			{
				AppendResult result;
				this.Append (ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded)
					result.NextInChain.ApplyChain (ref Enum, out succeeded);
			}

			public override void Append<TEntity> 
				(
				ref IEnumerable<TEntity> Enum,
				out AppendResult result,
				out bool succeeded
				)
			{ this.Append (ref Enum, null, out result, out succeeded); }

			/// <summary>
			/// Sorts by IsSelected as a bool?. The default comparer orders null before false before
			/// true, so ascending keys true, null, false come out as null, false, true.
			/// </summary>
			public override void Append<TEntity> 
				(
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Reuses the cached parameter when present so that a cached member source stays
				// bound to the lambda's parameter.
				ParameterExpression parameter = SortContext.CachedParameter == null
					? Expression.Parameter (typeof (ItemType), "d")
					: SortContext.CachedParameter;

				// The cast requires a parameter typed TEntity and an IsSelected member of exactly
				// bool?; a plain bool member leaves keyExpression null.
				Expression<Func<TEntity, bool?>> keyExpression = Expression.Lambda (Expression.PropertyOrField

							(	SortContext.CachedMemberSource == null 
								?
									(Expression) parameter

								:
									(SortContext.CachedMemberSource)

							, "IsSelected")
						
						,new ParameterExpression[]
						{
								parameter
						}

						) as Expression<Func<TEntity, bool?>>;

				Func<TEntity, bool?> keySelector = keyExpression.Compile ();

				// Checks the expression's static type so that an unsorted source that merely
				// implements IOrderedQueryable is not given ThenBy.
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending 
						(keyExpression);
				}
				else
						if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending 
							(keyExpression);
				}
				else
						if (Enum is IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy (keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending 
						(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}

			/// <summary>
			/// Builds the key from the caller's member source instead of the cached one;
			/// memberSource must refer to parameterExpr.
			/// </summary>
			public override void Append<TEntity> 
				(
				ParameterExpression parameterExpr,
				Expression memberSource,
				ref IEnumerable<TEntity> Enum,
				bool? ascending,
				out AppendResult result,
				out bool succeeded
				)
			{
				succeeded = true;
				result = this;

				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Caching this parameter makes later shorter-overload calls share it, keeping
				// their lambdas consistent.
				SortContext.CachedParameter = parameterExpr;

				Expression<Func<TEntity, bool?>> keyExpression =
					Expression.Lambda (
							Expression.PropertyOrField (memberSource, "IsSelected"),
								
								new ParameterExpression[]
					{
						parameterExpr
					}) as Expression<Func<TEntity, bool?>>;

				Func<TEntity, bool?> keySelector = keyExpression.Compile ();

				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy (keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending 
						(keyExpression);
				}
				else
						if (Enum is IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<TEntity>).OrderBy (keyExpression);
					else
						Enum = (Enum as IQueryable<TEntity>).OrderByDescending 
						(keyExpression);
				}
				else
						if (Enum is IOrderedEnumerable<TEntity>)
				{
					// The compiled delegate extends an existing in-memory order; equal earlier
					// keys are then split by IsSelected.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy 
							(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending 
							(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy (keySelector);
					else
						Enum = Enum.OrderByDescending (keySelector);
				}
			}
		}
	}
}
