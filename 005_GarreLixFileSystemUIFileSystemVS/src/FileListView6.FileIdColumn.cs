/*
 * Builds ordered and filtered sequences of file entries for a paged file list. It works on
 * IQueryable sources by building expression trees that a query provider can translate, and on
 * in-memory sequences with compiled delegates. A query's Execute starts the order, either with a
 * date key or with an identity projection. It then passes the sequence by ref to column sorters:
 * each Append either starts an order with OrderBy or extends one with ThenBy, and AppendChain
 * follows each Successor link. The filter is applied last, and when any step sets ok to false,
 * Execute returns null instead of a partial sequence.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView6: DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
		public partial class DateSortQuery<ItemType> :
			GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's LastWrite (_1879829469).
			protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
			/// <summary>
			/// Orders by the date member _1879829469 first, then by the successor chain, then by
			/// requested columns that are not yet sorted, and filters last.
			/// </summary>
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,out Boolean ok)
			{
				ok = true;
				IEnumerable<ItemType> result;
				// The direction set here applies to the primary key, and the same IsAscending is
				// passed down to the extra columns below.
				if(QueryContext.IsAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						// For a queryable source, the key selector d => (d as
						// FileEntry10)._1879829469 is built by hand, reading the property through
						// its getter found by reflection, so the provider receives an expression
						// tree rather than a compiled delegate. The key type is
						// Nullable<DateTime>.
						var query=(Source as IQueryable<ItemType>).AsQueryable();var parameter=Expression.Parameter(typeof(ItemType),"d");result=query.OrderBy(Expression.Lambda<Func<ItemType,Nullable<DateTime>>>(Expression.Property(Expression.TypeAs(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469",System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),parameter));
					}
					else
					{
						// In memory the same key is read through a lambda; under the default
						// comparer for Nullable<DateTime>, null keys sort before any date when
						// ascending and after every date when descending.
						result=Source.OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))._1879829469);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var query=(Source as IQueryable<ItemType>).AsQueryable();var parameter=Expression.Parameter(typeof(ItemType),"d");result=query.OrderByDescending(Expression.Lambda<Func<ItemType,Nullable<DateTime>>>(Expression.Property(Expression.TypeAs(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469",System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance,null,new Type[]{},null)),parameter));
					}
					else
					{
						result=Source.OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))._1879829469);
					}
				}
				// The successor's chain runs right after the primary OrderBy, so its sorters see
				// an ordered sequence and add ThenBy keys. For example, a FileIdColumn in that
				// chain turns the result into OrderBy(date).ThenBy(Label).
				if(QueryContext.Successor!=null)
				{
					QueryContext.Successor.Sorter.AppendChain(ref result,out ok);
					if(!ok)
					{
						{
							var empty = (IEnumerable<ItemType>)null;			
							return empty;
						}
					}
				}
				if(FileNames!=null&&FileNames.Length>0)
				{
					// Only columns whose Name appears in FileNames are candidates, and
					// SortedColumns is read once to skip columns that already carry a key.
					var matched=QueryContext.Columns.Where(d=>FileNames.Contains(d.Name));var sorted=QueryContext.SortedColumns;
					foreach(var column in matched)
					{
						// A hidden column, or one whose ColumnSource is hidden, adds no key.
						if(column.IsHidden || (column.ColumnSource!=null && column.ColumnSource.IsHidden))
						{
							continue;
						}
						// The match is by Name, not by reference, so a column whose name already
						// appears in SortedColumns is skipped even if it is a different instance,
						// and one name never gets two keys.
						var found=false;
						foreach(var existing in sorted)
						{
							if(existing.Name==column.Name)
							{
								found=true;
								break;
							}
						}
						if(!found)
						{
							// Each added key follows the query's direction rather than the
							// column's DefaultAscending, because IsAscending is passed as the
							// override.
							column.Sorter.Append(ref result, QueryContext.IsAscending, out AppendResult appended,out ok);
							if(!ok)
							{
								{
									var empty = (IEnumerable<ItemType>)null;			
									return empty;
								}
							}
							continue;
						}
					}
				}
				Expression<Func<ItemType,Boolean>> filter = null;
				Func<ItemType,Boolean> extraFilter = null;
				Func<ItemType,Boolean> combined = null;
				{
					// The filter must be built over the same ParameterExpression object that
					// FilterExpression uses, because its body is merged below into one lambda. A
					// separately created parameter, even with the same name, would leave that body
					// bound to nothing.
					ParameterExpression parameter = null;
					if(FilterExpression!=null)
					{
						parameter=FilterExpression.Parameters[0];
					}
					else
					{
						// DefaultParameter is created once and kept on the instance, so later
						// calls build their filters over the same parameter.
						if(DefaultParameter==null)
							DefaultParameter=Expression.Parameter(typeof(ItemType),"d");
						parameter=DefaultParameter;
					}
					// BuildFilter gives the condition in two forms: filter is applied to queryable
					// results and extraFilter to in-memory ones.
					BuildFilter(entry,FileNames,parameter,out filter,out extraFilter,out ok);
					if(!ok)
					{
						{
							var empty = (IEnumerable<ItemType>)null;			
							return empty;
						}
					}
					
					if(FilterExpression!=null)
					{										
						if(filter!=null)
						{
							// AndAlso joins both conditions so a provider sees a single predicate.
							// combined does the same for in-memory results and calls extraFilter
							// first, so FilterPredicate runs only on items that passed it.
							var body = Expression.AndAlso(filter.Body,FilterExpression.Body);
							filter=Expression.Lambda<Func<ItemType,Boolean>>(body,parameter);
							combined=d=>extraFilter(d) && FilterPredicate(d);
						}
						else
						{
							// When BuildFilter produced no condition, FilterExpression and
							// FilterPredicate are used on their own.
							filter=FilterExpression;
							extraFilter=FilterPredicate;
						}
					}
					if(filter!=null)
					{
						// The kind of the sorted result decides which form applies; when neither
						// BuildFilter nor FilterExpression produced a condition, the sequence is
						// returned unfiltered.
						if(result is IQueryable<ItemType>)
						{
							result=(result as IQueryable<ItemType>).Where(filter);
						}
						else
						{
							result=result.Where(combined!=null?combined:extraFilter);
						}
					}
				}
				return result;
			}
		}
		public class IdentityQuery<ItemType>
			:	GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			public override String QueryId {
				get { return "_1972981107"; }
			}
			
			/// <summary>
			/// Each node's Sorter adds a sort key, and each node's Name is passed to BuildFilter.
			/// </summary>
			protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] FileNames = null;
			public IdentityQuery(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] fileNames)
			{
				FileNames = fileNames;
			}
			/// <summary>
			/// The copy shares the same FileNames array and ParameterExpr.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.IdentityQuery<ItemType>(FileNames){ParameterExpr=ParameterExpr};
			}
			/// <summary>
			/// Passes items through unchanged, then orders them by the context's sorter, its
			/// successor chain and every FileNode in turn, and filters last; if any step sets ok to
			/// false, the result is null.
			/// </summary>
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,out Boolean ok)
			{
				ok = true;
				IEnumerable<ItemType> result;
				if(QueryContext.IsAscending)
				{
					// Both directions project the same way; the direction only takes effect when
					// IsAscending reaches the sorters.
					if(Source is IQueryable<ItemType>)
					{
						// The identity Select d => d keeps the source queryable but gives it an
						// expression of type IQueryable rather than IOrderedQueryable. As a
						// result, the first sorter below starts a new order with OrderBy instead
						// of extending one with ThenBy.
						var query=(Source as IQueryable<ItemType>).AsQueryable();var parameter=Expression.Parameter(typeof(ItemType),"d");var identity=parameter;result=query.Select(Expression.Lambda<Func<ItemType,ItemType>>(identity,parameter));
					}
					else
					{
						// In memory, Select likewise returns a sequence that is not
						// IOrderedEnumerable, so the first sorter starts with OrderBy.
						result=Source.Select(d=>d);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var query=(Source as IQueryable<ItemType>).AsQueryable();var parameter=Expression.Parameter(typeof(ItemType),"d");var identity=parameter;result=query.Select(Expression.Lambda<Func<ItemType,ItemType>>(identity,parameter));
					}
					else
					{
						result=Source.Select(d=>d);
					}
				}
				
				// The context's sorter sets the first key, and the appended value it reports
				// carries the Successor that continues the chain.
				QueryContext.Sorter.Append(ref result, QueryContext.IsAscending, out AppendResult appended,out ok);
				if(!ok)
				{
					{
						var empty = (IEnumerable<ItemType>)null;			
						return empty;
					}
				}
				// The chain continues only when the sorter reported a result that has a Successor.
				if(appended!=null && appended.Successor!=null)
				{
					appended.Successor.AppendChain<ItemType>(ref result,out ok);
					if(!ok)
					{
						{
							var empty = (IEnumerable<ItemType>)null;			
							return empty;
						}
					}
				}
				
				if(FileNames!=null&&FileNames.Length>0)
				{
					// Every node adds a key in array order, with no check for hidden or
					// already-sorted columns; for nodes A and B the order becomes primary key,
					// then A, then B.
					foreach(var column in FileNames)
					{
						column.Sorter.Append(ref result, QueryContext.IsAscending, out AppendResult columnAppended,out ok);
						if(!ok)
						{
							{
								var empty = (IEnumerable<ItemType>)null;			
								return empty;
							}
						}
					}
				}
				
				Expression<Func<ItemType,Boolean>> filter = null;
				Func<ItemType,Boolean> extraFilter = null;
				Func<ItemType,Boolean> combined = null;
				{
					ParameterExpression parameter = null;
					if(FilterExpression!=null)
					{
						parameter=FilterExpression.Parameters[0];
					}
					else
					{
						if(DefaultParameter==null)
							DefaultParameter=Expression.Parameter(typeof(ItemType),"d");
						parameter=DefaultParameter;
					}
					// Names are collected in FileNames order, and when FileNames is null
					// BuildFilter receives an empty array.
					var names=new List<string>();
					if(FileNames!=null)
					{
						foreach(var column in FileNames)
						{
							names.Add(column.Name);
						}
					}
					BuildFilter(entry,names.ToArray(),parameter,out filter,out extraFilter,out ok);
					if(!ok)
					{
						{
							var empty = (IEnumerable<ItemType>)null;			
							return empty;
						}
					}
					
					if(FilterExpression!=null)
					{										
						if(filter!=null)
						{
							var body = Expression.AndAlso(filter.Body,FilterExpression.Body);
							filter=Expression.Lambda<Func<ItemType,Boolean>>(body,parameter);
							combined=d=>extraFilter(d) && FilterPredicate(d);
						}
						else
						{
							filter=FilterExpression;
							extraFilter=FilterPredicate;
						}
					}
					if(filter!=null)
					{
						if(result is IQueryable<ItemType>)
						{
							result=(result as IQueryable<ItemType>).Where(filter);
						}
						else
						{
							result=result.Where(combined!=null?combined:extraFilter);
						}
					}
				}
				return result;
			}
		}
		public class FileIdColumn<ItemType>
			: AppendResult
		{
			public FileIdColumn()
			{
			}
			public FileIdColumn(Boolean isFileAttribute,Boolean isSet,Boolean isNegated)
			{
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsNegated=isNegated;
			}
			/// <summary>
			/// The flags are isFileAttribute, isSet, isRequired and isNegated, in that order; the
			/// column lists in BuildColumns pass them by position.
			/// </summary>
			public FileIdColumn(Boolean isFileAttribute,Boolean isSet,Boolean isRequired,Boolean isNegated)
			{
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsRequired=isRequired;
				IsNegated=isNegated;
			}
			/// <summary>
			/// The copy is made with the parameterless constructor, so it does not carry the flags
			/// set by the other constructors.
			/// </summary>
			public override AppendResult Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileIdColumn<ItemType>();
			}
			public override String Name
			{
				get
				{
					return "FileID";
				}
			}
			public override String Property
			{
				get { return "Label"; }
			}
			/// <summary>
			/// Next always reads null and ignores assignment, so chaining goes through Successor.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }set { }
			}
			/// <summary>
			/// Appends this column's key, then passes the sequence to Successor, which does the
			/// same, until a link has no Successor or a step sets ok to false.
			/// </summary>
			public override void AppendChain<TEntity>(ref IEnumerable<TEntity> Enum,out Boolean ok)
			{
				AppendResult appended;
				this.Append(ref Enum,out appended,out ok);
				if(appended.Successor!=null && ok)
				{
					appended.Successor.AppendChain(ref Enum,out ok);
				}
			}
			/// <summary>
			/// Passing null as the override lets the column's DefaultAscending decide the
			/// direction.
			/// </summary>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,out AppendResult appended,out Boolean ok)
			{
				Append(ref Enum,null,out appended,out ok);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<Boolean> ascendingOverride,out AppendResult appended,out Boolean ok)
			{
				ok = true;
				appended = this;
				// A non-null override wins. For example, IdentityQuery passes
				// QueryContext.IsAscending, so a column whose DefaultAscending is true still sorts
				// descending when the query is descending.
				Boolean ascending = (ascendingOverride!=null)?ascendingOverride.Value:DefaultAscending;
				// A parameter already cached in SortContext by the other overload is reused, so
				// this key's lambda uses the same parameter object as earlier keys.
				ParameterExpression parameter = (SortContext.CachedParameter!=null)?SortContext.CachedParameter:Expression.Parameter(typeof(ItemType),"d");
				// With a cached member source, Label is read off that expression instead of
				// directly off the item. The lambda is typed by ItemType, so the cast yields a
				// selector only when TEntity is ItemType and Label is a String.
				var selector = (SortContext.CachedMemberSource!=null)?Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"Label"),parameter) as Expression<Func<TEntity,String>>:Expression.Lambda(Expression.PropertyOrField(parameter,"Label"),parameter) as Expression<Func<TEntity,String>>;
				// The compiled delegate is used for in-memory sequences, and the selector
				// expression for queryables.
				var comparer = selector.Compile();
				// Checking the expression's type, not just the interface, tells whether an
				// ordering was actually applied: a queryable source can implement
				// IOrderedQueryable without being ordered, but only after OrderBy or ThenBy is the
				// expression typed IOrderedQueryable. Ordered sequences get ThenBy so earlier keys
				// keep priority, and others start a new order.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					Enum=ascending?(Enum as IOrderedQueryable<TEntity>).ThenBy(selector):(Enum as IOrderedQueryable<TEntity>).ThenByDescending(selector);
				}
				else if(Enum is IQueryable<TEntity>)
				{
					Enum=ascending?(Enum as IQueryable<TEntity>).OrderBy(selector):(Enum as IQueryable<TEntity>).OrderByDescending(selector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>)
				{
					// In memory, a sequence produced by OrderBy or ThenBy is IOrderedEnumerable
					// and gets a secondary key; any other sequence is sorted from scratch by
					// Label.
					Enum=ascending?(Enum as IOrderedEnumerable<TEntity>).ThenBy(comparer):(Enum as IOrderedEnumerable<TEntity>).ThenByDescending(comparer);
				}
				else
				{
					Enum=ascending?Enum.OrderBy(comparer):Enum.OrderByDescending(comparer);
				}
			}
			/// <summary>
			/// Builds the key from a caller-supplied parameter and member source, and stores the
			/// parameter in SortContext so later calls of the shorter overload reuse it; the member
			/// source itself is not stored.
			/// </summary>
			public override void Append<TEntity>(ParameterExpression parameter,Expression memberSource, ref IEnumerable<TEntity> Enum, Nullable<Boolean> ascendingOverride,out AppendResult appended,out Boolean ok)
			{
				ok = true;
				appended = this;
				Boolean ascending = (ascendingOverride!=null)?ascendingOverride.Value:DefaultAscending;
				SortContext.CachedParameter=parameter;
				var selector = Expression.Lambda(Expression.PropertyOrField(memberSource,"Label"),parameter) as Expression<Func<TEntity,String>>;
				var comparer = selector.Compile();
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					Enum=ascending?(Enum as IOrderedQueryable<TEntity>).ThenBy(selector):(Enum as IOrderedQueryable<TEntity>).ThenByDescending(selector);
				}
				else if(Enum is IQueryable<TEntity>)
				{
					Enum=ascending?(Enum as IQueryable<TEntity>).OrderBy(selector):(Enum as IQueryable<TEntity>).OrderByDescending(selector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>)
				{
					Enum=ascending?(Enum as IOrderedEnumerable<TEntity>).ThenBy(comparer):(Enum as IOrderedEnumerable<TEntity>).ThenByDescending(comparer);
				}
				else
				{
					Enum=ascending?Enum.OrderBy(comparer):Enum.OrderByDescending(comparer);
				}
			}
			/// <summary>
			/// Collects the column instances for Items: a fixed first group, three more groups
			/// added only while FileSystemSyncView.IsInitialized is true, and possibly one group
			/// marker.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = new List<AppendResult>(new AppendResult[]
				{
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.IconColumn<ItemType>(true,false,false,true),
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ThumbnailColumn<ItemType>(true,true,false,false),
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ModifiedColumn<ItemType>(true,true,false,false),
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.CreatedColumn<ItemType>(true,true,false,false),
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.AccessedColumn<ItemType>(true,true,false,false),
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ExtensionColumn<ItemType>(true,true,false,false)
				});
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FolderItem<ItemType>(true,false,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FileItem<ItemType>(true,false,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ArchiveItem<ItemType>(true,true,false,false)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.DateColumn<ItemType>(false,false,false,true),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.GroupedColumn<ItemType>(false,false,false,true),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.PathColumn<ItemType>(true,false,false,true),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.AttributesColumn<ItemType>(true,true,true,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.CommentColumn<ItemType>(true,false,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ExportColumn<ItemType>(true,true,false,true),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ChecksumColumn<ItemType>(false,false,true,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.CachedItem<ItemType>(false,false,true,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.DebugToolbarLayout<ItemType>(false,false,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ArchiveToolbarLayout<ItemType>(true,true,true,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FlagColumn<ItemType>(true,true,true,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.FlatLayout<ItemType>(true,true,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.MaskedColumn<ItemType>(true,true,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ColumnSet<ItemType>(true,true,false,false),
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.AlternateColumnSet<ItemType>(true,true,false,true)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.ActionColumn<ItemType>(false,false,false)
					});
				}
				// When default sorting is allowed here, every collected column has it allowed too,
				// and the first GroupMarker found in ColumnSource.Columns is added last; any later
				// markers are ignored.
				if(!DisableDefaultSort)
				{
					foreach(var column in columns)
					{
						column.DisableDefaultSort=false;
					}
					if(ColumnSource!=null)
					{
						foreach(var column in ColumnSource.Columns)
						{
							if(column is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				// Items is replaced with a new array on each call, in list order.
				Items=columns.ToArray();
			}
		}
		public partial class IconColumn<ItemType>
			: AppendResult
		{
			public IconColumn()
			{
			}
			public IconColumn(Boolean isFileAttribute,Boolean isSet,Boolean isNegated)
			{
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsNegated=isNegated;
			}
			public IconColumn(Boolean isFileAttribute,Boolean isSet,Boolean isRequired,Boolean isNegated)
			{
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsRequired=isRequired;
				IsNegated=isNegated;
			}
			/// <summary>
			/// As with FileIdColumn, the copy comes from the parameterless constructor and carries
			/// no flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView6.IconColumn<ItemType>();
			}
			/// <summary>
			/// Uses the same sorting scheme as FileIdColumn, but keyed on the member _773793236
			/// under the column name VideoTitle.
			/// </summary>
			public override String Name
			{
				get
				{
					return "VideoTitle";
				}
			}
			public override String Property
			{
				get { return "_773793236"; }
			}
			public override AppendResult Next
			{
				get { return null; }set { }
			}
			/// <summary>
			/// Adds this column's key, then follows Successor until a link has none or a step sets
			/// ok to false.
			/// </summary>
			public override void AppendChain<TEntity>(ref IEnumerable<TEntity> Enum,out Boolean ok)
			{
				AppendResult appended;
				this.Append(ref Enum,out appended,out ok);
				if(appended.Successor!=null && ok)
				{
					appended.Successor.AppendChain(ref Enum,out ok);
				}
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,out AppendResult appended,out Boolean ok)
			{
				Append(ref Enum,null,out appended,out ok);
			}
			/// <summary>
			/// Same start-or-extend logic as FileIdColumn; the key is _773793236, read off the
			/// cached member source when one is set, otherwise off the item.
			/// </summary>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<Boolean> ascendingOverride,out AppendResult appended,out Boolean ok)
			{
				ok = true;
				appended = this;
				Boolean ascending = (ascendingOverride!=null)?ascendingOverride.Value:DefaultAscending;
				ParameterExpression parameter = (SortContext.CachedParameter!=null)?SortContext.CachedParameter:Expression.Parameter(typeof(ItemType),"d");
				var selector = (SortContext.CachedMemberSource!=null)?Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"_773793236"),parameter) as Expression<Func<TEntity,String>>:Expression.Lambda(Expression.PropertyOrField(parameter,"_773793236"),parameter) as Expression<Func<TEntity,String>>;
				var comparer = selector.Compile();
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					Enum=ascending?(Enum as IOrderedQueryable<TEntity>).ThenBy(selector):(Enum as IOrderedQueryable<TEntity>).ThenByDescending(selector);
				}
				else if(Enum is IQueryable<TEntity>)
				{
					Enum=ascending?(Enum as IQueryable<TEntity>).OrderBy(selector):(Enum as IQueryable<TEntity>).OrderByDescending(selector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>)
				{
					Enum=ascending?(Enum as IOrderedEnumerable<TEntity>).ThenBy(comparer):(Enum as IOrderedEnumerable<TEntity>).ThenByDescending(comparer);
				}
				else
				{
					Enum=ascending?Enum.OrderBy(comparer):Enum.OrderByDescending(comparer);
				}
			}
		}
	}
}
