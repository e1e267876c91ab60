/*
 * Nested query and sort-step classes that turn a record source into an ordered, filtered sequence
 * for the shell view. Each query's GetRecords starts from Source and appends sort steps taken from
 * QueryContext or from its own columns. It then gets a filter from BuildFilter and joins it with
 * FilterExpression using AND. The filter is applied as an expression tree when the sequence is
 * IQueryable, or as a compiled delegate for in-memory sequences. The sort steps add one key per
 * step, continuing an existing ordering with ThenBy or starting one with OrderBy. If any step
 * reports failure through its out flag, GetRecords returns null and skips filtering.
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
	public partial class FileSystemShellView : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Orders records by IsFlagged, applies the context's next sort step, then adds one sort
		/// key for each selected column that is neither an extension column nor a default column.
		/// </summary>
		public class OrderByQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : DataRecord
		{
			/// <summary>
			/// Column names that pick which sort keys are added and are passed to BuildFilter. When
			/// null or empty, no column keys are added.
			/// </summary>
			protected string[] selectedNames = null;

			public OrderByQuery(string[] names) {
				selectedNames = names;
			}

			/// <summary>
			/// The clone shares the same names array and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {
				return new OrderByQuery<ItemType>(selectedNames) {
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> GetRecords(DataRecord context, out bool result) {
				IEnumerable<ItemType> records;
				AppendResult step;
				result = true;
				// Keeping the Queryable path for IQueryable sources leaves the ordering as an
				// expression tree that the provider can translate. Other sources are ordered in
				// memory.
				if (QueryContext.IsAscending) {
					if (Source is IQueryable<ItemType>) {
						records = Queryable.OrderBy(Source.AsQueryable(), d => d.IsFlagged);
					} else {
						records = Enumerable.OrderBy(Source, d => d.IsFlagged);
					}
				} else {
					if (Source is IQueryable<ItemType>) {
						records = Queryable.OrderByDescending(Source.AsQueryable(), d => d.IsFlagged);
					} else {
						records = Enumerable.OrderByDescending(Source, d => d.IsFlagged);
					}
				}
				// The next step runs after the IsFlagged ordering, so its key is built on top of
				// it. A failure here returns null before any column is added.
				if (QueryContext.NextStep != null) {
					QueryContext.NextStep.SortStep.ApplyTo(ref records, out result);
					if (!result) {
						return null;
					}
				}
				if (selectedNames != null && selectedNames.Length > 0) {
					var columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
					var defaultColumns = QueryContext.DefaultColumns;
					foreach (FileNode column in columns) {
						// The && binds tighter than ||, so a column is skipped if it is itself an
						// extension, or if it has a ColumnSource that is an extension.
						if (column.IsExtension || column.ColumnSource != null && column.ColumnSource.IsExtension) {
							continue;
						}
						// A linear name scan over DefaultColumns. For example, names
						// {"Size","Name"} with a default "Name" add only the Size key.
						bool isDefault = false;
						foreach (FileNode defaultColumn in defaultColumns) {
							if (defaultColumn.Name == column.Name) {
								isDefault = true;
								break;
							}
						}
						if (!isDefault) {
							// Every column is appended in the same direction as
							// QueryContext.IsAscending, in the order the columns come out of
							// QueryContext.Columns.
							column.SortStep.Append(ref records, QueryContext.IsAscending, out step, out result);
							if (!result) { return null; }
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				// The parameter is reused from FilterExpression so that both lambda bodies refer
				// to one ParameterExpression when they are joined below. Otherwise a parameter is
				// created once and kept in the field for later calls.
				if (FilterExpression != null) {
					parameter = FilterExpression.Parameters[0];
				} else {
					if (parameterExpression == null) {
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					}
					parameter = parameterExpression;
				}
				// BuildFilter returns both an expression form and a delegate form of the same
				// column filter, so either execution path can use it.
				BuildFilter(context, selectedNames, parameter, out filter, out predicate, out result);
				if (!result) { return null; }
				if (FilterExpression != null) {
					if (filter != null) {
						// Both bodies are put under a single lambda over the shared parameter.
						// This is valid only because the body from BuildFilter was built with that
						// same parameter.
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { parameter });
						combined = d => predicate(d) && FilterPredicate(d);
					} else {
						// With no column filter, the query's own FilterExpression and
						// FilterPredicate are used alone.
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// With no filter at all, the sorted records are returned unfiltered. In memory,
				// the combined delegate is used when present, otherwise the single predicate.
				if (filter != null) {
					if (records is IQueryable<ItemType>) {
						records = Queryable.Where(records.AsQueryable(), filter);
					} else {
						records = Enumerable.Where(records, combined ?? predicate);
					}
				}
				return records;
			}
		}

		/// <summary>
		/// Copies Source through an identity Select, appends the context sort step and its
		/// follow-up, adds one key per selected field, then applies the same filter-combining logic
		/// as OrderByQuery.
		/// </summary>
		public class ColumnProjectionQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : DataRecord
		{
			/// <summary>
			/// ProviderKey differs from ColumnListQuery's, while ProviderName is the same for both.
			/// </summary>
			public override string ProviderKey {
				get {
					return "__1107162288";
				}
			}

			public override string ProviderName {
				get {
					return "__576167907";
				}
			}

			/// <summary>
			/// Field order sets key order: with fields [A, B], A is appended before B, so A ranks
			/// above B.
			/// </summary>
			protected FileNode[] selectedFields = null;

			public ColumnProjectionQuery(FileNode[] fields) {
				selectedFields = fields;
			}

			public override IQueryCopy Clone() {
				return new ColumnProjectionQuery<ItemType>(selectedFields) {
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> GetRecords(DataRecord context, out bool result) {
				IEnumerable<ItemType> records;
				AppendResult step;
				result = true;
				if (QueryContext.IsAscending) {
					if (Source is IQueryable<ItemType>) {
						// The identity Select yields a sequence whose expression type is not
						// IOrderedQueryable, and in memory one that is not IOrderedEnumerable.
						// Under the sort-step checks shown here, the first appended key therefore
						// starts a new OrderBy rather than a ThenBy on Source.
						records = Queryable.Select(Source.AsQueryable(), d => d);
					} else {
						records = Enumerable.Select(Source, d => d);
					}
				} else {
					if (Source is IQueryable<ItemType>) {
						records = Queryable.Select(Source.AsQueryable(), d => d);
					} else {
						records = Enumerable.Select(Source, d => d);
					}
				}
				// The context sort step is appended first. Its out step is kept so that its
				// NextStep can be applied right after it.
				QueryContext.SortStep.Append(ref records, QueryContext.IsAscending, out step, out result);
				if (!result) {
					return null;
				}
				// The step can come back null, in which case no follow-up is applied.
				if (step != null && step.NextStep != null) {
					step.NextStep.ApplyTo(ref records, out result);
					if (!result) {
						return null;
					}
				}
				if (selectedFields != null && selectedFields.Length > 0) {
					foreach (var field in selectedFields) {
						field.SortStep.Append(ref records, QueryContext.IsAscending, out step, out result);
						if (!result) {
							return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (FilterExpression != null) {
					parameter = FilterExpression.Parameters[0];
				} else {
					if (parameterExpression == null) {
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					}
					parameter = parameterExpression;
				}
				// Field names are gathered for BuildFilter. When selectedFields is null, an empty
				// array is passed instead of null.
				List<string> names = new List<string>();
				if (selectedFields != null) {
					// The Add sits in the loop's iterator section, so the loop body is empty.
					for (int i = 0; i < selectedFields.Length; names.Add(selectedFields[i].Name), i++);
				}
				BuildFilter(context, names.ToArray(), parameter, out filter, out predicate, out result);
				if (!result) { return null; }
				if (FilterExpression != null) {
					if (filter != null) {
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { parameter });
						combined = d => predicate(d) && FilterPredicate(d);
					} else {
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filter != null) {
					if (records is IQueryable<ItemType>) {
						records = Queryable.Where(records.AsQueryable(), filter);
					} else {
						records = Enumerable.Where(records, combined ?? predicate);
					}
				}
				return records;
			}
		}

		/// <summary>
		/// Runs the same pipeline as ColumnProjectionQuery. Only its ProviderKey value differs.
		/// </summary>
		public class ColumnListQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : DataRecord
		{
			public override string ProviderKey {
				get {
					return "__1040545276";
				}
			}

			public override string ProviderName {
				get {
					return "__576167907";
				}
			}

			protected FileNode[] selectedFields = null;

			public ColumnListQuery(FileNode[] fields) {
				selectedFields = fields;
			}

			public override IQueryCopy Clone() {
				return new ColumnListQuery<ItemType>(selectedFields) {
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> GetRecords(DataRecord context, out bool result) {
				IEnumerable<ItemType> records;
				AppendResult step;
				result = true;
				if (QueryContext.IsAscending) {
					if (Source is IQueryable<ItemType>) {
						records = Queryable.Select(Source.AsQueryable(), d => d);
					} else {
						records = Enumerable.Select(Source, d => d);
					}
				} else {
					if (Source is IQueryable<ItemType>) {
						records = Queryable.Select(Source.AsQueryable(), d => d);
					} else {
						records = Enumerable.Select(Source, d => d);
					}
				}
				QueryContext.SortStep.Append(ref records, QueryContext.IsAscending, out step, out result);
				if (!result) {
					return null;
				}
				if (step != null && step.NextStep != null) {
					step.NextStep.ApplyTo(ref records, out result);
					if (!result) {
						return null;
					}
				}
				if (selectedFields != null && selectedFields.Length > 0) {
					foreach (var field in selectedFields) {
						field.SortStep.Append(ref records, QueryContext.IsAscending, out step, out result);
						if (!result) {
							return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (FilterExpression != null) {
					parameter = FilterExpression.Parameters[0];
				} else {
					if (parameterExpression == null) {
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					}
					parameter = parameterExpression;
				}
				List<string> names = new List<string>();
				if (selectedFields != null) {
					for (int i = 0; i < selectedFields.Length; names.Add(selectedFields[i].Name), i++);
				}
				BuildFilter(context, names.ToArray(), parameter, out filter, out predicate, out result);
				if (!result) { return null; }
				if (FilterExpression != null) {
					if (filter != null) {
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { parameter });
						combined = d => predicate(d) && FilterPredicate(d);
					} else {
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filter != null) {
					if (records is IQueryable<ItemType>) {
						records = Queryable.Where(records.AsQueryable(), filter);
					} else {
						records = Enumerable.Where(records, combined ?? predicate);
					}
				}
				return records;
			}
		}

		/// <summary>
		/// ApplicationIDによる並び替えを示します。
		/// </summary>
		public class ApplicationIdSortStep<ItemType> : AppendResult {
			/// <summary>
			/// The parameterless constructor leaves IsFileAttribute, IsSet, IsRequired and
			/// IsNegated at their defaults.
			/// </summary>
			public ApplicationIdSortStep() {
			}

			public ApplicationIdSortStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public ApplicationIdSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult Copy() {
				return new ApplicationIdSortStep<ItemType>();
			}

			/// <summary>
			/// プロパティ情報を取得します。
			/// </summary>
			public override string Name {
				get {
					return "ApplicationID";
				}
			}

			/// <summary>
			/// プロパティ情報を取得します。
			/// </summary>
			public override string Property {
				get {
					return "__189434894";
				}
			}

			/// <summary>
			/// 次の要素を設定、取得します。
			/// </summary>
			public override AppendResult Next {
				// Always returns null, and the setter discards its value. Chaining goes through
				// NextStep instead.
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Adds this step's key and then, only while sorting has succeeded, applies NextStep
			/// recursively. The nextItem here is always this instance.
			/// </summary>
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out bool IsSorted) {
				AppendResult nextItem;
				this.Append(ref Enum, out nextItem, out IsSorted);
				if (nextItem.NextStep != null && IsSorted) {
					nextItem.NextStep.ApplyTo(ref Enum, out IsSorted);
				}
			}

			/// <summary>
			/// Passing null as the direction makes the direction-taking overload fall back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult nextItem, out bool IsSorted) {
				this.Append(ref Enum, null, out nextItem, out IsSorted);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? isAscending, out AppendResult nextItem, out bool IsSorted) {
				IsSorted = true;
				nextItem = this;
				// For example, with isAscending null and DefaultAscending false, the key is sorted
				// descending.
				bool ascending = isAscending.HasValue ? isAscending.Value : DefaultAscending;
				// Reuses the parameter cached by the overload that takes an explicit parameter, so
				// keys built by both overloads share one ParameterExpression.
				ParameterExpression parameter = (SortContext.CachedParameter != null) ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
				Expression<Func<TElement, string>> keySelector;
				// Without a cached member source, the property is read directly off the parameter.
				// With one, the property is read off that expression, while the lambda is still
				// over the parameter.
				if (SortContext.CachedMemberSource == null) {
					keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__189434894"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				} else {
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__189434894"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				}
				// The compiled delegate is used only by the two in-memory branches.
				Func<TElement, string> keyFunc = keySelector.Compile();
				// The check uses the expression's static type, not just the interface. A queryable
				// whose last operator was not an ordering, such as one from Select, starts a fresh
				// OrderBy instead of a ThenBy.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascending) {
						Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
					} else {
						Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
					}
				} else if (Enum is IQueryable<TElement>) {
					if (ascending) {
						Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
					} else {
						Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
					}
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascending) {
						Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, keyFunc);
					} else {
						Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, keyFunc);
					}
				} else {
					// Any other sequence is ordered by this key alone.
					if (ascending) {
						Enum = Enumerable.OrderBy(Enum, keyFunc);
					} else {
						Enum = Enumerable.OrderByDescending(Enum, keyFunc);
					}
				}
			}

			/// <summary>
			/// Builds the key from a caller-supplied member source and parameter, and stores the
			/// parameter in SortContext.CachedParameter for later calls to the other overload. The
			/// member source itself is not cached here.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? isAscending, out AppendResult nextItem, out bool IsSorted) {
				IsSorted = true;
				nextItem = this;
				bool ascending = isAscending.HasValue ? isAscending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__189434894"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascending) {
						Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector);
					} else {
						Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
					}
				} else if (Enum is IQueryable<TElement>) {
					if (ascending) {
						Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector);
					} else {
						Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
					}
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascending) {
						Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, keyFunc);
					} else {
						Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, keyFunc);
					}
				} else {
					if (ascending) {
						Enum = Enumerable.OrderBy(Enum, keyFunc);
					} else {
						Enum = Enumerable.OrderByDescending(Enum, keyFunc);
					}
				}
			}

			/// <summary>
			/// Builds Items from four fixed steps, adding two more when
			/// FileSystemSyncView.IsInitialized. When default sorting is enabled, it clears
			/// DisableDefaultSort on every step and appends the first GroupMarker found in
			/// ColumnSource.Columns.
			/// </summary>
			protected override void BuildSteps() {
				var steps = new List<AppendResult>(new AppendResult[] {
					new FileIdSortStep<ItemType>(false, false, false, false),
					new AssocWeightColumn<ItemType>(true, true, false, false),
					new CmdLineParametersColumn<ItemType>(true, false, false, false),
					new PipelineBuilder<ItemType>(true, true, true, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new AppendResult[] {
						new DataProcApplicationRefNode<ItemType>(false, false, false),
						new FileCustomAudioStreamRefNode<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult step in steps) {
						// This turns default sorting back on for each listed step, including steps
						// created with their own flags.
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								steps.Add(column);
								// Only the first GroupMarker is appended, even if ColumnSource
								// lists several.
								break;
							}
						}
					}
				}
				// Items is replaced as a whole with the array built above.
				Items = steps.ToArray();
			}
		}

		/// <summary>
		/// FileIDによる並び替えを示します。
		/// </summary>
		public partial class FileIdSortStep<ItemType> : AppendResult {
			/// <summary>
			/// Follows the same constructor and flag pattern as ApplicationIdSortStep, keyed on
			/// FileID.
			/// </summary>
			public FileIdSortStep() {
			}

			public FileIdSortStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FileIdSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult Copy() {
				return new FileIdSortStep<ItemType>();
			}

			/// <summary>
			/// プロパティ情報を取得します。
			/// </summary>
			public override string Name {
				get {
					return "FileID";
				}
			}

			/// <summary>
			/// プロパティ情報を取得します。
			/// </summary>
			public override string Property {
				get {
					return "__390303800";
				}
			}

			/// <summary>
			/// 次の要素を設定、取得します。
			/// </summary>
			public override AppendResult Next {
				// As with ApplicationIdSortStep, Next is always null and assignments to it are
				// ignored.
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Sorts by this step, then continues with NextStep only while IsSorted stays true.
			/// </summary>
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out bool IsSorted) {
				AppendResult nextItem;
				this.Append(ref Enum, out nextItem, out IsSorted);
				if (nextItem.NextStep != null && IsSorted) {
					nextItem.NextStep.ApplyTo(ref Enum, out IsSorted);
				}
			}

			/// <summary>
			/// Delegates with a null direction, so the direction-taking overload decides the
			/// direction from its default.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult nextItem, out bool IsSorted) {
				this.Append(ref Enum, null, out nextItem, out IsSorted);
			}
		}
	}
}
