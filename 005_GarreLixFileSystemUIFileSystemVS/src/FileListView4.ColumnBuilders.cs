/*
 * Assembles the column lists for a file list view and walks that view's items page by page. Three
 * builder classes produce almost the same ordered list of column objects; the only difference is
 * which other builders each one includes. The list starts with a file-id column, adds a fixed set
 * of columns and a count column when FileSystemSyncView.IsInitialized is true, and can end with
 * the first GroupMarker taken from ColumnSource. CurrentTableFilter is a group-only marker that
 * hands every Append call on to its Next column. NestedItemsEnumerator asks the owner to load a
 * page, then yields each item of each loaded group, and loads again while LoadPage reports more.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.Threading;
	using System.Windows;
	public partial class FileListView4 : DependencyObject, IPagedDocument
	{
		public partial class ColumnBuilderPrimary<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			/// <summary>
			/// The result always starts with FileIdOrder. When IsInitialized is true, 14 more
			/// columns and then CountColumn follow, for 16 in all, or 17 with a group marker. When
			/// it is false, the list holds FileIdOrder plus at most that marker. The other two
			/// builders appear in the list as ordinary columns.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true)
					});
				}
				// This repeats the flag test, so CountColumn is added only after the fixed block
				// and always comes after it.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
				}
				// Clearing DisableDefaultSort on each built column overrides whatever its
				// constructor arguments set up. Nothing is changed when this builder's own flag is
				// set.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							// Only the first GroupMarker found is taken. The loop breaks after it,
							// and the same instance from ColumnSource is added, not a copy.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				// Items is replaced with a new array, so earlier readers keep the old snapshot.
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Builds the same column sequence as ColumnBuilderPrimary, except that Primary takes this
		/// class's place in the list.
		/// </summary>
		public class ColumnBuilderSecondary<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ColumnBuilderSecondary()
			{
			}
			public ColumnBuilderSecondary(bool canSort, bool canFilter, bool isHidden) : base(canSort, canFilter, isHidden)
			{
			}
			public ColumnBuilderSecondary(bool canSort, bool canFilter, bool canGroup, bool isHidden) : base(canSort, canFilter, canGroup, isHidden)
			{
			}
			/// <summary>
			/// Returns a parameterless instance, so the flags passed to the other constructors are
			/// not carried over.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView4.ColumnBuilderSecondary<ItemType>();
			}
			/// <summary>
			/// The body matches ColumnBuilderPrimary.BuildColumns. Any change to the column order
			/// must be made in all three builders to keep them consistent.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Same column sequence again, with Primary and Secondary as the last two fixed entries.
		/// </summary>
		public class ColumnBuilderTertiary<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ColumnBuilderTertiary()
			{
			}
			public ColumnBuilderTertiary(bool canSort, bool canFilter, bool isHidden) : base(canSort, canFilter, isHidden)
			{
			}
			public ColumnBuilderTertiary(bool canSort, bool canFilter, bool canGroup, bool isHidden) : base(canSort, canFilter, canGroup, isHidden)
			{
			}
			public override AppendResult CreateNew()
			{
				return new FileListView4.ColumnBuilderTertiary<ItemType>();
			}
			/// <summary>
			/// This class fills Items from BuildSteps rather than BuildColumns, but the steps and
			/// the resulting order are the same as in the other builders.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		public class CountColumn<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public CountColumn()
			{
			}
			public CountColumn(bool canSort, bool canFilter, bool isHidden) : base(canSort, canFilter, isHidden)
			{
			}
			public override AppendResult CreateNew()
			{
				return new FileListView4.CountColumn<ItemType>();
			}
			/// <summary>
			/// The `as` cast requires the base clone to be a CountColumn&lt;ItemType&gt;. With any
			/// other type the result is null and the assignment throws NullReferenceException.
			/// </summary>
			public override AppendResult CloneWithSet()
			{
				AppendResult copy = base.CloneWithSet();
				(copy as FileListView4.CountColumn<ItemType>).@set = @set;
				return copy;
			}
		}
		/// <summary>
		/// Acts as a group-only marker: it adds no ordering of its own and passes the sort context
		/// on to the next column in the chain.
		/// </summary>
		public class CurrentTableFilter<ItemType> : GroupMarker
		{
			
			public override string Category
			{
				get
				{
					return "__151993544";
				}
			}

			/// <summary>
			/// A null value marks the end of the chain, and Append then does nothing but report
			/// found.
			/// </summary>
			private AppendResult nextColumn = null;
			public CurrentTableFilter()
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
					return nextColumn;
				}
				set
				{
					this.nextColumn = value;
				}
			}
			public override AppendResult CreateInstance()
			{
				return new FileListView4.CurrentTableFilter<ItemType>();
			}
			/// <summary>
			/// Append runs first and may replace Enum through ref. The search goes on into
			/// result.Child only when a result came back, it has a child and found is true.
			/// </summary>
			public override void FindNext<T>(ref IEnumerable<T> Enum, out bool found)
			{
				AppendResult result;
				this.Append<T>(ref Enum, out result, out found);
		

				if ((((result != null) 
							&& ((result.Child != null) 
							&& (found == true)))))
					result.Child.FindNext<T>(ref Enum, out found);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool found)
			{
				this.Append<T>(ref Enum, default(bool?), out result, out found);
			}
			/// <summary>
			/// With no Next, the method returns found = true and result = null, so an empty chain
			/// counts as a match. Next receives this marker's parameter and a null Body, so it
			/// builds its expression from the parameter alone rather than extending one.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? direction, out AppendResult result, out bool found)
			{
				found = true;
				result = null;
				
				if ((Next != null))
				{
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.Body = null;
					Next.Append<T>(ref Enum, direction, out result, out found);
				}
			}
			
			/// <summary>
			/// Uses the supplied parameterExpr instead of this marker's own. The body argument is
			/// not forwarded, because Next always starts with a null Body.
			/// </summary>
			public override void Append<T>(ParameterExpression parameterExpr, System.Linq.Expressions.Expression body, ref IEnumerable<T> Enum, bool? direction, out AppendResult result, out bool found)
			{
				found = true;
				result = null;
				if ((Next != null))
				{
					Next.SortContext.ParameterExpr = parameterExpr;
					Next.SortContext.Body = null;
					Next.Append<T>(ref Enum, direction, out result, out found);
				}
			}
			/// <summary>
			/// Left empty, so this marker contributes no columns.
			/// </summary>
			protected override void BuildColumns()
			{
			}
		}
		/// <summary>
		/// Predicate holder that compares a record's Key with Target.Key using ==. Target has to be
		/// assigned before Matches is called.
		/// </summary>
		private sealed class MatchByKeyA
		{
			
			public ItemRecord Target;
			public bool Matches(ItemRecord record)
			{
				return ((record.Key == Target.Key));
			}
		}
		/// <summary>
		/// Same comparison as MatchByKeyA.
		/// </summary>
		private sealed class MatchByKeyB
		{
			
			public ItemRecord Target;
			public bool Matches(ItemRecord record)
			{
				return ((record.Key == Target.Key));
			}
		}
		/// <summary>
		/// A state machine yielding ItemRecords. 0 means not started, 1 means iterating groups, 2
		/// means iterating items in a group, 3 means suspended just after yielding, and -1 means
		/// finished or released.
		/// </summary>
		private sealed class NestedItemsEnumerator : IEnumerable<ItemRecord>, IEnumerable, IEnumerator<ItemRecord>, IEnumerator, IDisposable
		{
			private ItemRecord current;
			private int state = 0;
			private int threadId = 0;
			public FileListView4 Owner;
			public bool HasMore;
			public StepSequencer CurrentGroup;
			public ItemRecord CurrentItem;
			public IEnumerator<StepSequencer> GroupEnumerator;
			public IEnumerator<ItemRecord> ItemEnumerator;
			[global::System.Diagnostics.DebuggerHiddenAttribute()]
			public NestedItemsEnumerator(int initialState)
			{
				this.state = initialState;
				this.threadId = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
			}
			[global::System.Diagnostics.DebuggerHiddenAttribute()]
			IEnumerator<ItemRecord> IEnumerable<ItemRecord>.GetEnumerator()
			{
				NestedItemsEnumerator enumerator;
				// The instance reuses itself only on its creating thread and only while its state
				// is -2, as set through the constructor. Otherwise it returns a fresh enumerator
				// with state 0 that copies nothing but Owner.
				if ((((global::System.Threading.Thread.CurrentThread.ManagedThreadId == this.threadId) 
							&& (this.state == -2))))
				{
					this.state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new NestedItemsEnumerator(0);
					enumerator.Owner = Owner;
				}
				return enumerator;
			}
			[global::System.Diagnostics.DebuggerHiddenAttribute()]
			IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return ((System.Collections.Generic.IEnumerable<ItemRecord>)(this)).GetEnumerator();
			}
			/// <summary>
			/// Trace: from state 0, LoadedGroups is cleared and the page is loaded. The first
			/// group's item enumerator is opened, and its first item is returned with state 3. The
			/// next call resumes in state 2 and continues with that same item enumerator.
			/// </summary>
			bool System.Collections.IEnumerator.MoveNext()
			{
				bool completed = false;
				try
				{
					bool resuming;
					if (state == 0)
					{
						this.state = -1;
						// Clearing LoadedGroups first means the groups read below come from this
						// LoadPage call, not from a previous run.
						Owner.LoadedGroups = null;
						resuming = false;
					}
					else if (state == 3)
					{
						this.state = 2;
						resuming = true;
					}
					else
					{
						completed = true;
						return false;
					}
					do
					{
						if (!resuming)
						{
							HasMore = true;
							// Every pass loads Owner.CurrentPage. When LoadPage reports no more,
							// the loop breaks before reading LoadedGroups, so that load's groups
							// are not enumerated.
							Owner.LoadPage(Owner.CurrentPage, out HasMore);
							if (HasMore == false)
								break;
							GroupEnumerator = Owner.LoadedGroups.GetEnumerator();
							this.state = 1;
						}
						// While resuming, GroupEnumerator.MoveNext is skipped so that the
						// suspended group's remaining items are read before the next group.
						while (resuming || GroupEnumerator.MoveNext())
						{
							if (!resuming)
							{
								CurrentGroup = GroupEnumerator.Current;
								ItemEnumerator = CurrentGroup.Items.GetEnumerator();
								this.state = 2;
							}
							resuming = false;
							if (ItemEnumerator.MoveNext())
							{
								CurrentItem = ItemEnumerator.Current;
								current = CurrentItem;
								this.state = 3;
								completed = true;
								return true;
							}
							// Once a group's items run out, its enumerator is disposed and the
							// state falls back to 1, and the loop goes on to the next group.
							ReleaseItems();
						}
						// Once the groups run out, they are released and the state becomes -1. The
						// do-while then loads again only if HasMore is still true.
						ReleaseGroups();
					}
					while (HasMore);
					completed = true;
					return false;
				}
				finally
				{
					// completed is still false only when an exception escaped, so the open
					// enumerators are disposed before it propagates.
					if ((completed == false))
						((System.IDisposable)(this)).Dispose();
				}
			}
			ItemRecord System.Collections.Generic.IEnumerator<ItemRecord>.Current
			{
				[global::System.Diagnostics.DebuggerHiddenAttribute()]
				get
				{
					return this.current;
				}
			}
			[global::System.Diagnostics.DebuggerHiddenAttribute()]
			void System.Collections.IEnumerator.Reset()
			{
				throw new global::System.NotSupportedException();
			}
			/// <summary>
			/// Only states 1 to 3 hold open enumerators. The item enumerator is disposed first, and
			/// the finally block disposes the group enumerator even if that throws.
			/// </summary>
			void System.IDisposable.Dispose()
			{
				if (state < 1 || state > 3)
					return;
				try
				{
					if (state == 2 || state == 3)
						ReleaseItems();
				}
				finally
				{
					ReleaseGroups();
				}
			}
			object System.Collections.IEnumerator.Current
			{
				[global::System.Diagnostics.DebuggerHiddenAttribute()]
				get
				{
					return this.current;
				}
			}
			private void ReleaseGroups()
			{
				// Setting -1 makes any later MoveNext return false straight away.
				this.state = -1;
				if ((GroupEnumerator != null))
					GroupEnumerator.Dispose();
			}
			private void ReleaseItems()
			{
				// Returns the machine to group level so that a later Dispose releases only the
				// group enumerator.
				this.state = 1;
				if ((ItemEnumerator != null))
					ItemEnumerator.Dispose();
			}
		}
		private delegate StepSequencer ItemGroupSelector();
		private delegate int CountProvider();
		private delegate void RangeAction(int start, int count);
		private delegate void ItemGroupAction(StepSequencer group);
	}
}
#pragma warning restore 1591
