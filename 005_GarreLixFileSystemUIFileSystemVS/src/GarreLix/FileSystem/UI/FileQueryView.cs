/*
 * Builds sorted and filtered item sequences for a paged file view. Each query class orders its
 * Source, adds extra sort criteria chosen by name from the shared QueryContext, and then narrows
 * the result with a predicate from BuildFilterExpression, joined with any FilterItemExpression.
 * Every step handles two kinds of sequence: for an IQueryable it builds expression trees so a
 * provider can translate them, and for a plain enumerable it uses compiled delegates. Any step
 * that reports failure through wasFiltered ends GetItems with null rather than an empty sequence.
 * ColumnGroup is a sort criterion that keys items by one fixed string member and picks OrderBy or
 * ThenBy from the shape of the sequence it receives.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
		public partial class FileQueryView : System.Windows.DependencyObject, IPagedDocument
		{
			public partial class AccessedDateQuery<ItemType> : FileQueryBase<ItemType>
				where ItemType : Data.FileSystemVShellDB.IFileEntry
			{
				/// <summary>
				/// Returns Source ordered by a nullable DateTime member read through FileRecord26,
				/// then by any extra criteria, then filtered. The result stays deferred, so nothing
				/// runs until the caller enumerates it. A null result with wasFiltered false means
				/// some criterion or the filter builder failed, and callers must tell this apart
				/// from an empty list.
				/// </summary>
				public
					override System.Collections.Generic.IEnumerable<ItemType>
					GetItems(Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean wasFiltered)
				{
					// Starts as true so that a call reaching no failing step reports success; each
					// later out call overwrites it.
					wasFiltered =
						true;
					
					System.Collections.Generic.IEnumerable<ItemType>
						_Enum;
					
					// True picks OrderBy and false picks OrderByDescending; the two branches are
					// otherwise identical.
					if (true == QueryContext.AscendingOrDescending)
					{
						// A queryable source gets a hand-built tree, d => (d as FileRecord26) read
						// through the IFileEntry getter found by reflection, so a provider sees a
						// translatable key. An in-memory source uses the equivalent lambda, which
						// reads through a null reference for any item that is not a FileRecord26,
						// so every such item must be one.
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							// GetMethod looks up the getter by name on the interface, including
							// non-public members; if it found none, Expression.Property would
							// throw ArgumentNullException before any query is built.
							System.Linq.Expressions.MemberExpression
								e =
									System.Linq.Expressions.Expression.Property(
										System.Linq.Expressions.Expression.TypeAs(
											pe,
											typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)
										),
										typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)
										.GetMethod("get__380215588", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null)
									);
							
							_Enum = source.OrderBy(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											System.Nullable<System.DateTime>
										>
									>(e, pe));
						}
						else
							_Enum =
								Source.OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileRecord26))._380215588);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							System.Linq.Expressions.MemberExpression
								e =
									System.Linq.Expressions.Expression.Property(
										System.Linq.Expressions.Expression.TypeAs(
											pe,
											typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)
										),
										typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)
										.GetMethod("get__380215588", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null)
									);
							
							_Enum = source.OrderByDescending(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											System.Nullable<System.DateTime>
										>
									>(e, pe));
						}
						else
							_Enum = Source.OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileRecord26))._380215588);
					}
					
					
					// A pending NextFilter on the context is applied right after the primary
					// ordering and before the name-selected criteria below.
					if (QueryContext.NextFilter != null)
					{
						QueryContext.NextFilter.Criterion.ApplySort<ItemType>(ref _Enum, out wasFiltered);
						
						if (!wasFiltered)
						{
							return null;
						}
					}
					
					
					// If there are sub filters
					if (FileNames != null && FileNames.Length > 0)
					{
						// Keeps the nodes from QueryContext.FilterItems whose Name is in
						// FileNames; for FileNames {A, B} and FilterItems A, B, C this yields A
						// and B, in FilterItems order.
						System.Collections.Generic.IEnumerable<FileNode>
							filterItems =
								from d in QueryContext.FilterItems
								where FileNames.Contains(d.Name)
								select d;
						
						// SortedItems holds the nodes already sorted on; only their names are
						// compared below.
						FileNode[]
							aFilterItem =
								QueryContext.SortedItems;
						
						foreach (FileNode fi in filterItems)
						{
							// A node marked Secondary, or one inside an Encapsulating node marked
							// Secondary, is skipped and adds no sort key.
							if (fi.Secondary ||
							    (fi.Encapsulating != null &&
							     fi.Encapsulating.Secondary))
							{
								continue;
							}
							
							// Check to see if the Item has already been
							// Sorted Prior.
							
							bool
								shouldAppend =
									false;
							
							// The flag becomes true when a node with the same Name is already in
							// SortedItems; continuing the example, if SortedItems holds A, only B
							// gets appended.
							foreach (FileNode _fi in aFilterItem)
							{
								if (_fi.Name == fi.Name)
								{
									shouldAppend =
										true;
									
									break;
								}
							}
							
							// The item hasn't been appended to the filter yet
							
							if (!shouldAppend)
							{
								SortCriterion
									_filterItem;
								
								// Appends the node's criterion in the context's direction; the
								// criterion returned through _filterItem is not used here.
								fi.Criterion.Append<ItemType>(ref _Enum, QueryContext.AscendingOrDescending, out _filterItem, out wasFiltered);
								
								if (!wasFiltered)
								{
									return null;
								}
							}
						}
					}
					
					
					System.Linq.Expressions.Expression<System.Func<ItemType, bool>>
						q = null;
					
					System.Func<ItemType, bool>
						predicate = null,
						qf = null;
					
					
					System.Linq.Expressions.ParameterExpression
						p = null;
					
					// The filter lambdas must share one ParameterExpression so that their bodies
					// can be joined with AndAlso below. Reusing FilterItemExpression's parameter,
					// or a DefaultParameter created once and kept on the instance, hands
					// BuildFilterExpression that same parameter.
					if (this.FilterItemExpression != null)
					{
						p =
							this.FilterItemExpression.Parameters[0];
					}
					else
					{
						if (DefaultParameter == null)
						{
							DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						}
						p = DefaultParameter;
					}
					
					// Produces the filter for this entry and these names in both expression form
					// (q) and delegate form (predicate); q may come back null, and then no name
					// filter applies.
					BuildFilterExpression(entry, FileNames, p, out q, out predicate, out wasFiltered);
					
					if (!wasFiltered)
					{
						return null;
					}
					
					
					if (this.FilterItemExpression != null)
					{
						if (q != null)
						{
							System.Linq.Expressions.Expression
								expr;
							
							// Both bodies reference p, so the joined lambda binds correctly. qf
							// applies the same AND to in-memory sequences, calling predicate first
							// and FilterItemFunction only if predicate passes.
							expr = System.Linq.Expressions.Expression.AndAlso(q.Body, this.FilterItemExpression.Body);
							
							System.Linq.Expressions.ParameterExpression[]
								parms =
									new System.Linq.Expressions.ParameterExpression[1];
							
							parms[0] = p;
							
							q =
								System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
									expr,
									parms);
							
							qf =
								delegate(ItemType d)
								{
									return
										predicate(d) && FilterItemFunction(d);
								};
						}
						else
						{
							// With no built filter, the item filter is used alone, in both
							// expression and delegate form.
							q =
								this.FilterItemExpression;
							predicate = FilterItemFunction;
						}
					}
					
					
					if (q != null)
					{
						// A queryable sequence gets the expression so the provider can run the
						// filter. Otherwise qf wins over predicate; qf is set only when both
						// filters were combined.
						if (_Enum is IQueryable<ItemType>)
						{
							_Enum =
								_Enum.AsQueryable().Where(q);
						}
						else
							_Enum =
								_Enum.Where(qf ?? predicate);
					}
					
					
					// Still deferred here; ordering and filtering run when the caller enumerates.
					return
						_Enum;
				}
			}
		
			
			/// <summary>
			/// Runs the same pipeline as the query above, keyed on a different nullable DateTime
			/// member of FileRecord26, with the filter names supplied at construction.
			/// </summary>
			public class DateModifiedQuery<ItemType> : FileQueryBase<ItemType>
				where ItemType : Data.FileSystemVShellDB.IFileEntry
			{
				/// <summary>
				/// Names that select extra sort criteria and are passed to BuildFilterExpression;
				/// null or empty skips the extra criteria.
				/// </summary>
				protected System.String[] FilterNames = null;
				
				public DateModifiedQuery(System.String[] filterNames)
				{
					this.FilterNames =
						filterNames;
				}
				
				
				/// <summary>
				/// The copy shares the FilterNames array and ParameterExpr; no other state, such as
				/// DefaultParameter, is set by this initializer.
				/// </summary>
				public override IFileQueryState Clone()
				{
					return
						new DateModifiedQuery<ItemType>(this.FilterNames)
						{
							ParameterExpr = this.ParameterExpr
						};
				}
				
				
				public
					override System.Collections.Generic.IEnumerable<ItemType>
					GetItems(Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean wasFiltered)
				{
					wasFiltered =
						true;
					
					System.Collections.Generic.IEnumerable<ItemType>
						_Enum;
					
					// Same direction switch as above; only the member read through FileRecord26
					// differs.
					if (true == QueryContext.AscendingOrDescending)
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							System.Linq.Expressions.MemberExpression
								e =
									System.Linq.Expressions.Expression.Property(
										System.Linq.Expressions.Expression.TypeAs(
											pe,
											typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)
										),
										typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)
										.GetMethod("get__1879829469", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null)
									);
							
							_Enum = source.OrderBy(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											System.Nullable<System.DateTime>
										>
									>(e, pe));
						}
						else
							_Enum =
								Source.OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileRecord26))._1879829469);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							System.Linq.Expressions.MemberExpression
								e =
									System.Linq.Expressions.Expression.Property(
										System.Linq.Expressions.Expression.TypeAs(
											pe,
											typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)
										),
										typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)
										.GetMethod("get__1879829469", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null)
									);
							
							_Enum = source.OrderByDescending(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											System.Nullable<System.DateTime>
										>
									>(e, pe));
						}
						else
							_Enum = Source.OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileRecord26))._1879829469);
					}
					
					
					// From here on the steps match the query above, with FilterNames in place of
					// FileNames.
					if (QueryContext.NextFilter != null)
					{
						QueryContext.NextFilter.Criterion.ApplySort<ItemType>(ref _Enum, out wasFiltered);
						
						if (!wasFiltered)
						{
							return null;
						}
					}
					
					
					// If there are sub filters
					if (FilterNames != null && FilterNames.Length > 0)
					{
						System.Collections.Generic.IEnumerable<FileNode>
							filterItems =
								from d in QueryContext.FilterItems
								where FilterNames.Contains(d.Name)
								select d;
						
						FileNode[]
							aFilterItem =
								QueryContext.SortedItems;
						
						foreach (FileNode fi in filterItems)
						{
							if (fi.Secondary || (fi.Encapsulating != null && fi.Encapsulating.Secondary))
							{
								continue;
							}
							
							// Check to see if the Item has already been
							// Sorted Prior.
							
							bool
								shouldAppend =
									false;
							
							// This is a linear scan for each node, so the cost grows with the
							// number of matched FilterItems times the length of SortedItems.
							foreach (FileNode _fi in aFilterItem)
							{
								if (_fi.Name == fi.Name)
								{
									shouldAppend =
										true;
									
									break;
								}
							}
							
							// The item hasn't been appended to the filter yet
							
							if (!shouldAppend)
							{
								SortCriterion
									_filterItem;
								
								fi.Criterion.Append<ItemType>(ref _Enum, QueryContext.AscendingOrDescending, out _filterItem, out wasFiltered);
								
								if (!wasFiltered)
								{
									return null;
								}
							}
						}
					}
					
					
					System.Linq.Expressions.Expression<System.Func<ItemType, bool>>
						q = null;
					
					System.Func<ItemType, bool>
						predicate = null,
						qf = null;
					
					
					System.Linq.Expressions.ParameterExpression
						p = null;
					
					if (this.FilterItemExpression != null)
					{
						p =
							this.FilterItemExpression.Parameters[0];
					}
					else
					{
						if (DefaultParameter == null)
						{
							DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						}
						p = DefaultParameter;
					}
					
					BuildFilterExpression(entry, FilterNames, p, out q, out predicate, out wasFiltered);
					
					if (!wasFiltered)
					{
						return null;
					}
					
					
					if (this.FilterItemExpression != null)
					{
						if (q != null)
						{
							System.Linq.Expressions.Expression
								expr;
							
							expr = System.Linq.Expressions.Expression.AndAlso(q.Body, this.FilterItemExpression.Body);
							
							System.Linq.Expressions.ParameterExpression[]
								parms =
									new System.Linq.Expressions.ParameterExpression[1];
							
							parms[0] = p;
							
							q =
								System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
									expr,
									parms);
							
							qf =
								delegate(ItemType d)
								{
									return
										predicate(d) && FilterItemFunction(d);
								};
						}
						else
						{
							q =
								this.FilterItemExpression;
							predicate = FilterItemFunction;
						}
					}
					
					
					if (q != null)
					{
						if (_Enum is IQueryable<ItemType>)
							_Enum =
								_Enum.AsQueryable().Where(q);
						else
							_Enum =
								_Enum.Where(qf ?? predicate);
					}
					
					
					return
						_Enum;
				}
			}
		
			
			/// <summary>
			/// Orders by criteria alone. The source first passes through an identity Select. Then
			/// the context's Criterion, its appended NextFilter chain, and one criterion per column
			/// are appended in that order. The column names also feed BuildFilterExpression.
			/// </summary>
			public class NameProjectionQuery<ItemType> : FileQueryBase<ItemType>
				where ItemType : Data.FileSystemVShellDB.IFileEntry
			{
				/// <summary>
				/// A fixed key string reported to callers of SortKey; GetItems does not read it.
				/// </summary>
				public override string SortKey
				{
					get
					{
						return "_998832731";
					}
				}
				
				
				/// <summary>
				/// The columns both add sort keys and supply the names for the filter; null or
				/// empty adds neither.
				/// </summary>
				protected FileNode[] Columns = null;
				
				public NameProjectionQuery(FileNode[] columns)
				{
					this.Columns =
						columns;
				}
				
				
				/// <summary>
				/// The copy shares the Columns array and ParameterExpr.
				/// </summary>
				public override IFileQueryState Clone()
				{
					return
						new NameProjectionQuery<ItemType>(this.Columns)
						{
							ParameterExpr = this.ParameterExpr
						};
				}
				
				
				public
					override System.Collections.Generic.IEnumerable<ItemType>
					GetItems(Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean wasFiltered)
				{
					wasFiltered =
						true;
					
					System.Collections.Generic.IEnumerable<ItemType>
						_Enum;
					
					if (true == QueryContext.AscendingOrDescending)
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							// The identity Select yields a query with no ordering applied, so
							// the first Append below starts a fresh OrderBy instead of ThenBy.
							// Both branches do the same; direction is applied only by the
							// criteria.
							_Enum = source.Select(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											ItemType
										>
									>(pe, pe));
						}
						else
							_Enum =
								Source.Select(d => d);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType>
								source =
									Source.AsQueryable();
							
							System.Linq.Expressions.ParameterExpression
								pe =
									System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							
							_Enum = source.Select(
								System.Linq.Expressions.Expression.Lambda<
										System.Func<
											ItemType,
											ItemType
										>
									>(pe, pe));
						}
						else
							_Enum =
								Source.Select(d => d);
					}
					
					
					SortCriterion
						_filterItem;
					
					// The context's criterion goes first, so it becomes the primary key on the
					// unordered identity projection; _filterItem then carries the criterion that
					// was actually appended.
					QueryContext.Criterion.Append<ItemType>(ref _Enum, QueryContext.AscendingOrDescending, out _filterItem, out wasFiltered);
					
					if (!wasFiltered)
					{
						return null;
					}
					
					// Only the NextFilter of the appended criterion is followed here, and a
					// failure there returns null.
					if (_filterItem.NextFilter != null)
					{
						_filterItem.NextFilter.ApplySort<ItemType>(ref _Enum, out wasFiltered);
						
						if (!wasFiltered)
						{
							return null;
						}
					}
					
					
					// Keys are added in a fixed order; with columns X and Y that order is the
					// context criterion, its NextFilter chain, X, then Y.
					if (Columns != null && Columns.Length > 0)
					{
						foreach (FileNode column in Columns)
						{
							column.Criterion.Append<ItemType>(ref _Enum, QueryContext.AscendingOrDescending, out _filterItem, out wasFiltered);
							
							if (!wasFiltered)
							{
								return null;
							}
						}
					}
					
					
					System.Linq.Expressions.Expression<System.Func<ItemType, bool>>
						q = null;
					
					System.Func<ItemType, bool>
						predicate = null,
						qf = null;
					
					
					System.Linq.Expressions.ParameterExpression
						p = null;
					
					if (this.FilterItemExpression != null)
					{
						p =
							this.FilterItemExpression.Parameters[0];
					}
					else
					{
						if (DefaultParameter == null)
						{
							DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						}
						p = DefaultParameter;
					}
					
					// Collects the column names, in column order, for the filter builder.
					System.Collections.Generic.List<string>
						names =
							new System.Collections.Generic.List<string>();
					
					// A null Columns adds no names.
					foreach (FileNode column in Columns ?? new FileNode[0])
					{
						names.Add(column.Name);
					}
					
					BuildFilterExpression(entry, names.ToArray(), p, out q, out predicate, out wasFiltered);
					
					if (!wasFiltered)
					{
						return null;
					}
					
					
					if (this.FilterItemExpression != null)
					{
						if (q != null)
						{
							System.Linq.Expressions.Expression
								expr;
							
							expr = System.Linq.Expressions.Expression.AndAlso(q.Body, this.FilterItemExpression.Body);
							
							System.Linq.Expressions.ParameterExpression[]
								parms =
									new System.Linq.Expressions.ParameterExpression[1];
							
							parms[0] = p;
							
							q =
								System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
									expr,
									parms);
							
							qf =
								delegate(ItemType d)
								{
									return
										predicate(d) && FilterItemFunction(d);
								};
						}
						else
						{
							q =
								this.FilterItemExpression;
							predicate = FilterItemFunction;
						}
					}
					
					
					if (q != null)
					{
						if (_Enum is IQueryable<ItemType>)
							_Enum =
								_Enum.AsQueryable().Where(q);
						else
							_Enum =
								_Enum.Where(qf ?? predicate);
					}
					
					
					return
						_Enum;
				}
			}
		
			
			public partial class ColumnGroup<ItemType> : SortCriterion
			{
				/// <summary>
				/// Leaves every flag at its default; CreateEmpty uses this form.
				/// </summary>
				public ColumnGroup()
				{
				}
				
				
				/// <summary>
				/// Sets three of the flags and leaves IsRequired unset.
				/// </summary>
				public ColumnGroup(bool isFileAttribute, bool isSet, bool isNegated)
				{
					IsFileAttribute = isFileAttribute;
					IsSet = isSet;
					IsNegated = isNegated;
				}
				
				
				/// <summary>
				/// Same as the constructor above, but also sets IsRequired.
				/// </summary>
				public ColumnGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				{
					IsFileAttribute = isFileAttribute;
					IsSet = isSet;
					IsRequired = isRequired;
					IsNegated = isNegated;
				}
				
				
				public override SortCriterion CreateEmpty()
				{
					return new ColumnGroup<ItemType>();
				}
				
				
				/// <summary>
				/// A fixed name; Property below returns the same member name that Append passes to
				/// PropertyOrField.
				/// </summary>
				public override string Name
				{
					get
					{
						return "FileID";
					}
				}
				
				
				public override string Property
				{
					get
					{
						return "__390303800";
					}
				}
				
				
				/// <summary>
				/// Always returns null and discards assignments, so no chain can be attached
				/// through Next.
				/// </summary>
				public override SortCriterion Next
				{
					get
					{
						return null;
					}
					set
					{
					}
				}
				
				
				/// <summary>
				/// Appends this key in the DefaultAscending direction. Then, while each step
				/// succeeds, it recursively follows the appended criterion's NextFilter chain; a
				/// failure stops the chain with succeeded false.
				/// </summary>
				public override void ApplySort<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool succeeded)
				{
					SortCriterion
						appended;
					
					this.Append<TItem>(ref Enum, out appended, out succeeded);
					
					if (appended.NextFilter != null && succeeded)
					{
						appended.NextFilter.ApplySort<TItem>(ref Enum, out succeeded);
					}
				}
				
				
				/// <summary>
				/// Passing null lets the main overload fall back to DefaultAscending.
				/// </summary>
				public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out SortCriterion appended, out bool succeeded)
				{
					this.Append<TItem>(ref Enum, null, out appended, out succeeded);
				}
				
				
				/// <summary>
				/// Adds this criterion's string key to Enum, either starting a new ordering or
				/// extending an existing one; succeeded is always true and appended is always this.
				/// </summary>
				public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> ascending, out SortCriterion appended, out bool succeeded)
				{
					succeeded =
						true;
					
					appended =
						this;
					
					// An explicit direction wins; only null falls back to DefaultAscending.
					bool
						isAscending =
							ascending.HasValue ? ascending.Value : DefaultAscending;
					
					System.Linq.Expressions.Expression<System.Func<TItem, string>>
						keySelector;
					
					System.Linq.Expressions.ParameterExpression
						parameter;
					
					// Reuses the parameter cached by the member-source overload when one is
					// present, so the key lambda shares the parameter of expressions built there;
					// otherwise a fresh parameter is made.
					if (SortContext.CachedParameter == null)
					{
						parameter =
							System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					else
					{
						parameter =
							SortContext.CachedParameter;
					}
					
					System.Linq.Expressions.ParameterExpression[]
						parms =
							new System.Linq.Expressions.ParameterExpression[1];
					
					parms[0] = parameter;
					
					// With a cached member source, the key is read from that expression instead of
					// directly from the parameter, for example d => source.member instead of d =>
					// d.member.
					if (SortContext.CachedMemberSource == null)
					{
						keySelector =
							System.Linq.Expressions.Expression.Lambda(
								System.Linq.Expressions.Expression.PropertyOrField(parameter, "__390303800"),
								parms) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
					}
					else
					{
						keySelector =
							System.Linq.Expressions.Expression.Lambda(
								System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"),
								parms) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
					}
					
					// The compiled delegate serves the in-memory branches, while the queryable
					// branches pass the expression tree on.
					System.Func<TItem, string>
						keyFunction =
							keySelector.Compile();
					
					// The is test alone is not enough, because queryables such as EnumerableQuery
					// implement IOrderedQueryable even when unordered. Only an expression whose
					// static type is IOrderedQueryable, as OrderBy and ThenBy calls produce, may
					// take ThenBy, which keeps the earlier keys as the primary order.
					if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
					{
						if (isAscending)
							Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
						else
							Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
					}
					else if (Enum is IQueryable<TItem>)
					{
						// Any other queryable starts a new ordering with this key as primary.
						if (isAscending)
							Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
						else
							Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
					}
					else if (Enum is IOrderedEnumerable<TItem>)
					{
						// An in-memory sequence that is already ordered gets this key as a
						// tiebreaker.
						if (isAscending)
							Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(keyFunction);
						else
							Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(keyFunction);
					}
					else
					{
						// An unordered in-memory sequence starts a new ordering.
						if (isAscending)
							Enum = Enum.OrderBy(keyFunction);
						else
							Enum = Enum.OrderByDescending(keyFunction);
					}
				}
				
				
				/// <summary>
				/// Works like the overload above, but the caller gives the parameter and member
				/// source. It stores the parameter in SortContext.CachedParameter so later calls to
				/// the other overload reuse it, and it leaves CachedMemberSource as it was.
				/// </summary>
				public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> ascending, out SortCriterion appended, out bool succeeded)
				{
					succeeded =
						true;
					
					appended =
						this;
					
					bool
						isAscending =
							ascending.HasValue ? ascending.Value : DefaultAscending;
					
					SortContext.CachedParameter =
						parameter;
					
					// Reads the key from memberSource, so memberSource must be built from
					// parameter; otherwise Compile cannot bind the lambda.
					System.Linq.Expressions.Expression<System.Func<TItem, string>>
						keySelector =
							System.Linq.Expressions.Expression.Lambda(
								System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__390303800"),
								new System.Linq.Expressions.ParameterExpression[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
					
					System.Func<TItem, string>
						keyFunction =
							keySelector.Compile();
					
					// Chooses OrderBy or ThenBy exactly as the overload above does.
					if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
					{
						if (isAscending)
							Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
						else
							Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
					}
					else if (Enum is IQueryable<TItem>)
					{
						if (isAscending)
							Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
						else
							Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
					}
					else if (Enum is IOrderedEnumerable<TItem>)
					{
						if (isAscending)
							Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(keyFunction);
						else
							Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(keyFunction);
					}
					else
					{
						if (isAscending)
							Enum = Enum.OrderBy(keyFunction);
						else
							Enum = Enum.OrderByDescending(keyFunction);
					}
				}
			}
		}
	}
}
