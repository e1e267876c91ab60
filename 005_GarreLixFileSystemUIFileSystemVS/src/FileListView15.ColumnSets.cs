/*
 * Builds, for several generic column-set and sort-rule types nested in FileListView15, the ordered
 * array of AppendResult entries each type exposes through Items. All nine build overrides start
 * from the same four fixed entries. Only when FileSystemSyncView.IsInitialized is true do they add
 * a longer run of entries and then one ExtraColumnSet. Unless the instance's own
 * DisableDefaultSort is set, they then clear that flag on every collected entry and append the
 * first GroupMarker found in ColumnSource.Columns. CurrentTableNode is a group-only link that
 * hands its sort parameter to whatever node is set as Next and runs Append and Advance through it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

using System.Windows;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView15
	{

		public partial class ColumnSetDefault<TItem> : FileListView10.OfflineFilter<TItem>
		{
			/// <summary>
			/// Returns a new instance made with the parameterless constructor, so nothing from this
			/// instance, neither its flags nor its Items, is passed to the new object.
			/// </summary>
			public override AppendResult CreateInstance()
			{ return new ColumnSetDefault<TItem>(); }


			/// <summary>
			/// Rebuilds Items from scratch on every call. Example: with IsInitialized true and a
			/// GroupMarker present in ColumnSource, the result holds 4 + 15 + 1 + 1 = 21 entries.
			/// With IsInitialized false and ColumnSource null, only the four base entries remain.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> list ;
				AppendResult entry;
				// These four entries are present in every build and always come first. Each build
				// creates new objects for them, so two builds never share rule instances.
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				// The fifteen entries added here end with ColumnSetMinimal, ColumnSetReadOnly,
				// ColumnSetHidden and ColumnSetLegacy, in that order, after the ShellView entries.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				// Tests the same flag again, so ExtraColumnSet is placed after the block above. It
				// is the only entry built with the three-flag constructor.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				// When this instance keeps its default sort, the flag is cleared on each collected
				// entry and a group marker may be attached. When DisableDefaultSort is set,
				// entries keep whatever their constructors gave them and no marker is added.
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						// Runs before any marker is appended, so the marker taken from
						// ColumnSource keeps its own DisableDefaultSort value.
						entry.DisableDefaultSort = false;
					}
					// Without a ColumnSource no marker is looked up, and the list ends with the
					// built entries.
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							// Takes only the first GroupMarker in Columns, and break stops the
							// scan, so at most one entry is added and later markers are ignored.
							// If Columns holds no marker, the list is left as built.
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				// Items receives a new array, so any later change to the local list would not
				// reach it.
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Carries the same column list as ColumnSetDefault, but derives from ReparsePointFilter
		/// and has constructors that pass three or four flags straight to that base.
		/// </summary>
		public class ColumnSetCompact<TItem> : FileListView10.ReparsePointFilter<TItem>
		{
			/// <summary>
			/// Leaves the base flags at whatever the parameterless base constructor sets.
			/// </summary>
			public ColumnSetCompact() { }

			public ColumnSetCompact(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetCompact(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			/// <summary>
			/// As in ColumnSetDefault, the flags this instance was built with are not passed to the
			/// new one.
			/// </summary>
			public override AppendResult CreateInstance()
			{ return new ColumnSetCompact<TItem>(); }


			/// <summary>
			/// Produces the same sequence as ColumnSetDefault: four base entries, fifteen more and
			/// an ExtraColumnSet when IsInitialized is true, then at most one GroupMarker from
			/// ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				// The own flag decides both the clearing pass and the marker lookup; neither
				// happens when DisableDefaultSort is true.
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Same column list again, derived from ColumnSortChain; here the build override is
		/// BuildColumns, but it fills Items the same way.
		/// </summary>
		public class ColumnSetWide<TItem> : FileListView10.ColumnSortChain<TItem>
		{
			public ColumnSetWide() { }

			public ColumnSetWide(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetWide(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateInstance()
			{ return new ColumnSetWide<TItem>(); }


			/// <summary>
			/// Gives 4 entries, or 20 when IsInitialized is true, plus one more when a GroupMarker
			/// is found and default sorting is kept.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from SystemFlagColumn and builds the same entry list through BuildColumns.
		/// </summary>
		public class ColumnSetExtended<TItem> : FileListView10.SystemFlagColumn<TItem>
		{
			public ColumnSetExtended() { }

			public ColumnSetExtended(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetExtended(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateInstance()
			{ return new ColumnSetExtended<TItem>(); }


			/// <summary>
			/// Order matters to callers reading Items: base entries first, then the IsInitialized
			/// block, then ExtraColumnSet, then the marker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from TemporaryFlagColumn and builds the same entry list through BuildColumns.
		/// </summary>
		public class ColumnSetSimple<TItem> : FileListView10.TemporaryFlagColumn<TItem>
		{
			public ColumnSetSimple() { }

			public ColumnSetSimple(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetSimple(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateInstance()
			{ return new ColumnSetSimple<TItem>(); }


			/// <summary>
			/// Identical build to ColumnSetWide; a change to the shared entry list has to be made
			/// in every one of these overrides to keep them alike.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from DateSortRule. Its build differs from the classes above in that the list
		/// leaves out ColumnSetMinimal itself.
		/// </summary>
		public class ColumnSetMinimal<TItem> : FileListView10.DateSortRule<TItem>
		{
			public ColumnSetMinimal() { }

			public ColumnSetMinimal(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetMinimal(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateInstance()
			{ return new ColumnSetMinimal<TItem>(); }


			/// <summary>
			/// Example: with IsInitialized true the list holds 4 + 14 + 1 = 19 entries, or 20 with
			/// a marker, one fewer than ColumnSetDefault.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				// Fourteen entries: the shared run without ColumnSetMinimal, so a build never
				// creates a new object of its own type.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from CompressedFilter. Its factory override is named CreateNew rather than
		/// CreateInstance, and its list leaves out ColumnSetReadOnly.
		/// </summary>
		public class ColumnSetReadOnly<TItem> : FileListView10.CompressedFilter<TItem>
		{
			public ColumnSetReadOnly() { }

			public ColumnSetReadOnly(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetReadOnly(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			/// <summary>
			/// Returns a parameterless instance; the flags of this instance are not carried over.
			/// </summary>
			public override AppendResult CreateNew()
			{ return new ColumnSetReadOnly<TItem>(); }


			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				// The run holds ColumnSetMinimal, ColumnSetHidden and ColumnSetLegacy but not this
				// type, giving 14 entries.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from ChecksumSort and uses CreateNew; its list leaves out ColumnSetHidden.
		/// </summary>
		public class ColumnSetHidden<TItem> : FileListView10.ChecksumSort<TItem>
		{
			public ColumnSetHidden() { }

			public ColumnSetHidden(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetHidden(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateNew()
			{ return new ColumnSetHidden<TItem>(); }


			protected override void BuildColumns()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				// Fourteen entries, with ColumnSetReadOnly followed directly by ColumnSetLegacy.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetLegacy<TItem>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from LastWriteRule, and the build override here is BuildSteps. Its list leaves
		/// out ColumnSetLegacy.
		/// </summary>
		public class ColumnSetLegacy<TItem> : FileListView10.LastWriteRule<TItem>
		{
			public ColumnSetLegacy() { }

			public ColumnSetLegacy(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }

			public ColumnSetLegacy(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) { }


			public override AppendResult CreateNew()
			{ return new ColumnSetLegacy<TItem>(); }


			protected override void BuildSteps()
			{
				List<AppendResult> list ;
				AppendResult entry;
				list = new List<AppendResult>(new AppendResult[] {new FileIdSortRule<TItem>(false, false, false, false), new ArchiveRule<TItem>(true, false, false, false), new CompressionRule<TItem>(true, false, false, false), new ContextMenuGroup<TItem>(true, true, false, false)});
				// ColumnSetLegacy is last in the other lists, so here the run simply ends at
				// ColumnSetHidden, still 14 entries.
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new FileMenuGroup<TItem>(false, false, false, true), new EditMenuGroup<TItem>(false, false, false, true), new ShellItemSeven<TItem>(true, false, false, true), new ShellItemEight<TItem>(true, true, true, false), new NavigationMenuGroup<TItem>(true, false, false, false), new SelectionMenuGroup<TItem>(true, true, false, true), new PreviewMenuGroup<TItem>(false, false, true, false), new ShellViewCompact<TItem>(false, false, true, false), new ShellViewExpanded<TItem>(false, false, false, false), new ShellViewDense<TItem>(true, true, true, false), new ShellViewSimple<TItem>(true, true, true, false), new ColumnSetMinimal<TItem>(true, true, false, false), new ColumnSetReadOnly<TItem>(true, true, false, false), new ColumnSetHidden<TItem>(true, true, false, false)});
				}
				if (FileSystemSyncView.IsInitialized)
				{

					list.AddRange(new AppendResult[] {new ExtraColumnSet<TItem>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (var current in (list))
					{
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (var current in ColumnSource.Columns)
						{
							entry = current;
							if (entry is GroupMarker)
							{
								list.Add(entry);
								break;
							}

						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Derives from ArchiveSort and offers only the three-flag constructor. It has no build
		/// override of its own, so its items come from the base.
		/// </summary>
		public class ExtraColumnSet<TItem> : FileListView10.ArchiveSort<TItem>
		{
			public ExtraColumnSet() { }

			public ExtraColumnSet(bool flag1, bool flag2, bool flag3) : base(flag1, flag2, flag3) { }


			/// <summary>
			/// Gives a blank instance; unlike CloneWithSet, it does not keep set.
			/// </summary>
			public override AppendResult CreateNew()
			{ return new ExtraColumnSet<TItem>(); }

			/// <summary>
			/// Copies set onto the clone made by the base. This relies on base.CloneWithSet
			/// returning an ExtraColumnSet; otherwise the as-cast yields null and the assignment
			/// throws a NullReferenceException.
			/// </summary>
			public override AppendResult CloneWithSet()
			{
				var clone = base.CloneWithSet();
				(clone as ExtraColumnSet<TItem>).set = set;
				return clone;
			}

		}

		/// <summary>
		/// A GroupMarker that owns no entries and passes every Append to the node stored in Next.
		/// </summary>
		public class CurrentTableNode<TItem> : GroupMarker
		{
			/// <summary>
			/// Stays null until Next is assigned. While it is null, every Append leaves Enum
			/// untouched, reports success and returns a null result.
			/// </summary>
			private AppendResult nextNode=null;

			/// <summary>
			/// Set in the constructor, so each instance, including those from CreateInstance, is
			/// group-only.
			/// </summary>
			public CurrentTableNode()
			{ IsGroupOnly = true; }


			/// <summary>
			/// A plain settable link with no checks; any AppendResult, or null, can be stored.
			/// </summary>
			public override AppendResult Next
			{
				get { return nextNode; }
				set { nextNode = value; }
			}
			public override AppendResult CreateInstance()
			{ return new CurrentTableNode<TItem>(); }


			/// <summary>
			/// Runs Append first, then continues with result.NextStep only when Append succeeded
			/// and returned a result that has a next step. success then holds the value from that
			/// later Advance. Enum is passed by ref, so each step works on the sequence as the
			/// previous one left it.
			/// </summary>
			public override void Advance<T>(ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult result;
				this.Append<T>(ref Enum, out result, out success);
				if (result != null && result.NextStep != null && success) result.NextStep.Advance<T>(ref Enum, out success);
			}

			/// <summary>
			/// Delegates with a null ordering.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool success)
			{
				this.Append<T>(ref Enum, null, out result, out success);
			}
			/// <summary>
			/// Before delegating, copies this node's ParameterExpr onto Next and clears Next's
			/// CachedExpression, so nothing cached from before the swap is used in this call. The
			/// result and success then come from Next.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ordering, out AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null)
				{
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.CachedExpression = null;
					Next.Append<T>(ref Enum, ordering, out result, out success);
				}
			}

			/// <summary>
			/// Same forwarding as the overload above, except that Next receives the parameterExpr
			/// argument instead of this node's own SortContext parameter.
			/// </summary>
			public override void Append<T>(ParameterExpression parameterExpr, System.Linq.Expressions.Expression expression, ref IEnumerable<T> Enum, bool? ordering, out AppendResult result, out bool success)
			{
				success = true;
				result = null;
				if (Next != null)
				{
					Next.SortContext.ParameterExpr = parameterExpr;
					Next.SortContext.CachedExpression = null;
					Next.Append<T>(ref Enum, ordering, out result, out success);
				}
			}

			/// <summary>
			/// Empty because the node adds no entries of its own.
			/// </summary>
			protected override void BuildItems()
			{}

			/// <summary>
			/// A fixed key string, the same for every instance.
			/// </summary>
			public override string Key
			{
				get { return("__472904811"); }
			}


			public override string Name
			{
				get { return ("CurrentTable"); }

			}

			/// <summary>
			/// Also a fixed string, the same for every instance.
			/// </summary>
			public override string Property
			{
				get { return("__1879299157"); }
			}
		}

		/// <summary>
		/// Target has to be assigned before Matches is called. An entry matches when its RowId
		/// equals Target.RowId.
		/// </summary>
		sealed class RowIdFilter
		{
			public FileEntry10 Target;

			public bool Matches(FileEntry10 entry)
			{
				return (entry.RowId == Target.RowId);

			}

		}

		/// <summary>
		/// The same RowId comparison as RowIdFilter, exposed under the method name MatchesAlt.
		/// </summary>
		sealed class RowIdFilterAlt
		{
			public FileEntry10 Target;

			public bool MatchesAlt(FileEntry10 entry)
			{
				return (entry.RowId == Target.RowId);

			}

		}

	}

}
