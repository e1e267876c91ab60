/*
 * Builds the ordered and filtered sequences for three query kinds nested in FileListFilter, and
 * adds a sort step that orders entries by their Label. Each Enumerate first orders or wraps
 * Source, then lets AppendResult nodes add further sort keys through Append and AppendAll, and
 * finally applies a predicate from BuildPredicate, optionally AND-ed with FilterExpression. Every
 * step reports through an out ContinueExecution flag, and Enumerate returns null as soon as a step
 * clears it. IQueryable sequences stay IQueryable so expression trees reach the provider, while
 * plain enumerables get compiled delegates. BaseRule's Append overloads share SortContext: the
 * parameter-taking overload stores the parameter that the other one reuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter : DependencyObject, IPagedDocument
	{
		public partial class DateOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Source is ordered first, so later Append calls see an ordered sequence and can add
			/// secondary keys with ThenBy instead of replacing the order; the filter runs last, and
			/// Where keeps the existing order.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry context, out bool ContinueExecution)
			{
				IEnumerable<ItemType> Enum = null;
				ContinueExecution = true;
				// QueryContext._566407612 picks the direction: true sorts ascending by _380215588,
				// false descending, and the same flag is passed as the ascending argument of each
				// association's Append below.
				if (QueryContext._566407612)
				{
					// The IQueryable branch builds an expression tree a provider can translate;
					// the other branch sorts in memory with a compiled delegate.
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.OrderBy(d => ((IFileEntry)(d as FileEntry2))._380215588); }
					else Enum = Source.OrderBy(d => ((IFileEntry)(d as FileEntry2))._380215588);
				}
				else
				{
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.OrderByDescending(d => ((IFileEntry)(d as FileEntry2))._380215588); }
					else Enum = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry2))._380215588);
				}
				// The _909329986 node appends its whole chain of keys after the primary key; if it
				// clears ContinueExecution the method returns null rather than a half-built
				// sequence.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendAll<ItemType>(ref Enum, out ContinueExecution);
					if (!ContinueExecution) return null;
				}
				IEnumerable<FileNode> AssociationMembers;
				FileNode[] Associations;
				AppendResult ma;
				// A null or empty FieldNames skips this step, leaving the primary key and the
				// _909329986 chain as the only sort keys.
				if (FieldNames != null && FieldNames.Length > 0)
				{
					// Matching is by name against QueryContext._976691184, so each node there is
					// taken at most once even if FieldNames repeats a name, and names without a
					// node are ignored.
					AssociationMembers = from f in QueryContext._976691184 where FieldNames.Contains(f.Name) select f;
					Associations = QueryContext.__1125584296;
					foreach (var association in AssociationMembers)
					{
						// A node is skipped when its own _213761316 is set, or when its _426120368
						// exists and has _213761316 set.
						if (association._213761316 || (association._426120368 != null && association._426120368._213761316)) continue;
						bool skip = false;
						// A node whose name already appears in QueryContext.__1125584296 is also
						// not appended here.
						foreach (var exist in Associations) if (exist.Name == association.Name) { skip = true; break; }
						// Nodes append in the order _976691184 yields them, so earlier nodes
						// become the more significant secondary keys.
						if (!skip) { association._377027632.Append<ItemType>(ref Enum, QueryContext._566407612, out ma, out ContinueExecution); if (!ContinueExecution) return null; }
					}
				}
				Expression<Func<ItemType, bool>> where = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> newFilter = null;
				ParameterExpression FilterInfoParam;
				// Taking the parameter from FilterExpression lets the body BuildPredicate builds
				// on it be joined with FilterExpression.Body under one lambda; without
				// FilterExpression the parameter field is created once and reused on later calls.
				if (FilterExpression != null) FilterInfoParam = FilterExpression.Parameters[0];
				else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); FilterInfoParam = parameter; }
				// BuildPredicate returns an expression for IQueryable sequences and a delegate for
				// in-memory ones; a null where means the field names add no condition.
				BuildPredicate(context, FieldNames, FilterInfoParam, out where, out predicate, out ContinueExecution);
				if (!ContinueExecution) return null;
				// Four cases: no filter leaves Enum as is; only BuildPredicate's is kept; only
				// FilterExpression replaces both where and predicate; both are joined with a
				// short-circuit AND, so an entry failing the first test never reaches
				// FilterPredicate.
				if (FilterExpression != null)
				{
					if (where != null)
					{
						var bbe = Expression.AndAlso(where.Body, FilterExpression.Body);
						where = Expression.Lambda<Func<ItemType, bool>>(bbe, FilterInfoParam);
						// The combined delegate goes into newFilter, because assigning it back to
						// predicate would make it call itself: the closure captures the variable,
						// not its current value.
						newFilter = d => predicate(d) && FilterPredicate(d);
					}
					else { where = FilterExpression; predicate = FilterPredicate; }
				}
				if (where != null)
				{
					// In memory the combined newFilter is preferred when it was built, otherwise
					// predicate is used.
					if (Enum is IQueryable<ItemType>) Enum = ((IQueryable<ItemType>)Enum).AsQueryable().Where(where);
					else Enum = Enum.Where((newFilter != null ? newFilter : predicate));
				}
				return Enum;
			}
		}

		/// <summary>
		/// Same pipeline as DateOrderedQuery, but the primary key is _1879829469 and the name list
		/// comes from the constructor.
		/// </summary>
		public class TimestampOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] SelectedNames = null;

			public TimestampOrderedQuery(string[] selectedNames)
			{
				SelectedNames = selectedNames;
			}

			public override IQueryCopy Clone()
			{
				// The copy shares the SelectedNames array and ParameterExpr with this instance
				// instead of copying them.
				return new TimestampOrderedQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry context, out bool ContinueExecution)
			{
				IEnumerable<ItemType> Enum = null;
				ContinueExecution = true;
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.OrderBy(d => ((IFileEntry)(d as FileEntry2))._1879829469); }
					else Enum = Source.OrderBy(d => ((IFileEntry)(d as FileEntry2))._1879829469);
				}
				else
				{
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.OrderByDescending(d => ((IFileEntry)(d as FileEntry2))._1879829469); }
					else Enum = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry2))._1879829469);
				}
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendAll<ItemType>(ref Enum, out ContinueExecution);
					if (!ContinueExecution) return null;
				}
				IEnumerable<FileNode> AssociationMembers;
				FileNode[] Associations;
				AppendResult ma;
				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					AssociationMembers = from f in QueryContext._976691184 where SelectedNames.Contains(f.Name) select f;
					Associations = QueryContext.__1125584296;
					foreach (var association in AssociationMembers)
					{
						if (association._213761316 || (association._426120368 != null && association._426120368._213761316)) continue;
						bool skip = false;
						foreach (var exist in Associations) if (exist.Name == association.Name) { skip = true; break; }
						if (!skip) { association._377027632.Append<ItemType>(ref Enum, QueryContext._566407612, out ma, out ContinueExecution); if (!ContinueExecution) return null; }
					}
				}
				Expression<Func<ItemType, bool>> where = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> newFilter = null;
				ParameterExpression FilterInfoParam;
				if (FilterExpression != null) FilterInfoParam = FilterExpression.Parameters[0];
				else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); FilterInfoParam = parameter; }
				BuildPredicate(context, SelectedNames, FilterInfoParam, out where, out predicate, out ContinueExecution);
				if (!ContinueExecution) return null;
				if (FilterExpression != null)
				{
					if (where != null)
					{
						var bbe = Expression.AndAlso(where.Body, FilterExpression.Body);
						where = Expression.Lambda<Func<ItemType, bool>>(bbe, FilterInfoParam);
						newFilter = d => predicate(d) && FilterPredicate(d);
					}
					else { where = FilterExpression; predicate = FilterPredicate; }
				}
				if (where != null)
				{
					if (Enum is IQueryable<ItemType>) Enum = ((IQueryable<ItemType>)Enum).AsQueryable().Where(where);
					else Enum = Enum.Where((newFilter != null ? newFilter : predicate));
				}
				return Enum;
			}
		}

		/// <summary>
		/// Keeps Source in its existing order and gets all sorting from Append calls: first the
		/// query context's own key, then any chain it reports, then each selected field in array
		/// order.
		/// </summary>
		public class IdentityProjectionQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			public override string FilterLabel
			{
				get { return "_449372298"; }
			}

			protected FileNode[] SelectedFields = null;

			public IdentityProjectionQuery(FileNode[] selectedFields)
			{
				SelectedFields = selectedFields;
			}

			public override IQueryCopy Clone()
			{
				return new IdentityProjectionQuery<ItemType>(SelectedFields) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry context, out bool ContinueExecution)
			{
				IEnumerable<ItemType> Enum = null;
				ContinueExecution = true;
				if (QueryContext._566407612)
				{
					// For IQueryable sources the wrapped expression's type is IQueryable, not
					// IOrderedQueryable, so BaseRule's Append starts with OrderBy rather than
					// ThenBy.
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.Select(d => d); }
					else Enum = Source.Select(d => d);
				}
				else
				{
					if (Source is IQueryable<ItemType>) { var intf = Source.AsQueryable(); Enum = intf.Select(d => d); }
					else Enum = Source.Select(d => d);
				}
				AppendResult ma;
				// The context's rule appends first and hands back ma; a non-null ma._909329986
				// then appends its chain, so these keys outrank the SelectedFields keys added
				// afterwards.
				QueryContext._377027632.Append<ItemType>(ref Enum, QueryContext._566407612, out ma, out ContinueExecution);
				if (!ContinueExecution) return null;
				if (ma != null && ma._909329986 != null)
				{
					ma._909329986.AppendAll<ItemType>(ref Enum, out ContinueExecution);
					if (!ContinueExecution) return null;
				}
				// Unlike the two ordered queries, fields are appended here without the _213761316
				// check or the existing-association check.
				if (SelectedFields != null && SelectedFields.Length > 0)
				{
					foreach (var field in SelectedFields)
					{
						field._377027632.Append<ItemType>(ref Enum, QueryContext._566407612, out ma, out ContinueExecution);
						if (!ContinueExecution) return null;
					}
				}
				Expression<Func<ItemType, bool>> where = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> newFilter = null;
				ParameterExpression FilterInfoParam;
				if (FilterExpression != null) FilterInfoParam = FilterExpression.Parameters[0];
				else { if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); FilterInfoParam = parameter; }
				// BuildPredicate takes names, so SelectedFields' names are collected in order; a
				// null SelectedFields gives an empty array.
				var names = new List<string>();
				if (SelectedFields != null) foreach (var field in SelectedFields) names.Add(field.Name);
				BuildPredicate(context, names.ToArray(), FilterInfoParam, out where, out predicate, out ContinueExecution);
				if (!ContinueExecution) return null;
				if (FilterExpression != null)
				{
					if (where != null)
					{
						var bbe = Expression.AndAlso(where.Body, FilterExpression.Body);
						where = Expression.Lambda<Func<ItemType, bool>>(bbe, FilterInfoParam);
						newFilter = d => predicate(d) && FilterPredicate(d);
					}
					else { where = FilterExpression; predicate = FilterPredicate; }
				}
				if (where != null)
				{
					if (Enum is IQueryable<ItemType>) Enum = ((IQueryable<ItemType>)Enum).AsQueryable().Where(where);
					else Enum = Enum.Where((newFilter != null ? newFilter : predicate));
				}
				return Enum;
			}
		}

		public partial class BaseRule<ItemType> : AppendResult
		{
			public BaseRule()
			{
			}

			/// <summary>
			/// IsRequired is not assigned by this overload; the four-flag constructor below sets it
			/// as well.
			/// </summary>
			public BaseRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public BaseRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateNew()
			{
				// The new rule gets the parameterless constructor, so none of this rule's flags
				// are carried over.
				return new BaseRule<ItemType>();
			}

			public override string Name
			{
				get { return "FileID"; }
			}

			public override string Property
			{
				get { return "Label"; }
			}

			/// <summary>
			/// This rule never links to a following one: Next always reads null and assignments are
			/// ignored.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			/// <summary>
			/// Appends this rule's Label key in the default direction; since this class's Append
			/// returns this as result, the chain followed afterwards is this rule's own _909329986,
			/// and only while ContinueExecution is still true.
			/// </summary>
			public override void AppendAll<TElement>(ref IEnumerable<TElement> Enum, out bool ContinueExecution)
			{
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out ContinueExecution);
				if (result._909329986 != null && ContinueExecution) result._909329986.AppendAll<TElement>(ref Enum, out ContinueExecution);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool ContinueExecution)
			{
				// Passing null for ascending makes the direction fall back to DefaultAscending.
				this.Append<TElement>(ref Enum, null, out result, out ContinueExecution);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool ContinueExecution)
			{
				ContinueExecution = true;
				result = this;
				// Example: ascending null with DefaultAscending true gives OrderBy or ThenBy;
				// ascending false forces the Descending forms whatever the default is.
				bool Ascending = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<TElement, string>> keySelector;
				ParameterExpression param;
				// A parameter stored in SortContext by the parameter-taking overload is reused;
				// otherwise a new one of type ItemType is made.
				if (SortContext.CachedParameter == null) param = Expression.Parameter(typeof(ItemType), "d"); else param = SortContext.CachedParameter;
				// When CachedMemberSource is set, Label is read from that expression instead of
				// from the parameter itself.
				if (SortContext.CachedMemberSource == null)
					keySelector = Expression.Lambda(Expression.PropertyOrField(param, "Label"), param) as Expression<Func<TElement, string>>;
				else
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), param) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyFunc = keySelector.Compile();
				// ThenBy is chosen only when the expression's static type is IOrderedQueryable,
				// meaning the last operator was an ordering; many queryables implement
				// IOrderedQueryable without being ordered, so the interface check alone does not
				// prove an order is in place.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if (Ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					// The identity-projected source from IdentityProjectionQuery reaches this
					// branch, so Label becomes its primary sort key.
					if (Ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory IOrderedEnumerable, such as the ordered queries' primary sort,
					// gets Label as a tie-breaker: two entries with equal primary keys end up
					// ordered by Label.
					if (Ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
				}
				else
				{
					// Any other sequence starts a new ordering by Label alone.
					if (Ascending) Enum = Enum.OrderBy(keyFunc); else Enum = Enum.OrderByDescending(keyFunc);
				}
			}

			/// <summary>
			/// Same branching as the overload above, but Label is read from the given source
			/// expression under the given parameter.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool ContinueExecution)
			{
				ContinueExecution = true;
				result = this;
				bool Ascending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Storing the parameter here makes later calls of the overload above reuse it,
				// since it stays in SortContext after this call returns.
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "Label"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if (Ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					if (Ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					if (Ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
				}
				else
				{
					if (Ascending) Enum = Enum.OrderBy(keyFunc); else Enum = Enum.OrderByDescending(keyFunc);
				}
			}
		}
	}
}
