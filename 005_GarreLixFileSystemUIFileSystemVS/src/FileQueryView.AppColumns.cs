/*
 * Defines sortable column descriptors for items of a generic ItemType, and the lists of sibling
 * descriptors that each one exposes as children. A column sorts a sequence with a lambda that
 * reads one string member of the item. It uses ThenBy when the sequence already carries an
 * ordering and OrderBy otherwise, passing the expression tree to IQueryable sources and its
 * compiled delegate to in-memory ones. Columns share SortContext: the Append overload that takes a
 * ParameterExpression stores it there, and later calls of the other Append overload build on that
 * parameter. ApplySort sorts by one column and then follows ChainNext, so a chain yields a primary
 * key followed by tie-breakers.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Runtime.Versioning;
	using System.Windows;
	using System.Windows.Controls;

	public partial class FileQueryView : DependencyObject, IPagedDocument
	{
		public partial class ColumnGroup<ItemType> : AppendResult
		{
			/// <summary>
			/// Builds the group's child descriptors. Eight entries are added unconditionally.
			/// Fifteen more plus one ExtraNode are added when FileSystemSyncView.IsInitialized is
			/// true, and at most one GroupMarker comes from ColumnSource. For example, with the
			/// view initialized, DisableDefaultSort false and a GroupMarker in
			/// ColumnSource.Columns, Items ends with 8 + 15 + 1 + 1 = 25 entries.
			/// </summary>
			protected override void BuildChildren()
			{
				List<AppendResult> columns;
				AppendResult Column;
				// In the four-argument constructors shown in this document, the flags map in order
				// to isFileAttribute, isSet, isRequired and isNegated.
				columns = new List<AppendResult>(new AppendResult[] {
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true)
				});
				// When the sync view is not initialized, Items holds only the eight entries above
				// plus any GroupMarker.
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new AssemblyNameRule<ItemType>(false, false, false, true),
						new CompanyNameRule<ItemType>(false, false, false, true),
						new BetweenRule<ItemType>(true, false, false, true),
						new AndGroupRule<ItemType>(true, true, true, false),
						new BookmarkShellEntry<ItemType>(true, false, false, false),
						new FormNode<ItemType>(true, true, false, true),
						new ArchiveCatalogPage<ItemType>(false, false, true, false),
						new MethodNode<ItemType>(false, false, true, false),
						new DefaultLayout<ItemType>(false, false, false, false),
						new ButtonNode<ItemType>(true, true, true, false),
						new ListNode<ItemType>(true, true, true, false),
						new ArchiveEntryBuilder<ItemType>(true, true, false, false),
						new BooleanRule<ItemType>(true, true, false, false),
						new IdentityRule<ItemType>(true, true, false, false),
						new FilterRuleSet<ItemType>(true, true, false, true)
					});
				}
				// This is a separate block, so ExtraNode, built with its three-argument
				// constructor, lands after the fifteen entries above and before any GroupMarker.
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new ExtraNode<ItemType>(false, false, false)
					});
				}
				// The children are reset and the marker appended only when this group keeps
				// default sorting. With DisableDefaultSort true, children keep whatever their
				// constructors set and no GroupMarker is added.
				if (!DisableDefaultSort)
				{
					// This loop runs before the GroupMarker is appended, so the marker taken from
					// ColumnSource keeps its own DisableDefaultSort value.
					foreach(AppendResult item in columns)
					{
						Column = item;
						Column.DisableDefaultSort = false;
					}
					if(ColumnSource != null)
					{
						// Only the first GroupMarker is taken, because the break ends the scan.
						// The object added is the one held by ColumnSource, not a new instance.
						foreach(AppendResult source in ColumnSource.Columns)
						{
							Column = source;
							if(Column is GroupMarker)
							{
								columns.Add(Column);
								break;
							}
						}
					}
				}
				// Items is replaced as a whole, so children built by any earlier call are dropped.
				Items = columns.ToArray();
			}
		}

		/// <summary>
		/// A sort column keyed on the string member named by Property. Name holds the column's
		/// label string.
		/// </summary>
		public class AppTitleColumn<ItemType> : AppendResult
		{
			/// <summary>
			/// Used by CreateInstance, and leaves every flag at its default.
			/// </summary>
			public AppTitleColumn() {}
			/// <summary>
			/// The three-flag form leaves IsRequired at its default.
			/// </summary>
			public AppTitleColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AppTitleColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a new instance built with the parameterless constructor, so flags set
			/// through the other constructors are not carried over.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new AppTitleColumn<ItemType>();
			}

			public override string Name { get { return "AppTitleStr"; } }
			/// <summary>
			/// The same literal is written into both Append overloads below, so a change here must
			/// be made there as well.
			/// </summary>
			public override string Property { get { return "__616637907"; } }
			/// <summary>
			/// Next reads null and ignores assignment. The chaining in ApplySort goes through
			/// ChainNext instead.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			
			/// <summary>
			/// Sorts in the default direction, then hands the same sequence to ChainNext to add its
			/// key. Append sets succeeded to true and returns this, so continuing depends only on
			/// ChainNext being non-null. For a chain of two of these columns, A then B, the result
			/// is OrderBy(A).ThenBy(B) on both queryable and in-memory sources.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult result;
				Append<TElement>(ref Enum, out result, out succeeded);
				if(result.ChainNext != null && succeeded)
					result.ChainNext.ApplySort<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
			{
				// Passing null for the direction makes the next overload fall back to
				// DefaultAscending.
				Append<TElement>(ref Enum, null, out result, out succeeded);
			}

			/// <summary>
			/// Adds this column's key to Enum in place. TElement must be ItemType, and the member
			/// must be a string. Otherwise the as cast yields null and the Compile call throws a
			/// NullReferenceException.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				// A null direction means DefaultAscending, and true or false overrides it.
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				Expression<Func<TElement, string>> sortExpression;
				ParameterExpression parameter;
				// Reuses the parameter stored by the other Append overload, and creates a fresh
				// one named d only when none is cached. If CachedMemberSource is built on that
				// cached parameter, the lambda must declare the same ParameterExpression, or
				// compiling it fails with an unbound-variable error.
				if(SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				Func<TElement, string> keyExtractor;
				// With a cached member source, the member is read from that expression rather than
				// from the parameter itself.
				if(SortContext.CachedMemberSource == null)
					sortExpression = Expression.Lambda(Expression.PropertyOrField(parameter,"__616637907"),parameter) as Expression<Func<TElement, string>>;
				else
					sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"__616637907"),parameter) as Expression<Func<TElement, string>>;
				
				// The delegate is compiled before the branch, though only the in-memory branches
				// use it. The queryable branches pass the expression tree so that a query provider
				// can translate it.
				keyExtractor = sortExpression.Compile();
				// Implementations such as EnumerableQuery and LINQ to SQL tables implement
				// IOrderedQueryable even before any ordering, so the interface test alone would
				// misfire. Checking that the expression's static type is IOrderedQueryable
				// confirms that an OrderBy or ThenBy was actually applied. Only then is ThenBy
				// used, keeping the earlier key as primary.
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					// An unordered query starts a new ordering, which makes this column the
					// primary key.
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory sequence that is already ordered, for example by an earlier
					// column's OrderBy, gets this key as a tie-breaker.
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					// Any other sequence, such as a List of items, is ordered from scratch with
					// the delegate. The default string comparer puts null keys first when
					// ascending.
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}

			/// <summary>
			/// For callers that already hold a parameter and a source expression. It orders like
			/// the overload above, but reads the member from exp and ignores CachedMemberSource.
			/// </summary>
			public override void Append<TElement>(ParameterExpression ParameterExpr, Expression exp, ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				// This assignment outlives the call: later calls to the other overload that read
				// SortContext build on ParameterExpr instead of creating a parameter.
				SortContext.CachedParameter = ParameterExpr;
				// exp must be built on ParameterExpr, since that is the only parameter the lambda
				// declares. An expression over any other parameter fails to compile.
				Expression<Func<TElement, string>> sortExpression = Expression.Lambda(Expression.PropertyOrField(exp,"__616637907"),ParameterExpr) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyExtractor = sortExpression.Compile();
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}
			/// <summary>
			/// Same construction as the group's list, but with ColumnGroup in place of this column,
			/// so the children are its siblings without itself.
			/// </summary>
			protected override void BuildChildren()
			{
				List<AppendResult> columns;
				AppendResult Column;
				columns = new List<AppendResult>(new AppendResult[] {
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true)
				});
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new AssemblyNameRule<ItemType>(false, false, false, true),
						new CompanyNameRule<ItemType>(false, false, false, true),
						new BetweenRule<ItemType>(true, false, false, true),
						new AndGroupRule<ItemType>(true, true, true, false),
						new BookmarkShellEntry<ItemType>(true, false, false, false),
						new FormNode<ItemType>(true, true, false, true),
						new ArchiveCatalogPage<ItemType>(false, false, true, false),
						new MethodNode<ItemType>(false, false, true, false),
						new DefaultLayout<ItemType>(false, false, false, false),
						new ButtonNode<ItemType>(true, true, true, false),
						new ListNode<ItemType>(true, true, true, false),
						new ArchiveEntryBuilder<ItemType>(true, true, false, false),
						new BooleanRule<ItemType>(true, true, false, false),
						new IdentityRule<ItemType>(true, true, false, false),
						new FilterRuleSet<ItemType>(true, true, false, true)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new ExtraNode<ItemType>(false, false, false)
					});
				}
				// As in the group, the GroupMarker is appended after the reset loop and only when
				// default sorting is kept.
				if (!DisableDefaultSort)
				{
					foreach(AppendResult item in columns)
					{
						Column = item;
						Column.DisableDefaultSort = false;
					}
					if(ColumnSource != null)
					{
						foreach(AppendResult source in ColumnSource.Columns)
						{
							Column = source;
							if(Column is GroupMarker)
							{
								columns.Add(Column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}

		/// <summary>
		/// Sorts exactly like AppTitleColumn, but keyed on the member named by its own Property.
		/// </summary>
		public class AppVersionColumn<ItemType> : AppendResult
		{
			public AppVersionColumn() {}
			public AppVersionColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The four flags follow the same order as in AppTitleColumn's four-argument
			/// constructor.
			/// </summary>
			public AppVersionColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// The new instance starts with default flags, not this one's.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new AppVersionColumn<ItemType>();
			}

			public override string Name { get { return "AppVersion"; } }
			/// <summary>
			/// This literal is repeated in both Append overloads below and must stay identical to
			/// them.
			/// </summary>
			public override string Property { get { return "__1507389540"; } }
			public override AppendResult Next { get { return null; } set { } }
			
			/// <summary>
			/// Sorts by this column with DefaultAscending, then continues through ChainNext while
			/// it is non-null.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult result;
				Append<TElement>(ref Enum, out result, out succeeded);
				if(result.ChainNext != null && succeeded)
					result.ChainNext.ApplySort<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
			{
				Append<TElement>(ref Enum, null, out result, out succeeded);
			}

			/// <summary>
			/// The same cached-parameter and ordering rules as AppTitleColumn apply. A TElement
			/// other than ItemType makes the cast null and Compile throw.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				Expression<Func<TElement, string>> sortExpression;
				ParameterExpression parameter;
				if(SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				Func<TElement, string> keyExtractor;
				if(SortContext.CachedMemberSource == null)
					sortExpression = Expression.Lambda(Expression.PropertyOrField(parameter,"__1507389540"),parameter) as Expression<Func<TElement, string>>;
				else
					sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"__1507389540"),parameter) as Expression<Func<TElement, string>>;
				
				keyExtractor = sortExpression.Compile();
				// The static-type check separates a query that was really ordered from one whose
				// class merely implements IOrderedQueryable.
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}

			/// <summary>
			/// Stores ParameterExpr in SortContext.CachedParameter for later calls, then orders by
			/// the member read from exp.
			/// </summary>
			public override void Append<TElement>(ParameterExpression ParameterExpr, Expression exp, ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TElement, string>> sortExpression = Expression.Lambda(Expression.PropertyOrField(exp,"__1507389540"),ParameterExpr) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyExtractor = sortExpression.Compile();
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}
			/// <summary>
			/// Lists ColumnGroup and AppTitleColumn with the shared entries, leaving out
			/// AppVersionColumn itself. The count rules match the group's: 8 entries, or 24 when
			/// initialized, plus any GroupMarker.
			/// </summary>
			protected override void BuildChildren()
			{
				List<AppendResult> columns;
				AppendResult Column;
				columns = new List<AppendResult>(new AppendResult[] {
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true)
				});
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new AssemblyNameRule<ItemType>(false, false, false, true),
						new CompanyNameRule<ItemType>(false, false, false, true),
						new BetweenRule<ItemType>(true, false, false, true),
						new AndGroupRule<ItemType>(true, true, true, false),
						new BookmarkShellEntry<ItemType>(true, false, false, false),
						new FormNode<ItemType>(true, true, false, true),
						new ArchiveCatalogPage<ItemType>(false, false, true, false),
						new MethodNode<ItemType>(false, false, true, false),
						new DefaultLayout<ItemType>(false, false, false, false),
						new ButtonNode<ItemType>(true, true, true, false),
						new ListNode<ItemType>(true, true, true, false),
						new ArchiveEntryBuilder<ItemType>(true, true, false, false),
						new BooleanRule<ItemType>(true, true, false, false),
						new IdentityRule<ItemType>(true, true, false, false),
						new FilterRuleSet<ItemType>(true, true, false, true)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new ExtraNode<ItemType>(false, false, false)
					});
				}
				// DisableDefaultSort here is this column's own flag, which a parent's
				// BuildChildren may already have set to false.
				if (!DisableDefaultSort)
				{
					foreach(AppendResult item in columns)
					{
						Column = item;
						Column.DisableDefaultSort = false;
					}
					if(ColumnSource != null)
					{
						foreach(AppendResult source in ColumnSource.Columns)
						{
							Column = source;
							if(Column is GroupMarker)
							{
								columns.Add(Column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}

		public partial class AppCopyrightColumn<ItemType> : AppendResult
		{
			/// <summary>
			/// The parameterless form is the one CreateInstance uses, so a copy starts with default
			/// flags.
			/// </summary>
			public AppCopyrightColumn() {}
			public AppCopyrightColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Unlike the title and version entries, the shared lists build this column with
			/// isNegated false.
			/// </summary>
			public AppCopyrightColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateInstance()
			{
				return new AppCopyrightColumn<ItemType>();
			}

			public override string Name { get { return "AppCopyright"; } }
			/// <summary>
			/// The Append overloads below repeat this literal, so a rename must touch all three
			/// places.
			/// </summary>
			public override string Property { get { return "__285682996"; } }
			public override AppendResult Next { get { return null; } set { } }
			
			/// <summary>
			/// Continues to ChainNext only while succeeded is true, which the Append below always
			/// sets.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult result;
				Append<TElement>(ref Enum, out result, out succeeded);
				if(result.ChainNext != null && succeeded)
					result.ChainNext.ApplySort<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
			{
				Append<TElement>(ref Enum, null, out result, out succeeded);
			}

			/// <summary>
			/// Picks ThenBy or OrderBy, queryable or in-memory, the same way as the title column.
			/// The cached parameter is reused when present.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				Expression<Func<TElement, string>> sortExpression;
				ParameterExpression parameter;
				if(SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				Func<TElement, string> keyExtractor;
				if(SortContext.CachedMemberSource == null)
					sortExpression = Expression.Lambda(Expression.PropertyOrField(parameter,"__285682996"),parameter) as Expression<Func<TElement, string>>;
				else
					sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"__285682996"),parameter) as Expression<Func<TElement, string>>;
				
				keyExtractor = sortExpression.Compile();
				// The type test on the expression decides whether this key becomes secondary, via
				// ThenBy, or primary, via OrderBy.
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}

			/// <summary>
			/// Overwrites SortContext.CachedParameter with ParameterExpr, so later
			/// parameterless-context calls on any column sharing that context reuse it.
			/// </summary>
			public override void Append<TElement>(ParameterExpression ParameterExpr, Expression exp, ref IEnumerable<TElement> Enum, bool? SortAscending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				var ascending = SortAscending.HasValue ? SortAscending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				// The member is read from exp, so exp must be expressed over ParameterExpr for the
				// lambda to compile.
				Expression<Func<TElement, string>> sortExpression = Expression.Lambda(Expression.PropertyOrField(exp,"__285682996"),ParameterExpr) as Expression<Func<TElement, string>>;
				Func<TElement, string> keyExtractor = sortExpression.Compile();
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(sortExpression);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(sortExpression);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(sortExpression);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyExtractor);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyExtractor);
				}
				else
				{
					if(ascending)
						Enum = Enum.OrderBy(keyExtractor);
					else
						Enum = Enum.OrderByDescending(keyExtractor);
				}
			}
		}
	}
}
