/*
 * Provides four interchangeable sort steps plus a group-only filter step. Each sort step orders a
 * sequence by one string member, reached through an expression tree. Every Append builds a lambda
 * over a parameter (shared through SortContext.CachedParameter) and a member source
 * (SortContext.CachedMemberSource or one passed in). It then either starts an ordering or adds a
 * tie-breaker to an existing one, for both IQueryable and in-memory sources. ApplyTo runs a step,
 * then hands the reordered sequence to NextStep, so chained steps become one OrderBy followed by
 * ThenBy calls. Each BuildSteps fills Items with the other sort steps, an ExecutableRefFilter when
 * FileSystemSyncView is initialized, and possibly the first GroupMarker column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#pragma warning disable 1591

	
	public partial class FileListPanel
	{
		public partial class DataAppNameSort<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts by the member _247287060 without caller-supplied expressions. It always
			/// reports go_next true and itself as result, so a caller chaining steps never stops at
			/// this step.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? _ASCENDING, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				// A null argument falls back to DefaultAscending; an explicit false overrides it
				// even when DefaultAscending is true.
				bool _ASCENDING_ = (_ASCENDING != null) ? _ASCENDING.Value : DefaultAscending;
				Expression<Func<TItem, string>> orderBy;
				// Reuses the parameter stored by the expression-taking overload, so lambdas from
				// several steps can share one parameter object; otherwise a fresh parameter of
				// ItemType named d is made.
				var __PE = SortContext.CachedParameter != null ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
				Func<TItem, string>		___orderBy;
				// With no cached member source the member is read straight off the parameter
				// (d._247287060); otherwise it is read off the cached source expression, still
				// bound to __PE. Expression.Lambda infers Func<ItemType, member type>, so the as
				// cast is non-null only when TItem is ItemType and the member is a string;
				// otherwise orderBy is null and the Compile call below throws.
				if ( SortContext.CachedMemberSource == null )	orderBy = Expression.Lambda(Expression.PropertyOrField(__PE, "_247287060"), __PE) as Expression<Func<TItem, string>>;
				else									orderBy = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_247287060"), __PE) as Expression<Func<TItem, string>>;
				// The compiled delegate serves the in-memory branches, while the queryable
				// branches pass the expression tree on so a query provider can translate it.
				___orderBy = orderBy.Compile();
				// ThenBy is used only when the query expression itself is typed IOrderedQueryable,
				// meaning an OrderBy already ran; a source that merely implements the interface,
				// such as one from AsQueryable, gets OrderBy instead. Example: AsQueryable source
				// gets OrderBy here, Queryable.OrderBy returns an expression typed
				// IOrderedQueryable, and the next step adds ThenBy, keeping this key primary.
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING_ )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING_ )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING_ )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{							if ( _ASCENDING_ )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Variant for callers that supply the parameter and member source. Storing
			/// ParameterExpr in SortContext.CachedParameter means later calls of the other overload
			/// that see the same SortContext build their lambdas over this same parameter;
			/// CachedMemberSource is read there but not set here.
			/// </summary>
			public override void Append<TItem>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TItem> Enum, bool? _ASCENDING, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING_ = (_ASCENDING != null) ? _ASCENDING.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// The lambda binds only ParameterExpr, so memberSource must be built from that
				// parameter (or from constants) for Compile to succeed; the same TItem and
				// string-member rule applies to the cast.
				Expression<Func<TItem, string>> orderBy = Expression.Lambda(Expression.PropertyOrField(memberSource,	"_247287060"), ParameterExpr) as Expression<Func<TItem, string>>;
				Func   <TItem,             string> ___orderBy = orderBy.Compile();
				// Same four-way choice as the other overload: ThenBy only on a truly ordered query
				// or an IOrderedEnumerable, OrderBy otherwise.
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING_ )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING_ )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING_ )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{                           if ( _ASCENDING_ )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Fills Items with the alternative sort steps offered beside this one, leaving
			/// DataAppNameSort itself out of the list. Of the constructors shown, only the edition
			/// and version steps get their first flag, isFileAttribute, set true.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> ___these__ = new List<AppendResult>(new AppendResult[]{
					new FileListPanel.ApplIdSort<ItemType>(false, false, false, false),
					new FileListPanel.FileExtensionSortStep<ItemType>(false, false, false, false),
					new FileListPanel.AppEditionSortStep<ItemType>(true, false, false, false),
					new FileListPanel.AppVersionSortStep<ItemType>(true, false, false, false)
				});
				// The filter step is added only when FileSystemSyncView reports it is initialized,
				// so Items holds four or five steps before any group marker.
				if (FileSystemSyncView.IsInitialized)
				{
					___these__.AddRange(new AppendResult[]{
						new FileListPanel.ExecutableRefFilter<ItemType>(false, false, false)
					});
				}
				// When this step keeps default sorting, each child is switched to the same setting
				// and a group marker may be appended last; when it is disabled, children keep
				// whatever their constructors set and no marker is added.
				if (!DisableDefaultSort)
				{
					foreach (var ___this in ___these__)
					{
						___this.DisableDefaultSort = false;
					}
					// A null ColumnSource simply adds no marker.
					if (ColumnSource != null)
					{
						foreach (AppendResult ____this_____ in ColumnSource.Columns)
						{
							if (____this_____ is GroupMarker)
							{
								___these__.Add(____this_____);
								// Breaking here keeps at most one GroupMarker, the first in column
								// order, even when several columns are markers.
								break;
							}
						}
					}
				}
				// Items is reassigned rather than appended to, so calling BuildSteps again
				// rebuilds the array instead of accumulating entries.
				Items = ___these__.ToArray();
			}
		}
				
		/// <summary>
		/// Sort step ordering by the string member _421478588, with the same ordering logic as
		/// DataAppNameSort plus its own constructors, naming members and chaining through ApplyTo.
		/// </summary>
		public class FileExtensionSortStep<ItemType> : AppendResult
		{
			/// <summary>
			/// Leaves every flag at its default; CreateEmpty uses this form.
			/// </summary>
			public FileExtensionSortStep() { }
			/// <summary>
			/// Three-flag form leaves IsRequired at its default.
			/// </summary>
			public FileExtensionSortStep(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsNegated = isNegated; }
			/// <summary>
			/// Four-flag form, used by the BuildSteps lists.
			/// </summary>
			public FileExtensionSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; IsRequired = isRequired; this.IsNegated = isNegated; }

			/// <summary>
			/// Returns a fresh instance of the same closed generic type, not a copy, so IsSet,
			/// IsNegated and the other flags are not carried over.
			/// </summary>
			public override AppendResult CreateEmpty() { return new FileListPanel.FileExtensionSortStep<ItemType>(); }

			public override string Name { get { return"FileExtSet"; } }
			/// <summary>
			/// Must match the literal passed to PropertyOrField in both Append overloads; changing
			/// one without the others makes the reported property and the sorted member differ.
			/// </summary>
			public override string Property { get { return"_421478588"; } }
			/// <summary>
			/// The getter always returns null and the setter drops its value, so chaining goes
			/// through NextStep, not Next.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }

			/// <summary>
			/// Applies this step in the DefaultAscending direction, then recurses into NextStep
			/// with the updated sequence. Append always sets goNext true and result to this, so the
			/// chain runs until NextStep is null or a later step sets goNext false. Example: a
			/// plain list gets OrderBy here, and the next step sees an IOrderedEnumerable and adds
			/// ThenBy.
			/// </summary>
			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool goNext)
			{
				AppendResult ___;
				Append<TItem>(ref Enum, out ___, out goNext);
				if (___.NextStep != null && goNext)
					___.NextStep.ApplyTo<TItem>(ref Enum, out goNext);
			}

			/// <summary>
			/// Forwards a null direction so the ordering follows DefaultAscending.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool go_next)
			{
				Append(ref Enum, null, out result, out go_next);
			}

			/// <summary>
			/// Same flow as DataAppNameSort's Append, differing only in the member _421478588;
			/// TItem must be ItemType and the member a string for the cast to be non-null.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				Expression<Func<TItem, string>> orderBy;
				var __PE = SortContext.CachedParameter != null ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
				Func<TItem, string>		___orderBy;
				if ( SortContext.CachedMemberSource == null )	orderBy = Expression.Lambda(Expression.PropertyOrField(__PE, "_421478588"), __PE) as Expression<Func<TItem, string>>;
				else									orderBy = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_421478588"), __PE) as Expression<Func<TItem, string>>;
				___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{							if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Records ParameterExpr as the shared parameter before building the lambda from
			/// memberSource, which must be expressed over that parameter.
			/// </summary>
			public override void Append<TItem>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TItem, string>> orderBy = Expression.Lambda(Expression.PropertyOrField(memberSource,	"_421478588"), ParameterExpr) as Expression<Func<TItem, string>>;
				Func   <TItem,             string> ___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{                           if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Same construction as DataAppNameSort.BuildSteps, with DataAppNameSort listed in
			/// place of this step; children and the optional GroupMarker follow the same
			/// DisableDefaultSort rule.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> ___these__ = new List<AppendResult>(new AppendResult[]{
					new FileListPanel.ApplIdSort<ItemType>(false, false, false, false),
					new FileListPanel.DataAppNameSort<ItemType>(false, false, false, false),
					new FileListPanel.AppEditionSortStep<ItemType>(true, false, false, false),
					new FileListPanel.AppVersionSortStep<ItemType>(true, false, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					___these__.AddRange(new AppendResult[]{
						new FileListPanel.ExecutableRefFilter<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (var ___this in ___these__)
					{
						___this.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult ____this_____ in ColumnSource.Columns)
						{
							if (____this_____ is GroupMarker)
							{
								___these__.Add(____this_____);
								break;
							}
						}
					}
				}
				Items = ___these__.ToArray();
			}
		}

		/// <summary>
		/// Sort step ordering by the string member _611387507; its ordering and chaining logic
		/// match FileExtensionSortStep.
		/// </summary>
		public class AppEditionSortStep<ItemType> : AppendResult
		{
			public AppEditionSortStep() { }
			public AppEditionSortStep(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsNegated = isNegated; }
			public AppEditionSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; IsRequired = isRequired; this.IsNegated = isNegated; }

			/// <summary>
			/// Fresh, unflagged instance; flags such as IsFileAttribute are not copied.
			/// </summary>
			public override AppendResult CreateEmpty() { return new FileListPanel.AppEditionSortStep<ItemType>(); }

			public override string Name { get { return"AppEdition"; } }
			/// <summary>
			/// Kept equal to the member literal used in both Append overloads below.
			/// </summary>
			public override string Property { get { return"_611387507"; } }
			/// <summary>
			/// Always null and ignores assignment; chaining uses NextStep.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }

			/// <summary>
			/// Runs this step with DefaultAscending and continues into NextStep while goNext stays
			/// true.
			/// </summary>
			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool goNext)
			{
				AppendResult ___;
				Append<TItem>(ref Enum, out ___, out goNext);
				if (___.NextStep != null && goNext)
					___.NextStep.ApplyTo<TItem>(ref Enum, out goNext);
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool go_next)
			{
				Append(ref Enum, null, out result, out go_next);
			}

			/// <summary>
			/// Falls back to DefaultAscending when ascending is null, reuses a cached parameter if
			/// one was stored, and picks ThenBy for an already ordered source or OrderBy otherwise.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				Expression<Func<TItem, string>> orderBy;
				var __PE = SortContext.CachedParameter != null ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
				Func<TItem, string>		___orderBy;
				if ( SortContext.CachedMemberSource == null )	orderBy = Expression.Lambda(Expression.PropertyOrField(__PE, "_611387507"), __PE) as Expression<Func<TItem, string>>;
				else									orderBy = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_611387507"), __PE) as Expression<Func<TItem, string>>;
				___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{							if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Stores ParameterExpr in SortContext.CachedParameter first, so later parameterless
			/// Append calls reuse it.
			/// </summary>
			public override void Append<TItem>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TItem, string>> orderBy = Expression.Lambda(Expression.PropertyOrField(memberSource,	"_611387507"), ParameterExpr) as Expression<Func<TItem, string>>;
				Func   <TItem,             string> ___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{                           if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Offers the other three sort steps plus ApplIdSort, then the filter step when
			/// FileSystemSyncView is initialized; only AppVersionSortStep among them is flagged
			/// isFileAttribute.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> ___these__ = new List<AppendResult>(new AppendResult[]{
					new FileListPanel.ApplIdSort<ItemType>(false, false, false, false),
					new FileListPanel.DataAppNameSort<ItemType>(false, false, false, false),
					new FileListPanel.FileExtensionSortStep<ItemType>(false, false, false, false),
					new FileListPanel.AppVersionSortStep<ItemType>(true, false, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					___these__.AddRange(new AppendResult[]{
						new FileListPanel.ExecutableRefFilter<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (var ___this in ___these__)
					{
						___this.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult ____this_____ in ColumnSource.Columns)
						{
							if (____this_____ is GroupMarker)
							{
								___these__.Add(____this_____);
								break;
							}
						}
					}
				}
				Items = ___these__.ToArray();
			}
		}
				
		/// <summary>
		/// Sort step ordering by the string member __1507389540; ordering and chaining logic match
		/// the other steps in this file.
		/// </summary>
		public class AppVersionSortStep<ItemType> : AppendResult
		{
			public AppVersionSortStep() { }
			public AppVersionSortStep(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsNegated = isNegated; }
			public AppVersionSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; IsRequired = isRequired; this.IsNegated = isNegated; }

			/// <summary>
			/// Fresh, unflagged instance rather than a copy of this one.
			/// </summary>
			public override AppendResult CreateEmpty() { return new FileListPanel.AppVersionSortStep<ItemType>(); }

			public override string Name { get { return"AppVersion"; } }
			/// <summary>
			/// Note the double leading underscore: this literal must match the one passed to
			/// PropertyOrField below exactly, or the lambda targets a different member.
			/// </summary>
			public override string Property { get { return"__1507389540"; } }
			/// <summary>
			/// Always null and ignores assignment; chaining uses NextStep.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }

			/// <summary>
			/// Sorts with DefaultAscending, then passes the sequence to NextStep while goNext is
			/// true.
			/// </summary>
			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool goNext)
			{
				AppendResult ___;
				Append<TItem>(ref Enum, out ___, out goNext);
				if (___.NextStep != null && goNext)
					___.NextStep.ApplyTo<TItem>(ref Enum, out goNext);
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool go_next)
			{
				Append(ref Enum, null, out result, out go_next);
			}

			/// <summary>
			/// A null ascending uses DefaultAscending; the member is read off the cached source
			/// when one exists, otherwise directly off the parameter.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				Expression<Func<TItem, string>> orderBy;
				var __PE = SortContext.CachedParameter != null ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
				Func<TItem, string>		___orderBy;
				if ( SortContext.CachedMemberSource == null )	orderBy = Expression.Lambda(Expression.PropertyOrField(__PE, "__1507389540"), __PE) as Expression<Func<TItem, string>>;
				else									orderBy = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1507389540"), __PE) as Expression<Func<TItem, string>>;
				___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{							if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Caches ParameterExpr for later calls, then orders by the member reached from
			/// memberSource.
			/// </summary>
			public override void Append<TItem>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool go_next)
			{
				go_next = true; result = this;
				bool _ASCENDING = ascending != null ? ascending.Value: DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TItem, string>> orderBy = Expression.Lambda(Expression.PropertyOrField(memberSource,	"__1507389540"), ParameterExpr) as Expression<Func<TItem, string>>;
				Func   <TItem,             string> ___orderBy = orderBy.Compile();
				if ( Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>) )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(orderBy);
											else				Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(orderBy);
				}
				else if ( Enum is IQueryable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IQueryable<TItem>).OrderBy(orderBy);
											else				Enum = (Enum as IQueryable<TItem>).OrderByDescending(orderBy);
				}
				else if ( Enum is IOrderedEnumerable<TItem> )
				{							if ( _ASCENDING )	Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(___orderBy);
											else				Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(___orderBy);
				}
				else
				{                           if ( _ASCENDING )	Enum = Enum.OrderBy(___orderBy);
											else				Enum = Enum.OrderByDescending(___orderBy);
				}
			}

			/// <summary>
			/// Lists the other three sort steps and ApplIdSort, of which only AppEditionSortStep is
			/// flagged isFileAttribute, followed by the optional filter step and GroupMarker.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> ___these__ = new List<AppendResult>(new AppendResult[]{
					new FileListPanel.ApplIdSort<ItemType>(false, false, false, false),
					new FileListPanel.DataAppNameSort<ItemType>(false, false, false, false),
					new FileListPanel.FileExtensionSortStep<ItemType>(false, false, false, false),
					new FileListPanel.AppEditionSortStep<ItemType>(true, false, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					___these__.AddRange(new AppendResult[]{
						new FileListPanel.ExecutableRefFilter<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (var ___this in ___these__)
					{
						___this.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult ____this_____ in ColumnSource.Columns)
						{
							if (____this_____ is GroupMarker)
							{
								___these__.Add(____this_____);
								break;
							}
						}
					}
				}
				Items = ___these__.ToArray();
			}
		}
				
		public partial class ExecutableRefFilter<ItemType> : AppendResult
		{
			private AppendResult nextNode = null;
			protected FileListView3 @set = null;

			/// <summary>
			/// Unlike the sort steps, this step is group-only from construction and has default
			/// sorting left on.
			/// </summary>
			public ExecutableRefFilter() { IsGroupOnly = true; DisableDefaultSort = false; }
			/// <summary>
			/// Three-flag form used by BuildSteps; it never sets IsRequired, and it still forces
			/// IsGroupOnly true.
			/// </summary>
			public ExecutableRefFilter(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; IsGroupOnly = true; this.IsNegated = isNegated; DisableDefaultSort = false; }

			/// <summary>
			/// Built through the parameterless constructor, so an empty instance stays group-only
			/// with default sorting on but drops the other flags.
			/// </summary>
			public override AppendResult CreateEmpty() { return new FileListPanel.ExecutableRefFilter<ItemType>(); }
		}
				
	}
	#pragma warning restore 1591
}
