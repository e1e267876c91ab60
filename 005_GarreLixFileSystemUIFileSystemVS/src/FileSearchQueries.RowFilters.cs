#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Linq;
	using GarreLix.FileSystem.UI;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	
	
	public partial class FileSearchQueries : DependencyObject, IPagedDocument
	{

        #region Methods
		public partial class CompositeFilter<ItemType> : AppendResult
		{
            protected override void BuildSortChain()
			{
				// The two leading filters are created without default sort, and the two sort rules
				// differ only in their second flag.
				var Filters = new List<AppendResult>((new AppendResult[]{
					new ApplicationFilter<ItemType>(false, false, false, false),
					new ApplicationIdFilter<ItemType>(false, false, false, false),
					new AssocWeightSortRule<ItemType>(true, true, false, false),
					new CmdLineParametersSortRule<ItemType>(true, false, false, false)}));
				// The two reference filters are appended only once the sync view is initialised,
				// because their BuildSortChain creates query objects and loads their items.
				if (FileSystemSyncView.IsInitialized)
				{
					Filters.AddRange((new AppendResult[]{
						new ApplicationRefFilter<ItemType>(false, false, false),
						new RowFilter<ItemType>(false, false, false)}));
				}
				// When default sort is off for this composite, the filters keep the settings from
				// their constructors and no group marker is added.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult _Filter in Filters)
						_Filter.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						// Only the first GroupMarker among the columns is added, and it always
						// goes last, after every filter collected above.
						foreach (AppendResult _Filter in ColumnSource.Columns)
						    if (_Filter is GroupMarker)
						    {
							    Filters.Add(_Filter);
							    break;
						    }
					}
				}
				// Items is replaced as a whole and not merged with any earlier chain.
				Items = Filters.ToArray();
			}
        }		
	
        public class ApplicationRefFilter<TThat> : AppendResult
		{
            private AppendResult _next = null;
            /// <summary>
            /// Holds the query whose sorted items supply the steps of this filter.
            /// </summary>
            protected ShellDataQuery _query = null;

            public ApplicationRefFilter()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public ApplicationRefFilter(
                bool isFileAttribute,
                bool isSet,
                bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
			public override AppendResult CreateEmpty()
            {
                return new ApplicationRefFilter<TThat>();
            }
            public override AppendResult Clone()
            {
                var d = (base.Clone() as ApplicationRefFilter<TThat>);
                // The query is shared by reference between clone and original, so a later
                // BuildSortChain on either replaces only that instance's field.
                d._query = _query;//We cannot copy or clone childs.
                return d;
            }

            public override string Name
            {
                get { return "DataProcApplicationRef"; }
            }

            public override string Property
            {
                get { return "__1933373991"; }
            }

            public override AppendResult Next
            {
                get { return _next; }
                set { _next = value; }
            }

            /// <summary>
            /// Appends this filter onto an already opened IEnumerable and then continues
            /// with the filter that follows the one returned by the append.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">The opened, partial Enumerable the Filter-graph operates on, for input as well as output.</param>
            /// <param name="E">Out-indicating whether the chain may be continued.</param>
            public override void ApplyChain<T>(
                ref IEnumerable<T> Enum,
                out bool E)
            {
                AppendResult tail;
                Append<T>(ref Enum, out tail, out E);
                // Continuation is followed only when the append ended on a filter that has one and
                // S allowed it, so a null tail from an empty chain ends the walk here.
                if (null != tail && null != tail.Continuation && E)
                    tail.Continuation.ApplyChain<T>(ref Enum, out E);
            }


            /// <summary>
            /// Appending an already opened IEnumerable sequence expression from this Filter onwards.
            /// Also supplies the Appender af the next Filter in the series for stacking sequences.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">In- and output of the expanded sequence.</param>
            /// <param name="tail">The filter the append ended with.</param>
            /// <param name="S">Out-indicating whether the chain may be continued.</param>
            public override void Append<T>(
                ref IEnumerable<T> Enum,
                out AppendResult tail,
                out bool S)
            {
                Append<T>(ref Enum, null, out tail, out S);
            }

            public override void Append<T>(
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
            {
                S = true;
                tail = null;
                // With no Next, nothing is appended: the sequence is left untouched, tail stays
                // null and S reports that the chain may continue.
                if (Next != null)
                {
                    Expression member;
                    ParameterExpression F1;
                    // The lambda parameter is created only once per chain: when an earlier step
                    // already cached one, it is reused so that every member access in the chain
                    // refers to the same parameter object.
                    if (SortContext.CachedParameter == null)
                        F1 = Expression.Parameter(typeof(TThat), "d");
                    else F1 = SortContext.CachedParameter;
                    // With no cached member source this filter is the root of the path and reads
                    // the property directly off the parameter; otherwise it reads it off the
                    // member expression cached by the previous step.
                    if (SortContext.CachedMemberSource == null)
                    {
                        member = Expression.PropertyOrField(F1, "__1933373991");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991");
                    }
    
                    // Next receives both the parameter and the member just built, so its own
                    // property access is layered on this one.
                    Next.SortContext.CachedParameter = F1;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(F1, member, ref Enum, R, out tail, out S);
                }
            }

			public override void Append<T>(
                ParameterExpression F1,
                Expression F2,
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
			{
                S = true;
                tail = null;
                if (Next != null)
                {
                    // The incoming pair is stored on this filter's own context before F2 is
                    // rebound, so this filter keeps the source it was entered with while Next
                    // receives the deeper member.
                    SortContext.CachedParameter = F1;
                    SortContext.CachedMemberSource = F2;
                    F2 = Expression.PropertyOrField(F2, "__1933373991");
                    Next.SortContext.CachedParameter = F1;
                    Next.SortContext.CachedMemberSource = F2;
					Next.Append<T>(F1, F2, ref Enum, R, out tail, out S);
				}
			}



            protected override void BuildSortChain()
            {
                // A fresh query is built on every call and its sorted items become the steps, so
                // Items follows the order of SortedItems, and an empty item list gives an empty
                // chain.
                _query = new ShellDataQuery();
                _query.BuildItemList(true);
                var steps = new List<AppendResult>();
                foreach (FileNode node in _query.SortedItems)
                {
                    steps.Add(node.Criterion);
                    // Each criterion has its default sort switched on as it is collected, whatever
                    // state it was in before.
                    node.Criterion.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
			}

		}
		
		#endregion
		#region Methods
		public class RowFilter<TThat> : AppendResult
		{
            private AppendResult _next = null;
            /// <summary>
            /// Holds the list view whose sorted items supply the steps of this filter.
            /// </summary>
            protected FileListView15 _query = null;

            public RowFilter()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public RowFilter(
                bool isFileAttribute,
                bool isSet,
                bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
			public override AppendResult CreateEmpty()
            {
                return new RowFilter<TThat>();
            }
            public override AppendResult Clone()
            {
                var d = (base.Clone() as RowFilter<TThat>);
                // The list view is shared by reference, as in ApplicationRefFilter.
                d._query = _query;//We cannot copy or clone childs.
                return d;
            }

            public override string Name
            {
                get { return "FileCustomVideoStreamRef"; }
            }

            public override string Property
            {
                get { return "_226769615"; }
            }

            public override AppendResult Next
            {
                get { return _next; }
                set { _next = value; }
            }

          
            /// <summary>
            /// Appends this filter onto an already opened IEnumerable and then continues
            /// with the filter that follows the one returned by the append.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">The opened, partial Enumerable the Filter-graph operates on, for input as well as output.</param>
            /// <param name="E">Out-indicating whether the chain may be continued.</param>
            public override void ApplyChain<T>(
                ref IEnumerable<T> Enum,
                out bool E)
            {
                AppendResult tail;
                Append<T>(ref Enum, out tail, out E);
                if (null != tail && null != tail.Continuation && E)
                    tail.Continuation.ApplyChain<T>(ref Enum, out E);
            }


            /// <summary>
            /// Appending an already opened IEnumerable sequence expression from this Filter onwards.
            /// Also supplies the Appender af the next Filter in the series for stacking sequences.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">In- and output of the expanded sequence.</param>
            /// <param name="tail">The filter the append ended with.</param>
            /// <param name="S">Out-indicating whether the chain may be continued.</param>
            public override void Append<T>(
                ref IEnumerable<T> Enum,
                out AppendResult tail,
                out bool S)
            {
                Append<T>(ref Enum, null, out tail, out S);
            }

            public override void Append<T>(
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
            {
                S = true;
                tail = null;
                if (Next != null)
                {
                    Expression member;
                    ParameterExpression F1;
                    // The parameter is reused from the cached context when one exists, so that the
                    // whole chain shares a single lambda parameter.
                    if (SortContext.CachedParameter == null)
                        F1 = Expression.Parameter(typeof(TThat), "d");
                    else F1 = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                    {
                        member = Expression.PropertyOrField(F1, "_226769615");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_226769615");
                    }
    
                    Next.SortContext.CachedParameter = F1;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(F1, member, ref Enum, R, out tail, out S);
                }
            }

			public override void Append<T>(
                ParameterExpression F1,
                Expression F2,
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
			{
                // Same layering as in ApplicationRefFilter: the incoming pair is kept on this
                // filter and Next receives the member that is one step deeper.
                S = true;
                tail = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = F1;
                    SortContext.CachedMemberSource = F2;
                    F2 = Expression.PropertyOrField(F2, "_226769615");
                    Next.SortContext.CachedParameter = F1;
                    Next.SortContext.CachedMemberSource = F2;
					Next.Append<T>(F1, F2, ref Enum, R, out tail, out S);
				}
			}

            protected override void BuildSortChain()
            {
                // A new list view is created and loaded on each build, and the criteria of its
                // sorted items become the steps.
                _query = new FileListView15();
                _query.BuildItemList(true);
                var steps = new List<AppendResult>();
                foreach (FileNode node in _query.SortedItems)
                {
                    steps.Add(node.Criterion);
                    node.Criterion.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
			}

		}
		
		#endregion
		
		
		#region Methods
		public class ActionFilter<TThat> : GroupMarker
		{

            private AppendResult _next = null;
			public override string QueryKey
			{
				get { return "_1271818273"; }
			}

			public ActionFilter()
			{
                IsGroupOnly = true;
			}

			public override string Name
			{
				get { return "CurrentTable"; }
			}

			public override string Property
			{
				get { return "__1879299157"; }
			}

			public override AppendResult Next
			{
				get { return _next; }
				set { _next = value; }
			}
            public override AppendResult CreateEmpty()
            {
                return new ActionFilter<TThat>();
            }


            /// <summary>
            /// Appends this filter onto an already opened IEnumerable and then continues
            /// with the filter that follows the one returned by the append.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">The opened, partial Enumerable the Filter-graph operates on, for input as well as output.</param>
            /// <param name="E">Out-indicating whether the chain may be continued.</param>
            public override void ApplyChain<T>(
                ref IEnumerable<T> Enum,
                out bool E)
            {
                AppendResult tail;
                Append<T>(ref Enum, out tail, out E);
                if (null != tail && null != tail.Continuation && E)
                    tail.Continuation.ApplyChain<T>(ref Enum, out E);
            }


            /// <summary>
            /// Appending an already opened IEnumerable sequence expression from this Filter onwards.
            /// Also supplies the Appender af the next Filter in the series for stacking sequences.
            /// </summary>
            /// <typeparam name="T">
            /// The element type of the sequence.
            /// </typeparam>
            /// <param name="Enum">In- and output of the expanded sequence.</param>
            /// <param name="tail">The filter the append ended with.</param>
            /// <param name="S">Out-indicating whether the chain may be continued.</param>
            public override void Append<T>(
                ref IEnumerable<T> Enum,
                out AppendResult tail,
                out bool S)
            {
                Append<T>(ref Enum, null, out tail, out S);
            }

            public override void Append<T>(
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
            {
                S = true;
                tail = null;
                if (Next != null)
                {
                    // A group marker adds no member access of its own: it passes the parameter on
                    // but clears the member source, so Next starts its property path again from
                    // the parameter.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, R, out tail, out S);
				}
			}

			public override void Append<T>(
                ParameterExpression F1,
                Expression F2,
                ref IEnumerable<T> Enum,
                bool? R,
                out AppendResult tail,
                out bool S)
			{
                S = true;
                tail = null;
                if (Next != null)
                {
                    // The member expression F2 is dropped on purpose, so anything after the marker
                    // is rooted at F1 and not at the path built up before it.
                    Next.SortContext.CachedParameter = F1;
                    Next.SortContext.CachedMemberSource = null;
					// Control goes back to the parameter-only overload, and Next begins a fresh
					// member path there.
					Next.Append<T>(ref Enum, R, out tail, out S);
				}
			}
                
            /// <summary>
            /// A marker has no sub-steps of its own, so Items stays as it was.
            /// </summary>
            protected override void BuildSortChain()
            {
            }//Can be empty
		}

		#endregion

        // Returns the items of all secondary groups, loading one page after the other
		private IEnumerable<FileItem2> EnumerateGroupItems()
		{
			// Groups are cleared first, so that an earlier enumeration's groups are never yielded
			// before the first page has loaded.
			SecondaryGroups = null;
			do
			{
				bool more = true;
				// Each pass loads the page at the current PageIndex, and when LoadPage reports no
				// more data the iteration stops before the groups are read.
				LoadPage(PageIndex, out more);
				if (!more)
					yield break;
				// This is a lazy iterator, so pages load only as the caller advances, and a caller
				// that stops early leaves the later pages unloaded.
				foreach (var group in SecondaryGroups)
					foreach (var d in group.Items)
						yield return d;
			} while (CanUndo);
		}

		private delegate SortableItemList7 CreatePageDelegate();
		private delegate int ComputeIndexDelegate();
        private delegate void InsertPagesDelegate(int start, int count);
        private delegate void AttachPageDelegate(SortableItemList7 page);



	}
}



#pragma warning restore 1591
