/*
 * Defines nested column-set types of FileListView that each fill an Items array with a fixed list
 * of column and layout entries, plus a group step that forwards sorting to a linked entry. The
 * seven schema types share one build pattern. They start from four base entries, and they add a
 * larger block and a CloneableColumn only when FileSystemSyncView.IsInitialized is true. When
 * DisableDefaultSort is false, they clear that flag on every entry and append the first
 * GroupMarker found in ColumnSource. Archive, Audit, Summary and Legacy each list the other three
 * table schemas but leave themselves out. CurrentTableStep holds no ordering of its own: Append
 * hands the enumerable and sort direction to whatever entry sits in Next, and Propagate then makes
 * a follow-up call on the result.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView : DependencyObject, IPagedDocument
	{
		public partial class HiddenLayoutProvider<ItemType> : FileListView10.ColumnSortChain<ItemType>
		{
			/// <summary>
			/// Builds the column list in three stages and stores it in Items. With
			/// FileSystemSyncView.IsInitialized false, the list holds the four base entries. With
			/// it true, the list holds 4 + 15 + 1 = 20. If DisableDefaultSort is false and
			/// ColumnSource supplies a GroupMarker, one more entry follows, giving 5 or 21.
			/// </summary>
			protected override void BuildColumns()
			{
// These four entries are present whatever the state of FileSystemSyncView, and FileIdOrdering
// comes first, so it precedes every conditionally added entry.
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
// The fifteen further layouts, including all four table schema types, are added only once
// FileSystemSyncView reports initialization.
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new AuditTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
// The same condition is tested again on its own, so CloneableColumn lands after the fifteen-entry
// block rather than inside it.
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
// Only when this instance leaves default sorting enabled are the child entries brought in line and
// a group marker borrowed. Otherwise the list is stored exactly as built.
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
// Copies this instance's false setting onto each child so none of them keeps default sorting
// disabled. The marker appended after this loop is not touched by it.
k.DisableDefaultSort = false;
}
// ColumnSource is optional. With null, the marker step is skipped and the list keeps its built
// entries.
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
// Only the first GroupMarker is taken, because the break ends the scan, so a second marker is
// never appended. If no marker exists, the list is unchanged.
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
// Items receives an array built from the list at this point, so later changes to the local list
// would not reach it.
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Builds the same column list as HiddenLayoutProvider, with all four table schemas
		/// included, on top of a SystemFlagColumn base.
		/// </summary>
		public class ExtendedTableSchema<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			public ExtendedTableSchema() {}
			/// <summary>
			/// This overload passes only flag1, flag2 and flag4, leaving the third flag to the base
			/// class's three-argument constructor.
			/// </summary>
			public ExtendedTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ExtendedTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns a fresh instance made with the parameterless constructor, so flag values
			/// given to this instance are not carried over to it.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new ExtendedTableSchema<ItemType>();
			}
			protected override void BuildColumns()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new AuditTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Same column list as HiddenLayoutProvider and ExtendedTableSchema, built on a
		/// TemporaryFlagColumn base.
		/// </summary>
		public class ReportTableSchema<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public ReportTableSchema() {}
			public ReportTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ReportTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Like the other factories, this starts from the parameterless constructor, so the new
			/// instance has only the base class defaults.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new ReportTableSchema<ItemType>();
			}
			protected override void BuildColumns()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new AuditTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Archive variant of the shared build. Its conditional block lists the Audit, Summary and
		/// Legacy schemas but not ArchiveTableSchema itself.
		/// </summary>
		public class ArchiveTableSchema<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public ArchiveTableSchema() {}
			public ArchiveTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ArchiveTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			public override AppendResult CreateInstance()
			{
				return new ArchiveTableSchema<ItemType>();
			}
			/// <summary>
			/// With FileSystemSyncView initialized, this yields 4 + 14 + 1 = 19 entries, one fewer
			/// than the schemas that list all four table types.
			/// </summary>
			protected override void BuildColumns()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new AuditTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Overrides CreateNew rather than CreateInstance, matching its CompressedFilter base. Its
		/// conditional block leaves out AuditTableSchema.
		/// </summary>
		public class AuditTableSchema<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public AuditTableSchema() {}
			public AuditTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public AuditTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			public override AppendResult CreateNew()
			{
				return new AuditTableSchema<ItemType>();
			}
			/// <summary>
			/// Lists Archive, Summary and Legacy but not Audit, so an initialized build gives 19
			/// entries before any group marker.
			/// </summary>
			protected override void BuildColumns()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Built on a ChecksumSort base. Its conditional block lists Archive, Audit and Legacy but
		/// leaves out SummaryTableSchema.
		/// </summary>
		public class SummaryTableSchema<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public SummaryTableSchema() {}
			public SummaryTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public SummaryTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			public override AppendResult CreateNew()
			{
				return new SummaryTableSchema<ItemType>();
			}
			protected override void BuildColumns()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new AuditTableSchema<ItemType>(true, true, false, false),
new LegacyTableSchema<ItemType>(true, true, false, true) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Overrides BuildSteps instead of BuildColumns but fills Items the same way. Its
		/// conditional block ends with SummaryTableSchema and leaves out LegacyTableSchema, giving
		/// 14 entries there.
		/// </summary>
		public class LegacyTableSchema<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public LegacyTableSchema() {}
			public LegacyTableSchema(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public LegacyTableSchema(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			public override AppendResult CreateNew()
			{
				return new LegacyTableSchema<ItemType>();
			}
			protected override void BuildSteps()
			{
var columns = new List<AppendResult>() {new FileIdOrdering<ItemType>(false, false, false, false), new CompactGridColumns<ItemType>(true, false, false, false),
new WideGridColumns<ItemType>(true, false, false, false), new TallGridColumns<ItemType>(true, true, false, false) };
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new MinimalGridColumns<ItemType>(false, false, false, true), new BasicGridColumns<ItemType>(false, false, false, true),
new CompactColumnLayout<ItemType>(true, false, false, true), new ExtendedColumnLayout<ItemType>(true, true, true, false),
new ReadOnlyColumnLayout<ItemType>(true, false, false, false), new GroupedColumnLayout<ItemType>(true, true, false, true),
new ListColumnLayout<ItemType>(false, false, true, false), new DetailColumnLayout<ItemType>(false, false, true, false), new SimpleColumnLayout<ItemType>(false, false, false, false),
new CompactLayoutProvider<ItemType>(true, true, true, false), new MinimalLayoutProvider<ItemType>(true, true, true, false),
new ArchiveTableSchema<ItemType>(true, true, false, false), new AuditTableSchema<ItemType>(true, true, false, false), new SummaryTableSchema<ItemType>(true, true, false, false) });
}
if (FileSystemSyncView.IsInitialized == true)
{
columns.AddRange(new AppendResult[] {new CloneableColumn<ItemType>(false, false, false)});
}
if (DisableDefaultSort == false)
{
foreach (AppendResult k in columns)
{
k.DisableDefaultSort = false;
}
if (ColumnSource != null)
{
foreach (AppendResult tx in ColumnSource.Columns)
{
if (tx is GroupMarker)
{
columns.Add(tx);
break;
}
}
}
}
Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Appended last by every schema's build when FileSystemSyncView is initialized. It has
		/// only the parameterless and three-flag constructors, which is why the schemas create it
		/// with three arguments.
		/// </summary>
		public class CloneableColumn<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public CloneableColumn() {}
			public CloneableColumn(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public override AppendResult CreateNew()
			{
				return new CloneableColumn<ItemType>();
			}
			public override AppendResult CloneWithSet()
			{
				AppendResult k = base.CloneWithSet();
				((CloneableColumn<ItemType>)k).@set = @set;
				return k;
			}
		}
		/// <summary>
		/// A group-only step with no ordering of its own: every Append overload forwards to the
		/// entry in Next. With Next null, it reports success with a null result and leaves the
		/// enumerable as it was.
		/// </summary>
		public class CurrentTableStep<ItemType> : GroupMarker
		{
			public override string Key
			{
				get
				{
					return "_602201007";
				}
			}
			/// <summary>
			/// Backing store for Next. It stays null until a caller assigns one, and while it is
			/// null every Append call does nothing beyond setting its outputs.
			/// </summary>
			AppendResult nextEntry = null;
			public CurrentTableStep()
			{
				// Set in the constructor, so instances returned by CreateEmpty are group-only as
				// well.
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
				get { return "__1879299157"; }
			}
			public override AppendResult Next
			{
				get
				{
					return nextEntry;
				}
				set
				{
					nextEntry = value;
				}
			}
			/// <summary>
			/// Returns a new step with Next unset, so the linked entry is not copied to it.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new CurrentTableStep<ItemType>();
			}
			/// <summary>
			/// Runs Append with no explicit direction. Only if that succeeded and produced a result
			/// whose _909329986 is set, it calls that member's __1968430632 on the same, possibly
			/// replaced, enumerable, and succeeded then reflects that second call.
			/// </summary>
			public override void Propagate<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{
				AppendResult result;
				// Goes through the two-argument overload, so ascending reaches Next as null.
				Append(ref Enum, out result, out succeeded);
				if (result != null && result._909329986 != null && succeeded == true)
					result._909329986.__1968430632(ref Enum, out succeeded);
			}
			/// <summary>
			/// Convenience overload that leaves the sort direction null.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool succeeded)
			{
				Append(ref Enum, null, out result, out succeeded);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				// Defaults are assigned first so both out parameters are set even when Next is
				// null.
				succeeded = true;
				result = null;
				if (Next != null)
				{
					// Next is given this step's parameter expression and has its _1422758704
					// cleared before the call, so the linked entry works from this step's
					// parameter rather than any value it held before.
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext._1422758704 = null;					
					// The result and success flag come entirely from Next, and the enumerable may
					// be replaced through the ref argument.
					Next.Append(ref Enum, ascending, out result, out succeeded);
				}
			}
			public override void Append<T>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = null;
				if (Next != null)
				{
					// Same forwarding as the overload above, except Next takes the parameter
					// supplied by the caller instead of this step's own.
					Next.SortContext.ParameterExpr = parameter;
					Next.SortContext._1422758704 = null;					
					Next.Append(ref Enum, ascending, out result, out succeeded);
				}
			}
			/// <summary>
			/// Empty: this step contributes no columns of its own.
			/// </summary>
			protected override void BuildColumns()
			{
			}
		}
		/// <summary>
		/// Private delegate signatures: a page factory returning a SortableFileList, a count
		/// source, a callback taking the old and new index, and an action applied to one item.
		/// </summary>
		private delegate SortableFileList CreatePageHandler();
		private delegate int CountProvider();
		private delegate void IndexChangedHandler(int oldIndex, int newIndex);
		private delegate void ItemAction(SortableFileList item);
	}
}
