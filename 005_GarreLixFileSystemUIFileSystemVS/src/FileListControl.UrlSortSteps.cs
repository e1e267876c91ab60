/*
 * Builds LINQ orderings for a file list. Each sort step reads one member of the element through an
 * expression tree: a nullable DateTime for AddDateSort and a string for the URL steps. The step
 * then adds that member as an ascending or descending key to a sequence passed by reference. A
 * step uses ThenBy on an already ordered sequence and OrderBy otherwise, so steps applied in turn
 * form a multi-key sort with the first as primary key. The overload taking a parameter expression
 * caches it in SortContext for the parameterless overloads to reuse. BuildSteps fills Items with
 * peer steps, adding column and layout sets only when FileSystemSyncView is initialized.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Linq;

	public partial class FileListControl
	{
		public partial class AddDateSort<ItemType>
		{
			/// <summary>
			/// Builds the date key over a caller-supplied parameter and member source, so the
			/// member can be read from an expression other than the bare parameter.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				// Both outputs are fixed. This step never halts a chain, and callers that follow
				// result.NextStep continue from this step.
				proceed = true;			result = this;
				
				// A null ascending falls back to DefaultAscending. For example, ascending = false
				// gives a descending key whatever the default is.
				var d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Cached so that a later parameterless Append on a step reading SortContext builds
				// its lambda over this same parameter instead of a new one.
				SortContext.CachedParameter = ParameterExpr;
				
				// The as cast yields a typed lambda only when ParameterExpr is of type TElement
				// and the member is a nullable DateTime. Otherwise l is null.
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1976995655")
						                   ,
						ParameterExpr
					) as System.Linq.Expressions.Expression<Func<TElement, System.Nullable<System.DateTime>>>;
				
				// The compiled delegate is used only by the two in-memory branches. The queryable
				// branches pass the expression tree itself so a query provider can translate it.
				var _l = l.Compile();
				// Counts as already ordered only when the query expression's static type is
				// IOrderedQueryable, which is what a previous Queryable OrderBy or ThenBy
				// produces. A queryable that merely implements the interface falls to the next
				// branch and starts a new ordering.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					// ThenBy keeps earlier keys primary. If a previous step sorted by another
					// member, items equal on that member are then ordered by this date.
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					// OrderBy here replaces any earlier ordering, making this date the primary
					// key.
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					// Same secondary-key rule for in-memory sequences, using the compiled
					// delegate.
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					// Fallback for any other enumerable, such as a list. This key becomes the
					// primary ordering, and the result is an IOrderedEnumerable, so the next step
					// applied takes the ThenBy branch above.
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}

			/// <summary>
			/// Fills Items with the entries offered alongside this step. The fixed part lists the
			/// peer sort steps minus this class, followed by column, layout and menu entries.
			/// </summary>
			protected override void BuildSteps()
			{
				{
					// Five fixed entries. The flags are passed in the order of each step's
					// four-flag constructor.
					var l = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
					{
	                    new FileListControl.FileIdSort<ItemType>(false, false, false, false),
	                    new FileListControl.BaseUrlSortStep<ItemType>(true	, false	, false, false),
	                    new FileListControl.ContentUrlSortStep<ItemType>(true	, false	, false, true),
	                    new FileListControl.IconUrlSortStep<ItemType>(true	, false	, false, false),
	                    new FileListControl.LinkTitleColumn<ItemType>(true	, false	, false, true),
					});
					// The column, layout and menu entries are added only when FileSystemSyncView
					// is initialized. Otherwise Items holds the five fixed entries plus at most
					// one group marker.
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
						});
					}
					if (FileSystemSyncView.IsInitialized)
					{
						// Appended in this order after the fixed steps, so their positions in
						// Items follow the fixed five.
						l.AddRange(new AppendResult[]
					{
	                    new FileListControl.CompactColumnSet2<ItemType>(false	, false	, false, true),
	                    new FileListControl.SummaryColumnSet<ItemType>(false	, false	, false, true),
	                    new FileListControl.ContextMenuItem<ItemType>(true	, false	, false, true),
	                    new FileListControl.AuditColumnSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ShellLayoutA<ItemType>(true	, false	, false, false),
	                    new FileListControl.ShellLayoutB<ItemType>(true	, true	, false, true),
	                    new FileListControl.ShellLayoutD<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutE<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutF<ItemType>(false	, false	, false, false),
	                    new FileListControl.ShellLayoutH<ItemType>(true	, true	, true, false),
	                    new FileListControl.ExtendedLayoutSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ModernLayoutSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.FavoritesList<ItemType>(true	, true	, false, false),
	                    new FileListControl.CompactColumnSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.ExtendedColumnSet<ItemType>(true	, true	, false, true),
					});
					}
					// SearchBox comes last among the conditional entries and uses a three-flag
					// constructor.
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
	                    new FileListControl.SearchBox<ItemType>(false	, false	, false)
						});
					}
					
					
					// When default sorting is enabled here, every entry collected so far gets
					// DisableDefaultSort set to false, so none of them keeps it switched off.
					if (!DisableDefaultSort)
					{
						foreach (var item in l)
						{
							var col = item;
							col.DisableDefaultSort = false;
						}
						
						// Then at most one GroupMarker is taken from ColumnSource.Columns. The
						// first one found is appended after all other entries and the loop stops.
						// With no ColumnSource, or no marker, nothing is added.
						if (ColumnSource != null)
						{
							foreach (var item in ColumnSource.Columns)
							{
								var col = item;
								
								if (col is GroupMarker)
								{
									l.Add(col);
									break;
								}
							}
						}
					}
					
					// Items is replaced by an array copy of the list built above.
					Items = l.ToArray();
				}
			}
		}
		
		/// <summary>
		/// Sort step keyed on a string member of the element, with its own Items list built in
		/// BuildSteps.
		/// </summary>
		public class BaseUrlSortStep<ItemType> : AppendResult
		{
			/// <summary>
			/// Used by CreateFresh. All flags keep their default values.
			/// </summary>
			public BaseUrlSortStep()
			{
			}
			
			/// <summary>
			/// Three-flag form. IsRequired is left at whatever the base type initializes it to.
			/// </summary>
			public BaseUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Four-flag form, the one used in the BuildSteps lists.
			/// </summary>
			public BaseUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns an instance from the parameterless constructor, so flags set on this
			/// instance are not carried over.
			/// </summary>
			public override AppendResult CreateFresh()
			{
				return new BaseUrlSortStep<ItemType>();
			}
			
			/// <summary>
			/// Name is the step's label. The member actually read is the one given by Property.
			/// </summary>
			public override System.String Name
			{
				get
				{
					return "BaseUrl";
				}
			}
			
			/// <summary>
			/// Both lambda-building Append overloads below hard-code this same member name rather
			/// than reading Property, so a change here must be made there too.
			/// </summary>
			public override System.String Property
			{
				get
				{
					return "_2049225517";
				}
			}
			
			/// <summary>
			/// Always reads null and discards assignments. Chaining in ApplyOrdering goes through
			/// NextStep instead.
			/// </summary>
			public override AppendResult Next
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
			/// Applies this step in its default direction, then recurses into the returned step's
			/// NextStep while proceed is true. Because Append returns this with proceed true, a
			/// chain A, B, C applies A first and C last. That makes A the primary key and C the
			/// third key when the sequence supports ThenBy.
			/// </summary>
			public override void ApplyOrdering<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				AppendResult nxt;
				Append(ref Enum, out nxt, out proceed);
				if (nxt.NextStep != null && proceed) nxt.NextStep.ApplyOrdering(ref Enum, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out System.Boolean proceed)
			{
				// A null direction lets DefaultAscending decide.
				Append(ref Enum, null, out result, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				proceed = true;			result = this;
				
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses a parameter cached by the other overload if there is one. Otherwise a new
				// parameter of type ItemType is made, which must equal TElement for the cast below
				// to give a lambda.
				var p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				
				// Reads the member from SortContext.CachedMemberSource when set, otherwise
				// directly from p. A cached member source must be built over the same parameter p,
				// or the lambda cannot be compiled.
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(
						                SortContext.CachedMemberSource ?? (System.Linq.Expressions.Expression)p
						            , "_2049225517")
						                   ,
						p
					) as System.Linq.Expressions.Expression<Func<TElement, System.String>>;
				
				var _l = l.Compile();
				// Same four-way choice as in AddDateSort: ThenBy with the tree for an ordered
				// queryable, OrderBy for other queryables, ThenBy with the delegate for an ordered
				// enumerable, OrderBy otherwise.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}
			
			/// <summary>
			/// Unlike the overload above, this one ignores the cached values when building its
			/// lambda. It also overwrites CachedParameter for any later parameterless call.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				proceed = true;			result = this;
				
				var d = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				
				// The cast succeeds only if ParameterExpr is of type TElement and the member is a
				// string.
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_2049225517")
						                   ,
						ParameterExpr
					) as System.Linq.Expressions.Expression<Func<TElement, System.String>>;
				
				var _l = l.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}

			/// <summary>
			/// Same layout as AddDateSort.BuildSteps, except the fixed entries include AddDateSort
			/// and leave out this class.
			/// </summary>
			protected override void BuildSteps()
			{
				{
					var l = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
					{
	                    new FileListControl.FileIdSort<ItemType>(false, false, false, false),
	                    new FileListControl.AddDateSort<ItemType>(true	, true	, false, true),
	                    new FileListControl.ContentUrlSortStep<ItemType>(true	, false	, false, true),
	                    new FileListControl.IconUrlSortStep<ItemType>(true	, false	, false, false),
	                    new FileListControl.LinkTitleColumn<ItemType>(true	, false	, false, true),
					});
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
						});
					}
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
					{
	                    new FileListControl.CompactColumnSet2<ItemType>(false	, false	, false, true),
	                    new FileListControl.SummaryColumnSet<ItemType>(false	, false	, false, true),
	                    new FileListControl.ContextMenuItem<ItemType>(true	, false	, false, true),
	                    new FileListControl.AuditColumnSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ShellLayoutA<ItemType>(true	, false	, false, false),
	                    new FileListControl.ShellLayoutB<ItemType>(true	, true	, false, true),
	                    new FileListControl.ShellLayoutD<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutE<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutF<ItemType>(false	, false	, false, false),
	                    new FileListControl.ShellLayoutH<ItemType>(true	, true	, true, false),
	                    new FileListControl.ExtendedLayoutSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ModernLayoutSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.FavoritesList<ItemType>(true	, true	, false, false),
	                    new FileListControl.CompactColumnSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.ExtendedColumnSet<ItemType>(true	, true	, false, true),
					});
					}
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
	                    new FileListControl.SearchBox<ItemType>(false	, false	, false)
						});
					}
					
					
					// Same rule as above: reset DisableDefaultSort on every entry, then append
					// only the first GroupMarker from ColumnSource.
					if (!DisableDefaultSort)
					{
						foreach (var item in l)
						{
							var col = item;
							col.DisableDefaultSort = false;
						}
						
						if (ColumnSource != null)
						{
							foreach (var item in ColumnSource.Columns)
							{
								var col = item;
								
								if (col is GroupMarker)
								{
									l.Add(col);
									break;
								}
							}
						}
					}
					
					// Items ends up as the fixed five, then the conditional entries, then the
					// optional group marker.
					Items = l.ToArray();
				}
			}
		}
		
		/// <summary>
		/// String sort step on a different member. Its structure matches BaseUrlSortStep.
		/// </summary>
		public class ContentUrlSortStep<ItemType> : AppendResult
		{
			public ContentUrlSortStep()
			{
			}
			
			public ContentUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ContentUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Fresh instance with default flags, as in BaseUrlSortStep.
			/// </summary>
			public override AppendResult CreateFresh()
			{
				return new ContentUrlSortStep<ItemType>();
			}
			
			public override System.String Name
			{
				get
				{
					return "ContentUrl";
				}
			}
			
			public override System.String Property
			{
				get
				{
					// Repeated literally in both lambda-building Append overloads of this class,
					// so keep them matching.
					return "_922657072";
				}
			}
			
			public override AppendResult Next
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
			/// Applies this key, then continues through NextStep while proceed stays true, as in
			/// BaseUrlSortStep.
			/// </summary>
			public override void ApplyOrdering<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				AppendResult nxt;
				Append(ref Enum, out nxt, out proceed);
				if (nxt.NextStep != null && proceed) nxt.NextStep.ApplyOrdering(ref Enum, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out System.Boolean proceed)
			{
				Append(ref Enum, null, out result, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				proceed = true;			result = this;
				
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Falls back to a new ItemType parameter only when nothing is cached in
				// SortContext.
				var p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				
				// The member is read from CachedMemberSource if one is set, otherwise from p
				// itself.
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(
						                SortContext.CachedMemberSource ?? (System.Linq.Expressions.Expression)p
						            , "_922657072")
						                   ,
						p
					) as System.Linq.Expressions.Expression<Func<TElement, System.String>>;
				
				var _l = l.Compile();
				// First key on a plain sequence uses OrderBy; any later key on an ordered one uses
				// ThenBy, keeping earlier steps primary.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}
			
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				proceed = true;			result = this;
				
				var d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Overwrites the shared cached parameter that later parameterless Append calls
				// will pick up.
				SortContext.CachedParameter = ParameterExpr;
				
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_922657072")
						                   ,
						ParameterExpr
					) as System.Linq.Expressions.Expression<Func<TElement, System.String>>;
				
				var _l = l.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}

			/// <summary>
			/// Fixed entries here include AddDateSort and BaseUrlSortStep but omit
			/// ContentUrlSortStep itself.
			/// </summary>
			protected override void BuildSteps()
			{
				{
					var l = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
					{
	                    new FileListControl.FileIdSort<ItemType>(false, false, false, false),
	                    new FileListControl.AddDateSort<ItemType>(true	, true	, false, true),
	                    new FileListControl.BaseUrlSortStep<ItemType>(true	, false	, false, false),
	                    new FileListControl.IconUrlSortStep<ItemType>(true	, false	, false, false),
	                    new FileListControl.LinkTitleColumn<ItemType>(true	, false	, false, true),
					});
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
						});
					}
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
					{
	                    new FileListControl.CompactColumnSet2<ItemType>(false	, false	, false, true),
	                    new FileListControl.SummaryColumnSet<ItemType>(false	, false	, false, true),
	                    new FileListControl.ContextMenuItem<ItemType>(true	, false	, false, true),
	                    new FileListControl.AuditColumnSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ShellLayoutA<ItemType>(true	, false	, false, false),
	                    new FileListControl.ShellLayoutB<ItemType>(true	, true	, false, true),
	                    new FileListControl.ShellLayoutD<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutE<ItemType>(false	, false	, true, false),
	                    new FileListControl.ShellLayoutF<ItemType>(false	, false	, false, false),
	                    new FileListControl.ShellLayoutH<ItemType>(true	, true	, true, false),
	                    new FileListControl.ExtendedLayoutSet<ItemType>(true	, true	, true, false),
	                    new FileListControl.ModernLayoutSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.FavoritesList<ItemType>(true	, true	, false, false),
	                    new FileListControl.CompactColumnSet<ItemType>(true	, true	, false, false),
	                    new FileListControl.ExtendedColumnSet<ItemType>(true	, true	, false, true),
					});
					}
					if (FileSystemSyncView.IsInitialized)
					{
						l.AddRange(new AppendResult[]
						{
	                    new FileListControl.SearchBox<ItemType>(false	, false	, false)
						});
					}
					
					
					// Resets DisableDefaultSort on every listed entry only when this step's own
					// DisableDefaultSort is false.
					if (!DisableDefaultSort)
					{
						foreach (var item in l)
						{
							var col = item;
							col.DisableDefaultSort = false;
						}
						
						if (ColumnSource != null)
						{
							foreach (var item in ColumnSource.Columns)
							{
								var col = item;
								
								// Only the first GroupMarker is appended, because of the break.
								if (col is GroupMarker)
								{
									l.Add(col);
									break;
								}
							}
						}
					}
					
					// Snapshot of the collected entries becomes Items.
					Items = l.ToArray();
				}
			}
		}

		public partial class IconUrlSortStep<ItemType> : AppendResult
		{
			/// <summary>
			/// Parameterless form used by CreateFresh, leaving every flag at its default.
			/// </summary>
			public IconUrlSortStep()
			{
			}
			
			public IconUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public IconUrlSortStep(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a new step without this instance's flags.
			/// </summary>
			public override AppendResult CreateFresh()
			{
				return new IconUrlSortStep<ItemType>();
			}
			
			public override System.String Name
			{
				get
				{
					return "IconUrl";
				}
			}
			
			public override System.String Property
			{
				get
				{
					// The same member name appears literally in Append below, so keep the two in
					// step.
					return "__2110921807";
				}
			}
			
			/// <summary>
			/// Always null; ApplyOrdering follows NextStep instead.
			/// </summary>
			public override AppendResult Next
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
			/// Applies this key, then walks NextStep while proceed stays true.
			/// </summary>
			public override void ApplyOrdering<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				AppendResult nxt;
				Append(ref Enum, out nxt, out proceed);
				if (nxt.NextStep != null && proceed) nxt.NextStep.ApplyOrdering(ref Enum, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out System.Boolean proceed)
			{
				Append(ref Enum, null, out result, out proceed);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> ascending, out AppendResult result, out System.Boolean proceed)
			{
				proceed = true;			result = this;
				
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				// The cached parameter is preferred so this key shares a lambda parameter with
				// keys built by the parameter-taking overload.
				var p = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				
				var l = 
					System.Linq.Expressions.Expression.Lambda(
						            System.Linq.Expressions.Expression.PropertyOrField(
						                SortContext.CachedMemberSource ?? (System.Linq.Expressions.Expression)p
						            , "__2110921807")
						                   ,
						p
					) as System.Linq.Expressions.Expression<Func<TElement, System.String>>;
				
				var _l = l.Compile();
				// Ordered queryables get ThenBy with the expression tree. Plain queryables get
				// OrderBy, which makes this the primary key.
				if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{
					if (d)	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(l);
					else	Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(l);
				}
				else if (Enum is System.Linq.IQueryable<TElement>)
				{
					if (d)	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(l);
					else	Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(l);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
				{
					// In-memory sequence already ordered by an earlier step: adds this string
					// member as a further key.
					if (d)	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(_l);
					else	Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(_l);
				}
				else
				{
					// Unordered in-memory source: this becomes the primary key, and the result
					// accepts ThenBy from the next step.
					if (d)	Enum = Enum.OrderBy(_l);
					else	Enum = Enum.OrderByDescending(_l);
				}
			}
		}
	}
}

#pragma warning restore 1591
