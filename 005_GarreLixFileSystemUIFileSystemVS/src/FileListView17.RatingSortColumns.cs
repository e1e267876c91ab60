/*
 * Defines sort columns nested in FileListView17, each of which adds one ordering key to a LINQ
 * sequence, whether that sequence is in memory or an IQueryable. Each column builds a lambda that
 * reads one member and compiles it. It then picks OrderBy or ThenBy depending on whether the
 * sequence is already ordered, so columns applied one after another through ApplyChain become
 * primary and then secondary keys. The two Append overloads share SortContext.CachedParameter: the
 * overload that receives a parameter stores it, and the other overload reuses it. BuildColumns
 * gathers the other column types into Items, and adds a larger set only when
 * FileSystemSyncView.IsInitialized is true.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	#pragma warning disable 1591
	
	
	public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument {
		
		public partial class DateSortColumn<ItemType> : AppendResult {
			
			/// <summary>
			/// Adds one sort key to Enum using a caller-supplied parameter and member-source
			/// expression, giving the lambda parameterExpr =&gt; memberSource.member. proceed is
			/// set to true and result to this column, which lets ApplyChain continue along
			/// NextInChain.
			/// </summary>
			public  override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				// An explicit direction wins; when ascending is null, DefaultAscending decides.
				// For example, null with DefaultAscending false ends in OrderByDescending or
				// ThenByDescending below.
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				// Storing the parameter makes later calls to the parameterless overload build
				// their lambdas over this same ParameterExpression rather than a fresh one named
				// d.
				this.SortContext.CachedParameter = parameterExpr;
				var @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__2032496829"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				// The compiled delegate feeds the in-memory branches, while the expression tree is
				// kept for the IQueryable branches so a query provider can translate it.
				System.Func<TElement, string> @expressionFunction = @expression.Compile();
				// An IQueryable such as EnumerableQuery implements IOrderedQueryable even before
				// any ordering is applied, so the query's Expression.Type is checked as well. Only
				// a query whose expression is typed IOrderedQueryable, such as the result of an
				// earlier Queryable.OrderBy, gets ThenBy.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					// ThenBy keeps the existing ordering as the primary key and adds this column
					// as a tie-breaker.
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					// An unordered query gets OrderBy, so this column becomes the primary key.
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					// Enumerable.OrderBy returns IOrderedEnumerable, so a sequence already sorted
					// by an earlier column in the chain takes this key as a secondary one.
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					// Lists, arrays and other plain sequences start a fresh ordering. The result
					// is lazy, so nothing is sorted until Enum is enumerated.
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
			
			/// <summary>
			/// Collects the column instances offered alongside this one into Items. This list
			/// leaves out DateSortColumn itself, just as the lists in TakenOnSortCriterion and
			/// RatingSortColumn leave out their own types.
			/// </summary>
			protected  override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns;
				AppendResult @Enum;
				// The first eight columns are always present. Fifteen more are appended only when
				// FileSystemSyncView.IsInitialized is true, and SettableColumn is appended under
				// the same test, so the list holds 24 entries in that case and 8 otherwise, before
				// any group marker.
				columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});if (DisableDefaultSort == false)
				{
					// This block runs only when this column's DisableDefaultSort is false;
					// otherwise the list is stored exactly as built.
					foreach (var @Enum_0_iterator in columns)
					{
						@Enum = @Enum_0_iterator;
						// Every collected column is set to allow default sorting, matching this
						// column's own setting.
						@Enum.DisableDefaultSort = false;
					}
					// ColumnSource may be null, in which case no group marker is added.
					if (this.ColumnSource != null)
					{
						foreach (var @Enum_1_iterator in this.ColumnSource.Columns)
						{
							@Enum = @Enum_1_iterator;
							// Only the first GroupMarker found is taken and placed last. With
							// IsInitialized true and a marker present, the list grows from 24 to
							// 25 entries.
							if (@Enum is GroupMarker)
							{
								// The marker object itself is added rather than a clone, so it is
								// shared with ColumnSource.Columns.
								columns.Add(@Enum);
								break;
							}
						}
					}
				}
				// Items gets an array copy, so it does not change if the local list changes
				// afterwards.
				this.Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Sort column named ImageTakenOn, keyed on a string member. Besides the memberSource
		/// overload, it offers a parameterless Append path and an ApplyChain entry point.
		/// </summary>
		public class TakenOnSortCriterion<ItemType> : AppendResult {
			
			/// <summary>
			/// Clone uses this constructor, so every flag stays at the base-class default.
			/// </summary>
			public TakenOnSortCriterion()
			{
			}
			/// <summary>
			/// This three-argument form leaves IsRequired at its base-class default.
			/// </summary>
			public TakenOnSortCriterion(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// Arguments map to IsFileAttribute, IsSet, IsRequired and IsNegated in that order. The
			/// DateSortColumn list passes (true, false, false, false), which sets only
			/// IsFileAttribute.
			/// </summary>
			public TakenOnSortCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// The copy comes from the parameterless constructor, so it does not carry this
			/// instance's IsFileAttribute, IsSet, IsRequired or IsNegated values.
			/// </summary>
			public  override AppendResult Clone()
			{
				return new FileListView17.TakenOnSortCriterion<ItemType>();
			}
			
			public  override string Name { get { return "ImageTakenOn"; }}
			
			/// <summary>
			/// The same literal is used by both Append overloads below, so renaming the member
			/// means changing all three places.
			/// </summary>
			public  override string Property { get { return "_1588596689"; }}
			
			/// <summary>
			/// Next always reads null and ignores assignments; chaining goes through NextInChain
			/// instead.
			/// </summary>
			public  override AppendResult Next { get { return null; } set {  } }
			
			/// <summary>
			/// Applies this key and then passes the reordered sequence to NextInChain. The first
			/// column in a chain therefore uses OrderBy, and each later one reaches a ThenBy
			/// branch. Recursion stops at a null NextInChain or when proceed is false.
			/// </summary>
			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed)
			{
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				// Because Append returns this column as result, result.NextInChain is this
				// column's own successor.
				if (!(result.NextInChain == null || proceed == false)) result.NextInChain.ApplyChain<TElement>(ref Enum, out proceed);
			}
			/// <summary>
			/// Passing null for ascending leaves the direction to DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool proceed)
			{
				this.Append<TElement>(ref Enum, null, out result, out proceed);
			}
			/// <summary>
			/// Builds the key without being handed a parameter. It reuses
			/// SortContext.CachedParameter if one is stored, otherwise it creates a parameter named
			/// d of type ItemType.
			/// </summary>
			public  override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				// Reusing the cached parameter keeps this lambda in terms of the same
				// ParameterExpression that the memberSource overload stored.
				System.Linq.Expressions.ParameterExpression parameter = this.SortContext.CachedParameter != null ? this.SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.Expression<System.Func<TElement, string>> @expression;
				// With no cached member source, the lambda is d => d.member. Otherwise the member
				// is read from SortContext.CachedMemberSource, and Compile throws if that
				// expression refers to a parameter other than the one used here.
				if (this.SortContext.CachedMemberSource == null) @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1588596689"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				else @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_1588596689"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				// The delegate is compiled on every call, even when one of the IQueryable branches
				// ends up using the expression tree instead.
				System.Func<TElement, string> @expressionFunction = @expression.Compile();
				// A column applied to the output of an earlier OrderBy lands in this branch and is
				// added as a secondary key.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					// This key becomes the query's primary ordering.
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					// This branch is taken when an earlier in-memory column has already sorted the
					// sequence.
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					// This branch is taken for the first column applied to a plain in-memory
					// sequence.
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
			
			/// <summary>
			/// Applies the ImageTakenOn member from memberSource. After this runs, the
			/// parameterless Append on this column reuses parameterExpr through SortContext.
			/// </summary>
			public  override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				// Overwrites any previously cached parameter, so the most recent caller's
				// parameter is the one later reused.
				this.SortContext.CachedParameter = parameterExpr;
				var @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1588596689"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> @expressionFunction = @expression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
			
			/// <summary>
			/// Same assembly as in DateSortColumn, except this list leaves out TakenOnSortCriterion
			/// and puts DateSortColumn third.
			/// </summary>
			protected  override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns;
				AppendResult @Enum;
				columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});if (DisableDefaultSort == false)
				{
					// Runs only when DisableDefaultSort is false; it clears the flag on every
					// collected column.
					foreach (var @Enum_0_iterator in columns)
					{
						@Enum = @Enum_0_iterator;
						@Enum.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (var @Enum_1_iterator in this.ColumnSource.Columns)
						{
							@Enum = @Enum_1_iterator;
							// The scan stops at the first GroupMarker, which is appended after all
							// the built-in columns.
							if (@Enum is GroupMarker)
							{
								columns.Add(@Enum);
								break;
							}
						}
					}
				}
				// The array snapshot replaces any earlier Items value.
				this.Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Sort column named ImageRating, keyed on a nullable double. Otherwise it follows the same
		/// steps as TakenOnSortCriterion.
		/// </summary>
		public class RatingSortColumn<ItemType> : AppendResult {
			
			public RatingSortColumn()
			{
			}
			public RatingSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			public RatingSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// As with the other columns, the clone starts with default flag values.
			/// </summary>
			public  override AppendResult Clone()
			{
				return new FileListView17.RatingSortColumn<ItemType>();
			}
			
			public  override string Name { get { return "ImageRating"; }}
			
			/// <summary>
			/// Both Append overloads use this same literal and must be changed along with it.
			/// </summary>
			public  override string Property { get { return "_424662796"; }}
			
			public  override AppendResult Next { get { return null; } set {  } }
			
			/// <summary>
			/// Chains like TakenOnSortCriterion.ApplyChain: this key first, then NextInChain on the
			/// reordered sequence.
			/// </summary>
			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed)
			{
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (!(result.NextInChain == null || proceed == false)) result.NextInChain.ApplyChain<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool proceed)
			{
				this.Append<TElement>(ref Enum, null, out result, out proceed);
			}
			/// <summary>
			/// Same as TakenOnSortCriterion's parameterless overload, but the key type is double?.
			/// </summary>
			public  override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				System.Linq.Expressions.ParameterExpression parameter = this.SortContext.CachedParameter != null ? this.SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				// In the in-memory branches, the default comparer ranks null below every number.
				// For example, ratings 3.5, null and 1 sort ascending as null, 1, 3.5, and
				// descending as 3.5, 1, null.
				System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>> @expression;
				// The member must be typed exactly double? for the cast to Func<TElement, double?>
				// to succeed; an int or plain double member produces a different delegate type.
				if (this.SortContext.CachedMemberSource == null) @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_424662796"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
				else @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_424662796"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
				System.Func<TElement, System.Nullable<double>> @expressionFunction = @expression.Compile();
				// Ordered queries get ThenBy on the rating, unordered ones get OrderBy.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
			
			/// <summary>
			/// Like the other memberSource overloads, it caches parameterExpr and reads the rating
			/// member from memberSource.
			/// </summary>
			public  override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				// This stored parameter is what the overload above picks up on later calls.
				this.SortContext.CachedParameter = parameterExpr;
				var @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_424662796"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<double>>>;
				System.Func<TElement, System.Nullable<double>> @expressionFunction = @expression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
			
			/// <summary>
			/// Same assembly as the other BuildColumns methods, but this list leaves out
			/// RatingSortColumn and includes both DateSortColumn and TakenOnSortCriterion.
			/// </summary>
			protected  override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns;
				AppendResult @Enum;
				// The eight base entries include DateSortColumn third and TakenOnSortCriterion
				// fourth.
				columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});if (DisableDefaultSort == false)
				{
					// Runs only when this column's DisableDefaultSort is false.
					foreach (var @Enum_0_iterator in columns)
					{
						@Enum = @Enum_0_iterator;
						@Enum.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (var @Enum_1_iterator in this.ColumnSource.Columns)
						{
							@Enum = @Enum_1_iterator;
							// Only the first GroupMarker is taken; the break ends the scan.
							if (@Enum is GroupMarker)
							{
								columns.Add(@Enum);
								break;
							}
						}
					}
				}
				// The list is copied into Items as an array.
				this.Items = columns.ToArray();
			}
		}
		
		public partial class ImageColumnSet<ItemType> : AppendResult {
			
			/// <summary>
			/// ImageColumnSet sorts on a string member under the name ImageUri, and Clone builds
			/// its copy with this constructor.
			/// </summary>
			public ImageColumnSet()
			{
			}
			/// <summary>
			/// As with the other columns, IsRequired keeps its base-class default here.
			/// </summary>
			public ImageColumnSet(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// The four arguments map to IsFileAttribute, IsSet, IsRequired and IsNegated in that
			/// order.
			/// </summary>
			public ImageColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// The returned copy has default flags, not this instance's values.
			/// </summary>
			public  override AppendResult Clone()
			{
				return new FileListView17.ImageColumnSet<ItemType>();
			}
			
			public  override string Name { get { return "ImageUri"; }}
			
			/// <summary>
			/// The Append method below reads the same literal in both of its lambda forms.
			/// </summary>
			public  override string Property { get { return "__1287650592"; }}
			
			public  override AppendResult Next { get { return null; } set {  } }
			
			/// <summary>
			/// Applies this key and then continues with NextInChain while proceed is true.
			/// </summary>
			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed)
			{
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (!(result.NextInChain == null || proceed == false)) result.NextInChain.ApplyChain<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool proceed)
			{
				this.Append<TElement>(ref Enum, null, out result, out proceed);
			}
			/// <summary>
			/// Builds a string-keyed lambda over the cached or a new parameter, then picks OrderBy
			/// or ThenBy the same way as the other columns.
			/// </summary>
			public  override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool sortAscending = ascending != null ? ascending.Value : this.DefaultAscending;
				// Falls back to a new parameter d of type ItemType when SortContext has none
				// cached.
				System.Linq.Expressions.ParameterExpression parameter = this.SortContext.CachedParameter != null ? this.SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.Expression<System.Func<TElement, string>> @expression;
				// Reads the member directly from the parameter unless SortContext holds a
				// member-source expression.
				if (this.SortContext.CachedMemberSource == null) @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1287650592"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				else @expression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__1287650592"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> @expressionFunction = @expression.Compile();
				// Only a query whose expression is typed IOrderedQueryable is treated as already
				// sorted.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (sortAscending == true) Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					// An unordered query takes this member as its primary key.
					if (sortAscending == true) Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TElement>, @expression);
					else Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TElement>, @expression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					// An in-memory sequence that is already sorted takes this member as a
					// secondary key.
					if (sortAscending == true) Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
					else Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TElement>, @expressionFunction);
				}
				else
				{
					// Any other sequence is sorted lazily by this member alone.
					if (sortAscending == true) Enum = System.Linq.Enumerable.OrderBy(Enum, @expressionFunction);
					else Enum = System.Linq.Enumerable.OrderByDescending(Enum, @expressionFunction);
				}
			}
		}
	}
}
