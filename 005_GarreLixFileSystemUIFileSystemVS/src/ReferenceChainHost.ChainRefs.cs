/*
 * Assembles chains of sort and group steps for items of type ItemType, and defines steps that
 * forward sorting to the step linked after them. ChainBuilder.BuildChain collects a fixed list of
 * steps, adds two reference steps only when FileSystemSyncView.IsInitialized, and, unless default
 * sorting is disabled, appends the first GroupMarker found among the column source's columns. Each
 * reference step passes a LINQ parameter and a member-access expression to its Next step through
 * SortContext, so later steps extend one access path from the item. CurrentTableRef forwards the
 * parameter but clears the member source, so later steps start again from the item. Evaluate runs
 * Append and then follows the returned result's Continuation while canContinue stays true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ReferenceChainHost : DependencyObject, IPagedDocument
    {
        private delegate void IndexedAction(int index, int value);
        private delegate int CountProvider();
        private delegate void GroupAction(SortableItemsViewModel ParameterExpr);
        private delegate SortableItemsViewModel GroupSelector();

        public partial class ChainBuilder<ItemType> : AppendResult
        {
            /// <summary>
            /// Replaces Items with a new array built on each call, so calling it again repeats the
            /// FileSystemSyncView check and the column scan.
            /// </summary>
            protected override void BuildChain()
            {
                List<AppendResult> steps;
                AppendResult step;
                // The four fixed steps always come first; only the third and fourth get true as
                // their first constructor argument, and only the third gets true as its second.
                steps = new List<AppendResult>(new AppendResult[] { new ReferenceChainHost.ChainStepOne<ItemType>(false, false, false, false), new ReferenceChainHost.ChainStepTwo<ItemType>(false, false, false, false), new ReferenceChainHost.AssocWeightSortRule<ItemType>(true, true, false, false), new ReferenceChainHost.ChainStepFour<ItemType>(true, false, false, false) });
                // The two reference steps are included only while FileSystemSyncView reports it is
                // initialized, so the chain is either four or six steps before any group marker.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { new ReferenceChainHost.DataProcApplicationRef<ItemType>(false, false, false), new ReferenceChainHost.FileCustomAppDataRef<ItemType>(false, false, false) });
                }
                // The whole block is skipped when this builder's DisableDefaultSort is true, which
                // leaves each step's own flag as its constructor set it and adds no group marker.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every step gathered so far, including the two optional
                    // ones, but not on a group marker added below.
                    foreach (AppendResult item in steps)
                    {
                        step = item;
                        step.DisableDefaultSort = false;
                    }
                    // With no column source, no group marker is added and the chain ends with the
                    // fixed and optional steps.
                    if (ColumnSource != null)
                    {
                        // The foreach casts each column to AppendResult; the break means only the
                        // first GroupMarker is appended, even if several columns are markers.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            step = column;
                            if (step is GroupMarker)
                            {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                // Example: initialized, default sort enabled and one GroupMarker column gives
                // seven items, in the order four fixed, two references, then the marker.
                Items = steps.ToArray();
            }
        }
        /// <summary>
        /// A group-only step that adds one member access to the expression path and hands the rest
        /// of the work to Next; its own items come from a ShellDataQuery.
        /// </summary>
        public class DataProcApplicationRef<ItemType> : AppendResult
        {
            private AppendResult nextRef = null;
            /// <summary>
            /// Set by BuildChain after loading; stays null until BuildChain runs.
            /// </summary>
            protected ShellDataQuery dataSource = null;
            public DataProcApplicationRef()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public DataProcApplicationRef(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            /// <summary>
            /// Returns a blank instance with no dataSource and default flags, unlike Clone.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ReferenceChainHost.DataProcApplicationRef<ItemType>();
            }
            /// <summary>
            /// The copy refers to the same ShellDataQuery object as this step, so BuildChain on one
            /// of them replaces only that one's reference.
            /// </summary>
            public override AppendResult Clone()
            {
                AppendResult copy;
                copy = base.Clone();
                (copy as ReferenceChainHost.DataProcApplicationRef<ItemType>).dataSource = dataSource;
                return copy;
            }
            public override string Name
            {
                get
                {
                    return "DataProcApplicationRef";
                }
            }
            /// <summary>
            /// This member name is the one read from each item in the expressions built by both
            /// Append overloads below.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__1933373991";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextRef;
                }
                set
                {
                    nextRef = value;
                }
            }
            /// <summary>
            /// Sorting continues past this step only when Append returns a result with a
            /// Continuation and still allows continuing; the same Enum reference is passed on so
            /// each stage sees the previous stage's sequence.
            /// </summary>
            public override void Evaluate<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult result;
                this.Append(ref Enum, out result, out canContinue);
                if (result != null && result.Continuation != null && canContinue)
                    result.Continuation.Evaluate(ref Enum, out canContinue);
            }
            /// <summary>
            /// A null ascending value passes no direction, leaving the choice to the steps further
            /// down the chain.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastResult, out bool canContinue)
            {
                this.Append(ref Enum, null, out lastResult, out canContinue);
            }
            /// <summary>
            /// Entry point used when no expression has been passed in yet. Without a Next step it
            /// returns canContinue true, a null lastResult and Enum unchanged.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                System.Linq.Expressions.ParameterExpression parameter;
                System.Linq.Expressions.Expression memberSource;
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    // Reuses a parameter cached by an earlier step so the whole chain shares one
                    // lambda parameter; otherwise a new one named d of type ItemType is made.
                    if (SortContext.CachedParameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    else
                        parameter = SortContext.CachedParameter;
                    // Example: with nothing cached the path becomes d.Property, and with a cached
                    // source d.X it becomes d.X.Property. Expression.PropertyOrField throws
                    // ArgumentException if the type has no member of that name.
                    if (SortContext.CachedMemberSource == null)
                    {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1933373991");
                    }
                    else
                    {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991");
                    }
                    // Next must see the new parameter and path before its Append runs, because
                    // that call reads them from its own SortContext.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// Used when a previous step already built part of the path; this step stores what it
            /// received on its own SortContext before extending the path by one member.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = ParameterExpr;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1933373991");
                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(ParameterExpr, memberSource, ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// Each call makes and loads a new ShellDataQuery, so items reflect that query's
            /// SortedItems order at the time of the call.
            /// </summary>
            protected override void BuildChain()
            {
                List<AppendResult> steps;
                dataSource = new ShellDataQuery();
                dataSource.Load(true);
                steps = new List<AppendResult>();
                foreach (FileNode node in dataSource.SortedItems)
                {
                    // The node's SortCriterion object itself is added and its flag changed, so the
                    // node and this chain share that object.
                    steps.Add(node.SortCriterion);
                    node.SortCriterion.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }
        /// <summary>
        /// Same forwarding as DataProcApplicationRef, but it takes its items from a FileListView4
        /// and uses its own Property name in the access path.
        /// </summary>
        public class FileCustomAppDataRef<ItemType> : AppendResult
        {
            private AppendResult nextRef = null;
            /// <summary>
            /// Filled by BuildChain and shared with clones; null until BuildChain runs.
            /// </summary>
            protected FileListView4 dataSource = null;
            public FileCustomAppDataRef()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public FileCustomAppDataRef(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateNew()
            {
                return new ReferenceChainHost.FileCustomAppDataRef<ItemType>();
            }
            /// <summary>
            /// As in DataProcApplicationRef, the clone shares this step's FileListView4 object
            /// instead of loading a new one.
            /// </summary>
            public override AppendResult Clone()
            {
                AppendResult copy;
                copy = base.Clone();
                (copy as ReferenceChainHost.FileCustomAppDataRef<ItemType>).dataSource = dataSource;
                return copy;
            }
            public override string Name
            {
                get
                {
                    return "FileCustomAppDataRef";
                }
            }
            public override string Property
            {
                get
                {
                    return "_1503730579";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextRef;
                }
                set
                {
                    nextRef = value;
                }
            }
            public override void Evaluate<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult result;
                this.Append(ref Enum, out result, out canContinue);
                if (result != null && result.Continuation != null && canContinue)
                    result.Continuation.Evaluate(ref Enum, out canContinue);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastResult, out bool canContinue)
            {
                this.Append(ref Enum, null, out lastResult, out canContinue);
            }
            /// <summary>
            /// Without a Next step nothing is appended; otherwise the cached parameter and member
            /// source are reused or created exactly as in DataProcApplicationRef.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                System.Linq.Expressions.ParameterExpression parameter;
                System.Linq.Expressions.Expression memberSource;
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    if (SortContext.CachedParameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    else
                        parameter = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                    {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1503730579");
                    }
                    else
                    {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1503730579");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// Records the incoming parameter and path on this step, extends the path by this
            /// step's Property, and hands both to Next.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = ParameterExpr;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1503730579");
                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(ParameterExpr, memberSource, ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// Loads a new FileListView4 and takes each sorted node's SortCriterion as an item,
            /// clearing its DisableDefaultSort flag.
            /// </summary>
            protected override void BuildChain()
            {
                List<AppendResult> steps;
                dataSource = new FileListView4();
                dataSource.Load(true);
                steps = new List<AppendResult>();
                foreach (FileNode node in dataSource.SortedItems)
                {
                    steps.Add(node.SortCriterion);
                    node.SortCriterion.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }
        /// <summary>
        /// A group marker, so ChainBuilder can append it; unlike the reference steps it adds no
        /// member access and restarts the path at the item for the step after it.
        /// </summary>
        public class CurrentTableRef<ItemType> : GroupMarker
        {
            private AppendResult nextRef = null;
            public override string TableKey
            {
                get
                {
                    return "_1836192162";
                }
            }
            public CurrentTableRef()
            {
                IsGroupOnly = true;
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
                get
                {
                    return "__1879299157";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextRef;
                }
                set
                {
                    nextRef = value;
                }
            }
            public override AppendResult CreateNew()
            {
                return new ReferenceChainHost.CurrentTableRef<ItemType>();
            }
            public override void Evaluate<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult result;
                this.Append(ref Enum, out result, out canContinue);
                if (result != null && result.Continuation != null && canContinue)
                    result.Continuation.Evaluate(ref Enum, out canContinue);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastResult, out bool canContinue)
            {
                this.Append(ref Enum, null, out lastResult, out canContinue);
            }
            /// <summary>
            /// Keeps the shared parameter but clears the member source, then calls Next's overload
            /// without expressions; a Next that checks its cache, as the reference steps do, then
            /// builds its path from the parameter again.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// The memberSource received here is dropped: only ParameterExpr goes on to Next, with
            /// a cleared member source.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult lastResult, out bool canContinue)
            {
                canContinue = true;
                lastResult = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, ascending, out lastResult, out canContinue);
                }
            }
            /// <summary>
            /// Leaves Items as they are, so this step has no items of its own.
            /// </summary>
            protected override void BuildChain()
            {
            }
        }
    }
}
