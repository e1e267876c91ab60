/*
 * Defines sort columns, nested in DocumentPager, that each order items by one member, and that
 * list through BuildChildren or BuildCriteria the other sort columns that can follow them.
 * ColumnFlags and SortFlags do the ordering themselves. Each Append call builds a lambda over
 * ItemType, then picks OrderBy or ThenBy on Queryable or Enumerable from what the source already
 * is, so successive calls stack up primary and secondary keys. ApplyChain runs one column, then
 * passes the same source to ChainNext, so a chain of columns is applied in link order. The other
 * classes only forward constructor flags to their bases, supply a factory override and rebuild the
 * criteria list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DocumentPager : DependencyObject, IPagedDocument
	{
		
		/// <summary>
		/// Sort set whose child list holds both ColumnFlags and SortFlags ahead of the optional
		/// entries; everything else is inherited from ContentUriColumn.
		/// </summary>
		public class FileSortSetWithXml<ItemType> : FileColumns.ContentUriColumn<ItemType>
		{
			
			/// <summary>
			/// Leaves all flags at the base defaults; CreateInstance relies on this constructor.
			/// </summary>
			public FileSortSetWithXml() : base()
			{ }
			
			/// <summary>
			/// Three-flag form; IsRequired keeps whatever default the base gives it.
			/// </summary>
			public FileSortSetWithXml
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base(isFileAttribute, isSet, isNegated)
			{ }
			
			public FileSortSetWithXml
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base(isFileAttribute, isSet, isRequired, isNegated)
			{ }
			
			/// <summary>
			/// Returns a new default-constructed instance of the same closed generic type; the
			/// flags of this instance are not carried over.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileSortSetWithXml<ItemType>();
			}
			
			/// <summary>
			/// Rebuilds Items from scratch on each call: a fixed head, then optional entries, then
			/// at most one group marker taken from ColumnSource, in that order.
			/// </summary>
			protected override void BuildChildren()
			{
				List<AppendResult> list;
				AppendResult item;
				// Fixed head with ColumnFlags first and SortFlags second; the four booleans map to
				// isFileAttribute, isSet, isRequired and isNegated in that order.
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.ColumnFlags<ItemType>(false, false, false, false), new DocumentPager.SortFlags<ItemType>(true, true, true, false)});
				// These fifteen columns are only offered once FileSystemSyncView reports it is
				// initialized; otherwise Items holds just the two head entries, plus a group
				// marker if one is found.
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				// The footer pane is added under the same condition after the fifteen, so it is
				// last among the built entries; it uses the three-flag constructor, leaving
				// IsRequired at its default.
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				// When this set keeps default sorting, every entry built above has
				// DisableDefaultSort cleared as well; when this set disables default sorting, the
				// children keep whatever their constructors left.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Without a ColumnSource no group marker is added. The loop takes only the
					// first GroupMarker found and stops. It runs after the reset loop, so that
					// marker's DisableDefaultSort is not changed here, and the instance is the one
					// held by ColumnSource, not a new one.
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				// Items receives a fresh array, so later changes to list do not reach it.
				Items = list.ToArray();
			}
		}
		
		/// <summary>
		/// Sort column that orders items by the string member whose name Property returns; it both
		/// builds criteria and performs the ordering itself.
		/// </summary>
		public class ColumnFlags<ItemType> : AppendResult
		{
			
			public ColumnFlags() : base()
			{ }
			
			/// <summary>
			/// Sets the flags directly because the parameterless base constructor is used;
			/// IsRequired stays at its default.
			/// </summary>
			public ColumnFlags
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ColumnFlags
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a new default instance; the flags set by the constructors are not copied.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnFlags<ItemType>();
			}
			
			/// <summary>
			/// Name is a fixed label and differs from Property, which names the member the sort
			/// expressions read.
			/// </summary>
			public override string Name
			{
				get { return ("FileID"); }
			}
			
			public override string Property
			{
				get { return ("__390303800"); }
			}
			
			/// <summary>
			/// This link is always null and assignments are dropped; chaining goes through
			/// ChainNext instead.
			/// </summary>
			public override AppendResult Next
			{
				get { return (null); }
				set { }
			}
			
			/// <summary>
			/// Sorts in the default direction, then recurses into ChainNext. Example: a ColumnFlags
			/// whose ChainNext is a SortFlags orders by this member first, then by the SortFlags
			/// member as a ThenBy key, because the source is already ordered when the second call
			/// sees it.
			/// </summary>
			public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool Successful)
			{
				AppendResult Next;
				// Append sets the out link to this, so Next.ChainNext is this column's own
				// successor.
				Append(ref Enum, out Next, out Successful);
				if (((Next.ChainNext != (null)) && Successful))
					Next.ChainNext.ApplyChain(ref Enum, out Successful);
			}
			
			/// <summary>
			/// Passes null for the direction, which selects DefaultAscending.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> source, out AppendResult next, out bool Successful)
			{
				Append(ref source, null, out next, out Successful);
			}
			
			/// <summary>
			/// Successful is always set to true here, so a missing member or a type mismatch shows
			/// up as an exception from the expression calls rather than as false.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> source, bool? ascending, out AppendResult next, out bool Successful)
			{
				Successful = true;
				next = this;
				// A null ascending means DefaultAscending; true or false overrides it for this key
				// only.
				bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
				Expression<Func<T, string>> orderSelector;
				// When a member source is cached, the lambda's parameter must be the one that
				// source was built on; otherwise Compile fails because the body refers to a
				// parameter outside its scope.
				ParameterExpression parameter = (SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
				Expression member = (SortContext.CachedMemberSource == null ? Expression.PropertyOrField(parameter, "__390303800") : Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"));
				// The cast only succeeds when T is ItemType and the member is typed string. The
				// compiled delegate feeds the Enumerable branches, while the Queryable branches
				// take the expression tree so a provider can translate it.
				Func<T, string> orderer = (orderSelector = (Expression<Func<T, string>>)(Expression.Lambda(member, parameter))).Compile();
				// A queryable counts as already sorted only when the static type of its expression
				// is IOrderedQueryable<T>, which is the type Queryable.OrderBy and ThenBy produce.
				// The runtime type alone would not do, because an AsQueryable source implements
				// IOrderedQueryable<T> before any sort. The first key therefore gives OrderBy and
				// later keys give ThenBy; in-memory sources follow the same rule through
				// IOrderedEnumerable<T>.
				if (source is IOrderedQueryable<T> && (source as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) source = (isAscending ? Queryable.ThenBy(source as IOrderedQueryable<T>, orderSelector) : Queryable.ThenByDescending(source as IOrderedQueryable<T>, orderSelector));
				else if (source is IQueryable<T>)  source = (isAscending ? Queryable.OrderBy(source as IQueryable<T>, orderSelector) : Queryable.OrderByDescending(source as IQueryable<T>, orderSelector));
				else if (source is IOrderedEnumerable<T>) source = (isAscending ? Enumerable.ThenBy(source as IOrderedEnumerable<T>, orderer) : Enumerable.ThenByDescending(source as IOrderedEnumerable<T>, orderer));
				else source = (isAscending ? Enumerable.OrderBy(source, orderer) : Enumerable.OrderByDescending(source, orderer));
			}
			
			/// <summary>
			/// Variant for callers that supply their own parameter and member source. It stores the
			/// parameter in SortContext.CachedParameter so later four-argument Append calls reuse
			/// it, and leaves CachedMemberSource unchanged.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T> source, bool? ascending, out AppendResult next, out bool Successful)
			{
				Successful = true;
				next = this;
				bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				// memberSource must be built on parameter, otherwise Compile fails because the
				// lambda references a parameter outside its scope.
				Expression<Func<T, string>> orderSelector = (Expression<Func<T, string>>)(Expression.Lambda(Expression.PropertyOrField(memberSource, "__390303800"), parameter));
				Func<T, string> orderer = orderSelector.Compile();
				// Same OrderBy-versus-ThenBy choice as in the four-argument Append.
				if (source is IOrderedQueryable<T> && (source as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) source = (isAscending ? Queryable.ThenBy(source as IOrderedQueryable<T>, orderSelector) : Queryable.ThenByDescending(source as IOrderedQueryable<T>, orderSelector));
				else if (source is IQueryable<T>)  source = (isAscending ? Queryable.OrderBy(source as IQueryable<T>, orderSelector) : Queryable.OrderByDescending(source as IQueryable<T>, orderSelector));
				else if (source is IOrderedEnumerable<T>) source = (isAscending ? Enumerable.ThenBy(source as IOrderedEnumerable<T>, orderer) : Enumerable.ThenByDescending(source as IOrderedEnumerable<T>, orderer));
				else source = (isAscending ? Enumerable.OrderBy(source, orderer) : Enumerable.OrderByDescending(source, orderer));
			}
			
			/// <summary>
			/// Lists every sort column of this file except ColumnFlags itself, headed by SortFlags;
			/// the optional, footer and group-marker steps behave as in
			/// FileSortSetWithXml.BuildChildren.
			/// </summary>
			protected override void BuildCriteria()
			{
				List<AppendResult> list;
				AppendResult item;
				// Only SortFlags is fixed here, so a ColumnFlags never lists itself as a follower.
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.SortFlags<ItemType>(true, true, true, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				// DisableDefaultSort is cleared on the built entries only when this column keeps
				// default sorting; the single GroupMarker from ColumnSource is appended after that
				// loop and left as it is.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		
		public partial class ExtendedMenuItems<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			
			/// <summary>
			/// Only constructors are here; all sort behaviour comes from ExtensionSort, and the
			/// flags are passed through unchanged.
			/// </summary>
			public ExtendedMenuItems() : base()
			{ }
			
			public ExtendedMenuItems
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base(isFileAttribute, isSet, isNegated)
			{ }
			
			public ExtendedMenuItems
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base(isFileAttribute, isSet, isRequired, isNegated)
			{ }
		}
		
		/// <summary>
		/// Sort column that orders by a nullable Boolean member named by Property; it is built like
		/// ColumnFlags apart from the key type and member.
		/// </summary>
		public class SortFlags<ItemType> : AppendResult
		{
			
			public SortFlags() : base()
			{ }
			
			/// <summary>
			/// Assigns the flags directly because the base is constructed without arguments.
			/// </summary>
			public SortFlags
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public SortFlags
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// New default instance; flags are not copied.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new SortFlags<ItemType>();
			}
			
			public override string Name
			{
				// Fixed label; the member actually read is the one named by Property.
				get { return ("IsXmlBased"); }
			}
			
			public override string Property
			{
				get { return ("__528715903"); }
			}
			
			/// <summary>
			/// Always null and ignores writes, as in ColumnFlags; successors are found through
			/// ChainNext.
			/// </summary>
			public override AppendResult Next
			{
				get { return (null); }
				set { }
			}
			
			/// <summary>
			/// Applies this key in the default direction, then hands the same source reference to
			/// ChainNext while Successful stays true.
			/// </summary>
			public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool Successful)
			{
				AppendResult Next;
				Append(ref Enum, out Next, out Successful);
				if (((Next.ChainNext != (null)) && Successful))
					Next.ChainNext.ApplyChain(ref Enum, out Successful);
			}
			
			public override void Append<T>(ref IEnumerable<T> source, out AppendResult next, out bool Successful)
			{
				Append(ref source, null, out next, out Successful);
			}
			
			/// <summary>
			/// With LINQ to Objects the default comparer for bool? ranks null below false and false
			/// below true. So ascending values true, null, false come out null, false, true, and
			/// descending gives true, false, null; a Queryable provider may place nulls its own
			/// way.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> source, bool? ascending, out AppendResult next, out bool Successful)
			{
				Successful = true;
				next = this;
				bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
				Expression<Func<T, bool?>> orderSelector;
				// Reuses the cached parameter if there is one, else creates one of type ItemType;
				// it must match the cached member source, as in ColumnFlags.
				ParameterExpression parameter = (SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
				Expression member = (SortContext.CachedMemberSource == null ? Expression.PropertyOrField(parameter, "__528715903") : Expression.PropertyOrField(SortContext.CachedMemberSource, "__528715903"));
				// The cast holds only when T is ItemType and the member is typed bool?; a plain
				// bool member yields a different lambda type and the cast throws.
				Func<T, bool?> orderer = (orderSelector = (Expression<Func<T, bool?>>)(Expression.Lambda(member, parameter))).Compile();
				// ThenBy is chosen only when the queryable's expression type shows an earlier
				// OrderBy or ThenBy; otherwise a new ordering starts. In-memory sources are
				// checked for IOrderedEnumerable<T> instead.
				if (source is IOrderedQueryable<T> && (source as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) source = (isAscending ? Queryable.ThenBy(source as IOrderedQueryable<T>, orderSelector) : Queryable.ThenByDescending(source as IOrderedQueryable<T>, orderSelector));
				else if (source is IQueryable<T>)  source = (isAscending ? Queryable.OrderBy(source as IQueryable<T>, orderSelector) : Queryable.OrderByDescending(source as IQueryable<T>, orderSelector));
				else if (source is IOrderedEnumerable<T>) source = (isAscending ? Enumerable.ThenBy(source as IOrderedEnumerable<T>, orderer) : Enumerable.ThenByDescending(source as IOrderedEnumerable<T>, orderer));
				else source = (isAscending ? Enumerable.OrderBy(source, orderer) : Enumerable.OrderByDescending(source, orderer));
			}
			
			/// <summary>
			/// The caller supplies the parameter and member source; only the parameter is written
			/// to SortContext, and the member source serves this call alone.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T> source, bool? ascending, out AppendResult next, out bool Successful)
			{
				Successful = true;
				next = this;
				bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<T, bool?>> orderSelector = (Expression<Func<T, bool?>>)(Expression.Lambda(Expression.PropertyOrField(memberSource, "__528715903"), parameter));
				Func<T, bool?> orderer = orderSelector.Compile();
				if (source is IOrderedQueryable<T> && (source as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) source = (isAscending ? Queryable.ThenBy(source as IOrderedQueryable<T>, orderSelector) : Queryable.ThenByDescending(source as IOrderedQueryable<T>, orderSelector));
				else if (source is IQueryable<T>)  source = (isAscending ? Queryable.OrderBy(source as IQueryable<T>, orderSelector) : Queryable.OrderByDescending(source as IQueryable<T>, orderSelector));
				else if (source is IOrderedEnumerable<T>) source = (isAscending ? Enumerable.ThenBy(source as IOrderedEnumerable<T>, orderer) : Enumerable.ThenByDescending(source as IOrderedEnumerable<T>, orderer));
				else source = (isAscending ? Enumerable.OrderBy(source, orderer) : Enumerable.OrderByDescending(source, orderer));
			}
			
			/// <summary>
			/// Mirrors ColumnFlags.BuildCriteria with the head swapped: ColumnFlags is fixed first
			/// and SortFlags leaves itself out.
			/// </summary>
			protected override void BuildCriteria()
			{
				List<AppendResult> list;
				AppendResult item;
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.ColumnFlags<ItemType>(false, false, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				// The reset applies to the built entries only, and any group marker is added
				// afterwards, as in the other builders.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		
		/// <summary>
		/// Adds a factory override and a criteria list to DateSort; the constructors forward the
		/// flags unchanged.
		/// </summary>
		public class FileSortSetMinimal<ItemType> : FileListView10.DateSort<ItemType>
		{
			
			/// <summary>
			/// Default constructor used by CreateEmpty.
			/// </summary>
			public FileSortSetMinimal() : base()
			{ }
			
			public FileSortSetMinimal
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base(isFileAttribute, isSet, isNegated)
			{ }
			
			public FileSortSetMinimal
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base(isFileAttribute, isSet, isRequired, isNegated)
			{ }
			
			/// <summary>
			/// This class overrides CreateEmpty rather than CreateNew; it returns a new default
			/// instance with no flags copied.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new DocumentPager.FileSortSetMinimal<ItemType>();
			}
			
			/// <summary>
			/// Criteria list headed by ColumnFlags; the optional group starts at FileSortSetNamed
			/// because this class omits itself, which leaves fourteen entries.
			/// </summary>
			protected override void BuildCriteria()
			{
				List<AppendResult> list;
				AppendResult item;
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.ColumnFlags<ItemType>(false, false, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				// Entries are reset only when this set keeps default sorting; a GroupMarker from
				// ColumnSource, if there is one, is appended last.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		
		/// <summary>
		/// Adds a factory override and a criteria list to FolderFilter; the constructors forward
		/// the flags unchanged.
		/// </summary>
		public class FileSortSetExtended<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			
			public FileSortSetExtended() : base()
			{ }
			
			public FileSortSetExtended
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base(isFileAttribute, isSet, isNegated)
			{ }
			
			public FileSortSetExtended
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base(isFileAttribute, isSet, isRequired, isNegated)
			{ }
			
			/// <summary>
			/// New default instance of this type; constructor flags are not carried over.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new DocumentPager.FileSortSetExtended<ItemType>();
			}
			
			/// <summary>
			/// Same layout as the other criteria builders, with FileSortSetExtended left out of the
			/// optional group, so FileSortSetNamed is followed directly by ExtendedMenuItems.
			/// </summary>
			protected override void BuildCriteria()
			{
				List<AppendResult> list;
				AppendResult item;
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.ColumnFlags<ItemType>(false, false, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				// Items is replaced with a new array on each call, so arrays handed out earlier
				// are not altered.
				Items = list.ToArray();
			}
		}
		
		/// <summary>
		/// Adds a factory override and a criteria list to HiddenFilter; the flags pass straight to
		/// the base.
		/// </summary>
		public class FileSortSetNamed<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			
			public FileSortSetNamed() : base()
			{ }
			
			public FileSortSetNamed
			(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			) : base(isFileAttribute, isSet, isNegated)
			{ }
			
			public FileSortSetNamed
			(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			) : base(isFileAttribute, isSet, isRequired, isNegated)
			{ }
			
			/// <summary>
			/// New default instance; flags are not copied.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new DocumentPager.FileSortSetNamed<ItemType>();
			}
			
			/// <summary>
			/// Criteria list headed by ColumnFlags whose optional group leaves out
			/// FileSortSetNamed, so FileSortSetMinimal is followed directly by FileSortSetExtended.
			/// </summary>
			protected override void BuildCriteria()
			{
				List<AppendResult> list;
				AppendResult item;
				list = new List<AppendResult>(new AppendResult[]{new DocumentPager.ColumnFlags<ItemType>(false, false, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), new DocumentPager.ExtendedMenuItems<ItemType>(true, true, true, false), new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), new DocumentPager.HistoryPane<ItemType>(true, true, false, false), new DocumentPager.SummaryPane<ItemType>(true, true, false, false), new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), new DocumentPager.FilterPane<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange( new AppendResult[]{new DocumentPager.FooterPane<ItemType>(false, false, false)});
				}
				// The reset and group-marker steps match the other builders: built entries have
				// DisableDefaultSort cleared only when this set keeps default sorting, then at
				// most one GroupMarker is appended.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in list)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				// The array becomes the new Items; nothing from a previous build is kept.
				Items = list.ToArray();
			}
		}
	}
}
