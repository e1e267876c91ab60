/*
 * Sort columns that each order a sequence by one member, read through a LINQ expression tree, plus
 * column sets that list the available columns. ApplySort sorts by the column's own key through the
 * shorter Append overloads, then hands the result to NextInChain. The sequence is already ordered
 * by then, so the next column adds a secondary key. Every Append picks ThenBy, OrderBy or their
 * descending forms from the runtime type of the sequence. A shared SortContext holds a cached
 * parameter and member source: the overload taking a parameter stores the parameter, and later
 * calls reuse both. BuildColumns fills Items with new column instances, adding more when
 * FileSystemSyncView is initialized.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Windows;
	using System.Collections.Generic;
	using System.Collections;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	
	public partial class FileListView17 : DependencyObject, IPagedDocument
	{
		public partial class ImageColumnSet<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts by the member read from the given source expression rather than from the
			/// parameter itself. The parameter is stored in SortContext before anything else so
			/// later parameterless Append calls on any column build their lambdas over the same
			/// parameter.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				// A null ascending falls back to DefaultAscending; true or false passed explicitly
				// always wins.
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T, string>> keyExpression =
					Expression.Lambda(Expression.PropertyOrField(source, "__1287650592"), parameter) as Expression<Func<T, string>>;
				// The compiled delegate is used only by the two in-memory branches; the query
				// branches pass the expression tree so a provider can translate it.
				Func<T, string> keySelector = 
					keyExpression.Compile();
				// Queryable.OrderBy and ThenBy return queries whose Expression type is exactly
				// IOrderedQueryable<T>. This check tells an already-sorted query apart from a
				// source that merely implements the interface, so ThenBy is applied only after a
				// real primary sort.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					// An unsorted query starts a new primary ordering; any earlier ordering is not
					// kept as a secondary key.
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					// An in-memory sequence that was already ordered keeps its existing keys and
					// gets this key as a tie-breaker.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					// Any other sequence, such as a list, is sorted fresh. With keys "b", "a", "c"
					// ascending, this gives "a", "b", "c".
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
			/// <summary>
			/// Nine columns are always present. With FileSystemSyncView initialized, 15 more and
			/// one SettableColumn follow, which gives 25 and possibly one GroupMarker, for 26
			/// entries.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = 
					new List<AppendResult>(
						new AppendResult[] {
							new FileIdSort<ItemType>(false, false, false, false),
							new ImageTitleSort<ItemType>(true, false, false, false),
							new DateSortColumn<ItemType>(true, false, false, false),
							new TakenOnSortCriterion<ItemType>(true, false, false, false),
							new RatingSortColumn<ItemType>(true, true, false, false),
							new AuthorColumn<ItemType>(true, false, false, false),
							new AuthorSortColumn<ItemType>(true, false, false, false),
							new DoubleSortColumn<ItemType>(true, true, false, false),
							new ImageWidthColumn<ItemType>(true, true, false, false),
						});
				// These columns are only offered when FileSystemSyncView reports it is
				// initialized; the flags passed differ per column.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new KeywordSortColumn<ItemType>(false, false, false, true),
							new ArtistSortColumn<ItemType>(false, false, false, true),
							new AlbumSortColumn<ItemType>(true, false, false, true),
							new YearSortColumn<ItemType>(true, true, true, false),
							new CompactMenu<ItemType>(true, false, false, false),
							new CreatedSortColumn<ItemType>(true, true, false, true),
							new DurationSortColumn<ItemType>(false, false, true, false),
							new BitrateSortColumn<ItemType>(false, false, true, false),
							new HeightSortColumn<ItemType>(false, false, false, false),
							new ChannelSortColumn<ItemType>(true, true, true, false),
							new LengthSortColumn<ItemType>(true, true, true, false),
							new ColorSortColumn<ItemType>(true, true, false, false),
							new TagSortColumn<ItemType>(true, true, false, false),
							new GenreSortColumn<ItemType>(true, true, false, false),
							new ReadOnlyTableLayout<ItemType>(true, true, false, true),
						});
				// The same condition is checked again, so SettableColumn always lands after the
				// fifteen columns above. Its three-argument constructor leaves IsRequired unset.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new SettableColumn<ItemType>(false, false, false),
						});
				// When this set allows default sorting, every listed column is switched to allow
				// it too. Otherwise each column keeps its own setting and no GroupMarker is added.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						// Only the first GroupMarker found in ColumnSource.Columns is appended;
						// the loop stops there, and a source without one adds nothing.
						foreach (AppendResult candidate in ColumnSource.Columns)
						{
							AppendResult item = candidate;
							if (item is GroupMarker)
							{
								columns.Add(item);
								break;
							}
						}
					}
				}
				// Items is replaced as a whole by a fresh array, so earlier column instances are
				// not reused.
				this.Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Sort column whose key is the string member named by Property, with its own column list
		/// for BuildColumns.
		/// </summary>
		public class AuthorColumn<ItemType> : AppendResult
		{
			public AuthorColumn()
			{
			}
			/// <summary>
			/// Sets three of the flags; IsRequired keeps whatever default the base gives it.
			/// </summary>
			public AuthorColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			public AuthorColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// The clone is built with the parameterless constructor, so flags set through the
			/// other constructors are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AuthorColumn<ItemType>();
			}
			public override string Name
			{
				get { return "ImageAuthor"; }
			}
			/// <summary>
			/// Matches the member name used in every key expression below; changing one without the
			/// others splits the column's identity from its sort key.
			/// </summary>
			public override string Property
			{
				get { return "_1935100339"; }
			}
			/// <summary>
			/// Always reads null and discards assignments; chaining to a following column goes
			/// through NextInChain instead.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Sorts by this column, then lets NextInChain add its key only if proceed is still
			/// true. Because current is this column and the sequence is now ordered, the next
			/// column lands in a ThenBy branch. For a chain A then B, rows are grouped by A and
			/// ordered by B within equal A values.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult current;
				Append(ref Enum, out current, out proceed);
				if (current.NextInChain != null)
					if (proceed)
						current.NextInChain.ApplySort(ref Enum, out proceed);
			}
			/// <summary>
			/// Passing null for ascending makes the sort direction come from DefaultAscending.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed)
			{
				Append(ref Enum, null, out current, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses the parameter cached by an earlier call so all keys in a chain share one
				// parameter. With no cached parameter, a new one of type ItemType is made, so T
				// must be ItemType for the cast below to succeed.
				ParameterExpression parameter = SortContext.CachedParameter == null ?
					Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// When SortContext holds a member source, the key reads the member from that
				// expression instead of directly from the parameter, which lets a chain sort by
				// members of a nested object.
				Expression<Func<T, string>> keyExpression =
					Expression.Lambda(
						(SortContext.CachedMemberSource == null ? 
							Expression.PropertyOrField(parameter,
								"_1935100339") :
							Expression.PropertyOrField(SortContext.CachedMemberSource,
								"_1935100339")), 
						parameter) as Expression<Func<T, string>>;
				Func<T, string> keySelector = 
					keyExpression.Compile();
				// The dispatch here is the same as in the other Append overloads: sorted query,
				// unsorted query, sorted in-memory sequence, then any other sequence.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
			/// <summary>
			/// Unlike the overload above, the member is always read from the given source
			/// expression; SortContext.CachedMemberSource is neither read nor set here.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T, string>> keyExpression =
					Expression.Lambda(Expression.PropertyOrField(source, "_1935100339"), parameter) as Expression<Func<T, string>>;
				Func<T, string> keySelector = 
					keyExpression.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
			/// <summary>
			/// This list leaves out AuthorColumn itself while keeping AuthorSortColumn. That gives
			/// eight fixed columns, or 24 when FileSystemSyncView is initialized, plus at most one
			/// GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = 
					new List<AppendResult>(
						new AppendResult[] {
							new FileIdSort<ItemType>(false, false, false, false),
							new ImageTitleSort<ItemType>(true, false, false, false),
							new DateSortColumn<ItemType>(true, false, false, false),
							new TakenOnSortCriterion<ItemType>(true, false, false, false),
							new RatingSortColumn<ItemType>(true, true, false, false),
							new AuthorSortColumn<ItemType>(true, false, false, false),
							new DoubleSortColumn<ItemType>(true, true, false, false),
							new ImageWidthColumn<ItemType>(true, true, false, false),
						});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new KeywordSortColumn<ItemType>(false, false, false, true),
							new ArtistSortColumn<ItemType>(false, false, false, true),
							new AlbumSortColumn<ItemType>(true, false, false, true),
							new YearSortColumn<ItemType>(true, true, true, false),
							new CompactMenu<ItemType>(true, false, false, false),
							new CreatedSortColumn<ItemType>(true, true, false, true),
							new DurationSortColumn<ItemType>(false, false, true, false),
							new BitrateSortColumn<ItemType>(false, false, true, false),
							new HeightSortColumn<ItemType>(false, false, false, false),
							new ChannelSortColumn<ItemType>(true, true, true, false),
							new LengthSortColumn<ItemType>(true, true, true, false),
							new ColorSortColumn<ItemType>(true, true, false, false),
							new TagSortColumn<ItemType>(true, true, false, false),
							new GenreSortColumn<ItemType>(true, true, false, false),
							new ReadOnlyTableLayout<ItemType>(true, true, false, true),
						});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new SettableColumn<ItemType>(false, false, false),
						});
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult candidate in ColumnSource.Columns)
						{
							AppendResult item = candidate;
							// The cast to object does not change the type test; it matches the
							// same items as the check in the other column lists.
							if (((object)item) is GroupMarker)
							{
								columns.Add(item);
								break;
							}
						}
					}
				}
				this.Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Sort column keyed on its own string member, built the same way as AuthorColumn but with
		/// a different Name and Property.
		/// </summary>
		public class AuthorSortColumn<ItemType> : AppendResult
		{
			public AuthorSortColumn()
			{
			}
			public AuthorSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			public AuthorSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a default-flag instance, as with the other columns.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AuthorSortColumn<ItemType>();
			}
			public override string Name
			{
				get { return "ImageCopyright"; }
			}
			public override string Property
			{
				get { return "__766415880"; }
			}
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// The same chaining as AuthorColumn: its own key first, then NextInChain while proceed
			/// stays true.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult current;
				Append(ref Enum, out current, out proceed);
				if (current.NextInChain != null)
					if (proceed)
						current.NextInChain.ApplySort(ref Enum, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed)
			{
				Append(ref Enum, null, out current, out proceed);
			}
			/// <summary>
			/// The key member must be a string, or the cast to Expression&lt;Func&lt;T,
			/// string&gt;&gt; yields null and Compile fails.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter == null ?
					Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				Expression<Func<T, string>> keyExpression =
					Expression.Lambda(
						(SortContext.CachedMemberSource == null ? 
							Expression.PropertyOrField(parameter,
								"__766415880") :
							Expression.PropertyOrField(SortContext.CachedMemberSource,
								"__766415880")), 
						parameter) as Expression<Func<T, string>>;
				Func<T, string> keySelector = 
					keyExpression.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
			/// <summary>
			/// Stores the parameter in SortContext for later calls, then sorts by the member read
			/// from the given source.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T, string>> keyExpression =
					Expression.Lambda(Expression.PropertyOrField(source, "__766415880"), parameter) as Expression<Func<T, string>>;
				Func<T, string> keySelector = 
					keyExpression.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
			/// <summary>
			/// This list includes AuthorColumn but leaves out AuthorSortColumn, so it too holds
			/// eight fixed columns before the conditional groups.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = 
					new List<AppendResult>(
						new AppendResult[] {
							new FileIdSort<ItemType>(false, false, false, false),
							new ImageTitleSort<ItemType>(true, false, false, false),
							new DateSortColumn<ItemType>(true, false, false, false),
							new TakenOnSortCriterion<ItemType>(true, false, false, false),
							new RatingSortColumn<ItemType>(true, true, false, false),
							new AuthorColumn<ItemType>(true, false, false, false),
							new DoubleSortColumn<ItemType>(true, true, false, false),
							new ImageWidthColumn<ItemType>(true, true, false, false),
						});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new KeywordSortColumn<ItemType>(false, false, false, true),
							new ArtistSortColumn<ItemType>(false, false, false, true),
							new AlbumSortColumn<ItemType>(true, false, false, true),
							new YearSortColumn<ItemType>(true, true, true, false),
							new CompactMenu<ItemType>(true, false, false, false),
							new CreatedSortColumn<ItemType>(true, true, false, true),
							new DurationSortColumn<ItemType>(false, false, true, false),
							new BitrateSortColumn<ItemType>(false, false, true, false),
							new HeightSortColumn<ItemType>(false, false, false, false),
							new ChannelSortColumn<ItemType>(true, true, true, false),
							new LengthSortColumn<ItemType>(true, true, true, false),
							new ColorSortColumn<ItemType>(true, true, false, false),
							new TagSortColumn<ItemType>(true, true, false, false),
							new GenreSortColumn<ItemType>(true, true, false, false),
							new ReadOnlyTableLayout<ItemType>(true, true, false, true),
						});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[] {
							new SettableColumn<ItemType>(false, false, false),
						});
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult candidate in ColumnSource.Columns)
						{
							AppendResult item = candidate;
							if (item is GroupMarker)
							{
								columns.Add(item);
								break;
							}
						}
					}
				}
				this.Items = columns.ToArray();
			}
		}
		public partial class DoubleSortColumn<ItemType> : AppendResult
		{
			/// <summary>
			/// A partial class whose key is a nullable double rather than a string; only the
			/// sorting members appear here.
			/// </summary>
			public DoubleSortColumn()
			{
			}
			public DoubleSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			public DoubleSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			public override AppendResult Clone()
			{
				return new DoubleSortColumn<ItemType>();
			}
			public override string Name
			{
				get { return "ImageHeight"; }
			}
			public override string Property
			{
				// The member named here must be of type double? exactly, or the typed cast in
				// Append fails.
				get { return "__1567855178"; }
			}
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// The chaining is the same as the string columns; only the key type differs.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult current;
				Append(ref Enum, out current, out proceed);
				if (current.NextInChain != null)
					if (proceed)
						current.NextInChain.ApplySort(ref Enum, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed)
			{
				Append(ref Enum, null, out current, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed)
			{
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter == null ?
					Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// Expression.Lambda infers Func<T, double?> only when the member is declared as
				// double?; a plain double member yields a different delegate type, and the cast
				// returns null.
				Expression<Func<T, double?>> keyExpression =
					Expression.Lambda(
						(SortContext.CachedMemberSource == null ? 
							Expression.PropertyOrField(parameter,
								"__1567855178") :
							Expression.PropertyOrField(SortContext.CachedMemberSource,
								"__1567855178")), 
						parameter) as Expression<Func<T, double?>>;
				Func<T, double?> keySelector = 
					keyExpression.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keyExpression);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keyExpression);
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keyExpression);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keyExpression);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(keySelector);
				}
				else
				{
					// In-memory sorting uses the default comparer for double?, which places null
					// keys before every value when ascending. For keys 3.5, null, 1.0 that gives
					// null, 1.0, 3.5.
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}
		}
	}
}
#pragma warning restore 1591
