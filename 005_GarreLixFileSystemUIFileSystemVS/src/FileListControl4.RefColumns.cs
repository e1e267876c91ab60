/*
 * Sort stages nested in FileListControl4 turn an item sequence into ordered LINQ queries, keyed by
 * a member named in a string. Reference columns (AccountSystemRefColumn, ApplContextRefColumn) do
 * not order anything themselves. They extend a member-access expression by one step and hand it,
 * with the shared lambda parameter, to their Next stage. FilterBySizeStage is a terminal stage: it
 * applies OrderBy or ThenBy with the expression it receives. Stages pass state by writing
 * CachedParameter and CachedMemberSource into the Next stage's SortContext before calling it, and
 * CurrentTableColumn clears the member source so its Next reads from the item again.
 * BuildColumnList overrides fill Items with the candidate stages, adding the reference columns
 * only when FileSystemSyncView.IsInitialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Markup;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl4  : DependencyObject, IPagedDocument 
    {
        public partial class CompositeSortColumn<ItemType> : AppendResult
        {

            /// <summary>
            /// Builds the thirteen fixed candidate stages in display order, optionally followed by
            /// the two reference columns and one group marker, and publishes them through Items.
            /// </summary>
            protected override void BuildColumnList()
            {
                List<AppendResult> xxx = new List<AppendResult>(

                    new AppendResult[] {
                new PlainSortColumn<ItemType>( false, false, false, false), 
                new AllocationFailedOrder<ItemType>( false, false, true, false), 
                new CompositeColumn<ItemType>( false, false, true, false), 
                new ReadOnlyFlagOrder<ItemType>( false, false, true, false), 
                new SortByAccess<ItemType>( false, false, false, false), 
                new CreatedDateOrder<ItemType>( false, false, false, false), 
                new ModifiedDateOrder<ItemType>( false, false, false, false), 
                new FlaggedSortColumn<ItemType>( false, false, false, false), 
                new PlainSortColumnB<ItemType>( false, false, false, false), 
                new FilterByNameStage<ItemType>( true, true, true, false), 
                new FilterByTypeStage<ItemType>( true, true, true, false), 
                new FilterByStatusStage<ItemType>( true, false, false, false), 
                new FilterBySizeStage<ItemType>( true, false, false, false)
                });

                // The reference columns go after all fixed stages, so their indexes in Items
                // depend on this order and shift if entries are inserted above.
                if (FileSystemSyncView.IsInitialized)
                 xxx.AddRange(new AppendResult[] { 
                     new AccountSystemRefColumn<ItemType>(false, false, false), 
                     new ApplContextRefColumn<ItemType>(false, false, false)
                 });

                AppendResult xx;


                // When this column has default sort disabled, the list is published as built:
                // flags stay untouched and no group marker is appended.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult x in xxx)
                    {
                        xx = x;
                        xx.DisableDefaultSort = false;
                    }

                    // Only the first GroupMarker found in SortSource.Criteria is appended, because
                    // of the break; with no marker, or a null SortSource, nothing is added.
                    if (this.SortSource != null)
                    {
                        foreach (AppendResult x in this.SortSource.Criteria)
                        {
                            xx = x;

                            // The as-cast works as a type test: CurrentTableColumn derives from
                            // GroupMarker and would match here.
                            if (xx as GroupMarker != null)
                            {
                                xxx.Add(xx);
                                break;
                            }
                        }
                    }
                }

                // Items receives an array copy, so later changes to the local list are not visible
                // to callers.
                Items = xxx.ToArray(); 


            }
        }
        /// <summary>
        /// Terminal sort stage. Next always reads null and ignores assignments, so a chain that
        /// reaches this stage ends here after it orders the sequence.
        /// </summary>
        public class FilterBySizeStage<ItemType> : AppendResult
        {
            public FilterBySizeStage()
                : base()
            {
            }
            
            /// <summary>
            /// This overload leaves IsRequired at whatever the base constructor sets.
            /// </summary>
            public FilterBySizeStage(bool isFileAttribute, bool isSet, bool isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
			
            public FilterBySizeStage(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            public override AppendResult CreateBlank()
            {
                return new FilterBySizeStage<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "TempFilePath";
                }
            }
            /// <summary>
            /// The member name used by the expressions below is the same literal, written out again
            /// rather than read from this property, so the two must be changed together.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__1867468190";
                }
            }
            /// <summary>
            /// The setter discards the value on purpose of the chain shape: nothing can be linked
            /// after this stage, and getting Next yields null.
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
            /// lastStage is always this stage here, so continuation depends only on NextStage and
            /// on proceed staying true.
            /// </summary>
            public override void AppendAndContinue<T>(ref IEnumerable<T> Enum, out bool proceed)
            {
                AppendResult lastStage;
                Append<T>(ref Enum, out lastStage, out proceed);

                if (lastStage.NextStage != null && proceed)
                    lastStage.NextStage.AppendAndContinue<T>(ref Enum, out proceed);

            }

            /// <summary>
            /// Passing null for ascending makes the next overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastStage, out bool proceed)
            {
                Append<T>(ref Enum, null, out lastStage, out proceed); 
            }
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = this;

                // A null ascending uses DefaultAscending; an explicit false gives descending order
                // even when the default is ascending.
                bool asc = ascending == null ? this.DefaultAscending : (bool)ascending;

                ParameterExpression parameter;

                // Reusing the cached parameter keeps one ParameterExpression across the whole
                // chain. A cached member source built on a different parameter would otherwise
                // make Compile fail with an unbound variable.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;

                Expression<Func<T, String>> Getter;

                // Without a cached source the key is read straight from the item, giving d.X. With
                // a source such as d.Ref left by a reference column, it becomes d.Ref.X. The
                // as-cast yields null unless T matches the parameter type and the member is a
                // string.
                if (SortContext.CachedMemberSource == null)
                    Getter = Expression.Lambda(Expression.PropertyOrField(parameter, "__1867468190"), parameter) as Expression<Func<T, String>>;
                else
                    Getter = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1867468190"), parameter) as Expression<Func<T, String>>;

                // The compiled delegate serves only the in-memory branches. Queryable branches
                // keep the expression tree so the query provider can translate it.
                var GetterCompiled = Getter.Compile();

                // Many IQueryable implementations also implement IOrderedQueryable, so the static
                // type of the query expression is checked as well. Only a query whose last call
                // was an ordering gets ThenBy; others get a fresh OrderBy.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {

                    Enum = asc ? Queryable.ThenBy<T, String>(Enum as IOrderedQueryable<T>, Getter) : Queryable.ThenByDescending<T, String>(Enum as IOrderedQueryable<T>, Getter);
                }
                else if (Enum is IQueryable<T>)
                {

                    // A new OrderBy replaces any earlier primary order on an unordered queryable.
                    Enum = asc ? Queryable.OrderBy<T, String>(Enum as IQueryable<T>, Getter) : Queryable.OrderByDescending<T, String>(Enum as IQueryable<T>, Getter);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {

                    // Results of Enumerable.OrderBy implement IOrderedEnumerable, so a previous
                    // in-memory ordering is kept and this key becomes a secondary key.
                    Enum = asc ? Enumerable.ThenBy<T, String>(Enum as IOrderedEnumerable<T>, GetterCompiled) : Enumerable.ThenByDescending<T, String>(Enum as IOrderedEnumerable<T>, GetterCompiled);
                }
                else
                {

                    // Plain enumerables start a new ordering with this member as the primary key.
                    Enum = asc ? Enumerable.OrderBy<T, String>(Enum, GetterCompiled) : Enumerable.OrderByDescending<T, String>(Enum, GetterCompiled);
                }

            }
            /// <summary>
            /// Called by a preceding reference stage. The parameter is stored for later use, and
            /// the key is built from the caller's source, so that source must already be rooted in
            /// the same parameter for Compile to succeed.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = this;

                bool asc = ascending == null ? this.DefaultAscending : (bool)ascending;

                SortContext.CachedParameter = parameter;

                Expression<Func<T, String>> Getter =
                    Expression.Lambda(Expression.PropertyOrField(source, "__1867468190"), parameter) as Expression<Func<T, String>>;


                var GetterCompiled = Getter.Compile();


                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {

                    Enum = asc ? Queryable.ThenBy<T, String>(Enum as IOrderedQueryable<T>, Getter) : Queryable.ThenByDescending<T, String>(Enum as IOrderedQueryable<T>, Getter);
                }
                else if (Enum is IQueryable<T>)
                {

                    Enum = asc ? Queryable.OrderBy<T, String>(Enum as IQueryable<T>, Getter) : Queryable.OrderByDescending<T, String>(Enum as IQueryable<T>, Getter);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {

                    Enum = asc ? Enumerable.ThenBy<T, String>(Enum as IOrderedEnumerable<T>, GetterCompiled) : Enumerable.ThenByDescending<T, String>(Enum as IOrderedEnumerable<T>, GetterCompiled);
                }
                else
                {

                    Enum = asc ? Enumerable.OrderBy<T, String>(Enum, GetterCompiled) : Enumerable.OrderByDescending<T, String>(Enum, GetterCompiled);
                }
            }
           
            
            /// <summary>
            /// Same candidate list as CompositeSortColumn, except that the last fixed entry is a
            /// CompositeSortColumn instead of a size stage.
            /// </summary>
            protected override void BuildColumnList()
            {
                List<AppendResult> xxx = new List<AppendResult>(

                    new AppendResult[] {
                new PlainSortColumn<ItemType>( false, false, false, false), 
                new AllocationFailedOrder<ItemType>( false, false, true, false), 
                new CompositeColumn<ItemType>( false, false, true, false), 
                new ReadOnlyFlagOrder<ItemType>( false, false, true, false), 
                new SortByAccess<ItemType>( false, false, false, false), 
                new CreatedDateOrder<ItemType>( false, false, false, false), 
                new ModifiedDateOrder<ItemType>( false, false, false, false), 
                new FlaggedSortColumn<ItemType>( false, false, false, false), 
                new PlainSortColumnB<ItemType>( false, false, false, false), 
                new FilterByNameStage<ItemType>( true, true, true, false), 
                new FilterByTypeStage<ItemType>( true, true, true, false), 
                new FilterByStatusStage<ItemType>( true, false, false, false), 
                new CompositeSortColumn<ItemType>( true, false, false, false)
                });

                if (FileSystemSyncView.IsInitialized)
                    xxx.AddRange(new AppendResult[] { 
                     new AccountSystemRefColumn<ItemType>(false, false, false), 
                     new ApplContextRefColumn<ItemType>(false, false, false)
                 });

                AppendResult xx;


                // As above, only the first GroupMarker from SortSource.Criteria is appended, and
                // only when default sort is enabled on this stage.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult x in xxx)
                    {
                        xx = x;
                        xx.DisableDefaultSort = false;
                    }

                    if (this.SortSource != null)
                    {
                        foreach (AppendResult x in this.SortSource.Criteria)
                        {
                            xx = x;

                            if (xx as GroupMarker != null)
                            {
                                xxx.Add(xx);
                                break;
                            }
                        }
                    }
                }

                Items = xxx.ToArray(); 


            }
        }

        /// <summary>
        /// Group-only navigation stage. It adds one member access to the key path and leaves the
        /// actual ordering to Next; without Next it changes nothing.
        /// </summary>
        public class AccountSystemRefColumn<ItemType> : AppendResult {

            public AccountSystemRefColumn()
                : base()
            {

                // Both constructors force IsGroupOnly on and DisableDefaultSort off, whatever
                // flags the caller passes.
                this.IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public AccountSystemRefColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateBlank()
            {
                return new AccountSystemRefColumn<ItemType>();
            }

            /// <summary>
            /// The copy shares this column's loaded collection instance instead of loading its own.
            /// </summary>
            public override AppendResult CopyWithSet() { 
                AppendResult copy = base.CopyWithSet();

                (copy as AccountSystemRefColumn<ItemType>).@set = @set;

                return copy;  
            }
            
            

            /// <summary>
            /// Backing field for Next; while it is null, every Append overload returns lastStage
            /// null with Enum unchanged.
            /// </summary>
            private AppendResult nextColumn = null;
            protected AccountSystemRefCollection @set = null;




            public override string Name
            {
                get
                {
                    return "AccountSystemRef";
                }

            }

            public override string Property
            {
                get
                {
                    return "__1933935310";
                }
            }


            public override AppendResult Next
            {
                get
                {
                    return nextColumn;
                }
                set
                {
                    nextColumn = value;
                }
            }
            /// <summary>
            /// lastStage is null when Next is null, hence the extra null check before continuing.
            /// </summary>
            public override void AppendAndContinue<T>(ref IEnumerable<T> Enum, out bool proceed)
            {
                AppendResult lastStage;
                Append<T>(ref Enum, out lastStage, out proceed);

                if (lastStage != null && lastStage.NextStage != null && proceed)
                    lastStage.NextStage.AppendAndContinue<T>(ref Enum, out proceed);

            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastStage, out bool proceed)
            {
                Append<T>(ref Enum, null, out lastStage, out proceed); 
            }
            /// <summary>
            /// Example: with nothing cached, the key path becomes d.__1933935310, and a terminal
            /// Next then orders by d.__1933935310 followed by its own member.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {

                    Expression member = null;
                    ParameterExpression parameter; 

                    if (SortContext.CachedParameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    else
                        parameter = SortContext.CachedParameter;


                    if (SortContext.CachedMemberSource == null)
                    {

                        member = Expression.PropertyOrField(parameter, "__1933935310");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933935310");
                    }

                    // Next's context is updated before the call as well as receiving the values as
                    // arguments, so its cached state matches the path just built.
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = member;

                    this.Next.Append<T>(parameter, member, ref Enum, ascending, out lastStage, out proceed);

                }
            }

            /// <summary>
            /// Nested case: the incoming parameter and source are saved in this stage's own
            /// context, then the source is extended by one member. Chaining several reference
            /// columns therefore builds paths like d.A.B.C.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "__1933935310");

                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = source;

                    this.Next.Append<T>(parameter, source, ref Enum, ascending, out lastStage, out proceed);
                }

            }
            /// <summary>
            /// Each call creates and loads a fresh collection, replacing the previous one. Items
            /// becomes every node's Column in SortedItems order, and an empty collection gives an
            /// empty Items.
            /// </summary>
            protected override void BuildColumnList()
            {
                this.@set = new AccountSystemRefCollection();

                @set.Load(true);

                List<AppendResult> columns = new List<AppendResult>();

                foreach (FileNode node in @set.SortedItems)
                {
                    columns.Add(node.Column);
                    // The flag is set on the node's Column object itself, so it also holds for any
                    // other holder of that instance.
                    node.Column.DisableDefaultSort = false;
                }

                Items = columns.ToArray();

            }
        }

        /// <summary>
        /// Same navigation pattern as AccountSystemRefColumn, using its own member name and
        /// collection type.
        /// </summary>
        public class ApplContextRefColumn<ItemType> : AppendResult {
            public ApplContextRefColumn()
                : base()
            {

                this.IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public ApplContextRefColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult CreateBlank()
            {
                return new ApplContextRefColumn<ItemType>();
            }

            /// <summary>
            /// The copy reuses the loaded collection rather than loading it again.
            /// </summary>
            public override AppendResult CopyWithSet()
            {
                AppendResult copy = base.CopyWithSet();

                (copy as ApplContextRefColumn<ItemType>).@set = @set;

                return copy;
            }



            private AppendResult nextColumn = null;
            protected ApplContextCollection @set = null;




            public override string Name
            {
                get
                {
                    return "ApplContextRef";
                }

            }

            public override string Property
            {
                get
                {
                    return "_963606457";
                }
            }


            public override AppendResult Next
            {
                get
                {
                    return nextColumn;
                }
                set
                {
                    nextColumn = value;
                }
            }
            public override void AppendAndContinue<T>(ref IEnumerable<T> Enum, out bool proceed)
            {
                AppendResult lastStage;
                Append<T>(ref Enum, out lastStage, out proceed);

                if (lastStage != null && lastStage.NextStage != null && proceed)
                    lastStage.NextStage.AppendAndContinue<T>(ref Enum, out proceed);

            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastStage, out bool proceed)
            {
                Append<T>(ref Enum, null, out lastStage, out proceed); 
            }
            /// <summary>
            /// Builds either d._963606457 or cached-source._963606457 and lets Next apply the
            /// ordering. proceed stays true and Enum is untouched when Next is null.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {

                    Expression member = null;
                    ParameterExpression parameter; 

                    if (SortContext.CachedParameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    else
                        parameter = SortContext.CachedParameter;


                    if (SortContext.CachedMemberSource == null)
                    {

                        member = Expression.PropertyOrField(parameter, "_963606457");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_963606457");
                    }

                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = member;

                    this.Next.Append<T>(parameter, member, ref Enum, ascending, out lastStage, out proceed);

                }
            }

            /// <summary>
            /// Saves the incoming path in this stage's context and hands Next a path one member
            /// longer.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = source;
                    source = Expression.PropertyOrField(source, "_963606457");

                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = source;

                    this.Next.Append<T>(parameter, source, ref Enum, ascending, out lastStage, out proceed);
                }

            }
            /// <summary>
            /// Reloads the collection on every call; Items lists node columns in sorted order with
            /// default sort enabled on each.
            /// </summary>
            protected override void BuildColumnList()
            {
                this.@set = new ApplContextCollection();

                @set.Load(true);

                List<AppendResult> columns = new List<AppendResult>();

                foreach (FileNode node in @set.SortedItems)
                {
                    columns.Add(node.Column);
                    node.Column.DisableDefaultSort = false;
                }

                Items = columns.ToArray();

            }
        }

        /// <summary>
        /// Group marker that resets the key path. Next receives the parameter but a null member
        /// source, so its keys are read from the item itself instead of through any reference chain
        /// above.
        /// </summary>
        public class CurrentTableColumn<ItemType> : GroupMarker {
            public override string TableName
            {
                get { return "__60981764"; }
            }

            private AppendResult nextColumn = null;
            public CurrentTableColumn()
                : base()
            {
                this.IsGroupOnly = true;
            }


            public override string Name
            {
                get
                {
                    return "CurrentTable";
                }
            }

            public override string Property
            {
                get { return "__1879299157"; }
            }

            public override AppendResult Next
            {
                get
                {
                    return nextColumn;
                }
                set
                {
                    nextColumn = value;
                }
            }

            public override AppendResult CreateBlank()
            {
                return new CurrentTableColumn<ItemType>();
            }

            public override void AppendAndContinue<T>(ref IEnumerable<T> Enum, out bool proceed)
            {
                AppendResult lastStage;
                Append<T>(ref Enum, out lastStage, out proceed);

                if (lastStage != null && lastStage.NextStage != null && proceed)
                    lastStage.NextStage.AppendAndContinue<T>(ref Enum, out proceed);

            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastStage, out bool proceed)
            {
                Append<T>(ref Enum, null, out lastStage, out proceed); 
            }
            /// <summary>
            /// Passes on this stage's own cached parameter, which may be null; in that case Next
            /// creates a fresh parameter.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {

                    this.Next.SortContext.CachedParameter = SortContext.CachedParameter;

                    // Clearing the source before calling Next's plain Append makes it build its
                    // key directly on the parameter.
                    this.Next.SortContext.CachedMemberSource = null;

                    this.Next.Append<T>(ref Enum, ascending, out lastStage, out proceed);
                }
            }

            /// <summary>
            /// The caller's source is deliberately dropped; only the parameter is forwarded, so
            /// earlier navigation does not apply below this marker.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastStage, out bool proceed)
            {
                proceed = true;

                lastStage = null;

                if (this.Next != null)
                {
                    this.Next.SortContext.CachedParameter = parameter;
                    this.Next.SortContext.CachedMemberSource = null;

                    this.Next.Append<T>(ref Enum, ascending, out lastStage, out proceed);
                }
            }

            /// <summary>
            /// Leaves Items unchanged, so this marker offers no candidate columns.
            /// </summary>
            protected override void BuildColumnList()
            {
              
            }
        }


        /// <summary>
        /// The numeric values are fixed explicitly, and Unknown (zero) is what an uninitialised
        /// EntryKind field holds.
        /// </summary>
        public enum EntryKind : int { 
            
            Unknown  = 0, 
            AppEntries = 1, 
            SysEntries = 2, 
            CustomEntries = 3, 
            CompletePath = 4, 
            ServiceProviders = 5
        }

        private delegate SortGroup ItemSelector();

        private delegate int CountProvider();

        private delegate void IndexPairAction(int first, int second);

        private delegate void ItemAction(SortGroup group);
    }
}
