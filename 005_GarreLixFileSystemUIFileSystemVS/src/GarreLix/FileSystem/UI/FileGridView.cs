/*
 * Defines sort steps nested in FileGridView, each of which orders a sequence of entities by one
 * member and lists the other steps that can follow it. Each Append builds a member-access lambda
 * from a parameter and a member source, either taken from SortContext or passed in. It then
 * applies ThenBy or ThenByDescending when the sequence already carries an ordering, and OrderBy or
 * OrderByDescending otherwise, using Queryable for query sources and Enumerable for in-memory
 * ones. The overload that receives a parameter stores it in SortContext.CachedParameter, so later
 * steps reuse it. BuildRules fills Items from a fixed list that grows when
 * FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Windows;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
		public partial class FileGridView : DependencyObject, IPagedDocument
		{
			public partial class MediaDescriptionSortStep<ItemType> : AppendResult
			{
				/// <summary>
				/// Sorts by the string member named in the lambda below, taking the parameter and
				/// member source from SortContext when they are set there. This lets a step called
				/// without arguments join a chain that began through the overload taking a
				/// ParameterExpression.
				/// </summary>
				public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
				{
					// Both outputs are fixed: this step never stops the chain, and it always
					// reports itself as the last step applied.
					proceed = true;
					last = this;
					// An explicit direction wins over the default. For example, ascending null
					// with DefaultAscending true gives OrderBy or ThenBy, while ascending false
					// gives the Descending variant whatever the default is.
					var Asc = ascending != null ? ascending.Value : this.DefaultAscending;
					// Reusing the cached parameter keeps every key lambda in one chain on the same
					// ParameterExpression. Only when nothing is cached is a new parameter of type
					// ItemType created.
					ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
					// Expression.Lambda infers the delegate type from the parameter and member
					// types. The cast therefore succeeds only when the parameter's type is TEntity
					// and the member is a string; otherwise it throws InvalidCastException.
					Expression<Func<TEntity, string>> expression = (Expression<Func<TEntity, string>>)Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1679200658")
					, parameter);
					// The compiled delegate is used only by the two Enumerable branches. The
					// Queryable branches pass the expression tree so the query provider can
					// translate it.
					Func<TEntity, string> keyExt = expression.Compile();
					// Implementing IOrderedQueryable is not enough to choose ThenBy, because a
					// query root can implement it without being sorted. Only a source whose
					// expression is typed IOrderedQueryable<TEntity>, as the result of a Queryable
					// OrderBy or ThenBy call is, counts as already ordered. Anything else falls
					// through to OrderBy.
					if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					  Enum = Asc ?
						System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, expression) :
						System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, expression);
					else if (Enum is IQueryable<TEntity>)
					  Enum = Asc ?
						System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, expression) :
						System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, expression);
					else if (Enum is IOrderedEnumerable<TEntity>)
					  Enum = Asc ?
						System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, keyExt) :
						System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, keyExt);
					else
					  Enum = Asc ?
						System.Linq.Enumerable.OrderBy(Enum, keyExt) :
						System.Linq.Enumerable.OrderByDescending(Enum, keyExt);
				}

				/// <summary>
				/// Same sort as the overload above, but the caller supplies the lambda parameter
				/// and the expression the member is read from. For example, memberSource can be a
				/// member access on the parameter rather than the parameter itself.
				/// </summary>
				public override void Append<TEntity>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
				{
					proceed = true;
					last = this;
					var Asc = ascending != null ? ascending.Value : this.DefaultAscending;
					// Caches only the parameter, not memberSource, so a later call of the
					// argument-free overload still reads its member from
					// SortContext.CachedMemberSource or the parameter.
					SortContext.CachedParameter = parameter;
					// The member is looked up on memberSource, and its type must be string for the
					// cast to hold.
					Expression<Func<TEntity, string>> expression = (Expression<Func<TEntity, string>>)Expression.Lambda(Expression.PropertyOrField(memberSource, "_1679200658"), parameter);
					Func<TEntity, string> keyExt = expression.Compile();
					if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					  Enum = Asc ?
						System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, expression) :
						System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, expression);
					else if (Enum is IQueryable<TEntity>)
					  Enum = Asc ?
						System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, expression) :
						System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, expression);
					else if (Enum is IOrderedEnumerable<TEntity>)
					  Enum = Asc ?
						System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, keyExt) :
						System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, keyExt);
					else
					  Enum = Asc ?
						System.Linq.Enumerable.OrderBy(Enum, keyExt) :
						System.Linq.Enumerable.OrderByDescending(Enum, keyExt);
				}

				/// <summary>
				/// Collects the steps offered alongside this one into Items. The list is rebuilt
				/// from new instances on each call, so settings changed on an earlier Items array
				/// are not kept.
				/// </summary>
				protected override void BuildRules()
				{
					// The base list leaves out MediaDescriptionSortStep itself. Each step's list
					// in this file omits its own type in the same way.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaRatingSortRule<ItemType>() { IsFileAttribute = true, IsSet = true },
					});
					// When the sync view is initialized, fifteen more steps are added. The total
					// becomes 3 + 15 = 18 before ColumnSortStep16.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep01<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep02<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep03<ItemType>() { IsFileAttribute = true, IsNegated = true },
							new FileGridView.ColumnSortStep04<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					// A separate check appends ColumnSortStep16 after the range above, so it is
					// always the last fixed entry (19 in total) when initialization has happened.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					// When this step has default sorting disabled, the new steps keep their
					// constructed DisableDefaultSort value, and no GroupMarker is added.
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							// Clears the flag on each listed step, so the default sort stays
							// enabled down the list.
							step.DisableDefaultSort = false;
						}
						// Only the first GroupMarker found among the columns is appended, after
						// all fixed steps. Every column must be an AppendResult, or the typed
						// foreach throws InvalidCastException when it casts it.
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					// Items is replaced by a snapshot array. Later changes to the local list do
					// not reach it.
					Items = steps.ToArray();
				}
			}

			/// <summary>
			///     Представляет метод сортировки MediaRating.
			/// </summary>
			public class MediaRatingSortRule<ItemType> : AppendResult
			{
				/// <summary>
				/// Leaves every flag at the value the base constructor gives it.
				/// </summary>
				public MediaRatingSortRule()
					: base()
				{ }

				/// <summary>
				/// Sets three flags and leaves IsRequired at its default.
				/// </summary>
				public MediaRatingSortRule(bool isFileAttribute, bool isSet, bool isNegated)
					: this()
				{
					this.IsFileAttribute = isFileAttribute;
					this.IsSet = isSet;
					this.IsNegated = isNegated;
				}

				public MediaRatingSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: this()
				{
					this.IsFileAttribute = isFileAttribute;
					this.IsSet = isSet;
					this.IsRequired = isRequired;
					this.IsNegated = isNegated;
				}

				/// <summary>
				/// Returns a new instance with default flags. IsFileAttribute, IsSet, IsRequired
				/// and IsNegated are not carried over from this object.
				/// </summary>
				public override AppendResult CreateCopy()
				{
					return new MediaRatingSortRule<ItemType>();
				}

				/// <summary>
				///     Возвращает имя группы этого объекта.
				/// </summary>
				public override string Name
				{
					// Fixed name, the same for every ItemType.
					get { return "MediaRating"; }
				}

				/// <summary>
				///     Возвращает имя свойства класса сущности по которому выполняется группировка.
				/// </summary>
				public override string Property
				{
					get
					{
						// The same member name that both Append overloads pass to PropertyOrField.
						// Changing one without the others makes Property disagree with the key
						// actually sorted on.
						return "__592675569";
					}
				}

				/// <summary>
				/// Always reads as null, and assignments are discarded.
				/// </summary>
				public override AppendResult Next
				{
					get { return null; }
					set { }
				}

				/// <summary>
				/// Applies this sort, then hands the sequence on through NextStep recursively while
				/// proceed stays true. Since Append sets last to this, the chain always continues
				/// from this step's NextStep. Each NextStep can in turn continue to its own, so a
				/// chain ends at the first null NextStep.
				/// </summary>
				public override void ApplyTo<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
				{
					AppendResult last;
					this.Append<TEntity>(ref Enum, out last, out proceed);
					// proceed is always true after this class's Append, so only a null NextStep
					// ends the chain here.
					if (last.NextStep != null && proceed)
						  last.NextStep.ApplyTo<TEntity>(ref Enum, out proceed);
				}

				/// <summary>
				/// Passes null as the direction, so DefaultAscending decides between ascending and
				/// descending order.
				/// </summary>
				public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool proceed)
				{
					this.Append<TEntity>(ref Enum, null, out last, out proceed);
				}

				/// <summary>
				/// Sorts by a nullable double member. With LINQ to Objects' default comparer,
				/// entities whose value is null come before all numbers when ascending and after
				/// them when descending.
				/// </summary>
				public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
				{
					proceed = true;
					last = this;
					var Asc = ascending != null ? ascending.Value : this.DefaultAscending;
					// Shares the parameter cached by an earlier parameterized Append, so this key
					// and earlier keys refer to the same lambda parameter.
					ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
					// Expression.Lambda infers the delegate type from the parameter and member
					// types. The cast therefore requires the parameter's type to be TEntity and
					// the member to be double?; an int or non-nullable double member would fail
					// it.
					Expression<Func<TEntity, double?>> expression = (Expression<Func<TEntity, double?>>)Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__592675569")
					, parameter);
					// Compiled for the in-memory branches only. Query providers receive the
					// expression tree instead.
					Func<TEntity, double?> keyExt = expression.Compile();
					// The check on the expression's static type tells a prior OrderBy apart from
					// an unsorted query. For example, list.AsQueryable().OrderBy(a) yields ThenBy
					// here, while list.AsQueryable() alone yields OrderBy.
					if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					  Enum = Asc ?
						System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, expression) :
						System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, expression);
					else if (Enum is IQueryable<TEntity>)
					  Enum = Asc ?
						System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, expression) :
						System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, expression);
					else if (Enum is IOrderedEnumerable<TEntity>)
					  Enum = Asc ?
						System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, keyExt) :
						System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, keyExt);
					else
					  Enum = Asc ?
						System.Linq.Enumerable.OrderBy(Enum, keyExt) :
						System.Linq.Enumerable.OrderByDescending(Enum, keyExt);
				}

				/// <summary>
				/// The parameterized form. The caller's memberSource decides which object the
				/// nullable double member is read from.
				/// </summary>
				public override void Append<TEntity>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
				{
					proceed = true;
					last = this;
					var Asc = ascending != null ? ascending.Value : this.DefaultAscending;
					// Stores the parameter for later argument-free Append calls on any step that
					// reads SortContext.
					SortContext.CachedParameter = parameter;
					// The member on memberSource must be of type double? for the cast to succeed.
					Expression<Func<TEntity, double?>> expression = (Expression<Func<TEntity, double?>>)Expression.Lambda(Expression.PropertyOrField(memberSource, "__592675569"), parameter);
					Func<TEntity, double?> keyExt = expression.Compile();
					if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					  Enum = Asc ?
						System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, expression) :
						System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, expression);
					else if (Enum is IQueryable<TEntity>)
					  Enum = Asc ?
						System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, expression) :
						System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, expression);
					else if (Enum is IOrderedEnumerable<TEntity>)
					  Enum = Asc ?
						System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, keyExt) :
						System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, keyExt);
					else
					  Enum = Asc ?
						System.Linq.Enumerable.OrderBy(Enum, keyExt) :
						System.Linq.Enumerable.OrderByDescending(Enum, keyExt);
				}

				/// <summary>
				/// Lists the steps offered with MediaRating. It follows the same pattern as
				/// MediaDescriptionSortStep.BuildRules, except that the base list names
				/// MediaDescriptionSortStep instead of this class.
				/// </summary>
				protected override void BuildRules()
				{
					// Three base entries that leave out MediaRatingSortRule itself.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaDescriptionSortStep<ItemType>() { IsFileAttribute = true },
					});
					// Adds the same fifteen steps as the other lists in this file, but only once
					// the sync view reports it is initialized.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep01<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep02<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep03<ItemType>() { IsFileAttribute = true, IsNegated = true },
							new FileGridView.ColumnSortStep04<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					// Appended last, giving nineteen fixed entries when initialized and three
					// otherwise.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					// The flag reset and the GroupMarker lookup both depend on default sorting
					// being enabled on this step.
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							step.DisableDefaultSort = false;
						}
						// Stops at the first GroupMarker, so at most one column is added, after
						// every fixed step.
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					// Publishes the list as a fresh array, replacing any earlier Items.
					Items = steps.ToArray();
				}
			}

			/// <summary>
			/// Keeps the behavior of FileListView10.DateSort and adds constructors, an
			/// empty-instance factory and its own rule list.
			/// </summary>
			public class ColumnSortStep01<ItemType> : FileListView10.DateSort<ItemType>
			{
				public ColumnSortStep01()
					: base()
				{ }

				public ColumnSortStep01(bool isFileAttribute, bool isSet, bool isNegated)
					: base(isFileAttribute, isSet, isNegated)
				{ }

				public ColumnSortStep01(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: base(isFileAttribute, isSet, isRequired, isNegated)
				{ }

				/// <summary>
				/// Overrides CreateEmpty, unlike the other ColumnSortStep classes here, which
				/// override CreateCopy. It returns an instance with default flags.
				/// </summary>
				public override AppendResult CreateEmpty()
				{
					return new FileGridView.ColumnSortStep01<ItemType>();
				}

				/// <summary>
				/// Builds Items with the four media and file-id steps first, then the other column
				/// steps, leaving out ColumnSortStep01.
				/// </summary>
				protected override void BuildRules()
				{
					// Four base entries, so the initialized total is 4 + 14 + 1 = 19 fixed steps
					// before any GroupMarker.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaDescriptionSortStep<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaRatingSortRule<ItemType>() { IsFileAttribute = true, IsSet = true }
					});
					// Fourteen entries, because ColumnSortStep01 is left out of its own list.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep02<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep03<ItemType>() { IsFileAttribute = true, IsNegated = true },
							new FileGridView.ColumnSortStep04<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							step.DisableDefaultSort = false;
						}
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					Items = steps.ToArray();
				}
			}

			/// <summary>
			/// Keeps the behavior of FileListView10.HiddenFilter and adds constructors, a copy
			/// factory and a rule list that omits ColumnSortStep02.
			/// </summary>
			public class ColumnSortStep02<ItemType> : FileListView10.HiddenFilter<ItemType>
			{
				public ColumnSortStep02()
					: base()
				{ }

				public ColumnSortStep02(bool isFileAttribute, bool isSet, bool isNegated)
					: base(isFileAttribute, isSet, isNegated)
				{ }

				public ColumnSortStep02(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: base(isFileAttribute, isSet, isRequired, isNegated)
				{ }

				/// <summary>
				/// Copies only the type. The flags return to their defaults.
				/// </summary>
				public override AppendResult CreateCopy()
				{
					return new FileGridView.ColumnSortStep02<ItemType>();
				}

				/// <summary>
				/// Same construction as ColumnSortStep01.BuildRules, with ColumnSortStep01 listed
				/// and this class left out.
				/// </summary>
				protected override void BuildRules()
				{
					// Four base entries; their flag settings match the other lists in this file.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaDescriptionSortStep<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaRatingSortRule<ItemType>() { IsFileAttribute = true, IsSet = true }
					});
					// Adds fourteen steps when initialized, again without this class.
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep01<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep03<ItemType>() { IsFileAttribute = true, IsNegated = true },
							new FileGridView.ColumnSortStep04<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							step.DisableDefaultSort = false;
						}
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					Items = steps.ToArray();
				}
			}

			/// <summary>
			/// Keeps the behavior of FileListView10.FolderFilter and adds constructors, a copy
			/// factory and a rule list without ColumnSortStep03.
			/// </summary>
			public class ColumnSortStep03<ItemType> : FileListView10.FolderFilter<ItemType>
			{
				public ColumnSortStep03()
					: base()
				{ }

				public ColumnSortStep03(bool isFileAttribute, bool isSet, bool isNegated)
					: base(isFileAttribute, isSet, isNegated)
				{ }

				public ColumnSortStep03(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: base(isFileAttribute, isSet, isRequired, isNegated)
				{ }

				/// <summary>
				/// Returns a default-flag instance; the flags of this object are not copied.
				/// </summary>
				public override AppendResult CreateCopy()
				{
					return new FileGridView.ColumnSortStep03<ItemType>();
				}

				/// <summary>
				/// Same construction as the other rule lists, with ColumnSortStep03 removed from
				/// the initialized range.
				/// </summary>
				protected override void BuildRules()
				{
					// The four base entries come first in Items, ahead of every sync-dependent
					// step.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaDescriptionSortStep<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaRatingSortRule<ItemType>() { IsFileAttribute = true, IsSet = true }
					});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep01<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep02<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep04<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							step.DisableDefaultSort = false;
						}
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					Items = steps.ToArray();
				}
			}

			/// <summary>
			/// Keeps the behavior of FileListView10.ExtensionSort and adds constructors, a copy
			/// factory and a rule list without ColumnSortStep04.
			/// </summary>
			public class ColumnSortStep04<ItemType> : FileListView10.ExtensionSort<ItemType>
			{
				public ColumnSortStep04()
					: base()
				{ }

				public ColumnSortStep04(bool isFileAttribute, bool isSet, bool isNegated)
					: base(isFileAttribute, isSet, isNegated)
				{ }

				public ColumnSortStep04(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: base(isFileAttribute, isSet, isRequired, isNegated)
				{ }

				/// <summary>
				/// Produces a fresh instance of this type with default flags.
				/// </summary>
				public override AppendResult CreateCopy()
				{
					return new FileGridView.ColumnSortStep04<ItemType>();
				}

				/// <summary>
				/// Same construction as the other rule lists, with ColumnSortStep04 removed from
				/// the initialized range.
				/// </summary>
				protected override void BuildRules()
				{
					// Base entries shared with ColumnSortStep01 to 03, so these four steps offer
					// the same starting choices.
					List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
						new FileGridView.FileIdSortStep<ItemType>(),
						new FileGridView.FileIdFlags<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaDescriptionSortStep<ItemType>() { IsFileAttribute = true },
						new FileGridView.MediaRatingSortRule<ItemType>() { IsFileAttribute = true, IsSet = true }
					});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] {
							new FileGridView.ColumnSortStep01<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep02<ItemType>() { IsNegated = true },
							new FileGridView.ColumnSortStep03<ItemType>() { IsFileAttribute = true, IsNegated = true },
							new FileGridView.ColumnSortStep05<ItemType>() { IsFileAttribute = true },
							new FileGridView.ColumnSortStep06<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
							new FileGridView.ColumnSortStep07<ItemType>() { IsRequired = true },
							new FileGridView.ColumnSortStep08<ItemType>() { IsRequired = true },
							new FileGridView.BasicRuleSet<ItemType>(),
							new FileGridView.ArchiveRuleSet<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ColumnSortStep11<ItemType>() { IsFileAttribute = true, IsSet = true, IsRequired = true },
							new FileGridView.ArchiveToolbar<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep13<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ArchiveColumns<ItemType>() { IsFileAttribute = true, IsSet = true },
							new FileGridView.ColumnSortStep15<ItemType>() { IsFileAttribute = true, IsSet = true, IsNegated = true },
						});
					if (FileSystemSyncView.IsInitialized)
						steps.AddRange(new AppendResult[] { new FileGridView.ColumnSortStep16<ItemType>() });
					if (!this.DisableDefaultSort)
					{
						foreach (AppendResult item in steps) 
						{
							AppendResult step = item;
							step.DisableDefaultSort = false;
						}
						if (this.ColumnSource != null)
						  foreach (AppendResult column in this.ColumnSource.Columns) 
						  {
							AppendResult step = column;
							if (step is GroupMarker) { steps.Add(step); break; }
						  }
					}
					Items = steps.ToArray();
				}
			}

			public partial class DefaultRuleSet<ItemType> : FileListView10.SortChain<ItemType>
			{
				/// <summary>
				/// Adds no members beyond constructors and CreateCopy, so its sorting and rule list
				/// come from FileListView10.SortChain.
				/// </summary>
				public DefaultRuleSet()
					: base()
				{ }

				public DefaultRuleSet(bool isFileAttribute, bool isSet, bool isNegated)
					: base(isFileAttribute, isSet, isNegated)
				{ }

				public DefaultRuleSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
					: base(isFileAttribute, isSet, isRequired, isNegated)
				{ }

				/// <summary>
				/// Returns a default-flag DefaultRuleSet, so flags set through the constructors are
				/// not kept in the copy.
				/// </summary>
				public override AppendResult CreateCopy()
				{
					return new FileGridView.DefaultRuleSet<ItemType>();
				}
			}
		}
	}
}
