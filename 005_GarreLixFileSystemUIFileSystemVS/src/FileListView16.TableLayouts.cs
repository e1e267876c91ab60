/*
 * Builds the ordered column entries for three table layouts and defines a group-only node that
 * passes a query parameter along a chain. The layouts fill their entry list the same way. Nine
 * fixed entries come first. Fourteen more and a CloneableFieldSpec follow when
 * FileSystemSyncView.IsInitialized is true. Then, unless DisableDefaultSort is set, every entry
 * has DisableDefaultSort cleared and the first GroupMarker in ColumnSource.Columns is appended
 * last. ChildColumnOptions holds no columns; its Append overloads hand the parameter expression to
 * Next and let Next extend the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView16 : DependencyObject, IPagedDocument
	{
		#region layouts

		public partial class ExtendedTableLayout<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			/// <summary>
			/// Follows the same steps as CompactTableLayout.BuildColumns and
			/// DesktopShellItem.BuildSteps; only the layout entries near the end of the conditional
			/// block differ, and the order written here becomes the order of Items.
			/// </summary>
			protected override void BuildColumns()
			{
				// Entries present in every case, in list order; each gets four boolean flags
				// through its constructor.
				AppendResult[] CommonCutList = new AppendResult[]{
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileIdOptions6<ItemType>(true, false, false, false),
					new BooleanColumn<ItemType>(true, false, false, false)
				};

				// Copying into a List lets the optional entries be appended; with IsInitialized
				// false the result holds only these nine, plus at most one group marker.
				List<AppendResult> Res = new List<AppendResult>(CommonCutList);
				// When initialized, these fourteen bring the count to 23, and the
				// CloneableFieldSpec added next makes 24.
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] {
					new ExportItem<ItemType>(false, false, false, true),
					new FileIdOptions10<ItemType>(false, false, false, true),
					new ComputedColumn<ItemType>(true, false, false, true),
					new DecryptItem<ItemType>(true, true, true, false),
					new CompactShellItemGroup<ItemType>(true, false, false, false),
					new FileIdOptions14<ItemType>(true, true, false, true),
					new EmptyShellItemGroup<ItemType>(false, false, true, false),
					new FileIdOptions16<ItemType>(false, false, true, false),
					new ArchiveShellItem<ItemType>(false, false, false, false),
					new FileIdOptions18<ItemType>(true, true, true, false),
					new AboutItem<ItemType>(true, true, true, false),
					new FileIdOptions20<ItemType>(true, true, false, false),
					new CompactTableLayout<ItemType>(true, true, false, false),
					new DesktopShellItem<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] { new CloneableFieldSpec<ItemType>(false, false, false) });

				// Clearing runs before the group marker is added, so the marker taken from
				// ColumnSource keeps its own DisableDefaultSort value.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in Res) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							// Only the first GroupMarker is taken and the break ends the scan, so
							// a source with two markers still adds one, at the end: 24 entries
							// become 25.
							if (item is GroupMarker)
							{
								Res.Add(item);
								break;
							}
						}
					}
				}

				// Items is replaced on each call, not merged with earlier entries.
				Items = Res.ToArray();
			}
		}

		/// <summary>
		/// Passes the visible, sortable, grouped and enabled flags to its base. Its column list
		/// names ExtendedTableLayout and DesktopShellItem as entries.
		/// </summary>
		public class CompactTableLayout<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public CompactTableLayout() { }
			public CompactTableLayout(bool visible, bool sortable, bool enabled) : base(visible, sortable, enabled) { }
			public CompactTableLayout(bool visible, bool sortable, bool grouped, bool enabled) : base(visible, sortable, grouped, enabled) { }

			/// <summary>
			/// Uses the parameterless constructor, so no flag arguments are passed to the new
			/// instance.
			/// </summary>
			public override AppendResult CreateNew() { return new CompactTableLayout<ItemType>(); }

			protected override void BuildColumns()
			{
				AppendResult[] CommonCutList = new AppendResult[]{
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileIdOptions6<ItemType>(true, false, false, false),
					new BooleanColumn<ItemType>(true, false, false, false)
				};

				List<AppendResult> Res = new List<AppendResult>(CommonCutList);
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] {
					new ExportItem<ItemType>(false, false, false, true),
					new FileIdOptions10<ItemType>(false, false, false, true),
					new ComputedColumn<ItemType>(true, false, false, true),
					new DecryptItem<ItemType>(true, true, true, false),
					new CompactShellItemGroup<ItemType>(true, false, false, false),
					new FileIdOptions14<ItemType>(true, true, false, true),
					new EmptyShellItemGroup<ItemType>(false, false, true, false),
					new FileIdOptions16<ItemType>(false, false, true, false),
					new ArchiveShellItem<ItemType>(false, false, false, false),
					new FileIdOptions18<ItemType>(true, true, true, false),
					new AboutItem<ItemType>(true, true, true, false),
					new FileIdOptions20<ItemType>(true, true, false, false),
					new ExtendedTableLayout<ItemType>(true, true, false, false),
					new DesktopShellItem<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] { new CloneableFieldSpec<ItemType>(false, false, false) });

				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in Res) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								Res.Add(item);
								break;
							}
						}
					}
				}

				Items = Res.ToArray();
			}
		}

		/// <summary>
		/// Fills Items through BuildSteps rather than BuildColumns, with the same sequence; its
		/// list names ExtendedTableLayout and CompactTableLayout as entries.
		/// </summary>
		public class DesktopShellItem<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public DesktopShellItem() { }
			public DesktopShellItem(bool visible, bool sortable, bool enabled) : base(visible, sortable, enabled) { }
			public DesktopShellItem(bool visible, bool sortable, bool grouped, bool enabled) : base(visible, sortable, grouped, enabled) { }

			public override AppendResult CreateNew() { return new DesktopShellItem<ItemType>(); }

			protected override void BuildSteps()
			{
				AppendResult[] CommonCutList = new AppendResult[]{
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileIdOptions6<ItemType>(true, false, false, false),
					new BooleanColumn<ItemType>(true, false, false, false)
				};

				List<AppendResult> Res = new List<AppendResult>(CommonCutList);
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] {
					new ExportItem<ItemType>(false, false, false, true),
					new FileIdOptions10<ItemType>(false, false, false, true),
					new ComputedColumn<ItemType>(true, false, false, true),
					new DecryptItem<ItemType>(true, true, true, false),
					new CompactShellItemGroup<ItemType>(true, false, false, false),
					new FileIdOptions14<ItemType>(true, true, false, true),
					new EmptyShellItemGroup<ItemType>(false, false, true, false),
					new FileIdOptions16<ItemType>(false, false, true, false),
					new ArchiveShellItem<ItemType>(false, false, false, false),
					new FileIdOptions18<ItemType>(true, true, true, false),
					new AboutItem<ItemType>(true, true, true, false),
					new FileIdOptions20<ItemType>(true, true, false, false),
					new ExtendedTableLayout<ItemType>(true, true, false, false),
					new CompactTableLayout<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) Res.AddRange(new AppendResult[] { new CloneableFieldSpec<ItemType>(false, false, false) });

				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in Res) item.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								Res.Add(item);
								break;
							}
						}
					}
				}

				Items = Res.ToArray();
			}
		}

		/// <summary>
		/// Entry appended after the initialized block; its constructor takes three flags rather
		/// than four.
		/// </summary>
		public class CloneableFieldSpec<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public CloneableFieldSpec() { }
			public CloneableFieldSpec(bool visible, bool sortable, bool enabled) : base(visible, sortable, enabled) { }

			public override AppendResult CreateNew() { return new CloneableFieldSpec<ItemType>(); }

			public override AppendResult CloneWithSet()
			{
				AppendResult copy = base.CloneWithSet();
				(copy as CloneableFieldSpec<ItemType>).@set = @set;
				return copy;
			}
		}

		#endregion

		#region external parameters

		/// <summary>
		/// Group-only node: BuildColumnList is empty, so it contributes no columns and only
		/// forwards the query to the node held in Next.
		/// </summary>
		public class ChildColumnOptions<ItemType> : GroupMarker
		{
			public override string Kind { get { return "_312054355"; } }
			AppendResult nextNode = null;
			public ChildColumnOptions()
			{
				IsGroupOnly = true;
			}
			public override string Name { get { return "CurrentTable"; } }
			public override string Property { get { return "__1879299157"; } }

			public override AppendResult Next
			{
				get
				{
					return nextNode;
				}
				set
				{
					nextNode = value;
				}
			}

			/// <summary>
			/// Returns a fresh node with IsGroupOnly set and Next left null.
			/// </summary>
			public override AppendResult CreateInstance() { return new ChildColumnOptions<ItemType>(); }

			/// <summary>
			/// Runs Append first. It continues with the returned query's Successor only when a
			/// query came back, that query has a successor, and Continue is still true. The
			/// successor's own AppendChain can repeat this further down the chain.
			/// </summary>
			public override void AppendChain<aggType>(ref IEnumerable<aggType> Enum, out bool Continue)
			{
				AppendResult _Query;
				Append<aggType>(ref Enum, out _Query, out Continue);
				if (_Query != null && _Query.Successor != null && Continue) _Query.Successor.AppendChain<aggType>(ref Enum, out Continue);
			}

			public override void Append<aggType>(ref IEnumerable<aggType> Enum, out AppendResult NewQuery, out bool Continue)
			{ this.Append<aggType>(ref Enum, null, out NewQuery, out Continue); }

			/// <summary>
			/// With no Next, returns Continue true and NewQuery null and leaves Enum untouched.
			/// Otherwise Next takes this node's parameter and starts from an empty body, so the
			/// expression it builds refers to the same lambda parameter.
			/// </summary>
			public override void Append<aggType>(ref IEnumerable<aggType> Enum, bool? IsFirst, out AppendResult NewQuery, out bool Continue)
			{
				Continue = true;
				NewQuery = null;
				if (Next != null)
				{
					// ------- Прописывание переменной для следующего запроса
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.ExpressionBody = null;
					Next.Append<aggType>(ref Enum, IsFirst, out NewQuery, out Continue);
				}

			}

			/// <summary>
			/// Works like the overload above, except that Next receives the supplied _lambda_p
			/// instead of this node's own parameter; _Expression is not read.
			/// </summary>
			public override void Append<aggType>(ParameterExpression _lambda_p, System.Linq.Expressions.Expression _Expression, ref IEnumerable<aggType> Enum, bool? IsFirst, out AppendResult NewQuery, out bool Continue)
			{
				Continue = true;
				NewQuery = null;

				if (Next != null)
				{
					// ------- Прописывание переменной для следующего запроса
					Next.SortContext.ParameterExpr = _lambda_p;
					Next.SortContext.ExpressionBody = null;
					Next.Append<aggType>(ref Enum, IsFirst, out NewQuery, out Continue);
				}

			}

			protected override void BuildColumnList() { }
		}

		#endregion

		/// <summary>
		/// Delegate shapes for a parameterless group lookup, an index lookup, inserting count pages
		/// starting at first, and an action run on one group.
		/// </summary>
		private delegate ItemGroup ItemGroupProvider();
		private delegate int GetFirstIndexDelegate();
		private delegate void InsertPagesDelegate(int first, int count);
		private delegate void GroupAction(ItemGroup group);
	}
}
