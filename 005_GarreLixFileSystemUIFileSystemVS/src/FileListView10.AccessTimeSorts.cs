/*
 * Defines sort steps nested in FileListView10 that each order a sequence of items by one member,
 * read through a LINQ expression tree built at run time. Each Append overload extends an existing
 * order with ThenBy and starts a new one with OrderBy otherwise. IQueryable input gets the
 * expression tree and in-memory input gets a compiled delegate. The overload that takes a
 * ParameterExpression stores it in SortContext.CachedParameter, which the other overload then
 * reuses, so calling it first makes later lambdas share one parameter. Evaluate applies one step
 * and passes the sequence on to NextStep while proceed stays true. InitializeChain fills Items
 * with the list of steps to apply.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data;
	using System.Windows;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Linq;
	using System.Windows.Controls;
	using System.Collections;
	using System.Collections.Generic;
	


	#region Entities

	#region BaseEntity

	public partial class FileListView10 : DependencyObject, IPagedDocument
	{
		#region IsDirectorySort

        public partial class IsDirectorySort<ItemType> : AppendResult
        {
	
            /// <summary>
            /// Sorts Enum by one Nullable&lt;bool&gt; member, and a null ascending falls back to
            /// DefaultAscending; in this method result is always this instance and proceed is
            /// always true, so this step never stops the caller's chain.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                // Example: ascending null with DefaultAscending true gives an ascending sort,
                // which puts null first, then false, then true.
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Reuses the parameter cached by the other Append overload when there is one;
                // otherwise it makes a new parameter typed ItemType, which the lambda below is
                // then built on.
                ParameterExpression p = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
            
              	// When SortContext.CachedMemberSource is set, the member is read from that
              	// expression instead of directly from the parameter; the as-cast yields the typed
              	// lambda only when TEntity is ItemType and the member is typed Nullable<bool>.
              	Expression<Func<TEntity, Nullable<bool>>> e = SortContext.CachedMemberSource == null ? 
				Expression.Lambda(Expression.PropertyOrField(p, "__1539410377"), p) as Expression<Func<TEntity, Nullable<bool>>>:
				Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1539410377"), p) as Expression<Func<TEntity, Nullable<bool>>>;
            
				// The compiled delegate serves the in-memory branches, while the expression tree
				// itself goes to the IQueryable branches so a query provider can translate it.
				Func<TEntity, Nullable<bool>> f = e.Compile();
            
				// A query made by AsQueryable already implements IOrderedQueryable, so the type
				// test alone cannot show that an order exists; the check that the query's
				// expression is typed IOrderedQueryable<TEntity>, as OrderBy and ThenBy produce,
				// decides it. Example: list.AsQueryable() takes the OrderBy branch, while
				// list.AsQueryable().OrderBy(k) takes the ThenBy branch.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, Nullable<bool>>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, Nullable<bool>>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, Nullable<bool>>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, Nullable<bool>>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, Nullable<bool>>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, Nullable<bool>>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, Nullable<bool>>(f);
					else Enum = Enum.OrderByDescending<TEntity, Nullable<bool>>(f); 
            }
	
            /// <summary>
            /// Same ordering as the other overload, but the caller supplies both the parameter and
            /// the expression the member is read from.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

			 	// Saving the parameter here lets later calls of the first overload build lambdas
			 	// on the same variable.
			 	SortContext.CachedParameter = ParameterExpr;
				// source may be any expression built on ParameterExpr, such as a path to a nested
				// object; it must refer to ParameterExpr, since a lambda whose body uses a
				// different parameter fails to compile.
				Expression<Func<TEntity, Nullable<bool>>> e = Expression.Lambda(Expression.PropertyOrField(source, "__1539410377"), ParameterExpr) as Expression<Func<TEntity, Nullable<bool>>>;
			
				Func<TEntity, Nullable<bool>> f = e.Compile();

				
				// Same choice as in the first overload: an existing order is extended with ThenBy,
				// and otherwise OrderBy starts a new one, with the tree for IQueryable input and
				// the delegate for other input.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, Nullable<bool>>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, Nullable<bool>>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, Nullable<bool>>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, Nullable<bool>>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, Nullable<bool>>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, Nullable<bool>>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, Nullable<bool>>(f);
					else Enum = Enum.OrderByDescending<TEntity, Nullable<bool>>(f); 
            }
		
		    /// <summary>
		    /// Builds the step list stored in Items; every entry is a fresh instance, and for the
		    /// classes shown here the four flags set IsFileAttribute, IsSet, IsRequired and
		    /// IsNegated in that order.
		    /// </summary>
		    protected override void InitializeChain()
		    {
			    List<AppendResult> e = new List<AppendResult>(new AppendResult[]
			    {
			    	new BasicFilter<ItemType>(false, false, false, false),
			    	new DateSort<ItemType>(false, false, false, true),
			    	new HiddenFilter<ItemType>(false, false, false, true),
			    	new FolderFilter<ItemType>(true, false, false, true),
			    	new ExtensionSort<ItemType>(true, true, true, false),
			    	new ArchiveFilter2<ItemType>(true, false, false, false),
			    	new CreateTimeSort<ItemType>(true, true, false, true),
			    	new FileExistsFilter<ItemType>(false, false, true, false),
			    	new CreatedSort<ItemType>(false, false, true, false),
			    	new AccessedSort<ItemType>(false, false, false, false),
			    	new AttributeSort<ItemType>(true, true, true, false),
			    	new EncryptedSort<ItemType>(true, true, true, false),
			    	new DateSortRule<ItemType>(true, true, false, false),
			    	new CompressedFilter<ItemType>(true, true, false, false),
			    	new ChecksumSort<ItemType>(true, true, false, false),
			    	new LastWriteRule<ItemType>(true, true, false, true),
			    });
			    
			    // ArchiveSort is added only when FileSystemSyncView reports it is initialized, so
			    // the length of the chain depends on when InitializeChain runs.
			    if(FileSystemSyncView.IsInitialized)
			    	e.AddRange(new AppendResult[]{ new ArchiveSort<ItemType>(false, false, false), });

			    AppendResult h;
			    
				// When this step has DisableDefaultSort set, both the flag reset and the group
				// column below are skipped, and the list goes to Items as built.
				if(!DisableDefaultSort)
				{
					// Clears DisableDefaultSort on every collected step, including ArchiveSort
					// when it was added.
					foreach(AppendResult f in e)
					{
					    h = f;
					    h.DisableDefaultSort = false;
					}
				
				    // Appends at most one column, the first one in ColumnSource.Columns that is a
				    // GroupMarker, and then stops; with a null ColumnSource nothing is added.
				    if(ColumnSource != null){ foreach(AppendResult g in ColumnSource.Columns){ h = g; if(h is GroupMarker) { e.Add(h); break;}} }
				}
	
					// Items holds the steps in list order, with the GroupMarker column, if one was
					// found, last.
					this.Items = e.ToArray();
		    } 
        }
    

		#endregion 
		#region FileExistsFilter

        /// <summary>
        /// Orders items by the bool member named in Property, using the same direction and ThenBy
        /// rules as IsDirectorySort.
        /// </summary>
        public class FileExistsFilter<ItemType> : AppendResult
        {
	
            /// <summary>
            /// Leaves every flag at its default; Clone builds its copies with this constructor.
            /// </summary>
            public FileExistsFilter(){ }
	
            /// <summary>
            /// Three-flag form, in which IsRequired keeps its default.
            /// </summary>
            public FileExistsFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
		
            public FileExistsFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a new instance made by the parameterless constructor, so flags set through
            /// the other constructors do not carry over to the clone.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileExistsFilter<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "FileExists";
                }
            }


			/// <summary>
			/// Matches the member name the Append overloads read, so changing one string without
			/// the other makes Property and the actual sort key disagree.
			/// </summary>
			public override string Property
			{
				get
				{
				    return "_1278711427";
				}
			}
		
            /// <summary>
            /// Always returns null and ignores assignments; the chain moves on through
            /// result.NextStep in Evaluate.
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
		    /// Applies this step, then hands the sorted sequence to NextStep only while proceed is
		    /// true; the Evaluate methods here all do the same, so the chain runs recursively until
		    /// a step has no NextStep or reports not to proceed.
		    /// </summary>
		    public override void Evaluate<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
		    {
		    	AppendResult result;
		    	
		    	this.Append<TEntity>(ref Enum, out result, out proceed);
		    	
		    	if(result.NextStep != null && proceed)
		    		result.NextStep.Evaluate<TEntity>(ref Enum, out proceed);
		    }

            /// <summary>
            /// Passes null for ascending, so the direction comes from DefaultAscending; the values
            /// assigned first are overwritten by that call.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;

				this.Append<TEntity>(ref Enum, null, out result, out proceed);
            }
	
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                // Example: ascending null with DefaultAscending false gives a descending sort,
                // which puts true before false.
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

                ParameterExpression p = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
            
              	// The member must be typed bool and TEntity must be ItemType for the as-cast to
              	// yield the lambda.
              	Expression<Func<TEntity, bool>> e = SortContext.CachedMemberSource == null ? 
				Expression.Lambda(Expression.PropertyOrField(p, "_1278711427"), p) as Expression<Func<TEntity, bool>>:
				Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1278711427"), p) as Expression<Func<TEntity, bool>>;
            
				Func<TEntity, bool> f = e.Compile();
            
				// Extends an existing order with ThenBy so that this key only breaks ties;
				// otherwise this key becomes the primary order.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, bool>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, bool>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, bool>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, bool>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, bool>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, bool>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, bool>(f);
					else Enum = Enum.OrderByDescending<TEntity, bool>(f); 
            }
	
            /// <summary>
            /// Variant with a caller-supplied parameter and source; it leaves ParameterExpr in
            /// SortContext.CachedParameter for later calls, as the matching IsDirectorySort
            /// overload does.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

			 	SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TEntity, bool>> e = Expression.Lambda(Expression.PropertyOrField(source, "_1278711427"), ParameterExpr) as Expression<Func<TEntity, bool>>;
			
				// Compiled for the in-memory branches; the IQueryable branches take e itself.
				Func<TEntity, bool> f = e.Compile();

				
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, bool>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, bool>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, bool>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, bool>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, bool>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, bool>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, bool>(f);
					else Enum = Enum.OrderByDescending<TEntity, bool>(f); 
            }
		
		    /// <summary>
		    /// Same list as in IsDirectorySort, except that FileExistsFilter itself is left out.
		    /// </summary>
		    protected override void InitializeChain()
		    {
			    List<AppendResult> e = new List<AppendResult>(new AppendResult[]
			    {
			    	new BasicFilter<ItemType>(false, false, false, false),
			    	new DateSort<ItemType>(false, false, false, true),
			    	new HiddenFilter<ItemType>(false, false, false, true),
			    	new FolderFilter<ItemType>(true, false, false, true),
			    	new ExtensionSort<ItemType>(true, true, true, false),
			    	new ArchiveFilter2<ItemType>(true, false, false, false),
			    	new CreateTimeSort<ItemType>(true, true, false, true),
			    	new CreatedSort<ItemType>(false, false, true, false),
			    	new AccessedSort<ItemType>(false, false, false, false),
			    	new AttributeSort<ItemType>(true, true, true, false),
			    	new EncryptedSort<ItemType>(true, true, true, false),
			    	new DateSortRule<ItemType>(true, true, false, false),
			    	new CompressedFilter<ItemType>(true, true, false, false),
			    	new ChecksumSort<ItemType>(true, true, false, false),
			    	new LastWriteRule<ItemType>(true, true, false, true),
			    });
			    
			    // ArchiveSort joins the list only while FileSystemSyncView is initialized.
			    if(FileSystemSyncView.IsInitialized)
			    	e.AddRange(new AppendResult[]{ new ArchiveSort<ItemType>(false, false, false), });

			    AppendResult h;
			    
				if(!DisableDefaultSort)
				{
					foreach(AppendResult f in e)
					{
					    h = f;
					    h.DisableDefaultSort = false;
					}
				
				    // Takes only the first GroupMarker column, and only when ColumnSource is not
				    // null.
				    if(ColumnSource != null){ foreach(AppendResult g in ColumnSource.Columns){ h = g; if(h is GroupMarker) { e.Add(h); break;}} }
				}
	
					this.Items = e.ToArray();
		    } 
        }
    

		#endregion 
		#region CreatedSort

        /// <summary>
        /// Orders items by their IsReadOnly bool member, read from CachedMemberSource when one is
        /// set.
        /// </summary>
        public class CreatedSort<ItemType> : AppendResult
        {
	
            /// <summary>
            /// Parameterless form used by Clone, with every flag left at its default.
            /// </summary>
            public CreatedSort(){ }
	
            public CreatedSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
		
            public CreatedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Flags are not copied; the clone gets the defaults of the parameterless constructor.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CreatedSort<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "IsReadOnly";
                }
            }


			/// <summary>
			/// Property returns the same member name that the lambdas below read.
			/// </summary>
			public override string Property
			{
				get
				{
				    return "IsReadOnly";
				}
			}
		
            /// <summary>
            /// Always null, with assignments ignored, so chaining depends on NextStep.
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
		    /// Runs this step and then, while proceed is true, the next step on the already sorted
		    /// sequence.
		    /// </summary>
		    public override void Evaluate<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
		    {
		    	AppendResult result;
		    	
		    	this.Append<TEntity>(ref Enum, out result, out proceed);
		    	
		    	if(result.NextStep != null && proceed)
		    		result.NextStep.Evaluate<TEntity>(ref Enum, out proceed);
		    }

            /// <summary>
            /// A null ascending defers the direction to DefaultAscending.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;

				this.Append<TEntity>(ref Enum, null, out result, out proceed);
            }
	
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                // Example: ascending true puts items whose IsReadOnly is false ahead of those
                // where it is true.
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

                // The new parameter is typed ItemType, so TEntity must match it for the cast below
                // to succeed.
                ParameterExpression p = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
            
              	Expression<Func<TEntity, bool>> e = SortContext.CachedMemberSource == null ? 
				Expression.Lambda(Expression.PropertyOrField(p, "IsReadOnly"), p) as Expression<Func<TEntity, bool>>:
				Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "IsReadOnly"), p) as Expression<Func<TEntity, bool>>;
            
				Func<TEntity, bool> f = e.Compile();
            
				// A query whose expression is already typed IOrderedQueryable gets ThenBy; a bare
				// IQueryable gets OrderBy.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, bool>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, bool>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, bool>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, bool>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, bool>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, bool>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, bool>(f);
					else Enum = Enum.OrderByDescending<TEntity, bool>(f); 
            }
	
            /// <summary>
            /// Caller supplies the parameter and the source expression; the member is read from
            /// source, not from the parameter.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

			 	// Later calls of the first overload reuse this parameter through SortContext.
			 	SortContext.CachedParameter = ParameterExpr;
				Expression<Func<TEntity, bool>> e = Expression.Lambda(Expression.PropertyOrField(source, "IsReadOnly"), ParameterExpr) as Expression<Func<TEntity, bool>>;
			
				Func<TEntity, bool> f = e.Compile();

				
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, bool>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, bool>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, bool>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, bool>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, bool>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, bool>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, bool>(f);
					else Enum = Enum.OrderByDescending<TEntity, bool>(f); 
            }
		
		    /// <summary>
		    /// Same list as in IsDirectorySort, except that CreatedSort itself is left out.
		    /// </summary>
		    protected override void InitializeChain()
		    {
			    List<AppendResult> e = new List<AppendResult>(new AppendResult[]
			    {
			    	new BasicFilter<ItemType>(false, false, false, false),
			    	new DateSort<ItemType>(false, false, false, true),
			    	new HiddenFilter<ItemType>(false, false, false, true),
			    	new FolderFilter<ItemType>(true, false, false, true),
			    	new ExtensionSort<ItemType>(true, true, true, false),
			    	new ArchiveFilter2<ItemType>(true, false, false, false),
			    	new CreateTimeSort<ItemType>(true, true, false, true),
			    	new FileExistsFilter<ItemType>(false, false, true, false),
			    	new AccessedSort<ItemType>(false, false, false, false),
			    	new AttributeSort<ItemType>(true, true, true, false),
			    	new EncryptedSort<ItemType>(true, true, true, false),
			    	new DateSortRule<ItemType>(true, true, false, false),
			    	new CompressedFilter<ItemType>(true, true, false, false),
			    	new ChecksumSort<ItemType>(true, true, false, false),
			    	new LastWriteRule<ItemType>(true, true, false, true),
			    });
			    
			    // Adds ArchiveSort only once FileSystemSyncView is initialized.
			    if(FileSystemSyncView.IsInitialized)
			    	e.AddRange(new AppendResult[]{ new ArchiveSort<ItemType>(false, false, false), });

			    AppendResult h;
			    
				// The flag reset and the group column both depend on this step not disabling the
				// default sort.
				if(!DisableDefaultSort)
				{
					foreach(AppendResult f in e)
					{
					    h = f;
					    h.DisableDefaultSort = false;
					}
				
				    // At most one GroupMarker column is appended, the first one found.
				    if(ColumnSource != null){ foreach(AppendResult g in ColumnSource.Columns){ h = g; if(h is GroupMarker) { e.Add(h); break;}} }
				}
	
					this.Items = e.ToArray();
		    } 
        }
    

		#endregion 
		#region AccessedSort

        public partial class AccessedSort<ItemType> : AppendResult
        {
	
            /// <summary>
            /// Leaves every flag at its default; Clone uses this form.
            /// </summary>
            public AccessedSort(){ }
	
            public AccessedSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
		
            public AccessedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance without this instance's flag values.
            /// </summary>
            public override AppendResult Clone()
            {
                return new AccessedSort<ItemType>();
            }

            /// <summary>
            /// Name returns a different string from Property; the lambdas read the member named by
            /// Property.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "VisitPriority";
                }
            }


			public override string Property
			{
				get
				{
				    return "SortKey";
				}
			}
		
            /// <summary>
            /// Always null; assignments are ignored.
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
		    /// Applies this step and passes the sequence on to NextStep while proceed stays true.
		    /// </summary>
		    public override void Evaluate<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
		    {
		    	AppendResult result;
		    	
		    	this.Append<TEntity>(ref Enum, out result, out proceed);
		    	
		    	if(result.NextStep != null && proceed)
		    		result.NextStep.Evaluate<TEntity>(ref Enum, out proceed);
		    }

            /// <summary>
            /// Delegates with a null ascending, so DefaultAscending picks the direction.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;

				this.Append<TEntity>(ref Enum, null, out result, out proceed);
            }
	
            /// <summary>
            /// Sorts by the int member SortKey. Example: ascending turns keys 3, 1, 2 into 1, 2, 3,
            /// and descending gives 3, 2, 1.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, Nullable<bool> ascending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
            
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Reuses the parameter cached in SortContext when one is present; otherwise a new
                // ItemType parameter is made.
                ParameterExpression p = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
            
              	// The member must be typed int and TEntity must be ItemType for the as-cast to
              	// yield the lambda.
              	Expression<Func<TEntity, int>> e = SortContext.CachedMemberSource == null ? 
				Expression.Lambda(Expression.PropertyOrField(p, "SortKey"), p) as Expression<Func<TEntity, int>>:
				Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "SortKey"), p) as Expression<Func<TEntity, int>>;
            
				// The delegate is used only when Enum is not an IQueryable.
				Func<TEntity, int> f = e.Compile();
            
				// If an earlier step ordered the input, SortKey only breaks ties within equal
				// earlier keys; otherwise it becomes the primary order.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					if(d) Enum = ((IOrderedQueryable<TEntity>)Enum).ThenBy<TEntity, int>(e);
					else Enum = ((IOrderedQueryable<TEntity>)Enum).ThenByDescending<TEntity, int>(e); 

				else if(Enum is IQueryable<TEntity>)
					if(d) Enum = ((IQueryable<TEntity>)Enum).OrderBy<TEntity, int>(e);
					else Enum = ((IQueryable<TEntity>)Enum).OrderByDescending<TEntity, int>(e); 

				else if(Enum is IOrderedEnumerable<TEntity>)
					if(d) Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenBy<TEntity, int>(f);
					else Enum = ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending<TEntity, int>(f); 

				else 
					if(d) Enum = Enum.OrderBy<TEntity, int>(f);
					else Enum = Enum.OrderByDescending<TEntity, int>(f); 
            }
        }
    

		#endregion 
		}
	
	#endregion

	#endregion
}

#pragma warning restore 1591
