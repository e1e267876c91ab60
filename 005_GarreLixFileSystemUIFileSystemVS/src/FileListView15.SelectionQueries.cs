/*
 * Builds the item sequences for two list queries and the sort rules they chain into. Each Query
 * starts from Source, either orders it or wraps it in an identity projection, then passes the
 * sequence by ref through AppendResult rules. It then applies a filter made by merging the
 * per-entry filter from _147161953 with the stored __1510851633/__1488656347 pair. An IQueryable
 * source gets expression trees its provider can translate; other sequences get compiled delegates.
 * Every failure step sets succeeded to false and makes Query return null, so callers must check
 * the flag before using the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView15 : DependencyObject, IPagedDocument
	{
		public partial class AccessedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's LastWrite (_1879829469).
			protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
			/// <summary>
			/// Lazily composes the query; nothing is enumerated here except the node arrays used to
			/// choose the extra sort steps.
			/// </summary>
			public override IEnumerable<ItemType> Query(IFileEntry entry, out Boolean succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> items;
				Expression<Func<ItemType,Boolean>> filterExpression;
				Func<ItemType,Boolean> predicate;
				Func<ItemType,Boolean> filter;

				// The flag _566407612 picks the direction: true orders ascending and false
				// descending. The same flag is passed as sortAscending to each extra Append below,
				// so secondary keys follow the primary direction.
				if(QueryContext._566407612)
				{
					// The key is built as an expression tree so an IQueryable provider can
					// translate the ordering instead of pulling every row into memory.
					if(Source is IQueryable<ItemType>)
					{
						// The key is d as FileItem, read through the _1879829469 getter found on
						// IFileEntry by reflection, typed DateTime?. When the sequence is sorted
						// in memory, null keys compare lower than any date, so they come first
						// ascending and last descending.
						ParameterExpression itemParameter = Expression.Parameter(typeof(ItemType), "d");
						items =
							((IQueryable<ItemType>)Source).AsQueryable().OrderBy
							(Expression.Lambda<Func<ItemType,System.Nullable<System.DateTime>>>(
								Expression.Property(
									Expression.TypeAs(itemParameter,typeof(FileItem))
									, typeof(IFileEntry).GetMethod("get__1879829469",BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null)),
							itemParameter));
					}
					else items = Enumerable.OrderBy<ItemType,System.Nullable<System.DateTime>>(Source, d=>((IFileEntry)(d as FileItem))._1879829469);
				}
				else
				{
					// This mirrors the branch above but uses OrderByDescending, so any later
					// ThenBy step only breaks ties between items with equal keys.
					if(Source is IQueryable<ItemType>)
					{
						ParameterExpression itemParameter = Expression.Parameter(typeof(ItemType), "d");
						items =
							((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending
							(Expression.Lambda<Func<ItemType,System.Nullable<System.DateTime>>>(
								Expression.Property(
									Expression.TypeAs(itemParameter,typeof(FileItem))
									, typeof(IFileEntry).GetMethod("get__1879829469",BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null)),
							itemParameter));
					}
					else items = Enumerable.OrderByDescending<ItemType,System.Nullable<System.DateTime>>(Source, d=>((IFileEntry)(d as FileItem))._1879829469);
				}

				// This optional step lets QueryContext._909329986 rewrite the sequence through its
				// _377027632 rule before any name-based columns are added.
				if(QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out succeeded);
					if(!succeeded) return null;
				}

				if(this.AccessedNameFilter != null && this.AccessedNameFilter.Length > 0 )
				{
					// The query syntax with an explicit FileNode type casts every element of
					// _976691184. ToArray takes a snapshot, so the loop below runs over a fixed
					// set.
					FileNode[] selectedNodes =
					(from FileNode d in QueryContext._976691184 where this.AccessedNameFilter.Contains(d.Name) select d).ToArray();
					FileNode[] existingNodes = QueryContext.__1125584296;
					AppendResult appended;
					Boolean found;
					foreach(FileNode node in selectedNodes)
					{
						// A node is skipped when its own _213761316 flag is set or when that flag
						// is set on its ColumnSource.
						if(node._213761316 || (node.ColumnSource != null && node.ColumnSource._213761316)) continue;
						found = false;
						// Nodes are matched by Name against __1125584296, so a column already
						// present is not appended again. Example: with filter {"A","B"} and
						// existing {"A"}, only B's rule is appended.
						foreach(FileNode existing in existingNodes)
							if(existing.Name == node.Name) {found=true;break;}
						if( !found )
						{
							node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appended, out succeeded);
							if(!succeeded) return null;
						}
					}
				}

				// These are reset before each call so nothing from a previous Query carries over.
				filterExpression = null;
				predicate = null;
				filter = null;
				ParameterExpression parameter;
				// The stored expression's own parameter is reused so that the AndAlso body below
				// refers to a single ParameterExpression. A lambda whose body uses a different
				// instance fails when it is compiled or translated.
				if(this.__1510851633 != null) parameter = this.__1510851633.Parameters[0];
				else
				{
					// The parameter is created once and cached in _1860837233, so repeated calls
					// build filters over the same instance.
					if(this._1860837233 == null) this._1860837233 = Expression.Parameter(typeof(ItemType),"d");
					parameter = this._1860837233;
				}
				// This produces the entry-specific filter both as an expression (for IQueryable)
				// and as a delegate (for in-memory use); either may come back null.
				this._147161953(entry, this.AccessedNameFilter, parameter, out filterExpression, out predicate, out succeeded);
				if(!succeeded) return null;

				if(this.__1510851633 != null)
				{
					if(filterExpression != null)
					{
						// AndAlso short-circuits, so the entry filter is tested first and the
						// stored condition only runs for items that pass it.
						BinaryExpression body = Expression.AndAlso(filterExpression.Body, this.__1510851633.Body);
						filterExpression = Expression.Lambda<Func<ItemType,bool>>(body, parameter);
						// This is the delegate twin of the combined expression for the in-memory
						// path; it keeps the same left-to-right order.
						filter = d=>predicate(d) && this.__1488656347.Invoke(d);
					}
					else
					{
						// With no entry filter, the stored expression/delegate pair is used
						// unchanged.
						filterExpression = this.__1510851633;
						predicate = this.__1488656347;
					}
				}

				// An IQueryable sequence gets the expression; otherwise the combined delegate is
				// used when one was built, else the plain predicate.
				if(filterExpression != null) if(items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression); else items = Enumerable.Where<ItemType>(items, filter ?? predicate);
				return items;
			}
		}

		/// <summary>
		/// Unlike AccessedQuery, this query has no primary key of its own. Ordering comes entirely
		/// from QueryContext's rule and the Columns passed in.
		/// </summary>
		public class SelectionQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			public override string Label { get { return "__472904811"; } }
			/// <summary>
			/// This holds the columns whose rules are appended in array order, and whose names form
			/// the name list for _147161953.
			/// </summary>
			protected FileNode[] Columns = null;
			public SelectionQuery(FileNode[] columns) { Columns = columns; }
			/// <summary>
			/// The clone shares the same Columns array reference and copies ParameterExpr, so
			/// changes to the array show in both queries.
			/// </summary>
			public override IQueryCopy Clone( ) { return new FileListView15.SelectionQuery<ItemType>(this.Columns){ParameterExpr = ParameterExpr};  }

			/// <summary>
			/// The flow matches AccessedQuery.Query except for the ordering. Here a base rule plus
			/// its _909329986 follow-up, then each column, is appended to an identity projection.
			/// </summary>
			public override IEnumerable<ItemType> Query(IFileEntry entry, out Boolean succeeded)
			{
				succeeded = true;

				IEnumerable<ItemType> items;
				AppendResult appended;
				Expression<Func<ItemType,Boolean>> filterExpression;
				Func<ItemType,Boolean> predicate;
				Func<ItemType,Boolean> filter;

				// Both branches build the same identity projection. The direction flag only
				// matters through the Append calls below.
				if(QueryContext._566407612)
				{
					if(Source is IQueryable<ItemType>)
					{
						ParameterExpression itemParameter = Expression.Parameter(typeof(ItemType), "d");
						// Select(d => d) is built as an expression so the result stays an
						// IQueryable and the later Where can still be translated by the provider.
						items = ((IQueryable<ItemType>)Source).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(itemParameter, new ParameterExpression[]{ itemParameter }));
					}
					else items = Enumerable.Select<ItemType, ItemType>(Source, d=>d);
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						ParameterExpression itemParameter = Expression.Parameter(typeof(ItemType), "d");
						items = ((IQueryable<ItemType>)Source).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(itemParameter, new ParameterExpression[]{ itemParameter }));
					}
					else items = Enumerable.Select<ItemType, ItemType>(Source, d=>d);
				}

				// The rule reports which AppendResult it applied through appended; that object's
				// _909329986 is then applied as a further step.
				QueryContext._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appended, out succeeded);
				if(!succeeded) return null;

				if(appended != null && appended._909329986 != null)
				{
					appended._909329986.__1968430632<ItemType>(ref items, out succeeded);
					if(!succeeded) return null;
				}

				if(this.Columns != null && this.Columns.Length > 0 )
				{
					foreach(FileNode column in this.Columns)
					{column._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appended, out succeeded);if(!succeeded) return null;}
				}

				filterExpression = null;
				predicate = null;
				filter = null;
				ParameterExpression parameter;
				if(this.__1510851633 != null) parameter = this.__1510851633.Parameters[0];
				else
				{
					if(this._1860837233 == null) this._1860837233 = Expression.Parameter(typeof(ItemType),"d");
					parameter = this._1860837233;
				}
				// When Columns is null, _147161953 receives an empty name array rather than null.
				List<string> list = new List<string>(); if(this.Columns != null) foreach(var column in this.Columns) list.Add(column.Name);

				this._147161953(entry, list.ToArray(), parameter, out filterExpression, out predicate, out succeeded);
				if(!succeeded) return null;

				// The merge below matches AccessedQuery: AndAlso for expressions and a
				// short-circuit delegate for in-memory filtering.
				if(this.__1510851633 != null)
				{
					if(filterExpression != null)
					{
						BinaryExpression body = Expression.AndAlso(filterExpression.Body, this.__1510851633.Body);
						filterExpression = Expression.Lambda<Func<ItemType,bool>>(body, parameter);
						filter = d=>predicate(d) && this.__1488656347.Invoke(d);
					}
					else
					{
						filterExpression = this.__1510851633;
						predicate = this.__1488656347;
					}
				}

				if(filterExpression != null)
				{
					if(items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression);
					else items = Enumerable.Where<ItemType>(items, filter ?? predicate);
				}

				return items;
			}
		}

		/// <summary>
		/// This is a sort rule whose key is the Label member of each element. It adds that key to
		/// the sequence's existing ordering when there is one, or starts a new ordering when there
		/// is not.
		/// </summary>
		public class FileIdSortRule<ItemType> : AppendResult
		{
			public FileIdSortRule(){}
			public FileIdSortRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileIdSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The clone comes from the parameterless constructor, so the flag values set by the
			/// other constructors are not copied.
			/// </summary>
			public override AppendResult Clone() { return new FileListView15.FileIdSortRule<ItemType>(); }
			public override string Name { get { return "FileID"; } }
			/// <summary>
			/// This matches the member name read by the key lambdas in both Append overloads.
			/// </summary>
			public override string Property { get { return "Label"; } }
			/// <summary>
			/// The rule has no successor, and assignments to Next are ignored.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }

			public override void AppendNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult appended;
				this.Append<TElement>(ref Enum, out appended, out succeeded);
				// appended is always this rule, so this runs this rule's own _909329986 step, and
				// only after a successful Append.
				if(appended._909329986 != null && succeeded) appended._909329986.__1968430632<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult appended, out bool succeeded)
			{
				// A null direction means DefaultAscending is used.
				this.Append<TElement>(ref Enum, default(bool?), out appended, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult appended, out bool succeeded)
			{
				succeeded = true;
				appended = this;
				bool ascending = sortAscending.HasValue ? sortAscending.Value : DefaultAscending;
				// This reuses the parameter cached by the other overload when present, so the key
				// lambda lines up with expressions built earlier on the same SortContext.
				ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// When CachedMemberSource is set, Label is read from that expression instead of
				// directly from the element.
				Expression source = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
				Expression<Func<TElement, string>> keyExpression = Expression.Lambda(Expression.PropertyOrField(source, "Label"), new ParameterExpression[]{ parameter }) as Expression<Func<TElement, string>>;
				// The compiled delegate is used only in the two in-memory branches; query branches
				// keep the expression tree.
				Func<TElement, string> keySelector = keyExpression.Compile();

				IOrderedQueryable<TElement> orderedQuery = Enum as IOrderedQueryable<TElement>;
				IQueryable<TElement> query = Enum as IQueryable<TElement>;
				IOrderedEnumerable<TElement> orderedItems = Enum as IOrderedEnumerable<TElement>;
				// The check on Expression.Type means ThenBy is used only when the query tree
				// itself ends in an ordering call, not just when the object implements
				// IOrderedQueryable. Example: after OrderBy(LastWrite), items with equal times are
				// then ordered by Label; on an unordered query, OrderBy(Label) is used instead.
				if(orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>)) Enum = ascending ? orderedQuery.ThenBy(keyExpression) : orderedQuery.ThenByDescending(keyExpression);
				else if(query != null) Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
				else if(orderedItems != null) Enum = ascending ? orderedItems.ThenBy(keySelector) : orderedItems.ThenByDescending(keySelector);
				else Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
			}

			/// <summary>
			/// This overload takes the parameter and source explicitly and stores the parameter in
			/// SortContext.CachedParameter for later calls to the overload above; it does not set
			/// CachedMemberSource.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult appended, out bool succeeded)
			{
				succeeded = true;
				appended = this;
				bool ascending = sortAscending.HasValue ? sortAscending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keyExpression = Expression.Lambda(Expression.PropertyOrField(source, "Label"), new ParameterExpression[]{ parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> keySelector = keyExpression.Compile();

				IOrderedQueryable<TElement> orderedQuery = Enum as IOrderedQueryable<TElement>;
				IQueryable<TElement> query = Enum as IQueryable<TElement>;
				IOrderedEnumerable<TElement> orderedItems = Enum as IOrderedEnumerable<TElement>;
				if(orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>)) Enum = ascending ? orderedQuery.ThenBy(keyExpression) : orderedQuery.ThenByDescending(keyExpression);
				else if(query != null) Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
				else if(orderedItems != null) Enum = ascending ? orderedItems.ThenBy(keySelector) : orderedItems.ThenByDescending(keySelector);
				else Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
			}

			/// <summary>
			/// This fills Items with the rules this one chains to. Every group of rules depends on
			/// FileSystemSyncView.IsInitialized, so Items is empty when that flag is false.
			/// </summary>
			protected override void BuildSortChain()
			{
				List<AppendResult> rules = new List<AppendResult>();
				AppendResult current;
				if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.FolderOrder<ItemType>(true, false, false, true), new FileListView15.SizeOrder<ItemType>(true, true, false, false), new FileListView15.FileViewRule<ItemType>(true, true, false, false), new FileListView15.ShellFolderRule<ItemType>(true, true, false, false), new FileListView15.ThumbnailRule<ItemType>(true, true, false, false), new FileListView15.PreviewRule<ItemType>(true, true, false, false)  });  }
				if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.ArchiveRule<ItemType>(true, false, false, false), new FileListView15.CompressionRule<ItemType>(true, false, false, false), new FileListView15.ContextMenuGroup<ItemType>(true, true, false, false)  });  }
				if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.FileMenuGroup<ItemType>(false, false, false, true), new FileListView15.EditMenuGroup<ItemType>(false, false, false, true), new FileListView15.ShellItemSeven<ItemType>(true, false, false, true), new FileListView15.ShellItemEight<ItemType>(true, true, true, false), new FileListView15.NavigationMenuGroup<ItemType>(true, false, false, false), new FileListView15.SelectionMenuGroup<ItemType>(true, true, false, true), new FileListView15.PreviewMenuGroup<ItemType>(false, false, true, false), new FileListView15.ShellViewCompact<ItemType>(false, false, true, false), new FileListView15.ShellViewExpanded<ItemType>(false, false, false, false), new FileListView15.ShellViewDense<ItemType>(true, true, true, false), new FileListView15.ShellViewSimple<ItemType>(true, true, true, false), new FileListView15.ColumnSetMinimal<ItemType>(true, true, false, false), new FileListView15.ColumnSetReadOnly<ItemType>(true, true, false, false), new FileListView15.ColumnSetHidden<ItemType>(true, true, false, false), new FileListView15.ColumnSetLegacy<ItemType>(true, true, false, true)  });  }
				if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.ExtraColumnSet<ItemType>(false, false, false)  });  }
				// The ColumnSource step on the next line is nested inside this block, so it is
				// skipped when DisableDefaultSort is true.
				if( DisableDefaultSort == false ) { foreach( AppendResult rule in rules ) { current = rule; current.DisableDefaultSort = false;}
				// Only the first GroupMarker in ColumnSource.Columns is added, and it goes to the
				// end of the list.
				if( ColumnSource != null  ) { foreach( AppendResult column in ColumnSource.Columns ) {  current = column; if( current is GroupMarker ) { rules.Add( current ); break; }}}}
				// The list is copied to an array, so Items does not change if rules is changed
				// later.
				Items = rules.ToArray();
			}
		}

		public class FolderOrder<ItemType> : FileListView6.IconColumn<ItemType>
		{public FolderOrder(){}public FolderOrder(bool isFileAttribute, bool isSet, bool isNegated):base(isFileAttribute, isSet, isNegated){}public FolderOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated):base(isFileAttribute, isSet, isRequired, isNegated){}
		public override AppendResult Clone() { return new FileListView15.FolderOrder<ItemType>();  }

		/// <summary>
		/// This builds the same chain as FileIdSortRule.BuildSortChain, except that FileIdSortRule
		/// comes first and FolderOrder itself is left out.
		/// </summary>
		protected override void InitializeColumns()
		{
			// This rule is added whatever the state of FileSystemSyncView.IsInitialized, so Items
			// always holds at least one entry.
			List<AppendResult> rules = new List<AppendResult>()
			{ new FileListView15.FileIdSortRule<ItemType>(false, false, false, false)  };
			AppendResult current;
			if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.SizeOrder<ItemType>(true, true, false, false), new FileListView15.FileViewRule<ItemType>(true, true, false, false), new FileListView15.ShellFolderRule<ItemType>(true, true, false, false), new FileListView15.ThumbnailRule<ItemType>(true, true, false, false), new FileListView15.PreviewRule<ItemType>(true, true, false, false)  });  }
			if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.ArchiveRule<ItemType>(true, false, false, false), new FileListView15.CompressionRule<ItemType>(true, false, false, false), new FileListView15.ContextMenuGroup<ItemType>(true, true, false, false)  });  }
			if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.FileMenuGroup<ItemType>(false, false, false, true), new FileListView15.EditMenuGroup<ItemType>(false, false, false, true), new FileListView15.ShellItemSeven<ItemType>(true, false, false, true), new FileListView15.ShellItemEight<ItemType>(true, true, true, false), new FileListView15.NavigationMenuGroup<ItemType>(true, false, false, false), new FileListView15.SelectionMenuGroup<ItemType>(true, true, false, true), new FileListView15.PreviewMenuGroup<ItemType>(false, false, true, false), new FileListView15.ShellViewCompact<ItemType>(false, false, true, false), new FileListView15.ShellViewExpanded<ItemType>(false, false, false, false), new FileListView15.ShellViewDense<ItemType>(true, true, true, false), new FileListView15.ShellViewSimple<ItemType>(true, true, true, false), new FileListView15.ColumnSetMinimal<ItemType>(true, true, false, false), new FileListView15.ColumnSetReadOnly<ItemType>(true, true, false, false), new FileListView15.ColumnSetHidden<ItemType>(true, true, false, false), new FileListView15.ColumnSetLegacy<ItemType>(true, true, false, true)  });  }
			if(FileSystemSyncView.IsInitialized) {rules.AddRange( new AppendResult[]{ new FileListView15.ExtraColumnSet<ItemType>(false, false, false)  });  }
			if( DisableDefaultSort == false ) { foreach( AppendResult rule in rules ) { current = rule; current.DisableDefaultSort = false;}
			if( ColumnSource != null  ) { foreach( AppendResult column in ColumnSource.Columns ) {  current = column; if( current is GroupMarker ) { rules.Add( current ); break; }}}}
			Items = rules.ToArray();
		}
		}

		public partial class SizeOrder<ItemType> : FileListView6.ThumbnailColumn<ItemType>
		{public SizeOrder(){}public SizeOrder(bool isFileAttribute, bool isSet, bool isNegated):base(isFileAttribute, isSet, isNegated){}public SizeOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated):base(isFileAttribute, isSet, isRequired, isNegated){}
		/// <summary>
		/// As with the other rules here, the clone uses the parameterless constructor, so flag
		/// values are not copied.
		/// </summary>
		public override AppendResult Clone() { return new FileListView15.SizeOrder<ItemType>();  }
		}
	}
}
