/*
 * Defines the column sort steps of a file grid. Three step types fill Items with a fixed, ordered
 * list of child steps. One step copies extra state when it is cloned. A group-only node forwards
 * sorting to a linked step. The three builders start from four base steps and add fourteen more
 * plus ColumnSortStep16 only when FileSystemSyncView.IsInitialized. When DisableDefaultSort is
 * false they re-enable default sorting on each built step and append the first GroupMarker found
 * in ColumnSource.Columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileGridView : DependencyObject, IPagedDocument
	{
		public partial class ColumnSortStep13<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public ColumnSortStep13(bool option1, bool option2, bool option4) : base(option1, option2, option4)
			{
			}
			public ColumnSortStep13(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
			{
			}
			/// <summary>
			/// Creates a fresh instance of the same closed generic type; none of this instance's
			/// constructor arguments are passed to it.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnSortStep13<ItemType>();
			}


			/// <summary>
			/// Rebuilds Items from scratch. With FileSystemSyncView initialized the list holds 4 +
			/// 14 + 1 = 19 steps, or 20 when default sorting is on and ColumnSource holds a group
			/// marker. Otherwise it holds only the 4 base steps, or 5 with the marker. The list
			/// includes ArchiveColumns and ColumnSortStep15 but never a ColumnSortStep13.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> list = new List<AppendResult>(new AppendResult[]
				{
				new FileIdSortStep<ItemType>( false, false, false, false ),
				new FileIdFlags<ItemType>( true, false, false, false ),
				new MediaDescriptionSortStep<ItemType>( true, false, false, false ),
				new MediaRatingSortRule<ItemType>( true, true, false, false )
				});
				// Items keeps this list order, so these sync-dependent steps always follow the
				// four base steps.
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] {
					new ColumnSortStep01<ItemType>( false, false, false, true ),
					new ColumnSortStep02<ItemType>( false, false, false, true ),
					new ColumnSortStep03<ItemType>( true, false, false, true ),
					new ColumnSortStep04<ItemType>( true, true, true, false ),
					new ColumnSortStep05<ItemType>( true, false, false, false ),
					new ColumnSortStep06<ItemType>( true, true, false, true ),
					new ColumnSortStep07<ItemType>( false, false, true, false ),
					new ColumnSortStep08<ItemType>( false, false, true, false ),
					new BasicRuleSet<ItemType>( false, false, false, false ),
					new ArchiveRuleSet<ItemType>( true, true, true, false ),
					new ColumnSortStep11<ItemType>( true, true, true, false ),
					new ArchiveToolbar<ItemType>( true, true, false, false ),
					new ArchiveColumns<ItemType>( true, true, false, false ),
					new ColumnSortStep15<ItemType>( true, true, false, true )
				});
				// IsInitialized is read again here, so ColumnSortStep16 comes after all the other
				// built steps and before any borrowed group marker.
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ColumnSortStep16<ItemType>( false, false, false ) });
				// Each built step has DisableDefaultSort cleared, whatever its own constructor
				// set. This loop runs before the group marker is added, so the marker's flag is
				// left as it was.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in list)
						step.DisableDefaultSort = false;
					// Only the first GroupMarker in ColumnSource.Columns is appended, and the list
					// holds that same object rather than a new one; a null ColumnSource adds
					// nothing.
					if (ColumnSource != null)
						foreach (AppendResult step in ColumnSource.Columns)
							if (step is GroupMarker)
							{
								list.Add(step);
								break;
							}
				}
				Items = list.ToArray();
			}
		}
		/// <summary>
		/// Builds the same list as ColumnSortStep13 except that ColumnSortStep13 takes the place of
		/// ArchiveColumns, so this type never lists itself.
		/// </summary>
		public class ArchiveColumns<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ArchiveColumns()
			{
			}
			public ArchiveColumns(bool option1, bool option2, bool option4) : base(option1, option2, option4)
			{
			}
			public ArchiveColumns(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
			{
			}
			public override AppendResult CreateNew()
			{
				return new ArchiveColumns<ItemType>();
			}
			protected override void BuildColumns()
			{
				List<AppendResult> list = new List<AppendResult>(new AppendResult[]
				{
				new FileIdSortStep<ItemType>( false, false, false, false ),
				new FileIdFlags<ItemType>( true, false, false, false ),
				new MediaDescriptionSortStep<ItemType>( true, false, false, false ),
				new MediaRatingSortRule<ItemType>( true, true, false, false )
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] {
					new ColumnSortStep01<ItemType>( false, false, false, true ),
					new ColumnSortStep02<ItemType>( false, false, false, true ),
					new ColumnSortStep03<ItemType>( true, false, false, true ),
					new ColumnSortStep04<ItemType>( true, true, true, false ),
					new ColumnSortStep05<ItemType>( true, false, false, false ),
					new ColumnSortStep06<ItemType>( true, true, false, true ),
					new ColumnSortStep07<ItemType>( false, false, true, false ),
					new ColumnSortStep08<ItemType>( false, false, true, false ),
					new BasicRuleSet<ItemType>( false, false, false, false ),
					new ArchiveRuleSet<ItemType>( true, true, true, false ),
					new ColumnSortStep11<ItemType>( true, true, true, false ),
					new ArchiveToolbar<ItemType>( true, true, false, false ),
					new ColumnSortStep13<ItemType>( true, true, false, false ),
					new ColumnSortStep15<ItemType>( true, true, false, true )
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ColumnSortStep16<ItemType>( false, false, false ) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in list)
						step.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult step in ColumnSource.Columns)
							if (step is GroupMarker)
							{
								list.Add(step);
								break;
							}
				}
				Items = list.ToArray();
			}
		}
		/// <summary>
		/// Same list pattern, but filled through BuildSteps rather than BuildColumns; it lists
		/// ColumnSortStep13 and ArchiveColumns but not ColumnSortStep15.
		/// </summary>
		public class ColumnSortStep15<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ColumnSortStep15()
			{
			}
			public ColumnSortStep15(bool option1, bool option2, bool option4) : base(option1, option2, option4)
			{
			}
			public ColumnSortStep15(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
			{
			}
			public override AppendResult CreateNew()
			{
				return new ColumnSortStep15<ItemType>();
			}
			protected override void BuildSteps()
			{
				List<AppendResult> list = new List<AppendResult>(new AppendResult[]
				{
				new FileIdSortStep<ItemType>( false, false, false, false ),
				new FileIdFlags<ItemType>( true, false, false, false ),
				new MediaDescriptionSortStep<ItemType>( true, false, false, false ),
				new MediaRatingSortRule<ItemType>( true, true, false, false )
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] {
					new ColumnSortStep01<ItemType>( false, false, false, true ),
					new ColumnSortStep02<ItemType>( false, false, false, true ),
					new ColumnSortStep03<ItemType>( true, false, false, true ),
					new ColumnSortStep04<ItemType>( true, true, true, false ),
					new ColumnSortStep05<ItemType>( true, false, false, false ),
					new ColumnSortStep06<ItemType>( true, true, false, true ),
					new ColumnSortStep07<ItemType>( false, false, true, false ),
					new ColumnSortStep08<ItemType>( false, false, true, false ),
					new BasicRuleSet<ItemType>( false, false, false, false ),
					new ArchiveRuleSet<ItemType>( true, true, true, false ),
					new ColumnSortStep11<ItemType>( true, true, true, false ),
					new ArchiveToolbar<ItemType>( true, true, false, false ),
					new ColumnSortStep13<ItemType>( true, true, false, false ),
					new ArchiveColumns<ItemType>( true, true, false, false )
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ColumnSortStep16<ItemType>( false, false, false ) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in list)
						step.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult step in ColumnSource.Columns)
							if (step is GroupMarker)
							{
								list.Add(step);
								break;
							}
				}
				Items = list.ToArray();
			}
		}
		/// <summary>
		/// Builds nothing of its own; it carries a set field that is kept on clones.
		/// </summary>
		public class ColumnSortStep16<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public ColumnSortStep16()
			{
			}
			public ColumnSortStep16(bool option1, bool option2, bool option4) : base(option1, option2, option4)
			{
			}

			public override AppendResult CreateNew()
			{
				return new ColumnSortStep16<ItemType>();
			}
			public override AppendResult CloneWithSet()
			{
				// The cast throws InvalidCastException if the base clone is not a
				// ColumnSortStep16. After the cast, the clone receives this instance's set value.
				ColumnSortStep16<ItemType> copy = (ColumnSortStep16<ItemType>)base.CloneWithSet();
				copy.set = set;
				return copy;
			}
		}


		/// <summary>
		/// A group-only marker that sorts nothing itself. Every Append overload hands the work to
		/// the step linked through Next. With no Next, it leaves Enum untouched, sets proceed to
		/// true and returns a null lastStep.
		/// </summary>
		public class CurrentTableNode<ItemType> : GroupMarker
		{
			AppendResult next = null;

			public override string Key
			{
				get
				{
					return "_420694574";
				}
			}

			public CurrentTableNode()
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
					return next;
				}
				set
				{
					next = value;
				}
			}
			public override AppendResult CreateNew()
			{
				return new CurrentTableNode<ItemType>();
			}

			/// <summary>
			/// Runs the forwarded Append, then evaluates the Continuation of the last step that
			/// ran, but only if proceed came back true. With no Next, lastStep is null and
			/// evaluation ends after the empty append.
			/// </summary>
			public override void Evaluate<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
			{
				AppendResult lastStep;
				Append(ref Enum, out lastStep, out proceed);
				if (lastStep != null && lastStep.Continuation != null && proceed)
					lastStep.Continuation.Evaluate(ref Enum, out proceed);

			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult lastStep, out bool proceed)
			{
				// A null ascending is forwarded unchanged, leaving the choice of direction to
				// Next.
				Append(ref Enum, null, out lastStep, out proceed);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastStep, out bool proceed)
			{
				proceed = true;
				lastStep = null;
				if (Next != null)
				{
					// Next sorts against this node's parameter expression. Its predicate is
					// cleared so that an earlier predicate on Next does not carry into this run.
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.PredicateExpr = null;
					Next.Append(ref Enum, ascending, out lastStep, out proceed);
				}
			}
			public override void Append<TEntity>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastStep, out bool proceed)
			{
				proceed = true;
				lastStep = null;
				if (Next != null)
				{
					// Same forwarding, except that Next receives the caller's parameter instead of
					// this node's SortContext parameter.
					Next.SortContext.ParameterExpr = parameter;
					Next.SortContext.PredicateExpr = null;
					Next.Append(ref Enum, ascending, out lastStep, out proceed);
				}
			}

			protected override void BuildColumns()
			{
			}
		}

		private delegate void CopyPagesInvoker(int start, int count);

		private delegate int CountProvider();

		private delegate SortableItemViewModel CreatePageInvoker();

		private delegate void NodeAction(SortableItemViewModel item);
	}
}
