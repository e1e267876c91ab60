/*
 * Builds LINQ queries for the file list. AllColumnsQuery copies a source sequence, chains sort
 * steps onto it and then applies a combined filter, while each sort class adds one ordering key
 * read from a fixed member of the element. The Append overloads use ThenBy when the sequence
 * already carries an ordering and OrderBy otherwise, passing the expression tree for IQueryable
 * sources and its compiled delegate for in-memory ones. Sorts are chained through the Successor of
 * the AppendResult each Append returns, so the order of calls sets key priority. The BuildSortList
 * and BuildChildren overrides fill Items with the other sort options a class offers, mostly gated
 * on FileSystemSyncView.IsInitialized.
 */
using System.ComponentModel;
using System.Collections;
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13:System.Windows.DependencyObject,IPagedDocument
	{
		public partial class AllColumnsQuery<ItemType>: FileListView13.FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Produces the sorted and filtered query for entry, or null with succeeded set to
			/// false as soon as any sort step or BuildFilter fails. Steps run in a fixed order: the
			/// primary sorter, then its Successor chain, then one sorter per selected item, then
			/// the filter. Each later sort lands as a ThenBy key, so the primary sorter decides the
			/// main order.
			/// </summary>
			public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> query;
				// Holds the AppendResult of the latest Append; the selected-item loop below
				// overwrites it, and only the primary sorter's result is followed for a Successor
				// chain.
				var result = default(AppendResult);
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					// The identity Select gives a new query object over Source, so the sorts
					// appended by ref never replace Source itself. Testing for IQueryable first
					// keeps the query provider-based, so later OrderBy and Where calls stay
					// expression trees the provider can translate.
					query = Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).Select(d => d) : Source.Select(d => d);
				}else{
					query = Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).Select(d => d) : Source.Select(d => d);
				}
				// Appends the primary ordering in the direction taken from
				// QueryContext.SortAscending; after this the query is ordered, so every later sort
				// becomes a secondary key.
				QueryContext.Sorter.Append(ref query,QueryContext.SortAscending, out result, out succeeded);
				if(!succeeded)
					return null;
				// Follows the primary sorter's chain of extra keys; AppendChained gets no
				// direction, so each sort in the chain uses its own DefaultAscending.
				if(result != null && result.Successor != null)
				{
					result.Successor.AppendChained(ref query, out succeeded);
					if(!succeeded)
						return null;
				}
				// Each selected item's sorter adds a further key in the query-wide direction. A
				// null or empty SelectedItems adds nothing.
				if(SelectedItems != null && SelectedItems.Length > 0)
				{
					foreach(var o in SelectedItems)
					{
						o.Sorter.Append(ref query,QueryContext.SortAscending, out result, out succeeded);
						if(!succeeded)
							return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> combined = null;
				Func<ItemType, bool> predicate = null;
				// The filter built below must use the same ParameterExpression as
				// FilterExpression, because its body is joined with FilterExpression.Body into one
				// lambda and a body from a different parameter would leave that parameter unbound.
				// With no FilterExpression a single parameter named d is created once and kept in
				// DefaultParameter for later calls.
				var param = FilterExpression != null ? FilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
				// Collects the Name of each selected item, in selection order, so BuildFilter
				// knows which columns the filter concerns; with no selection it gets an empty
				// array.
				var properties = new List<string>();
				if(SelectedItems != null)
					foreach(var o in SelectedItems)
						properties.Add(o.Name);
				// BuildFilter yields both an expression form and a delegate form of the same
				// filter, so the filter can be applied to IQueryable and in-memory sequences
				// alike.
				BuildFilter(entry,properties.ToArray(),param, out filterExpression,out predicate, out succeeded);
				if (!succeeded)
					return null;
				// Merges the filter from BuildFilter with the FilterExpression property. When both
				// exist they are joined with AND in both forms; when only FilterExpression exists
				// it is used alone with FilterFunc as its delegate.
				if(FilterExpression != null)
				{
					if(filterExpression != null)
					{
						// AndAlso short-circuits, so an element that fails the built filter is
						// never tested against FilterExpression.
						var body = Expression.AndAlso(filterExpression.Body,FilterExpression.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body,param);
						// The delegate form mirrors the expression: predicate first, then
						// FilterFunc, for in-memory sequences.
						combined = d => predicate(d) &&  FilterFunc(d);
					}else{
						filterExpression = FilterExpression;
						predicate = FilterFunc;
					}
				}
				
				// Filtering happens only when an expression exists. A delegate from BuildFilter
				// without a matching expression is not applied on its own.
				if(filterExpression != null)
				{
					// IQueryable receives the expression so the provider can translate it; other
					// sequences take the combined delegate when one was built, otherwise the
					// single predicate.
					if (query is IQueryable<ItemType>)
						query = (query as IQueryable<ItemType>).Where(filterExpression);
					else
						query = query.Where(combined ?? predicate);
				}
				return query;
			}
		}
		/// <summary>
		/// A sort step whose key is the string member __390303800 of each element, exposed under
		/// the Name "FileID". It is its own next step and relies on Successor for any further keys.
		/// </summary>
		public class FileIdSort<ItemType>: AppendResult
		{
			#region Ctor 
			public FileIdSort(){}
			/// <summary>
			/// Sets the flags inherited from AppendResult; the shorter overload leaves IsRequired
			/// at whatever AppendResult defaults it to.
			/// </summary>
			public FileIdSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a fresh instance made with the parameterless constructor; flags set through
			/// the other constructors are not carried into the result.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileIdSort<ItemType>();
			}
			#endregion
			#region Propertys
			public override string Name
			{
				get{return "FileID";}
			}
			/// <summary>
			/// Member name the key selectors below read from each element; Append uses the same
			/// literal, so both must be changed together.
			/// </summary>
			public override string Property
			{
				get{return "__390303800";}
			}
			/// <summary>
			/// Always reads null and ignores writes; chaining goes through Successor instead.
			/// </summary>
			public override AppendResult Next
			{
				get{return null;}
				set{;}
			}
			#endregion
			/// <summary>
			/// Appends this key in its default direction, then, while succeeded stays true, hands
			/// the sequence to the Successor recursively so each step in the chain adds one more
			/// key.
			/// </summary>
			public override void AppendChained<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult next;
				Append(ref Enum, out next, out succeeded);
				// Append always returns this as next, so this tests this sort's own Successor.
				if (next.Successor != null && succeeded)
					next.Successor.AppendChained(ref Enum, out succeeded);
			}
			#region Order
			/// <summary>
			/// Passes a null direction, which makes the full overload fall back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult next, out bool succeeded)
			{
				Append(ref Enum, null, out next, out succeeded);
			}
			#endregion

			#region Order
			/// <summary>
			/// Adds this class's key to Enum and always reports success with this as next. A given
			/// direction wins over DefaultAscending: true gives OrderBy or ThenBy, false the
			/// Descending variants.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult next, out bool succeeded)
			{
				succeeded = true;
				next = this;
				var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses SortContext.CachedParameter when one is set, which the parameter-taking
				// overload below stores, so lambdas built by both overloads share one parameter.
				var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType),"d");
				// Reads the key from SortContext.CachedMemberSource when set, otherwise straight
				// from the parameter. The cast only succeeds when the parameter's type is TElement
				// and the member is exactly string; for any other pair keySelector is null.
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter,"__390303800"), parameter) as Expression<Func<TElement, string>>;
				// The compiled delegate is used only for the in-memory branches; IQueryable
				// branches take the expression tree so the provider can translate it.
				var compiled = keySelector.Compile();  
				// An IQueryable may implement IOrderedQueryable without having been sorted, so the
				// static type of its expression, IOrderedQueryable after an OrderBy or ThenBy
				// call, decides whether a previous ordering exists. Only then is ThenBy legal and
				// keeps the earlier keys in front.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					// With no previous ordering this key becomes the primary order of the query.
					if(isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory sequence that is already ordered gets this key as a tie-breaker
					// after the existing keys.
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);  
				}
				else
				{
					// A plain in-memory sequence is ordered by this key alone.
					if(isAscending)
						Enum = Enum.OrderBy(compiled);  
					else
						Enum = Enum.OrderByDescending(compiled);  
				}
			}
			#endregion
			/// <summary>
			/// Same ordering logic as above, but with a caller-given parameter and source
			/// expression, so the key can be read from a nested expression rather than from the
			/// element itself.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult next, out bool succeeded)
			{
				succeeded = true;
				next = this;
				var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Stores the parameter in SortContext so later calls to the overload without a
				// parameter build lambdas over the same ParameterExpression.
				SortContext.CachedParameter = parameter;
				// Reads the member from source, which must be an expression over parameter for the
				// lambda to be valid.
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source,"__390303800"), parameter) as Expression<Func<TElement, string>>; 
				var compiled = keySelector.Compile();  
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);  
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiled);  
					else
						Enum = Enum.OrderByDescending(compiled);  
				}
			}
			#region members
			/// <summary>
			/// Fills Items with the sort options offered alongside this one; this class's own type
			/// is left out of the list.
			/// </summary>
			protected override void BuildSortList()
			{
				var item = default(AppendResult);
				// Starts the list with the entry shown without any condition.
				var list = new List<AppendResult>(new AppendResult[]{
					new NameBehavior<ItemType>(true, true, true, false),
				});
				// Each guarded block adds entries only once FileSystemSyncView.IsInitialized is
				// true, so before that Items holds just the first entry.
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new PathBehavior<ItemType>(false, false, true, false),
						new ShellHistoryItems<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true),
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new AllColumnsBehavior<ItemType>(false, false, false),
					});
				}
				// When default sorting is enabled, every listed entry gets DisableDefaultSort
				// cleared and one group marker from SortSource is appended.
				if(!DisableDefaultSort)
				{	
					foreach(var listed in list)
					{
						(item = listed).DisableDefaultSort = false;
					}
					// Only the first criterion that is a GroupMarker is appended; the loop stops
					// there, so at most one marker ends up in Items. With a null SortSource no
					// marker is added.
					if(SortSource != null)
					{
						foreach(var criterion in SortSource.Criteria)
						{
							if((item = criterion) is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				// Items becomes a snapshot array; later changes to list or SortSource do not reach
				// it.
				Items = list.ToArray();
			}
			#endregion
		}
		/// <summary>
		/// Same sort step as FileIdSort but keyed on the bool? member __528715903, exposed under
		/// the Name "IsXmlBased".
		/// </summary>
		public class NameBehavior<ItemType>: AppendResult
		{
			#region Ctor 
			public NameBehavior(){}
			public NameBehavior(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public NameBehavior(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult Clone()
			{
				return new NameBehavior<ItemType>();
			}
			#endregion
			#region Propertys
			/// <summary>
			/// The display name here differs from the class name; the sort key is the member in
			/// Property.
			/// </summary>
			public override string Name
			{
				get{return "IsXmlBased";}
			}
			public override string Property
			{
				get{return "__528715903";}
			}
			public override AppendResult Next
			{
				get{return null;}
				set{;}
			}
			#endregion
			public override void AppendChained<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult next;
				Append(ref Enum, out next, out succeeded);
				if (next.Successor != null && succeeded)
					next.Successor.AppendChained(ref Enum, out succeeded);
			}
			#region Order
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult next, out bool succeeded)
			{
				Append(ref Enum, null, out next, out succeeded);
			}
			#endregion

			#region Order
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult next, out bool succeeded)
			{
				succeeded = true;
				next = this;
				var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType),"d");
				// The cast needs the member to be exactly bool?; with a null key, ascending order
				// puts null first as the default comparer ranks it lowest.
				Expression<Func<TElement, bool?>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter,"__528715903"), parameter) as Expression<Func<TElement, bool?>>;
				var compiled = keySelector.Compile();  
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);  
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiled);  
					else
						Enum = Enum.OrderByDescending(compiled);  
				}
			}
			#endregion
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult next, out bool succeeded)
			{
				succeeded = true;
				next = this;
				var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, bool?>> keySelector = Expression.Lambda(Expression.PropertyOrField(source,"__528715903"), parameter) as Expression<Func<TElement, bool?>>; 
				var compiled = keySelector.Compile();  
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);  
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiled);  
					else
						Enum = Enum.OrderByDescending(compiled);  
				}
			}
			#region members
			/// <summary>
			/// Lists FileIdSort first in place of this class, which leaves itself out of its own
			/// list.
			/// </summary>
			protected override void BuildSortList()
			{
				var item = default(AppendResult);
				var list = new List<AppendResult>(new AppendResult[]{
					new FileIdSort<ItemType>(false, false, false, false),
				});
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new PathBehavior<ItemType>(false, false, true, false),
						new ShellHistoryItems<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true),
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new AllColumnsBehavior<ItemType>(false, false, false),
					});
				}
				if(!DisableDefaultSort)
				{	
					foreach(var listed in list)
					{
						(item = listed).DisableDefaultSort = false;
					}
					if(SortSource != null)
					{
						foreach(var criterion in SortSource.Criteria)
						{
							if((item = criterion) is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
			#endregion
		}
		#region Category
		/// <summary>
		/// A column whose child list offers both FileIdSort and NameBehavior ahead of the shared
		/// gated entries.
		/// </summary>
		public class DefaultSortSet<ItemType>: FileColumns.ContentUriColumn<ItemType>
		{
			#region Ctor 
			public DefaultSortSet(){}
			public DefaultSortSet(bool isFileAttribute, bool isSet, bool isNegated): base(isFileAttribute,isSet,isNegated){}
			public DefaultSortSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated): base(isFileAttribute,isSet,isRequired,isNegated){}
			/// <summary>
			/// Returns a new empty instance; flags from the other constructors are not copied.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new DefaultSortSet<ItemType>();
			}
			#endregion
			#region members
			/// <summary>
			/// Builds Items with the same gating and group-marker rules as the BuildSortList
			/// overrides above.
			/// </summary>
			protected override void BuildChildren()
			{
				var item = default(AppendResult);
				var list = new List<AppendResult>(new AppendResult[]{
					new FileIdSort<ItemType>(false, false, false, false),
					new NameBehavior<ItemType>(true, true, true, false),
				});
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new PathBehavior<ItemType>(false, false, true, false),
						new ShellHistoryItems<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true),
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new AllColumnsBehavior<ItemType>(false, false, false),
					});
				}
				if(!DisableDefaultSort)
				{	
					foreach(var listed in list)
					{
						(item = listed).DisableDefaultSort = false;
					}
					if(SortSource != null)
					{
						foreach(var criterion in SortSource.Criteria)
						{
							if((item = criterion) is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
			#endregion
		}
		#endregion
		#region Category
		/// <summary>
		/// A DateSort subclass whose list leaves out itself and NameBehavior, listing FileIdSort
		/// followed by the gated entries.
		/// </summary>
		public class ExtendedSortSet<ItemType>: FileListView10.DateSort<ItemType>
		{
			#region Ctor 
			public ExtendedSortSet(){}
			public ExtendedSortSet(bool isFileAttribute, bool isSet, bool isNegated): base(isFileAttribute,isSet,isNegated){}
			public ExtendedSortSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated): base(isFileAttribute,isSet,isRequired,isNegated){}
			/// <summary>
			/// Returns a new instance made with the parameterless constructor.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new ExtendedSortSet<ItemType>();
			}
			#endregion
			#region members
			protected override void BuildSortList()
			{
				var item = default(AppendResult);
				var list = new List<AppendResult>(new AppendResult[]{
					new FileIdSort<ItemType>(false, false, false, false),
				});
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new PathBehavior<ItemType>(false, false, true, false),
						new ShellHistoryItems<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true),
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]{
						new AllColumnsBehavior<ItemType>(false, false, false),
					});
				}
				// Same rule as the other lists: clear DisableDefaultSort on each entry and append
				// at most one GroupMarker from SortSource.
				if(!DisableDefaultSort)
				{	
					foreach(var listed in list)
					{
						(item = listed).DisableDefaultSort = false;
					}
					if(SortSource != null)
					{
						foreach(var criterion in SortSource.Criteria)
						{
							if((item = criterion) is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
			#endregion
		}
		#endregion
		public partial class ExtBehavior<ItemType>: FileListView10.HiddenFilter<ItemType>
		{
			#region Ctor 
			/// <summary>
			/// Only forwards the flag arguments to the HiddenFilter base; any other behavior comes
			/// from the base class.
			/// </summary>
			public ExtBehavior(){}
			public ExtBehavior(bool isFileAttribute, bool isSet, bool isNegated): base(isFileAttribute,isSet,isNegated){}
			public ExtBehavior(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated): base(isFileAttribute,isSet,isRequired,isNegated){}
			#endregion
		}
	}
}
